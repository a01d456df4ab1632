/*
 * Shows a supervisor's shift schedule for one selected day and lets the user filter, group,
 * publish and add to it. LoadSchedule fetches the day's shifts through ScheduleSyncTask on a pool
 * thread. Shifts with no employee go to the open-shifts list, and the rest are keyed by employee.
 * The results are bound on the UI thread either as one flat group or through
 * SetupDictionaryWithGroupBy, which groups by a cost center, job or task lookup. The employee
 * filter popup stores its picks in _filteredEmployeeScheds, and the grouping and later reloads
 * read them from there. OnAttach must supply the activity before OnCreateView, and SetupLayout
 * must find the views before any other setup step touches them.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.Content.Res;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Text;
using ZalroTro.Mobile.Android.Models;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using Java.Util;
using static Android.Views.ViewGroup;
using static ZalroTro.Mobile.Android.Tools.ZalroTroFonts;
using DataContext = ZalroTro.Mobile.Shared.DataAccess.DataContext;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public partial class SvScheduleFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// Static, so it is shared by every instance of this fragment. It is assigned only when the
        /// employee filter popup is first built and stays null until then.
        /// </summary>
        public static TextView _itemsSelectedTV;
        /// <summary>
        /// Number of checked employees in the filter popup. Each row click in that list recomputes
        /// it from the adapter's selection map.
        /// </summary>
        public static int _selectedCount = 0;
        /// <summary>
        /// Request code for the copy-shift activity. OnActivityResult handles this code and the add
        /// activity's code 0 the same way, since it never branches on requestCode.
        /// </summary>
        private const int _copyRequestCode = 100;
        /// <summary>
        /// Set to the current time in OnCreateView. A first load uses it unless the week gallery
        /// has since moved to another day. Later loads use the week adapter's date instead.
        /// </summary>
        private DateTime SelectedDate { get; set; }
        /// <summary>
        /// Created only by Publish. LoadSchedule's error path also passes it to Failed, so it can
        /// still be null there if nothing was ever published.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        private ImageView _addIV;
        private ImageView _editIV;
        private ImageView _copyShiftIV;
        private Button _allShiftsButton;
        private Button _openShiftsButton;
        private Button _btnToggle;
        private Button _requestsIconButton;
        private Button _requestsBubbleButton;
        /// <summary>
        /// The two tab flags are always set as a pair by the tab buttons, so only one is true.
        /// _openShiftsClicked decides which branch LoadSchedule takes.
        /// </summary>
        private bool _allShiftsClicked = true;
        private bool _openShiftsClicked = false;
        private ListView _employeeListView;
        private ListView _openShiftsLV;
        /// <summary>
        /// Lookup entries that act as group headers for the current grouping. It is null when no
        /// grouping is applied, and OK in the employee popup uses that null to choose the flat
        /// view.
        /// </summary>
        private List<LookupEntity> _entityList;
        /// <summary>
        /// Each of these popups is built on first use and then reused, so checks and picks made
        /// inside them persist between openings.
        /// </summary>
        private PopupWindow _eyePopup;
        private PopupWindow _employeePopup;
        private PopupWindow _popup;
        /// <summary>
        /// Null until OK is pressed in the employee filter popup. From then on, non-null means the
        /// filter is applied. It maps employee ID to that employee's shifts on the loaded day.
        /// </summary>
        private Dictionary<int, List<TimeClockSchedule>> _filteredEmployeeScheds;
        private TextView _hoursTV;
        private TextView _emptyViewTV;
        private TextView _emptyLowerLineTV;
        private List<InternalEmployee> _internalEmployeeList;
        private Activity _mActivity;
        private ImageButton _menuIB;
        private ImageButton _filterByIB;
        private ImageButton _employeeFilterIB;
        private GalleryMonthsAdapter _monthAdapter;
        private Gallery _monthGallery;
        private Gallery _weekGallery;
        private View _mView;
        private int _previousMonthIndex;
        /// <summary>
        /// Whole hours only: 10.25 hours are stored as 10.
        /// </summary>
        private int _totalHours;
        /// <summary>
        /// Assigned shifts for the loaded day, ordered by EmployeeID, with open shifts removed.
        /// </summary>
        private List<TimeClockSchedule> _schedule;
        /// <summary>
        /// Shifts with no employee. The all-shifts load fills it as a by-product, and the
        /// open-shifts load replaces it with its own fetch.
        /// </summary>
        private List<TimeClockSchedule> _openShiftsSchedule;
        private ExpandableListView _scheduleEmployeeELV;
        /// <summary>
        /// Outer key is a lookup entity Id, or 0 for shifts with no value in the grouped field or
        /// for the ungrouped view. Inner key is employee ID, mapped to that employee's shifts in
        /// the group.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<TimeClockSchedule>>> _schedulesDictionaryGroup;
        /// <summary>
        /// Ungrouped view: a single outer entry under key 0 that holds every employee's shifts.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<TimeClockSchedule>>> _scheduleNoGroup;
        /// <summary>
        /// Both fields stay null until the eye popup is first built. Their text is what the sort
        /// and group dialogs leave in them, and LoadSchedule checks _groupByValue for null before
        /// it reads it.
        /// </summary>
        private EditText _sortByValue;
        private EditText _groupByValue;
        private LinearLayout _svDaysDateLayout;
        private LinearLayout _allShiftsLL;
        private LinearLayout _emptyScheduleLL;
        private RelativeLayout _topBarRL;
        private RelativeLayout _publishRL;
        private GalleryWeekAdapter _weekAdapter;
        /// <summary>
        /// Static, like _itemsSelectedTV. The publish button compares its text to "0" to decide
        /// whether there is anything to publish.
        /// </summary>
        public static TextView _publishCountTV;
        /// <summary>
        /// Filled asynchronously by SetupWebSettings and serialized to JSON when the requests
        /// screen is opened.
        /// </summary>
        private ScheduleSettingsObject _settings;

        /// <summary>
        /// Search type for the last fetch. LoadSchedule sets it to RemovePending or OpenShifts
        /// before each call.
        /// </summary>
        private ScheduleSearchFieldType? _fieldType = ScheduleSearchFieldType.RemovePending;
        /// <summary>
        /// Built with a one-second window. The employee search box sends its text changes through
        /// it, so typing does not rebuild the list on every keystroke.
        /// </summary>
        private LeadingAndTrailingThrottle _searchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        /// <summary>
        /// Start and finish entries are switched off, so only what CatchAndLog reports for a step
        /// is recorded.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("SvScheduleFragment")
        {
            LogStart = false,
            LogFinish = false
        };

        /// <summary>
        /// Receives the result of both the add-shift and copy-shift activities. The menu click
        /// comes first: those activities can only be launched while the options row is visible, so
        /// this click hides the row again.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            _menuIB.PerformClick();

            // A cancelled activity, or one that returns no intent, ends here with only the menu
            // row toggled.
            if (resultCode == Result.Ok && data != null)
            {
                try
                {
                    var bundle = data.GetBundleExtra("SelectedEmps");

                    // A missing bundle leaves selectedEmps null, and then no confirmation popup is
                    // shown.
                    var selectedEmps = bundle != null ? IntentHelper.Serializable(bundle) : null;

                    if (selectedEmps != null)
                    {
                        var startTime = data.GetStringExtra("StartTime");
                        var endTime = data.GetStringExtra("EndTime");
                        var scheduleColor = data.GetStringExtra("ScheduleColor");
                        var time = $"{startTime} - {endTime}";
                        var employeeIDs = new List<int>();

                        foreach (var selectedEmp in selectedEmps)
                        {
                            // Each key goes through Convert.ToInt32, so a key that is not numeric
                            // throws and falls into the catch below, and no popup is shown.
                            employeeIDs.Add(Convert.ToInt32(selectedEmp.Key));
                        }

                        // The time text is the two extras joined as "start - end", exactly as the
                        // child activity wrote them.
                        var scheduleConfirmationPopup = new ScheduleConfirmationPopup(_mActivity, employeeIDs, time, scheduleColor);
                        scheduleConfirmationPopup.Show();
                    }
                }
                catch (Exception ex)
                {
                    // The error is only recorded. The user sees no message, and the menu row stays
                    // hidden.
                    DataContext.SaveException(nameof(SvScheduleFragment) + ".OnActivityResult", ex);
                }
            }
        }

        /// <summary>
        /// Every step of OnCreateView and every background callback reaches the activity through
        /// _mActivity, so it must be set here first.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            _mActivity = activity;
        }

        /// <summary>
        /// Each setup stage is wrapped on its own with a step number, so a logged error can be
        /// traced to the stage where it happened. SetupLayout must run before steps 3 to 8, because
        /// they use the views it looks up.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(_mActivity, () =>
            {
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.OnCreate", new
                {
                    SavedInstanceState = savedInstanceState != null ? IntentHelper.Serializable(savedInstanceState) : null,
                    Step = 1
                }, () =>
                {
                    var original = base.OnCreateView(inflater, container, savedInstanceState);

                    // attachToRoot is false because the fragment manager adds the returned view to
                    // the container.
                    _mView = inflater.Inflate(Resource.Layout.SV_Schedule, container, false);

                    // The side menu highlight is moved to SCHEDULE only when the host activity
                    // records another fragment as selected.
                    if (!((SvMainActivity) _mActivity).selectedFragment.Equals("SCHEDULE"))
                    {
                        Helper.ChangeLeftMenuSelection("SCHEDULE",
                            ((SvMainActivity) _mActivity).adapter.listViews);
                    }

                    _internalEmployeeList = DataContext.GetEmployeeList();

                    SelectedDate = DateTime.Now;

                    // The UI part of this load is posted with RunOnUiThread from a pool thread. It
                    // cannot run until this UI-thread method returns, and by then SetupLayout has
                    // filled the views it touches.
                    LoadSchedule(true);
                });

                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.SetupLayout", new { Step = 2 }, SetupLayout);
                // This creates _weekAdapter. Any LoadSchedule call without firstLoad reads it, so
                // those calls depend on this step having run.
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.SetGalleryView", new { Step = 3 }, () => { SetGalleryView(SelectedDate); });
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.SetupActions", new { Step = 4 }, SetupActions);
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.SetupNavigationBar", new { Step = 5 }, SetupNavigationBar);
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.FontSetup", new { Step = 6 }, FontSetup);
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.ButtonBottomBorder", new { Step = 7 }, ButtonBottomBorder);
                // Runs last because it may hide the requests buttons that SetupLayout found, and
                // it starts its own background fetch.
                _logger.CatchAndLog($"{nameof(SvScheduleFragment)}.SetupWebSettings", new
                {
                    SavedInstanceState = savedInstanceState != null ? IntentHelper.Serializable(savedInstanceState) : null,
                    Step = 8
                }, SetupWebSettings);
            });

            return _mView;
        }

        public override void OnResume()
        {
            Helper.ActionWrapper(_mActivity, () =>
            {
                base.OnResume();

                LoadSchedule(true);
            });
        }

        /// <summary>
        /// Works out the day's range on the calling thread, then fetches on a pool thread, and
        /// posts all view updates back to the UI thread. When firstLoad is false, _weekAdapter must
        /// already exist.
        /// </summary>
        public void LoadSchedule(bool firstLoad = false)
        {
            var startDate = firstLoad ? SelectedDate.Date : _weekAdapter.SelectedDate.Date;
            var endDate = firstLoad ? SelectedDate : _weekAdapter.SelectedDate;
            // The range spans the whole day. A selected time of 14:20 gives a start at 00:00:00
            // and an end at 23:59:59 of the same day.
            endDate = endDate.Date.AddHours(23).AddMinutes(59)
                .AddSeconds(59);

            // If the week gallery points at a different day, that day wins even on a first load.
            // This is how OnResume reloads the day on screen rather than the day the fragment
            // opened on.
            if (_weekAdapter != null && SelectedDate.Date != _weekAdapter.SelectedDate.Date)
            {
                startDate = _weekAdapter.SelectedDate.Date;
                endDate = _weekAdapter.SelectedDate;
                endDate = endDate.Date.AddHours(23)
                    .AddMinutes(59)
                    .AddSeconds(59);
            }

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                try
                {
                    // The tab decides which fetch runs. Each branch rewrites only the lists and
                    // views of its own tab.
                    if (!_openShiftsClicked)
                    {
                        _fieldType = ScheduleSearchFieldType.RemovePending;

                        // Only Item1 of the returned tuple is used. A null result leaves _schedule
                        // null.
                        _schedule = (await ScheduleSyncTask.GetSchedule(startDate, endDate, _fieldType)
                            .ConfigureAwait(false))?.Item1;

                        _schedule = _schedule?.OrderBy(x => x.EmployeeID)
                            .ToList();

                        // A shift counts as open when its EmployeeID is null or 0.
                        _openShiftsSchedule = _schedule?.Where(x => x.EmployeeID is null or 0).ToList();

                        // Open shifts are taken out of _schedule, so the counts, hours and
                        // employee groups below cover assigned shifts only. _openShiftsSchedule
                        // keeps them for the open-shifts tab.
                        if (_openShiftsSchedule != null && _openShiftsSchedule.Any())
                        {
                            foreach (var item in _openShiftsSchedule.ToList())
                            {
                                _schedule?.Remove(item);
                            }
                        }

                        // The whole list for an employee is stored when their first shift is met,
                        // and later shifts of the same employee are skipped. Shifts for employees
                        // 3, 3 and 7 give {3: [a, b], 7: [c]}.
                        var schedules = new Dictionary<int, List<TimeClockSchedule>>();

                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var empScheds = _schedule?.Where(x => x.EmployeeID == item.EmployeeID)
                                .ToList();

                            if (schedules.ContainsKey(employeeid))
                                continue;

                            schedules[employeeid] = empScheds;
                        }

                        _scheduleNoGroup = new Dictionary<int, Dictionary<int, List<TimeClockSchedule>>>();
                        // Wrapped under outer key 0 to fit the adapter's group-then-employee
                        // shape, with no grouping applied.
                        _scheduleNoGroup[0] = schedules;

                        _mActivity.RunOnUiThread(() =>
                        {
                            // A shift counts as unpublished when Published is false or null.
                            var publishCount = _schedule?.Where(a => a.Published == false || a.Published == null)
                                .Count();

                            var totalHours = 0.0;

                            foreach (var item in _schedule)
                            {
                                // The full duration of each shift is added, minutes included. For
                                // example, a 7:45 shift and a 2:30 shift give 10.25.
                                totalHours += item.EndTime.Subtract(item.StartTime)
                                    .TotalHours;
                            }

                            // The stored value is truncated, but the label below shows the
                            // unrounded sum.
                            _totalHours = (int)totalHours;

                            _publishCountTV.Text = publishCount.ToString();
                            // The "#.##" format gives 10.25 as "10.25" and 8.0 as "8". A total of
                            // zero formats as an empty string, so the label reads " hrs".
                            _hoursTV.Text = totalHours.ToString("#.##") + " hrs";

                            // The employee filter is rebuilt from the newly loaded shifts, so it
                            // follows the selected day.
                            if (_filteredEmployeeScheds != null && _employeeListView?.Adapter is EmployeeListAdapter empAdapter)
                            {
                                // The selection comes from the adapter currently bound to the
                                // popup's list, so any search or select-all rebuild made there is
                                // respected.
                                var selectedIDs = empAdapter._selected.Where(y => y.Value).Select(y => y.Key).ToList();

                                _filteredEmployeeScheds = new Dictionary<int, List<TimeClockSchedule>>();

                                foreach (var id in selectedIDs)
                                {
                                    var empScheds = _schedule.Where(x => x.EmployeeID == id).ToList();

                                    if (empScheds.Any())
                                    {
                                        _filteredEmployeeScheds[id] = empScheds;
                                    }
                                }
                            }

                            // _groupByValue is null until the eye popup has been opened once, so
                            // before that the flat view is always used.
                            if (_groupByValue != null && !_groupByValue.Text.Equals("None"))
                            {
                                var empFilterApplied = _filteredEmployeeScheds != null ? true : false;

                                SetupDictionaryWithGroupBy(_groupByValue.Text, _sortByValue.Text, empFilterApplied);
                            }
                            else
                            {
                                // The flat view always uses "A-Z", whatever the sort field holds.
                                var scheduleListAdapter = new ExpandableScheduleListAdapter(_mActivity,
                                    _scheduleNoGroup, _schedule.Count, _entityList, this, "A-Z");

                                _scheduleEmployeeELV.SetAdapter(scheduleListAdapter);

                                // Only the first group is expanded. In the flat view that is the
                                // single group, so every employee row shows.
                                if (scheduleListAdapter.GroupCount > 0)
                                {
                                    _scheduleEmployeeELV.ExpandGroup(0);
                                }
                            }

                            // The empty message is based on the unfiltered _schedule, so it does
                            // not react to the employee filter.
                            if (_schedule == null || !_schedule.Any())
                            {
                                _emptyScheduleLL.Visibility = ViewStates.Visible;
                                _emptyViewTV.Text = "No Schedules";
                                _emptyLowerLineTV.Text = "for today.";
                            }
                            else
                            {
                                _emptyScheduleLL.Visibility = ViewStates.Gone;
                            }
                        });
                    }
                    else
                    {
                        // The open-shifts fetch replaces _openShiftsSchedule. _schedule and the
                        // employee groups keep what the last all-shifts load left.
                        _fieldType = ScheduleSearchFieldType.OpenShifts;

                        _openShiftsSchedule = (await ScheduleSyncTask.GetSchedule(startDate, endDate,
                            _fieldType, new List<int>() { 1 })
                            .ConfigureAwait(false))?.Item1;

                        _mActivity.RunOnUiThread(() =>
                        {
                            if (_openShiftsSchedule == null || _openShiftsSchedule.Count == 0)
                            {
                                _openShiftsLV.Visibility = ViewStates.Gone;

                                _emptyScheduleLL.Visibility = ViewStates.Visible;
                                _emptyViewTV.Text = "No Open Shifts";
                                _emptyLowerLineTV.Text = "to display at this time.";
                            }
                            else
                            {
                                _emptyScheduleLL.Visibility = ViewStates.Gone;

                                _openShiftsLV.Visibility = ViewStates.Visible;
                            }

                            // The adapter is bound even when the list is empty or null. Its
                            // callback reloads the day with firstLoad set.
                            _openShiftsLV.Adapter =
                                new OpenShiftsAdapter(_mActivity, _openShiftsSchedule, null, () =>
                                {
                                    LoadSchedule(true);
                                });
                        });
                    }
                }
                catch (Exception e)
                {
                    // Any failure in either branch is recorded, and the user is offered a retry
                    // that repeats the same firstLoad choice.
                    DataContext.SaveException(nameof(SvScheduleFragment) + ".LoadSchedule", e);

                    _mActivity.Failed("Unfortunately there was an error loading the schedule. Would you like to try again?", _progressDialog, () => { LoadSchedule(firstLoad); });
                }
            });
        }

        /// <summary>
        /// Shows the requests buttons only for the new schedule mode. It hides them when loaded
        /// settings turn off covering, trading and taking open shifts all at once. If the settings
        /// come back null, the buttons stay visible and the count is loaded.
        /// </summary>
        private void SetupWebSettings()
        {
            if (GlobalContext.PresentationManager.UseNewSchedule)
            {
                ThreadPool.QueueUserWorkItem(async o =>
                {
                    _settings = await ScheduleSyncTask.GetScheduleSettings().ConfigureAwait(false);

                    _mActivity.RunOnUiThread(() =>
                    {
                        if (_settings != null && !_settings.AllowUserToCoverShifts && !_settings.AllowUserToTradeShifts &&
                            !_settings.AllowUserToTakeOpenShifts)
                        {
                            _requestsIconButton.Visibility = ViewStates.Gone;
                            _requestsBubbleButton.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            LoadBubbleCount();
                        }
                    });
                });
            }
            else
            {
                _requestsIconButton.Visibility = ViewStates.Gone;
                _requestsBubbleButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The bubble shows the sum of the three request counts. 2 cover requests, 1 open shift and
        /// 0 trades show "3".
        /// </summary>
        private void LoadBubbleCount()
        {
            ThreadPool.QueueUserWorkItem(async o =>
            {
                var requestCounts = await ScheduleHelperClassTask.GetScheduleRequestsCountByDivision().ConfigureAwait(false);

                _mActivity.RunOnUiThread(() =>
                {
                    _requestsBubbleButton.Text = (requestCounts.CoverRequests + requestCounts.OpenShifts + requestCounts.TradeRequests).ToString();
                });
            });
        }

        /// <summary>
        /// Group-by choices: each cost center label that is set, in order 1 to 5, then "Job" and
        /// "Task". The strings must match the comparisons in SetupDictionaryWithGroupBy, which
        /// picks the lookup by comparing against these same labels.
        /// </summary>
        private List<string> GetList()
        {
            var list = new List<string>();

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                list.Add(GlobalContext.PresentationManager.CostCenterLable1);
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                list.Add(GlobalContext.PresentationManager.CostCenterLable2);
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                list.Add(GlobalContext.PresentationManager.CostCenterLable3);
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                list.Add(GlobalContext.PresentationManager.CostCenterLable4);
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                list.Add(GlobalContext.PresentationManager.CostCenterLable5);
            }

            list.Add("Job");
            list.Add("Task");

            return list;
        }

        /// <summary>
        /// Styles the active tab with the bottom-stroke drawable, found by name through reflection,
        /// and swaps which list is visible. It also triggers a load when that tab's data has never
        /// been fetched.
        /// </summary>
        private void ButtonBottomBorder()
        {
            var mContextBottomBorder = (int)typeof(Resource.Drawable).GetField("HomeMenuButtonBottomStroke")
                .GetValue(null);

            if (_allShiftsClicked)
            {
                _openShiftsButton.SetBackgroundColor(Color.White);
                _allShiftsLL.SetBackgroundResource(mContextBottomBorder);
                _openShiftsLV.Visibility = ViewStates.Gone;
                _scheduleEmployeeELV.Visibility = ViewStates.Visible;

                // This LoadSchedule runs without firstLoad, so it needs _weekAdapter. The check
                // below still sees the old null value, and the load's own UI callback sets the
                // empty view later.
                if (_schedule == null)
                {
                    LoadSchedule();
                }

                if (_schedule == null || !_schedule.Any())
                {
                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                    _emptyViewTV.Text = "No Schedules";
                    _emptyLowerLineTV.Text = "for today.";
                }
                else
                {
                    _emptyScheduleLL.Visibility = ViewStates.Gone;
                }
            }

            // Checked on its own rather than as an else, but the tab buttons never set both flags
            // at once.
            if (_openShiftsClicked)
            {
                _allShiftsLL.SetBackgroundColor(Color.White);
                _openShiftsButton.SetBackgroundResource(mContextBottomBorder);
                _openShiftsLV.Visibility = ViewStates.Visible;
                _scheduleEmployeeELV.Visibility = ViewStates.Gone;

                // After any all-shifts load, this list already holds the split-out shifts that
                // have no employee. The tab then shows those at once, and a separate open-shifts
                // fetch happens only on a later load while this tab is active.
                if (_openShiftsSchedule == null)
                {
                    LoadSchedule(true);
                }

                if (_openShiftsSchedule == null || !_openShiftsSchedule.Any())
                {
                    _openShiftsLV.Visibility = ViewStates.Gone;

                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                    _emptyViewTV.Text = "No Open Shifts";
                    _emptyLowerLineTV.Text = "to display at this time.";
                }
                else
                {
                    _emptyScheduleLL.Visibility = ViewStates.Gone;

                    // The adapter is rebuilt on every switch, so each visit to the tab shows the
                    // current contents of the list.
                    _openShiftsLV.Adapter =
                        new OpenShiftsAdapter(_mActivity, _openShiftsSchedule, null, () =>
                        {
                            LoadSchedule(true);
                        });
                    _openShiftsLV.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Any filterType other than "EmployeeFilter" opens the eye popup. A new content view is
        /// inflated on every call, but only the first call, which builds the popup, uses it.
        /// </summary>
        private void CreateFilterPopup(string filterType)
        {
            var mTopBarLayout = _mActivity.FindViewById<RelativeLayout>(Resource.Id.sv_TopBar);
            var display = _mActivity.WindowManager.DefaultDisplay;
            var size = new Point();
            display.GetSize(size);
            var screenHeight = size.Y;

            View popupView;

            if (filterType.Equals("EmployeeFilter"))
            {
                popupView = _mActivity.LayoutInflater.Inflate(Resource.Layout.Sv_Create_EmployeeFilter_PopUp, null);

                // The popup is built once. Later calls show the same window, so its checks and
                // search text survive closing it.
                if (_employeePopup == null)
                {
                    EmployeeFilterPopup(mTopBarLayout, screenHeight, popupView);
                    _employeePopup.ShowAsDropDown(_btnToggle);
                }
                else
                {
                    _employeePopup.ShowAsDropDown(_btnToggle);
                }
            }
            else
            {
                popupView = _mActivity.LayoutInflater.Inflate(Resource.Layout.Sv_Schedule_EyeToggle_PopUp, null);

                if (_eyePopup == null)
                {
                    EyeToggleFilterPopup(mTopBarLayout, screenHeight, popupView);
                    _eyePopup.ShowAsDropDown(_btnToggle);
                }
                else
                {
                    _eyePopup.ShowAsDropDown(_btnToggle);
                }
            }
        }

        /// <summary>
        /// Builds the employee filter popup at full width, with its height set to the screen height
        /// minus the top bar. It wires search, search-by, row toggling, select all or none, and OK,
        /// which turns the checked employees into _filteredEmployeeScheds.
        /// </summary>
        private void EmployeeFilterPopup(RelativeLayout topBarLayout, int screenHeight, View popupView)
        {
            _employeePopup = new PopupWindow(popupView, LayoutParams.MatchParent,
                screenHeight - topBarLayout.Height);
            _employeePopup.Focusable = true;
            // Focusable lets the search box take the keyboard. With outside touches off, the popup
            // is closed through its own buttons or the filter icon.
            _employeePopup.OutsideTouchable = false;

            var txtSearch = _employeePopup.ContentView.FindViewById<EditText>(Resource.Id.txtSearch);
            var btnSearch = _employeePopup.ContentView.FindViewById<ImageButton>(Resource.Id.btnSearch);
            var btnSearchBy = _employeePopup.ContentView.FindViewById<Button>(Resource.Id.createPopUpbtnSearchBy);
            var okButton = _employeePopup.ContentView.FindViewById<Button>(Resource.Id.okButton);
            var closeButton = _employeePopup.ContentView.FindViewById<Button>(Resource.Id.cancelButton);
            Button selectNoneAllButton = _employeePopup.ContentView.FindViewById<Button>(Resource.Id.selectAllButton);
            // Kept in fields because LoadSchedule rebuilds the filter from this list's adapter
            // after each reload.
            _employeeListView = _employeePopup.ContentView.FindViewById<ListView>(Resource.Id.employeeListView);
            _itemsSelectedTV = _employeePopup.ContentView.FindViewById<TextView>(Resource.Id.itemsSelectedTextView);

            // The first adapter is built with every row selected, which is why the button starts
            // as "Select None".
            selectNoneAllButton.Text = "Select None";

            var adapter = new EmployeeListAdapter(_mActivity, true, false, txtSearch.Text,
                Helper.RetrieveSettings(_mActivity, Constants.EmployeeListSearchBy), true, true, false, null);

            _employeeListView.Adapter = adapter;

            // Every row starts checked, so the label starts as n of n, for example "12 of 12
            // selected".
            _itemsSelectedTV.Text = adapter.Count.ToString() + " of " + adapter.Count.ToString() + " selected";
            _itemsSelectedTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            selectNoneAllButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            closeButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            okButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnSearchBy.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnSearchBy.Text = "All";

            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            // The last text that was searched. A throttled call whose text has not changed since
            // then, such as the trailing call after a pause, does not rebuild the list.
            var tempSearchBox = "";

            txtSearch.TextChanged += (sender, e) =>
            {
                _searchThrottle.Execute(() => _mActivity.RunOnUiThread(() => {
                    if (!tempSearchBox.Equals(txtSearch.Text))
                    {

                        tempSearchBox = txtSearch.Text;
                        SearchEmployee(txtSearch);
                        adapter = (EmployeeListAdapter)_employeeListView.Adapter;
                    }
                }));
            };

            // Toggles a small popup listing the search-by options. Choosing one saves it as a
            // setting, shows it on the button and reruns the search with it.
            btnSearchBy.Click += (a,b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_popup != null && _popup.IsShowing)
                    {
                        _popup.Dismiss();
                    }
                    else
                    {
                        // The size is fixed at 400 by 500 pixels, and the popup takes focus so the
                        // list can be tapped.
                        _popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.LookupDialogSimple, null), 400, 500, true);
                        _popup.Focusable = true;
                        _popup.OutsideTouchable = true;
                        _popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                        var list = _popup.ContentView.FindViewById<ListView>(Resource.Id.list);

                        list.Adapter = new SearchByListAdapter(_mActivity, Helper.RetrieveSettings(_mActivity, Constants.EmployeeListSearchBy), true);

                        list.ItemsCanFocus = false;
                        list.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var ls = _popup.ContentView.FindViewById<ListView>(Resource.Id.list);

                                var val = ((SearchByListAdapter)ls.Adapter).GetItemAtPosition(e.Position);

                                // The choice is saved before the search runs, because
                                // SearchEmployee reads the search-by value back from the saved
                                // settings.
                                Helper.SaveSetting(_mActivity, Constants.EmployeeListSearchBy, val);

                                btnSearchBy.Text = val;

                                SearchEmployee(txtSearch);
                                adapter = (EmployeeListAdapter)_employeeListView.Adapter;

                                _popup.Dismiss();
                            });
                        };

                        var xOffset = Helper.ConvertDpToPixel(_mActivity, 10);

                        // The x offset is 10 dp converted to pixels. The y offset moves the popup
                        // up by the search button's height plus 15 pixels, so it sits over the
                        // search row instead of below it.
                        _popup.ShowAsDropDown(btnSearchBy, xOffset, -(btnSearch.Height + 15));
                    }
                });
            };

            // Closing applies nothing, but the checks stay in the adapter for the next time the
            // popup opens.
            closeButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _employeePopup.Dismiss();
                });
            };
            
            okButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // adapter is a captured variable that the select-all and search handlers reassign. This
                    // therefore reads the selection of whichever list is currently shown.
                    var selectedUsers = adapter._selected.Where(y => y.Value).ToDictionary(x => x.Key, x => x.Value);

                    // Only employees who have shifts on the loaded day are kept. Picking employees
                    // 3 and 9 when only 3 has shifts gives {3: [...]}.
                    _filteredEmployeeScheds = new Dictionary<int, List<TimeClockSchedule>>();

                    foreach (var item in selectedUsers)
                    {
                        var empScheds = _schedule.Where(x => x.EmployeeID == item.Key).ToList();

                        if (empScheds != null && empScheds.Any())
                        {
                            _filteredEmployeeScheds[item.Key] = empScheds;
                        }
                    }

                    // A null _entityList means no grouping is applied, so the filtered shifts are
                    // shown as one flat group. Otherwise the current grouping is rebuilt with the
                    // filter on.
                    if (_entityList == null)
                    {
                        _schedulesDictionaryGroup = new Dictionary<int, Dictionary<int, List<TimeClockSchedule>>>();
                        _schedulesDictionaryGroup[0] = _filteredEmployeeScheds;

                        var scheduleListAdapter = new ExpandableScheduleListAdapter(_mActivity,
                            _schedulesDictionaryGroup, _filteredEmployeeScheds.Count, _entityList, this, "A-Z");
                        _scheduleEmployeeELV.SetAdapter(scheduleListAdapter);

                        if (scheduleListAdapter.GroupCount > 0)
                        {
                            _scheduleEmployeeELV.ExpandGroup(0);
                        }
                    }
                    else 
                    {
                        SetupDictionaryWithGroupBy(_groupByValue.Text, _sortByValue.Text, true);
                    }

                    _employeePopup.Dismiss();
                });
            };

            // Tapping a row flips its checkbox and highlight by hand, then writes the new state
            // into the adapter's selection map that OK reads.
            _employeeListView.ItemClick += (o, e) =>
            {
                Helper.Debounce(() =>
                {
                    var checkBox = e.View.FindViewById<CheckBox>(Resource.Id.checkBox1);
                    var relativeLayout = e.View.FindViewById<RelativeLayout>(Resource.Id.rlMain);

                    // The tag holds the employee's ID, which is also the key of
                    // adapter._selected.
                    var userLocalID = (int)checkBox.GetTag(Resource.String.employee_list_check_tag);

                    if (!checkBox.Checked)
                    {
                        checkBox.Checked = true;
                        relativeLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.primaryColor));
                    }
                    else
                    {
                        checkBox.Checked = false;
                        relativeLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.Transparent));
                    }

                    adapter._selected[userLocalID] = checkBox.Checked;

                    if (_itemsSelectedTV != null)
                    {
                        // The count comes from the whole selection map, so rows hidden by a search
                        // still count if they are checked.
                        _selectedCount = adapter._selected.Where(y => y.Value).Count();

                        _itemsSelectedTV.Text = _selectedCount.ToString() + " of " +
                                                adapter.Count.ToString() + " selected";
                    }
                });
            };
            
            // Flips the button between the two labels and rebuilds the list with every row either
            // checked or unchecked. The current search text is kept.
            selectNoneAllButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    try
                    {
                        var selectAll = false;

                        if (selectNoneAllButton.Text.Equals("Select None"))
                        {
                            selectNoneAllButton.Text = "Select All";
                            selectAll = false;
                        }
                        else
                        {
                            selectNoneAllButton.Text = "Select None";
                            selectAll = true;
                        }

                        adapter = new EmployeeListAdapter(_mActivity, true, false, txtSearch.Text,
                            Helper.RetrieveSettings(_mActivity, Constants.EmployeeListSearchBy), selectAll, true, false, null);

                        _employeeListView.Adapter = adapter;

                        var employeeSelected = adapter._selected.Where(y => y.Value == selectAll).Count();

                        _itemsSelectedTV.Text = employeeSelected.ToString() + " of " + adapter.Count.ToString() + " selected";
                    }
                    catch (Exception e)
                    {
                        DataContext.SaveException(nameof(SvScheduleFragment) + ".Click", e);
                    }
                });
            };
        }

        /// <summary>
        /// True while a gallery selection change is being handled, and for about 100 ms after it.
        /// </summary>
        private bool _eventLock;

        /// <summary>
        /// Runs the action unless a previous one is still locked. The unlock is posted to the UI
        /// thread after a 100 ms delay, so selection events caused by the action's own SetSelection
        /// calls are dropped instead of starting another load. The finally block schedules the
        /// unlock even when the action throws.
        /// </summary>
        private void EventLocker(Action myAction)
        {
            if (_eventLock)
                return;

            try
            {
                _eventLock = true;

                myAction.Invoke();
            }

            finally
            {
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await Task.Delay(100)
                        .ConfigureAwait(false);

                    _mActivity.RunOnUiThread(() => { _eventLock = false; });
                });
            }
        }

        /// <summary>
        /// Builds the sort and group popup once, at full width and screen height minus the top bar.
        /// Its OK applies the chosen grouping and sort through SetupDictionaryWithGroupBy.
        /// </summary>
        private void EyeToggleFilterPopup(RelativeLayout topBarLayout, int screenHeight, View popupView)
        {
            _eyePopup = new PopupWindow(popupView, LayoutParams.MatchParent,
                screenHeight - topBarLayout.Height);
            _eyePopup.Focusable = true;
            _eyePopup.OutsideTouchable = false;

            var sortByTextView = _eyePopup.ContentView.FindViewById<TextView>(Resource.Id.sortByTextView);
            var groupByTextView = _eyePopup.ContentView.FindViewById<TextView>(Resource.Id.groupByTextview);
            _sortByValue = _eyePopup.ContentView.FindViewById<EditText>(Resource.Id.sortByValue);
            _groupByValue = _eyePopup.ContentView.FindViewById<EditText>(Resource.Id.groupByValue);
            var okButton = _eyePopup.ContentView.FindViewById<Button>(Resource.Id.okButton);
            var cancelButton = _eyePopup.ContentView.FindViewById<Button>(Resource.Id.cancelButton);
            sortByTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            groupByTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _sortByValue.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _groupByValue.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            okButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            cancelButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            // One drawable instance, shrunk 40 by 25 pixels from its own size, is placed at the
            // right end of both fields.
            var dropDownDrawable = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.divider, null);
            dropDownDrawable.SetBounds(0, 0, dropDownDrawable.IntrinsicWidth - 40, dropDownDrawable.IntrinsicHeight - 25);
            _sortByValue.SetCompoundDrawables(null, null, dropDownDrawable, null);
            _groupByValue.SetCompoundDrawables(null, null, dropDownDrawable, null);

            // Applies whatever the two fields hold when OK is pressed. The employee filter is
            // included if OK in the employee popup was ever used.
            okButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var empFilterApplied = _filteredEmployeeScheds != null ? true : false;

                    SetupDictionaryWithGroupBy(_groupByValue.Text, _sortByValue.Text, empFilterApplied);

                    _eyePopup.Dismiss();
                });
            };

            cancelButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _eyePopup.Dismiss();
                });
            };

            // Offers "None" followed by GetList. The dialog is handed _groupByValue, and OK later
            // reads its text from there.
            _groupByValue.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var groupByAL = new List<string>();
                    groupByAL.Add("None");
                    groupByAL.AddRange(GetList());

                    CustomDialog dialog = null;

                    // dialog is declared first and assigned here so the close callback can refer
                    // to it.
                    dialog = new CustomDialog(_mActivity, () =>
                    {
                        dialog.Close();
                    }, groupByAL.ToArray(), _groupByValue, null, null, null, "Group By", null, true);

                    dialog.Show();
                });
            };

            // Only "A-Z" and "Z-A" are offered, and these are the only strings SortEntityList
            // reorders for.
            _sortByValue.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var sortByAL = new List<string>();
                    sortByAL.Add("A-Z");
                    sortByAL.Add("Z-A");

                    CustomDialog dialog = null;

                    dialog = new CustomDialog(_mActivity, () =>
                    {
                        dialog.Close();
                    }, sortByAL.ToArray(), _sortByValue, null, null, null, "Sort By", null, true);

                    dialog.Show();
                });
            };
        }

        private void FontSetup()
        {
            var sheduleTV = _mView.FindViewById<TextView>(Resource.Id.svScheduleTextView);
            sheduleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _allShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _openShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _publishCountTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            _emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyLowerLineTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _requestsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Marks each loaded assigned shift as published in memory, then saves them one at a time
        /// on a pool thread and stops at the first failed save. Success reloads the week gallery's
        /// day. Failure offers a retry that repeats the whole run, including saves that had already
        /// worked.
        /// </summary>
        private void Publish()
        {
            _progressDialog = new CustomProgressDialog(_mActivity, "Publishing schedules in progress...");
            _progressDialog.Show();

            var updatedScheds = new List<TimeClockSchedule>();

            // Only _schedule is published. The open shifts split off during the load are not
            // included.
            foreach (var item in _schedule)
            {
                item.Published = true;

                updatedScheds.Add(item);
            }

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                var fail = false;

                foreach (var item in updatedScheds)
                {
                    await ScheduleSyncTask.SaveSchedule(item, null,
                        () =>
                        {
                            // The failure callback sets the flag, and the loop checks it after
                            // each save.
                            fail = true;
                        }).ConfigureAwait(false);

                    if (fail)
                        break;
                }

                if (!fail)
                {
                    _mActivity.Success("Schedule published successfully!", _progressDialog, () => { LoadSchedule(); });
                }
                else
                {
                    _mActivity.Failed("Unfortunately the schedule was not successfully published. Would you like to try again?", _progressDialog, Publish);
                }
            });
        }

        /// <summary>
        /// Each search rebuilds the adapter with all rows unselected. Earlier checks are dropped
        /// from the shown list, and the popup's handlers then use the new adapter.
        /// </summary>
        private void SearchEmployee(EditText txtSearch)
        {
            _employeeListView.Adapter = new EmployeeListAdapter(_mActivity, true, false, txtSearch.Text,
                Helper.RetrieveSettings(_mActivity, Constants.EmployeeListSearchBy), false, false, false, null);
        }

        /// <summary>
        /// Builds the month and week galleries around the given date. It removes each handler
        /// before adding it, so calling it again does not attach the handler twice. The parameter
        /// hides the SelectedDate property inside this method.
        /// </summary>
        private void SetGalleryView(DateTime SelectedDate)
        {
            _monthGallery.SetSpacing(100);
            _monthAdapter = new GalleryMonthsAdapter(_mActivity, SelectedDate);
            _monthGallery.Adapter = _monthAdapter;
            _monthGallery.SetSelection(12);
            _previousMonthIndex = _monthGallery.SelectedItemPosition;
            _monthGallery.ItemSelected -= MonthGallery_ItemSelected;
            _monthGallery.ItemSelected += MonthGallery_ItemSelected;

            _weekGallery.SetSpacing(100);
            // A day tapped in the week adapter reloads the schedule through this callback.
            _weekAdapter = new GalleryWeekAdapter(_mActivity, null, SelectedDate, _weekGallery, () =>
            {
                LoadSchedule();
            });

            _weekGallery.Adapter = _weekAdapter;
            _weekGallery.SetSelection(52);
            _weekGallery.ItemSelected -= WeekGallery_ItemSelected;
            _weekGallery.ItemSelected += WeekGallery_ItemSelected;
        }

        /// <summary>
        /// A month picked in the month gallery moves the week gallery to the week of its first day
        /// and loads it.
        /// </summary>
        private void MonthGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == _previousMonthIndex)
                return;
            _previousMonthIndex = e.Position;
            EventLocker(() =>
            {
                // The month is originalDate plus the gallery position in months. Position 3 gives
                // the first day of the third month after originalDate.
                var month = _monthAdapter.originalDate.AddMonths(e.Position);
                var firstDay = new DateTime(month.Year, month.Month, 1);
                _weekAdapter.SelectedDate = firstDay;
                // The week position is the number of whole weeks from originalWeek to the first
                // day. A first day 17 days after originalWeek gives floor(2.43) = 2.
                _weekGallery.SetSelection((int)Math.Floor((firstDay - _weekAdapter.originalWeek).TotalDays / 7));
                LoadSchedule();
            });
        }

        /// <summary>
        /// A week picked in the week gallery keeps the selected weekday and loads that week.
        /// </summary>
        private void WeekGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Week position p starts 7 × p days after originalWeek, so position 52 starts 364 days
            // later.
            var weekStart = _weekAdapter.originalWeek.AddDays(7 * e.Position);
            // Nothing changes when the selected day already falls in the chosen week. The week
            // change set off by a month pick ends here too.
            if (_weekAdapter.SelectedDate.Date >= weekStart.Date && _weekAdapter.SelectedDate.Date < weekStart.Date.AddDays(7))
                return;
            EventLocker(() =>
            {
                _weekAdapter.ShowTime = weekStart;
                // Keeps the weekday. A Wednesday (3) with a Sunday week start (0) gives (3 − 0 +
                // 7) % 7 = 3 days in. A Sunday (0) with a Monday start (1) gives 6, which is the
                // Sunday that ends that week.
                _weekAdapter.SelectedDate = weekStart.AddDays(((int)_weekAdapter.SelectedDate.DayOfWeek - (int)weekStart.DayOfWeek + 7) % 7);
                LoadSchedule();
            });
        }

        private void SetupActions()
        {
            // Shows or hides the publish, add and copy controls together and swaps the menu icon
            // to match. _editIV is not changed here.
            _menuIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_publishRL.Visibility == ViewStates.Visible)
                    {
                        _menuIB.SetImageResource(Resource.Drawable.ic_three_dots_select);
                        _publishRL.Visibility = ViewStates.Gone;
                        _addIV.Visibility = ViewStates.Gone;
                        _copyShiftIV.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _menuIB.SetImageResource(Resource.Drawable.ic_shift_options_select);
                        _publishRL.Visibility = ViewStates.Visible;
                        _addIV.Visibility = ViewStates.Visible;
                        _copyShiftIV.Visibility = ViewStates.Visible;
                    }
                });
            };

            _addIV.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(_mActivity, typeof(SvScheduleEmployeeSelectionActivity));

                    // The date is passed as the default ToString text of the selected day, at
                    // midnight.
                    intent.PutExtra("SelectedDate", _weekAdapter.SelectedDate.Date.ToString());

                    StartActivityForResult(intent, 0);
                });
            };

            _publishRL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    CustomMessageBox messageBox = null;

                    // The decision uses the count shown from the last load, not a fresh count.
                    if (_publishCountTV.Text == "0")
                    {
                        messageBox = new CustomMessageBox(_mActivity, "Schedule Publish", "There are no schedules to publish.", CustomMessageBox.MessageType.Information, false, true, false, null, "Ok", false, null, () =>
                        {
                            messageBox.Close();
                        });
                    }
                    else
                    {
                        // The first callback is Cancel and the second is Publish. Only the second
                        // starts publishing.
                        messageBox = new CustomMessageBox(_mActivity, "Publish changes?", "Do you want to publish these " + _publishCountTV.Text + " changes?", CustomMessageBox.MessageType.Information, true, true, false, "Cancel", "Publish", false, () =>
                        {
                            messageBox.Close();
                        }, () =>
                        {
                            messageBox.Close();

                            Publish();
                        });
                    }

                    messageBox.Show();
                });
            };

            _copyShiftIV.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(_mActivity, typeof(SvCopyScheduleActivity));
                    intent.PutExtra("SelectedDate", _weekAdapter.SelectedDate.Date.ToString());
                    // The copy result comes back through OnActivityResult, which treats it like
                    // the add result.
                    this.StartActivityForResult(intent, _copyRequestCode);
                });
            };

            _filterByIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_eyePopup != null && _eyePopup.IsShowing)
                    {
                        _eyePopup.Dismiss();
                    }
                    else
                    {
                        CreateFilterPopup("");
                    }
                });
            };

            _employeeFilterIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_employeePopup != null && _employeePopup.IsShowing)
                    {
                        _employeePopup.Dismiss();
                    }
                    else
                    {
                        CreateFilterPopup("EmployeeFilter");
                    }
                });
            };

            _allShiftsButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _allShiftsClicked = true;
                    _openShiftsClicked = false;
                    ButtonBottomBorder();
                });
            };

            _openShiftsButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _allShiftsClicked = false;
                    _openShiftsClicked = true;
                    ButtonBottomBorder();
                });
            };

            // Group clicks are handled here so the arrow icon matches the state. The arrow's view
            // comes from the adapter's static groupViews, indexed by group position.
            _scheduleEmployeeELV.GroupClick += (clickedView, e) =>
            {
                var groupItemView = ExpandableScheduleListAdapter.groupViews[e.GroupPosition];
                var arrowImage = groupItemView.FindViewById<ImageView>(Resource.Id.clockings_employeeArrowImage);
                var scheduleListView = (ExpandableListView)clickedView;

                if (scheduleListView.IsGroupExpanded(e.GroupPosition))
                {
                    arrowImage.SetImageResource(Resource.Drawable.ic_arrow_right);
                    scheduleListView.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    arrowImage.SetImageResource(Resource.Drawable.ic_arrow_down);
                    scheduleListView.ExpandGroup(e.GroupPosition);
                }
            };

            // Every row is redrawn whenever the scroll state changes.
            _scheduleEmployeeELV.ScrollStateChanged += (a, b) =>
            {
                _scheduleEmployeeELV.InvalidateViews();
            };

            // _settings is filled asynchronously by SetupWebSettings, and its JSON is what the
            // requests screen receives.
            _requestsIconButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();

                    intent.PutExtra("WebSettings", _settings.ToJson());

                    intent.SetClass(_mActivity, typeof(SvScheduledRequestsActivity));
                    StartActivity(intent);
                });
            };
        }

        /// <summary>
        /// Rebuilds _schedulesDictionaryGroup for the chosen field and rebinds the list. Groups are
        /// keyed by active lookup entity Id, and inside each group by employee. With the filter
        /// off, key 0 holds each employee's shifts that have no value in that field. With the
        /// filter on, only the filtered employees' matching shifts are used, and no key-0 group is
        /// made.
        /// </summary>
        private void SetupDictionaryWithGroupBy(string groupBy, string sortBy, bool empFilterApplied = false)
        {
            _schedulesDictionaryGroup = new Dictionary<int, Dictionary<int, List<TimeClockSchedule>>>();
            _entityList = new List<LookupEntity>();
            ExpandableScheduleListAdapter scheduleListAdapter;

            // Both "None" and an empty value reuse _scheduleNoGroup as it stands, whatever
            // empFilterApplied is.
            if (groupBy.Equals("None") || string.IsNullOrEmpty(groupBy))
            {
                _schedulesDictionaryGroup = _scheduleNoGroup;
                _entityList = null;
            }
            else if (groupBy.Equals(GlobalContext.PresentationManager.CostCenterLable1))
            {
                // Only active entries are used. _entityList must be assigned before
                // SortEntityList, which sorts that field in place rather than taking a list
                // argument.
                _entityList = GlobalContext.PresentationManager.CostCenter1Lookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    // With the filter on, each filtered employee keeps only their shifts for this
                    // entity.
                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.CostCenter1ID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                // A group is added only once some employee matches, so entities
                                // with no shifts that day get no header. Writing the same list
                                // again for later employees just replaces the entry with itself.
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        // Every shift is visited, and an employee's shifts are looked up again for
                        // each of them. The ContainsKey checks skip employees already handled for
                        // this entity.
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x => x.EmployeeID == employeeid && x.CostCenter1ID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.CostCenter1ID == null).ToList();

                            // nonList is new for each entity, and key 0 is overwritten with the
                            // same content each time, so the last entity's copy is the one kept.
                            // For employee 5 with shift A at cost center 2 and shift B with none,
                            // entity 2 gives group 0 {5: [B]} and group 2 {5: [A]}.
                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals(GlobalContext.PresentationManager.CostCenterLable2))
            {
                // Same steps as the first cost center branch, matching on CostCenter2ID.
                _entityList = GlobalContext.PresentationManager.CostCenter2Lookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.CostCenter2ID == element.Id).ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x =>
                                    x.EmployeeID == employeeid && x.CostCenter2ID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.CostCenter2ID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;

                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals(GlobalContext.PresentationManager.CostCenterLable3))
            {
                // Same steps as the first cost center branch, matching on CostCenter3ID.
                _entityList = GlobalContext.PresentationManager.CostCenter3Lookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.CostCenter3ID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x =>
                                    x.EmployeeID == employeeid && x.CostCenter3ID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.CostCenter3ID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;

                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals(GlobalContext.PresentationManager.CostCenterLable4))
            {
                // Same steps as the first cost center branch, matching on CostCenter4ID.
                _entityList = GlobalContext.PresentationManager.CostCenter4Lookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.CostCenter4ID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x =>
                                    x.EmployeeID == employeeid && x.CostCenter4ID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.CostCenter4ID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals(GlobalContext.PresentationManager.CostCenterLable5))
            {
                // Same steps as the first cost center branch, matching on CostCenter5ID.
                _entityList = GlobalContext.PresentationManager.CostCenter5Lookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.CostCenter5ID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x =>
                                    x.EmployeeID == employeeid && x.CostCenter5ID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.CostCenter5ID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals("Job"))
            {
                // Same steps as the cost center branches, using the job lookup and JobID.
                _entityList = GlobalContext.PresentationManager.JobLookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.JobID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x => x.EmployeeID == employeeid && x.JobID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.JobID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }
            else if (groupBy.Equals("Task"))
            {
                // Same steps as the cost center branches, using the task lookup and TaskID.
                _entityList = GlobalContext.PresentationManager.TaskLookup
                    .Where(x => x.InActive == false)
                    .ToList();
                _entityList = SortEntityList(sortBy);

                foreach (var element in _entityList)
                {
                    var list = new Dictionary<int, List<TimeClockSchedule>>();
                    var nonList = new Dictionary<int, List<TimeClockSchedule>>();

                    if (empFilterApplied)
                    {
                        foreach (var item in _filteredEmployeeScheds)
                        {
                            var schedName = item.Value.Where(x => x.TaskID == element.Id)
                                .ToList();

                            if (list.ContainsKey(item.Key))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[item.Key] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in _schedule)
                        {
                            var employeeid = Convert.ToInt32(item.EmployeeID);
                            var schedName = _schedule.Where(x => x.EmployeeID == employeeid && x.TaskID == element.Id)
                                .ToList();

                            var nonListsched = _schedule.Where(x => x.EmployeeID == employeeid &&
                                                                    x.TaskID == null).ToList();

                            if (nonList.ContainsKey(employeeid))
                                continue;

                            if (nonListsched != null && nonListsched.Any())
                            {
                                nonList[employeeid] = nonListsched;
                                _schedulesDictionaryGroup[0] = nonList;
                            }

                            if (list.ContainsKey(employeeid))
                                continue;

                            if (schedName != null && schedName.Any())
                            {
                                list[employeeid] = schedName;
                                _schedulesDictionaryGroup[element.Id] = list;
                            }
                        }
                    }
                }
            }

            // The adapter receives the full _schedule count, even when the employee filter narrows
            // the groups, along with the entity list for the headers and the sort choice.
            scheduleListAdapter = new ExpandableScheduleListAdapter(_mActivity,
                _schedulesDictionaryGroup, _schedule.Count, _entityList, this, sortBy);

            _scheduleEmployeeELV.SetAdapter(scheduleListAdapter);

            // Only the first group opens. With a grouping applied, that is the first key added to
            // the dictionary.
            if (scheduleListAdapter.GroupCount > 0)
            {
                _scheduleEmployeeELV.ExpandGroup(0);
            }
        }

        /// <summary>
        /// Looks up every view this fragment uses in the inflated layout. Until this runs, these
        /// fields are null, and the other setup steps and LoadSchedule's UI callbacks depend on
        /// them.
        /// </summary>
        private void SetupLayout()
        {
            _btnToggle = _mView.FindViewById<Button>(Resource.Id.sv_btnToggle);
            _svDaysDateLayout = _mView.FindViewById<LinearLayout>(Resource.Id.sv_DaysDateLayout);
            _monthGallery = _mView.FindViewById<Gallery>(Resource.Id.monthGallery);
            _weekGallery = _mView.FindViewById<Gallery>(Resource.Id.weekGallery);
            _allShiftsButton = _mView.FindViewById<Button>(Resource.Id.allShiftsButton);
            _openShiftsButton = _mView.FindViewById<Button>(Resource.Id.openShiftsButton);
            _addIV = _mView.FindViewById<ImageView>(Resource.Id.addImageView);
            _editIV = _mView.FindViewById<ImageView>(Resource.Id.editImageView);
            _copyShiftIV = _mView.FindViewById<ImageView>(Resource.Id.copyShiftImageView);
            _menuIB = _mView.FindViewById<ImageButton>(Resource.Id.menuButton);
            _filterByIB = _mView.FindViewById<ImageButton>(Resource.Id.filterByButton);
            _employeeFilterIB = _mView.FindViewById<ImageButton>(Resource.Id.employeeFilterButton);
            _hoursTV = _mView.FindViewById<TextView>(Resource.Id.hoursTextView);
            _allShiftsLL = _mView.FindViewById<LinearLayout>(Resource.Id.allShiftsLinearLayout);
            _topBarRL = _mView.FindViewById<RelativeLayout>(Resource.Id.sv_TopBar);
            _scheduleEmployeeELV = _mView.FindViewById<ExpandableListView>(Resource.Id.employeesScheduledELV);
            _openShiftsLV = _mView.FindViewById<ListView>(Resource.Id.openShiftsLV);
            _publishRL = _mView.FindViewById<RelativeLayout>(Resource.Id.publishRelativeLayout);
            _publishCountTV = _mView.FindViewById<TextView>(Resource.Id.publishCountTextView);
            _requestsIconButton = _mView.FindViewById<Button>(Resource.Id.requestsIconButton);
            _requestsBubbleButton = _mView.FindViewById<Button>(Resource.Id.requestsBubbleButton);
            _emptyViewTV = _mView.FindViewById<TextView>(Resource.Id.emptyViewTV);
            _emptyLowerLineTV = _mView.FindViewById<TextView>(Resource.Id.emptyLowerLineTV);
            _emptyScheduleLL = _mView.FindViewById<LinearLayout>(Resource.Id.emptyScheduleLL);
        }

        private void SetupNavigationBar()
        {
            // The side menu opens through the host activity, so this fragment needs SvMainActivity
            // as its host.
            _btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((SvMainActivity) _mActivity).OpenSideMenu();
                });
            };
        }

        /// <summary>
        /// Reorders _entityList by Code, ascending for "A-Z" and descending for "Z-A". Any other
        /// value leaves the order unchanged. It both updates the field and returns it.
        /// </summary>
        private List<LookupEntity> SortEntityList(string sortBy)
        {
            if (sortBy.Equals("A-Z"))
            {
                _entityList = _entityList.OrderBy(x => x.Code)
                    .ToList();
            }
            else if (sortBy.Equals("Z-A"))
            {
                _entityList = _entityList.OrderByDescending(x => x.Code)
                    .ToList();
            }
            return _entityList;
        }
    }
}
