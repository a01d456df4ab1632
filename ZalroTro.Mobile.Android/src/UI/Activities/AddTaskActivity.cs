/*
 * Lets the user create a task, view an existing one or edit it, then save or delete it through the
 * UserTasks calls. The Intent extras isEdit, isView and userTaskID pick the mode. OnCreate runs
 * four steps in order: layout, view setup and loading, click handlers, then fonts. In edit or view
 * mode the task is fetched on a thread-pool thread and copied into the form on the UI thread.
 * Saving copies the form into _userTask and sends it with UserTasks.UpdateUserTask, while deleting
 * sends its UserTaskID; both report back through Success or Failed.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar", Label = "AddTaskActivity")]
    public class AddTaskActivity : Activity
    {
        TextView _headertext, _titleTV, _descriptionTV, _dueDateTV, _completeTaskTV;
        EditText _titleTaskET, _descriptionET, _dueDateET;
        SwitchCompat _completeTaskSwitch;
        Button _deleteButton, _backButton;
        ImageButton _saveIB, _editIB;
        /// <summary>
        /// The task behind the form. In create mode it is a new object from the start; in edit or
        /// view mode it is only assigned once the background load finishes.
        /// </summary>
        UserTask _userTask;
        /// <summary>
        /// Mode flags read from the Intent. Both false means create mode; the edit button later
        /// sets _isEdit while _isView stays true.
        /// </summary>
        bool _isEdit, _isView;
        int _userTaskID;
        /// <summary>
        /// Holds whichever progress dialog is showing at the moment (load, delete or update), so
        /// Success and Failed dismiss the most recent one.
        /// </summary>
        CustomProgressDialog _progressDialog;
        LinearLayout _dueDateLL;
        /// <summary>
        /// LogStart and LogFinish are turned off for this logger.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger(nameof(AddTaskActivity)) { LogStart = false, LogFinish = false };

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // The local function below is handed to Helper.ActionWrapper together with this
            // activity.
            Helper.ActionWrapper(this, ActionWrapper, null, null);

            void ActionWrapper()
            {
                // Step 1 must come first: the mode flags and the content view have to exist before
                // step 2 looks up views and chooses a mode, and steps 3 and 4 use the fields step
                // 2 fills.
                _logger.CatchAndLog($"{nameof(TasksActivity)}.{nameof(OnCreate)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, delegate
                {
                    base.OnCreate(savedInstanceState);
                    //get calling page variables..
                    _isEdit = Intent.GetBooleanExtra("isEdit", false);
                    _isView = Intent.GetBooleanExtra("isView", false);
                    _userTaskID = Intent.GetIntExtra("userTaskID", 0);

                    SetContentView(Resource.Layout.activity_task_add);
                });
                _logger.CatchAndLog($"{nameof(TasksActivity)}.{nameof(SetupAndValuesLayout)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, SetupAndValuesLayout);
                _logger.CatchAndLog($"{nameof(TasksActivity)}.{nameof(SetupActions)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, SetupActions);
                _logger.CatchAndLog($"{nameof(TasksActivity)}.{nameof(SetupFonts)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, SetupFonts);

            }
        }

        private void SetupAndValuesLayout()
        {
            //load views..
            _headertext = FindViewById<TextView>(Resource.Id.headertext);
            _titleTV = FindViewById<TextView>(Resource.Id.titleTV);
            _descriptionTV = FindViewById<TextView>(Resource.Id.descriptionTV);
            _dueDateTV = FindViewById<TextView>(Resource.Id.dueDateTV);
            _completeTaskTV = FindViewById<TextView>(Resource.Id.completeTaskTV);
            _titleTaskET = FindViewById<EditText>(Resource.Id.titleTaskET);
            _descriptionET = FindViewById<EditText>(Resource.Id.descriptionET);
            _dueDateET = FindViewById<EditText>(Resource.Id.dueDateET);
            _completeTaskSwitch = FindViewById<SwitchCompat>(Resource.Id.completeTaskSwitch);
            _deleteButton = FindViewById<Button>(Resource.Id.deleteButton);
            _backButton = FindViewById<Button>(Resource.Id.backButton);
            _saveIB = FindViewById<ImageButton>(Resource.Id.saveIB);
            _editIB = FindViewById<ImageButton>(Resource.Id.editIB);
            _dueDateLL = FindViewById<LinearLayout>(Resource.Id.dueDateLL);


            // Keeps the soft keyboard from opening for the due-date field, because its value is
            // chosen in the date dialog.
            _dueDateET.ShowSoftInputOnFocus = false;

            _completeTaskSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.switch_thumb);
            _completeTaskSwitch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.switch_track);

            // Edit and view modes load an existing task. View mode hides every action button and
            // disables the inputs, while edit mode shows save and delete.
            if (_isEdit || _isView)
            {
                if (_isView)
                {
                    _saveIB.Visibility = ViewStates.Gone;
                    _deleteButton.Visibility = ViewStates.Gone;
                    _editIB.Visibility = ViewStates.Gone;

                    _titleTaskET.Enabled = false;
                    _descriptionET.Enabled = false;
                    _dueDateLL.Enabled = false;
                    _completeTaskSwitch.Enabled = false;
                    _dueDateET.Enabled = false;
                }
                else
                {
                    _saveIB.Visibility = ViewStates.Visible;
                    _deleteButton.Visibility = ViewStates.Visible;
                    _editIB.Visibility = ViewStates.Gone;
                }
                //load up the past information..
                _progressDialog = new CustomProgressDialog(this, "Loading task...");
                _progressDialog.Show();
                // The load runs on a pool thread. Because of ConfigureAwait(false) the code after
                // the await does not return to the UI thread, so every view change goes through
                // RunOnUiThread.
                ThreadPool.QueueUserWorkItem(async o =>
                {
                    try
                    {
                        _userTask = await UserTasks.GetUserTask(_userTaskID).ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        // A thrown exception is treated the same as a task that was not found, so
                        // both reach the error path below.
                        _userTask = null;
                    }

                    if (_userTask == null)
                    {
                        // When no task comes back, the error box's OK action closes the box and
                        // finishes the activity, so the user never sees an empty form.
                        RunOnUiThread(() =>
                        {
                            this.SafelyDismissDialog(_progressDialog);
                            CustomMessageBox overlay = null;
                            overlay = new CustomMessageBox(this, "Error",
                                 "The task could not be loaded.",
                                 CustomMessageBox.MessageType.Error, false, true,
                                     false, null, "OK", false, null,
                                     () => { overlay.Close(); Finish(); }, null);
                            overlay.Show();
                        });
                        return;
                    }

                    RunOnUiThread(() =>
                    {
                        _titleTaskET.Text = _userTask.Title;
                        _descriptionET.Text = _userTask.Description;
                        // A null DueDate leaves the field empty. Otherwise the date is shown in
                        // the current culture's short date pattern ("d").
                        _dueDateET.Text = _userTask.DueDate?.ToString("d");
                        _completeTaskSwitch.Checked = _userTask.Completed;
                        //hide the edit pencil and save buttons..                    
                        if (_isView && _userTask.Completed)
                        {
                            _saveIB.Visibility = ViewStates.Gone;
                            _editIB.Visibility = ViewStates.Gone;
                        }
                        else if (_isView && !_userTask.Completed)
                        {
                            _saveIB.Visibility = ViewStates.Gone;
                            _editIB.Visibility = ViewStates.Visible;
                        }
                        else if (_isEdit && !_userTask.Completed)
                        {
                            _saveIB.Visibility = ViewStates.Visible;
                            _editIB.Visibility = ViewStates.Gone;
                        }
                        //close the dialog..
                        _progressDialog.Dismiss();
                    });
                });
            }
            else
            {
                _saveIB.Visibility = ViewStates.Visible;
                _editIB.Visibility = ViewStates.Gone;
                _deleteButton.Visibility = ViewStates.Gone;

                // Create mode starts from an empty task so the switch and date handlers have an
                // object to write into.
                _userTask = new UserTask();
            }
        }

        private void SetupActions()
        {
            _backButton.Click += (a, b) => { Helper.Debounce(Finish, 350); };

            // Completed follows the switch's Checked state. CompleteDate is set to today's date
            // only when the task becomes complete and is left unchanged when it is unticked.
            _completeTaskSwitch.Click += (a, b) =>
            {
                _completeTaskSwitch.Selected = !_completeTaskSwitch.Selected;
                _userTask.Completed = _completeTaskSwitch.Checked;
                if (_userTask.Completed)
                    _userTask.CompleteDate = DateTime.Now.Date;
            };

            _dueDateLL.Click += (a, b) => { Helper.Debounce(() => ShowDate(_dueDateET), 350); };
            // A tap on the text field is passed on to the layout's click, so both open the same
            // date dialog.
            _dueDateET.Click += (a, b) => { _dueDateLL.PerformClick(); };

            _deleteButton.Click += (a, b) =>
            {
                Helper.Debounce(() => DeleteUserTask(), 350);
            };

            // Switches view mode to edit mode in place: it swaps the edit button for save and
            // delete and re-enables every input that view mode disabled.
            _editIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _isEdit = true;
                    _editIB.Visibility = ViewStates.Gone;
                    _saveIB.Visibility = ViewStates.Visible;
                    _deleteButton.Visibility = ViewStates.Visible;

                    _titleTaskET.Enabled = true;
                    _descriptionET.Enabled = true;
                    _dueDateLL.Enabled = true;
                    _completeTaskSwitch.Enabled = true;
                    _dueDateET.Enabled = true;
                }, 350);
            };

            _saveIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // A title that is null, empty or only whitespace stops the save and shows an
                    // error instead.
                    if (string.IsNullOrEmpty(_titleTaskET.Text) || (_titleTaskET.Text.Trim() == ""))
                    {
                        CustomMessageBox overlay = null;
                        overlay = new CustomMessageBox(this, "Error",
                             "Please enter a title for the task to procceed",
                             CustomMessageBox.MessageType.Error, false, true,
                                 false, null, "OK", false, null,
                                 () => { overlay.Close(); }, null);
                        overlay.Show();
                        return;
                    }

                    // The form values are copied into _userTask before it is sent. New tasks and
                    // edited tasks both go through UpdateUserTask.
                    UserTaskValues();
                    UpdateUserTask();
                }, 350);
            };
        }

        #region callback methods..                                

        void DeleteUserTask()
        {
            _progressDialog = new CustomProgressDialog(this, "Deleting Task In Progress...");
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(async o =>
            {
                string msgOK = "Successfully deleted the task.";
                string messageFail = "Task was not successfully deleted. Do you want to try again?";

                // The task is deleted by _userTask.UserTaskID. On failure, DeleteUserTask itself
                // is handed to Failed, so confirming the retry shows a new progress dialog and
                // queues the delete again.
                await UserTasks.DeleteTasks(_userTask.UserTaskID,
                        success: () => { Success(msgOK); },
                            failed: () => { Failed(messageFail, DeleteUserTask); }).ConfigureAwait(false);


            });
        }

        void UpdateUserTask()
        {
            _progressDialog = new CustomProgressDialog(this, "Updating Task In Progress...");
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(async o =>
            {
                string msgOK = "Successfully updated the task.";
                string messageFail = "Task was not successfully updated. Do you want to try again?";

                // The whole _userTask is sent. On failure, UpdateUserTask is handed to Failed as
                // the retry action in the same way as delete.
                await UserTasks.UpdateUserTask(_userTask,
                           success: () => { Success(msgOK); },
                              failed: () => { Failed(messageFail, UpdateUserTask); }).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Runs on the UI thread because it is called from a background callback. One callback only
        /// closes the box; the other also sets TasksActivity.forceLoad and finishes this activity.
        /// </summary>
        private void Success(string msg)
        {
            RunOnUiThread(() =>
            {
                this.SafelyDismissDialog(_progressDialog);
                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(this, "Success",
                     msg,
                     CustomMessageBox.MessageType.Success, false, true,
                         false, "", "OK", false,
                         () => { overlay.Close(); },
                         () => { overlay.Close(); TasksActivity.forceLoad = true; Finish(); }, null);

                overlay.Show();
            });
        }
        /// <summary>
        /// The progress dialog is dismissed first. The second callback closes the box and invokes
        /// action, which starts the same operation over again.
        /// </summary>
        private void Failed(string msg, Action action)
        {
            RunOnUiThread(() =>
            {
                this.SafelyDismissDialog(_progressDialog);
                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(this, "Error",
                     msg,
                     CustomMessageBox.MessageType.Error, true, true,
                         false, "Cancel", "OK", false,
                         () => { overlay.Close(); },
                         () => { overlay.Close(); action(); }, null);
                overlay.Show();
            });
        }

        #endregion

        /// <summary>
        /// Copies the title and description from the form. The due date is taken from the text only
        /// when the field is not empty, so an empty field keeps whatever DueDate the task already
        /// had.
        /// </summary>
        void UserTaskValues()
        {
            _userTask.Title = _titleTaskET.Text;
            _userTask.Description = _descriptionET.Text;
            _userTask.Title = _titleTaskET.Text;
            _userTask.Description = _descriptionET.Text;

            if (!string.IsNullOrEmpty(_dueDateET.Text))
            {
                // The text is parsed, formatted with a time-zone offset, parsed again as a
                // DateTimeOffset, and only its Date part is kept.
                string date = Convert.ToDateTime(_dueDateET.Text).ToString("yyyy-MM-ddTHH:mm:sszzz");
                _userTask.DueDate = DateTimeOffset.Parse(date).Date;
            }

            //only on Create assign a new ID..
            if (!_isEdit && !_isView)
            {
                _userTask.UserID = Guid.NewGuid();
                _userTask.UserTaskID = 0;
            }
        }

        /// <summary>
        /// Headers and inputs use Cera, while the field labels and the delete button use
        /// CeraMedium.
        /// </summary>
        void SetupFonts()
        {
            _headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _titleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _descriptionTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dueDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _completeTaskTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _titleTaskET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _descriptionET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _dueDateET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _deleteButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Builds a new date dialog on each call and starts it at the field's current date, or at
        /// today's date when the field is empty. If the text does not parse, TryParse sets now to
        /// DateTime.MinValue and that value is passed to the picker.
        /// </summary>
        void ShowDate(EditText buttonCalled)
        {
            DateTime now = DateTime.Now;
            if (!string.IsNullOrEmpty(buttonCalled.Text))
            {
                DateTime.TryParse(buttonCalled.Text, out now);
            }

            Dialog dialog = new Dialog(this);
            var dialog_date = LayoutInflater.Inflate(Resource.Layout.dialog_date, null);
            ViewSwitcher switcher = (ViewSwitcher)dialog_date.FindViewById(Resource.Id.dialog_date_viewswitcher);
            var picker_details = LayoutInflater.Inflate(Resource.Layout.date_picker, null);
            DatePicker datePicker = (DatePicker)picker_details.FindViewById(Resource.Id.date_picker);
            // DatePicker months count from zero. Month 3 is passed as 2 here, and on confirm the
            // picker's Month 2 becomes 3 again through the + 1.
            datePicker.UpdateDate(now.Year, (now.Month - 1), now.Day);
            Button btn_nx = dialog_date.FindViewById<Button>(Resource.Id.btn_datetime_next);
            Button btn_bk = dialog_date.FindViewById<Button>(Resource.Id.btn_datetime_back);
            // Only the single picker page is used, so the next and back buttons are hidden.
            btn_nx.Visibility = ViewStates.Invisible;
            btn_bk.Visibility = ViewStates.Invisible;

            Button btn_confirm = dialog_date.FindViewById<Button>(Resource.Id.btn_datetime_confirm);
            Button btn_cancel = dialog_date.FindViewById<Button>(Resource.Id.btn_datetime_cancel);

            btn_nx.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btn_bk.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btn_confirm.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btn_cancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            btn_confirm.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Confirming writes the chosen date to the field as a short date string and
                    // also sets DueDate straight away. Saving later parses the same text again.
                    buttonCalled.Text = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToShortDateString();
                    _userTask.DueDate = DateTimeOffset.Parse(buttonCalled.Text);
                    this.SafelyDismissDialog(dialog);
                }, 350);
            };
            btn_cancel.Click += (a, b) =>
            {
                Helper.Debounce(() => { this.SafelyDismissDialog(dialog); }, 350);
            };

            // The picker comes from its own inflated layout and is inserted at index 0 of the
            // dialog's ViewSwitcher before the dialog is shown.
            switcher.AddView(picker_details, 0);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetContentView(dialog_date);
            dialog.Show();
        }
    }
}
