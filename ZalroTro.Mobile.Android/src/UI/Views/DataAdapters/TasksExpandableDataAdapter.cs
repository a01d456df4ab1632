/*
 * Feeds SystemTask items to a Telerik grouped list: it binds task rows, group headers and each
 * row's swipe actions, and sends completion changes and deletions on. Each item row holds an
 * incomplete half and a completed half, and binding shows one of them according to Completed.
 * Checking the box, reopening and deleting all convert the task with SystemTask.FromJavaObjToSwag
 * and go through UpdateUserTask or DeleteUserTask. Those show a progress dialog, run the call on a
 * thread-pool thread, then invoke sync. The dialog field, the task kept for delete retries and the
 * header-image dictionary are shared across these paths.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Support.V7.Widget;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Activities;
    using ZalroTro.Mobile.Android.UI.JavaModels;
    using ZalroTro.Mobile.Android.UI.Tools;
    using ZalroTro.Mobile.Android.UI.Tools.Overlays;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using Java.Lang;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using static global::Android.Views.View;
    using Object = Java.Lang.Object;
    using SystemTask = ZalroTro.Mobile.Android.UI.Tools.SystemTask;

    /// <summary>
    /// Telerik data source adapter over the SystemTask list passed to the base constructor; the
    /// same list is also kept in systemTasksList.
    /// </summary>
    public class TasksExpandableDataAdapter : Com.Telerik.Widget.List.ListViewDataSourceAdapter
    {
        /// <summary>
        /// Activity used to inflate rows, start AddTaskActivity, show dialogs and marshal message
        /// boxes to the UI thread.
        /// </summary>
        private Activity context;
        /// <summary>
        /// Decides whether the inline edit button shows on incomplete rows, and is passed on as the
        /// isEdit extra from that button.
        /// </summary>
        private bool isEdit;
        /// <summary>
        /// Replaced by each update or delete, so only the dialog from the most recent operation is
        /// kept for dismissal.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// Invoked after every awaited update or delete call returns, whichever callback ran; it
        /// runs on the worker thread, not the UI thread.
        /// </summary>
        private Action sync;
        /// <summary>
        /// Last task picked for deletion from a swipe menu; Failed reads it to retry the same
        /// delete.
        /// </summary>
        private SystemTaskTodo task;

        /// <summary>
        /// The count for completed
        /// </summary>
        private int countCompleted;

        /// <summary>
        /// The count for incompleted
        /// </summary>
        private int countIncompleted;
        /// <summary>
        /// Maps a group key to the first header ImageView bound for it; later binds for that key
        /// copy the int resource id held in that view's Tag.
        /// </summary>
        public Dictionary<int, ImageView> views;
        List<SystemTask> systemTasksList;

        public TasksExpandableDataAdapter(Activity context, List<SystemTask> systemTasksList, bool isEdit, Action sync) : base(systemTasksList)
        {
            this.context = context;
            this.isEdit = isEdit;
            this.sync = sync;
            this.systemTasksList = systemTasksList;
            views = new Dictionary<int, ImageView>();
            // Counted once here and never changed later in this class, so header counts stay as
            // they were when the adapter was built. Example: five tasks with two completed give
            // countCompleted 2 and countIncompleted 3.
            countCompleted = systemTasksList.Where(x => x.Completed).Count();
            countIncompleted = systemTasksList.Where(x => x.Completed == false).Count();
        }

        /// <summary>
        /// Inflates vwitem_task through the activity's inflater with no parent; the returned holder
        /// carries both halves of the row.
        /// </summary>
        public override Com.Telerik.Widget.List.ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            var view = context.LayoutInflater.Inflate(Resource.Layout.vwitem_task, null);
            return new TasksViewHolder(view);
        }


        /// <summary>
        /// Holders are reused across tasks, so every visibility, text and click handler set here
        /// replaces what an earlier task left on the same holder.
        /// </summary>
        public override void OnBindItemViewHolder(Com.Telerik.Widget.List.ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var task = (SystemTask)entity;
            var holder = (TasksViewHolder)viewHolder;

            if (task.Completed)
            {
                holder.IncompletedTaskRL.Visibility = ViewStates.Gone;
                holder.CompletedTaskRL.Visibility = ViewStates.Visible;

                if (string.IsNullOrEmpty(task.Description))
                {
                    holder.DescriptionTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.DescriptionTV.Visibility = ViewStates.Visible;

                    holder.DescriptionTV.Text = task.Description;
                }
            }
            else
            {
                holder.IncompletedTaskRL.Visibility = ViewStates.Visible;
                holder.CompletedTaskRL.Visibility = ViewStates.Gone;

                // Detaches the handler left by an earlier bind before attaching a new one;
                // otherwise one tap on a reused row would open the edit screen for several tasks.
                if (holder.EditClick != null)
                    holder.EditListTaskIB.Click -= holder.EditClick;
                holder.EditClick = (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        Intent i = new Intent();
                        // Reads UserTaskID.Value, so the task must have an id when the button is
                        // tapped.
                        i.PutExtra("userTaskID", task.UserTaskID.Value);
                        i.PutExtra("isEdit", isEdit);
                        i.SetClass(context, typeof(AddTaskActivity));
                        context.StartActivity(i);
                    }, 350);
                };
                holder.EditListTaskIB.Click += holder.EditClick;

                // Same detach-then-attach step for the check box, so a tap completes only the task
                // now bound to this row.
                if (holder.CheckClick != null)
                    holder.Checkbox.Click -= holder.CheckClick;
                // Changes the bound task in memory, Completed true and CompleteDate now, then
                // sends the converted copy through UpdateUserTask. The row is not rebound and the
                // group counts are not changed here.
                holder.CheckClick = (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        task.Completed = true;
                        task.CompleteDate = DateTime.Now;
                        var completedTask = SystemTask.FromJavaObjToSwag(task);
                        UpdateUserTask(completedTask);
                    }, 350);
                };
                holder.Checkbox.Click += holder.CheckClick;

                if (string.IsNullOrEmpty(task.Description))
                {
                    holder.IncDescriptionTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.IncDescriptionTV.Visibility = ViewStates.Visible;

                    holder.IncDescriptionTV.Text = task.Description;
                }
            }

            // Typefaces are applied to both halves on every bind, whichever half is visible.
            SetupFonts(holder);
            if (!task.Completed)
            {
                // The inline edit button shows only when the adapter was built with isEdit true.
                holder.EditListTaskIB.Visibility = isEdit ? ViewStates.Visible : ViewStates.Gone;
                holder.IncDateTV.Visibility = ViewStates.Visible;

                // Branches run in order: no due date hides both labels; then today; then tomorrow;
                // then past; else a future date. A task due earlier today reads Due Today, since
                // that branch comes before the past-due check.
                if (task.DueDate == null)
                {
                    holder.IncStatusTV.Visibility = ViewStates.Gone;
                    holder.IncDateTV.Visibility = ViewStates.Gone;
                }
                else if (task.DueDate.Value.Date == DateTime.Now.Date)
                {
                    holder.IncStatusTV.Visibility = ViewStates.Gone;
                    holder.IncDateTV.SetTextColor(Color.ParseColor("#0288D2"));
                    holder.IncDateTV.Text = "Due Today";
                }
                else if (task.DueDate.Value.Date == DateTime.Now.Date.AddDays(1))
                {
                    holder.IncStatusTV.Visibility = ViewStates.Gone;
                    holder.IncDateTV.SetTextColor(Color.ParseColor("#0288D2"));
                    holder.IncDateTV.Text = "Due Tomorrow";
                }
                else if (task.DueDate != null && task.DueDate < DateTime.Now)
                {
                    holder.IncStatusTV.Visibility = ViewStates.Gone;
                    holder.IncDateTV.SetTextColor(Color.ParseColor("#DE2424"));
                    // DueDate minus now is negative for past dates, and Days truncates toward zero
                    // before Abs. Example: due 2.5 days ago gives -2.5 days, Days -2, so the text
                    // reads Past Due 2 days; anything under one full day late would read 0 days,
                    // but the today branch catches same-date tasks first.
                    int number_of_days = System.Math.Abs(((DateTimeOffset)task.DueDate).Subtract(DateTime.Now).Days);
                    holder.IncDateTV.Text = "Past Due " + number_of_days.ToString() + " days";
                    holder.IncDateTV.SetBackgroundResource(Resource.Drawable.incomplete_border);
                    // Horizontal padding of 10 dp on each side, converted to pixels for the
                    // device, sits inside the incomplete_border background.
                    holder.IncDateTV.SetPadding(Helper.ConvertDpToPixel(context, 10), 0, Helper.ConvertDpToPixel(context, 10), 0);
                }
                else
                {
                    holder.IncStatusTV.Visibility = ViewStates.Visible;
                    holder.IncStatusTV.Text = "Due:";
                    holder.IncDateTV.SetTextColor(Color.ParseColor("#979797"));
                    // Formats as abbreviated weekday then month/day/year; the weekday name follows
                    // the current culture.
                    holder.IncDateTV.Text = task.DueDate?.ToString("ddd MM/dd/yyyy");
                }

                holder.IncTaskTitleTV.Text = task.Title;
            }
            else if (task.Completed)
            {
                holder.StatusTV.Text = "Completed:";
                holder.DateTV.Text = task.CompleteDate?.ToString("ddd MM/dd/yyyy");
                holder.TaskTitleTV.Text = task.Title;
            }
        }


        /// <summary>
        /// Headers are inflated into parent without attaching, so the parent's layout params apply,
        /// and are wrapped in the Telerik text holder.
        /// </summary>
        public override Com.Telerik.Widget.List.ListViewHolder OnCreateGroupViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            View view = inflater.Inflate(Resource.Layout.vwgroup_icon_list_view_with_text, parent, false);
            return new Com.Telerik.Widget.List.ListViewTextHolder(view);
        }

        public override void OnBindGroupViewHolder(Com.Telerik.Widget.List.ListViewHolder viewHolder, Java.Lang.Object groupKey)
        {
            var tvTitle = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.tvtitle);
            var tvTitle2 = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.tvtitle2);
            var itemDivider = viewHolder.ItemView.FindViewById<View>(Resource.Id.vwicon_group_header_divider);
            var img = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.imgic);
            // Unboxes the group key, so the list's group keys must be ints.
            int key = (int)groupKey;
            // views is never null after the constructor. The first bind for a key stores its image
            // view; later binds set the image from that stored view's Tag, which must hold an int
            // resource id.
            if (views != null && views.ContainsKey(key))
            {
                img.SetImageResource((int)views[key].Tag);
            }
            else
            {
                views[key] = img;
            }

            // Key 0 shows the incomplete count and key 1 the completed count. Only counts above
            // one get the s: 0 gives 0 Task, 1 gives 1 Task, 2 gives 2 Tasks. Any other key sets
            // only the title and leaves tvTitle2 as it was.
            switch (key)
            {
                case 0:
                    tvTitle.Text = "My Tasks";
                    tvTitle2.Text = countIncompleted.ToString() + " Task";
                    if (countIncompleted > 1)
                    {
                        tvTitle2.Text = tvTitle2.Text + "s";
                    }
                    break;
                case 1:
                    tvTitle.Text = "Completed";
                    tvTitle2.Text = countCompleted.ToString() + " Task";
                    if (countCompleted > 1)
                    {
                        tvTitle2.Text = tvTitle2.Text + "s";
                    }
                    break;
                default:
                    tvTitle.Text = "Pending System Tasks";
                    break;
            }

            // The header divider is hidden on every header bind.
            itemDivider.Visibility = ViewStates.Gone;
            tvTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            tvTitle2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Copies the fields the update sends into a new UserTask; UserID and UserTaskID are read
        /// with Value, so both must be set. Each result callback only dismisses the dialog; sync
        /// runs after the await either way.
        /// </summary>
        private void UpdateUserTask(SystemTaskTodo item)
        {
            _progressDialog = new CustomProgressDialog(context, "Update Task In Progress...");
            _progressDialog.Show();

            var userTask = new ZalroTro.Mobile.Shared.SwagProxy.UserTask();

            userTask.Completed = item.Completed;
            userTask.CompleteDate = item.CompleteDate;
            userTask.Description = item.Description;
            userTask.DivisionID = item.DivisionID;
            userTask.DueDate = item.DueDate;
            
            userTask.Title = item.Title;
            userTask.UserID = item.UserID.Value;
            userTask.UserTaskID = item.UserTaskID.Value;

            // The work is queued so the network call stays off the UI thread; the dialog is shown
            // first, on the calling thread.
            System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
            {
               await BackgroundTasks.UserTasks.UpdateUserTask(userTask,
                                    () =>
                                    {
                                        UITools.SafelyDismissDialog(context, _progressDialog);
                                    }, () =>
                                    {
                                        UITools.SafelyDismissDialog(context, _progressDialog);
                                    });
                sync();
            });
        }

        /// <summary>
        /// Success callback given to DeleteTasks. It marshals onto the UI thread, dismisses the
        /// current dialog and shows a message box whose OK button closes it and calls
        /// NotifyDataSetChanged.
        /// </summary>
        private void Success()
        {
            context.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(context, _progressDialog);

                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(context, "Success",
                                                            "Successfully deleted the task.",
                                                            CustomMessageBox.MessageType.Success,
                                                            false,
                                                            true,
                                                            false,
                                                            "",
                                                            "OK",
                                                            false,
                                                            () =>
                                                            {
                                                                overlay.Close();
                                                            },
                                                            () =>
                                                            {
                                                                overlay.Close();
                                                                NotifyDataSetChanged();
                                                            },
                                                            null);

                overlay.Show();
            });
        }

        /// <summary>
        /// Failure callback for DeleteTasks. OK retries with the task field, the last task picked
        /// from a swipe menu, and a new failure shows this box again, so retries go on until
        /// Cancel.
        /// </summary>
        private void Failed()
        {
            context.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(context, _progressDialog);

                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(context, "Error",
                                                            "Task was not successfully delete. Do you want to try again?",
                                                            CustomMessageBox.MessageType.Error,
                                                            true,
                                                            true,
                                                            false,
                                                            "Cancel",
                                                            "OK",
                                                            false,
                                                            () =>
                                                            {
                                                                overlay.Close();
                                                            },
                                                            () =>
                                                            {
                                                                overlay.Close();
                                                                DeleteUserTask(task);
                                                            },
                                                            null);

                overlay.Show();
            });
        }

        /// <summary>
        /// Titles, dates and status labels use CeraMedium; both description views use regular Cera.
        /// </summary>
        private void SetupFonts(TasksViewHolder holder)
        {
            holder.TaskTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.StatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DescriptionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.IncTaskTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.IncDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.IncStatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.IncDescriptionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Expects the item view to be a RelativeLayout whose second child is a LinearLayout. That
        /// container is cleared on every bind so swipe buttons from an earlier task on a reused
        /// holder do not remain. The buttons belong to a freshly inflated view, so their handlers
        /// need no detaching.
        /// </summary>
        public override void OnBindSwipeContentHolder(Com.Telerik.Widget.List.ListViewHolder holder, int position)
        {
            RelativeLayout contentHolder = ((RelativeLayout)holder.ItemView);
            LinearLayout container = (LinearLayout)contentHolder.GetChildAt(1);
            container.RemoveAllViews();
            var selectedItem = (SystemTask)GetItem(position);
            if (selectedItem.Completed)
            {
                // Completed rows: the first button reopens the task by clearing Completed and
                // CompleteDate and sending the update; the second deletes it.
                var VWswipe = context.LayoutInflater.Inflate(Resource.Layout.vwspeclisting_swipe, null);
                VWswipe.FindViewById<ImageView>(Resource.Id.rightImageView).Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        selectedItem.Completed = false;
                        selectedItem.CompleteDate = null;
                        var completedTask = SystemTask.FromJavaObjToSwag(selectedItem);
                        UpdateUserTask(completedTask);
                    }, 350);
                };
                VWswipe.FindViewById<ImageView>(Resource.Id.rightImageView2).Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        var taskToUpdate = SystemTask.FromJavaObjToSwag(selectedItem);
                        // Saved so a failed delete can be retried with the same task from Failed.
                        task = taskToUpdate;
                        DeleteUserTask(taskToUpdate);
                    }, 350);
                };
                container.AddView(VWswipe);
            }
            else
            {
                var VWswipe = context.LayoutInflater.Inflate(Resource.Layout.vwspeclisting_swipe, null);
                var editButtons = VWswipe.FindViewById<ImageView>(Resource.Id.rightImageView);
                // Incomplete rows swap the first button's image to BRecord and use it to open the
                // edit screen with isEdit always true, whatever the adapter's own flag is.
                editButtons.SetImageResource(Resource.Drawable.BRecord);
                editButtons.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        Intent i = new Intent();
                        i.PutExtra("userTaskID", selectedItem.UserTaskID.Value);
                        i.PutExtra("isEdit", true);
                        i.SetClass(context, typeof(AddTaskActivity));
                        context.StartActivity(i);
                    }, 350);
                };
                VWswipe.FindViewById<ImageView>(Resource.Id.rightImageView2).Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        var taskToUpdate = SystemTask.FromJavaObjToSwag(selectedItem);
                        task = taskToUpdate;
                        DeleteUserTask(taskToUpdate);
                    }, 350);
                };
                container.AddView(VWswipe);
            }
        }

        /// <summary>
        /// Shows a new dialog, then deletes by UserTaskID.Value on a worker thread; Success or
        /// Failed dismisses the dialog, and sync runs after the await returns.
        /// </summary>
        private void DeleteUserTask(SystemTaskTodo item)
        {
            _progressDialog = new CustomProgressDialog(context, "Deleting Task In Progress...");
            _progressDialog.Show();

            System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
            {
                await BackgroundTasks.UserTasks.DeleteTasks(item.UserTaskID.Value, Success, Failed);
                sync();
            });
        }
    }

    /// <summary>
    /// One holder covers both halves of a task row; binding toggles between IncompletedTaskRL and
    /// CompletedTaskRL.
    /// </summary>
    public class TasksViewHolder : Com.Telerik.Widget.List.ListViewHolder
    {
        public TextView TaskTitleTV { get; set; }
        public TextView StatusTV { get; set; }
        public TextView DateTV { get; set; }
        public TextView DescriptionTV { get; set; }
        public ImageButton EditListTaskIB { get; set; }
        public CheckBox Checkbox { get; set; }
        public RelativeLayout IncompletedTaskRL { get; set; }
        public RelativeLayout CompletedTaskRL { get; set; }

        public TextView IncTaskTitleTV { get; set; }
        public TextView IncStatusTV { get; set; }
        public TextView IncDateTV { get; set; }
        public TextView IncDescriptionTV { get; set; }

        /// <summary>
        /// Handlers currently attached to the edit button and check box, kept so the next bind can
        /// detach them before attaching new ones.
        /// </summary>
        public EventHandler EditClick { get; set; }
        public EventHandler CheckClick { get; set; }

        public TasksViewHolder(View view) : base(view)
        {
            EditListTaskIB = view.FindViewById<ImageButton>(Resource.Id.btnEditListTask);
            Checkbox = view.FindViewById<CheckBox>(Resource.Id.checkbox);
            TaskTitleTV = view.FindViewById<TextView>(Resource.Id.taskTitle);
            DateTV = view.FindViewById<TextView>(Resource.Id.dateTV);
            StatusTV = view.FindViewById<TextView>(Resource.Id.statusTV);
            DescriptionTV = view.FindViewById<TextView>(Resource.Id.descriptionTV);
            IncompletedTaskRL = view.FindViewById<RelativeLayout>(Resource.Id.incompleteTaskRL);
            CompletedTaskRL = view.FindViewById<RelativeLayout>(Resource.Id.completedTaskRL);
            IncTaskTitleTV = view.FindViewById<TextView>(Resource.Id.iTaskTitle);
            IncDateTV = view.FindViewById<TextView>(Resource.Id.iDateTV);
            IncStatusTV = view.FindViewById<TextView>(Resource.Id.iStatusTV);
            IncDescriptionTV = view.FindViewById<TextView>(Resource.Id.iDescriptionTV);
        }
    }
}
