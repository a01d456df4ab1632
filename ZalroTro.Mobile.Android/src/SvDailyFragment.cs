/*
 * Shows, for one chosen date, a grouped and filterable list of the employees loaded by
 * SupervisorDayListTask, with counts of those whose status is In, Out or No Punch. The fragment
 * hands itself to that task. The EmployeeList and FullEmployeeList setters turn the loaded rows
 * into DayStatusDetailModel lists, and LoadList and LoadStatus then build the filter titles, apply
 * the status filter and render. The shared state forms a chain: FullsetOfCCs holds which lookup
 * entries are selected, filterByOptionCCList narrows FullEmployeeListModel into EmployeeListModel,
 * SetupDictionaryWithGroupBy splits that into employeesGroupedToAssignedCC, and
 * SearchEmployeeByPunchType narrows those groups by status while
 * originalEmployeesGroupedToAssignedCC keeps the unnarrowed copy. Every render builds a fresh
 * ExpandableEmployeeDayListAdapter and expands its first group when that group is collapsed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WebService.ZalroTroMobileTimeCardService;
using DayStatusDetail = ZalroTro.Presentation.Mobile.DayStatusDetail;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android
{
    public class SvDailyFragment : Fragment, ISvDailyListResponse
    {
        /// <summary>
        /// While this equals "Filter", BtnFilterBy_OnClick opens the filter popup. With any other
        /// value the same button puts FullEmployeeListModel back into EmployeeListModel, re-renders
        /// through SearchEmployee and closes the popup. ResetFilter sets it back to "Filter".
        /// </summary>
        private string _filterBackground = "Filter";
        /// <summary>
        /// Static, so every instance and the static GetRecordDisplay share it. Keys are the filter
        /// titles built in SetupGroupByOptions: each cost center label, "Job", "Task", and each of
        /// these with " Punched" added. Each value's SelectedCC maps a lookup Id to its
        /// CostCenterInfo and CCSelected flag. OnCreateView and OnDestroyView replace it with an
        /// empty dictionary, and LoadList refills it only while it is empty. Several handlers pair
        /// its i-th entry with the i-th view of MenuEntityAdapter.ViewDictionary, so both must be
        /// built in the same title order.
        /// </summary>
        public static Dictionary<string, DailyDetailsFilterModel> FullsetOfCCs;
        /// <summary>
        /// Current status filter: "All", "In", "Out" or "No Punch". It is compared with
        /// DayStatusDetailModel.Status and passed to every SupervisorDayListTask, and
        /// ResetDayStatusIcons sets it back to "All".
        /// </summary>
        private string _statusFilterOn = "All";
        /// <summary>
        /// Static. Holds the filter-popup row last tapped in FilterByListView_ItemClick. Its Title
        /// is the FullsetOfCCs key that the entity-level handlers (check toggles, select or clear
        /// all, back button, entity search) read and write.
        /// </summary>
        public static MenuEntity parentCostCenterItemInfo;
        /// <summary>
        /// The list shown before grouping. It is FullEmployeeListModel itself when nothing is
        /// deselected, otherwise the subset that GetRecordDisplay accepts. Grouping and the status
        /// counts both read it.
        /// </summary>
        public List<DayStatusDetailModel> EmployeeListModel;
        /// <summary>
        /// Rows whose grouping field is empty; SetupDictionaryWithGroupBy stores them under key -1.
        /// </summary>
        private List<DayStatusDetailModel> employeesNotAssignedCCList = new List<DayStatusDetailModel>();
        /// <summary>
        /// Raw rows as last assigned to EmployeeList; the getter returns a name-sorted copy.
        /// </summary>
        private List<DayStatusDetail> _employeeList;
        private List<DayStatusDetail> _fullEmployeeList;

        /// <summary>
        /// A one-second throttle shared, being static, by the employee search box and the popup's
        /// entity search box. Each handler also compares the text with its own last handled value,
        /// so a throttled run with unchanged text does nothing.
        /// </summary>
        private static readonly LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));
        private static readonly CatchLogger logger = new CatchLogger("SvDailyFragment") { LogStart = false, LogFinish = false };
        private TimeCardService _timeCardService;
        /// <summary>
        /// OnResume starts a day-list load only while this is true, and then clears it.
        /// </summary>
        private bool firstLoad = true;
        /// <summary>
        /// Passed to LookupEntityAdapter by SearchEntity. The entity Clear All/Select All button
        /// sets it to false or true.
        /// </summary>
        private bool allSelected = true;
        private ICustomExpandableListAdapter adapter;
        private ImageButton btnSearch;
        private ImageButton btnFilterby;
        private Button btnToggle;
        private Button btnInStatus;
        private Button btnOutStatus;
        private Button btnNoPunchStatus;
        private Button btnSearchBy;
        private Button btnNext;
        private Button btnPrevious;
        private Button showAllButton;
        private Button groupByButton;
        private Button entityBtnSearchBy;
        private Button clearEntityButton;
        private Button clearButton;
        private List<string> costCenterList;
        private ExpandableListView employeelistView;
        /// <summary>
        /// The groups the list view shows. Key -1 holds employees with no value in the grouping
        /// field, or everybody when ungrouped; any other key is a lookup Id.
        /// SearchEmployeeByPunchType replaces it with status-narrowed copies.
        /// </summary>
        private Dictionary<int, List<DayStatusDetailModel>> employeesGroupedToAssignedCC;
        /// <summary>
        /// The same groups before status narrowing. SearchEmployee (without isFromSearch) and the
        /// status buttons copy it back into employeesGroupedToAssignedCC to undo a status filter.
        /// </summary>
        private Dictionary<int, List<DayStatusDetailModel>> originalEmployeesGroupedToAssignedCC;
        /// <summary>
        /// Lookup entries of the current grouping, handed to the list adapter next to the groups.
        /// SetupDictionaryWithGroupBy sets it.
        /// </summary>
        private List<LookupEntity> entityList;
        private List<LookupEntity> listCC1;
        private List<LookupEntity> listCC2;
        private List<LookupEntity> listCC3;
        private List<LookupEntity> listCC4;
        private List<LookupEntity> listCC5;
        private List<LookupEntity> jobLookup;
        private List<LookupEntity> taskLookup;

        /// <summary>
        /// Built by CreateFilterPopup on the first filter-button press and reused after that,
        /// keeping its handlers and row views.
        /// </summary>
        private PopupWindow filterPopup;
        private SearchByListAdapter groupByAdapter;
        private ListView groupByListView;
        private ListView searchByListView;
        private ListView filterByListView;
        /// <summary>
        /// The day arrows set this before a load. LoadList reapplies filter, counts and grouping
        /// only while it is set, and then clears it.
        /// </summary>
        private bool isDateChange;
        /// <summary>
        /// False until the first LoadStatus call ends, so that first call never replays
        /// SvHomeFragment.punchType; each later call does.
        /// </summary>
        private bool homeFilterOn;
        private LookupEntityAdapter lookUpEntityAdapter;
        private Activity mActivity;
        private MenuEntityAdapter menuEntityAdapter;
        private View mView;
        private View groupView;
        private View popupView;
        /// <summary>
        /// Shared by the search-by popup and the entity search-by popup; it holds whichever of the
        /// two was created last.
        /// </summary>
        private PopupWindow popup;
        private PopupWindow groupByPopup;
        /// <summary>
        /// Index of the filter-popup row last tapped. BackEntityButton_OnClick uses it to find that
        /// row's view.
        /// </summary>
        private int positionClicked;
        /// <summary>
        /// Snapshot of the positions of the selected entries, counted across all titles in
        /// FullsetOfCCs order, taken when the filter button is pressed.
        /// FilterCancelButton_OnClick restores the selections from it.
        /// </summary>
        private IEnumerable<int> selectCCs;
        private TextView txtPayPeriod;
        private TextView frmSupervisorDayStatusInLbl;
        private TextView frmSupervisorDayStatusOutLbl;
        private TextView frmSupervisorDayStatusNoPunchLbl;
        private TextView groupByTv;
        private TextView filterByCCSelectionTv;
        private TextView txtTimeSheetHeaderDayText;
        private TextView frmTimeSheetTapToSelect;
        private TextView dayStatusCountTV;
        private EditText txtSearch;
        /// <summary>
        /// These IDs narrow SearchEmployeeByTypeAndFilter, where null means no constraint on that
        /// field. ResetFilter sets all seven to null.
        /// </summary>
        private Nullable<int> taskID = null;
        private Nullable<int> jobId = null;
        private Nullable<int> costCenter1ID = null;
        private Nullable<int> costCenter2ID = null;
        private Nullable<int> costCenter3ID = null;
        private Nullable<int> costCenter4ID = null;
        private Nullable<int> costCenter5ID = null;

        /// <summary>
        /// OnCreateView replaces any date before the year 2010 with today, which also covers the
        /// default DateTime of year 1.
        /// </summary>
        public DateTime Date { get; set; }

        public List<DayStatusDetail> EmployeeList
        {
            // Builds a new list sorted by employee name on each read, or returns null while
            // nothing has been assigned.
            get { return _employeeList?.OrderBy(a => a.Employee.Name).ToList(); }
            set
            {
                // The whole conversion runs inside Helper.ActionWrapper. Every InternalEmployee
                // row is read from the local database, and only service rows whose EmployeeID
                // matches one of them become entries in a new EmployeeListModel.
                Helper.ActionWrapper(mActivity, () =>
                {
                    _employeeList = value;
                    InternalEmployeeList = GetInternalEmployeeList();
                    EmployeeListModel = new List<DayStatusDetailModel>();

                    var fullEmployeeList = new List<DayStatusDetail>();
                    foreach (var emp in _employeeList)
                    {
                        // A linear search per row, so n service rows against m local employees
                        // cost n×m comparisons. With duplicate EmployeeIDs the first local record
                        // wins.
                        var internalEmployee = InternalEmployeeList.FirstOrDefault(a => a.EmployeeID == emp.Employee.EmployeeID);

                        //Filter only in employees - remove other employees
                        if (internalEmployee != null)
                        {
                            // The model keeps the status and the punched cost center, job and task
                            // IDs from the service row, but takes Employee from the local record.
                            // Grouping by assigned codes therefore reads CostCenter1..5, Job and
                            // Task from that local record.
                            var dayStatusDetail = new DayStatusDetailModel();
                            dayStatusDetail.LastPunched = emp.LastPunched;
                            dayStatusDetail.Status = emp.Status;
                            dayStatusDetail.CostCenter1ID = emp.CostCenter1ID;
                            dayStatusDetail.CostCenter2ID = emp.CostCenter2ID;
                            dayStatusDetail.CostCenter3ID = emp.CostCenter3ID;
                            dayStatusDetail.CostCenter4ID = emp.CostCenter4ID;
                            dayStatusDetail.CostCenter5ID = emp.CostCenter5ID;
                            dayStatusDetail.JobID = emp.JobID;
                            dayStatusDetail.TaskID = emp.TaskID;
                            dayStatusDetail.Employee = internalEmployee;
                            EmployeeListModel.Add(dayStatusDetail);
                        }
                        else
                        {
                            fullEmployeeList.Add(emp);
                        }
                    }
                });
            }
        }

        public List<DayStatusDetail> FullEmployeeList
        {
            get { return _fullEmployeeList?.OrderBy(a => a.Employee.Name).ToList(); }
            set
            {
                _fullEmployeeList = value;
                // FullEmployeeListModel receives the same list object as EmployeeListModel, so
                // EmployeeList must be assigned first. Later filtering assigns new lists to
                // EmployeeListModel and leaves this one as the unfiltered source.
                FullEmployeeListModel = EmployeeListModel;
            }
        }

        public List<DayStatusDetailModel> FullEmployeeListModel { get; set; }
        public List<InternalEmployee> InternalEmployeeList { get; set; }

        #region DayStatusMethods

        /// <summary>
        /// Produces the rows of the filter popup in a fixed order: each non-empty cost center label
        /// 1 to 5, then "Job" and "Task" when those lookups have entries, then the same set again
        /// with " Punched" added. Each row starts with the description "Multiple". Example: with
        /// labels 1 and 2 set, jobs present and no tasks, the rows are label1, label2, Job, label1
        /// Punched, label2 Punched and Job Punched, six in all.
        /// </summary>
        private List<MenuEntity> GetFilterByList()
        {
            var listMenuEntity = new List<MenuEntity>();
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, "Multiple"));
            }

            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                var job = new MenuEntity("Job", "Multiple");
                listMenuEntity.Add(job);
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                var task = new MenuEntity("Task", "Multiple");
                listMenuEntity.Add(task);
            }

            //Add CostCenter Punched
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1 + " Punched", "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2 + " Punched", "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3 + " Punched", "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4 + " Punched", "Multiple"));
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                listMenuEntity.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5 + " Punched", "Multiple"));
            }

            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                var job = new MenuEntity("Job Punched", "Multiple");
                listMenuEntity.Add(job);
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                var task = new MenuEntity("Task Punched", "Multiple");
                listMenuEntity.Add(task);
            }

            return listMenuEntity;
        }

        /// <summary>
        /// Opens a connection through DataContext and disposes of it once the table has been read
        /// into a list.
        /// </summary>
        private List<InternalEmployee> GetInternalEmployeeList()
        {
            using (var db = new DataContext().GetDataContextConnection())
            {
                return db.Table<InternalEmployee>().ToList();
            }
        }

        /// <summary>
        /// Maps a filter title to its lookup list; a plain title and its " Punched" title share one
        /// lookup. The checks are separate ifs, so when two match, the later one wins, and an
        /// unknown title gives an empty list. Only entries with InActive false are returned.
        /// Example: for "Job Punched" with three jobs, one of them inactive, two come back.
        /// </summary>
        private List<LookupEntity> GetList(string title)
        {
            List<LookupEntity> list = new List<LookupEntity>();

            if (title == GlobalContext.PresentationManager.CostCenterLable1 ||
                title == GlobalContext.PresentationManager.CostCenterLable1 + " Punched")
            {
                list = GlobalContext.PresentationManager.CostCenter1Lookup;
            }

            if (title == GlobalContext.PresentationManager.CostCenterLable2 ||
                title.Equals(GlobalContext.PresentationManager.CostCenterLable2 + " Punched"))
            {
                list = GlobalContext.PresentationManager.CostCenter2Lookup;
            }

            if (title == GlobalContext.PresentationManager.CostCenterLable3 ||
                title.Equals(GlobalContext.PresentationManager.CostCenterLable3 + " Punched"))
            {
                list = GlobalContext.PresentationManager.CostCenter3Lookup;
            }

            if (title == GlobalContext.PresentationManager.CostCenterLable4 ||
                title.Equals(GlobalContext.PresentationManager.CostCenterLable4 + " Punched"))
            {
                list = GlobalContext.PresentationManager.CostCenter4Lookup;
            }

            if (title == GlobalContext.PresentationManager.CostCenterLable5 ||
                title.Equals(GlobalContext.PresentationManager.CostCenterLable5 + " Punched"))
            {
                list = GlobalContext.PresentationManager.CostCenter5Lookup;
            }

            if (title == "Job" || title.Equals("Job Punched"))
            {
                list = GlobalContext.PresentationManager.JobLookup;
            }

            if (title == "Task" || title.Equals("Task Punched"))
            {
                list = GlobalContext.PresentationManager.TaskLookup;
            }

            if (title == "Policy")
            {
                var lookupList = new List<LookupEntity>();
                foreach (var item in GlobalContext.PresentationManager.OtherLookups)
                {
                    if (item.LookupType == (int)LookupType.Policy)
                    {
                        lookupList.Add(item);
                    }
                }
                list = lookupList;
            }

            if (title == "Absence Policy")
            {
                list = DataContext.GetLookupByType(LookupType.AbsencePolicy);
            }

            if (title == "Request Type")
            {
                list = DataContext.GetLookupByType(LookupType.RequestType);
            }

            if (title == "Earnings")
            {
                list = DataContext.GetLookupByType(LookupType.Earnings);
            }

            if (title == "Deductions")
            {
                list = DataContext.GetLookupByType(LookupType.Deductions);
            }

            if (title == "Expenses")
            {
                list = DataContext.GetLookupByType(LookupType.Expenses);
            }

            return list.Where(x => x.InActive == false).ToList();
        }

        public void LoadList()
        {
            // Runs first so a freshly loaded EmployeeListModel is shown at once. With status
            // "All", its default firstLoad of true resets both group dictionaries to a single -1
            // group.
            FilterByPunchStatus(txtSearch.Text);

            // OnCreateView empties FullsetOfCCs, so the filter titles, the group-by list and the
            // group-by click handler are built when no titles exist yet, which after a new view
            // means on its first load.
            if (!FullsetOfCCs.Any())
            {
                SetupGroupByOptions();
            }

            // Order matters. filterByOptionCCList rebuilds the filtered list that
            // UpdatePunchStatusCount reads, so the counts must come after it.
            if (isDateChange)
            {
                filterByOptionCCList();
                UpdatePunchStatusCount();
                SetupDictionaryWithGroupBy(groupByButton.Text);
               
                isDateChange = false;
            }
        }

        /// <summary>
        /// Refreshes the three counts. Then, once a grouping exists and this is not the first call,
        /// it replays the status chosen on SvHomeFragment by clicking the matching button. The
        /// status handlers toggle, so replaying a status that is already active switches back to
        /// "All".
        /// </summary>
        public void LoadStatus(string dayStatus)
        {
            UpdatePunchStatusCount();

            if (originalEmployeesGroupedToAssignedCC != null && originalEmployeesGroupedToAssignedCC.Any())
            {
                if (homeFilterOn)
                {
                    switch (SvHomeFragment.punchType)
                    {
                        case "In":
                            btnInStatus.PerformClick();
                            break;
                        case "Out":
                            btnOutStatus.PerformClick();
                            break;
                        case "No Punch":
                            btnNoPunchStatus.PerformClick();
                            break;
                    }
                }
            }

            homeFilterOn = true;
        }

        /// <summary>
        /// Handles any request code. A result without a non-negative ParentPosition extra stops
        /// here. Otherwise the row view at that position in MenuEntityAdapter.ViewDictionary is
        /// restyled from the returned Code and from the selection count of the title in
        /// parentCostCenterItemInfo.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                int parentPosition = data.GetIntExtra("ParentPosition", -1);

                if (parentPosition < 0)
                {
                    System.Console.WriteLine("Testing");
                    return;
                }

                ListView filterByLV = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.ccView1);
                View parentView = MenuEntityAdapter.ViewDictionary[parentPosition];
                TextView menuEntityBtn = (TextView)parentView.FindViewById(Resource.Id.ccEntityDescBtn);
                RelativeLayout iconLayout = parentView.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
                TextView textview = parentView.FindViewById<TextView>(Resource.Id.ccDescTv);
                ImageView iconFilterby = parentView.FindViewById<ImageView>(Resource.Id.iconFilterby);

                // The Code "{none}" puts the row back into its unselected look with the text
                // "Select"; any other code gives the active look.
                if (data.GetStringExtra("Code") == "{none}")
                {
                    textview.SetTextColor(Color.ParseColor("#373737"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#0288D2"));
                    iconFilterby.SetImageResource(Resource.Drawable.filter_ic);
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_normal);
                    menuEntityBtn.Text = "Select";
                }
                else
                {
                    textview.SetTextColor(Color.ParseColor("#2CA14C"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#2CA14C"));
                    iconFilterby.SetImageResource(Resource.Drawable.filter_ic_active);
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_sucess);

                    // More than one selected entry shows "Multiple". Exactly one shows the
                    // returned Code, or, when that Code is empty, the first key of SelectedCC as
                    // text. Zero leaves the text as it was.
                    if (FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Where(a => a.Value.CCSelected).Count() > 1)
                    {
                        menuEntityBtn.Text = "Multiple";
                    }
                    else if (FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Where(a => a.Value.CCSelected).Count() == 1)
                    {
                        var value = string.IsNullOrEmpty(data.GetStringExtra("Code")) ? FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.ElementAt(0).Key.ToString() : data.GetStringExtra("Code");
                        menuEntityBtn.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the activity because OnCreateView and every handler go through mActivity.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        /// <summary>
        /// Runs the setup in numbered, separately logged steps. The step numbers are labels only,
        /// so SetupActions, logged as step 6, runs second. SetupLayout must come before
        /// SetupActions and SetupFonts because both use the views it finds. Step 3 starts the first
        /// day-list load with the current status filter.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                logger.CatchAndLog("SvDailyFragment.OnCreateView", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, () =>
                {
                    base.OnCreateView(inflater, container, savedInstanceState);
                    mView = inflater.Inflate(Resource.Layout.frmSupervisorDayStatus, container, false);
                    // A fresh empty dictionary makes the next LoadList rebuild the filter titles
                    // for this view.
                    FullsetOfCCs = new Dictionary<string, DailyDetailsFilterModel>();

                    //Highlight left menu the current fragment
                    Helper.ChangeLeftMenuSelection("DAILY DETAILS", ((SvMainActivity)mActivity).adapter.listViews);
                });

                logger.CatchAndLog("SvDailyFragment.SetupLayout", new { step = 2 }, SetupLayout);
                logger.CatchAndLog("SvDailyFragment.SetupActions", new { step = 6 }, SetupActions);
                logger.CatchAndLog("SvDailyFragment.OnCreateView", new { step = 3 }, () =>
                {
                    // Example: an unset Date has Year 1, so the first view shows today.
                    if (Date.Year < 2010)
                    {
                        Date = DateTime.Now.Date;
                    }

                    if (_timeCardService == null)
                    {
                        _timeCardService = new TimeCardService();
                    }

                    var task = new SupervisorDayListTask(mActivity, _timeCardService, _statusFilterOn, this);
                    // Sends the global credentials, the user type and Date.ToString(), whose
                    // format follows the current culture.
                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString());
                });

                logger.CatchAndLog("SvDailyFragment.ResetPeriodText", new { step = 4 }, ResetPeriodText);
                logger.CatchAndLog("SvDailyFragment.OnCreateView", new { step = 5 }, () =>
                {
                    employeelistView.FindFocus();
                    mActivity.Window.SetSoftInputMode(SoftInput.StateHidden);
                    txtSearch.ImeOptions = ImeAction.Search;
                    txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
                    // Every new view resets the saved search-by field to "All" before any search
                    // runs.
                    Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, "All");
                    string tempSearchBox = "";
                    // tempSearchBox lives in this closure. The throttled callback switches to the
                    // UI thread and re-renders through SearchEmployeeFilter only when the text
                    // differs from the last handled value, keeping the current status-narrowed
                    // groups.
                    txtSearch.TextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
                    {
                        SearchThrottle.Execute(() => mActivity.RunOnUiThread(() =>
                        {
                            if (!tempSearchBox.Equals(txtSearch.Text))
                            {
                                tempSearchBox = txtSearch.Text;
                                SearchEmployeeFilter();
                            }
                        }));
                    };

                    var searchIcon = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.searchby_custom, null);
                    // Scales the icon to half its intrinsic size: a 48×40 drawable gets bounds of
                    // 24×20. The bounds must be set because SetCompoundDrawables draws with the
                    // bounds as given, unlike its WithIntrinsicBounds variant.
                    searchIcon.SetBounds(0, 0, (int)(searchIcon.IntrinsicWidth * 0.5), (int)(searchIcon.IntrinsicHeight * 0.5));
                    btnSearchBy.SetCompoundDrawables(null, null, searchIcon, null);
                });
                logger.CatchAndLog("SvDailyFragment.SetupFonts", new { step = 7 }, SetupFonts);
            }, null, null);

            return mView;
        }

        /// <summary>
        /// Clears the static filter state and SvHomeFragment.punchType, so the next view starts
        /// with no titles and no home status to replay.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            FullsetOfCCs = new Dictionary<string, DailyDetailsFilterModel>();
            SvHomeFragment.punchType = "";
        }

        /// <summary>
        /// Starts a day-list load on the first resume only. Each resume also resets the group-by
        /// label to "None" and, if the group-by popup was built, returns every row of it to the
        /// unselected text colour. The groups already in employeesGroupedToAssignedCC are not
        /// rebuilt here.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (firstLoad)
            {
                var task = new SupervisorDayListTask(mActivity, _timeCardService, _statusFilterOn, this);
                task.Execute(GlobalContext.UserName,
                    GlobalContext.Password,
                    GlobalContext.UserType,
                    Date.ToString());
                firstLoad = false;
            }

            mActivity.RunOnUiThread(ResetPeriodText);

            groupByButton.Text = "None";
            if (SearchByListAdapter.groupByDictionary != null)
            {
                foreach (KeyValuePair<int, View> entry in SearchByListAdapter.groupByDictionary)
                {
                    entry.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                }

                groupByButton.SetTextColor(Color.ParseColor("#0288D2"));
            }
        }

        private void ResetPeriodText()
        {
            txtPayPeriod.Text = TimeTools.GetDateFormat(Date);
        }

        /// <summary>
        /// Re-renders with the current search text and the saved search-by field. Without
        /// isFromSearch it first restores the unnarrowed groups, undoing any status filter. With
        /// it, the current groups stay, so a status filter survives a change of search field.
        /// </summary>
        private void SearchEmployee(bool isFromSearch = false)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                if (!isFromSearch)
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                }

                adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeesGroupedToAssignedCC, entityList);

                employeelistView.SetAdapter(adapter);
                if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
                {
                    employeelistView.ExpandGroup(0);
                }
            }, null, null);
        }

        /// <summary>
        /// Renders the given groups with the given entity list. filterByOptionCCList passes an
        /// empty entity list when only one group exists. The local list view is looked up again by
        /// its id and is the same view as the field.
        /// </summary>
        private void SearchEmployeeByGroup(Dictionary<int, List<DayStatusDetailModel>> employeeGroups, List<LookupEntity> entityList)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                var employeelistView = mView.FindViewById<ExpandableListView>(Resource.Id.elvEmployees);

                adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeeGroups, entityList);

                employeelistView.SetAdapter(adapter);
                if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
                {
                    employeelistView.ExpandGroup(0);
                }
            }, null, null);
        }

        /// <summary>
        /// Narrows every group to the rows whose Status equals type and renders the result; empty
        /// groups stay under their keys. It first saves the current groups as
        /// originalEmployeesGroupedToAssignedCC, so callers restore that snapshot into
        /// employeesGroupedToAssignedCC before calling, to keep the snapshot unnarrowed. Example:
        /// {-1: [In, Out], 5: [Out]} with "Out" becomes {-1: [Out], 5: [Out]}. With no groups at
        /// all, nothing is rendered.
        /// </summary>
        private void SearchEmployeeByPunchType(string type)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                if (employeesGroupedToAssignedCC != null && employeesGroupedToAssignedCC.Any())
                {
                    originalEmployeesGroupedToAssignedCC = employeesGroupedToAssignedCC;
                    var tempList = new Dictionary<int, List<DayStatusDetailModel>>();

                    foreach (KeyValuePair<int, List<DayStatusDetailModel>> entry in employeesGroupedToAssignedCC)
                    {
                        var list = entry.Value;
                        var filteredList = new List<DayStatusDetailModel>();

                        foreach (var item in list)
                        {
                            // An exact, case-sensitive Equals; a row with a null Status throws
                            // here.
                            if (item.Status.Equals(type))
                            {
                                filteredList.Add(item);
                            }
                        }
                        tempList[entry.Key] = filteredList;
                    }

                    if (tempList.Any())
                    {
                        employeesGroupedToAssignedCC = tempList;
                    }

                    adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeesGroupedToAssignedCC, entityList);
                    employeelistView.SetAdapter(adapter);
                    if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
                    {
                        employeelistView.ExpandGroup(0);
                    }
                }
            }, null, null);
        }

        /// <summary>
        /// Public entry that renders a flat list taken from FullEmployeeListModel instead of the
        /// group dictionary. Each condition passes when its filter is unset, meaning status "All"
        /// or a null ID. Example: status "In" and costCenter2ID 7 keep only rows with Status "In"
        /// and CostCenter2ID 7, whatever their other IDs.
        /// </summary>
        public void SearchEmployeeByTypeAndFilter()
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), FullEmployeeListModel.Where(a =>
                {
                    return (_statusFilterOn != "All" ? a.Status == _statusFilterOn : true) && (costCenter1ID != null ? a.CostCenter1ID == costCenter1ID : true) && (costCenter2ID != null ? a.CostCenter2ID == costCenter2ID : true) &&
                                (costCenter3ID != null ? a.CostCenter3ID == costCenter3ID : true) && (costCenter4ID != null ? a.CostCenter4ID == costCenter4ID : true) && (costCenter5ID != null ? a.CostCenter5ID == costCenter5ID : true) &&
                                (jobId != null ? a.JobID == jobId : true) && (taskID != null ? a.TaskID == taskID : true);
                }).ToList());

                employeelistView.SetAdapter(adapter);
                if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
                {
                    employeelistView.ExpandGroup(0);
                }
            }, null, null);
        }

        /// <summary>
        /// Re-renders the current groups as they are, without restoring the unnarrowed copy, so a
        /// typed search keeps the active status filter.
        /// </summary>
        private void SearchEmployeeFilter()
        {
            adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeesGroupedToAssignedCC, entityList);

            employeelistView.SetAdapter(adapter);
            if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
            {
                employeelistView.ExpandGroup(0);
            }
        }

        /// <summary>
        /// Decides whether a row passes the cost center filter. For each of seven slots (labels 1
        /// to 5, Job, Task) it collects the codes selected under the plain title and the Ids
        /// selected under the " Punched" title; a title missing from FullsetOfCCs gives an empty
        /// list. The row passes only when every non-empty assigned code and every non-null punched
        /// ID it has is among those selections. A row with none of these fields set never passes.
        /// </summary>
        private static bool GetRecordDisplay(DayStatusDetailModel ls)
        {
            string[] selectableCCList = { GlobalContext.PresentationManager.CostCenterLable1,
                GlobalContext.PresentationManager.CostCenterLable2,
                GlobalContext.PresentationManager.CostCenterLable3,
                GlobalContext.PresentationManager.CostCenterLable4,
                GlobalContext.PresentationManager.CostCenterLable5,
                "Job",
                "Task"};

            var sqQuery = selectableCCList.Select(l => l);
            var assignedCCIdsList = new List<List<int>>();
            var assignedCCCodesList = new List<List<string>>();

            foreach (var title in sqQuery)
            {
                // A blank label, or a title without an entry, yields an empty list, which keeps
                // the seven slots aligned with the tuples built below.
                assignedCCCodesList.Add(!(string.IsNullOrWhiteSpace(title) || !FullsetOfCCs.ContainsKey(title)) ?
                       FullsetOfCCs[title].SelectedCC
                           .Where(g => g.Value.CCSelected)
                           .Select(a => a.Value.CCCode).ToList() :
                           new List<string>());

                assignedCCIdsList.Add(!(string.IsNullOrWhiteSpace(title + " Punched") || !FullsetOfCCs.ContainsKey(title + " Punched")) ?
                      FullsetOfCCs[title + " Punched"].SelectedCC
                          .Where(g => g.Value.CCSelected)
                          .Select(a => a.Value.CCId).ToList() :
                          new List<int>());

            }

            var costCenterList = new List<(List<string> assignedCCCodesList, string employeeCode)>()
            {
                (assignedCCCodesList[0], ls.Employee.CostCenter1),
                (assignedCCCodesList[1], ls.Employee.CostCenter2),
                (assignedCCCodesList[2], ls.Employee.CostCenter3),
                (assignedCCCodesList[3], ls.Employee.CostCenter4),
                (assignedCCCodesList[4], ls.Employee.CostCenter5),
                (assignedCCCodesList[5], ls.Employee.Job),
                (assignedCCCodesList[6], ls.Employee.Task)
            };

            var costCenterPunchedList = new List<(List<int> assignedCCIds, int? CostCenterID)>()
            {
                (assignedCCIdsList[0], ls.CostCenter1ID),
                (assignedCCIdsList[1], ls.CostCenter2ID),
                (assignedCCIdsList[2], ls.CostCenter3ID),
                (assignedCCIdsList[3], ls.CostCenter4ID),
                (assignedCCIdsList[4], ls.CostCenter5ID),
                (assignedCCIdsList[5], ls.JobID),
                (assignedCCIdsList[6], ls.TaskID)
            };

            // combinedCount is the number of fields the row actually has: its non-empty assigned
            // codes plus its non-null punched IDs.
            var costCenterListCount = costCenterList.Where(a => !string.IsNullOrEmpty(a.employeeCode)).Count();
            var costCenterPunchedListCount = costCenterPunchedList.Where(a => a.CostCenterID != null).Count();
            var combinedCount = costCenterListCount + costCenterPunchedListCount;

            // Example: a row with CostCenter1 "A" and CostCenter1ID 3, and nothing else, has
            // combinedCount 2. With "A" selected under label 1 and Id 3 selected under label 1
            // Punched, the counter reaches 1, then 2, and the method returns true. With Id 3
            // deselected, the counter stops at 1 and the final return gives false.
            var checkerCounter = 0;
            for (int i = 0; i < costCenterList.Count; i++)
            {
                if (!string.IsNullOrWhiteSpace(costCenterList[i].employeeCode))
                {
                    if (costCenterList[i].assignedCCCodesList.Contains(costCenterList[i].employeeCode))
                    {
                        checkerCounter = checkerCounter + 1;
                        if (checkerCounter == combinedCount)
                        {
                            return true;
                        }

                        if (i == costCenterList.Count - 1 && checkerCounter != combinedCount)
                        {
                            return false;
                        }
                    }
                }

                if (costCenterPunchedList[i].CostCenterID != null)
                {
                    if (costCenterPunchedList[i].assignedCCIds.Contains(costCenterPunchedList[i].CostCenterID.Value))
                    {
                        checkerCounter = checkerCounter + 1;
                        if (checkerCounter == combinedCount)
                        {
                            return true;
                        }

                        if (i == costCenterList.Count - 1 && checkerCounter != combinedCount)
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached when the matches never add up to combinedCount, which includes every row
            // whose combinedCount is 0.
            return false;
        }

        /// <summary>
        /// Leaves the entity list for the title list and restyles the row of the title just edited.
        /// It writes through filterByCCSelectionTv, which FilterByListView_ItemClick set to that
        /// row's button, so it only works after such a tap. No selected entry gives "Select", one
        /// gives that entry's description, and more than one gives "Multiple".
        /// </summary>
        private void BackEntityButton_OnClick(LinearLayout filterByLayout, LinearLayout lookupentityLayout, EditText txtSearch)
        {
            filterByLayout.Visibility = ViewStates.Visible;
            lookupentityLayout.Visibility = ViewStates.Gone;

            View parentView = MenuEntityAdapter.ViewDictionary[positionClicked];
            TextView menuEntityBtn = (TextView)parentView.FindViewById(Resource.Id.ccEntityDescBtn);
            RelativeLayout iconLayout = parentView.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
            TextView textview = parentView.FindViewById<TextView>(Resource.Id.ccDescTv);
            ImageView iconFilterby = parentView.FindViewById<ImageView>(Resource.Id.iconFilterby);

            if (FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Where(a => a.Value.CCSelected).Count() < 1)
            {
                textview.SetTextColor(Color.ParseColor("#373737"));
                filterByCCSelectionTv.SetTextColor(Color.ParseColor("#0288D2"));
                iconFilterby.SetImageResource(Resource.Drawable.filter_ic);
                iconLayout.SetBackgroundResource(Resource.Drawable.border_normal);
                filterByCCSelectionTv.Text = "Select";
            }
            else
            {
                textview.SetTextColor(Color.ParseColor("#2CA14C"));
                filterByCCSelectionTv.SetTextColor(Color.ParseColor("#2CA14C"));
                iconFilterby.SetImageResource(Resource.Drawable.filter_ic_active);
                iconLayout.SetBackgroundResource(Resource.Drawable.border_sucess);
            }

            var AssignedDictionaryCount = FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Where(a => a.Value.CCSelected);

            if (AssignedDictionaryCount.Count() > 1)
            {
                filterByCCSelectionTv.Text = "Multiple";
            }
            else if (AssignedDictionaryCount.Count() == 1)
            {
                var assignedDict = AssignedDictionaryCount;

                var employeeDescription = assignedDict.ElementAt(0).Value.CCDescription;
                filterByCCSelectionTv.Text = employeeDescription;
            }
            // Clearing the popup's search box fires its TextChanged handler, so a throttled
            // SearchEntity can still run after the entity list has been left.
            txtSearch.Text = "";
        }

        /// <summary>
        /// Takes a snapshot of the selections for FilterCancelButton_OnClick on every press, even a
        /// press that closes the popup. The popup is created once, with ResetFilter called just
        /// before; after that it is only shown or dismissed.
        /// </summary>
        private void BtnFilterBy_OnClick()
        {
            var clearFilter = mView.FindViewById<RelativeLayout>(Resource.Id.filterLayout);

            // Flattens every title's entries in FullsetOfCCs order and keeps the running positions
            // of the selected ones. Example: title A with entries [on, off, on] and title B with
            // [on] give positions 0, 2 and 3.
            selectCCs = FullsetOfCCs.SelectMany(z => z.Value.SelectedCC.Values).Select((y, i) => y.CCSelected ? i : -1).Where(i => i >= 0).ToList();

            if (filterPopup != null && filterPopup.IsShowing)
            {
                filterPopup.Dismiss();
                clearFilter.SetBackgroundResource(Resource.Drawable.filter_layout_border);
            }
            else if (filterPopup == null || !filterPopup.IsShowing)
            {
                if (filterPopup == null)
                {
                    ResetFilter();
                    CreateFilterPopup(clearFilter);
                }

                if (_filterBackground == "Filter")
                {
                    filterPopup.ShowAsDropDown(btnToggle);
                    clearFilter.SetBackgroundResource(Resource.Drawable.button_border);
                }
                else
                {
                    EmployeeListModel = FullEmployeeListModel;
                    SearchEmployee();
                    filterPopup.Dismiss();
                    clearFilter.SetBackgroundResource(Resource.Drawable.filter_layout_border);
                }
            }
        }

        /// <summary>
        /// When In is not active, this applies it; a second tap on the active button clears the
        /// status filter. ResetDayStatusIcons already sets the status to "All", so the styling and
        /// the assignment that follow put the new state on top of that neutral one.
        /// </summary>
        private void BtnInStatus_OnClick()
        {
            if (_statusFilterOn != "In")
            {
                ResetDayStatusIcons();
                btnInStatus.SetBackgroundResource(Resource.Drawable.inlayout_onpress);
                btnOutStatus.SetBackgroundResource(Resource.Drawable.outlayout);
                btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.nopunch_layout);
                btnOutStatus.SetTextColor(Color.ParseColor("#CEE8F7"));
                frmSupervisorDayStatusOutLbl.SetTextColor(Color.ParseColor("#CEE8F7"));
                frmSupervisorDayStatusNoPunchLbl.SetTextColor(Color.ParseColor("#F9D5D5"));
                btnNoPunchStatus.SetTextColor(Color.ParseColor("#F9D5D5"));
                _statusFilterOn = "In";

                if (groupByButton.Text.Equals("None"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                }
                else if (!groupByButton.Text.Equals("None") && !_statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                }

                // SearchEmployeeByPunchType saves the groups it receives as the new snapshot, so
                // the restore just above has to come first.
                SearchEmployeeByPunchType("In");
            }
            else
            {
                // ResetDayStatusIcons has just set the status to "All", so the check below depends
                // only on whether a grouping is chosen. Grouped lists are rebuilt and rendered
                // without restoring; ungrouped ones go back to the snapshot.
                ResetDayStatusIcons();
                if (!groupByButton.Text.Equals("None") && _statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                    SearchEmployee(true);
                }
                else
                {
                    SearchEmployee();
                }
            }
        }

        private void BtnNoPunchStatus_OnClick()
        {
            // Same flow as BtnInStatus_OnClick, applied to "No Punch": the first tap narrows to
            // rows with that status, and a second tap returns to "All".
            if (_statusFilterOn != "No Punch")
            {
                ResetDayStatusIcons();
                btnInStatus.SetBackgroundResource(Resource.Drawable.inlayout);
                btnOutStatus.SetBackgroundResource(Resource.Drawable.outlayout);
                btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.nopunch_layout_onpress);

                frmSupervisorDayStatusInLbl.SetTextColor(Color.ParseColor("#D7EEDD"));
                btnInStatus.SetTextColor(Color.ParseColor("#D7EEDD"));
                frmSupervisorDayStatusOutLbl.SetTextColor(Color.ParseColor("#F9D5D5"));
                btnOutStatus.SetTextColor(Color.ParseColor("#F9D5D5"));
                _statusFilterOn = "No Punch";

                if (groupByButton.Text.Equals("None"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                }
                else if (!groupByButton.Text.Equals("None") && !_statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                }

                SearchEmployeeByPunchType("No Punch");
            }
            else
            {
                ResetDayStatusIcons();
                if (!groupByButton.Text.Equals("None") && _statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                    SearchEmployee(true);
                }
                else
                {
                    SearchEmployee();
                }
            }
        }

        private void BtnOutStatus_OnClick()
        {
            // Same flow as BtnInStatus_OnClick, applied to "Out": the first tap narrows to rows
            // with that status, and a second tap returns to "All".
            if (_statusFilterOn != "Out")
            {
                ResetDayStatusIcons();
                btnInStatus.SetBackgroundResource(Resource.Drawable.inlayout);
                btnOutStatus.SetBackgroundResource(Resource.Drawable.outlayout_onpress);
                btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.nopunch_layout);

                btnInStatus.SetTextColor(Color.ParseColor("#D7EEDD"));
                btnNoPunchStatus.SetTextColor(Color.ParseColor("#F9D5D5"));
                frmSupervisorDayStatusInLbl.SetTextColor(Color.ParseColor("#D7EEDD"));
                frmSupervisorDayStatusNoPunchLbl.SetTextColor(Color.ParseColor("#F9D5D5"));
                _statusFilterOn = "Out";

                if (groupByButton.Text.Equals("None"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                }
                else if (!groupByButton.Text.Equals("None") && !_statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                }

                SearchEmployeeByPunchType("Out");
            }
            else
            {
                ResetDayStatusIcons();
                if (!groupByButton.Text.Equals("None") && _statusFilterOn.Equals("All"))
                {
                    employeesGroupedToAssignedCC = originalEmployeesGroupedToAssignedCC;
                    SetupDictionaryWithGroupBy(groupByButton.Text);
                    FilterByPunchStatus(txtSearch.Text, false);
                    SearchEmployee(true);
                }
                else
                {
                    SearchEmployee();
                }
            }
        }

        /// <summary>
        /// Toggles the search-by popup. The popup, its view, adapter and handler are built on the
        /// first open and again when the shared popup field holds another popup.
        /// </summary>
        private void BtnSearchBy_OnClick()
        {
            if (popup != null && popup.IsShowing)
            {
                popup.Dismiss();
            }
            else if (popup == null || !popup.IsShowing)
            {
                if (popupView == null || popup.ContentView != popupView)
                {
                    popupView = mActivity.LayoutInflater.Inflate(Resource.Layout.CustomSearchByList, null);

                    popup = new PopupWindow(popupView, 400, 500, true);
                    popup.Focusable = true;
                    popup.OutsideTouchable = true;
                    popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                    searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.lvSearchBy);
                    searchByListView.Adapter = new SearchByListAdapter(mActivity, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), true);
                    searchByListView.ItemsCanFocus = false;

                // Although it is indented outside, this handler sits inside the rebuild branch, so
                // each new list view receives exactly one ItemClick handler.
                searchByListView.ItemClick += (sender, e) => Helper.Debounce(() =>
                {
                    var localListView = popup.ContentView.FindViewById<ListView>(Resource.Id.lvSearchBy);

                    var item = ((SearchByListAdapter)localListView.Adapter).GetItemAtPosition(e.Position);
                    foreach (KeyValuePair<int, View> entry in SearchByListAdapter.searchByDictionary)
                    {
                        entry.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                    }

                    // searchByDictionary is SearchByListAdapter's static map from row position to
                    // row view. Every row is reset and the tapped one is highlighted.
                    var tv = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.textview_title);
                    tv.SetTextColor(Color.ParseColor("#0288D2"));
                    btnSearchBy.Text = item;

                    // The choice is saved as a setting, which every later adapter reads as its
                    // search field.
                    Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, item);

                    // isFromSearch true keeps the current groups, including any status narrowing.
                    SearchEmployee(true);
                    popup.Dismiss();
                });
                }

                // Shifts the popup so it overlaps the button. The y offset is minus (btnSearch
                // height + 15), so a 48-pixel button gives -63 pixels, and x moves 20 pixels
                // right.
                popup.ShowAsDropDown(this.btnSearchBy, 20, -(btnSearch.Height + 15));
            }
        }

        /// <summary>
        /// Deselects every entry of the current title and resets the matching rows of
        /// lookUpEntityAdapter.views. It walks those views by the same index as SelectedCC, so the
        /// adapter must hold a view for each entry, in that order. Every MenuEntity passed in gets
        /// the description "Select", whichever title it belongs to.
        /// </summary>
        private void ClearAllEntitySelection(List<MenuEntity> list)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                var AllAssigned = FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Values;
                for (int i = 0; i < AllAssigned.Count; i++)
                {
                    AllAssigned.ElementAt(i).CCSelected = false;
                    FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.ElementAt(i).Value.CCSelected = false;


                    lookUpEntityAdapter.views.ElementAt(i).Value.FindViewById<RelativeLayout>(Resource.Id.look).SetBackgroundColor(Color.White);
                    lookUpEntityAdapter.views.ElementAt(i).Value.FindViewById<CheckBox>(Resource.Id.checkBox1).Checked = false;
                }
                foreach (var item in list)
                {
                    item.Description = "Select";
                }
            }, null, null);
        }

        /// <summary>
        /// Deselects every entry of every title and returns each title row to its unselected look.
        /// Rows are taken from MenuEntityAdapter.ViewDictionary by the same index as FullsetOfCCs.
        /// A row may have no filter icon, hence the null check.
        /// </summary>
        private void ClearAllSelection(List<MenuEntity> list)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                foreach (var item in list)
                {
                    item.Description = "Select";
                }

                for (int i = 0; i < FullsetOfCCs.Count; i++)
                {
                    var filterModel = FullsetOfCCs.ElementAt(i).Value;

                    for (int j = 0; j < filterModel.SelectedCC.Count; j++)
                    {
                        filterModel.SelectedCC.ElementAt(j).Value.CCSelected = false;
                    }

                    var view = MenuEntityAdapter.ViewDictionary.ElementAt(i).Value;
                    RelativeLayout iconLayout = view.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
                    TextView textview = view.FindViewById<TextView>(Resource.Id.ccDescTv);
                    TextView menuEntityBtn = view.FindViewById<TextView>(Resource.Id.ccEntityDescBtn);
                    ImageView iconFilterby = view.FindViewById<ImageView>(Resource.Id.iconFilterby);

                    menuEntityBtn.Text = "Select";
                    textview.SetTextColor(Color.ParseColor("#373737"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#0288D2"));
                    if (iconFilterby != null)
                    {
                        iconFilterby.SetImageResource(Resource.Drawable.filter_ic);
                    }
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_normal);
                }
            }, null, null);
        }

        /// <summary>
        /// Builds the filter popup with two panes: the title list (filterByLayout) and, after a
        /// title is tapped, its entity list (lookupentityLayout). All handlers are attached here,
        /// once, because the popup is reused.
        /// </summary>
        private void CreateFilterPopup(RelativeLayout layout)
        {
            var listMenuEntity = GetFilterByList();

            View filterPopupLayout = mActivity.LayoutInflater.Inflate(Resource.Layout.frmDailyDetails, null);

            var display = mActivity.WindowManager.DefaultDisplay;
            var size = new global::Android.Graphics.Point();
            display.GetSize(size);
            // The popup spans the full width, and its height is the screen height minus the filter
            // bar: a 1920-pixel screen with a 120-pixel bar gives 1800.
            var height = size.Y;

            filterPopup = new PopupWindow(filterPopupLayout, global::Android.Support.V7.Widget.RecyclerView.LayoutParams.MatchParent, height - layout.Height);
            filterPopup.Focusable = true;
            filterPopup.OutsideTouchable = false;
            filterByListView = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.ccView1);

            LinearLayout filterByLayout = filterPopup.ContentView.FindViewById<LinearLayout>(Resource.Id.filterByLayout);
            LinearLayout lookupentityLayout = filterPopup.ContentView.FindViewById<LinearLayout>(Resource.Id.lookupentityLayout);
            TextView filterTv = filterPopup.ContentView.FindViewById<TextView>(Resource.Id.filterTv);
            Button filterCancelBtn = filterPopup.ContentView.FindViewById<Button>(Resource.Id.filterCancelBtn);
            Button filterOkBtn = filterPopup.ContentView.FindViewById<Button>(Resource.Id.filterOkBtn);
            clearButton = filterPopup.ContentView.FindViewById<Button>(Resource.Id.clearButton);
            RelativeLayout categoryLayout = filterPopup.ContentView.FindViewById<RelativeLayout>(Resource.Id.categoryLayout);
            LinearLayout.LayoutParams glp = (LinearLayout.LayoutParams)categoryLayout.LayoutParameters;
            // Lines the category block up with the filter button. The button's Y minus 10 is
            // scaled by DpToPixels, so Y 200 at density 2 gives a 380-pixel top margin.
            int position = (int)btnFilterby.GetY();
            glp.TopMargin = DpToPixels(position - 10);
            categoryLayout.LayoutParameters = glp;

            menuEntityAdapter = new MenuEntityAdapter(mActivity, listMenuEntity, "SvDailyFragment", 0);
            filterByListView.Adapter = menuEntityAdapter;
            clearButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            filterTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            filterOkBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            filterCancelBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            ListView lookupEntityListView = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.lookupListView);
            LinearLayout backLayout = filterPopup.ContentView.FindViewById<LinearLayout>(Resource.Id.backLayout);
            TextView filterByEntityTv = filterPopup.ContentView.FindViewById<TextView>(Resource.Id.filterByEntityTv);
            Button backBtn = filterPopup.ContentView.FindViewById<Button>(Resource.Id.backBtn);
            clearEntityButton = filterPopup.ContentView.FindViewById<Button>(Resource.Id.clearEntityButton);
            // This local txtSearch is the popup's entity search box; within this method it hides
            // the fragment's employee search field.
            EditText txtSearch = filterPopup.ContentView.FindViewById<EditText>(Resource.Id.txtSearch);
            entityBtnSearchBy = filterPopup.ContentView.FindViewById<Button>(Resource.Id.btnSearchBy);

            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            filterByEntityTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            clearEntityButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            entityBtnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            backBtn.Click += delegate
            {
                Helper.Debounce(() => BackEntityButton_OnClick(filterByLayout, lookupentityLayout, txtSearch));
            };

            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);

            // A separate last-text value for the entity search, independent of the one in
            // OnCreateView.
            string tempSearchBox = "";
            txtSearch.TextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
            {
                SearchThrottle.Execute(() => mActivity.RunOnUiThread(() =>
                {
                    if (!tempSearchBox.Equals(txtSearch.Text))
                    {
                        tempSearchBox = txtSearch.Text;
                        SearchEntity(lookupEntityListView, txtSearch);
                    }
                }));
            };

            entityBtnSearchBy.Click += delegate
            {
                Helper.Debounce(() => EntitySearchBy_OnClick());
            };

            // The button's own label holds the state: "Clear All" deselects everything and flips
            // the label to "Select All", and the reverse.
            clearButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    if (clearButton.Text.Equals("Clear All"))
                    {
                        ClearAllSelection(listMenuEntity);
                        clearButton.Text = "Select All";
                    }
                    else
                    {
                        SelectAll();
                        clearButton.Text = "Clear All";
                    }
                });
            };

            // The same toggle, limited to the entries of the current title. allSelected follows it
            // and is passed to the next adapter that SearchEntity builds.
            clearEntityButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    if (clearEntityButton.Text.Equals("Clear All"))
                    {
                        allSelected = false;
                        ClearAllEntitySelection(listMenuEntity);
                        clearEntityButton.Text = "Select All";
                    }
                    else
                    {
                        allSelected = true;
                        SelectAllEntity(listMenuEntity);
                        clearEntityButton.Text = "Clear All";
                    }
                });
            };

            // Cancel runs through ActionWrapper and restores the selections saved by
            // BtnFilterBy_OnClick; OK applies the current selections instead.
            filterCancelBtn.Click += delegate
            {
                Helper.Debounce(() =>
                Helper.ActionWrapper(mActivity, () => FilterCancelButton_OnClick(layout), null, null));
            };

            filterOkBtn.Click += delegate
            {
                Helper.Debounce(() =>
                FilterOkButton_OnClick(layout));
            };

            // Tapping a title opens its entity pane.
            filterByListView.ItemClick += (sender, e) => Helper.Debounce(() =>
            Helper.ActionWrapper(mActivity, () => FilterByListView_ItemClick(e, filterByLayout, lookupEntityListView, lookupentityLayout, filterByEntityTv), null, null));
        }

        /// <summary>
        /// Builds the selection map for one title with every entry selected, keyed by lookup Id, so
        /// a repeated Id keeps only its last entry. The dictionary is stored inside the loop, so an
        /// empty list leaves ccName with no entry in FullsetOfCCs. Each call creates new
        /// CostCenterInfo objects, so a plain title and its " Punched" twin keep separate
        /// selections even though they share one lookup list.
        /// </summary>
        private void CreateFullCCSetDictionary(string ccName, List<LookupEntity> list)
        {
            var dailyFilterModel = new DailyDetailsFilterModel();
            dailyFilterModel.SelectedCC = new Dictionary<int, CostCenterInfo>();
            foreach (var cc in list)
            {
                var costcenter = new CostCenterInfo();
                costcenter.CCCode = cc.Code;
                costcenter.CCDescription = cc.Description;
                costcenter.CCId = cc.Id;
                costcenter.CCSelected = true;
                dailyFilterModel.SelectedCC[cc.Id] = costcenter;
                FullsetOfCCs[ccName] = dailyFilterModel;
            }
        }

        /// <summary>
        /// Opens the time sheet of the tapped employee. The row comes from the static itemsFiltered
        /// of ExpandableEmployeeDayListAdapter, read by the order of its groups and then of the
        /// rows within a group, so that order must match what the list view shows. The employee's
        /// ID is stored globally, and the date travels as a long date string.
        /// </summary>
        private void EmployeelistView_ItemClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var itemsFiltered = ExpandableEmployeeDayListAdapter.itemsFiltered;


                var itemData = itemsFiltered.ElementAt(e.GroupPosition).Value.ElementAt(e.ChildPosition);
                GlobalContext.PresentationManager.SelectedEmployeeID = itemData.Employee.EmployeeID;

                Intent intent = new Intent();
                intent.SetClass(mActivity, typeof(TimeSheetDay));
                intent.PutExtra("Date", Date.ToLongDateString());
                intent.PutExtra("DailyDetails", "true");
                StartActivityForResult(intent, 0);
            });
        }

        /// <summary>
        /// Opens the popup that chooses which field the entity search matches. A new popup is
        /// created on every open and stored in the shared popup field. Its width is a fixed 400
        /// pixels and its height wraps the content. The choice is only written to
        /// entityBtnSearchBy's text, which SearchEntity reads.
        /// </summary>
        private void EntitySearchBy_OnClick()
        {
            ListView searchByListView;

            if (popup != null && popup.IsShowing)
            {
                popup.Dismiss();
            }
            else if (popup == null || !popup.IsShowing)
            {
                var display = mActivity.WindowManager.DefaultDisplay;
                var size = new global::Android.Graphics.Point();
                display.GetSize(size);

                View costCenterPopupView = mActivity.LayoutInflater.Inflate(Resource.Layout.CustomSearchByList, null);

                popup = new PopupWindow(costCenterPopupView, 400, ViewGroup.LayoutParams.WrapContent, true);
                popup.Focusable = true;
                popup.OutsideTouchable = true;
                popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.lvSearchBy);
                searchByListView.Adapter = new CostCenterSearchByListAdapter(mActivity);
                searchByListView.ItemsCanFocus = false;
                searchByListView.ItemClick += (sender, e) => Helper.Debounce(() =>
                {
                    Helper.ActionWrapper(mActivity, () =>
                    {
                        var item = ((CostCenterSearchByListAdapter)searchByListView.Adapter).GetItemAtPosition(e.Position);
                        entityBtnSearchBy.Text = item;
                        popup.Dismiss();
                    }, null, null);
                });

                popup.ShowAsDropDown(this.entityBtnSearchBy, 10, -(entityBtnSearchBy.Height + 15));
            }
        }

        /// <summary>
        /// Switches the popup to the entity pane for the tapped title, remembering the title and
        /// the row for the later handlers. The clear button reads "Clear All" only when every entry
        /// of the title is selected. The title must exist in FullsetOfCCs, otherwise the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private void FilterByListView_ItemClick(global::Android.Widget.AdapterView.ItemClickEventArgs e, LinearLayout filterByLayout, ListView lookupEntityListView, LinearLayout lookupentityLayout, TextView filterByEntityTv)
        {
            filterByLayout.Visibility = ViewStates.Gone;
            lookupentityLayout.Visibility = ViewStates.Visible;
            parentCostCenterItemInfo = menuEntityAdapter.GetItemAtPosition(e.Position);
            positionClicked = e.Position;
            View parentView = MenuEntityAdapter.ViewDictionary[e.Position];
            filterByCCSelectionTv = (TextView)parentView.FindViewById(Resource.Id.ccEntityDescBtn);
            filterByEntityTv.Text = "Filter by " + parentCostCenterItemInfo.Title;

            var persistList = FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC;
            var selectAllCheck = true;
            foreach (var item in persistList)
            {
                if (!item.Value.CCSelected)
                {
                    selectAllCheck = false;
                    break;
                }
            }

            clearEntityButton.Text = selectAllCheck ? "Clear All" : "Select All";

            var list = GetList(parentCostCenterItemInfo.Title);
            // The current selection text goes to the adapter, except the "Select" placeholder,
            // which becomes an empty string. The list height is sized from the full count of
            // active lookup entries.
            lookUpEntityAdapter = new LookupEntityAdapter(mActivity, list, filterByCCSelectionTv.Text == "Select" ? "" : filterByCCSelectionTv.Text, true, btnSearchBy.Text, "", "", false, false);
            SetHeightSubEntityLV(lookupEntityListView, list.Count);

            lookupEntityListView.Adapter = lookUpEntityAdapter;

            // The same list view is reused for every title, so the handler is removed before it is
            // added, which keeps exactly one attached.
            lookupEntityListView.ItemClick -= ListView_ItemClick;
            lookupEntityListView.ItemClick += ListView_ItemClick;
        }

        /// <summary>
        /// Applies the cost center selections and re-renders. When every entry of every title is
        /// selected, or no titles exist, the whole FullEmployeeListModel is kept; a single
        /// deselected entry anywhere makes each row go through GetRecordDisplay. Both group
        /// dictionaries then restart as a single -1 group, the current grouping and status filter
        /// are applied on top, and the result is rendered.
        /// </summary>
        private void filterByOptionCCList()
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                var showAll = true;
                foreach (var item in FullsetOfCCs)
                {
                    var CCValue = item.Value.SelectedCC.Values;
                    foreach (var x in CCValue)
                    {
                        if (!x.CCSelected)
                        {
                            showAll = false;
                            break;
                        }
                    }
                    if (!showAll)
                    {
                        break;
                    }
                }

                if (showAll)
                {
                    EmployeeListModel = FullEmployeeListModel;
                }
                else
                {
                    EmployeeListModel = FullEmployeeListModel.Where(ls => GetRecordDisplay(ls)).ToList();
                }
                
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                originalEmployeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                employeesGroupedToAssignedCC[-1] = EmployeeListModel;
                originalEmployeesGroupedToAssignedCC[-1] = EmployeeListModel;
                SetupDictionaryWithGroupBy(groupByButton.Text);
                FilterByPunchStatus(txtSearch.Text, false);

                if (employeesGroupedToAssignedCC.Count == 1)
                {
                    //Disable entity display
                    List<LookupEntity> emptyLookup = new List<LookupEntity>();
                    SearchEmployeeByGroup(employeesGroupedToAssignedCC, emptyLookup);
                }
                else
                {
                    SearchEmployeeByGroup(employeesGroupedToAssignedCC, entityList);
                }
            }, null, null);
        }


        /// <summary>
        /// Renders according to the status filter. For "In", "Out" or "No Punch" it narrows the
        /// current groups through SearchEmployeeByPunchType. For "All" it renders the current
        /// groups with no entity list, first resetting both dictionaries to a single -1 group of
        /// EmployeeListModel when firstLoad is true. Both parameters hide the fields of the same
        /// names.
        /// </summary>
        private void FilterByPunchStatus(string txtSearch, bool firstLoad = true)
        {
            if (_statusFilterOn.Equals("No Punch"))
            {
                SearchEmployeeByPunchType("No Punch");
            }
            else if (_statusFilterOn.Equals("In"))
            {
                SearchEmployeeByPunchType("In");
            }
            else if (_statusFilterOn.Equals("Out"))
            {
                SearchEmployeeByPunchType("Out");
            }
            else
            {
                if (firstLoad)
                {
                    employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                    originalEmployeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                    employeesGroupedToAssignedCC[-1] = EmployeeListModel;
                    originalEmployeesGroupedToAssignedCC[-1] = EmployeeListModel;
                }

                adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeesGroupedToAssignedCC, null);

                employeelistView.SetAdapter(adapter);
                if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
                {
                    employeelistView.ExpandGroup(0);
                }
            }
        }

        /// <summary>
        /// Puts back the selections saved by BtnFilterBy_OnClick by flattened position. Example:
        /// with title A of three entries and title B of two, a snapshot of 0 and 3 selects the
        /// first entry of A and the first of B and clears the rest. The popup then closes, and the
        /// title rows are restyled by index against MenuEntityAdapter.ViewDictionary.
        /// </summary>
        private void FilterCancelButton_OnClick(RelativeLayout layout)
        {
            //Reset all selected cc into before
            FullsetOfCCs.SelectMany(fs => fs.Value.SelectedCC.Values).Select((cc, i) => new { cc, i }).ToList().ForEach(p => p.cc.CCSelected = selectCCs.Contains(p.i));

            filterPopup.Dismiss();
            layout.SetBackgroundResource(Resource.Drawable.filter_layout_border);

            bool showAll = true;
            for (int i = 0; i < FullsetOfCCs.Count; i++)
            {
                var ccList = FullsetOfCCs.ElementAt(i);
                var CCValue = ccList.Value.SelectedCC.Values;
                foreach (var x in CCValue)
                {
                    if (!x.CCSelected)
                    {
                        showAll = false;
                        break;
                    }
                }

                if (showAll)
                {
                    View view = MenuEntityAdapter.ViewDictionary.ElementAt(i).Value;
                    RelativeLayout iconLayout = view.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
                    TextView textview = view.FindViewById<TextView>(Resource.Id.ccDescTv);
                    TextView menuEntityBtn = view.FindViewById<TextView>(Resource.Id.ccEntityDescBtn);
                    ImageView iconFilterby = view.FindViewById<ImageView>(Resource.Id.iconFilterby);

                    textview.SetTextColor(Color.ParseColor("#2CA14C"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#2CA14C"));
                    menuEntityBtn.Text = "Multiple";
                    if (iconFilterby != null)
                    {
                        iconFilterby.SetImageResource(Resource.Drawable.filter_ic_active);
                    }
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_sucess);
                }
                else
                {
                    View view = MenuEntityAdapter.ViewDictionary.ElementAt(i).Value;
                    RelativeLayout iconLayout = view.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
                    TextView textview = view.FindViewById<TextView>(Resource.Id.ccDescTv);
                    TextView menuEntityBtn = view.FindViewById<TextView>(Resource.Id.ccEntityDescBtn);
                    ImageView iconFilterby = view.FindViewById<ImageView>(Resource.Id.iconFilterby);

                    textview.SetTextColor(Color.ParseColor("#2CA14C"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#2CA14C"));
                    textview.SetTextColor(Color.ParseColor("#373737"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#0288D2"));
                    menuEntityBtn.Text = "Select";
                    if (iconFilterby != null)
                    {
                        iconFilterby.SetImageResource(Resource.Drawable.filter_ic);
                    }
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_normal);
                }
            }

            if (clearButton.Text.Equals("Clear All"))
            {
                clearButton.Text = "Select All";
            }
            else
            {
                clearButton.Text = "Clear All";
            }
        }

        /// <summary>
        /// ShowDateDialog hands this to SupervisorDayListTask, so a date picked there reruns the
        /// filter, the counts and the render on the new day's list.
        /// </summary>
        private void filteredEmps()
        {
            filterByOptionCCList();
            UpdatePunchStatusCount();
            adapter = new ExpandableEmployeeDayListAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), employeesGroupedToAssignedCC, entityList);

            employeelistView.SetAdapter(adapter);
            if (adapter.GroupCount > 0 && !employeelistView.IsGroupExpanded(0))
            {
                employeelistView.ExpandGroup(0);
            }
        }

        /// <summary>
        /// Applies the selections and counts, closes the popup and picks the main filter icon. When
        /// every title row still reads "Select", the plain icon is used, otherwise the active one.
        /// Example: four rows with one reading "Multiple" give the active icon.
        /// </summary>
        private void FilterOkButton_OnClick(RelativeLayout layout)
        {
            var viewCount = MenuEntityAdapter.ViewDictionary;
            int viewCounter = viewCount.Count;
            filterByOptionCCList();
            UpdatePunchStatusCount();
            int noSelectedCounter = 0;
            for (int i = 0; i < FullsetOfCCs.Count; i++)
            {
                View view = MenuEntityAdapter.ViewDictionary.ElementAt(i).Value;
                TextView menuEntityBtn = view.FindViewById<TextView>(Resource.Id.ccEntityDescBtn);

                if (menuEntityBtn.Text.Equals("Select"))
                {
                    noSelectedCounter++;
                }
            }

            if (noSelectedCounter == FullsetOfCCs.Count)
            {
                btnFilterby.SetImageResource(Resource.Drawable.filter_menu_ic);
            }
            else
            {
                btnFilterby.SetImageResource(Resource.Drawable.filter_active_ic);
            }

            filterPopup.Dismiss();
            layout.SetBackgroundResource(Resource.Drawable.filter_layout_border);
        }

        /// <summary>
        /// Toggles the tapped entity and writes its state into FullsetOfCCs. The key is the tag
        /// stored under Resource.Id.Name on the checkbox. SelectedCC keys are lookup Ids, so the
        /// tag must carry the entry's Id, and the indexer throws when it matches none.
        /// </summary>
        private void ListView_ItemClick(object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var checkBox = e.View.FindViewById<CheckBox>(Resource.Id.checkBox1);
                var layout = e.View.FindViewById<RelativeLayout>(Resource.Id.look);
                int position = (int)checkBox.GetTag(Resource.Id.Name);
                if (!checkBox.Checked)
                {
                    checkBox.Checked = true;
                    layout.SetBackgroundColor(Resources.GetColor(Resource.Color.filterBackgroundBlue));
                }
                else
                {
                    checkBox.Checked = false;
                    layout.SetBackgroundColor(Resources.GetColor(Resource.Color.filterBackgroundDefault));
                }

                FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC[position].CCSelected = checkBox.Checked;
            });
        }

        /// <summary>
        /// Starts a load for Date with the current status filter, passing the fragment as the
        /// task's response target.
        /// </summary>
        private void LoadDay()
        {
            txtPayPeriod.Text = TimeTools.GetDateFormat(Date);

            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }

            var task = new SupervisorDayListTask(mActivity, _timeCardService, _statusFilterOn, this);
            task.Execute(GlobalContext.UserName,
                GlobalContext.Password,
                GlobalContext.UserType,
                Date.ToString());
        }

        /// <summary>
        /// isDateChange is set before the load so that LoadList reapplies the filters, counts and
        /// grouping to the new day.
        /// </summary>
        private void NextDayArrow()
        {
            isDateChange = true;
            Date = Date.AddDays(1);
            LoadDay();
        }

        /// <summary>
        /// Converts dp to pixels, rounding to nearest: 10 dp at density 2.625 gives 26.25 + 0.5 =
        /// 26.75, truncated to 26.
        /// </summary>
        private int DpToPixels(int sizeInDp)
        {
            float density = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            return (int)(sizeInDp * density + 0.5f);
        }

        private void PreviousDayArrow()
        {
            isDateChange = true;
            Date = Date.AddDays(-1);
            LoadDay();
        }

        /// <summary>
        /// Puts the three status buttons and labels into the neutral look and the status back to
        /// "All". The status handlers call it first and then apply their own state.
        /// </summary>
        private void ResetDayStatusIcons()
        {
            this._statusFilterOn = "All";

            btnInStatus.SetBackgroundResource(Resource.Drawable.inlayout_notpressed);
            btnOutStatus.SetBackgroundResource(Resource.Drawable.outlayout_onpress_remove);
            btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.nopunch_layout_notpress);
            btnInStatus.SetTextColor(Color.White);
            btnOutStatus.SetTextColor(Color.White);
            btnNoPunchStatus.SetTextColor(Color.White);

            frmSupervisorDayStatusOutLbl.SetTextColor(mActivity.Resources.GetColor(Resource.Color.timesheetAbsencesBorderColor));
            frmSupervisorDayStatusNoPunchLbl.SetTextColor(mActivity.Resources.GetColor(Resource.Color.timesheetLookupEntityBorderColor));
            frmSupervisorDayStatusInLbl.SetTextColor(mActivity.Resources.GetColor(Resource.Color.timesheetEarningsBorderColor));
        }

        /// <summary>
        /// Called once, right before the filter popup is first built.
        /// </summary>
        private void ResetFilter()
        {
            btnFilterby.SetImageResource(Resource.Drawable.filter_active_ic);
            _filterBackground = "Filter";
            costCenter1ID = null;
            costCenter2ID = null;
            costCenter3ID = null;
            costCenter4ID = null;
            costCenter5ID = null;
            jobId = null;
            taskID = null;
        }

        /// <summary>
        /// Rebuilds the entity list for the current title from the typed text, the search field
        /// chosen in entityBtnSearchBy and allSelected. The list is then resized from the adapter's
        /// own count rather than from the lookup's count.
        /// </summary>
        private void SearchEntity(ListView lookupEntityListView, EditText txtSearch)
        {
            var list = GetList(parentCostCenterItemInfo.Title);
            lookUpEntityAdapter = new LookupEntityAdapter(mActivity, list, "", true, entityBtnSearchBy.Text, txtSearch.Text, null, false, allSelected);

            int subEntityListViewCount = lookUpEntityAdapter.Count;

            SetHeightSubEntityLV(lookupEntityListView, subEntityListViewCount);

            lookupEntityListView.Adapter = lookUpEntityAdapter;
        }

        /// <summary>
        /// The opposite of ClearAllSelection: every entry of every title is selected, and every
        /// title row gets the active look with "Multiple".
        /// </summary>
        private void SelectAll()
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                for (int i = 0; i < FullsetOfCCs.Count; i++)
                {
                    var filterModel = FullsetOfCCs.ElementAt(i).Value;

                    for (int j = 0; j < filterModel.SelectedCC.Count; j++)
                    {
                        filterModel.SelectedCC.ElementAt(j).Value.CCSelected = true;
                    }

                    var view = MenuEntityAdapter.ViewDictionary.ElementAt(i).Value;
                    RelativeLayout iconLayout = view.FindViewById<RelativeLayout>(Resource.Id.iconLayout);
                    TextView textview = view.FindViewById<TextView>(Resource.Id.ccDescTv);
                    TextView menuEntityBtn = view.FindViewById<TextView>(Resource.Id.ccEntityDescBtn);
                    ImageView iconFilterby = view.FindViewById<ImageView>(Resource.Id.iconFilterby);

                    menuEntityBtn.Text = "Multiple";
                    textview.SetTextColor(Color.ParseColor("#2CA14C"));
                    menuEntityBtn.SetTextColor(Color.ParseColor("#2CA14C"));
                    if (iconFilterby != null)
                    {
                        iconFilterby.SetImageResource(Resource.Drawable.filter_ic_active);
                    }
                    iconLayout.SetBackgroundResource(Resource.Drawable.border_sucess);
                }
            }, null, null);
        }

        /// <summary>
        /// Selects every entry of the current title and gives each row of
        /// lookUpEntityAdapter.views, walked by the same index, the selected look. Every MenuEntity
        /// passed in gets "Multiple".
        /// </summary>
        private void SelectAllEntity(List<MenuEntity> list)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                var AllAssigned = FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.Values;
                for (int i = 0; i < AllAssigned.Count; i++)
                {
                    AllAssigned.ElementAt(i).CCSelected = false;
                    FullsetOfCCs[parentCostCenterItemInfo.Title].SelectedCC.ElementAt(i).Value.CCSelected = true;

                    lookUpEntityAdapter.views.ElementAt(i).Value.FindViewById<RelativeLayout>(Resource.Id.look).SetBackgroundColor(Resources.GetColor(Resource.Color.filterBackgroundBlue));
                    lookUpEntityAdapter.views.ElementAt(i).Value.FindViewById<CheckBox>(Resource.Id.checkBox1).Checked = true;
                }

                foreach (var item in list)
                {
                    item.Description = "Multiple";
                }
            }, null, null);
        }

        /// <summary>
        /// Sizes the entity list from one measured row. Row 0 is measured without constraints, and
        /// its height, the item count and the divider height go to Helper.GetListHeightReMastered.
        /// </summary>
        private void SetHeightSubEntityLV(global::Android.Widget.ListView lookupEntityListView, int subEntityListViewCount)
        {
            // Calculate ListView height
            var totalHeight = 0;

            var listItem = lookUpEntityAdapter.GetView(0, null, lookupEntityListView);
            if (listItem != null)
            {
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }
            // Set height
            lookupEntityListView.LayoutParameters.Height = Helper.GetListHeightReMastered(subEntityListViewCount, 0, totalHeight, lookupEntityListView.DividerHeight);
        }

        /// <summary>
        /// Wires all the handlers of the main view; SetupLayout must have run first.
        /// </summary>
        private void SetupActions()
        {
            var previousLabelLayout = mView.FindViewById<RelativeLayout>(Resource.Id.viewMorePrev);
            var nextLabelLayout = mView.FindViewById<RelativeLayout>(Resource.Id.viewMoreNext);
            var timesheetDateSelectLayout = mView.FindViewById<LinearLayout>(Resource.Id.timesheetDateSelect);

            // Removing before adding keeps a single ChildClick handler even if this runs again.
            employeelistView.ChildClick -= new EventHandler<ExpandableListView.ChildClickEventArgs>(EmployeelistView_ItemClick);
            employeelistView.ChildClick += new EventHandler<ExpandableListView.ChildClickEventArgs>(EmployeelistView_ItemClick);

            // The button's label is the state: "Show All" expands every group in
            // employeesGroupedToAssignedCC and switches the label to "Collapse", which collapses
            // the groups again.
            showAllButton.Click += (a, b) => Helper.ActionWrapper(mActivity, () =>
             {
                 Helper.Debounce(() =>
                 {
                     if (showAllButton.Text.Equals("Show All"))
                     {
                         for (int i = 0; i < employeesGroupedToAssignedCC.Count; i++)
                         {
                             employeelistView.ExpandGroup(i);
                         }
                         showAllButton.Text = "Collapse";
                     }
                     else if (showAllButton.Text.Equals("Collapse"))
                     {
                         for (int i = 0; i < employeelistView.Count; i++)
                         {
                             employeelistView.CollapseGroup(i);
                         }
                         showAllButton.Text = "Show All";
                     }
                 });
             });

            btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var menu = (SvMainActivity)mActivity;
                    menu.OpenSideMenu();
                });
            };

            txtSearch.EditorAction += (sender, e) =>
            {
                TxtSearch_EditorAction(e);
            };

            // The search button restores the unnarrowed groups before rendering, unlike typing,
            // which keeps the current ones.
            btnSearch.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    SearchEmployee();
                });
            };

            btnSearchBy.Click += (a, b) => Helper.Debounce(() => BtnSearchBy_OnClick());

            btnFilterby.Click += (a, b) => Helper.Debounce(() => BtnFilterBy_OnClick());

            btnInStatus.Click += (a, b) => Helper.Debounce(() => BtnInStatus_OnClick());

            btnOutStatus.Click += (a, b) => Helper.Debounce(() => BtnOutStatus_OnClick());

            btnNoPunchStatus.Click += (a, b) => Helper.Debounce(() => BtnNoPunchStatus_OnClick());

            // The arrows, the label areas and the date text lead to three day-change paths:
            // previous day, next day and the picker dialog.
            btnPrevious.Click += (a, b) => Helper.Debounce(() => PreviousDayArrow());

            previousLabelLayout.Click += (a, b) => Helper.Debounce(() => PreviousDayArrow());

            btnNext.Click += (a, b) => Helper.Debounce(() => NextDayArrow());

            nextLabelLayout.Click += (a, b) => Helper.Debounce(() => NextDayArrow());

            timesheetDateSelectLayout.Click += (a, b) => Helper.Debounce(() => ShowDateDialog());

            txtPayPeriod.Click += (a, b) => Helper.Debounce(() => ShowDateDialog());
        }


        /// <summary>
        /// Splits EmployeeListModel into groups for the chosen title and sets entityList to that
        /// title's lookup, without rendering; "None" instead restores the snapshot and renders. Key
        /// -1 always holds the rows with no value in the field, and each lookup entry with at least
        /// one match gets a group under its Id. Text matching no title changes nothing. Plain
        /// titles compare the employee's assigned code with the lookup Code; " Punched" titles
        /// compare the row's punched ID with the lookup Id.
        /// </summary>
        private void SetupDictionaryWithGroupBy(string item)
        {
            if (item.Equals("None"))
            {
                SearchEmployee();
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable1))
            {
                // Example: listCC1 holds {Id 4, Code "A"} and {Id 9, Code "B"}. Employees with
                // CostCenter1 "A", "A" and empty give {-1: [third], 4: [first, second]}, and Id 9
                // gets no group.
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC1;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.CostCenter1)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.CostCenter1)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.CostCenter1 == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable2))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC2;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.CostCenter2)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.CostCenter2)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.CostCenter2 == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable3))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC3;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.CostCenter3)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.CostCenter3)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.CostCenter3 == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable4))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC4;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.CostCenter4)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.CostCenter4)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.CostCenter4 == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }

            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable5))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC5;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.CostCenter5)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.CostCenter5)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.CostCenter5 == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals("Job"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = jobLookup;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.Job)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.Job)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.Job == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals("Task"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = taskLookup;

                var costCenterValues = EmployeeListModel.Where(x => !string.IsNullOrEmpty(x.Employee.Task)).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => string.IsNullOrEmpty(x.Employee.Task)).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.Employee.Task == costCenter.Code).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }

            //Punched Items
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable1 + " Punched"))
            {
                // From here on, groups use the punched IDs of the day's rows rather than the codes
                // on the employee record: a row with CostCenter1ID 4 joins the group keyed 4.
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC1;

                var costCenterValues = EmployeeListModel.Where(x => x.CostCenter1ID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.CostCenter1ID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.CostCenter1ID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable2 + " Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC2;

                var costCenterValues = EmployeeListModel.Where(x => x.CostCenter2ID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.CostCenter2ID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.CostCenter2ID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable3 + " Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC3;

                var costCenterValues = EmployeeListModel.Where(x => x.CostCenter3ID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.CostCenter3ID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.CostCenter3ID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable4 + " Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC4;

                var costCenterValues = EmployeeListModel.Where(x => x.CostCenter4ID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.CostCenter4ID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.CostCenter4ID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }

            else if (item.Equals(GlobalContext.PresentationManager.CostCenterLable5 + " Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = listCC5;

                var costCenterValues = EmployeeListModel.Where(x => x.CostCenter5ID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.CostCenter5ID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.CostCenter5ID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals("Job Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = jobLookup;

                var costCenterValues = EmployeeListModel.Where(x => x.JobID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.JobID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.JobID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
            else if (item.Equals("Task Punched"))
            {
                employeesGroupedToAssignedCC = new Dictionary<int, List<DayStatusDetailModel>>();
                entityList = taskLookup;

                var costCenterValues = EmployeeListModel.Where(x => x.TaskID != null).ToList();
                employeesNotAssignedCCList = EmployeeListModel.Where(x => x.TaskID == null).ToList();
                employeesGroupedToAssignedCC[-1] = employeesNotAssignedCCList;
                foreach (var costCenter in entityList)
                {
                    var list = costCenterValues.Where(x => x.TaskID == costCenter.Id).ToList();
                    if (list.Count != 0)
                    {
                        employeesGroupedToAssignedCC[costCenter.Id] = list;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the Cera font to the text views and buttons, and its medium weight to the
        /// group-by button, the date and the count label.
        /// </summary>
        private void SetupFonts()
        {
            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnInStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnOutStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnNoPunchStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtTimeSheetHeaderDayText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            frmTimeSheetTapToSelect.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            frmSupervisorDayStatusInLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            frmSupervisorDayStatusOutLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            frmSupervisorDayStatusNoPunchLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            groupByTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            showAllButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            groupByButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtPayPeriod.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            dayStatusCountTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Builds the group-by choices and the FullsetOfCCs titles together, starting with "None"
        /// and following the title order of GetFilterByList. A cost center counts only when its
        /// label is set and its lookup has entries; Job and Task count when they have active
        /// entries. counter tallies the titles, and the filter button is hidden when it stays zero.
        /// Example: label 1 with entries, jobs present and nothing else give None, label1, Job,
        /// label1 Punched and Job Punched, with counter 4.
        /// </summary>
        private void SetupGroupByOptions()
        {
            int counter = 0;

            costCenterList = new List<string>();
            costCenterList.Add("None");
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1) && GlobalContext.PresentationManager.CostCenter1Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable1;
                costCenterList.Add(commaterial);
                // Only active entries are kept, and the " Punched" titles below reuse these same
                // lists.
                listCC1 = GlobalContext.PresentationManager.CostCenter1Lookup.Where(x => x.InActive == false).ToList();
                CreateFullCCSetDictionary(commaterial, listCC1);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2) && GlobalContext.PresentationManager.CostCenter2Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable2;
                costCenterList.Add(GlobalContext.PresentationManager.CostCenterLable2);
                listCC2 = GlobalContext.PresentationManager.CostCenter2Lookup.Where(x => x.InActive == false).ToList();
                CreateFullCCSetDictionary(GlobalContext.PresentationManager.CostCenterLable2, listCC2);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3) && GlobalContext.PresentationManager.CostCenter3Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable3;
                costCenterList.Add(commaterial);
                listCC3 = GlobalContext.PresentationManager.CostCenter3Lookup.Where(x => x.InActive == false).ToList();
                CreateFullCCSetDictionary(commaterial, listCC3);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4) && GlobalContext.PresentationManager.CostCenter4Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable4;
                costCenterList.Add(commaterial);
                listCC4 = GlobalContext.PresentationManager.CostCenter4Lookup.Where(x => x.InActive == false).ToList();
                CreateFullCCSetDictionary(commaterial, listCC4);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5) && GlobalContext.PresentationManager.CostCenter5Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable5;
                costCenterList.Add(GlobalContext.PresentationManager.CostCenterLable5);
                listCC5 = GlobalContext.PresentationManager.CostCenter5Lookup.Where(x => x.InActive == false).ToList();
                CreateFullCCSetDictionary(commaterial, listCC5);
                counter++;
            }

            jobLookup = GlobalContext.PresentationManager.JobLookup.Where(x => x.InActive == false).ToList();
            if (jobLookup.Any())
            {
                var commaterial = "Job";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, jobLookup);
                counter++;
            }

            taskLookup = GlobalContext.PresentationManager.TaskLookup.Where(x => x.InActive == false).ToList();
            if (taskLookup.Any())
            {
                var commaterial = "Task";
                costCenterList.Add(commaterial);

                CreateFullCCSetDictionary(commaterial, taskLookup);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1) && GlobalContext.PresentationManager.CostCenter1Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable1 + " Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, listCC1);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2) && GlobalContext.PresentationManager.CostCenter2Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable2 + " Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, listCC2);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3) && GlobalContext.PresentationManager.CostCenter3Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable3 + " Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, listCC3);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4) && GlobalContext.PresentationManager.CostCenter4Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable4 + " Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, listCC4);
                counter++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5) && GlobalContext.PresentationManager.CostCenter5Lookup.Any())
            {
                var commaterial = GlobalContext.PresentationManager.CostCenterLable5 + " Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, listCC5);
                counter++;
            }

            if (jobLookup.Any())
            {
                var commaterial = "Job Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, jobLookup);
                counter++;
            }

            if (taskLookup.Any())
            {
                var commaterial = "Task Punched";
                costCenterList.Add(commaterial);
                CreateFullCCSetDictionary(commaterial, taskLookup);
                counter++;
            }

            btnFilterby.Visibility = (counter == 0) ? ViewStates.Gone : ViewStates.Visible;

            // Each call adds another Click handler; LoadList calls this method only while
            // FullsetOfCCs is empty.
            groupByButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (groupByPopup != null && groupByPopup.IsShowing)
                    {
                        groupByPopup.Dismiss();
                    }
                    else if (groupByPopup == null || !groupByPopup.IsShowing)
                    {
                        // The popup and its list are built on the first open and kept. The
                        // ItemClick handler, though indented outside, is inside this branch and is
                        // attached once.
                        if (groupView == null)
                        {
                            groupView = mActivity.LayoutInflater.Inflate(Resource.Layout.CustomSearchByList, null);

                            groupByPopup = new PopupWindow(groupView, 550, 500, true);
                            groupByPopup.Focusable = true;
                            groupByPopup.OutsideTouchable = true;
                            groupByPopup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                            groupByListView = groupByPopup.ContentView.FindViewById<ListView>(Resource.Id.lvSearchBy);
                            groupByAdapter = new SearchByListAdapter(mActivity, costCenterList);
                            groupByListView.Adapter = groupByAdapter;
                            groupByListView.ItemsCanFocus = false;

                        groupByListView.ItemClick += (s, ev) =>
                        {
                            Helper.Debounce(() =>
                            {
                                Helper.ActionWrapper(mActivity, () =>
                                {
                                    var localListView = groupByPopup.ContentView.FindViewById<ListView>(Resource.Id.lvSearchBy);

                                    var item = ((SearchByListAdapter)localListView.Adapter).GetItemAtPosition(ev.Position);
                                    foreach (KeyValuePair<int, View> entry in SearchByListAdapter.groupByDictionary)
                                    {
                                        entry.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                                    }

                                    // groupByDictionary is SearchByListAdapter's static map from
                                    // position to row view. All rows are reset and the chosen one
                                    // is highlighted.
                                    var tv = SearchByListAdapter.groupByDictionary[ev.Position].FindViewById<TextView>(Resource.Id.textview_title);
                                    tv.SetTextColor(Color.ParseColor("#0288D2"));
                                    groupByButton.Text = item;

                                    // "None" rebuilds everything through filterByOptionCCList. Any
                                    // other title regroups EmployeeListModel, reapplies the status
                                    // filter and renders with that title's entities.
                                    if (groupByButton.Text.Equals("None"))
                                    {
                                        filterByOptionCCList();
                                    }
                                    else
                                    {
                                        SetupDictionaryWithGroupBy(item);
                                        FilterByPunchStatus(txtSearch.Text, false);
                                        SearchEmployeeByGroup(employeesGroupedToAssignedCC, entityList);
                                    }

                                    groupByPopup.Dismiss();
                                }, null, null);
                            });
                        };
                        }
                        // The y offset of minus (height + 15) pulls the popup up over the button;
                        // a 48-pixel button gives -63.
                        groupByPopup.ShowAsDropDown(groupByButton, 0, -(groupByButton.Height + 15));
                    }
                });
            };
        }

        /// <summary>
        /// Finds every view the fragment uses; SetupActions, SetupFonts and the handlers depend on
        /// these fields.
        /// </summary>
        private void SetupLayout()
        {
            employeelistView = mView.FindViewById<ExpandableListView>(Resource.Id.elvEmployees);
            btnToggle = mView.FindViewById<Button>(Resource.Id.headerMenu);
            txtSearch = mView.FindViewById<EditText>(Resource.Id.txtSearch);
            btnInStatus = mView.FindViewById<Button>(Resource.Id.btnInStatus);
            btnOutStatus = mView.FindViewById<Button>(Resource.Id.btnOutStatus);
            btnNoPunchStatus = mView.FindViewById<Button>(Resource.Id.btnNoPunchStatus);
            btnSearch = mView.FindViewById<ImageButton>(Resource.Id.btnSearch);
            btnSearchBy = mView.FindViewById<Button>(Resource.Id.btnSearchBy);
            btnFilterby = mView.FindViewById<ImageButton>(Resource.Id.btnFilterby);
            btnNext = mView.FindViewById<Button>(Resource.Id.btnNext);
            btnPrevious = mView.FindViewById<Button>(Resource.Id.btnPrevious);
            txtPayPeriod = mView.FindViewById<TextView>(Resource.Id.txtPayPeriod);
            groupByTv = mView.FindViewById<TextView>(Resource.Id.GroupByTv);
            showAllButton = mView.FindViewById<Button>(Resource.Id.showAllBtn);
            groupByButton = mView.FindViewById<Button>(Resource.Id.groupByBtn);
            frmSupervisorDayStatusInLbl = mView.FindViewById<TextView>(Resource.Id.frmSupervisorDayStatusInLbl);
            frmSupervisorDayStatusOutLbl = mView.FindViewById<TextView>(Resource.Id.frmSupervisorDayStatusOutLbl);
            frmSupervisorDayStatusNoPunchLbl = mView.FindViewById<TextView>(Resource.Id.frmSupervisorDayStatusNoPunchLbl);
            txtTimeSheetHeaderDayText = mView.FindViewById<TextView>(Resource.Id.timesheetHeaderDayText);
            frmTimeSheetTapToSelect = mView.FindViewById<TextView>(Resource.Id.timesheetTapToSelect);
            dayStatusCountTV = mView.FindViewById<TextView>(Resource.Id.dayStatusCountTV);

            var topBar = mView.FindViewById<RelativeLayout>(Resource.Id.topBar);
            topBar.SetBackgroundResource(Resource.Color.FilterBlue);
            Drawable img = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.ic_grouping, null);
            // Shrinks the grouping icon by fixed pixel amounts: a 96×72 drawable gets bounds of
            // 56×47.
            img.SetBounds(0, 0, img.IntrinsicWidth - 40, img.IntrinsicHeight - 25);
            groupByButton.SetCompoundDrawables(null, null, img, null);
        }

        /// <summary>
        /// DatePicker months count from 0 and DateTime months from 1, hence the -1 going in and the
        /// +1 coming out. Example: March 5 becomes UpdateDate(year, 2, 5), and picker month 2 comes
        /// back as March.
        /// </summary>
        private void ShowDateDialog()
        {
            Dialog d = new Dialog(mActivity);
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.date_picker_dialog, null);
            ViewSwitcher viewSwitcher = (ViewSwitcher)view.FindViewById(Resource.Id.viewSwitcher);
            View datepickerview = mActivity.LayoutInflater.Inflate(Resource.Layout.custom_date_picker, null);
            DatePicker datePicker = (DatePicker)datepickerview.FindViewById(Resource.Id.datePicker);
            datePicker.UpdateDate(Date.Year, Date.Month - 1, Date.Day);


            Button titlePrevBtn = view.FindViewById<Button>(Resource.Id.titlePrevBtn);
            Button titleNextBtn = view.FindViewById<Button>(Resource.Id.titleNextBtn);

            titlePrevBtn.Visibility = ViewStates.Invisible;
            titleNextBtn.Visibility = ViewStates.Invisible;

            Button okbtn = view.FindViewById<Button>(Resource.Id.okBtn);
            Button cancelbtn = view.FindViewById<Button>(Resource.Id.cancelBtn);

            okbtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cancelbtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // OK sets the date, updates the label, closes the dialog and starts a load with
            // filteredEmps as an extra argument, so filters and counts are reapplied without
            // isDateChange.
            okbtn.Click += (a, b) => Helper.Debounce(() =>
            {
                Date = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth);
                ResetPeriodText();
                UITools.SafelyDismissDialog(mActivity, d);

                if (_timeCardService == null)
                {
                    _timeCardService = new TimeCardService();
                }

                var task = new SupervisorDayListTask(mActivity, _timeCardService, _statusFilterOn, this, filteredEmps);
                task.Execute(GlobalContext.UserName,
                    GlobalContext.Password,
                    GlobalContext.UserType,
                    Date.ToString());
            });
            cancelbtn.Click += (a, b) => Helper.Debounce(() =>
            {
                UITools.SafelyDismissDialog(mActivity, d);
            });

            // The picker is added at index 0 of the switcher.
            viewSwitcher.AddView(datepickerview, 0);

            d.RequestWindowFeature(1);
            d.SetContentView(view);
            d.Show();
        }

        /// <summary>
        /// Only the Search action runs a search, but every editor action hides the keyboard and is
        /// marked as handled.
        /// </summary>
        private void TxtSearch_EditorAction(TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == ImeAction.Search)
            {
                SearchEmployee();
            }

            var inputManager = mActivity.GetSystemService(Activity.InputMethodService) as InputMethodManager;
            inputManager.HideSoftInputFromWindow(txtSearch.WindowToken, HideSoftInputFlags.None);
            e.Handled = true;
        }

        /// <summary>
        /// Counts come from EmployeeListModel, the whole filtered list, whatever the grouping. A
        /// null list throws, so this must not run before the first list is built.
        /// </summary>
        private void UpdatePunchStatusCount()
        {
            var notPunchedCount = EmployeeListModel.Where(x => x.Status.Equals("No Punch")).Count();
            var punchInCount = EmployeeListModel.Where(x => x.Status.Equals("In")).Count();
            var punchOutCount = EmployeeListModel.Where(x => x.Status.Equals("Out")).Count();

            // Each count is followed by a space: three In rows show "3 ".
            btnInStatus.Text = punchInCount.ToString() + " ";
            btnOutStatus.Text = punchOutCount.ToString() + " ";
            btnNoPunchStatus.Text = notPunchedCount.ToString() + " ";
        }

        #endregion DayStatusMethods
    }
}
