/*
 * Builds and runs the employee home dashboard. It inflates the layout, binds its views, then fills
 * them from background work that calls the clock and time-card services, the local database and a
 * weather client, and posts view changes back with RunOnUiThread. A ViewFlipper holds a
 * current-hours ring chart and, when payroll is enabled, a last-pay ring chart. Swipes, header
 * buttons and taps move between the pages, and ButtonBottomBorder keeps the header highlight and
 * period label in step with the page shown. The punch button starts a punch activity whose result
 * comes back through OnActivityResult into PostPunch, which updates the last-punch display and
 * records the new status locally. Server time is read once and kept as an offset from the device
 * clock, which a 30-second timer reuses to refresh the greeting and clock until OnDestroyView
 * disposes the timer.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.Content;
using AuditApp.Android;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using WebService;
using WebService.ZalroTroMobileService;
using Convert = System.Convert;
using Environment = System.Environment;
using FileNotFoundException = System.IO.FileNotFoundException;
using Math = System.Math;
using Resource = ZalroTro.Mobile.Android.Resource;
using String = System.String;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Acts as its own gesture listener so flings and taps on the chart pages flip or open pages,
    /// as a scroll listener for the bio consent box, and as an address listener that keeps the
    /// weather coordinates current.
    /// </summary>
    public class EmHomeFragment : Fragment, GestureDetector.IOnGestureListener, ViewTreeObserver.IOnScrollChangedListener, IAddressListener

    {
        private TextView _lastClock;
        private TextView _lastClockTitle;
        private TextView _greetingsTextView;
        private TextView _dayBottomTextView;
        private TextView _hourTextView;
        private TextView _dayTextView;
        private TextView _workedHoursTv;
        private TextView _lastPayTv;
        private TextView _employeeDashbordtxtCurrentPayPeriod;
        private TextView _chartHoursTV;
        private TextView _temperatureValTV;
        private TextView _empDashboardTimeTv;
        private TextView _lastPunchTextView;
        private TextView _centerChartTextView;
        private TextView _weatherTV;
        private byte[]? _userImage;
        private ImageButton _btnNotifications;
        private ImageButton _tasksIB;
        private ImageButton _announcementsIB;
        /// <summary>
        /// Both service fields are static, so one ClockService and one MyTimeCardService are shared
        /// by every instance of this fragment and by all the pool-thread work items it queues.
        /// </summary>
        private static readonly ClockService _loginService = new ClockService();

        /// <summary>
        /// Server-adjusted current time. OnCreateView first sets it from the server, and
        /// UpdateDayTimeGreeting later recomputes it as device time plus _serverTimeOffset.
        /// </summary>
        private DateTime _currentDateTime;
        /// <summary>
        /// Server time minus device time, measured when GetTime returned. It stays at TimeSpan.Zero
        /// until that call finishes, so a greeting update that runs earlier shows plain device
        /// time.
        /// </summary>
        private TimeSpan _serverTimeOffset;
        private PlotView _currentHoursPlotView;
        private PlotView _lastPayPlotView;
        /// <summary>
        /// Request code for the punch activity started by the punch button. OnActivityResult
        /// matches it to send the returned extras into PostPunch.
        /// </summary>
        public static int DashboardPunch { get => 200; }

        /// <summary>
        /// Request code for a profile image change. A Result.Ok carrying this code makes
        /// OnActivityResult reload the image on a pool thread.
        /// </summary>
        public static int RefreshImageProfile { get => 300; }

        /// <summary>
        /// The window passed to every Helper.Debounce call in SetupActions and
        /// btnNotifications_Click.
        /// </summary>
        private const double _debounceTimeInMiliseconds = 350;

        /// <summary>
        /// Filled by SetUpPayPeriodChart and null whenever EmployeeDashboardHours.GetInstance
        /// returns null. ButtonBottomBorder and the details popup both read it.
        /// </summary>
        private EmployeeDashboardHours? _dashboardHours;
        /// <summary>
        /// Shown in OnCreateView. Each chart setup dismisses it when it finishes, and
        /// SetUpPayPeriodChart also dismisses it on its early return.
        /// </summary>
        private CustomProgressDialog _dialog;
        private EmployeeDirectory? _employee;
        private bool _isImageSet;
        /// <summary>
        /// Read from the local database when the fragment object is constructed. SetUpLastPayChart
        /// and LoadNetPayCheck read it again later.
        /// </summary>
        private Check? _lastCheck = GetLastCheck();
        /// <summary>
        /// True while net pay is shown in clear and false while it is masked. The eye image toggles
        /// it, and OnCreateView resets it to false.
        /// </summary>
        private bool _maskLastPay = false;
        private GestureDetector? _mGestureDetector;
        private Activity? _mActivity;
        private View _mView;
        private View _popupView;
        private View _tempViewDivider;
        private static readonly MyTimeCardService _timeCardService = new MyTimeCardService();
        /// <summary>
        /// Created per view in OnCreateView. Its Elapsed handler runs on a pool thread, not the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer? _myTimer;
        /// <summary>
        /// Page 0 is the current-hours chart and page 1 the last-pay chart. OnCreateView removes
        /// the last-pay page when payroll is off, leaving a single child.
        /// </summary>
        private ViewFlipper? _page;
        private Button _punchButton, _currentHoursButton, _lastPayButton, _taskNotificationIcon, _announcementNotificationIcon;
        private Button _btnToggle;
        private Button? _viewDetailsButton;
        private Button _btnNotificationIcon;
        /// <summary>
        /// Label of the next punch action, sent to the punch activity as the TopLable extra. It is
        /// null until LoadDataFromServer or PostPunch sets it.
        /// </summary>
        private string _punchMessage;

        /// <summary>
        /// Indexed directly by each hour entry's HourType in MakeCurrentHoursPlotModel. With ten
        /// entries, HourType must be 0 through 9; any other value throws IndexOutOfRangeException
        /// when the chart is built.
        /// </summary>
        private static readonly string[] _colors = {
                                                       "#2CA14C", //Regular-Green
                                                       "#DE2424", //Sick-Red
                                                       "#8D65A1", //Vacation-Purple
                                                       "#638CA6", //Bereavement-Blue
                                                       "#000000", //Leave-Black
                                                       "#16A697", //Holiday-Aqua-Marine
                                                       "#01AEF0", //Overtime-Blue
                                                       "#989898", //NONE-Gray see method MakeCurrentHoursPlotModel
                                                       "#9DC867",
                                                       "#0288D2" //Lunch Time
                                                   };

        /// <summary>
        /// Kept as strings for WeatherClient.MakeRequest. They come from the last known address in
        /// OnCreateView or from OnAddressChanged, and stay null if neither has run.
        /// </summary>
        private string? _latitude;
        private string? _longitude;
        private string? _gender;
        /// <summary>
        /// The last check's pay period as "begin - end", built in SetUpLastPayChart.
        /// ButtonBottomBorder shows it whenever page 1 is displayed.
        /// </summary>
        private string? _date;

        private RelativeLayout _bottomPunchRL;
        private RelativeLayout _weatherRL;
        private RelativeLayout _weatherTempIconRL;
        private RelativeLayout _weatherParentRL;
        /// <summary>
        /// One logger shared by all instances. LogStart and LogFinish are switched off, and
        /// explicit AddDebugRecord calls mark the punch and menu steps.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger("EmHomeFragment") { LogStart = false, LogFinish = false };
        private BioConsentMessageBox? _bioConsent;
        private ImageView? _weatherIV;
        private ImageView? _maskPayIV;
        /// <summary>
        /// Forecast periods from the last successful forecast request. CreateWeatherPopup groups
        /// them in pairs for the popup list.
        /// </summary>
        private List<WeatherForecastModel.PeriodProperties>? _weekForecast;
        /// <summary>
        /// Created on the first tap of the temperature area. Later taps reuse it to show or dismiss
        /// the same window.
        /// </summary>
        private PopupWindow? _weatherPopup;

        /// <summary>
        /// Handles results only when resultCode is Result.Ok; any other result is ignored. The
        /// image branch and the punch branch both move their service work to pool threads, because
        /// the status lookup is awaited and the image fetch is a synchronous service call.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
        {
            Helper.ActionWrapper(_mActivity, () => {
                base.OnActivityResult(requestCode, resultCode, data);

                _logger.AddDebugRecord("PunchDebug", "OnActivityResult");
                if (resultCode == Result.Ok)
                {
                    if (requestCode == RefreshImageProfile)
                    {
                        // RefreshImageFromServer makes a synchronous service call and posts its
                        // own UI update, so it is queued off the UI thread.
                        ThreadPool.QueueUserWorkItem(_ =>
                            {
                                Helper.ActionWrapper(_mActivity, () => RefreshImageFromServer());
                            }
                        );
                    }
                    else if (requestCode == DashboardPunch)
                    {
                        // The punch activity returns its outcome as string extras. They are read
                        // here on the UI thread before the work item is queued.
                        string confirmationMessage = data.GetStringExtra("Confirmation");
                        string punchType = data.GetStringExtra("PunchType");
                        // EnumConfirmation arrives as text. Convert.ToInt32 turns a missing extra
                        // into 0, and the number is then turned back into text and parsed as a
                        // PunchTaskResult: "2" becomes the member whose value is 2.
                        int enumConfirmation = Convert.ToInt32(data.GetStringExtra("EnumConfirmation"));
                        string job = data.GetStringExtra("job");
                        string coordinates = data.GetStringExtra("coordinates");

                        ThreadPool.QueueUserWorkItem(async _ =>
                        {
                            // PostPunch treats this status as the state before the punch and flips
                            // it to get the new state.
                            var punchStatus = await PunchStatusTask.IsCurrentlyPunchedIn(false).ConfigureAwait(false);
                            // Item1 is the punch result, Item2 the message shown to the user and
                            // tested for success, and Item3 the status before the punch.
                            var tuple = new Tuple<EmPunchFragment.PunchTaskResult, string, PunchStatusEnum>((EmPunchFragment.PunchTaskResult)(Enum.Parse(typeof(EmPunchFragment.PunchTaskResult), enumConfirmation.ToString())), confirmationMessage, punchStatus);
                            PostPunch(tuple, punchType, job, coordinates);
                        });
                    }
                }
            });
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Every background callback posts back through _mActivity. Android calls OnAttach
            // before OnCreateView, so the field is set before any of them starts.
            _mActivity = activity;
        }

        /// <summary>
        /// Steps run in a fixed order. Inflation comes first, then menu state, then FindViews, and
        /// only then the steps that touch the bound views. Service calls go to pool threads, while
        /// the dialog, visibility and layout changes happen inline on the UI thread. The timer is
        /// created last so its first tick comes after the view exists.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(_mActivity, () =>
            {
                _logger.CatchAndLog(() =>
                {
                    base.OnCreateView(inflater, container, savedInstanceState);
                    // Inflated with no parent, so layout attributes on the root element have no
                    // parent to apply to. The view is returned as-is at the end.
                    _mView = inflater.Inflate(Resource.Layout.EmHomeFragmentLayout, null);
                    // Each new view starts with net pay masked. The first eye tap then loads and
                    // reveals the value.
                    _maskLastPay = false;
                    // Runs inline on the UI thread before the menu and view setup below.
                    Helper.CheckChangeInGoogleEmail(_mActivity);
                });
                _logger.CatchAndLog(AdjustMenuAndArrows);

                // Must run before every later step here, since they all use the view fields it
                // fills.
                _logger.CatchAndLog(FindViews);
                _logger.CatchAndLog(() =>
                {
                    _dialog = new CustomProgressDialog(_mActivity, "Loading charts...");
                    _dialog.Show();
                });
                _logger.CatchAndLog(() =>
                {
                    // Location is only used while the device is online. Otherwise the weather
                    // placeholder is shown, and tapping it tells the user location services are
                    // needed.
                    BestLocation.Location? currentLoc = AppStatusTools.IsOnline() ? LocationListenerSingleton.GetInstance().LastKnownAddress : null;
                    if (currentLoc != null)
                    {
                        _latitude = currentLoc.Latitude.ToString();
                        _longitude = currentLoc.Longitude.ToString();

                        WeatherInfo();
                    }
                    else
                    {
                        // Shows the placeholder and hides the temperature block. Both are swapped
                        // back if a later WeatherInfo call gets an hourly forecast.
                        _weatherRL.Visibility = ViewStates.Visible;
                        _weatherTempIconRL.Visibility = ViewStates.Gone;
                    }
                    // The clock, the greeting hour and the CurrentTime extra sent with a punch all
                    // use this server time, read here off the UI thread and then advanced by its
                    // offset from the device clock.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        _logger.CatchAndLog(() =>
                        {
                            // GetTime is a synchronous service call, which is why this runs inside
                            // a pool work item.
                            _currentDateTime = _loginService.GetTime(GlobalContext.UserName, GlobalContext.Password,
                                                                     GlobalContext.UserType);
                            // For example, if the server says 10:05 while the device says 10:00,
                            // the offset is +5 minutes, and a timer tick at device time 10:30
                            // shows 10:35.
                            _serverTimeOffset = _currentDateTime - DateTime.Now;
                            _mActivity.RunOnUiThread(() =>
                            {
                                _hourTextView.Text = TimeTools.GetTimeFormat(_currentDateTime,
                                                                             Helper.RetrieveSettings(_mActivity, Constants.SettingHourFormat));
                                _dayTextView.Text = TimeTools.GetDateFormat(_currentDateTime);
                            });
                        });
                    });
                });

                _logger.CatchAndLog(SetNotificationIcon);

                _logger.CatchAndLog(() =>
                {
                    // With mobile punching off, both the punch button and its caption are hidden.
                    // The click handlers check the same flag again.
                    if (GlobalContext.PresentationManager.AllowMobilePunch == false)
                    {
                        _punchButton.Visibility = ViewStates.Gone;
                        _lastPunchTextView.Visibility = ViewStates.Gone;
                    }
                });

                // The dashboard timer starts with the view, on the UI thread, so OnDestroyView
                // always finds it.
                //Set timer on dashboard
                _myTimer?.Dispose();
                // Elapsed fires every 30 seconds on a pool thread. OnTimeEvent only reaches the
                // views through RunOnUiThread inside UpdateDayTimeGreeting. Any timer from an
                // earlier view of this fragment was disposed just above, so only one keeps firing.
                _myTimer = new System.Timers.Timer(30000);
                _myTimer.Elapsed += OnTimeEvent;
                _myTimer.Interval = 30000; // 30 seconds
                _myTimer.Enabled = true;
                _myTimer.Start();

                // LoadDataFromServer makes several synchronous service and database calls in
                // sequence and posts its own view updates, so all of it runs on one pool thread.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Helper.ActionWrapper(_mActivity, () => LoadDataFromServer(), null,
                                         new { Method = "LoadDataFromServer" });
                });

                _logger.CatchAndLog(() =>
                {
                    // The toast handler is attached before Run is called, so a not-found result
                    // raised during Run still reaches it.
                    AndroidPlaystoreAudit.Instance.AppStoreNotFound += (sender, e) =>
                    {
                        Toast.MakeText(_mActivity, "Cannot find appstore", ToastLength.Long).Show();
                    };
                    AndroidPlaystoreAudit.Instance.Run(_mActivity);
                });

                _logger.CatchAndLog(() =>
                {
                    // Without payroll, the last-pay page is removed and the flipper keeps only
                    // page 0. The last-pay header is hidden, and the current-hours header gets 48
                    // dp height with weight 2.
                    if (GlobalContext.PresentationManager.EnablePayroll == false)
                    {
                        _page.RemoveView(_page.FindViewById(Resource.Id.LastPayChartWrapperLayout));
                        _lastPayButton.Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, Helper.ConvertDpToPixel(_mActivity, 48))
                        {
                            Weight = 2
                        };
                        _currentHoursButton.LayoutParameters = lp;
                    }
                });
                // Refreshes the punch status, then asks for bio consent. A true result shows the
                // consent box and registers this fragment on its scroll view, so OnScrollChanged
                // can unlock the agree button.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await PunchStatusTask.IsCurrentlyPunchedIn(true).ConfigureAwait(false);

                    var result = await BioConsentTask.GetBioConsent(() =>
                    {
                    });

                    _mActivity.RunOnUiThread(() =>
                    {
                        if (result)
                        {
                            _bioConsent = new BioConsentMessageBox(_mActivity);
                            _bioConsent.Show();
                            _bioConsent.scrollview.ViewTreeObserver.AddOnScrollChangedListener(this);
                        }
                    });
                });

                // Runs after FindViews because the weather, badge counts, fonts, header borders
                // and click handlers all use the bound views. The weather request here runs even
                // when no location was found above.
                _logger.CatchAndLog(() =>
                {
                    WeatherInfo();
                    TasksAndAnnoucementCount();
                    FontSetup();
                    ButtonBottomBorder();
                    SetupActions();
                });
            });
            return _mView;
        }

        /// <summary>
        /// Runs on a pool thread and fills the dashboard in steps: directory sync, employee and
        /// greeting, image flag, last punch, then both charts. Each view change is posted with
        /// RunOnUiThread, and each posted block runs in ActionWrapper.
        /// </summary>
        public void LoadDataFromServer()
        {
            // Directory sync only runs for roles whose rights include the CompanyDirectory
            // control.
            if (Helper.IsAuthorizedWithControl("CompanyDirectory", GlobalContext.PresentationManager.RoleRights))
            {
                DirectoryListSyncTask directoryListSyncTask = new DirectoryListSyncTask(_mActivity,
                                                                                        _timeCardService);
                directoryListSyncTask.Execute(GlobalContext.UserName, GlobalContext.Password,
                                              GlobalContext.UserType);
            }
            // The employee row cached locally for the selected employee ID is preferred. The
            // server is asked only when none is cached, and _employee stays null when the server
            // returns null or empty text.
            _employee = GetEmployee();
            if (_employee == null)
            {
                string employeeInfo = _timeCardService.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                if (!string.IsNullOrEmpty(employeeInfo))
                {
                    _employee = EmployeeDirectory.GetInstance(employeeInfo);
                }
            }
            _gender = _employee?.Gender;
            _mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    // The greeting needs the employee's name, so it is set only once an employee
                    // is known. The 30-second timer repeats it afterward.
                    if (_employee != null) UpdateDayTimeGreeting(_employee);
                });
            });
            var imageData = _timeCardService.GetUserImage(GlobalContext.UserName, GlobalContext.Password,
                                                          GlobalContext.UserType);
            if (imageData != null)
            {
                _isImageSet = true;
            }
            var message = "";
            // Returns the last punch time, or null when there is none. The out parameter carries
            // the HTML shown as the last-clock title.
            var returnLogin = _timeCardService.GetLastLogin(GlobalContext.UserName, GlobalContext.Password,
                                                            GlobalContext.UserType, out message);
            _mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    //Button action for the data that was retrieved
                    //1. Check if punched status and the time
                    //2. Toggle the time
                    if (returnLogin != null)
                    {
                        _lastClockTitle.TextFormatted = Html.FromHtml(message);
                        // Only the exact text "In" counts as punched in. All five time-stamp views
                        // then take the same fixed RGB color, the button switches to the green
                        // circle, and the next action becomes Punch Out. Any other text leaves the
                        // colors as laid out and sets Punch In.
                        if (message.Equals("In"))
                        {
                            _lastPunchTextView.SetTextColor(Color.Rgb(37, 202, 82));
                            _lastClockTitle.SetTextColor(Color.Rgb(37, 202, 82));
                            _dayBottomTextView.SetTextColor(Color.Rgb(37, 202, 82));
                            _lastClock.SetTextColor(Color.Rgb(37, 202, 82));
                            _empDashboardTimeTv.SetTextColor(Color.Rgb(37, 202, 82));
                            _punchButton.SetBackgroundResource(Resource.Drawable.EmHomeCircleShapeGreen);
                            _punchMessage = "Punch Out";
                        }
                        else
                        {
                            _punchMessage = "Punch In";
                        }
                        _lastPunchTextView.Visibility = ViewStates.Visible;
                        // "dddd" gives the full weekday name, so a Monday punch shows Monday above
                        // its MM/dd/yyyy date. The time uses the hour-format setting.
                        _dayBottomTextView.Text = returnLogin.Value.ToString("dddd");
                        _lastClock.Text = returnLogin.Value.ToString("MM/dd/yyyy");
                        _empDashboardTimeTv.Text = TimeTools.GetTimeFormat(returnLogin.Value,
                                                                           Helper.RetrieveSettings(Constants.SettingHourFormat));
                    }
                    else if (GlobalContext.PresentationManager.AllowMobilePunch == false && returnLogin == null)
                    {
                        // When there is no last punch and mobile punching is disabled, the whole
                        // bottom punch row is hidden.
                        _bottomPunchRL.Visibility = ViewStates.Gone;
                    }
                });
            });

            // The pay-period chart is built first. If it reports no hours while the last-pay chart
            // finds a check, the flipper opens on page 1: a total of 0 plus a cached check gives
            // false and true, so page 1 is shown.
            var setPayPeriodChartTask = SetUpPayPeriodChart();
            if (GlobalContext.PresentationManager.EnablePayroll)
            {
                var setLastPayChartTask = SetUpLastPayChart();

                if (!setPayPeriodChartTask && setLastPayChartTask)
                {
                    _mActivity.RunOnUiThread(() =>
                    {
                        _page.DisplayedChild = 1;
                        ButtonBottomBorder();
                    });
                }
            }
        }

        public bool OnDown(MotionEvent e)
        {
            // The detector's return value is not used by page_Touch, so returning false here does
            // not change which touches reach the views.
            return false;
        }

        /// <summary>
        /// Compares only the horizontal travel between the down and up events. More than 50 px to
        /// the left (x 300 to 200) calls SwipeLeft, more than 50 px to the right calls SwipeRight,
        /// and shorter flings do nothing. It returns true in every case.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            var minSwipeDistanceX = 50.0f;
            if (e1.GetX() - e2.GetX() > minSwipeDistanceX)
                SwipeLeft();
            else if (e2.GetX() - e1.GetX() > minSwipeDistanceX) SwipeRight();
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public override void OnPause()
        {
            base.OnPause();
            // Pairs with the subscription in OnResume, so this fragment adds at most one handler
            // to ReceivedNotification at a time.
            NotificationHelper.ReceivedNotification -= ReceivedNotification;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The handler is also called once directly, so the badge catches up with any
            // notifications that arrived while the fragment was paused.
            NotificationHelper.ReceivedNotification += ReceivedNotification;
            ReceivedNotification(this, new EventArgs());
        }

        /// <summary>
        /// Stops and drops the timer so no greeting updates are posted for a destroyed view. The
        /// next OnCreateView builds a fresh one.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            _myTimer?.Stop();
            _myTimer?.Dispose();
            _myTimer = null;
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            // A tap on page 0 opens TIME CARD when the role allows the time-sheet action. A tap on
            // page 1 opens PAY HISTORY when payroll is on. Both first select the matching
            // side-menu entry, and both cast the host to EmMainActivity.
            if (_page?.DisplayedChild == 0 && Helper.IsAuthorizedWithAction(Constants.EmployeeTimeSheet, "", GlobalContext.PresentationManager.RoleRights))
            {
                Helper.ChangeLeftMenuSelection("TIME CARD", ((EmMainActivity)_mActivity).adapter.listViews);
                ((EmMainActivity)_mActivity).DisplayView("TIME CARD");
            }
            if (_page?.DisplayedChild == 1 && GlobalContext.PresentationManager.EnablePayroll)
            {
                Helper.ChangeLeftMenuSelection("PAY HISTORY", ((EmMainActivity)_mActivity).adapter.listViews);
                ((EmMainActivity)_mActivity).DisplayView("PAY HISTORY");
            }
            return false;
        }

        public void OnScrollChanged()
        {
            // Distance left to scroll is the paragraph height minus the scroll view height minus
            // the scroll offset. With a 1200 px paragraph, an 800 px view and scrollY 400, the
            // result is 0, so the agree button becomes opaque and enabled. This only happens when
            // the text is taller than the view.
            int scrollDist = _bioConsent.bioConsentParagraphTV.Height - _bioConsent.scrollview.Height - _bioConsent.scrollview.ScrollY;
            if (_bioConsent.bioConsentParagraphTV.Height > _bioConsent.scrollview.Height && scrollDist <= 0)
            {
                _bioConsent.agreementButton.Alpha = (float)1.0;
                _bioConsent.agreementButton.Enabled = true;
            }
        }

        public void RefreshImageFromServer()
        {
            // Called from a pool thread. When the service returns null, neither _userImage nor
            // _isImageSet changes.
            var imageData = _timeCardService.GetUserImage(GlobalContext.UserName, GlobalContext.Password,
                                                          GlobalContext.UserType);
            if (imageData != null)
            {
                var imgbitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
                _mActivity.RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(_mActivity, () =>
                    {
                        // The bytes are assigned on the UI thread, and the set flag is written
                        // back on the calling thread.
                        _userImage = imageData;
                    });
                });
                _isImageSet = true;
            }
        }

        private void LoadNetPayCheck()
        {
            // Reads the newest check from the local database at tap time. Net pay is appended with
            // decimal.ToString, so 1234.56 shows as "$1234.56" with no grouping, and no check
            // shows "$0".
            _lastCheck = GetLastCheck();
            string netpay = _lastCheck != null ? "$" + _lastCheck.NetPay.ToString() : "$0";
            _lastPayTv.Text = netpay;
        }

        /// <summary>
        /// Runs on a pool thread from OnActivityResult. Success is decided by the message
        /// containing "Successful punch", not by Item1. On success it updates the last-punch views
        /// on the UI thread and, on another pool thread, stores the new status and starts or stops
        /// location tracking; on failure it only builds an error box. The box is shown by a final
        /// post queued after the one that builds it.
        /// </summary>
        private void PostPunch(Tuple<EmPunchFragment.PunchTaskResult, string, PunchStatusEnum> confirmation, string punchType, string job, string coordinates)
        {

            CustomMessageBox? messagebox = null;

            if (confirmation.Item2.Contains("Successful punch"))
            {
                _mActivity.RunOnUiThread(() =>
                {
                    messagebox = new CustomMessageBox(_mActivity, "Successful punch", confirmation.Item2,
                                                                        CustomMessageBox.MessageType.Success, false, true, false, "", "Ok", false, null,
                                                                        () => { messagebox.Close(); });

                    // The shown punch time comes from EmPunchFragment.now, not from
                    // _currentDateTime.
                    DateTime punchTime = EmPunchFragment.now;
                    Color color = Color.Black;

                    //If Clock-out, change time stamp colors to blue
                    if (punchType.Equals("Punch Out") && !confirmation.Item2.StartsWith("You clocked outside"))
                    {
                        color = Color.ParseColor("#0288D2");
                        _lastClockTitle.Text = "Out";
                        _punchButton.SetBackgroundResource(Resource.Drawable.EMHomeCircleShapeBlue);
                        _punchMessage = "Punch In";
                    }
                    //If Clock-In, change time stamp colors to green
                    else if (punchType.Equals("Punch In") && !confirmation.Item2.StartsWith("You clocked outside"))
                    {
                        color = Color.ParseColor("#2CA14C");

                        _lastClockTitle.Text = "In";
                        _punchMessage = "Punch Out";
                        _punchButton.SetBackgroundResource(Resource.Drawable.EmHomeCircleShapeGreen);
                    }
                    // The color stays black when the type is neither Punch In nor Punch Out, or
                    // when the message starts with "You clocked outside". The view colors, title
                    // and button are then left untouched, but the day, date and time below still
                    // change.
                    if (color != Color.Black)
                    {
                        _lastPunchTextView.SetTextColor(color);
                        _lastClockTitle.SetTextColor(color);
                        _dayBottomTextView.SetTextColor(color);
                        _lastClock.SetTextColor(color);
                        _empDashboardTimeTv.SetTextColor(color);
                    }

                    _dayBottomTextView.Text = punchTime.ToString("dddd");
                    _lastClock.Text = punchTime.ToString("MM/dd/yyyy");
                    _empDashboardTimeTv.Text = TimeTools.GetTimeFormat(
                        punchTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                });

                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    // Item3 is the status before the punch. Every type except Transfer Punch flips
                    // it: Out becomes In, and any other value becomes Out. A transfer keeps the
                    // status as it was.
                    PunchStatusEnum punchStatus = confirmation.Item3;
                    if (punchType != "Transfer Punch")
                        punchStatus = punchStatus == PunchStatusEnum.Out ? PunchStatusEnum.In : PunchStatusEnum.Out;

                    // Stored locally with UTC time and the source name OnActivityResult, so the
                    // saved punch history reflects this change.
                    var newRecord = new PunchStatusRecord
                    {
                        TimeEntered = DateTime.UtcNow,
                        PunchStatusEnum = (int)punchStatus,
                        Source = "OnActivityResult",
                    };
                    DataContext.InsertPunchStatusRecord(newRecord);

                    // Job-location tracking is checked only for a punch in when tracking is
                    // enabled and GPS is required. Every other outcome stops the tracking service
                    // and switches the singleton selector to background mode.
                    if (punchStatus == PunchStatusEnum.In
                        && GlobalContext.PresentationManager.EnableLocationTracking
                         && !GlobalContext.PresentationManager.DoNotRequireGPSOnMobile)
                    {
                        await LocationTools.CheckIfNeedsToTrackJobLocationAsync(_mActivity.Application, job, coordinates).ConfigureAwait(false);

                    }
                    else
                    {
                        JobLocationTrackingService.StopServiceIfNeeded();
                        SingletonSelector.ForceSetSingletonMode(Activity, SingletonMode.Background);
                    }

                });
            }
            else
            {
                _mActivity.RunOnUiThread(() =>
                {
                    messagebox = new CustomMessageBox(_mActivity, "Error", confirmation.Item2,
                                                                        CustomMessageBox.MessageType.Error, false, true, false, "", "Ok", false, null,
                                                                        () => messagebox.Close());
                });
            }
            _mActivity.RunOnUiThread(() =>
            {
                // This post is queued after the one that creates the box, and the UI thread runs
                // them in that order, so the box exists by the time it is shown.
                messagebox.Show();
            });
        }

        /// <summary>
        /// Binds every view field from the view inflated in OnCreateView. An ID missing from the
        /// layout leaves its field null, because FindViewById returns null for it.
        /// </summary>
        private void FindViews()
        {
            _lastPunchTextView = _mView.FindViewById<TextView>(Resource.Id.LastPunch);
            _btnToggle = _mView.FindViewById<Button>(Resource.Id.btnToggle);
            _btnNotifications = _mView.FindViewById<ImageButton>(Resource.Id.EmNotificationShadowIB);
            _btnNotificationIcon = _mView.FindViewById<Button>(Resource.Id.EmNotificationBtnIcon);
            _viewDetailsButton = _mView.FindViewById<Button>(Resource.Id.EmHomeViewDetailsBtn);

            _lastPayButton = _mView.FindViewById<Button>(Resource.Id.LastPayHeaderButton);
            _currentHoursButton = _mView.FindViewById<Button>(Resource.Id.CurrentHoursHeaderButton);
            _hourTextView = _mView.FindViewById<TextView>(Resource.Id.EmHomeHourTextView);
            _greetingsTextView = _mView.FindViewById<TextView>(Resource.Id.EmHomeGreetingTextView);
            _dayTextView = _mView.FindViewById<TextView>(Resource.Id.EmHomeDayTextView);
            _dayBottomTextView = _mView.FindViewById<TextView>(Resource.Id.dayOfWeekTVTop);
            _workedHoursTv = _mView.FindViewById<TextView>(Resource.Id.EmHomeScheduleHoursTextView);
            _chartHoursTV = _mView.FindViewById<TextView>(Resource.Id.hoursTV);
            _lastPayTv = _mView.FindViewById<TextView>(Resource.Id.EmHomeScheduleDateTextView);
            _lastClock = _mView.FindViewById<TextView>(Resource.Id.lastClockDate);

            _centerChartTextView = _mView.FindViewById<TextView>(Resource.Id.EmHomeDatetextView);
            _empDashboardTimeTv = _mView.FindViewById<TextView>(Resource.Id.empDashboardTimeTv);
            _bottomPunchRL = _mView.FindViewById<RelativeLayout>(Resource.Id.bottomPunchRL);
            _page = (ViewFlipper)_mView.FindViewById(Resource.Id.EmInOutPageFlipper);
            _currentHoursPlotView = _mView.FindViewById<PlotView>(Resource.Id.EmHomePlotView);
            _lastPayPlotView = _mView.FindViewById<PlotView>(Resource.Id.LastPayChartPlot);
            _punchButton = _mView.FindViewById<Button>(Resource.Id.EmPunchButton);
            _lastClockTitle = _mView.FindViewById<TextView>(Resource.Id.lastClockTitle);
            _employeeDashbordtxtCurrentPayPeriod = _mView.FindViewById<TextView>(Resource.Id.EmployeeDashbordtxtCurrentPayPeriod);
            _tasksIB = _mView.FindViewById<ImageButton>(Resource.Id.EmTasksIB);
            _announcementsIB = _mView.FindViewById<ImageButton>(Resource.Id.EmAnnouncementsIB);
            _weatherIV = _mView.FindViewById<ImageView>(Resource.Id.weatherIV);
            _temperatureValTV = _mView.FindViewById<TextView>(Resource.Id.temperatureValTV);

            _weatherRL = _mView.FindViewById<RelativeLayout>(Resource.Id.EmHomeWeatherIconRippleRL);
            _weatherTV = _mView.FindViewById<TextView>(Resource.Id.weatherTV);

            _weatherTempIconRL = _mView.FindViewById<RelativeLayout>(Resource.Id.EmHomeWeatherTempIconRippleRL);
            _taskNotificationIcon = _mView.FindViewById<Button>(Resource.Id.EmTasksBtnIcon);
            _announcementNotificationIcon = _mView.FindViewById<Button>(Resource.Id.EmAnnouncementBtnIcon);
            _weatherParentRL = _mView.FindViewById<RelativeLayout>(Resource.Id.EmHomeWeatherRL);
            _tempViewDivider = _mView.FindViewById<View>(Resource.Id.ViewDivider);
            _maskPayIV = _mView.FindViewById<ImageView>(Resource.Id.maskPayIV);
        }

        /// <summary>
        /// Keeps the side menu in line with this page: HOME is selected if another fragment is
        /// marked selected. When the profile or preferences arrow is showing, drawer item 0 is
        /// checked, both header rows are cleared and dimmed to 0.5 alpha, and both arrows are
        /// hidden. If both arrows are already hidden, it returns early. A host without an adapter
        /// is left alone.
        /// </summary>
        private void AdjustMenuAndArrows()
        {
            var parentActivity = _mActivity as EmMainActivity;
            var adapter = parentActivity.adapter;
            if (adapter != null)
            {
                if (!parentActivity.selectedFragment.Equals("HOME"))
                {
                    //Header icon not show selected but actual fragment shows
                    Helper.ChangeLeftMenuSelection("HOME", adapter.listViews);
                }
                if (adapter.profileArrow != null)
                {
                    if (adapter.profileArrow.Visibility == ViewStates.Gone
                        && adapter.preferencesArrow.Visibility == ViewStates.Gone)
                    {
                        return;
                    }

                    _logger.AddDebugRecord("EmHomeFragmentLogger", "ChangeMenuSelection");

                    Helper.ChangeLeftMenuSelection("HOME", adapter.listViews);
                    adapter.m_DrawerList.SetItemChecked(0, true);
                    adapter.m_DrawerList.SetSelection(0);

                    adapter.profileLinearLayout.SetBackgroundColor(Color.Transparent);
                    adapter.profileImageView.Alpha = 0.5f;
                    adapter.profileArrow.Visibility = ViewStates.Gone;

                    adapter.preferencesLinearLayout.SetBackgroundColor(Color.Transparent);
                    adapter.preferencesImageView.Alpha = 0.5f;
                    adapter.preferencesArrow.Visibility = ViewStates.Gone;

                    _logger.AddDebugRecord("EmHomeFragmentLogger", "FinishedChangeMenuSelection");
                }
            }
        }

        /// <summary>
        /// Both requests are awaited on a pool thread, and the views are updated on the UI thread.
        /// The weekly forecast is kept for the popup only when it arrives. The temperature block is
        /// shown only when the hourly forecast arrives and its first period can be read.
        /// </summary>
        private void WeatherInfo()
        {
            ThreadPool.QueueUserWorkItem(async o =>
            {
                var client = new WeatherClient();
                WeatherForecastModel? weatherForecast = await client.MakeRequest(_latitude, _longitude).ConfigureAwait(false);
                WeatherForecastHourlyModel? weatherHourlyForecast = await client.ForecastHourly().ConfigureAwait(false);
                var hourlyForecast = 0;

                if (weatherForecast != null)
                {
                    _weekForecast = weatherForecast.Properties.periods;
                }

                _mActivity.RunOnUiThread(() =>
                {
                    if (weatherHourlyForecast != null)
                    {
                        try
                        {
                            // The first hourly period is used as the current temperature, so a
                            // value of 72 shows as "72°".
                            hourlyForecast = weatherHourlyForecast.Properties.periods[0].temperature;
                            _temperatureValTV.Text = hourlyForecast.ToString() + "°";

                            // The icon set follows the greeting text, so a morning or afternoon
                            // greeting gets day icons. Any other text, including an empty greeting
                            // before the employee loads, gets night icons.
                            if (_greetingsTextView.Text.Contains("Good Morning") || _greetingsTextView.Text.Contains("Good Afternoon"))
                            {
                                _weatherIV.SetImageResource(WeatherIconHelper.DayIcon(weatherHourlyForecast.Properties.periods.ElementAt(0).shortForecast));
                            }
                            else
                            {
                                _weatherIV.SetImageResource(WeatherIconHelper.NightIcon(weatherHourlyForecast.Properties.periods.ElementAt(0).shortForecast));
                            }
                            _weatherRL.Visibility = ViewStates.Gone;
                            _weatherTempIconRL.Visibility = ViewStates.Visible;
                        }
                        catch (Exception)
                        {
                            // Any failure reading the first period or setting the icon hides the
                            // whole weather block. The day text then gets a 100 dp width and a 23
                            // dp right margin.
                            _tempViewDivider.Visibility = ViewStates.Gone;
                            _weatherTempIconRL.Visibility = ViewStates.Gone;
                            _weatherParentRL.Visibility = ViewStates.Gone;
                            _weatherRL.Visibility = ViewStates.Gone;
                            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(Helper.ConvertDpToPixel(_mActivity, 100), RelativeLayout.LayoutParams.WrapContent);
                            lp.SetMargins(0, 0, Helper.ConvertDpToPixel(_mActivity, 23), 0);
                            _dayTextView.LayoutParameters = lp;
                        }
                    }
                    else
                    {
                        // A null hourly forecast shows the placeholder, whose tap asks the user to
                        // enable location services.
                        _weatherRL.Visibility = ViewStates.Visible;
                        _weatherTempIconRL.Visibility = ViewStates.Gone;
                    }
                });
            });
        }

        /// <summary>
        /// Delegates to HomeFragmentResultHandler with this fragment's activity and root view. Both
        /// OnCreateView and ReceivedNotification reach it.
        /// </summary>
        private void SetNotificationIcon() => HomeFragmentResultHandler.SetNotificationIcon(_mActivity, _mView);

        /// <summary>
        /// Runs on the LoadDataFromServer pool thread. It syncs checks into the local database,
        /// reads the newest one, builds the chart model off the UI thread, then posts the period
        /// text, the model and the dialog dismissal. It returns whether a check was found.
        /// </summary>
        private bool SetUpLastPayChart()
        {
            var layoutstoAdd = new Dictionary<int, LinearLayout>();

            ChecksSyncTask.LoadChecks(_timeCardService, GlobalContext.UserName, GlobalContext.Password,
                                      GlobalContext.UserType);
            _lastCheck = GetLastCheck();
            var lastPayPlotModel = MakeLastPayModel(_mActivity, layoutstoAdd, _lastCheck);

            _mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    if (_lastCheck != null)
                    {
                        // Builds the period range from both dates in short date format. It is
                        // shown now only if page 1 is already displayed; otherwise
                        // ButtonBottomBorder shows it when the user switches to that page.
                        _date = _lastCheck.PeriodBegin.Value.ToShortDateString() + " - " + _lastCheck.PeriodEnd.Value.ToShortDateString();
                        if (_page.DisplayedChild == 1)
                        {
                            _employeeDashbordtxtCurrentPayPeriod.Text = _date;
                        }
                    }

                    _lastPayPlotView.Model = lastPayPlotModel;

                    if (_dialog != null)
                    {
                        _dialog.Dismiss();
                    }
                });
            });

            if (_lastCheck != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the current pay period's hours, builds the ring chart model off the UI thread,
        /// then posts the total, the title and the model. On a null result it only dismisses the
        /// dialog and returns false.
        /// </summary>
        private bool SetUpPayPeriodChart()
        {
            _dashboardHours = null;
            string currentPay = _timeCardService.GetPaidHoursCurrentPay(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            _dashboardHours = EmployeeDashboardHours.GetInstance(currentPay);

            // Sums the hours of every entry, or gives zero when there are none. For example, 8
            // regular and 4.5 overtime give 12.5.
            decimal total = (_dashboardHours?.Hours.Any() == true ? _dashboardHours.Hours.Sum(x => x.Hours) : decimal.Zero);

            if (_dashboardHours == null)
            {
                _mActivity.RunOnUiThread(() => _dialog?.Dismiss());
                return false;
            }

            var currentHoursPlotModel = MakeCurrentHoursPlotModel(_dashboardHours);

            _mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    // In minutes format the total is shown through TimeTools. Otherwise it is
                    // rounded to two places, so 12.5 shows as "12.50".
                    if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                    {
                        _workedHoursTv.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(total);
                    }
                    else
                    {
                        _workedHoursTv.Text = Math.Round(total, 2).ToString("N2");
                    }

                    _employeeDashbordtxtCurrentPayPeriod.Text = _dashboardHours.Title;
                    _currentHoursPlotView.Model = currentHoursPlotModel;
                    if (_dialog != null)
                    {
                        _dialog.Dismiss();
                    }
                });
            });

            // Returns true only for positive total hours, so an empty or all-zero period lets
            // LoadDataFromServer open the last-pay page.
            return total > decimal.Zero;
        }

        private void TasksAndAnnoucementCount()
        {
            // Both counts are awaited on a pool thread, and the two badges are updated together on
            // the UI thread.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                var taskCount = await UserTasks.GetTaskCount().ConfigureAwait(false);
                int announcementCount = await AnnouncementsTask.GetAnnouncementCount().ConfigureAwait(false);

                _mActivity.RunOnUiThread(() =>
                {
                    // Counts below 1 hide the badge, so a zero count never shows.
                    if (taskCount < 1)
                    {
                        _taskNotificationIcon.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _taskNotificationIcon.Visibility = ViewStates.Visible;
                        _taskNotificationIcon.Text = taskCount.ToString();
                    }
                    if (announcementCount < 1)
                    {
                        _announcementNotificationIcon.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _announcementNotificationIcon.Visibility = ViewStates.Visible;
                        _announcementNotificationIcon.Text = announcementCount.ToString();
                    }
                });
            });
        }

        /// <summary>
        /// With two pages, ShowNext wraps from page 1 back to page 0, so each swipe direction
        /// alternates between the pages. With one page, nothing changes but the header styling is
        /// reapplied.
        /// </summary>
        private void SwipeLeft()
        {
            _page.SetInAnimation(_mActivity, Resource.Animation.slide_in_right);
            _page.SetOutAnimation(_mActivity, Resource.Animation.slide_out_left);
            _page.ShowNext();

            ButtonBottomBorder();
        }

        private void SwipeRight()
        {
            _page.SetInAnimation(_mActivity, Resource.Animation.slide_in_left);
            _page.SetOutAnimation(_mActivity, Resource.Animation.slide_out_right);
            _page.ShowPrevious();

            ButtonBottomBorder();
        }

        /// <summary>
        /// Opens a local database connection that the using block disposes, and returns the check
        /// with the latest CheckDate, or null when the table is empty. Being static lets the field
        /// initializer call it.
        /// </summary>
        private static Check? GetLastCheck()
        {
            Check? lastCheck;
            using (var sqlConnection = new DataContext().GetDataContextConnection())
            {
                lastCheck = sqlConnection.Table<Check>().OrderByDescending(a => a.CheckDate).FirstOrDefault();
            }
            return lastCheck;
        }

        /// <summary>
        /// Builds a ring chart. OxyPlot sizes each slice by its share of the total, so 8 and 4
        /// hours fill two-thirds and one-third of the circle. InnerDiameter 0.6 hollows the center,
        /// and empty labels with zero tick lengths hide all slice text.
        /// </summary>
        private static PlotModel MakeCurrentHoursPlotModel(EmployeeDashboardHours dashboardHours)
        {
            var myModel = new PlotModel();
            var pieSeries = new PieSeries
                            {
                                StrokeThickness = 0.0, InsideLabelPosition = 0.0, AngleSpan = 360, StartAngle = 0,
                                InnerDiameter = 0.6
                            };

            pieSeries.Title = "";
            pieSeries.OutsideLabelFormat = "";
            pieSeries.TickRadialLength = 0;
            pieSeries.TickHorizontalLength = 0;

            // One slice per hour entry, in the order the entries arrive, each colored by its
            // HourType.
            foreach (var hourEntry in dashboardHours.Hours)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(hourEntry.Hours))
                {
                    Fill = OxyColor.Parse(_colors[hourEntry.HourType])
                });

                string titleText = "";
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    titleText = TimeTools.GetHoursAndMinutesFromDecimalHours(hourEntry.Hours);
                }
                else
                {
                    titleText = Math.Round(hourEntry.Hours, 2).ToString("N2");
                }
            }

            // With no entries, a single neutral slice of 100 fills the ring so the chart is never
            // empty.
            if (dashboardHours.Hours.Any() == false)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(100))
                {
                    Fill = OxyColor.Parse("#D3D3D3")
                });
            }

            myModel.Series.Add(pieSeries);
            return myModel;
        }

        /// <summary>
        /// A null check gives a single neutral slice. Otherwise each amount that is positive gets
        /// its own exploded slice, sized by its share of the sum. With taxes 200, deductions 50,
        /// gross 1000 and net 750, gross takes half of the ring. A zero or negative amount gets no
        /// slice.
        /// </summary>
        private static PlotModel MakeLastPayModel(Activity mActivity, Dictionary<int, LinearLayout> layoutstoAdd, Check? lastCheck)
        {
            var myModel = new PlotModel();
            var pieSeries = new PieSeries
                            {
                                StrokeThickness = 0.0, InsideLabelPosition = 0.0, AngleSpan = 360, StartAngle = 0,
                                InnerDiameter = 0.6
                            };
            pieSeries.OutsideLabelFormat = "";
            pieSeries.TickRadialLength = 0;
            pieSeries.TickHorizontalLength = 0;

            if (lastCheck == null)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(100))
                {
                    Fill = OxyColor.Parse("#D3D3D3"),
                    IsExploded = true
                });
                myModel.Series.Add(pieSeries);
                return myModel;
            }

            if (lastCheck.TotalEmployeeTaxes > decimal.Zero)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(lastCheck.TotalEmployeeTaxes))
                {
                    Fill = OxyColor.Parse("#01AEF0"),
                    IsExploded = true
                });
            }
            if (lastCheck.TotalDeductions > decimal.Zero)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(lastCheck.TotalDeductions))
                {
                    Fill = OxyColor.Parse("#840F9C"),
                    IsExploded = true
                });
            }
            if (lastCheck.GrossPay > decimal.Zero)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(lastCheck.GrossPay))
                {
                    Fill = OxyColor.Parse("#2CA14C"),
                    IsExploded = true
                });
            }
            if (lastCheck.NetPay > decimal.Zero)
            {
                pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(lastCheck.NetPay))
                {
                    Fill = OxyColor.Parse("#9DC867"),
                    IsExploded = true
                });
            }

            AddPieSliceForLastCheck(mActivity, lastCheck, "Gross", lastCheck.GrossPay);
            if (lastCheck.TotalHours > decimal.Zero)
            {
                AddPieSliceForLastCheck(mActivity, lastCheck, "Hours", lastCheck.TotalHours);
            }
            if (lastCheck.TotalEmployeeTaxes > decimal.Zero)
            {
                AddPieSliceForLastCheck(mActivity, lastCheck, "Taxes", lastCheck.TotalEmployeeTaxes);
            }
            if (lastCheck.TotalDeductions > decimal.Zero)
            {
                AddPieSliceForLastCheck(mActivity, lastCheck, "Deductions", lastCheck.TotalDeductions);
            }
            AddPieSliceForLastCheck(mActivity, lastCheck, "Net Pay", lastCheck.NetPay);

            myModel.Series.Add(pieSeries);
            return myModel;
        }

        /// <summary>
        /// Applies the app's two typefaces to the bound views. Only the last-punch caption and the
        /// clock title use the bold style.
        /// </summary>
        private void FontSetup()
        {
            _greetingsTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dayTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hourTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _lastPayButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _currentHoursButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _workedHoursTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _lastPayTv.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dayBottomTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _viewDetailsButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _centerChartTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _employeeDashbordtxtCurrentPayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _chartHoursTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _lastPunchTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Bold);
            _lastClockTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Bold);
            _empDashboardTimeTv.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _lastClock.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _weatherTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _temperatureValTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

        }

        /// <summary>
        /// Runs on a timer pool thread and does nothing until LoadDataFromServer has set _employee.
        /// </summary>
        private void OnTimeEvent(Object sender, ElapsedEventArgs e)
        {
            if (_employee != null)
            {
                UpdateDayTimeGreeting(_employee);
            }
        }

        /// <summary>
        /// Wires every click and touch handler once per view creation. All handlers except the
        /// weather placeholder's run their work through Helper.Debounce with the shared window. The
        /// notification handlers are removed before being added so they are not attached twice; the
        /// lambdas are new per call.
        /// </summary>
        private void SetupActions()
        {
            _btnNotifications.Click -= btnNotifications_Click;
            _btnNotificationIcon.Click -= btnNotifications_Click;
            _btnNotifications.Click += btnNotifications_Click;
            _btnNotificationIcon.Click += btnNotifications_Click;

            // The last-clock date and title both open the PUNCH view, and only when mobile
            // punching is allowed.
            _lastClock.Click += (a, b) => Helper.Debounce(() =>
            {
                if (GlobalContext.PresentationManager.AllowMobilePunch)
                    ((EmMainActivity)_mActivity).DisplayView("PUNCH");
            }, _debounceTimeInMiliseconds);

            _lastClockTitle.Click += (a, b) => Helper.Debounce(() =>
            {
                if (GlobalContext.PresentationManager.AllowMobilePunch)
                    ((EmMainActivity)_mActivity).DisplayView("PUNCH");
            }, _debounceTimeInMiliseconds);

            _currentHoursButton.Click += (a, b) => Helper.Debounce(() =>
            {
                _page.DisplayedChild = 0;
                ButtonBottomBorder();
            }, _debounceTimeInMiliseconds);

            _lastPayButton.Click += (a, b) => Helper.Debounce(() =>
            {
                // The last-pay page exists only when payroll kept it in the flipper, so with a
                // single child the click does nothing.
                if (_page.ChildCount > 1)
                {
                    _page.DisplayedChild = 1;
                    ButtonBottomBorder();
                }
            }, _debounceTimeInMiliseconds);

            _viewDetailsButton.Click += (a, b) => Helper.Debounce(() =>
            {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    ChartPopup popup;
                    // ViewAnimator sets non-displayed children to Gone, so this picks the chart of
                    // the page in view. When payroll is off, || stops before FindViewById, whose
                    // view was removed from the flipper.
                    if (!GlobalContext.PresentationManager.EnablePayroll || _page.FindViewById(Resource.Id.LastPayChartWrapperLayout).Visibility == ViewStates.Gone)
                    {
                        var myModel = MakeCurrentHoursPlotModel(_dashboardHours);
                        popup = new ChartPopup(_mActivity, myModel, _dashboardHours, _lastCheck, true);
                    }
                    else
                    {
                        var myModel = MakeLastPayModel(_mActivity, new Dictionary<int, LinearLayout>(), _lastCheck);
                        popup = new ChartPopup(_mActivity, myModel, _dashboardHours, _lastCheck, false);
                    }
                    popup.Show();
                });
            }, _debounceTimeInMiliseconds);

            _btnToggle.Click += (a, b) => Helper.Debounce(() =>
            {
                ((EmMainActivity)_mActivity).OpenSideMenu();
            }, _debounceTimeInMiliseconds);

            // Starts PunchDetail for a result under DashboardPunch, so its reply returns through
            // OnActivityResult into PostPunch. FinishingIntent is cleared before the start.
            _punchButton.Click += (a, b) => Helper.Debounce(() =>
            {
                if (GlobalContext.PresentationManager.AllowMobilePunch)
                {
                    _logger.AddDebugRecord("EmHomeFragment", "_punchButtonClick", new { CompanyEmployeeID = GlobalContext.UserName, CameraPermissionCheckResult = ContextCompat.CheckSelfPermission(_mActivity, "android.permission.CAMERA") });
                    var intent = new Intent();
                    PunchDetail.FinishingIntent = null;
                    intent.SetClass(Activity, typeof(PunchDetail));
                    intent.PutExtra("TopLable", _punchMessage);
                    // CurrentTime is the server-adjusted time formatted by DateTime.ToString in
                    // the current culture.
                    intent.PutExtra("CurrentTime", _currentDateTime.ToString());
                    intent.PutExtra("From", "EmHomeFragment");
                    StartActivityForResult(intent, DashboardPunch);
                }
            }, _debounceTimeInMiliseconds);

            // The flipper and both plot views forward their touches to the one gesture detector,
            // so a swipe over either chart still flips the page.
            _page.Touch += page_Touch;
            _mGestureDetector = new GestureDetector(this);
            _currentHoursPlotView.Touch += page_Touch;
            _lastPayPlotView.Touch += page_Touch;

            _tasksIB.Click += (a, b) => Helper.Debounce(() =>
            {
                var intent = new Intent();
                intent.SetClass(_mActivity, typeof(TasksActivity));
                StartActivity(intent);
            }, _debounceTimeInMiliseconds);

            _announcementsIB.Click += (a, b) => Helper.Debounce(() =>
            {
                var intent = new Intent();
                intent.SetClass(_mActivity, typeof(AnnouncementsActivity));
                StartActivity(intent);
            }, _debounceTimeInMiliseconds);

            // The placeholder is shown only when there is no weather, so its tap just explains
            // that location is needed. Debounce wraps only the message box, not the whole handler.
            _weatherRL.Click += (a, b) =>
            {
                CustomMessageBox? messagebox = null;

                Helper.Debounce(() =>
                {
                    messagebox = new CustomMessageBox(_mActivity, "Location Required", "Please enable location services to get weather data.",
                                                      CustomMessageBox.MessageType.Information, false, true, false, "", "Ok", false, null,
                                                      () => { messagebox.Close(); });
                    messagebox.Show();
                }, _debounceTimeInMiliseconds);

            };

            _weatherTempIconRL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Each tap toggles the same popup. It is built only on the first tap, so its
                    // list holds _weekForecast as it was at that time.
                    if (_weatherPopup != null && _weatherPopup.IsShowing)
                    {
                        _weatherPopup.Dismiss();
                    }
                    else
                    {
                        if (_popupView == null)
                        {
                            CreateWeatherPopup();
                        }

                        // Drops below the temperature area, shifted 70 px right and up by the
                        // area's height less 30. An area 120 px tall gives an upward shift of 90
                        // px.
                        _weatherPopup.ShowAsDropDown(_weatherTempIconRL, 70, -(_weatherTempIconRL.Height - 30));
                    }
                }, _debounceTimeInMiliseconds);

            };

            _maskPayIV.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The first tap loads net pay from the local database and opens the eye. The
                    // next tap writes "$****" and closes it.
                    if (!_maskLastPay)
                    {
                        LoadNetPayCheck();
                        _maskPayIV.SetImageResource(Resource.Drawable.EyeOpenIV);
                        _maskLastPay = true;
                    }
                    else
                    {
                        _lastPayTv.Text = "$****";
                        _maskPayIV.SetImageResource(Resource.Drawable.EyeCloseIV);
                        _maskLastPay = false;
                    }
                }, _debounceTimeInMiliseconds);
            };
        }

        /// <summary>
        /// The popup is as wide as its parent, since -1 is Android's match-parent value. Its height
        /// is two-thirds of the display, so a 1800 px screen gives 1800 - 600 = 1200 px. The list
        /// shows forecast periods two per row.
        /// </summary>
        private void CreateWeatherPopup()
        {
            _popupView = _mActivity.LayoutInflater.Inflate(Resource.Layout.WeatherPopupLayout, null);
            var display = _mActivity.WindowManager.DefaultDisplay;
            var size = new Point();

            display.GetSize(size);

            var height = size.Y;
            var width = -1;

            _weatherPopup = new PopupWindow(_popupView, width, height - (height / 3));
            _weatherPopup.Focusable = true;
            _weatherPopup.OutsideTouchable = false;

            var weatherForecastList = _weatherPopup.ContentView.FindViewById<ListView>(Resource.Id.weatherForecastList);

            var groupedPeriodForecast = new Dictionary<int, List<WeatherForecastModel.PeriodProperties>>();
            var counter = 0;
            if (_weekForecast != null)
            {
                // Periods are paired by index, (0,1), (2,3) and so on. Fourteen periods give seven
                // rows; with thirteen, the loop stops when i reaches 12, so the last period is
                // left out.
                for (var i = 0; i + 1 < _weekForecast.Count; i = i + 2)
                {
                    var forecast = new List<WeatherForecastModel.PeriodProperties>();

                    forecast.Add(_weekForecast.ElementAt(i));
                    forecast.Add(_weekForecast.ElementAt(i + 1));

                    groupedPeriodForecast[counter] = forecast;
                    counter++;
                }
            }

            var weatherForecastAdapter = new WeatherForecastAdapter(_mActivity, groupedPeriodForecast, _greetingsTextView.Text);
            weatherForecastList.Adapter = weatherForecastAdapter;
        }

        /// <summary>
        /// Recomputes the server-adjusted time from the stored offset, picks a greeting from its
        /// hour and posts the greeting, clock and date together. Hours 0–3 and 20–23 give Good
        /// Evening, 4–11 Good Morning and 12–19 Good Afternoon: hour 3 is evening, 4 morning, 12
        /// afternoon, 20 evening.
        /// </summary>
        private void UpdateDayTimeGreeting(EmployeeDirectory employee)
        {
            //Update Clock-in-hour
            _currentDateTime = DateTime.Now + _serverTimeOffset;
            var nowHr = _currentDateTime.Hour;

            // Only the first space-separated word of the name is used. A name without spaces is
            // used whole.
            var parts = employee.Name.Split(" ");
            var name = parts[0];
            _mActivity.RunOnUiThread(() =>
            {
                if (nowHr <= 3 || nowHr >= 20)
                {
                    _greetingsTextView.Text =  $"Good Evening, {name}";
                }
                else if (nowHr < 12)
                {
                    _greetingsTextView.Text = $"Good Morning, {name}";
                }
                else
                {
                    _greetingsTextView.Text = $"Good Afternoon, {name}";
                }
                _hourTextView.Text = TimeTools.GetTimeFormat(_currentDateTime, Helper.RetrieveSettings(_mActivity, Constants.SettingHourFormat));
                _dayTextView.Text = TimeTools.GetDateFormat(_currentDateTime);
            });
        }

        private static void AddPieSliceForLastCheck(Activity mActivity, Check lastCheck, String title, decimal amount)
        {
            var textView = new TextView(mActivity);

            if (title != "Gross" && title != "Hours" && title != "Pay Date")
            {
                textView.TextSize = 15.0F;
                textView.SetPadding(0, 30, 0, 0);
            }
            else
            {
                textView.TextSize = 17.0F;
                textView.SetPadding(0, 10, 0, 20);
            }
            textView.SetTextColor(Color.Black);

            string amountText = amount.ToString("C");
            if (title == "Hours")
            {
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    amountText = TimeTools.GetHoursAndMinutesFromDecimalHours(amount);
                }
                else
                {
                    amountText = Math.Round(amount, 2).ToString("N2");
                }
            }

            if (title == "Pay Date")
            {
                amountText = lastCheck.CheckDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Opens the notifications screen for a result, using the request code from
        /// HomeFragmentResultHandler.
        /// </summary>
        private void btnNotifications_Click(object sender, EventArgs e) => Helper.Debounce(() =>
        {
            var intent = new Intent();
            intent.SetClass(_mActivity, typeof(NotificationsActivity));
            StartActivityForResult(intent, HomeFragmentResultHandler.RequestNotificationIcon);
        }, _debounceTimeInMiliseconds);

        /// <summary>
        /// Styles the header to match the displayed page. Page 0 shows the pay-period title and
        /// highlights the current-hours button; page 1 shows _date when it is set and highlights
        /// the last-pay button. The other button gets a flat fill.
        /// </summary>
        private void ButtonBottomBorder()
        {
            var currentPage = _page.DisplayedChild;

            // The drawable ID is read by name through reflection on the generated
            // Resource.Drawable class each call. A missing field would throw here.
            var homeMenuBtnBottomStroke = (int)typeof(Resource.Drawable).GetField("HomeMenuButtonBottomStroke").GetValue(null);

            if(currentPage == 0)
            {
                // _dashboardHours is null until SetUpPayPeriodChart succeeds. Before then, page 0
                // keeps whatever title the label already has.
                if(_dashboardHours != null)
                {
                    _employeeDashbordtxtCurrentPayPeriod.Text = _dashboardHours.Title;
                }
                _lastPayButton.SetBackgroundColor(Color.ParseColor("#FCFCFC"));
                _currentHoursButton.SetBackgroundResource(homeMenuBtnBottomStroke);
            }

            if(currentPage == 1)
            {
                if (!string.IsNullOrEmpty(_date))
                {
                    _employeeDashbordtxtCurrentPayPeriod.Text = _date;
                }
                _currentHoursButton.SetBackgroundColor(Color.ParseColor("#FCFCFC"));
                _lastPayButton.SetBackgroundResource(homeMenuBtnBottomStroke);
            }
        }

        /// <summary>
        /// Looks up the employee row for the selected employee ID in the local database, and
        /// returns null when none is cached.
        /// </summary>
        private EmployeeDirectory? GetEmployee()
        {
            using (var sqlConnection = new DataContext().GetDataContextConnection())
            {
                return sqlConnection.Table<EmployeeDirectory>().Where(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).FirstOrDefault();
            }
        }

        private void page_Touch(object sender, View.TouchEventArgs e)
        {
            // Every touch on the flipper or a chart goes through the detector, which calls OnFling
            // and OnSingleTapUp above. The detector is created in SetupActions, in the same call
            // that attaches this handler.
            _mGestureDetector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Raised through NotificationHelper while the fragment is resumed, and called directly
        /// once from OnResume.
        /// </summary>
        private void ReceivedNotification(object sender, EventArgs e) => SetNotificationIcon();

        public void MockLocationDetected()
        {

        }

        /// <summary>
        /// Only stores the new coordinates for the next WeatherInfo call; nothing is fetched again
        /// here. newAddress and locationDisabled are not used.
        /// </summary>
        public void OnAddressChanged(string newAddress, bool locationDisabled, BestLocation.Location loc)
        {
            _latitude = loc.Latitude.ToString();
            _longitude = loc.Longitude.ToString();
        }
    }
}
