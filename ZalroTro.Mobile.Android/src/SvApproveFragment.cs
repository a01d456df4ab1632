/*
 * Shows the supervisor's employee requests of one kind at a time, read from local tables that a
 * background sync fills from the server. OnCreateView wires the buttons and calls LoadFromServer,
 * which syncs all three kinds on a pool thread and then calls LoadView on the UI thread to build
 * an expandable list for the selected tab. The adapter that LoadView builds is shared by item
 * taps, selection and edit mode, and is replaced on every rebuild. Approving or declining runs on
 * a pool thread, then clears the selection, leaves edit mode and syncs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using WebService;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;
using EmployeeExpense = ZalroTro.Presentation.Mobile.EmployeeExpense;
using EmployeeRequest = ZalroTro.Presentation.Mobile.EmployeeRequest;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The supervisor's APPROVE REQUESTS screen: time off, general and expense requests of the
    /// supervisor's employees, grouped by status. A tap opens the request; in edit mode requests
    /// can be ticked and approved or declined together.
    /// </summary>
    public class SvApproveFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// These tab numbers are used only inside this class. Any value other than AbsenceTab or
        /// RequestTab is treated as the expense tab.
        /// </summary>
        private const int AbsenceTab = 0;
        private const int RequestTab = 1;
        private const int ExpenseTab = 2;

        /// <summary>
        /// Read by the list adapters: rows show a checkbox instead of the arrow while it is set.
        /// </summary>
        public static bool isEditMode;

        private Activity mActivity;
        private View mView;
        private Button btnToggle, btnEdit, btnApprove, btnDecline, btnAbsences, btnRequests, btnExpenses;
        private ExpandableListView listView;
        private TextView emptyViewTV;
        /// <summary>
        /// Replaced by each LoadView call and null until the first one runs, which is why
        /// SetEditMode and UpdateSelected check it before use.
        /// </summary>
        private ICustomExpandableListAdapter adapter;
        /// <summary>
        /// Created when a load or an update begins, and dismissed in that work's UI-thread
        /// continuation.
        /// </summary>
        private CustomProgressDialog progressDialog;
        private int selectedTab = AbsenceTab;

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A detail screen opened by OpenItem that returns Ok triggers a sync and list rebuild
            // without a progress dialog. Any other result leaves the list as it is.
            if (resultCode == Result.Ok)
                LoadFromServer(false, true);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.SvApproveFragment, container, false);

                btnToggle = mView.FindViewById<Button>(Resource.Id.btnToggle);
                btnEdit = mView.FindViewById<Button>(Resource.Id.btnEdit);
                btnApprove = mView.FindViewById<Button>(Resource.Id.btnApprove);
                btnDecline = mView.FindViewById<Button>(Resource.Id.btnDecline);
                btnAbsences = mView.FindViewById<Button>(Resource.Id.btnAbsences);
                btnRequests = mView.FindViewById<Button>(Resource.Id.btnRequests);
                btnExpenses = mView.FindViewById<Button>(Resource.Id.btnExpenses);
                listView = mView.FindViewById<ExpandableListView>(Resource.Id.approveListView);
                emptyViewTV = mView.FindViewById<TextView>(Resource.Id.emptyViewTV);

                // The flag is static, so it is cleared here before any adapter reads it. A new
                // screen therefore never starts with checkboxes left over from an earlier
                // instance.
                isEditMode = false;
                // The adapter is still null at this point, so this call only sets the button text
                // and hides Approve and Decline.
                SetEditMode(false);

                btnToggle.Click += (a, b) => Helper.Debounce(() => ((IOpenSideMenu)mActivity).OpenSideMenu());
                btnEdit.Click += (a, b) => Helper.Debounce(() => SetEditMode(!isEditMode));
                btnApprove.Click += (a, b) => Helper.Debounce(() => UpdateSelected(true));
                btnDecline.Click += (a, b) => Helper.Debounce(() => UpdateSelected(false));
                btnAbsences.Click += (a, b) => Helper.Debounce(() => SelectTab(AbsenceTab));
                btnRequests.Click += (a, b) => Helper.Debounce(() => SelectTab(RequestTab));
                btnExpenses.Click += (a, b) => Helper.Debounce(() => SelectTab(ExpenseTab));
                // The tapped row is looked up, by group and child position, in whichever adapter
                // is current at tap time.
                listView.ChildClick += (a, e) => Helper.Debounce(() => Helper.ActionWrapper(mActivity, () => OpenItem(adapter.GetItemAtPosition(e.GroupPosition, e.ChildPosition))));

                // The first load shows a progress dialog. Later loads started from
                // OnActivityResult run without one.
                LoadFromServer(true, true);
            });

            return mView;
        }

        /// <summary>
        /// Pulls the three kinds of requests from the server into the local tables, then shows the
        /// current tab again when refreshList is set. A failed pull keeps what the tables held.
        /// </summary>
        public void LoadFromServer(bool showProgress, bool refreshList)
        {
            if (showProgress)
            {
                progressDialog = new CustomProgressDialog(mActivity, "Loading Requests...");
                progressDialog.Show();
            }

            // The three syncs run one after another on a pool thread. ConfigureAwait(false) keeps
            // their continuations off the UI thread, so only the RunOnUiThread block touches
            // views.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // Both callbacks are empty, and each sync is followed by the next whatever its
                // outcome.
                await AbsenceRequestsTasks.Sync(() => { }, () => { }).ConfigureAwait(false);
                await GeneralRequestsTasks.Sync(() => { }, () => { }).ConfigureAwait(false);
                await ExpenseRequestsTasks.Sync(() => { }, () => { }).ConfigureAwait(false);

                mActivity.RunOnUiThread(() => Helper.ActionWrapper(mActivity, () =>
                {
                    UITools.SafelyDismissDialog(mActivity, progressDialog);
                    // With refreshList false, only the tables and the menu item are updated; the
                    // visible list stays as it was built.
                    if (refreshList)
                        LoadView();
                    (mActivity as IPendingRequestNotifier)?.UpdateSupervisorRequestsMenuItem();
                }));
            });
        }

        private void SelectTab(int tab)
        {
            // Switching tabs rebuilds the list from the local tables only. No server call is made.
            selectedTab = tab;
            LoadView();
        }

        private void SetEditMode(bool editMode)
        {
            // Set before any rebuild, so the adapters that LoadView creates read the new mode.
            isEditMode = editMode;
            btnEdit.Text = editMode ? "Cancel" : "Edit";
            btnApprove.Visibility = editMode ? ViewStates.Visible : ViewStates.Gone;
            btnDecline.Visibility = editMode ? ViewStates.Visible : ViewStates.Gone;
            if (adapter != null)
            {
                // Ticks are cleared both when entering and when leaving edit mode, so a selection
                // never survives a mode change.
                adapter.ResetSelected();
                LoadView();
            }
        }

        /// <summary>
        /// Lists the current tab's requests of the employees this supervisor sees, one group per
        /// status, pending first.
        /// </summary>
        private void LoadView()
        {
            // Only requests of employees in the supervisor's loaded employee list are shown. An
            // empty employee list gives an empty screen.
            var employeeIds = GlobalContext.EmployeeList.Employees.Select(e => e.EmployeeID).ToList();

            using (var connection = new DataContext().GetDataContextConnection())
            {
                if (selectedTab == AbsenceTab)
                {
                    // The whole table is read with ToList before filtering and sorting, so the
                    // employee filter and the date sort run in memory, not in SQLite. Rows keep
                    // ascending Date order inside each status group because GroupBy preserves
                    // source order.
                    var items = connection.Table<EmployeeAbsence>().ToList().Where(a => employeeIds.Contains(a.EmployeeId)).OrderBy(a => a.Date);
                    adapter = new AbsenceExpandableDataAdapter(mActivity, Group(items, a => a.Status, (int)Enums.AbsenceRequestStatus.Pending));
                }
                else if (selectedTab == RequestTab)
                {
                    var items = connection.Table<EmployeeRequest>().ToList().Where(a => employeeIds.Contains(a.EmployeeId)).OrderBy(a => a.Date);
                    adapter = new RequestsExpandableDataAdapter(mActivity, Group(items, a => a.Status, (int)Enums.EmployeeRequestStatus.Pending));
                }
                else
                {
                    var items = connection.Table<EmployeeExpense>().ToList().Where(a => employeeIds.Contains(a.EmployeeId)).OrderBy(a => a.Date);
                    adapter = new ExpenseExpandableDataAdapter(mActivity, Group(items, a => a.Status, (int)Enums.ExpenseRequestStatus.Pending));
                }
            }

            listView.SetAdapter(adapter);
            // Every group is expanded, so all rows are visible without tapping the headers.
            for (int i = 0; i < adapter.GroupCount; i++)
                listView.ExpandGroup(i);
            // The empty text appears only when the tab has no rows at all, since each group holds
            // at least one row.
            emptyViewTV.Visibility = adapter.GroupCount == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Groups rows by status and inserts the pending group first, then the other groups by
        /// ascending status. Example: statuses 2, 0, 3, 0 with pending 0 give keys 0 (two rows), 2,
        /// 3. With pending 2, the same rows give keys 2, 0, 3.
        /// </summary>
        private static Dictionary<int, List<T>> Group<T>(IEnumerable<T> items, Func<T, int> status, int pending)
        {
            return items.GroupBy(status)
                .OrderBy(g => g.Key == pending ? 0 : 1).ThenBy(g => g.Key)
                .ToDictionary(g => g.Key, g => g.ToList());
        }

        /// <summary>
        /// Picks the detail screen from the row's runtime type. Before starting that screen it
        /// writes the row's employee into SelectedEmployeeID on the shared presentation manager.
        /// </summary>
        private void OpenItem(object item)
        {
            var intent = new Intent();
            if (item is EmployeeAbsence absence)
            {
                GlobalContext.PresentationManager.SelectedEmployeeID = absence.EmployeeId;
                intent.SetClass(mActivity, typeof(TimeOffDetailLockedActivity));
                intent.PutExtra("AbsenceID", absence.EmployeeAbsenceId);
            }
            else if (item is EmployeeRequest request)
            {
                GlobalContext.PresentationManager.SelectedEmployeeID = request.EmployeeId;
                intent.SetClass(mActivity, typeof(GeneralRequestLockedActivity));
                intent.PutExtra("RequestID", request.EmployeeRequestId);
            }
            else if (item is EmployeeExpense expense)
            {
                GlobalContext.PresentationManager.SelectedEmployeeID = expense.EmployeeId;
                intent.SetClass(mActivity, typeof(EmExpensesViewActivity));
                // The expense id is sent as a string, unlike the int ids passed to the other two
                // screens.
                intent.PutExtra("ExistingExpense", expense.EmployeeExpenseId.ToString());
            }
            else
            {
                // Any other object, including null, opens nothing.
                return;
            }

            // Request code 0 is never checked. OnActivityResult looks only at the result code.
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// Approves or declines every ticked request of the current tab, then reloads.
        /// </summary>
        private void UpdateSelected(bool approve)
        {
            // GetSelected gives the ids of the ticked rows. When no adapter exists yet, the empty
            // array leads to the no-selection message.
            var selected = adapter?.GetSelected() ?? new int[0];
            if (!selected.Any())
            {
                Helper.ShowErrorMessage(mActivity, "No Selection", "Please select the requests first.");
                return;
            }

            progressDialog = new CustomProgressDialog(mActivity, approve ? "Approving In Progress..." : "Declining In Progress...");
            progressDialog.Show();
            // The tab is copied before work moves to the pool thread. Switching tabs while the
            // update runs therefore does not change which kind of request is updated.
            var tab = selectedTab;

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                var failed = false;
                try
                {
                    // Absence updates report failure through their return value. Request and
                    // expense updates mark failure only by throwing, which the catch below turns
                    // into failed.
                    if (tab == AbsenceTab)
                        failed = !await UpdateAbsences(selected, approve).ConfigureAwait(false);
                    else
                        UpdateRequestsOrExpenses(tab, selected, approve);
                }
                catch (Exception ex)
                {
                    // The exception is logged under this method's name, and the user sees only a
                    // generic error.
                    DataContext.SaveException(nameof(SvApproveFragment) + "." + nameof(UpdateSelected), ex);
                    failed = true;
                }

                mActivity.RunOnUiThread(() => Helper.ActionWrapper(mActivity, () =>
                {
                    UITools.SafelyDismissDialog(mActivity, progressDialog);
                    if (failed)
                        Helper.ShowErrorMessage(mActivity, "Error", "Server Communication Error!");
                    // Whatever the outcome, the selection is cleared, edit mode ends, and a full
                    // sync with a progress dialog reloads the list.
                    adapter.ResetSelected();
                    SetEditMode(false);
                    LoadFromServer(true, true);
                }));
            });
        }

        private void UpdateRequestsOrExpenses(int tab, int[] selected, bool approve)
        {
            // One service client and one connection serve every selected id. Both are disposed
            // when the loop ends or throws.
            using (var timeCardService = new MyTimeCardService())
            using (var connection = new DataContext().GetDataContextConnection())
            {
                // Ids are processed in order. An exception from one server call stops the
                // remaining ids, and the calls already sent are not undone here.
                foreach (var id in selected)
                {
                    if (tab == RequestTab)
                    {
                        var request = connection.Table<EmployeeRequest>().FirstOrDefault(a => a.EmployeeRequestId == id);
                        // A ticked id with no local row is skipped without notice.
                        if (request == null) continue;
                        // The status is set only on the in-memory row and then sent in serialized
                        // form. The local table catches up through the sync that UpdateSelected
                        // starts afterwards.
                        request.Status = (int)(approve ? Enums.EmployeeRequestStatus.Approved : Enums.EmployeeRequestStatus.Decline);
                        timeCardService.SupervisorUpdateEmployeeRequest(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, request.Serialize());
                    }
                    else
                    {
                        var expense = connection.Table<EmployeeExpense>().FirstOrDefault(a => a.EmployeeExpenseId == id);
                        if (expense == null) continue;
                        expense.Status = (int)(approve ? Enums.ExpenseRequestStatus.Approved : Enums.ExpenseRequestStatus.Declined);
                        timeCardService.SupervisorUpdateEmployeeExpense(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, expense.Serialize());
                    }
                }
            }
        }

        /// <summary>
        /// An approved absence becomes Scheduled, as the time off screens show it.
        /// </summary>
        private static async Task<bool> UpdateAbsences(int[] selected, bool approve)
        {
            // Absence rows are read and the connection is closed before any server call, so no
            // connection is held across the awaits.
            List<EmployeeAbsence> absences;
            using (var connection = new DataContext().GetDataContextConnection())
                absences = connection.Table<EmployeeAbsence>().ToList().Where(a => selected.Contains(a.EmployeeAbsenceId)).ToList();

            var succeeded = true;
            foreach (var absence in absences)
            {
                // Each local absence is copied into the server put model. Null times and dates
                // stay null, and set ones are turned into DateTimeOffset by the standard implicit
                // conversion. The status sent is Approved or Declined from the TS enum.
                var model = new EmployeeAbsencePutModel
                {
                    EmployeeAbsence = new TimeClockEmployeeAbsence
                    {
                        TimeClockEmployeeAbsenceID = absence.EmployeeAbsenceId,
                        TimeClockAbsencePolicyID = absence.AbsencePolicyId,
                        EmployeeID = absence.EmployeeId,
                        Date = (DateTimeOffset)absence.Date,
                        StartTime = absence.StartTime == null ? null : (DateTimeOffset?)absence.StartTime,
                        EndTime = absence.EndTime == null ? null : (DateTimeOffset?)absence.EndTime,
                        Hours = absence.Hours,
                        Reason = absence.Reason,
                        ModifiedOn = absence.LastModifiedDate == null ? null : (DateTimeOffset?)absence.LastModifiedDate,
                        AbsenceRequestStatus = (int)(approve ? Shared.Enums.AbsenceRequestStatusTS.Approved : Shared.Enums.AbsenceRequestStatusTS.Declined)
                    },
                    EndDate = absence.EndDate == null ? null : (DateTimeOffset?)absence.EndDate
                };
                // Puts are sent one at a time. A failure callback clears succeeded but the loop
                // continues, so one failed absence does not stop the others, and the method
                // returns false if any put failed.
                await AbsenceRequestsTasks.EmployeeAbsencePut(model, absence.EmployeeId, () => { }, () => succeeded = false).ConfigureAwait(false);
            }

            return succeeded;
        }
    }
}
