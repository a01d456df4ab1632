/*
 * Drives the supervisor home screen. It inflates the layout and binds its widgets, then starts
 * background work on the thread pool: yesterday's and today's day status, report and directory
 * sync, weather, task and announcement counts, and live employee status, with view updates applied
 * through RunOnUiThread. The day-status counts feed a stacked pair of Telerik bar charts and an
 * OxyPlot doughnut, and live-status entries become Google Map markers once the map reports ready.
 * Touches on the pages and on the map and chart buttons go through one GestureDetector, and shared
 * flags decide whether a fling flips the page, toggles map and chart, or a tap opens daily
 * details. A 30-second timer refreshes the greeting and clock until OnDestroy stops it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AuditApp.Android;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using static ZalroTro.Mobile.Android.UI.Tools.Locations.BestLocation;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using Java.Lang;
using AlertDialog = Android.App.AlertDialog;
using Environment = Android.OS.Environment;
using Exception = System.Exception;
using Math = System.Math;
using Object = Java.Lang.Object;
using String = System.String;
using Location = ZalroTro.Mobile.Android.UI.Tools.Locations.BestLocation.Location;
using Com.Telerik.Widget.Palettes;
using Java.Util;
using Com.Telerik.Widget.Chart.Visualization.Common;
using Com.Telerik.Widget.Chart.Visualization.CartesianChart;
using Com.Telerik.Widget.Chart.Engine.Databinding;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using Com.Telerik.Widget.Chart.Visualization.CartesianChart.Axes;
using BarSeries = Com.Telerik.Widget.Chart.Visualization.CartesianChart.Series.Categorical.BarSeries;
using Android.Support.CustomView.Widget;
using Android.Support.V7.App;
using Java.Security;
using ZalroTro.Mobile.Android.Classes;
using Timer = System.Timers.Timer;
using System.Timers;
using WebService;
using ZalroTro.Presentation.Mobile;



#endregion

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Implements the gesture, address and map-ready callbacks itself, so m_GestureDetector and
    /// GetMapAsync are both handed this instance.
    /// </summary>
    public class SvHomeFragment : Fragment, GestureDetector.IOnGestureListener, IAddressListener,
    IOnMapReadyCallback
    {
        /// <summary>
        /// Service client reused for day-status queries, image deletion and the report and
        /// directory sync tasks. GetDayStatus returns its string directly, which is why
        /// OnCreateView calls it from a thread-pool work item rather than on the UI thread.
        /// </summary>
        WebService.MyTimeCardService _timeCardService = new WebService.MyTimeCardService();

        /// <summary>
        /// Profile image bytes, written only through the callback that OnActivityResult hands to
        /// HomeFragmentResultHandler.
        /// </summary>
        private byte[] _userImage;
        private ImageButton chartButton;
       
        private ImageButton mapButton;
        
        private ImageButton btnNotifications;
        private ImageButton tasksIB;
        private ImageButton announcementsIB;
        private ImageView weatherIV;
        private Button currentHoursButton;
        private Button lastPayButton;
        private Button btnNotificationIcon;
        private Button btnToggle;
        private Button taskNotificationIcon;
        private Button announcementNotificationIcon;
        private PlotView currentHoursPlotView;
        private TextView greetingsTextView;
        private TextView hourTextView;
        private TextView dayTextView;
        private TextView inLabelTv;
        private TextView outLabelTv;
        private TextView absenceLabelTv;
        private TextView temperatureValTV;
        private TextView weatherTV;
        private TextView inTv;
        private TextView outTv;
        private TextView inBarTv;
        private TextView outBarTv;
        private TextView absenceBarTv;
        private TextView noPunchChartTv;
        private TextView inChartTv;
        private TextView outChartTv;
        private TextView centerChartHoursTextView;
        private TextView hoursTextView;
        private RelativeLayout weatherRL;
        private RelativeLayout weatherTempIconRL;
        private RelativeLayout weatherParentRL;
        /// <summary>
        /// Set to true by the result-handler callback when a profile image is applied.
        /// </summary>
        private bool isImageSet;
        /// <summary>
        /// Created in SetupActions with this fragment as listener. Both touch handlers forward raw
        /// events to it, so OnFling and OnSingleTapUp below fire only for the views wired there.
        /// </summary>
        private GestureDetector m_GestureDetector;

        /// <summary>
        /// Host activity captured in OnAttach, which the lifecycle runs before OnCreateView. Most
        /// methods use it for RunOnUiThread, as a Context, or cast it to SvMainActivity.
        /// </summary>
        private Activity mActivity;
        

        /// <summary>
        /// Stays null until the UI-thread part of OnMapReady assigns it. OnAddressChanged checks
        /// it, so address updates that arrive before then are ignored.
        /// </summary>
        private GoogleMap map;

        private LinearLayout mapContainer;
        private LinearLayout chartLayout;
        private LinearLayout mapPunchDetail;
        private LinearLayout chartPunchDetail;

        private LinearLayout employeeDashbordBottomLeftLayout;

        
        private LinearLayout noPunchLL;
        private LinearLayout outLL;
        private LinearLayout inLL;
        

        /// <summary>
        /// Fragment that InitializeGoogleMap adds into map_container.
        /// </summary>
        private MapFragment mapFrag;
        /// <summary>
        /// Set by MockLocationDetected.
        /// </summary>
        private bool mockLocationDetected;
        private View mView;
        /// <summary>
        /// Inflated weather popup content. A non-null value tells the temperature click that
        /// CreateWeatherPopup already ran, so the popup is built once and reused.
        /// </summary>
        private View popupView;
        /// <summary>
        /// 30-second timer started at the end of OnCreateView and stopped in OnDestroy. Its Elapsed
        /// events arrive on a thread-pool thread, so UpdateDayTimeGreeting marshals its work to the
        /// UI thread.
        /// </summary>
        private Timer myTimer;

        /// <summary>
        /// Flipper whose DisplayedChild drives the tab underline in ButtonBottomBorder. It also
        /// chooses the qualifier GoToDailyDetails passes to DisplayView: empty for child 0 and
        /// "Yesterday" for child 1.
        /// </summary>
        private ViewFlipper page;

        /// <summary>
        /// Device coordinates as strings, filled in OnCreateView from the last known address and
        /// read by WeatherInfo.
        /// </summary>
        private string latitude;
        private string longitude;

        /// <summary>
        /// Receives the latest coordinates as strings from OnAddressChanged.
        /// </summary>
        private ZalroTro.Mobile.Shared.Models.LocationEntity locationEntity = new LocationEntity();
                /// <summary>
                /// Maps each Google Maps marker id to its live-status entry, so the shared
                /// MarkerPopupAdapter can find the entry behind a marker's info window.
                /// </summary>
                private Dictionary<String, LiveStatusEntry> markerData = new Dictionary<String, LiveStatusEntry>();

        /// <summary>
        /// Becomes true once a touch reaches the page or the plot view. OnFling then flips pages
        /// instead of toggling map and chart, and it resets the flag after the swipe.
        /// </summary>
        private bool viewpagerSwipe = false;

        /// <summary>
        /// Set by the map button click so that the GoToDailyDetails call following the same touch
        /// does not navigate. GoToDailyDetails clears both flags on every call.
        /// </summary>
        private bool mapButtonClicked = false;

        /// <summary>
        /// Chart-button counterpart of mapButtonClicked, with the same one-shot suppression.
        /// </summary>
        private bool chartButtonClicked= false;


        /// <summary>
        /// Status built from the service reply for the previous calendar day; its counts size the
        /// bar charts and fill their numeric labels. It is assigned on a background thread before
        /// the chart builders run on the UI thread.
        /// </summary>
        private DayStatus yesterdayDayStatus;
        /// <summary>
        /// Today's status, which feeds the absence percentage, the In, Out and No Punch captions,
        /// and the doughnut slices.
        /// </summary>
        private DayStatus todayDayStatus;

        /// <summary>
        /// Built lazily by CreateWeatherPopup; the temperature click toggles it between shown and
        /// dismissed.
        /// </summary>
        private PopupWindow weatherPopup;
        /// <summary>
        /// Daily forecast periods stored by WeatherInfo on a background thread. The field stays
        /// null when the forecast request returns null, and while it is null the popup cannot open.
        /// </summary>
        private List<ZalroTro.Mobile.Shared.Models.WeatherForecastModel.PeriodProperties> weekForecast;

        /// <summary>
        /// Passed along to HomeFragmentResultHandler with every OK activity result.
        /// </summary>
        private String tempFileName = "";
        private View tempViewDivider;
        /// <summary>
        /// Static, so the last tapped punch category (In, Out or No Punch) remains available after
        /// navigation. The row click handlers set it just before calling GoToDailyDetails.
        /// </summary>
        public static string punchType;
        /// <summary>
        /// Builds and returns the view synchronously; day status, server sync, weather, counts and
        /// live map data load afterwards in parallel. SetupLayout must come first, because every
        /// later step dereferences the fields it binds.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                View view = base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.SupervisorHomeFragment, container, false);

                Helper.CheckChangeInGoogleEmail(mActivity);

                // Moves the side-menu selection to HOME when the activity's selected fragment says
                // otherwise.
                if (!((SvMainActivity)mActivity).selectedFragment.Equals("HOME"))
                {
                    Helper.ChangeLeftMenuSelection("HOME", ((SvMainActivity)mActivity).adapter.listViews);
                }
                SetupLayout();
            
                SetNotificationIcon();

                // Shows the clock immediately instead of waiting for the first 30-second timer
                // tick.
                hourTextView.Text = TimeTools.GetTimeFormat(DateTime.Now, Helper.RetrieveSettings(mActivity, Constants.SettingHourFormat));
                dayTextView.Text = TimeTools.GetDateFormat(DateTime.Now);

                // LoadDataFromServer starts the sync tasks off the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    Helper.ActionWrapper(mActivity, LoadDataFromServer);
                });

                // Subscribed before Run, so a missing app store found during the run is reported
                // as a toast.
                AuditApp.Android.AndroidPlaystoreAudit.Instance.AppStoreNotFound += (sender, e) =>
                {
                    Toast.MakeText(mActivity, "Cannot find appstore", ToastLength.Long).Show();
                };

                AuditApp.Android.AndroidPlaystoreAudit.Instance.Run(mActivity);

                // Fetches yesterday first, then today, with blocking calls. The charts are built
                // on the UI thread only after both statuses are parsed, because the chart builders
                // read both.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    Helper.ActionWrapper(mActivity, () =>
                    {
                        string yesterday = _timeCardService.GetDayStatus(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, DateTime.Now.Date.AddDays(-1));
                        yesterdayDayStatus = DayStatus.GetInstance(yesterday);

                        string today = _timeCardService.GetDayStatus(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, DateTime.Now.Date);
                        todayDayStatus = DayStatus.GetInstance(today);

                        // Gives the absence share of today's punches. For example, In 6, Out 2 and
                        // Absence 2 make a total of 10, and 2 / 10 * 100 = 20. When the total is
                        // zero the guard leaves the result at 0, so there is no division by zero.
                        var total = todayDayStatus.InCount + todayDayStatus.OutCount + todayDayStatus.AbsenceCount;
                        decimal result = 0;
                        if (total > 0)
                        {
                            result = ((decimal)todayDayStatus.AbsenceCount / (decimal)total) * 100;
                        }

                        mActivity.RunOnUiThread(() =>
                        {
                            // The int cast truncates, so an absence share of 33.33 displays as "33
                            // %".
                            centerChartHoursTextView.Text = ((int)result).ToString() + " %";
                            TelerikBarChart();
                            OxyPlotDoughnutChart();
                        });
                    });
                });
            
            // Weather needs coordinates, so it is requested only when the device is online and a
            // last known address exists. Otherwise the placeholder that asks for location is
            // shown.
            Location location = (AppStatusTools.IsOnline() ? LocationListenerSingleton.GetInstance().LastKnownAddress : null);
            if (location != null)
            {
                latitude = location.Latitude.ToString();
                longitude = location.Longitude.ToString();
                WeatherInfo();
                // WeatherInfo sets these visibilities again when its result arrives, and may hide
                // the whole weather area on failure.
                weatherRL.Visibility = ViewStates.Gone;
                weatherTempIconRL.Visibility = ViewStates.Visible;
            }
            else
            {
                weatherRL.Visibility = ViewStates.Visible;
                weatherTempIconRL.Visibility = ViewStates.Gone;
            }

                // These calls start more background loads and wire input; InitializeGoogleMap
                // leads asynchronously to OnMapReady.
                TasksAndAnnoucementCount();
                InitializeGoogleMap();
                
                SetupActions();
                
                SetupFonts();

                ButtonBottomBorder();

                // The 30000 ms interval fires OnTimeEvent every 30 seconds. Removing the handler
                // before adding it keeps the subscription single.
                myTimer = new System.Timers.Timer(30000);
                myTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimeEvent);
                myTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimeEvent);
                myTimer.Interval = 30000;
                myTimer.Enabled = true;
                myTimer.Start();               
            });
            return mView;
        }

        /// <summary>
        /// Forwards only OK results. The handler gets callbacks that set isImageSet and _userImage,
        /// plus the profile_pic id. Any exception is saved through DataContext.SaveException
        /// instead of propagating.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (resultCode == Result.Ok)
                {
                    var handler = new HomeFragmentResultHandler(mActivity, this.mView, () => isImageSet = true, (byte[] x) => _userImage = x, Resource.Id.profile_pic);
                    handler.HandleActivityResult(requestCode, data, tempFileName);
                }
            }
            catch (Exception ex)
            {
                DataContext.SaveException("SvHomeFragment.OnActivityResult", ex);
            }
        }

        /// <summary>
        /// Unsubscribes so that notifications arriving while the fragment is paused do not touch
        /// its views.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            NotificationHelper.ReceivedNotification -= ReceivedNotification;
        }
        public override void OnResume()
        {
            base.OnResume();
            // Subscribes, then calls the handler once so the icon reflects anything received while
            // paused.
            NotificationHelper.ReceivedNotification += ReceivedNotification;
            ReceivedNotification(this, new EventArgs());
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        /// <summary>
        /// Address-listener callback that recentres the map on the new location at zoom 16, shows a
        /// single marker there, and records the coordinates in locationEntity. The camera objects
        /// are built on the calling thread; the map itself is touched only inside RunOnUiThread.
        /// </summary>
        public void OnAddressChanged(string newAddress, bool locationDisabled, Location loc)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                if (map != null && loc != null)
                {
                    Location currentLocation = loc;
                    LatLng latLng = new LatLng(currentLocation.Latitude, currentLocation.Longitude);
                    var builder = CameraPosition.InvokeBuilder();
                    builder.Target(latLng);
                    builder.Zoom(16);
                    CameraPosition cameraPosition = builder.Build();
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    mActivity.RunOnUiThread(()=>
                    {
                        // Clear removes every marker, including the live-status markers placed by
                        // PutLiveStatusEntriesOntoMap, before the device marker is added.
                        map.Clear();
                        map.MoveCamera(cameraUpdate);
                        var markerOpt = new MarkerOptions();
                        markerOpt.SetPosition(new LatLng(currentLocation.Latitude, currentLocation.Longitude));
                        var marker = map.AddMarker(markerOpt);
                    });
                }
                // Uses the same guard as the block above, so coordinates are recorded only when
                // the map exists as well.
                if (map != null && loc != null)
                {
                    Location currentLocation = loc;
                    locationEntity.Latitude = currentLocation.Latitude.ToString();
                    locationEntity.Longitude = currentLocation.Longitude.ToString();
                }
            });
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional because OnCreateView may not have reached the line that creates the
            // timer.
            myTimer?.Stop();
        }

        /// <summary>
        /// Setting the flag is the only effect of this method.
        /// </summary>
        public void MockLocationDetected()
        {
            mockLocationDetected = true;
        }

        /// <summary>
        /// Binds the widget fields from mView by resource id. A missing id leaves its field null,
        /// and anything in OnCreateView that reads these fields depends on this having run.
        /// </summary>
        private void SetupLayout()
        {
             currentHoursPlotView =  mView.FindViewById<PlotView>(Resource.Id.chart);
             mapButton =  mView.FindViewById<ImageButton>(Resource.Id.mapIcon);
             chartButton =  mView.FindViewById<ImageButton>(Resource.Id.chartIcon);
             mapContainer =  mView.FindViewById<LinearLayout>(Resource.Id.map_container);
             chartLayout =  mView.FindViewById<LinearLayout>(Resource.Id.chartLayout);
             noPunchChartTv =  mView.FindViewById<TextView>(Resource.Id.noPunchChartTv);
             chartPunchDetail =  mView.FindViewById<LinearLayout>(Resource.Id.chartPunchDetail);
             mapPunchDetail =  mView.FindViewById<LinearLayout>(Resource.Id.mapPunchDetail);
             inChartTv =  mView.FindViewById<TextView>(Resource.Id.inChartTv);
             outChartTv =  mView.FindViewById<TextView>(Resource.Id.outChartTv);
             centerChartHoursTextView =  mView.FindViewById<TextView>(Resource.Id.centerChartHoursTextView);
             hoursTextView =  mView.FindViewById<TextView>(Resource.Id.hoursTextView);
             inTv =  mView.FindViewById<TextView>(Resource.Id.inTv);
             outTv =  mView.FindViewById<TextView>(Resource.Id.outTv);
             inBarTv =  mView.FindViewById<TextView>(Resource.Id.inBarTv);
             outBarTv =  mView.FindViewById<TextView>(Resource.Id.outBarTv);
             absenceBarTv =  mView.FindViewById<TextView>(Resource.Id.absenceBarTv);
             inLabelTv =  mView.FindViewById<TextView>(Resource.Id.inLabelTv);
             outLabelTv =  mView.FindViewById<TextView>(Resource.Id.outLabelTv);
             absenceLabelTv =  mView.FindViewById<TextView>(Resource.Id.absenceLabelTv);

             employeeDashbordBottomLeftLayout = mView.FindViewById<LinearLayout>(Resource.Id.employeeDashbordBottomLeftLayout);
             noPunchLL =  mView.FindViewById<LinearLayout>(Resource.Id.noPunchLL);
             outLL =  mView.FindViewById<LinearLayout>(Resource.Id.outLL);
             inLL =  mView.FindViewById<LinearLayout>(Resource.Id.inLL);


            
            
             btnNotifications =  mView.FindViewById<ImageButton>(Resource.Id.btnNotifications);
             btnNotificationIcon =  mView.FindViewById<Button>(Resource.Id.btnNotificationIcon);
             btnToggle  =  mView.FindViewById<Button>(Resource.Id.btnToggle);


        
             greetingsTextView =  mView.FindViewById<TextView>(Resource.Id.greetingsTextView);
             hourTextView =  mView.FindViewById<TextView>(Resource.Id.hourTextView);
             dayTextView =  mView.FindViewById<TextView>(Resource.Id.dayTextView);
             currentHoursButton =  mView.FindViewById<Button>(Resource.Id.currentHoursButton);
             lastPayButton =  mView.FindViewById<Button>(Resource.Id.lastPayButton);

             page =  mView.FindViewById<ViewFlipper>(Resource.Id.page);
             
             tasksIB =  mView.FindViewById<ImageButton>(Resource.Id.tasksIB);
             announcementsIB =  mView.FindViewById<ImageButton>(Resource.Id.announcementsIB);
             weatherIV = mView.FindViewById<ImageView>(Resource.Id.weatherIV);
             temperatureValTV = mView.FindViewById<TextView>(Resource.Id.temperatureValTV);
             weatherRL = mView.FindViewById<RelativeLayout>(Resource.Id.weatherRelativeLayout);
             weatherTV = mView.FindViewById<TextView>(Resource.Id.weatherTV);
             weatherTempIconRL = mView.FindViewById<RelativeLayout>(Resource.Id.weatherTempIconRelativeLayout);
             taskNotificationIcon = mView.FindViewById<Button>(Resource.Id.taskNotificationIcon);
             announcementNotificationIcon = mView.FindViewById<Button>(Resource.Id.announcementNotificationIcon);
             weatherParentRL = mView.FindViewById<RelativeLayout>(Resource.Id.weatherParentRL);
             tempViewDivider = mView.FindViewById<View>(Resource.Id.tempViewDivider);

        }

        /// <summary>
        /// Runs two awaited forecast requests on the thread pool. The daily forecast fills
        /// weekForecast for the popup, and the hourly one supplies the current temperature and
        /// icon, which are then applied on the UI thread.
        /// </summary>
        private void WeatherInfo()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(async o =>
            {
                WeatherClient client = new WeatherClient();
                WeatherForecastModel weatherForecast = await client.MakeRequest(latitude, longitude).ConfigureAwait(false);
                WeatherForecastHourlyModel weatherHourlyForecast = await client.ForecastHourly().ConfigureAwait(false);
                // The first hourly period is taken as the current temperature.
                var hourlyForecast = 0;

                if(weatherForecast != null)
                {
                    weekForecast = weatherForecast.Properties.periods;
                }

                mActivity.RunOnUiThread(() =>
                {
                    if (weatherHourlyForecast != null)
                    {
                        try
                        {
                            hourlyForecast = weatherHourlyForecast.Properties.periods.ElementAt(0).temperature;
                            temperatureValTV.Text = hourlyForecast.ToString() + "°";
                            // Chooses the day or night icon from the greeting text. "Good Evening"
                            // (hours 20 to 23 and 0 to 3) therefore gets the night icon, so the
                            // text set by UpdateDayTimeGreeting controls this choice.
                            if (greetingsTextView.Text.Contains("Good Morning") || greetingsTextView.Text.Contains("Good Afternoon"))
                            {
                                weatherIV.SetImageResource(WeatherIconHelper.DayIcon(weatherHourlyForecast.Properties.periods.ElementAt(0).shortForecast));
                            }
                            else
                            {
                                weatherIV.SetImageResource(WeatherIconHelper.NightIcon(weatherHourlyForecast.Properties.periods.ElementAt(0).shortForecast));
                            }
                            weatherRL.Visibility = ViewStates.Gone;
                            weatherTempIconRL.Visibility = ViewStates.Visible;
                        }
                        catch (Exception ex)
                        {
                            // If reading the hourly data throws, the whole weather block is hidden
                            // and dayTextView is given a layout 100 dp wide with a 23 dp right
                            // margin.
                            tempViewDivider.Visibility = ViewStates.Gone;
                            weatherTempIconRL.Visibility = ViewStates.Gone;
                            weatherParentRL.Visibility = ViewStates.Gone;
                            weatherRL.Visibility = ViewStates.Gone;
                            var layoutParams = new RelativeLayout.LayoutParams(Helper.ConvertDpToPixel(mActivity, 100), ViewGroup.LayoutParams.WrapContent);
                            layoutParams.SetMargins(0, 0, Helper.ConvertDpToPixel(mActivity, 23), 0);
                            dayTextView.LayoutParameters = layoutParams;
                        }
                    }
                    else
                    {
                        // With no hourly data, the placeholder is shown; its click explains that
                        // location services are needed.
                        weatherRL.Visibility = ViewStates.Visible;
                        weatherTempIconRL.Visibility = ViewStates.Gone; 
                    }
                });  
            });
        }

        /// <summary>
        /// Awaits both counts on the thread pool, then hides each badge when its count is below 1
        /// and shows the number otherwise. For example, 0 tasks hides the task badge, while 3
        /// announcements shows "3".
        /// </summary>
        private void TasksAndAnnoucementCount()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(async o =>
            {
                int taskCount = await BackgroundTasks.UserTasks.GetTaskCount().ConfigureAwait(false);
                int announcementCount = await AnnouncementsTask.GetAnnouncementCount().ConfigureAwait(false);

                mActivity.RunOnUiThread(() =>
                {
                    if (taskCount < 1)
                    {
                        taskNotificationIcon.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        taskNotificationIcon.Visibility = ViewStates.Visible;
                        taskNotificationIcon.Text = taskCount.ToString();
                    }

                    if (announcementCount < 1)
                    {
                        announcementNotificationIcon.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        announcementNotificationIcon.Visibility = ViewStates.Visible;
                        announcementNotificationIcon.Text = announcementCount.ToString();
                    }

                });
            });
        }

        /// <summary>
        /// Map callback from GetMapAsync. Live status is fetched off the UI thread; a failure is
        /// written to the console and leaves an empty list. Only then, on the UI thread, is map
        /// assigned and filled.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
            {
                List<LiveStatusEntry> liveStatus = new List<LiveStatusEntry>();
                
                try
                {
                    liveStatus = await new ApiProxy().LiveStatus_GetAsync();
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }

                mActivity.RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(mActivity, () =>
                    {
                        // map must be set before PutLiveStatusEntriesOntoMap, which uses it
                        // directly.
                        map = googleMap;
                        PutLiveStatusEntriesOntoMap(liveStatus);
                    });
                });
            });
        }

        /// <summary>
        /// Runs the service call with the stored credentials on whichever thread calls this method.
        /// </summary>
        private void RemoveImageFromServer()
        {
            _timeCardService.DeleteUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
        }

        /// <summary>
        /// Delegates to the result handler's static helper, which works on mView;
        /// ReceivedNotification calls this as well.
        /// </summary>
        private void SetNotificationIcon()
        {
            HomeFragmentResultHandler.SetNotificationIcon(mActivity, mView);
        }

        /// <summary>
        /// With a known device location and no entries, the camera centres on the device at zoom 8.
        /// Otherwise each entry becomes a marker titled "Last, First" with a snippet showing its
        /// last punch time. The marker is orange for status "In" and grey for anything else.
        /// </summary>
        private void PutLiveStatusEntriesOntoMap(ICollection<LiveStatusEntry> liveStatus)
        {
            var builder = CameraPosition.InvokeBuilder();
            Location location = (AppStatusTools.IsOnline() ? LocationListenerSingleton.GetInstance().LastKnownAddress : null);
            if(location != null && liveStatus.Count <= 0)
            {
                LatLng cameraToLiveRun = new LatLng((double)location.Latitude, (double)location.Longitude);
                builder.Target(cameraToLiveRun);
                var cameraBuilder = CameraPosition.InvokeBuilder();
                cameraBuilder.Target(cameraToLiveRun);
                cameraBuilder.Zoom(8);
                CameraPosition cameraPosition = cameraBuilder.Build();
                CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                map.MapType = GoogleMap.MapTypeNormal;
                map.UiSettings.ZoomControlsEnabled = false;
                map.UiSettings.CompassEnabled = true;
                map.MoveCamera(cameraUpdate);
            }
            else if (liveStatus != null)
            {
                foreach (LiveStatusEntry mk in liveStatus)
                { 
                    var markerOption = new MarkerOptions();
                    LatLng markerPosition = new LatLng((double)mk.Latitude.Value, (double)mk.Longitude.Value);
                    markerOption.SetPosition(markerPosition);
                    markerOption.SetTitle(mk.LastName + ", " + mk.FirstName);
                    // The "h:mm tt" format renders a time such as 9:05 AM.
                    markerOption.SetSnippet(mk.LastPunched.Value.ToString("h:mm tt"));
                    if (mk.LiveStatus.Equals("In"))
                    {
                        markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.orange_marker));
                    }
                    else
                    {
                        markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.greyish_marker));
                    }

                    var marker = map.AddMarker(markerOption);
                    // The marker id keys the entry for the info-window adapter. The adapter and
                    // the camera are reset on every iteration, so the camera ends on the last
                    // entry at zoom 8.
                    markerData[marker.Id] = mk;
                    MarkerPopupAdapter popUpAdapter = new MarkerPopupAdapter(mActivity, mActivity.LayoutInflater, markerData);
                    map.SetInfoWindowAdapter(popUpAdapter);
                    var builder2 = CameraPosition.InvokeBuilder();
                    builder2.Target(markerPosition);
                    builder2.Zoom(8);
                    CameraPosition cp = builder2.Build();
                    CameraUpdate cu = CameraUpdateFactory.NewCameraPosition(cp);
                    map.MapType = GoogleMap.MapTypeNormal;
                    map.UiSettings.ZoomControlsEnabled = false;
                    map.UiSettings.CompassEnabled = true;
                    map.MoveCamera(cu);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The greeting update is marshalled to the UI thread, and
        /// the report and directory sync tasks start only when the role rights grant the matching
        /// control.
        /// </summary>
        private void LoadDataFromServer()
        {
            UpdateDayTimeGreeting();

            if (Helper.IsAuthorizedWithControl("ReportsModual", GlobalContext.PresentationManager.RoleRights))
            {
                var task = new ReportsListSyncTask(mActivity, _timeCardService);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            }

            if (Helper.IsAuthorizedWithControl("CompanyDirectory", GlobalContext.PresentationManager.RoleRights))
            {
                var task = new DirectoryListSyncTask(mActivity, _timeCardService);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            }
        }

        /// <summary>
        /// Handles clicks on both notification views. Debounce wraps the launch, and the request
        /// code lets OnActivityResult pass the result to HomeFragmentResultHandler.
        /// </summary>
        private void btnNotifications_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                Intent intent = new Intent();
                intent.SetClass(this.mActivity, typeof(NotificationsActivity));
                StartActivityForResult(intent, HomeFragmentResultHandler.RequestNotificationIcon);
            });
        }

        /// <summary>
        /// Underlines the tab that matches page.DisplayedChild: 0 marks currentHoursButton and
        /// whitens lastPayButton, and 1 does the reverse. Any other index leaves both unchanged.
        /// The border drawable id is looked up by field name through reflection.
        /// </summary>
        private void ButtonBottomBorder()
        {
            int i = page.DisplayedChild;

            int borderResource = (int)typeof(Resource.Drawable).GetField("HomeMenuButtonBottomStroke").GetValue(null);

            if (i == 0)
            {
                lastPayButton.SetBackgroundColor(Color.White);
                currentHoursButton.SetBackgroundResource(borderResource);
            }
            if (i == 1)
            {
                currentHoursButton.SetBackgroundColor(Color.White);
                lastPayButton.SetBackgroundResource(borderResource);
            }
        }

        /// <summary>
        /// Builds the track chart drawn beneath the coloured bars. All three series take
        /// yesterday's total, so the three tracks are equal in height. Palette entries 0, 1 and 2
        /// colour the series in the order they are added.
        /// </summary>
        private RadCartesianChartView CreateBackgroundGrayBars(RadCartesianChartView backgroundchartView, ChartPalette backgroundpallete)
        {
            var entry = backgroundpallete.GetEntry("Bar");
            entry = backgroundpallete.GetEntry("Bar", 0);
            String inColor = "#f9f9f9";
            String outColor = "#f9f9f9";
            String absenceColor = "#f9f9f9";
            // A category with a non-zero count gets one fill and a zero count the other, so empty
            // categories show a different track shade.
            inColor = yesterdayDayStatus.InCount > 0 ? "#ffffff" : "#f9f9f9";
            entry.Fill = (int)Color.ParseColor(inColor);
            entry.Stroke = (int)Color.ParseColor(inColor);

            outColor = yesterdayDayStatus.OutCount > 0 ? "#ffffff" : "#f9f9f9";
            entry = backgroundpallete.GetEntry("Bar", 1);
            entry.Fill = (int)Color.ParseColor(outColor);
            entry.Stroke = (int)Color.ParseColor(outColor);

            absenceColor = yesterdayDayStatus.AbsenceCount > 0 ? "#ffffff" : "#f9f9f9";
            entry = backgroundpallete.GetEntry("Bar", 2);
            entry.Fill = (int)Color.ParseColor(absenceColor);
            entry.Stroke = (int)Color.ParseColor(absenceColor);

            backgroundchartView.Palette = backgroundpallete;

            // For example, yesterday's In 5, Out 3 and No Punch 2 give a total of 10 for each of
            // the three bars.
            int total = yesterdayDayStatus.InCount + yesterdayDayStatus.OutCount + yesterdayDayStatus.AbsenceCount;

            var inCollection = new ArrayList();
            inCollection.Add(new MonthResult("In", total));
            var outCollection = new ArrayList();
            outCollection.Add(new MonthResult("Out", total));
            var absenceCollection = new ArrayList();
            absenceCollection.Add(new MonthResult("No Punch", total));

            // Uses three single-point series rather than one, so each bar takes its own palette
            // entry: 0, 1 or 2.
            BarSeries barSeries = new BarSeries();
            barSeries.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries.Data = (inCollection);
            barSeries.AreBarsRounded = (true);
            barSeries.RoundBarsRadius = (100);
            BarSeries barSeries2 = new BarSeries();
            barSeries2.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries2.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries2.Data = (outCollection);
            barSeries2.AreBarsRounded = (true);
            barSeries2.RoundBarsRadius = (100);
            BarSeries barSeries3 = new BarSeries();
            barSeries3.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries3.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries3.Data = (absenceCollection);
            barSeries3.AreBarsRounded = (true);
            barSeries3.RoundBarsRadius = (100);

            backgroundchartView.Series.Add(barSeries);
            backgroundchartView.Series.Add(barSeries2);
            backgroundchartView.Series.Add(barSeries3);

            // The axes exist for layout, but their lines and labels are transparent;
            // TelerikBarChart also hides them.
            var horizontalAxis = new CategoricalAxis();
            backgroundchartView.HorizontalAxis = (horizontalAxis);
            backgroundchartView.HorizontalAxis.LineColor = (int)Color.Transparent;
            backgroundchartView.HorizontalAxis.LabelTextColor = (int)Color.Transparent;
            var verticalAxis = new LinearAxis();
            backgroundchartView.VerticalAxis = (verticalAxis);
            backgroundchartView.VerticalAxis.LineColor = (int)Color.Transparent;
            backgroundchartView.VerticalAxis.LabelTextColor = (int)Color.Transparent;
            return backgroundchartView;
        }

        /// <summary>
        /// Sets the chart's own palette entries 0, 1 and 2 to the same colours as the In, Out and
        /// No Punch doughnut slices, fills the text labels, and adds one rounded series per
        /// category. The labels mix days: the In, Out and No Punch captions show today's counts,
        /// while the bar labels show yesterday's.
        /// </summary>
        private RadCartesianChartView CreateColoredChart(RadCartesianChartView chartView, ChartPalette pallete)
        {

            var entry = pallete.GetEntry("Bar");
            entry = pallete.GetEntry("Bar", 0);
            entry.Fill = (int)Color.ParseColor("#2CA14C");
            entry.Stroke = (int)Color.ParseColor("#2CA14C");
            entry = pallete.GetEntry("Bar", 1);
            entry.Fill = (int)Color.ParseColor("#0288D2");
            entry.Stroke = (int)Color.ParseColor("#0288D2");
            entry = pallete.GetEntry("Bar", 2);
            entry.Fill = (int)Color.ParseColor("#DE2424");
            entry.Stroke = (int)Color.ParseColor("#DE2424");
            chartView.Palette = pallete;

            inTv.Text = todayDayStatus.InCount.ToString()+ " In";
            outTv.Text = todayDayStatus.OutCount.ToString()+ " Out";
            inChartTv.Text = todayDayStatus.InCount.ToString() + " In";
            outChartTv.Text = todayDayStatus.OutCount.ToString() + " Out";
            noPunchChartTv.Text = todayDayStatus.AbsenceCount.ToString() + " No Punch";

            inBarTv.Text = yesterdayDayStatus.InCount.ToString();
            outBarTv.Text = yesterdayDayStatus.OutCount.ToString();
            absenceBarTv.Text = yesterdayDayStatus.AbsenceCount.ToString();




            // Bar heights come from yesterday's counts, the same day as the background track
            // totals.
            var inCollection = new ArrayList();
            inCollection.Add(new MonthResult("In", yesterdayDayStatus.InCount));
            var outCollection = new ArrayList();
            outCollection.Add(new MonthResult("Out", yesterdayDayStatus.OutCount));
            var absenceCollection = new ArrayList();
            absenceCollection.Add(new MonthResult("No Punch", yesterdayDayStatus.AbsenceCount));

            BarSeries barSeries = new BarSeries();
            barSeries.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries.Data = (inCollection);
            barSeries.AreBarsRounded = (true);
            barSeries.RoundBarsRadius = (100);
            // Caps the width at 200 here; the background series set no cap.
            barSeries.MaxBarWidth = (200);

            BarSeries barSeries2 = new BarSeries();
            barSeries2.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries2.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries2.Data = (outCollection);
            barSeries2.AreBarsRounded = (true);
            barSeries2.RoundBarsRadius = (100);
            barSeries2.MaxBarWidth = (200);


            BarSeries barSeries3 = new BarSeries();
            barSeries3.CategoryBinding = (new MonthResultDataBinding("Month"));
            barSeries3.ValueBinding = (new MonthResultDataBinding("Result"));
            barSeries3.Data = (absenceCollection);
            barSeries3.AreBarsRounded = (true);
            barSeries3.RoundBarsRadius = (100);
            barSeries3.MaxBarWidth = (200);

            chartView.Series.Add(barSeries);
            chartView.Series.Add(barSeries2);
            chartView.Series.Add(barSeries3);

            var horizontalAxis = new CategoricalAxis();
            chartView.HorizontalAxis = (horizontalAxis);
            chartView.HorizontalAxis.LineColor = (int)Color.Transparent;
            chartView.HorizontalAxis.LabelTextColor = (int)Color.Transparent;
            var verticalAxis = new LinearAxis();
            chartView.VerticalAxis = (verticalAxis);
            chartView.VerticalAxis.LineColor = (int)Color.Transparent;
            chartView.VerticalAxis.LabelTextColor = (int)Color.Transparent;
            return chartView;
        }

        /// <summary>
        /// Opens daily details only when the role allows the SupervisorEmployeeListDay action and
        /// neither the map nor the chart flag is set. The flags are cleared on every call, so one
        /// button press suppresses exactly one navigation.
        /// </summary>
        private void GoToDailyDetails()
        {
            if (Helper.IsAuthorizedWithAction(typeof(SupervisorEmployeeListDay).Name, "", GlobalContext.PresentationManager.RoleRights)&& !mapButtonClicked && !chartButtonClicked)
                        {
                            if (page.DisplayedChild == 0)
                            {
                                ((SvMainActivity)mActivity).DisplayView("DAILY DETAILS", "");
                            }

                            if (page.DisplayedChild == 1)
                            {
                                ((SvMainActivity)mActivity).DisplayView("DAILY DETAILS", "Yesterday");
                            }
                        }

            chartButtonClicked = false;
            mapButtonClicked = false;
        }

        /// <summary>
        /// Adds a fresh MapFragment into map_container, initialises Maps with the activity, and
        /// requests the map with this fragment as callback, which leads to OnMapReady.
        /// </summary>
        private void InitializeGoogleMap()
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                mapFrag = MapFragment.NewInstance();
                var tx = FragmentManager.BeginTransaction();
                tx.Add(Resource.Id.map_container, mapFrag);
                tx.Commit();
                MapsInitializer.Initialize(mActivity);
                mapFrag.GetMapAsync(this);
            });
        }

        /// <summary>
        /// Builds a doughnut of today's three counts. An InnerDiameter of 0.6 leaves a hole 60% of
        /// the diameter, labels and ticks are blanked, and the slice order In, Out, No Punch
        /// matches the bar colours.
        /// </summary>
        private OxyPlot.PlotModel MakePunchPlotModel()
        {
            var plotModel = new OxyPlot.PlotModel();
            var pieSeries = new PieSeries
            {
                StrokeThickness = 0,
                InsideLabelPosition = 0.0,
                AngleSpan = 360,
                StartAngle = 0,
                Title = "",
                OutsideLabelFormat = "",
                TickRadialLength = 0,
                TickHorizontalLength = 0,
                InnerDiameter = 0.6,
            };

            pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(todayDayStatus.InCount)) { Fill = OxyColor.Parse("#2CA14C") });
            pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(todayDayStatus.OutCount)) { Fill = OxyColor.Parse("#0288D2") });
            pieSeries.Slices.Add(new PieSlice("", Convert.ToDouble(todayDayStatus.AbsenceCount)) { Fill = OxyColor.Parse("#DE2424") });
            
            plotModel.Series.Add(pieSeries);
            return plotModel;
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; the marshalling to the UI thread happens inside
        /// UpdateDayTimeGreeting.
        /// </summary>
        private void OnTimeEvent(object sender, ElapsedEventArgs e)
        {
            UpdateDayTimeGreeting();
        }

        /// <summary>
        /// Assigning a new Model redraws the plot with the current counts; as a view change it runs
        /// on the UI thread, as OnCreateView arranges.
        /// </summary>
        private void OxyPlotDoughnutChart()
        {
            PlotModel plotModel = MakePunchPlotModel();
            currentHoursPlotView.Model = plotModel;
        }

        /// <summary>
        /// Matches the event signature, so OnResume and OnPause can add and remove it.
        /// </summary>
        private void ReceivedNotification(object sender, EventArgs e)
        {
            SetNotificationIcon();
        }

        /// <summary>
        /// Wires clicks and touches once per OnCreateView. The lambda handlers cannot be removed
        /// later, while the named handlers are removed before being re-added so each stays attached
        /// once.
        /// </summary>
        private void SetupActions()
        {
            currentHoursButton.Click += (a, b) =>
            {
                page.DisplayedChild = 0;
                ButtonBottomBorder();
            };

            lastPayButton.Click += (a, b) =>
            {
                // Guarded because the flipper may hold only one child.
                if (page.ChildCount > 1)
                {
                    page.DisplayedChild = 1;
                    ButtonBottomBorder();
                }
            };

            
                employeeDashbordBottomLeftLayout.Click += (a, b) =>
                {
                    GoToDailyDetails();
                };
            

            // Each row sets punchType before navigating, so the static value names the tapped
            // category when navigation happens.
            noPunchLL.Click += (a, b) =>
            {
                punchType = "No Punch";
                GoToDailyDetails();
            };

            inLL.Click += (a, b) =>
            {
                punchType = "In";
                GoToDailyDetails();
            };

            outLL.Click += (a, b) =>
            {
                punchType = "Out";
                GoToDailyDetails();
            };

            // The map and chart buttons switch between mutually exclusive views. Each shows its
            // own container and detail row, hides the other's, swaps the icon colours, and sets
            // its flag so the touch that triggered it does not also open daily details.
            mapButton.Click += (a, b) =>
            {
                mapButtonClicked = true;
                mapContainer.Visibility = ViewStates.Visible;
                mapPunchDetail.Visibility = ViewStates.Visible;
                chartLayout.Visibility = ViewStates.Gone;
                chartPunchDetail.Visibility = ViewStates.Gone;
                
                mapButton.SetImageResource(Resource.Drawable.location);
                mapButton.SetBackgroundResource(Resource.Drawable.home_currenthours_background);
                chartButton.SetImageResource(Resource.Drawable.chart_icon);
                chartButton.SetBackgroundResource(Resource.Color.ts_header_box);
            };

            chartButton.Click += (a, b) =>
            {
                chartButtonClicked = true;
                mapContainer.Visibility = ViewStates.Gone;
                mapPunchDetail.Visibility = ViewStates.Gone;
                chartLayout.Visibility = ViewStates.Visible;
                chartPunchDetail.Visibility = ViewStates.Visible;
                mapButton.SetBackgroundResource(Resource.Color.ts_header_box);
                mapButton.SetImageResource(Resource.Drawable.location_blue);
                chartButton.SetImageResource(Resource.Drawable.chart_icon_blue);
                chartButton.SetBackgroundResource(Resource.Drawable.home_currenthours_background);
            };

            mapPunchDetail.Click += (a, b) =>
            {
                GoToDailyDetails();
            };

            chartPunchDetail.Click += (a, b) =>
            {
                GoToDailyDetails();
            };

            

            // Remove-then-add keeps each named handler attached once, even if SetupActions runs
            // again on the same views.
            btnNotifications.Click  -= btnNotifications_Click;
            btnNotificationIcon.Click  -= btnNotifications_Click;
            btnNotifications.Click  += btnNotifications_Click;
            btnNotificationIcon.Click  += btnNotifications_Click;

            // The page and the plot view feed page_Touch, which marks the gesture as a page swipe.
            // The two buttons feed button_Touch, which fires the click on press.
            currentHoursPlotView.Touch -= page_Touch;
            page.Touch  -= page_Touch;
            mapButton.Touch -= button_Touch;
            chartButton.Touch -= button_Touch;

            currentHoursPlotView.Touch += page_Touch;
            page.Touch  += page_Touch;
            mapButton.Touch += button_Touch;
            chartButton.Touch += button_Touch;

            // This fragment is the listener, so OnFling and OnSingleTapUp below receive the
            // detected gestures.
            m_GestureDetector = new GestureDetector(this);

            btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((SvMainActivity)mActivity).OpenSideMenu();
                });
            };

            tasksIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(this.mActivity, typeof(TasksActivity));
                    StartActivity(intent);
                });
            };

            announcementsIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(this.mActivity, typeof(AnnouncementsActivity));
                    StartActivity(intent);
                });
            };

            // Shown when no weather could be loaded. The OK callback captures messagebox, which is
            // assigned before Show, so Close reaches the box that was created.
            weatherRL.Click += (a, b) =>
            {
                CustomMessageBox messagebox = null;
                Helper.Debounce(() =>
                {
                    messagebox = new CustomMessageBox(mActivity,
                            title: "Location Required",
                            message: "Please enable location services to get weather data.",
                            messageType: CustomMessageBox.MessageType.Information,
                            okButtonText: "Ok",
                            okEvent: () =>
                            {
                                messagebox.Close();
                            });
                    messagebox.Show();
                });
            };

            // Toggles the forecast popup: it dismisses the popup if showing, otherwise builds it
            // once and anchors it below the temperature view. The popup is shifted 70 px right and
            // up by the view's height less 30; a height of 100 gives -70. Nothing opens while
            // weekForecast is null.
            weatherTempIconRL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if ((weatherPopup != null && weatherPopup.IsShowing))
                    {
                        weatherPopup.Dismiss();
                    }
                    else if (weekForecast != null)
                    {
                        if (popupView == null)
                        {
                            CreateWeatherPopup();
                        }

                        weatherPopup.ShowAsDropDown(weatherTempIconRL, 70, -(weatherTempIconRL.Height - 30));
                    }
                });
            };
        }

        /// <summary>
        /// Sizes the popup to the full width and two thirds of the display height; 1920 px gives
        /// 1920 - 640 = 1280. Forecast periods are paired, i and i + 1, into rows keyed 0, 1, 2 and
        /// so on, so 14 periods make 7 rows. The greeting text is also passed to the adapter.
        /// </summary>
        private void CreateWeatherPopup()
        {
            popupView = mActivity.LayoutInflater.Inflate(Resource.Layout.UserWeatherPopup, null);
            var wm = mActivity.WindowManager;

            var size = wm.DefaultDisplay;
            var point = new global::Android.Graphics.Point();
            size.GetSize(point);

            var height = point.Y;

            weatherPopup = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, height - height / 3);
            // Focusable, with outside touches not handled by the popup.
            weatherPopup.Focusable = true;
            weatherPopup.OutsideTouchable = false;
            var listView = weatherPopup.ContentView.FindViewById<ListView>(Resource.Id.weekForecastLV);

            var weatherForecastMap = new Dictionary<int, List<ZalroTro.Mobile.Shared.Models.WeatherForecastModel.PeriodProperties>>();

            for (int i = 0, j = 0; i < weekForecast.Count; i += 2, j++)
            {
                var forecastProperties = new List<ZalroTro.Mobile.Shared.Models.WeatherForecastModel.PeriodProperties>();

                forecastProperties.Add(weekForecast.ElementAt(i));
                forecastProperties.Add(weekForecast.ElementAt(i + 1));

                weatherForecastMap[j] = forecastProperties;
            }

            var adapter = new WeatherForecastAdapter(mActivity, weatherForecastMap, greetingsTextView.Text);

            listView.Adapter = adapter;
        }

        /// <summary>
        /// Applies the app's two typefaces to the labels and tab buttons; the effect is purely
        /// visual.
        /// </summary>
        private void SetupFonts()
        {
            greetingsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            hourTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            dayTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            inTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            outTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            inBarTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            outBarTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            absenceBarTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            inLabelTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            outLabelTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            absenceLabelTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            currentHoursButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lastPayButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            noPunchChartTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            inChartTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            outChartTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            centerChartHoursTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            hoursTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            weatherTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            temperatureValTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Stacks two chart views in chart_container. The background track chart is added first, so
        /// it is drawn beneath the coloured chart. The coloured chart keeps its own palette, while
        /// the background works on a copy of its view's palette.
        /// </summary>
        private void TelerikBarChart()
        {
            var backgroundchartView = new RadCartesianChartView(mActivity);
            var chartView = new RadCartesianChartView(mActivity);
            var pallete = chartView.Palette;
            var backgroundpallete = new ChartPalette(backgroundchartView.Palette);

            var relativelayout = mView.FindViewById<RelativeLayout>(Resource.Id.chart_container);

            backgroundchartView = CreateBackgroundGrayBars(backgroundchartView, backgroundpallete);
            chartView = CreateColoredChart(chartView, pallete);

            chartView.HorizontalAxis.Visible = false;
            chartView.VerticalAxis.Visible = false;
            backgroundchartView.HorizontalAxis.Visible = false;
            backgroundchartView.VerticalAxis.Visible = false;
            relativelayout.AddView(backgroundchartView);
            relativelayout.AddView(chartView);
        }

        /// <summary>
        /// All the work runs on the UI thread, so the timer or a background thread can call this
        /// method. Hours 4 to 11 give Good Morning, 12 to 19 give Good Afternoon, and 20 to 23 and
        /// 0 to 3 give Good Evening; for example, 11:59 is morning and 20:00 is evening. The name
        /// is the first space-separated word of the full name.
        /// </summary>
        private void UpdateDayTimeGreeting()
        {
            mActivity.RunOnUiThread(() =>
            {
                string name = GlobalContext.PresentationManager.UserFullName.Split(" ")[0];

                Helper.ActionWrapper(mActivity, () =>
                {
                    if (DateTime.Now.Hour > 3 && DateTime.Now.Hour < 20)
                    {
                        if (DateTime.Now.Hour < 12)
                        {
                            greetingsTextView.Text = "Good Morning, " + name;
                        }
                        else
                        {
                            greetingsTextView.Text = "Good Afternoon, " + name;
                        }
                    }
                    else
                    {
                        greetingsTextView.Text = "Good Evening, " + name;
                    }

                    hourTextView.Text = TimeTools.GetTimeFormat(DateTime.Now, Helper.RetrieveSettings(mActivity, Constants.SettingHourFormat));
                    dayTextView.Text = TimeTools.GetDateFormat(DateTime.Now);
                });
            });
        }

        /// <summary>
        /// The touch handlers ignore the detector's return value, so this result has no effect on
        /// them.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Handles horizontal swipes longer than 50 px. Right to left (for example, 300 to 200 is
        /// 100) toggles to the chart, or flips to the next page when the touch came from the page
        /// or the plot view. Left to right does the same with the map or the previous page. Shorter
        /// or vertical movement does nothing, and true is returned either way.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            float SWIPE_MIN_DISTANCE = 50;

            if (e1.GetX() - e2.GetX() > SWIPE_MIN_DISTANCE)
            {
                if (!viewpagerSwipe)
                {
                    chartButton.PerformClick();
                }
                else
                {
                    SwipeLeft();
                    viewpagerSwipe = false;
                }
            }
            else if (e2.GetX() - e1.GetX() > SWIPE_MIN_DISTANCE)
            {
                if (!viewpagerSwipe)
                {
                    mapButton.PerformClick();
                }
                else
                {
                    SwipeRight();
                    viewpagerSwipe = false;
                }
            }
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        /// <summary>
        /// A tap on any view wired to the detector tries to open daily details. After a map or
        /// chart press, the flag set by the click makes this call a no-op that clears the flags.
        /// </summary>
        public bool OnSingleTapUp(MotionEvent e)
        {
            GoToDailyDetails();
            return false;
        }

        /// <summary>
        /// Shows the next page with its animation, then re-underlines the matching tab.
        /// </summary>
        void SwipeLeft()
        {

            page.SetInAnimation(mActivity, Resource.Animation.animation_left_enter);
            page.SetOutAnimation(mActivity, Resource.Animation.animation_left_exit);
            page.ShowNext();
            ButtonBottomBorder();
        }

        /// <summary>
        /// Mirror of SwipeLeft: shows the previous page, then re-underlines the matching tab.
        /// </summary>
        void SwipeRight()
        {
            page.SetInAnimation(mActivity, Resource.Animation.animation_right_enter);
            page.SetOutAnimation(mActivity, Resource.Animation.animation_right_exit);
            page.ShowPrevious();
            ButtonBottomBorder();
        }



        /// <summary>
        /// On press, the click fires (setting the button's flag) before the event reaches the
        /// detector. A tap on these buttons therefore ends as a map or chart switch, not a
        /// navigation.
        /// </summary>
        void button_Touch(object sender, View.TouchEventArgs e)
        {
            ImageButton button = (ImageButton)sender;
            if (e.Event.Action == MotionEventActions.Down) {
                    if (button.Id == Resource.Id.mapIcon) {
                        mapButton.PerformClick();
                    } else {
                        chartButton.PerformClick();
                    }
            }
            m_GestureDetector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Marks the gesture as a page swipe; the flag is cleared only after a fling has been
        /// handled.
        /// </summary>
        void page_Touch(object sender, View.TouchEventArgs e)
        {
            viewpagerSwipe = true;
            m_GestureDetector.OnTouchEvent(e.Event);
        }
        /// <summary>
        /// Java-side data item, so Telerik's Java ArrayList and bindings can carry it. Month is the
        /// category label and Result the bar value.
        /// </summary>
        internal class MonthResult : Object
        {
            public MonthResult(string month, double result)
            {
                Month = month;
                Result = result;
            }
            public string Month { get; set; }
            public double Result { get; set; }
        }
        /// <summary>
        /// Any property name other than "Month" yields Result, so the ValueBinding created with
        /// "Result" reads the bar value.
        /// </summary>
        internal class MonthResultDataBinding : DataPointBinding
        {
            readonly string propertyName;
            public MonthResultDataBinding(string propertyName)
            {
                this.propertyName = propertyName;
            }
            public override Object GetValue(Object item)
            {
                if (propertyName == "Month")
                {
                    return ((MonthResult)item).Month;
                }
            return ((MonthResult)item).Result;
            }
        }
    }
}
