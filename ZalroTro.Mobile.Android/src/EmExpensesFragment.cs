/*
 * Shows the employee's expenses screen: every locally stored expense is read, grouped by status,
 * and shown in two lists, pending items in a swipeable RadListView with a delete action and all
 * others in a plain ListView. OnAttach keeps the host activity, and OnCreateView then inflates the
 * layout, wires the buttons, starts a forced sync and calls LoadView. Each sync shows a progress
 * dialog on the UI thread and runs the network work on a pool thread. Its SyncSuccess and SyncFail
 * callbacks rebuild the lists or offer a retry, and the static syncInProgress flag keeps
 * non-forced syncs from overlapping. Deleting a pending item goes through a confirmation box that
 * starts EmExpensesDeleteTask. Tapping an item opens EmExpensesViewActivity, and an OK result from
 * it forces a resync.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Java.Lang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public class EmExpensesFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares it. SyncExpenses sets it, while
        /// SyncFail and the no-update branch of SyncSuccess clear it. A non-forced SyncExpenses
        /// call returns at once while it is set.
        /// </summary>
        static bool syncInProgress;
        ImageButton btnSync;
        Activity mActivity;
        CustomMessageBox messageBox;
        View mView;
        /// <summary>
        /// Holds only the Pending group; its swipe behavior reveals a back view that leads to
        /// deletion.
        /// </summary>
        RadListView deletableList;
        /// <summary>
        /// Adapter and list for every status other than Pending; both are replaced on each
        /// UpdateExpenseList call.
        /// </summary>
        EmExpensesListAdapter nonDeletableAdapter;
        ListView nonDeletableListView;
        UI.Tools.Overlays.CustomProgressDialog progressDialog;
        UI.Tools.RadListViewSwipeListener listViewListener;
        DeletableExpensesDataSourceAdapter deletableAdapter;


        /// <summary>
        /// Opens a new connection for each call, disposes it through using, and returns the first
        /// row with the given id, or null when none matches.
        /// </summary>
        static EmployeeExpense GetSingleExpense(int expenseId)
        {
            using (var connection = new DataContext().GetDataContextConnection())
            {
                var obj = connection.Table<EmployeeExpense>().Where(a => a.EmployeeExpenseId == expenseId).FirstOrDefault();
                return obj;
            }
        }
        public static void SetExpenseIcon(Activity activity, EmployeeExpense expense, View v)
        {
            // Reads the stored row again instead of using the passed object, so the attachment
            // check reflects the database. The read runs on the calling thread, and only the view
            // change is posted to the UI thread.
            var updatedExpense = GetSingleExpense(expense.EmployeeExpenseId);

            var receipt = v.FindViewById<ImageView>(Resource.Id.img_receipt);

            activity.RunOnUiThread(() =>
            {
                if (updatedExpense.Attachment != null && updatedExpense.Attachment.Length > 0)
                {
                    receipt.SetBackgroundResource(Resource.Drawable.ReceiptIcon);
                }
                else
                {
                    receipt.SetBackgroundResource(Resource.Drawable.ReceiptIcon);
                }
            });
        }

        /// <summary>
        /// Loads every EmployeeExpense row into memory, with no filter and no ordering.
        /// </summary>
        private List<EmployeeExpense> GetExpenseList()
        {
            using (var connection = new DataContext().GetDataContextConnection())
            {
                var records = connection.Table<EmployeeExpense>().Select(a => a).ToList();

                return records;
            }
        }

        /// <summary>
        /// Returns a map from the status number to that status's expenses. Ordering by Status first
        /// puts each status into one contiguous run, so Add never meets a key twice. For example,
        /// statuses 2,0,2,1 become 0,1,2,2 and give {0:[a], 1:[b], 2:[c,d]}.
        /// </summary>
        private Dictionary<int, List<EmployeeExpense>> GetExpenseListSortedData()
        {
            var objects = GetExpenseList();

            Dictionary<int, List<EmployeeExpense>> _sortedObjects = new Dictionary<int, List<EmployeeExpense>>();
            List<EmployeeExpense> _items = new List<EmployeeExpense>();

            // Starts at -1 so the first item opens a group, provided its status is not -1.
            int currDay = -1;

            //Iterate through objects and group items by status.
            foreach (var item in objects.OrderBy(a => a.Status))
            {
                //If item is not the same as current status.
                if (item.Status != currDay)
                {

                    //Create new list of items.
                    _items = new List<EmployeeExpense>();
                    currDay = item.Status;

                    //Set it to dictionary.
                    _sortedObjects.Add(currDay, _items);
                }

                // The list is already stored in the dictionary by reference, so adding to it fills
                // that group without re-inserting.
                _items.Add(item);
            }

            return _sortedObjects;
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a successful return from the expense screen forces a
            // sync, and the request code is not checked.
            if (resultCode == Result.Ok)
            {
                SyncExpenses(true);
            }
        }

        /// <summary>
        /// The activity is kept for every later call, which uses mActivity for UI-thread posting,
        /// dialogs and intents, so this must run before OnCreateView.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            mActivity = activity;
        }
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                // mView is assigned inside the action passed to Helper.ActionWrapper, and that
                // same field is what OnCreateView returns.
                mView = inflater.Inflate(Resource.Layout.EmExpensesLayout, container, false);
                // Highlights the Expenses entry in the side menu when the activity's
                // selectedFragment holds another value.
                if (!((EmMainActivity)mActivity).selectedFragment.Equals("EXPENSES"))
                {
                    Helper.ChangeLeftMenuSelection("EXPENSES", ((EmMainActivity)mActivity).adapter.listViews);

                }
                // Must run after the inflate, because it looks up the buttons in mView.
                SetupActions();

                var txtPageTitle = mView.FindViewById<TextView>(Resource.Id.txtTitle);
                var txtTopDate = mView.FindViewById<TextView>(Resource.Id.txtItemDate);
                var txtNoPending = mView.FindViewById<TextView>(Resource.Id.txtExpensesNoPending);
                deletableList = mView.FindViewById<RadListView>(Resource.Id.rlyExpensesPending);

                //Set top date.
                mActivity.RunOnUiThread(() => txtTopDate.Text = DateTime.Now.ToString("dddd, MMMM dd, yyyy"));

                txtTopDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                txtPageTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                txtNoPending.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The forced sync rebuilds the lists from local data and starts the network sync.
                // LoadView then rebuilds them again and queues a non-forced sync, which returns
                // early while this one is flagged as running.
                SyncExpenses(true);
                LoadView();


            });
            return mView;

        }
        /// <summary>
        /// forced skips the in-progress check and rebuilds the lists from local data before the
        /// network work starts.
        /// </summary>
        public void SyncExpenses(bool forced = false)
        {

            if (syncInProgress && !forced)
            {
                return;
            }

            syncInProgress = true;

            if (forced)
            {
                UpdateExpenseList(forced);
            }

            // A module with no LastUpdate value has never synced, which selects the first-run
            // dialog text.
            var moduleInfo = DataContext.GetSystemModule(SystemModuleType.EmExpenses);

            mActivity.RunOnUiThread(() =>
            {

                //Show loading dialog if this is the system's first run.
                if (!moduleInfo.LastUpdate.HasValue)
                {
                    progressDialog = new UI.Tools.Overlays.CustomProgressDialog(mActivity, "Loading Data First Time In Progress...");
                }
                else
                {
                    progressDialog = new UI.Tools.Overlays.CustomProgressDialog(mActivity, "Loading Data. Please wait...");
                }


                progressDialog.Show();

            });

            // The network sync runs on a pool thread. ConfigureAwait(false) lets its continuation
            // stay off the UI thread. The module's entered time is written after the sync and its
            // callback finish.
            ThreadPool.QueueUserWorkItem(async delegate {

                await SyncAndRefreshProgress().ConfigureAwait(false);

                //Update sync module date time,
                DataContext.UpdateSystemModuleEntered(SystemModuleType.EmExpenses);
            });



        }
        /// <summary>
        /// Runs entirely on the UI thread, because it both reads the database and replaces views.
        /// One grouping feeds two shapes: adapters per status name for the plain list, and raw
        /// lists for the pending list.
        /// </summary>
        private void UpdateExpenseList(bool forced = false)
        {

            mActivity.RunOnUiThread(() =>
            {

                var sortedObjects = GetExpenseListSortedData();
                var formattedDictionary = CreateExpenseListDictionary(sortedObjects);
                var formattedRemastered = CreateExpenseListDictionaryRemastered(sortedObjects);
                // Every group except Pending, keyed by enum name, goes to the plain ListView.
                var nonFormattedDictionary = formattedDictionary.Where(x => x.Key != ExpenseRequestStatus.Pending.ToString())
                    .ToDictionary(key => key.Key, val => val.Value);
                // Keeps only the Pending key, so this dictionary has at most one entry before the
                // Requested key is added below.
                var deleteDictionary = formattedRemastered.Where(x => x.Key == ExpenseRequestStatus.Pending.ToString())
                    .ToDictionary(key => key.Key, val => val.Value);

                DisplayMetrics metrics = Resources.DisplayMetrics;
                nonDeletableAdapter = null;
                nonDeletableListView = null;
                nonDeletableListView?.Dispose();
                nonDeletableListView = mView.FindViewById<ListView>(Resource.Id.lstExpenses);
                nonDeletableAdapter = new EmExpensesListAdapter(mActivity, nonFormattedDictionary, false);

                View tempView;
                int renderedHeight = 0;
                int strCount = 0;
                // Total row count across the non-pending groups. For example, 3 Approved and 2
                // Rejected give 5.
                for (int i = 0; i < nonFormattedDictionary.Count; i++)
                {
                    strCount += nonFormattedDictionary.ElementAt(i).Value.Count;
                }
                // Builds one row view and measures it with unspecified size constraints
                // (Measure(0, 0)) to get a natural row height for the list height calculation.
                tempView = nonDeletableAdapter.GetView(1, null, nonDeletableListView);
                if (tempView != null)
                {
                    tempView.Measure(0, 0);
                    renderedHeight += tempView.MeasuredHeight;
                }
                // Sets an explicit ListView height from the row count, the group count, the
                // measured row height and 10dp converted to pixels.
                nonDeletableListView.LayoutParameters.Height = Helper.GetListHeightReMastered(strCount, nonFormattedDictionary.Count, renderedHeight,
                    Helper.ConvertDpToPixel(mActivity, 10));

                var deletCount = deletableList.ChildCount;
                // Clearing the behaviors first keeps repeated rebuilds from stacking several swipe
                // behaviors and listeners.
                deletableList.ClearBehaviors();
                var behavior = new SwipeExecuteBehavior();
                deletableList.AddBehavior(behavior);
                // Limits how far a row can be swiped: 350 in either direction.
                behavior.SwipeLimitStart = -350;
                behavior.SwipeLimitEnd = 350;
                listViewListener = new UI.Tools.RadListViewSwipeListener(mActivity);

                behavior.AddListener(listViewListener);

                // Item decorations outlive the rebuilds, so the decoration is only added while
                // none exists.
                if (deletableList.ItemDecorationCount == 0)
                {
                    deletableList.AddItemDecoration(new UI.Tools.ItemDecorationRecyclerView(true, true, false));

                }
                if (deleteDictionary.Any())
                {
                    deletableList.Visibility = ViewStates.Visible;
                    var pendingList = deleteDictionary.Values.ElementAt(0);
                    // A null at position 0 acts as a header row, which is why
                    // DeletableList_FrontViewClicked ignores position 0. The same list object is
                    // then stored under a second key, Requested.
                    pendingList.Insert(0, null);
                    deleteDictionary["Requested"] = pendingList;
                    // When a forced rebuild finds an existing adapter, that adapter is refreshed
                    // in place; otherwise a new adapter is created and attached.
                    if (forced && deletableAdapter != null)
                    {
                        deletableAdapter.Refresh(deleteDictionary);
                    }
                    else
                    {

                        deletableAdapter = new DeletableExpensesDataSourceAdapter(mActivity, deleteDictionary,
                            ExpensesDeletableList_BackViewClicked);
                        deletableList.SetAdapter(deletableAdapter);

                    }
                    // Removing the handler before adding it keeps exactly one subscription across
                    // repeated rebuilds.
                    deletableList.ItemClick -= DeletableList_FrontViewClicked;
                    deletableList.ItemClick += DeletableList_FrontViewClicked;
                }
                else
                {
                    deletableList.Visibility = ViewStates.Gone;
                }

                var textZero = mView.FindViewById<TextView>(Resource.Id.txtExpensesZero);

                // The zero-expenses text is shown when the two lists' layout heights add up to
                // zero or less.
                if (deletableList.LayoutParameters.Height + nonDeletableListView.LayoutParameters.Height <= 0)
                {
                    textZero.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    textZero.Visibility = ViewStates.Visible;
                }
                else
                {
                    textZero.Visibility = ViewStates.Gone;
                }


                nonDeletableListView.Adapter = nonDeletableAdapter;
                SetupListViewEvents();

            });

        }

        /// <summary>
        /// Logs a memory snapshot, stamped with the current time, as indented JSON under the
        /// fragment's log tag.
        /// </summary>
        internal static void MemLog()
        {
            var x = UI.Tools.MemoryHelper.GetInfo();
            var l = new
            { T = DateTimeOffset.Now, Type = "Memory", Data = x };
            var s = JsonConvert.SerializeObject(l, Formatting.Indented);
            Log.Debug("EmExpensesFragment", s);
        }
        /// <summary>
        /// Turns status numbers into enum names in the order Pending, Approved, Rejected, then any
        /// other status, and keeps the raw expense lists as values.
        /// </summary>
        private Dictionary<string, List<EmployeeExpense>> CreateExpenseListDictionaryRemastered(Dictionary<int, List<EmployeeExpense>> sortedObjects)
        {
            var nonFormatted = new Dictionary<string, List<EmployeeExpense>>();
            foreach (var a in sortedObjects.OrderBy(de =>
                 de.Key == (int)ExpenseRequestStatus.Pending ? 1 :
                 de.Key == (int)ExpenseRequestStatus.Approved ? 2 :
                 de.Key == (int)ExpenseRequestStatus.Rejected ? 3 :
                 4))
            {
                var key = System.Enum.GetName(typeof(ExpenseRequestStatus), a.Key);

                nonFormatted.Add(key, a.Value);

            }

            return nonFormatted;
        }
        /// <summary>
        /// Uses the same ordering and naming as CreateExpenseListDictionaryRemastered, but wraps
        /// each group's list in an EmExpensesTypeAdapter for the plain list.
        /// </summary>
        private Dictionary<string, EmExpensesTypeAdapter> CreateExpenseListDictionary(Dictionary<int, List<EmployeeExpense>> sortedObjects)
        {
            var nonFormatted = new Dictionary<string, EmExpensesTypeAdapter>();

            foreach (var a in sortedObjects.OrderBy(de =>
                 de.Key == (int)ExpenseRequestStatus.Pending ? 1 :
                 de.Key == (int)ExpenseRequestStatus.Approved ? 2 :
                 de.Key == (int)ExpenseRequestStatus.Rejected ? 3 :
                 4))
            {
                var key = System.Enum.GetName(typeof(ExpenseRequestStatus), a.Key);

                nonFormatted.Add(key, new EmExpensesTypeAdapter(mActivity, a.Value, false));

            }

            return nonFormatted;
        }
        /// <summary>
        /// Called by the deletable adapter when a row's swiped back view is clicked. It resolves
        /// the expense from the adapter currently attached and looks up the expense type's Code for
        /// the confirmation text.
        /// </summary>
        public void ExpensesDeletableList_BackViewClicked(int position)
        {



            Helper.Debounce(() =>
            {
                var item = ((DeletableExpensesDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(position);
                var typeList = DataContext.GetLookupByType(LookupType.ExpenseType).ToArray();
                var index = Array.FindIndex(typeList, w => w.Id == item.ExpenseTypeId);
                var typeValue = typeList[index].Code;

                // No only closes the box. Yes closes it and starts EmExpensesDeleteTask with the
                // stored credentials and the expense id, passing this fragment to the task.
                messageBox = new CustomMessageBox(mActivity, "Delete Pending Expense",
                    "Would you like to delete pending " + typeValue + " expense with amount of <b>$" + item.Amount.ToString() + "</b> and date of <b>" + item.Date.ToString("M/d/yyyy") + "</b>?",
                    CustomMessageBox.MessageType.Information, true, true, false, "No", "Yes", false, () => { messageBox.Close(); },
                    () =>
                    {
                        messageBox.Close();
                        var task = new BackgroundTasks.EmExpensesDeleteTask(mActivity, this);
                        task.Execute(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType, item.EmployeeExpenseId);

                    });
                messageBox.Show();

            });
        }
        void DeletableList_FrontViewClicked(object sender, RadListView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // The item is fetched before the position check, so position 0 yields the null
                // header row.
                var item = ((DeletableExpensesDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(e.P0);

                if (e.P0 != 0)
                {
                    var intent = new Intent();
                    intent.SetClass(mActivity, typeof(EmExpensesViewActivity));
                    intent.PutExtra("ExistingExpense", item.EmployeeExpenseId.ToString());
                    // Request code 0 is used everywhere; OnActivityResult does not check it, so
                    // any OK result forces a sync.
                    StartActivityForResult(intent, 0);
                }
            });

        }
        void HandleItemClick(object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // The row's position is resolved through the adapter, which maps it to an expense
                // within its status groups.
                var item = nonDeletableAdapter.GetItemByPosition(e.Position);

                var intent = new Intent();
                intent.SetClass(mActivity, typeof(EmExpensesViewActivity));
                intent.PutExtra("ExistingExpense", item.EmployeeExpenseId.ToString());
                StartActivityForResult(intent, 0);

            });
        }
        void HandleItemLongClick(object sender, global::Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var item = nonDeletableAdapter.GetItemByPosition(e.Position);
                // Only pending items offer deletion; a long press on any other status does
                // nothing.
                if (item.Status == (int)ExpenseRequestStatus.Pending)
                {
                    var okText = "Yes";
                    var typeList = DataContext.GetLookupByType(LookupType.ExpenseType).ToArray();
                    var index = Array.FindIndex(typeList, w => w.Id == item.ExpenseTypeId);
                    var typeValue = typeList[index].Code;

                    messageBox = new CustomMessageBox(mActivity, "Delete Pending Expense",
                  "Would you like to delete pending " + typeValue + " expense with amount of <b>$" + item.Amount.ToString() + "</b> and date of <b>" + item.Date.ToString("M/d/yyyy") + "</b>?",
                  CustomMessageBox.MessageType.Information, true, true, false, "No", okText, false, () => { messageBox.Close(); },
                  () =>
                  {
                      messageBox.Close();
                      var task = new BackgroundTasks.EmExpensesDeleteTask(mActivity, this);
                      task.Execute(GlobalContext.UserName, GlobalContext.Password,
                          GlobalContext.UserType, item.EmployeeExpenseId);

                  });
                    messageBox.Show();
                }
            });

        }


        /// <summary>
        /// Shows local data at once, then queues a non-forced sync on a pool thread. That sync
        /// returns early if one is already flagged as running, but the module's entered time is
        /// still updated.
        /// </summary>
        private void LoadView()
        {
            UpdateExpenseList();

            //Network calls on thread.
            ThreadPool.QueueUserWorkItem(delegate
            {
                Helper.ActionWrapper(mActivity, () =>
                  {
                      // SyncExpenses itself posts the dialog to the UI thread and queues the
                      // network work on another pool thread.
                      SyncExpenses();

                      //Update sync module date time,
                      DataContext.UpdateSystemModuleEntered(SystemModuleType.EmExpenses);
                  });

            });
        }

        #region SetupActions
        private void SetupActions()
        {
            var sideMenuBtn = mView.FindViewById<Button>(Resource.Id.btnSideMenu);
            // Every button handler goes through Helper.Debounce so that rapid repeated taps
            // collapse.
            sideMenuBtn.Click += delegate
            {
                Helper.Debounce(() =>
                  {
                      ((EmMainActivity)Activity).OpenSideMenu();
                  });
            };

            btnSync = mView.FindViewById<ImageButton>(Resource.Id.btnSync);
            btnSync.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // The manual sync button forces a sync, so it runs even while syncInProgress
                    // is set.
                    SyncExpenses(true);
                });
            };
            var btnAddNew = mView.FindViewById<ImageButton>(Resource.Id.btnAddNewExpenses);
            btnAddNew.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(mActivity, typeof(EmExpensesViewActivity));
                    // Opens the expense screen with no ExistingExpense extra; an OK result
                    // triggers a forced sync in OnActivityResult.
                    StartActivityForResult(intent, 0);
                });
            };


        }

        #endregion
        /// <summary>
        /// Called after every rebuild; unsubscribing before subscribing keeps exactly one click and
        /// one long-click handler.
        /// </summary>
        private void SetupListViewEvents()
        {

            nonDeletableListView.ItemClick -= HandleItemClick;
            nonDeletableListView.ItemClick += HandleItemClick;
            nonDeletableListView.ItemLongClick -= HandleItemLongClick;
            nonDeletableListView.ItemLongClick += HandleItemLongClick;
        }

        private async System.Threading.Tasks.Task SyncAndRefreshProgress()
        {
            // The sync task calls back into SyncSuccess or SyncFail, possibly off the UI thread,
            // so both post their view work through RunOnUiThread.
            await BackgroundTasks.EmExpensesSyncTask.Sync(SyncSuccess, SyncFail);

        }
        /// <summary>
        /// No closes the box and finishes the host activity. Yes retries with a non-forced sync,
        /// which runs because the flag is cleared before the box is shown.
        /// </summary>
        private void SyncFail()
        {
            messageBox = new CustomMessageBox(mActivity, "Error",
                "Unfortunately there was a server communication error while retrieving your expenses, would you like to try again?"
                , CustomMessageBox.MessageType.Information, true, true, false, "No", "Yes", false, () =>
                {
                    messageBox.Close();
                    mActivity.Finish();

                }, () =>
                {
                    messageBox.Close();
                    SyncExpenses();

                });

            mActivity.RunOnUiThread(() =>
            {
                // Clears the flag on the UI thread, then dismisses the progress dialog and shows
                // the retry box.
                syncInProgress = false;
                progressDialog.Dismiss();
                messageBox.Show();
            });
        }
        private void SyncSuccess(bool needsUpdate)
        {
            // UpdateExpenseList posts its own work to the UI thread, so the rebuild is queued
            // ahead of the dialog dismissal.
            if (needsUpdate)
            {
                UpdateExpenseList();
                mActivity.RunOnUiThread(() =>
                {
                    progressDialog.Dismiss();
                });
            }
            else
            {
                mActivity.RunOnUiThread(() =>
                {
                    progressDialog.Dismiss();
                    syncInProgress = false;
                });
            }
        }
    }
}
