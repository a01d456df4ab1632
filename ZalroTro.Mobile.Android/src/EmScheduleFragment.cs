/*
 * Shows one employee's shifts for a chosen day, with galleries for moving by month and week, a tab
 * for open shifts, and a way to start a punch from a shift. OnCreateView fetches the server time,
 * finds the views and starts SearchSchedule. SearchSchedule sends the request to LoadSchedules or
 * LoadOpenShifts, which fetch on pool threads and post their results back through RunOnUiThread.
 * For My Shifts, that posted work rebuilds the galleries and calls ShowSchedule. The static
 * SelectedDate and two cached lists are shared across these paths, and date handlers set the
 * schedule cache to null to force a refetch. A punch started from a row comes back through
 * OnActivityResult, which records the new punch status and starts or stops job location tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using Exception = System.Exception;
using ScheduleFull = ZalroTro.Presentation.Mobile.ScheduleFull;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public partial class EmScheduleFragment : Fragment, IAddressListener
    {
        /// <summary>
        /// OnCreateView wraps each of its setup steps in this logger, under a name and a step
        /// number. Start and finish entries are switched off.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger(nameof(EmScheduleFragment)) { LogStart = false, LogFinish = false };
        ScheduleType _curScheduleType;
        CustomProgressDialog _progressDialog;
        DateTime _startTime;
        /// <summary>
        /// Device time taken when the view is created. The first search and the Today button both
        /// use it as the start of their range.
        /// </summary>
        DateTime _showTime;
        DateTime _endTime;
        /// <summary>
        /// Server time, fetched once in OnCreateView. ShowSchedule compares its date with the
        /// selected day, and each punch request carries it as text.
        /// </summary>
        DateTime _currentDateTime;
        WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService = null;
        Activity _mActivity;

        /// <summary>
        /// Static, so every instance of this fragment shares it. The month, week, calendar and
        /// Today handlers all write it before they search.
        /// </summary>
        public static DateTime SelectedDate { get; set; }
        /// <summary>
        /// Request code for the punch screen. It is passed to StartActivityForResult and checked
        /// again in OnActivityResult.
        /// </summary>
        private int SchedulePunch => 100;
        private View _mView;

        /// <summary>
        /// Cached schedule for the current range. LoadSchedules refetches only when it is null or
        /// empty, so every handler that changes the date sets it to null first.
        /// </summary>
        private List<TimeClockSchedule> _timeClockSchedules;
        /// <summary>
        /// Cached open shifts for the selected day. It is reused unless it is empty or
        /// _forceOpenShiftLoad is set.
        /// </summary>
        private List<TimeClockSchedule> _openShiftsSchedule;
        private RelativeLayout _publishRL;
        private ImageView _calendarIV;
        private ImageView _availabilityIV;
        private ImageView _requestsIV;

        private Button _btnToggle,
            _btnToday,
            _myShiftsButton,
            _openShiftsButton,
            _requestsBubbleButton;

        private ImageButton _menuIB;
        private TextView _tvSelectedDay,
            _todayTV,
            _emptyViewTV,
            _emptyLowerLineTV,
            _txtScheduleHeaderDayText;

        private Gallery _monthGallery, _weekGallery;
        private LinearLayout _allShiftsLL, _emptyScheduleLL;
        /// <summary>
        /// Month gallery position last acted on. A selection event at the same position is ignored.
        /// </summary>
        private int _previousMonthIndex;
        private GalleryMonthsAdapter _monthAdapter;
        private GalleryWeekAdapter _weekAdapter;
        
        private ScheduleType CurScheduleType
        {
            get { return _curScheduleType; }
            set { _curScheduleType = value; }
        }
        private DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        private DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        #region protected methods

        /// <summary>
        /// True while EventLocker runs an action and for about 100 ms after it. Gallery events that
        /// arrive in that window are dropped.
        /// </summary>
        private bool _eventLock;
        private ListView _openShiftsLV;
        private bool _myShiftsClicked;
        private bool _openShiftsClicked;
        /// <summary>
        /// True only while OpenShiftsButton_Click builds its range. While it is set, the day comes
        /// from SelectedDate instead of the week adapter's date.
        /// </summary>
        private bool _firstLoad;
        /// <summary>
        /// Makes the next LoadOpenShifts refetch even when a cached list exists. LoadOpenShifts
        /// clears it on the UI thread when it finishes.
        /// </summary>
        private bool _forceOpenShiftLoad;
        private WebService.ZalroTroMobileService.ClockService _loginService;
        private RecyclerView _scheduleRecyclerView;
        /// <summary>
        /// Text of the form "lat, lon", passed to each new open shifts adapter. It is null when no
        /// location was known.
        /// </summary>
        private string _coords;
        private ScheduleFull _scheduleFull;
        private NestedScrollView _nestedScrollView;
        /// <summary>
        /// Filled on a pool thread by SetupWebSettings. It stays null until then, or when the fetch
        /// returns nothing; the menu handler treats null like all features disallowed.
        /// </summary>
        private ScheduleSettingsObject _settings;

        /// <summary>
        /// When an activity or fragment is attached to its parent.
        /// </summary>
        /// <param name="activity"></param>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Kept so that pool-thread callbacks can post back through RunOnUiThread and build
            // dialogs and intents.
            _mActivity = activity;
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Handles the return from the punch screen. Only results with request code
            // SchedulePunch and Result.Ok go past the early return.
            Helper.ActionWrapper(_mActivity, () =>
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Closes the dialog that CreatePunchDetailIntentWithLabel opened before it started
                // the punch screen. This runs for every result, including a cancelled one.
                _progressDialog.Dismiss();
                if (resultCode != Result.Ok)
                    return;
                if (requestCode == SchedulePunch)
                {
                    var message = data.GetStringExtra("Confirmation");
                    var punchType = data.GetStringExtra("PunchType");
                    var job = data.GetStringExtra("job");
                    var coordinates = data.GetStringExtra("coordinates");
                    var type = CustomMessageBox.MessageType.Error;
                    var title = "Error";
                    // Only a message that starts with this prefix counts as success. Any other
                    // message is shown under the Error title.
                    if (message.StartsWith("Successful punch"))
                    {
                        type = CustomMessageBox.MessageType.Success;
                        title = "Successful punch";
                        ThreadPool.QueueUserWorkItem(async _ =>
                        {
                            // Reads the stored status from before this punch. A regular punch then
                            // flips it: Out becomes In and any other value becomes Out. A
                            // "Transfer Punch" keeps the status as read. Example: stored Out with
                            // a non-transfer punch type gives In.
                            var punchStatus = await PunchStatusTask.IsCurrentlyPunchedIn(false);
                            
                            if (punchType != "Transfer Punch")
                                punchStatus = punchStatus == PunchStatusEnum.Out ? PunchStatusEnum.In : PunchStatusEnum.Out;

                            var newRecord = new PunchStatusRecord()
                            {
                                TimeEntered = System.DateTime.UtcNow,
                                PunchStatusEnum = (int)punchStatus,
                                Source = nameof(OnActivityResult)
                            };
                            
                            // Saves the derived status locally, with a UTC timestamp and this
                            // method's name as its source.
                            DataContext.InsertPunchStatusRecord(newRecord);

                            // Job location tracking is checked only on a punch in with tracking
                            // enabled and GPS required. Every other case stops the tracking
                            // service if needed and forces background singleton mode.
                            if (punchStatus == PunchStatusEnum.In
                                && GlobalContext.PresentationManager.EnableLocationTracking && !GlobalContext.PresentationManager.DoNotRequireGPSOnMobile)
                            {
                                await LocationTools.CheckIfNeedsToTrackJobLocationAsync(_mActivity.Application, job, coordinates);
                            }
                            else
                            {
                                //In case user uses geofence - then punch out and go to another job with no location -> we should stop the background service
                                JobLocationTrackingService.StopServiceIfNeeded();
                                //Set App AppStatusForegrounds back to use GPS Periodically in the background
                                SingletonSelector.ForceSetSingletonMode(Activity, SingletonMode.Background);
                            }
                        });
                    }
                    // Declared before it is built so that the Ok callback can close this same box.
                    CustomMessageBox messagebox = null;
                    messagebox = new CustomMessageBox(_mActivity, title, message, type, false, true, false,
                        "", "Ok", false, null, () => { messagebox.Close(); });
                    messagebox.Show();
                }
            });
        }

        /// <summary>
        /// Create all the layout of the fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The steps run in a fixed order, each under its own step number in the log. Step 1
            // must come first because it inflates _mView, and SetupLayout must come next because
            // every later step uses the views it finds.
            Helper.ActionWrapper(_mActivity, () =>
            {
                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(OnCreateView)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, () =>
                    {
                        base.OnCreateView(inflater, container, savedInstanceState);

                        // Inflated without attaching to the container; the method returns it so
                        // the fragment can supply it as its view.
                        _mView = inflater.Inflate(Resource.Layout.EmSchedule, container, false);

                        _loginService = new WebService.ZalroTroMobileService.ClockService();
                        // Synchronous service call that returns the server's current time. It sets
                        // _currentDateTime before any search runs.
                        _currentDateTime = _loginService.GetTime(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                        // Both values start from device time, so the first week shown is built
                        // around the device's today, not the server's.
                        SelectedDate = _showTime = System.DateTime.Now;
                        // Marks SCHEDULE in the side menu when the activity's current selection is
                        // something else.
                        if (!((EmMainActivity)_mActivity).selectedFragment.Equals("SCHEDULE"))
                        {
                            Helper.ChangeLeftMenuSelection("SCHEDULE", ((EmMainActivity)_mActivity).adapter.listViews);
                        }
                    });

                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SetupLayout)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, SetupLayout);

                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SetupNavigationBar)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, SetupNavigationBar);

                // First search: the device's today through six days later. Its fetch runs on a
                // pool thread, so the later steps continue before any data arrives.
                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SearchSchedule)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, () =>
                    {
                        SearchSchedule(_showTime, _showTime.AddDays(6));
                    });

                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SetupActions)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 5 }, SetupActions);

                // Settings also load on a pool thread. They may still be null when the first
                // schedule list adapter is built.
                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SetupWebSettings)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 6 }, SetupWebSettings);

                _logger.CatchAndLog($"{nameof(EmScheduleFragment)}.{nameof(SetupFonts)}",
                    new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 7 }, SetupFonts);
            });

            return _mView;
        }

        private void SetupWebSettings()
        {
            // With the new schedule, the open shifts button follows the AllowUserToTakeOpenShifts
            // setting once the settings arrive.
            if (GlobalContext.PresentationManager.UseNewSchedule)
            {
                ThreadPool.QueueUserWorkItem(async o =>
                {
                    _settings = await ScheduleSyncTask.GetScheduleSettings();

                    _mActivity.RunOnUiThread(() =>
                    {
                        if (_settings != null)
                        {
                            // Without settings, the button keeps the visibility it already had.
                            _openShiftsButton.Visibility = _settings.AllowUserToTakeOpenShifts ? ViewStates.Visible : ViewStates.Gone;
                        }
                    });
                });
            }
            else
            {
                // Without UseNewSchedule, the menu button and the open shifts button are removed
                // from the layout.
                _menuIB.Visibility = ViewStates.Gone;
                _openShiftsButton.Visibility = ViewStates.Gone;
            }
        }
        #endregion

        #region public methods

        private void SearchSchedule(DateTime startDate, DateTime endDate)
        {
            // Each search shows a new dialog. The load paths dismiss it on the UI thread when they
            // finish, or when the schedule fetch fails.
            _progressDialog = new CustomProgressDialog(_mActivity, "Loading...");
            _progressDialog.Show();
            // Created on the first search and reused by every later one.
            _timeCardService = _timeCardService ?? new WebService.ZalroTroMobileTimeCardService.TimeCardService();
            // Only the calendar date is kept, with the kind cleared, so time of day and time zone
            // do not shift the range sent to the service.
            DateTime cur = System.DateTime.SpecifyKind(startDate.Date, DateTimeKind.Unspecified);
            DateTime end = System.DateTime.SpecifyKind(endDate.Date, DateTimeKind.Unspecified);
            var diff = 0;
            // Steps back up to six days to find the Sunday on or before startDate. Example: a
            // Wednesday finds Sunday at i = 3, so diff is 3. A Sunday gives diff 0.
            for (int i = 0; i < 7; i++)
            {
                var d = cur.AddDays(-i);

                var day = d.DayOfWeek;

                if (day == DayOfWeek.Sunday)
                {
                    diff = i;
                    break;
                }
            }
            // The schedule range runs from that Sunday to the date of endDate. Example: a
            // Wednesday with endDate six days later fetches Sunday through the next Tuesday.
            var start = cur.AddDays(-diff);

            // With the open shifts tab active, only the selected day is loaded, from 00:00:00 to
            // 23:59:59, and the open shifts cache is bypassed.
            if (_openShiftsClicked)
            {
                _forceOpenShiftLoad = true;
                
                // Uses the week adapter's selected date unless _firstLoad is set.
                var doubleSelected = !_firstLoad ? _weekAdapter.SelectedDate.Date : SelectedDate.Date;
                var open_start = doubleSelected.Date;
                var open_end = open_start.AddHours(23).AddMinutes(59).AddSeconds(59);

                LoadOpenShifts(open_start, open_end, ScheduleSearchFieldType.Time);
            }
            else
            {
                // The end comes first and the start second, which is the parameter order of
                // LoadSchedules.
                LoadSchedules(end, start);
            }
        }

        /// <summary>
        /// Fetches the schedule, request counts and full schedule on a pool thread, then renders on
        /// the UI thread. With a non-empty cache it skips the network and only renders again.
        /// </summary>
        private void LoadSchedules(DateTime estEndDate, DateTime start)
        {
            if (_timeClockSchedules == null || !_timeClockSchedules.Any())
            {
                ThreadPool.QueueUserWorkItem( async v =>
                {
                    try
                    {
                        // Synchronous call on the pool thread. The full schedule it returns is
                        // handed to the week gallery's adapter.
                        _scheduleFull = ScheduleFull.GetInstance(_timeCardService.GetScheduleDetailsFull(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, start, estEndDate, GlobalContext.PresentationManager.SelectedEmployeeID));
                    }
                    catch (Exception ex)
                    {
                        // A failed fetch closes the "Loading..." dialog and says so instead of
                        // ending the app from this pool thread.
                        DataContext.SaveException($"{nameof(EmScheduleFragment)}.{nameof(LoadSchedules)}", ex);
                        _mActivity.RunOnUiThread(() =>
                        {
                            UITools.SafelyDismissDialog(_mActivity, _progressDialog);
                            Helper.ShowErrorMessage(_mActivity, Constants.BadConnectionTitle, Constants.BadConnectionMessage);
                        });
                        return;
                    }

                    var fieldType = ScheduleSearchFieldType.EmployeeID;
                    // A null result stores null, so the next call fetches again. ShowSchedule then
                    // leaves the list views as they are and marks the day as NoSchedule.
                    var timeClockSchedules = (await ScheduleSyncTask.GetSchedule(start, estEndDate, fieldType).ConfigureAwait(false))?.Item1;
                    _timeClockSchedules = timeClockSchedules;
                    
                    // The bubble shows team requests (cover plus trade by employee) plus own
                    // requests (cover plus trade by schedule, plus open shifts by employee).
                    // Example: employee cover 1, trade 2, open 3 and schedule cover 0, trade 1
                    // give 3 + 4 = 7.
                    var totalRequestCount = await ScheduleHelperClassTask.GetScheduleRequestsCount(GlobalContext.PresentationManager.SelectedEmployeeID);

                    var requestsByEmpId = totalRequestCount.Item1;
                    var requestsBySchedId = totalRequestCount.Item2;
                    var totalTeamRequests = requestsByEmpId.CoverRequests + requestsByEmpId.TradeRequests;
                    var totalRequests = requestsBySchedId.CoverRequests + requestsBySchedId.TradeRequests + requestsByEmpId.OpenShifts;
                    
                    _mActivity.RunOnUiThread(() =>
                    {
                        _requestsBubbleButton.Text = (totalRequests + totalTeamRequests).ToString();
                        UITools.SafelyDismissDialog(_mActivity, _progressDialog);

                        // Both galleries are rebuilt on every load so they center on the current
                        // SelectedDate.
                        SetGalleryWeekView(_scheduleFull);
                        ShowSchedule(_timeClockSchedules); //get records and render them
                    });
                });
            }
            else
            {
                // Cache hit: no network call. The dialog is closed and the cached lists are
                // rendered again.
                _mActivity.RunOnUiThread(() =>
                {
                    UITools.SafelyDismissDialog(_mActivity, _progressDialog);
                    SetGalleryWeekView(_scheduleFull);
                    ShowSchedule(_timeClockSchedules);
                });
            }
        }

        /// <summary>
        /// Applies the app's two typefaces to the header, empty-state and tab controls. It needs
        /// the views that SetupLayout found.
        /// </summary>
        private void SetupFonts()
        {
            _todayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tvSelectedDay.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _btnToday.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtScheduleHeaderDayText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyLowerLineTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _myShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _openShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _requestsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Builds fresh month and week adapters around SelectedDate and puts each gallery at its
        /// reference position, so later selection offsets are measured from there.
        /// </summary>
        private void SetGalleryWeekView(ScheduleFull schedule)
        {
            _monthGallery.SetSpacing(100);
            _monthAdapter = new GalleryMonthsAdapter(_mActivity, SelectedDate);
            _monthGallery.Adapter = _monthAdapter;
            // Month gallery starts at position 12. That index becomes _previousMonthIndex, so an
            // event reporting the same position does nothing.
            _monthGallery.SetSelection(12);
            _previousMonthIndex = _monthGallery.SelectedItemPosition;
            // Unsubscribing first keeps a single handler attached, even though this method runs
            // after every load.
            _monthGallery.ItemSelected -= MonthGallery_ItemSelected;
            _monthGallery.ItemSelected += MonthGallery_ItemSelected;

            _weekGallery.SetSpacing(100);
            // The week adapter's callback clears the cache and searches the six days after its own
            // selected date.
            _weekAdapter = new GalleryWeekAdapter(_mActivity, _tvSelectedDay, SelectedDate, _weekGallery, () =>
            {
                _timeClockSchedules = null;
                SearchSchedule(_weekAdapter.SelectedDate, _weekAdapter.SelectedDate.AddDays(6));
            }, schedule);
            _weekGallery.Adapter = _weekAdapter;
            // Position 52 is the reference week that WeekGallery_ItemSelected measures offsets
            // from.
            _weekGallery.SetSelection(52);
            _weekGallery.ItemSelected -= WeekGallery_ItemSelected;
            _weekGallery.ItemSelected += WeekGallery_ItemSelected;
        }

        /// <summary>
        /// A month picked in the month gallery loads the week of its first day; the galleries are
        /// rebuilt around it.
        /// </summary>
        private void MonthGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Only a real change of month goes on, and the new position is stored before the lock
            // check. A change dropped by EventLocker still updates _previousMonthIndex.
            if (e.Position == _previousMonthIndex)
                return;
            _previousMonthIndex = e.Position;
            EventLocker(() =>
            {
                // The position counts months from the adapter's originalDate. Example: position 13
                // gives originalDate plus 13 months, and the new date is the first of that month.
                var month = _monthAdapter.originalDate.AddMonths(e.Position);
                SelectedDate = _weekAdapter.SelectedDate = new DateTime(month.Year, month.Month, 1);
                _timeClockSchedules = null;
                SearchSchedule(SelectedDate, SelectedDate.AddDays(6));
            });
        }

        /// <summary>
        /// Position 52 is the week shown; another week moves the selected day by as many weeks.
        /// </summary>
        private void WeekGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 52)
                return;
            EventLocker(() =>
            {
                // Each position away from 52 is one week. Example: position 53 adds 7 days, and
                // position 50 subtracts 14.
                SelectedDate = _weekAdapter.SelectedDate = _weekAdapter.SelectedDate.AddDays(7 * (e.Position - 52));
                _timeClockSchedules = null;
                SearchSchedule(SelectedDate, SelectedDate.AddDays(6));
            });
        }
        
        /// <summary>
        /// Runs the action unless the lock is held. Any call made while the lock is held returns
        /// without running, and it does not schedule a release.
        /// </summary>
        private void EventLocker(Action myAction)
        {
            if (_eventLock)
                return;
            try
            {
                _eventLock = true;
                myAction();
            }
            finally
            {
                // The lock is released on the UI thread after a 100 ms delay, even when the action
                // throws.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await Task.Delay(100);
                    _mActivity.RunOnUiThread(() =>
                    {
                        _eventLock = false;
                    });
                });
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Looks up every view this fragment uses in the inflated layout. Later steps read these
        /// fields without checking them.
        /// </summary>
        void SetupLayout()
        {
            _emptyScheduleLL = _mView.FindViewById<LinearLayout>(Resource.Id.EmSchedule_llEmptySchedule);
            _calendarIV = _mView.FindViewById<ImageView>(Resource.Id.EmSchedule_ivCalendar);
            _todayTV = _mView.FindViewById<TextView>(Resource.Id.EmSchedule_tvToday);
            _emptyViewTV = _mView.FindViewById<TextView>(Resource.Id.txtEmptySchedulesTopLine);
            _emptyLowerLineTV = _mView.FindViewById<TextView>(Resource.Id.txtEmptySchedulesLowerLine);

            _btnToggle = _mView.FindViewById<Button>(Resource.Id.EmSchedule_btnToggle);
            _btnToday = _mView.FindViewById<Button>(Resource.Id.EmSchedule_btnToday);
            _txtScheduleHeaderDayText = _mView.FindViewById<TextView>(Resource.Id.EmSchedule_txtScheduleHeaderDayText);
            _tvSelectedDay = _mView.FindViewById<TextView>(Resource.Id.tvSelectedDay);

            _monthGallery = _mView.FindViewById<Gallery>(Resource.Id.gMonth);
            _weekGallery = _mView.FindViewById<Gallery>(Resource.Id.gWeek);

            _menuIB = _mView.FindViewById<ImageButton>(Resource.Id.EmSchedule_ibMenu);
            _publishRL = _mView.FindViewById<RelativeLayout>(Resource.Id.EmSchedule_rlPublish);
            _availabilityIV = _mView.FindViewById<ImageView>(Resource.Id.EmSchedule_ivAvailability);
            _requestsIV = _mView.FindViewById<ImageView>(Resource.Id.EmSchedule_ivRequests);

            _myShiftsButton = _mView.FindViewById<Button>(Resource.Id.EmSchedule_btnMyShifts);
            _openShiftsButton = _mView.FindViewById<Button>(Resource.Id.EmSchedule_btnOpenShifts);
            _openShiftsLV = _mView.FindViewById<ListView>(Resource.Id.EmSchedule_lvOpenShifts);
            _allShiftsLL = _mView.FindViewById<LinearLayout>(Resource.Id.llAllShifts);
            _scheduleRecyclerView = _mView.FindViewById<RecyclerView>(Resource.Id.EmSchedule_rvSchedule);
            _requestsBubbleButton = _mView.FindViewById<Button>(Resource.Id.btnRequestsBubble);
            _nestedScrollView = _mView.FindViewById<NestedScrollView>(Resource.Id.nsvEmScheduleFragment);
        }

        /// <summary>
        /// Wires the click handlers. Most of them go through Helper.Debounce with 350.
        /// </summary>
        private void SetupActions()
        {
            _btnToday.Click += (a, b) => Helper.Debounce(TodayButtonClicked, 350);
            _calendarIV.Click += (a, b) => Helper.Debounce(ShowDate, 350);

            _btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() => { ((EmMainActivity)Activity).OpenSideMenu(); }, 350);
            };
            _menuIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // A Visible or Invisible panel is hidden (Gone) and the icon switches. A Gone
                    // panel is shown again with the availability icon, and its visibility then
                    // depends on _settings.
                    if (_publishRL.Visibility == ViewStates.Visible || _publishRL.Visibility == ViewStates.Invisible)
                    {
                        _menuIB.SetImageResource(Resource.Drawable.camera_switch);
                        _publishRL.Visibility = ViewStates.Gone;
                        _availabilityIV.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _menuIB.SetImageResource(Resource.Drawable.hamburger);
                        _availabilityIV.Visibility = ViewStates.Visible;

                        // With taking, covering and trading all disallowed, or the settings not
                        // loaded (yet), the panel is hidden but keeps its space.
                        if (_settings == null || _settings.AllowUserToTakeOpenShifts == false && _settings.AllowUserToCoverShifts == false && _settings.AllowUserToTradeShifts == false)
                        {
                            _publishRL.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            _publishRL.Visibility = ViewStates.Visible;
                        }
                    }
                }, 350);
            };

            // Switches to the My Shifts tab and renders the schedule list. The date comes from the
            // week adapter unless _firstLoad is set.
            _myShiftsButton.Click += (a, b) =>
            {
                _openShiftsClicked = false;
                _myShiftsClicked = true;
                _scheduleRecyclerView.Visibility = ViewStates.Visible;
                _openShiftsLV.Visibility = ViewStates.Gone;

                var doubleSelected = !_firstLoad ? _weekAdapter.SelectedDate.Date : SelectedDate.Date;
                var start = doubleSelected.Date;
                var end = start.AddHours(23).AddMinutes(59);
                var endOfDay = end.AddSeconds(59);

                // The range covers one day, 00:00:00 to 23:59:59. It reaches the service only when
                // the cache is empty; otherwise the cached list is shown again.
                LoadSchedules(endOfDay, start);
                ButtonBottomBorder();
            };
            _openShiftsButton.Click += OpenShiftsButton_Click;

            _availabilityIV.Click += (a, e) =>
            {
                Helper.Debounce(() =>
                {
                    var availabilityIntent = new Intent();
                    availabilityIntent.SetClass(_mActivity, typeof(AvailabilityActivity));
                    StartActivity(availabilityIntent);
                }, 350);
            };

            _requestsIV.Click += (a, e) =>
            {
                Helper.Debounce(() =>
                {
                    var requestsIntent = new Intent();
                    // Passes the settings to the requests screen as JSON.
                    requestsIntent.PutExtra("WebSettings", _settings.ToJson());
                    requestsIntent.SetClass(_mActivity, typeof(ScheduleRequestsActivity));
                    StartActivity(requestsIntent);
                }, 350);
            };
        }

        /// <summary>
        /// Switches to the open shifts tab. It captures the last known address for distances and
        /// loads the shifts of SelectedDate.
        /// </summary>
        private void OpenShiftsButton_Click(object sender, EventArgs e)
        {
            var location = AppStatusTools.IsOnline() ? LocationListenerSingleton.GetInstance().LastKnownAddress : null;
            // Coordinates are stored as "lat, lon". When offline or without a fix, location is
            // null and so is the string, and the rows show no distance.
            _coords = location == null ? null : $"{location.Latitude}, {location.Longitude}";
            _openShiftsClicked = true;
            _myShiftsClicked = false;
            // Set before the date choice below, so this call always takes SelectedDate. It is
            // reset at the end, so later searches use the week adapter's date.
            _firstLoad = true;

            var doubleSelected = !_firstLoad ? _weekAdapter.SelectedDate.Date : SelectedDate.Date;
            var start = doubleSelected.Date;
            var end = start.AddHours(23).AddMinutes(59);
            var endOfDay = end.AddSeconds(59);

            // The load runs on a pool thread. ButtonBottomBorder and the reset below run before
            // its results arrive.
            LoadOpenShifts(start, endOfDay, ScheduleSearchFieldType.Time);

            ButtonBottomBorder();
            _firstLoad = false;
        }

        /// <summary>
        /// Reloads the open shifts for the selected day with the cache bypassed. It is handed to
        /// each OpenShiftsAdapter as its refresh callback.
        /// </summary>
        private void SyncOpenShifts()
        {
            _forceOpenShiftLoad = true;
            var doubleSelected = !_firstLoad ? _weekAdapter.SelectedDate.Date : SelectedDate.Date;
            var start = doubleSelected.Date;
            var end = start.AddHours(23).AddMinutes(59);
            var endOfDay = end.AddSeconds(59);
            LoadOpenShifts(start, endOfDay, ScheduleSearchFieldType.Time);
        }

        /// <summary>
        /// Loads or reuses the open shifts on a pool thread, then switches the views on the UI
        /// thread. Both paths clear _forceOpenShiftLoad and dismiss the progress dialog.
        /// </summary>
        private void LoadOpenShifts(DateTime startDate, DateTime endDate, ScheduleSearchFieldType fieldType)
        {
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // first load
                if (_openShiftsSchedule == null || !_openShiftsSchedule.Any() || _forceOpenShiftLoad)
                {
                    // Fetched by time range with an extra filter list. A null result is stored as
                    // null and shown as the empty state.
                    _openShiftsSchedule = (await ScheduleSyncTask.GetSchedule(startDate, endDate, fieldType, new List<int>()
                    {
                        1
                    }))?.Item1;

                    try
                    {
                        // Refreshes the shared job coordinate list. If the refresh fails, the
                        // error is saved and the previous list stays.
                        LocationTools.jobAndCoordsList =
                            (await new ApiProxy().JobCoordinates_GetAsync()).ToList();
                    }
                    catch (Exception ex)
                    {
                        DataContext.SaveException($"{nameof(EmScheduleFragment)}.{nameof(LoadOpenShifts)}", ex);
                    }
                    _mActivity.RunOnUiThread(() =>
                    {
                        if (_openShiftsSchedule == null || !_openShiftsSchedule.Any())
                        {
                            _emptyScheduleLL.Visibility = ViewStates.Visible;
                            _scheduleRecyclerView.Visibility = ViewStates.Gone;
                            _openShiftsLV.Visibility = ViewStates.Gone;
                            _emptyViewTV.Text = "No Open Shifts";
                            _emptyLowerLineTV.Text = "to display at this time.";
                        }
                        else
                        {
                            _emptyScheduleLL.Visibility = ViewStates.Gone;
                            _scheduleRecyclerView.Visibility = ViewStates.Gone;
                            _openShiftsLV.Visibility = ViewStates.Visible;
                            // A new adapter is built on each fetch, with the current _coords and
                            // SyncOpenShifts as its refresh callback.
                            _openShiftsLV.Adapter = new OpenShiftsAdapter(_mActivity, _openShiftsSchedule, _coords, () => SyncOpenShifts());

                            // The first row is measured at unspecified size, and its height is
                            // used for every row. The helper turns the row count, that height and
                            // the divider into an explicit list height.
                            var totalHeight = 0;
                            if (_openShiftsSchedule.Count != 0)
                            {
                                var listItem = _openShiftsLV.Adapter.GetView(0, null, _openShiftsLV);

                                if (listItem != null)
                                {
                                    listItem.Measure(0, 0);
                                    totalHeight += listItem.MeasuredHeight;
                                }
                            }
                            _openShiftsLV.LayoutParameters.Height =
                                Helper.GetListHeightReMastered(_openShiftsSchedule.Count, 0, totalHeight, _openShiftsLV.DividerHeight);
                        }
                        _forceOpenShiftLoad = false;
                        UITools.SafelyDismissDialog(_mActivity, _progressDialog);
                    });
                }
                else
                {
                    // Cached path: the existing adapter stays. Only the visibilities are set from
                    // whether the list is empty.
                    _mActivity.RunOnUiThread(() =>
                    {
                        if (!_openShiftsSchedule?.Any() ?? true)
                        {
                            _emptyScheduleLL.Visibility = ViewStates.Visible;
                            _scheduleRecyclerView.Visibility = ViewStates.Gone;
                            _openShiftsLV.Visibility = ViewStates.Gone;
                            _emptyViewTV.Text = "No Open Shifts";
                            _emptyLowerLineTV.Text = "to display at this time.";
                        }
                        else
                        {
                            _emptyScheduleLL.Visibility = ViewStates.Gone;
                            _scheduleRecyclerView.Visibility = ViewStates.Gone;
                            _openShiftsLV.Visibility = ViewStates.Visible;
                        }
                        _forceOpenShiftLoad = false;
                        
                        UITools.SafelyDismissDialog(_mActivity, _progressDialog);
                    });
                }
            });
        }

        /// <summary>
        /// Starts the punch screen for a shift. The progress dialog shown here is closed by
        /// OnActivityResult.
        /// </summary>
        private void CreatePunchDetailIntentWithLabel(string punchType, List<MenuEntity> scheduleCostCenters)
        {
            _progressDialog = new CustomProgressDialog(_mActivity, "Loading...");
            _progressDialog.Show();
            var intent = new Intent();
            // Clears the punch screen's static FinishingIntent before it starts again.
            PunchDetail.FinishingIntent = null;
            intent.SetClass(Activity, typeof (PunchDetail));
            intent.PutExtra("TopLable", punchType);
            // The server time from OnCreateView is sent as text, not the current device time.
            intent.PutExtra("CurrentTime", _currentDateTime.ToString());
            intent.PutExtra("From", "EmScheduleFragment");
            var scheduleCostCentersAsJson = JsonConvert.SerializeObject(scheduleCostCenters);
            intent.PutExtra("ScheduleCostCenters", JsonConvert.SerializeObject(scheduleCostCenters));

            StartActivityForResult(intent, SchedulePunch);
        }

        /// <summary>
        /// Opens a custom dialog holding a date picker set to the device's today. Ok hands the
        /// picked date to CalendarDateSelected, and both buttons close the dialog.
        /// </summary>
        private void ShowDate()
        {
            var now = System.DateTime.Now;
            var dialog = new Dialog(_mActivity);
            var myView = _mActivity.LayoutInflater.Inflate(Resource.Layout.Scheduling_Calendar_Full_Dialog, null);
            var viewSwitcher = (ViewSwitcher)myView.FindViewById(Resource.Id.viewswitcher);
            
            var view1 = _mActivity.LayoutInflater.Inflate(Resource.Layout.Scheduling_Date_Dialog, null);
            var date = (DatePicker)view1.FindViewById(Resource.Id.datepicker);
            // DatePicker months count from 0, so one is subtracted here. Example: March is passed
            // as 2.
            date.UpdateDate(now.Year, now.Month - 1, now.Day);
            var positive = myView.FindViewById<Button>(Resource.Id.btn_positive);
            var negative = myView.FindViewById<Button>(Resource.Id.btn_negative);
            // These buttons stay hidden; only the Ok and Cancel buttons are used.
            positive.Visibility = ViewStates.Invisible;
            negative.Visibility = ViewStates.Invisible;
            var okButton = myView.FindViewById<Button>(Resource.Id.btn_ok);
            var cancelBotton = myView.FindViewById<Button>(Resource.Id.btn_cancel);
            okButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cancelBotton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            okButton.Click += (sender, args) => Helper.Debounce(() =>
            {
                CalendarDateSelected(date);
                UITools.SafelyDismissDialog(_mActivity, dialog);
            }, 350);

            cancelBotton.Click += (sender, args) => Helper.Debounce(() =>
            {
                UITools.SafelyDismissDialog(_mActivity, dialog);
            }, 350);

            // The date view is inserted at index 0, so it is the first child the switcher holds.
            viewSwitcher.AddView(view1, 0);

            dialog.RequestWindowFeature(1);
            dialog.SetContentView(myView);
            dialog.Show();
        }

        /// <summary>
        /// Looks up the toggle button again and makes a tap open the side menu through
        /// Helper.Debounce. SetupActions also adds a Click handler to this button.
        /// </summary>
        private void SetupNavigationBar()
        {
            var toggleButton = _mView.FindViewById<Button>(Resource.Id.EmSchedule_btnToggle);
            toggleButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    ((EmMainActivity) Activity).OpenSideMenu();
                }, 350);

            };
        }

        /// <summary>
        /// Shows or hides the schedule list based on the selected day, and records the type and
        /// times of that day's shift.
        /// </summary>
        private void ShowSchedule(List<TimeClockSchedule> timeClockSchedules)
        {
            var hasAnyForCurrentDate = false;
            var found = false;

            // The today label appears only when the week adapter's selected date equals the
            // server's date.
            if (_currentDateTime.Date == _weekAdapter.SelectedDate.Date)
            {
                _todayTV.Visibility = ViewStates.Visible;
            }
            else
            {
                _todayTV.Visibility = ViewStates.Gone;
            }
            
            if (timeClockSchedules != null)
            {
                // Both labels start in the Work color before the day's schedules are checked.
                _tvSelectedDay.SetTextColor(Color.ParseColor("#2CA14C"));
                _todayTV.SetTextColor(Color.ParseColor("#2CA14C"));

                _mActivity.RunOnUiThread(() =>
                {
                    var ordinaryListLayoutManager = new LinearLayoutManager(_mActivity);
                    _scheduleRecyclerView.SetLayoutManager(ordinaryListLayoutManager);
                    // The adapter gets the whole list, the server date and the selected date, and
                    // a callback that starts a punch for a row.
                    var scheduleListItemAdapter = new ScheduleListItemAdapter(_mActivity, timeClockSchedules, _currentDateTime.Date, _weekAdapter.SelectedDate.Date, CreatePunchDetailIntentWithLabel, _settings);
                    _scheduleRecyclerView.SetAdapter(scheduleListItemAdapter);
                }
                );

                // Each schedule starting on the selected day is visited. The last one decides
                // CurScheduleType, StartTime, EndTime and the label colors.
                foreach (var schedule in timeClockSchedules.Where(schedule => schedule.StartTime.Date.Equals(_weekAdapter.SelectedDate.Date)))
                {
                    hasAnyForCurrentDate = true;
                    found = true;
                    switch (schedule.ScheduleType)
                    {
                        case (int)ScheduleType.Work:
                            CurScheduleType = ScheduleType.Work;
                            _tvSelectedDay.SetTextColor(Color.ParseColor("#2CA14C"));
                            _todayTV.SetTextColor(Color.ParseColor("#2CA14C"));
                            break;

                        case (int)ScheduleType.Absence:
                            CurScheduleType = ScheduleType.Absence;
                            _tvSelectedDay.SetTextColor(Color.ParseColor("#DE2424"));
                            _todayTV.SetTextColor(Color.ParseColor("#DE2424"));
                            break;

                        // NoSchedule recolors only the selected-day label. The today label keeps
                        // its previous color.
                        case (int)ScheduleType.NoSchedule:
                            CurScheduleType = ScheduleType.NoSchedule;
                            _tvSelectedDay.SetTextColor(Color.ParseColor("#2CA14C"));
                            break;
                    }
                    StartTime = schedule.StartTime;
                    EndTime = schedule.EndTime;
                }
                // The list is shown only when the selected day has a schedule. Otherwise the
                // empty-state texts are shown, even though the list holds other days.
                if (hasAnyForCurrentDate)
                {
                    _scheduleRecyclerView.Visibility = ViewStates.Visible;
                    _emptyScheduleLL.Visibility = ViewStates.Gone;
                }
                else
                {
                    _scheduleRecyclerView.Visibility = ViewStates.Gone;
                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                    _emptyViewTV.Text = "No schedule";
                    _emptyLowerLineTV.Text = "for today.";
                }
            }
            // With a null list or no match, the type becomes NoSchedule and both times become
            // midnight of SelectedDate.
            if (!found)
            {
                CurScheduleType = ScheduleType.NoSchedule;
                _startTime = SelectedDate.Date + new TimeSpan(0, 0, 0);
                _endTime = SelectedDate.Date + new TimeSpan(0, 0, 0);
            }
        }

        private void TodayButtonClicked()
        {
            // With SelectedDate set to today, the galleries rebuilt after the load center on
            // today.
            SelectedDate = System.DateTime.Now.Date;
            _timeClockSchedules = null;
            // The search range still comes from _showTime, set when the view was created.
            SearchSchedule(_showTime, _showTime.AddDays(6));
        }

        #region Callback

        private void CalendarDateSelected(DatePicker recv)
        {
            // DatePicker months count from 0, so one is added. Example: month 2 with day 5 becomes
            // March 5.
            SelectedDate = new System.DateTime(recv.Year, recv.Month + 1, recv.DayOfMonth);
            _timeClockSchedules = null;
            // The range starts at the picked date. SearchSchedule then widens its start back to
            // the Sunday before it.
            SearchSchedule(SelectedDate, SelectedDate.AddDays(6));
        }
        #endregion
        /// <summary>
        /// Gives the active tab the bottom stroke drawable and shows the open shifts list only for
        /// that tab. With neither flag set, nothing changes.
        /// </summary>
        void ButtonBottomBorder()
        {
            // The drawable id is read from the Resource.Drawable field by name. If the field does
            // not exist, GetField returns null and the call throws.
            var outValue = (int)typeof(Resource.Drawable).GetField("HomeMenuButtonBottomStroke").GetValue(null);

            if (_myShiftsClicked)
            {
                _openShiftsButton.SetBackgroundColor(Color.White);
                _allShiftsLL.SetBackgroundResource(outValue);
                _openShiftsLV.Visibility = ViewStates.Gone;
            }
            if (_openShiftsClicked)
            {
                _allShiftsLL.SetBackgroundColor(Color.White);
                _openShiftsButton.SetBackgroundResource(outValue);
                _openShiftsLV.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Records a debug entry, then shows an error box about a mock location on the UI thread.
        /// </summary>
        public void MockLocationDetected()
        {
            DataContext.AddDebugRecord(nameof(EmScheduleFragment), nameof(MockLocationDetected), "");

            CustomMessageBox messageBox = null;
            _mActivity.RunOnUiThread(() =>
            {
                messageBox = new CustomMessageBox(_mActivity, Constants.MockLocationDetectedTitle, Constants.MockLocationDetectedMessage, CustomMessageBox.MessageType.Error, false, true, false, null, "OK", false, null, () => { messageBox.Close(); });
                if (messageBox != null && messageBox.IsShowing == false)
                {
                    messageBox.Show();
                }
            });
        }

        /// <summary>
        /// Stores the new location in the same "lat, lon" form as OpenShiftsButton_Click. It takes
        /// effect the next time LoadOpenShifts builds an adapter.
        /// </summary>
        public void OnAddressChanged(string newAddress, bool locationDisabled, BestLocation.Location loc)
        {
            _coords = $"{loc.Latitude}, {loc.Longitude}";
        }
        #endregion
    }
}
