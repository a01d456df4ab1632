/*
 * Shows an employee's schedule requests on one screen in two modes, the user's own requests and
 * the team's requests. Each mode is split into sub-tabs for cover and trade requests, and own mode
 * also has open-shift requests. OnCreate reads the schedule settings from the launching intent,
 * finds the views, hides the sub-tabs the settings disallow, picks a starting sub-tab and loads
 * it, then wires handlers and fetches badge counts. The selection is held in public static flags:
 * ButtonBottomBorder turns them into visible lists and highlighted tabs, and
 * LoadTheVisibleRequestScreen turns them into one loader call. Each loader fetches on a
 * thread-pool thread, caches an adapter, and switches to the UI thread to bind it and update the
 * empty-state panel.
 */
namespace ZalroTro.Mobile.Android.UI.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Support.V4.Content;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
    using ZalroTro.Mobile.Shared.BackgroundTasks;
    using static ZalroTro.Mobile.Shared.GlobalContext;
    using ZalroTro.Mobile.Shared.Logging;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using Newtonsoft.Json;
    using GlobalContext = ZalroTro.Mobile.Shared.GlobalContext;

    /// <summary>
    /// Locked to portrait with the platform's no-title-bar theme, so the layout only has to fit one
    /// orientation.
    /// </summary>
    [Activity(Label = "ScheduleRequestsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScheduleRequestsActivity : Activity
    {
        /// <summary>
        /// View references filled by SetupLayout; every other method assumes SetupLayout has
        /// already run, since none of these fields are checked for null.
        /// </summary>
        private Button _backButton, _syncButton;
        private Button _myRequestsButton, _teamRequestsButton;
        /// <summary>
        /// Each sub-tab has a label button and a bubble button that shows its count;
        /// ButtonBottomBorder restyles the bubbles blue or gray.
        /// </summary>
        private Button _coverButton, _coverBubbleButton;
        private Button _tradeButton, _tradeBubbleButton;
        private Button _opensShiftsButton, _openShiftsBubbleButton;
        private Button _myRequestsBubbleButton, _myTeamRequestsBubbleButton;
        private TextView _headertext, _emptyViewTV, _emptyLowerLineTV;
        /// <summary>
        /// _lowerTabSectionLayout holds the sub-tabs, and its WeightSum switches between 3 and 2 as
        /// the open-shifts tab is shown or hidden. _emptyScheduleLL is the single empty-state panel
        /// that every loader writes to.
        /// </summary>
        private LinearLayout _myRequestsLL, _myTeamRequestsLL, _coverLL, _lowerTabSectionLayout, _emptyScheduleLL;
        private RelativeLayout _openShiftsRL, _tradeRL, _coverTabRL;
        /// <summary>
        /// Five lists share one area; ButtonBottomBorder keeps visible the one that matches the
        /// current mode and sub-tab.
        /// </summary>
        private ListView _coverLV, _myOpenShiftsLV, _teamCoversLV, _tradesLV, _teamTradesLV;
        /// <summary>
        /// Cached adapters. A non-null adapter makes its loader rebind it instead of fetching
        /// again, unless _forceSync is set.
        /// </summary>
        private CoverRequestsAdapter _coversAdapter;
        private TradeRequestsAdapter _tradesAdapter;
        private TeamRequestCoversAdapter _teamRequestCoversAdapter;
        private TeamRequestTradesAdapter _teamRequestTradesAdapter;
        /// <summary>
        /// Only named operations are logged; start and finish entries are switched off.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("ScheduleRequestsActivity")
        {
            LogStart = false,
            LogFinish = false
        };
        /// <summary>
        /// Looping loading animation started once in SetupLayout; the loaders toggle the image's
        /// visibility instead of stopping the animation.
        /// </summary>
        private AnimationDrawable _progressAnimationDrawable;
        private ImageView _refreshProgressBar, _scheduleBackgroundIV;
        /// <summary>
        /// Request codes for StartActivityForResult; OnActivityResult uses them to decide which
        /// team list to reload.
        /// </summary>
        private const int COVER = 100;
        private const int TRADE = 200;
        /// <summary>
        /// Latest server results. They are written on a thread-pool thread and read on the UI
        /// thread by the empty-state checks and the row click handlers.
        /// </summary>
        private List<TimeClockScheduleCoverRequest> _coverRequestsList;
        private List<TimeClockScheduleCoverRequest> _teamCoverRequestsList;
        private List<TimeClockScheduleTradeRequest> _tradeRequestsList;
        private List<TimeClockScheduleTradeRequest> _teamTradeRequestsList;
        /// <summary>
        /// Schedule lists copied from trade responses. The own-trades call's Scheds and OtherScheds
        /// go to _tradeShiftsAssignedToEmployee and _tradeWithSchedules; the team-trades call's go
        /// to _tradeSchedulesForEmpId and _otherSchedules.
        /// </summary>
        private List<TimeClockSchedule> _tradeShiftsAssignedToEmployee, _tradeSchedulesForEmpId, _tradeWithSchedules, _otherSchedules;
        /// <summary>
        /// Whole open-shift response. Its Items are filtered into _openShiftsList, and its Scheds
        /// are kept for row lookups and the bubble count.
        /// </summary>
        private ContinuerListOfTimeClockScheduleOpenShiftRequest _openShifts;
        private List<TimeClockScheduleOpenShiftRequest> _openShiftsList;
        private MyOpenShiftsRequestsAdapter _myOpenShiftsAdapter;
        /// <summary>
        /// Badge counts fetched by LoadBubbleCount. Own-request views read cover and trade counts
        /// from _requestsBySchedId, team views read them from _requestsByEmpId, and both read open
        /// shifts from _requestsByEmpId. Both fields are null until that fetch completes.
        /// </summary>
        private FlexCounts _requestsByEmpId, _requestsBySchedId;
        /// <summary>
        /// Deserialized from the WebSettings intent extra; its three Allow flags decide which
        /// sub-tabs exist and which one opens first.
        /// </summary>
        private ScheduleSettingsObject _settings;
        /// <summary>
        /// Selection state shared by all methods. _myRequestsClicked or _teamRequestsClicked picks
        /// the mode, and one of the three sub-tab flags picks the list. These flags are public and
        /// static, so they outlive an instance, which is why OnDestroy clears them.
        /// </summary>
        public static bool _openShiftsRLClicked;
        public static bool _tradeRLClicked;
        public static bool _coverLLClicked;
        public static bool _myRequestsClicked;
        public static bool _teamRequestsClicked;
        /// <summary>
        /// When true, loaders fetch again even if an adapter is cached; it is set around a sync tap
        /// and checked in OnResume.
        /// </summary>
        public static bool _forceSync;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The steps run in a fixed order. SetupLayout must come before anything that touches
            // views, and SetupWebsettings hides disallowed tabs before
            // FirstRequestLoadWithSettings picks a start tab. Each step goes through CatchAndLog
            // separately with a step number, so a log entry names the stage it came from.
            this.ActionWrapper(() =>
            {
                // The saved state, when present, is serialized only as logging context; nothing
                // here restores from it.
                this._logger.CatchAndLog("ScheduleRequestsActivity.OnCreate", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, () =>
                {
                    base.OnCreate(savedInstanceState);
                    this.SetContentView(Resource.Layout.scheduleRequests);
                    this._settings = JsonConvert.DeserializeObject<ScheduleSettingsObject>(this.Intent.GetStringExtra("WebSettings"));
                    // The screen always opens in own-requests mode; team mode starts only from a
                    // tap.
                    _myRequestsClicked = true;
                });

                this._logger.CatchAndLog("ScheduleRequestsActivity.SetupLayout", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, this.SetupLayout);
                this._logger.CatchAndLog("ScheduleRequestsActivity.SetupWebsettings", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, this.SetupWebsettings);
                this._logger.CatchAndLog("ScheduleRequestsActivity.FirstRequestLoadWithSettings", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, this.FirstRequestLoadWithSettings);
                this._logger.CatchAndLog("ScheduleRequestsActivity.LoadTheVisibleRequestScreen", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 5 }, this.LoadTheVisibleRequestScreen);
                // ButtonBottomBorder runs again here, after the first load was queued; it already
                // ran once inside FirstRequestLoadWithSettings.
                this._logger.CatchAndLog("ScheduleRequestsActivity.ButtonBottomBorder", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 6 }, this.ButtonBottomBorder);
                this._logger.CatchAndLog("ScheduleRequestsActivity.SetupActions", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 7 }, this.SetupActions);
                this._logger.CatchAndLog("ScheduleRequestsActivity.SetupFonts", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 8 }, this.SetupFonts);
                // Badge counts are fetched last; the loaders' cached-adapter paths later read the
                // counts stored by this step.
                this._logger.CatchAndLog("ScheduleRequestsActivity.LoadBubbleCount", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 9 }, this.LoadBubbleCount);
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an Ok return from AcceptScheduleRequestsActivity, which the team row handlers
            // start, triggers a reload; cancelled results and unknown codes are ignored. The team
            // loaders refetch only when their adapter is null or _forceSync is set; otherwise they
            // rebind the cached adapter.
            if (resultCode == Result.Ok)
            {
                if (requestCode == COVER)
                {
                    this.LoadTeamRequestsCovers();
                }
                else if (requestCode == TRADE)
                {
                    this.LoadTeamRequestsTrades();
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // _forceSync is public and static, so it may be set outside this class. When it is
            // set, the visible list is reloaded once and the flag is cleared. Loaders read the
            // flag before queuing work, so clearing it right after the call does not cancel the
            // fetch.
            if (_forceSync)
            {
                LoadTheVisibleRequestScreen();
                _forceSync = false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clears the selection flags so the next instance starts clean; _forceSync is left
            // unchanged.
            _myRequestsClicked = false;
            _teamRequestsClicked= false;
            _openShiftsRLClicked = false;
            _tradeRLClicked= false;
            _coverLLClicked = false;
        }

        void FirstRequestLoadWithSettings()
        {
            // Later checks overwrite earlier ones, so the starting sub-tab is the last allowed one
            // in the order open shifts, trade, cover. Example: trades and covers allowed, open
            // shifts not, so trade is set and then cover overwrites it, and cover opens. If none
            // is allowed, all three flags keep their previous values.
            if (this._settings.AllowUserToTakeOpenShifts)
            {
                _openShiftsRLClicked = true;
                _tradeRLClicked = false;
                _coverLLClicked = false;
            }

            if (this._settings.AllowUserToTradeShifts)
            {
                _openShiftsRLClicked = false;
                _tradeRLClicked = true;
                _coverLLClicked = false;
            }

            if (this._settings.AllowUserToCoverShifts)
            {
                _openShiftsRLClicked = false;
                _tradeRLClicked = false;
                _coverLLClicked = true;
            }

            // Applies the chosen flags to list visibility and tab highlighting before
            // LoadTheVisibleRequestScreen reads them.
            this.ButtonBottomBorder();
        }

        void SetupWebsettings()
        {
            // This method only hides tabs and never shows one. ButtonBottomBorder makes the
            // open-shifts tab visible again in own-requests mode, so the tap handlers call this
            // method right after it.
            if (!this._settings.AllowUserToTakeOpenShifts)
            {
                this._openShiftsRL.Visibility = ViewStates.Gone;
            }

            if (!this._settings.AllowUserToTradeShifts)
            {
                this._tradeRL.Visibility = ViewStates.Gone;
            }

            if (!this._settings.AllowUserToCoverShifts)
            {
                this._coverTabRL.Visibility = ViewStates.Gone;
            }
        }

        void SetupLayout()
        {
            // Looks up every view in the scheduleRequests layout; FindViewById returns null for an
            // id it cannot find, and later steps would then fail on that field.
            this._backButton = this.FindViewById<Button>(Resource.Id.scheduleReqBackBTN);
            this._syncButton = this.FindViewById<Button>(Resource.Id.scheduleReqSyncBTN);
            this._myRequestsButton = this.FindViewById<Button>(Resource.Id.scheduleReqMyRequestButtonTV);
            this._teamRequestsButton = this.FindViewById<Button>(Resource.Id.scheduleReqTeamRequestButtonTV);
            this._coverButton = this.FindViewById<Button>(Resource.Id.scheduleReqcoverButton);
            this._coverBubbleButton = this.FindViewById<Button>(Resource.Id.scheduleReqCoverBubble);
            this._tradeButton = this.FindViewById<Button>(Resource.Id.scheduleReqtradeButton);
            this._tradeBubbleButton = this.FindViewById<Button>(Resource.Id.scheduleReqTradeBubble);
            this._opensShiftsButton = this.FindViewById<Button>(Resource.Id.scheduleReqOpensShiftsButton);
            this._openShiftsBubbleButton = this.FindViewById<Button>(Resource.Id.scheduleReqOpensShiftsBubble);
            this._myRequestsLL = this.FindViewById<LinearLayout>(Resource.Id.scheduleReqMyRequestTabLL);
            this._headertext = this.FindViewById<TextView>(Resource.Id.scheduleReqEmpNameTV);
            this._coverLV = this.FindViewById<ListView>(Resource.Id.scheduleReqCovereLV);
            this._openShiftsRL = this.FindViewById<RelativeLayout>(Resource.Id.scheduleReqOpenShiftsTapTabRL);
            this._tradeRL = this.FindViewById<RelativeLayout>(Resource.Id.scheduleReqTradeTabRL);
            this._coverTabRL = this.FindViewById<RelativeLayout>(Resource.Id.scheduleReqCoverTabRL);
            this._coverLL = this.FindViewById<LinearLayout>(Resource.Id.scheduleReqcoverTapTabLL);
            this._myTeamRequestsLL = this.FindViewById<LinearLayout>(Resource.Id.scheduleReqTeamTabLL);
            this._refreshProgressBar = this.FindViewById<ImageView>(Resource.Id.scheduleReqRefreshProgressBar);
            this._myOpenShiftsLV = this.FindViewById<ListView>(Resource.Id.scheduleReqMyRequestsLV);
            this._teamCoversLV = this.FindViewById<ListView>(Resource.Id.scheduleReqTeamCoverLV);
            this._tradesLV = this.FindViewById<ListView>(Resource.Id.scheduleReqTradesLV);
            this._lowerTabSectionLayout = this.FindViewById<LinearLayout>(Resource.Id.scheduleReqTopHalfLL);
            this._myRequestsBubbleButton = this.FindViewById<Button>(Resource.Id.scheduleReqMyRequestsBubble);
            this._myTeamRequestsBubbleButton = this.FindViewById<Button>(Resource.Id.scheduleReqTeamBubble);
            this._teamTradesLV = this.FindViewById<ListView>(Resource.Id.scheduleReqTeamTradeLV);
            this._emptyViewTV = this.FindViewById<TextView>(Resource.Id.listEmptyViewTV);
            this._emptyLowerLineTV = this.FindViewById<TextView>(Resource.Id.listEmptyLowerLineTV);
            this._emptyScheduleLL = this.FindViewById<LinearLayout>(Resource.Id.listEmptyViewLL);
            this._scheduleBackgroundIV = this.FindViewById<ImageView>(Resource.Id.DAScheduleBackgroundIV);

            // Sizes the background image to 116 x 66 dp, converted to pixels for the current
            // screen density, before setting its drawable.
            ViewGroup.LayoutParams layoutParams = _scheduleBackgroundIV.LayoutParameters;
            layoutParams.Height = Helper.ConvertDpToPixel(this, 66);
            layoutParams.Width = Helper.ConvertDpToPixel(this, 116);
            _scheduleBackgroundIV.LayoutParameters = layoutParams;
            _scheduleBackgroundIV.SetImageResource(Resource.Drawable.dailyCardBackground);

            // The loading animation starts here and keeps running; the loaders only switch its
            // visibility against the sync button.
            _progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.loading_animation);
            _refreshProgressBar.SetImageDrawable(_progressAnimationDrawable);
            _progressAnimationDrawable.Start();
        }

        void SetupActions()
        {
            // Back and the two mode buttons go through Helper.Debounce; the sub-tab taps run
            // immediately.
            this._backButton.Click += (a, b) =>
            {
               Helper.Debounce(() =>  this.Finish());
            };

            this._myRequestsButton.Click += (a, b) =>
            {
                Helper.Debounce(() => {
                    // Switching mode runs the same three steps as a sub-tab tap: restyle, re-hide
                    // disallowed tabs, and load the list for the new combination.
                    _myRequestsClicked = true;
                    _teamRequestsClicked = false;
                    this.ButtonBottomBorder();
                    this.SetupWebsettings();
                    this.LoadTheVisibleRequestScreen();
                });
            };

            this._teamRequestsButton.Click += (a, b) =>
            {
                Helper.Debounce(()=> {
                    _myRequestsClicked = false;
                    // In team mode, ButtonBottomBorder moves an open-shifts selection to cover,
                    // because team mode has no open-shifts list.
                    _teamRequestsClicked = true;
                    this.ButtonBottomBorder();
                    this.SetupWebsettings();
                    this.LoadTheVisibleRequestScreen();
                });
            };

            this._coverLL.Click += (a, b) =>
            {
                // Each sub-tab handler sets exactly one of the three sub-tab flags before
                // restyling and loading.
                _coverLLClicked = true;
                _openShiftsRLClicked = false;
                _tradeRLClicked = false;
                this.ButtonBottomBorder();
                this.SetupWebsettings();
                this.LoadTheVisibleRequestScreen();
            };

            this._coverButton.Click += (a, b) =>
            {
                // The label button forwards to the tab layout's handler through PerformClick, so
                // the label and the tab share one code path; the trade and open-shift buttons
                // below do the same.
                this._coverLL.PerformClick();
            };

            this._tradeRL.Click += (a, b) =>
            {
                _coverLLClicked = false;
                _openShiftsRLClicked = false;
                _tradeRLClicked = true;
                this.ButtonBottomBorder();
                this.SetupWebsettings();
                this.LoadTheVisibleRequestScreen();
            };

            this._tradeButton.Click += (a, b) =>
            {
                this._tradeRL.PerformClick();
            };

            this._openShiftsRL.Click += (a, b) =>
            {
                _coverLLClicked = false;
                _openShiftsRLClicked = true;
                _tradeRLClicked = false;

                this.ButtonBottomBorder();
                this.SetupWebsettings();
                this.LoadTheVisibleRequestScreen();
            };

            this._opensShiftsButton.Click += (a, b) =>
            {
                this._openShiftsRL.PerformClick();
            };

            // Removing before adding keeps a single subscription per list if SetupActions runs
            // more than once on the same views.
            this._coverLV.ItemClick -= this.MyCoverRequest_ItemClick;
            this._coverLV.ItemClick += this.MyCoverRequest_ItemClick;

            this._tradesLV.ItemClick -= this.MyTradeRequest_ItemClick;
            this._tradesLV.ItemClick += this.MyTradeRequest_ItemClick;

            this._myOpenShiftsLV.ItemClick -= this.MyOpenShiftsRequests_ItemClick;
            this._myOpenShiftsLV.ItemClick += this.MyOpenShiftsRequests_ItemClick;

            this._teamCoversLV.ItemClick -= this.TeamCoverRequest_ItemClick;
            this._teamCoversLV.ItemClick += this.TeamCoverRequest_ItemClick;

            this._teamTradesLV.ItemClick -= this.TeamTradeRequest_ItemClick;
            this._teamTradesLV.ItemClick += this.TeamTradeRequest_ItemClick;

            this._syncButton.Click += (a, b) =>
            {
                Helper.Debounce(() => {
                    // The chosen loader reads the flag synchronously before queuing its work, so
                    // resetting it right after the call still lets that fetch run. Only the
                    // visible list refetches; other cached adapters stay as they were.
                    _forceSync = true;
                    this.LoadTheVisibleRequestScreen();
                    _forceSync = false;
                });
            };
        }

        void SetupFonts()
        {
            // Labels and bubbles use the medium face; only the header text uses the regular one.
            this._backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._myRequestsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._teamRequestsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._coverButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._coverBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._tradeButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._tradeBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._opensShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._openShiftsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this._myRequestsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._myTeamRequestsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this._emptyLowerLineTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        void LoadBubbleCount()
        {
            // Fetches both count sets off the UI thread and stores them in fields for the loaders'
            // cached paths, then writes the badges on the UI thread.
            ThreadPool.QueueUserWorkItem(async _ => {
                var tuple = await ScheduleHelperClassTask
                    .GetScheduleRequestsCount(GlobalContext.PresentationManager.SelectedEmployeeID)
                    .ConfigureAwait(false);

                _requestsByEmpId = tuple.Item1;
                _requestsBySchedId = tuple.Item2;

                RunOnUiThread(() =>
                {
                    // The team total is cover plus trade from the by-employee counts. The own
                    // total adds the by-schedule cover and trade counts to the by-employee
                    // open-shift count. Example: by-schedule cover 2 and trade 1, by-employee open
                    // shifts 3, cover 4 and trade 5, giving an own badge of 6 and a team badge of
                    // 9.
                    int totalRequestsTeam = _requestsByEmpId.CoverRequests + _requestsByEmpId.TradeRequests;
                    int totalRequestsMy = _requestsBySchedId.CoverRequests + _requestsBySchedId.TradeRequests + _requestsByEmpId.OpenShifts;
                    this._myRequestsBubbleButton.Text = totalRequestsMy.ToString();
                    this._myTeamRequestsBubbleButton.Text = totalRequestsTeam.ToString();
                    // Sub-tab bubbles start with own-mode values, matching the mode OnCreate opens
                    // in.
                    this._coverBubbleButton.Text = _requestsBySchedId.CoverRequests.ToString();
                    this._tradeBubbleButton.Text = _requestsBySchedId.TradeRequests.ToString();
                    this._openShiftsBubbleButton.Text = _requestsByEmpId.OpenShifts.ToString();
                });
            });
        }

        void LoadMyCoverRequests()
        {
            // Fetches only when nothing is cached or a sync is forced. Otherwise it rebinds the
            // cached adapter and restores the own-mode bubble counts.
            if (_coversAdapter is null || _forceSync)
            {
                ThreadPool.QueueUserWorkItem(async _ => {
                    try {
                    var tuple = await ScheduleRequestCoverTask
                        .FetchScheduleCoverRequests(GlobalContext.PresentationManager.SelectedEmployeeID);

                    _coverRequestsList = new List<TimeClockScheduleCoverRequest>();
                    _coverRequestsList = tuple.Items;
                    // The response's Scheds are handed to the adapter with the requests; the row
                    // click handler later treats each row as a schedule.
                    var shiftsAssignedToEmployee = tuple.Scheds;

                    // Adapter creation, binding and the empty-state update run on the UI thread,
                    // since views may only be touched there.
                    RunOnUiThread(() =>
                    {
                        _coversAdapter = new CoverRequestsAdapter(
                            this,
                            _coverRequestsList,
                            shiftsAssignedToEmployee
                        );

                        this._coverLV.Adapter = this._coversAdapter;

                        this.EmptyStateCoverRequests();
                    });
                    }
                    catch (Exception)
                    {
                        // On any failure, the empty state is recomputed from whatever
                        // _coverRequestsList already holds; this also swaps the spinner back to
                        // the sync button.
                        RunOnUiThread(() => this.EmptyStateCoverRequests());
                    }
                });
            }
            else
            {
                // Cached path. These counts come from LoadBubbleCount, which runs once per
                // OnCreate, so they are as fresh as that call.
                this._coverBubbleButton.Text = _requestsBySchedId.CoverRequests.ToString();
                this._tradeBubbleButton.Text = _requestsBySchedId.TradeRequests.ToString();
                this._openShiftsBubbleButton.Text = _requestsByEmpId.OpenShifts.ToString();

                this._coverLV.Adapter = this._coversAdapter;
                this.EmptyStateCoverRequests();
            }
        }

        void EmptyStateCoverRequests()
        {
            // Each empty-state method first ends the loading state by showing sync and hiding the
            // spinner, then fills the shared panel with its own message.
            this._syncButton.Visibility = ViewStates.Visible;
            this._refreshProgressBar.Visibility = ViewStates.Invisible;

            // Both null (nothing fetched yet) and an empty list show the panel.
            if (this._coverRequestsList == null || !this._coverRequestsList.Any())
            {
                this._emptyViewTV.Text = "No Cover Requests";
                this._emptyLowerLineTV.Text = "to display at this time.";
                this._emptyScheduleLL.Visibility = ViewStates.Visible;

            }
            else {
                this._emptyScheduleLL.Visibility = ViewStates.Gone;
            }
        }

        void LoadMyOpenShiftsRequests()
        {
            if (_myOpenShiftsAdapter is null || _forceSync)
            {
                ThreadPool.QueueUserWorkItem(async o =>
                {
                    try {
                    _openShifts = await ScheduleOpenShiftTask
                        .GetScheduleOpenShifts(GlobalContext.PresentationManager.SelectedEmployeeID)
                        .ConfigureAwait(false);

                    _openShiftsList = new List<TimeClockScheduleOpenShiftRequest>();
                    // Keeps only requests whose EmployeeID is the selected employee. Example: 5
                    // items with 2 for this employee give a list of 2, and an adapter is built;
                    // with 0 matches, the adapter is cleared and the list unbound.
                    _openShiftsList = _openShifts
                        .Items
                        .Where(x => x.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
                        .ToList();

                    RunOnUiThread(() =>
                    {
                        if (_openShiftsList.Any())
                        {
                            _myOpenShiftsAdapter = new MyOpenShiftsRequestsAdapter(
                                this,
                                _openShiftsList,
                                _openShifts.Scheds
                            );

                            this._myOpenShiftsLV.Adapter = this._myOpenShiftsAdapter;
                        }
                        else
                        {
                            // Clearing the cached adapter makes the next visit fetch again instead
                            // of rebinding an empty list.
                            _myOpenShiftsAdapter = null;
                            this._myOpenShiftsLV.Adapter = null;
                        }

                        // The bubble shows the number of schedules in the response, not the
                        // filtered request count.
                        this._openShiftsBubbleButton.Text = _openShifts.Scheds.Count().ToString();
                        this.EmptyStateOpenShiftsRequests();
                    });
                    }
                    catch (Exception)
                    {
                        RunOnUiThread(() => this.EmptyStateOpenShiftsRequests());
                    }
                });
            }
            else
            {
                this._coverBubbleButton.Text = _requestsBySchedId.CoverRequests.ToString();
                this._tradeBubbleButton.Text = _requestsBySchedId.TradeRequests.ToString();
                this._openShiftsBubbleButton.Text = _requestsByEmpId.OpenShifts.ToString();

                this._myOpenShiftsLV.Adapter = this._myOpenShiftsAdapter;
                this.EmptyStateOpenShiftsRequests();
            }
        }

        void EmptyStateOpenShiftsRequests()
        {
            this._syncButton.Visibility = ViewStates.Visible;
            this._refreshProgressBar.Visibility = ViewStates.Invisible;
            // Judged on the unfiltered Items of the last response, not on _openShiftsList.
            if (this._openShifts == null || !this._openShifts.Items.Any())
            {
                this._emptyViewTV.Text = "No Open Shift Requests";
                this._emptyLowerLineTV.Text = "to display at this time.";
                this._emptyScheduleLL.Visibility = ViewStates.Visible;
            }
            else
            {
                this._emptyScheduleLL.Visibility = ViewStates.Gone;
            }
        }

        void LoadMyTradeRequests()
        {
            if (_tradesAdapter is null || _forceSync)
            {
                ThreadPool.QueueUserWorkItem(async _ => {
                    try {
                    var res = await ScheduleRequestTradeTask
                    .FetchScheduleTradeRequests(GlobalContext.PresentationManager.SelectedEmployeeID, null);

                    _tradeRequestsList = new List<TimeClockScheduleTradeRequest>();
                    _tradeRequestsList = res.Items;
                    // Scheds feed the adapter and the empty-state check. OtherScheds are kept for
                    // SetupIntent, which sends them to every detail screen it opens.
                    _tradeShiftsAssignedToEmployee = res.Scheds;
                    _tradeWithSchedules = res.OtherScheds;

                    RunOnUiThread(() =>
                    {
                        _tradesAdapter = new TradeRequestsAdapter(
                            this,
                            _tradeRequestsList,
                            _tradeShiftsAssignedToEmployee
                        );

                        this._tradesLV.Adapter = this._tradesAdapter;
                        this.EmptyStateTradeRequests();
                    });
                    }
                    catch (Exception)
                    {
                        RunOnUiThread(() => this.EmptyStateTradeRequests());
                    }
                });
            }
            else
            {
                this._coverBubbleButton.Text = _requestsBySchedId.CoverRequests.ToString();
                this._tradeBubbleButton.Text = _requestsBySchedId.TradeRequests.ToString();
                this._openShiftsBubbleButton.Text = _requestsByEmpId.OpenShifts.ToString();

                this._tradesLV.Adapter = this._tradesAdapter;
                this.EmptyStateTradeRequests();
            }
        }

        void EmptyStateTradeRequests()
        {
            this._syncButton.Visibility = ViewStates.Visible;
            this._refreshProgressBar.Visibility = ViewStates.Invisible;
            // The panel shows when no request list is held or the response's Scheds list is empty;
            // the length of the request list itself is not checked.
            if (this._tradeRequestsList == null || !this._tradeShiftsAssignedToEmployee.Any())
            {
                this._emptyViewTV.Text = "No Trade Requests";
                this._emptyLowerLineTV.Text = "to display at this time.";
                this._emptyScheduleLL.Visibility = ViewStates.Visible;
            }
            else {
                this._emptyScheduleLL.Visibility = ViewStates.Gone;
            }
        }

        void LoadTeamRequestsTrades()
        {
            if (_teamRequestTradesAdapter is null || _forceSync)
            {
                ThreadPool.QueueUserWorkItem(async _ => {
                    try {
                    var tuple = await ScheduleTeamRequestsTask
                        .GetTeamRequestTrades(GlobalContext.PresentationManager.SelectedEmployeeID, null);

                    _teamTradeRequestsList = new List<TimeClockScheduleTradeRequest>();
                    _teamTradeRequestsList = tuple.Items;
                    _tradeSchedulesForEmpId = tuple.Scheds;
                    _otherSchedules = tuple.OtherScheds;

                    // The avatar lookup covers both sides of each trade: requester IDs first, then
                    // trade-with IDs, with duplicates kept. Example: 2 requests give 4 IDs.
                    var empIds = _teamTradeRequestsList
                        .Select(x => x.RequesterEmployeeID).ToList();

                    empIds.AddRange(_teamTradeRequestsList
                            .Select(x => x.TradeWithEmployeeID)
                            .ToList());

                    var res = await EmployeeAvatarsTask
                        .GetEmployeeAvatarList(empIds)
                        .ConfigureAwait(false);

                    var employees = res;

                    RunOnUiThread(() =>
                    {
                        // An empty result clears the cached adapter, so the next visit fetches
                        // again instead of rebinding.
                        if (_teamTradeRequestsList.Any())
                        {
                            _teamRequestTradesAdapter = new TeamRequestTradesAdapter(
                                this,
                                _teamTradeRequestsList,
                                _tradeSchedulesForEmpId,
                                tuple.OtherScheds,
                                employees);

                            this._teamTradesLV.Adapter = _teamRequestTradesAdapter;
                        }
                        else
                        {
                            _teamRequestTradesAdapter = null;
                            this._teamTradesLV.Adapter = null;
                        }

                        // Team views show the by-employee cover and trade counts in the bubbles.
                        this._coverBubbleButton.Text = _requestsByEmpId.CoverRequests.ToString();
                        this._tradeBubbleButton.Text = _requestsByEmpId.TradeRequests.ToString();
                        this.EmptyStateTeamTradeRequests();
                    });
                    }
                    catch (Exception)
                    {
                        RunOnUiThread(() => this.EmptyStateTeamTradeRequests());
                    }
                });
            }
            else
            {
                // Cached path for team trades; unlike the own-mode loaders, it leaves the
                // open-shift bubble untouched.
                this._teamTradesLV.Adapter = _teamRequestTradesAdapter;
                this._coverBubbleButton.Text = _requestsByEmpId.CoverRequests.ToString();
                this._tradeBubbleButton.Text = _requestsByEmpId.TradeRequests.ToString();
                this.EmptyStateTeamTradeRequests();
            }
        }

        void EmptyStateTeamTradeRequests()
        {
            this._syncButton.Visibility = ViewStates.Visible;
            this._refreshProgressBar.Visibility = ViewStates.Invisible;
            // As in the own-trades check, once a request list is held the panel depends on the
            // schedule list, here _tradeSchedulesForEmpId.
            if (this._teamTradeRequestsList == null || !this._tradeSchedulesForEmpId.Any())
            {
                this._emptyViewTV.Text = "No Trade Requests";
                this._emptyLowerLineTV.Text = "to display at this time.";
                this._emptyScheduleLL.Visibility = ViewStates.Visible;
            }
            else
            {
                this._emptyScheduleLL.Visibility = ViewStates.Gone;
            }
        }

        void LoadTeamRequestsCovers()
        {
            if (_teamRequestCoversAdapter is null || _forceSync)
            {
                ThreadPool.QueueUserWorkItem(async _ => {
                    try {
                    var tuple = await ScheduleTeamRequestsTask
                         .GetTeamRequestCovers(GlobalContext.PresentationManager.SelectedEmployeeID, null);

                    _teamCoverRequestsList = new List<TimeClockScheduleCoverRequest>();
                    _teamCoverRequestsList = tuple.Items;
                    var schedulesForEmpId = tuple.Scheds;
                    // For covers, only the requesters' avatars are fetched.
                    var empIds = _teamCoverRequestsList.Select(x => x.RequesterEmployeeID).ToList();

                    var res = await EmployeeAvatarsTask
                        .GetEmployeeAvatarList(empIds)
                        .ConfigureAwait(false);

                    var employees = res;

                    RunOnUiThread(() =>
                    {
                        // Same clearing rule as team trades: no requests means no cached adapter,
                        // and the next visit refetches.
                        if (_teamCoverRequestsList.Any())
                        {
                            _teamRequestCoversAdapter = new TeamRequestCoversAdapter(this, _teamCoverRequestsList, schedulesForEmpId, employees);
                            _teamCoversLV.Adapter = this._teamRequestCoversAdapter;
                        }
                        else
                        {
                            _teamRequestCoversAdapter = null;
                            _teamCoversLV.Adapter = null;
                        }

                        this._coverBubbleButton.Text = _requestsByEmpId.CoverRequests.ToString();
                        this._tradeBubbleButton.Text = _requestsByEmpId.TradeRequests.ToString();
                        this.EmptyStateTeamCoverRequests();
                    });
                    }
                    catch (Exception)
                    {
                        RunOnUiThread(() => this.EmptyStateTeamCoverRequests());
                    }
                });
            }
            else
            {
                this._teamCoversLV.Adapter = this._teamRequestCoversAdapter;
                this._coverBubbleButton.Text = _requestsByEmpId.CoverRequests.ToString();
                this._tradeBubbleButton.Text = _requestsByEmpId.TradeRequests.ToString();
                this.EmptyStateTeamCoverRequests();
            }
        }

        void EmptyStateTeamCoverRequests()
        {
            this._syncButton.Visibility = ViewStates.Visible;
            this._refreshProgressBar.Visibility = ViewStates.Invisible;
            // Uses the same cover wording as the own-covers state; only the list being checked
            // differs.
            if (this._teamCoverRequestsList == null || !this._teamCoverRequestsList.Any())
            {
                this._emptyViewTV.Text = "No Cover Requests";
                this._emptyLowerLineTV.Text = "to display at this time.";
                this._emptyScheduleLL.Visibility = ViewStates.Visible;
            }
            else {
                this._emptyScheduleLL.Visibility = ViewStates.Gone;
            }
        }

        void LoadTheVisibleRequestScreen()
        {
            // Puts the screen in the loading state. Whichever loader runs switches it back through
            // its empty-state method, on success, on failure or on a cached rebind.
            this._syncButton.Visibility = ViewStates.Invisible;
            this._refreshProgressBar.Visibility = ViewStates.Visible;

            // Mode is checked before sub-tab, and team mode has no open-shifts branch. If no
            // matching flag is set, no loader runs and the spinner stays shown.
            if (_myRequestsClicked)
            {
                if (_coverLLClicked)
                {
                    this.LoadMyCoverRequests();
                }
                else if (_tradeRLClicked)
                {
                    this.LoadMyTradeRequests();
                }
                else if (_openShiftsRLClicked)
                {
                    this.LoadMyOpenShiftsRequests();
                }
            }
            else if (_teamRequestsClicked)
            {
                if (_coverLLClicked)
                {
                    this.LoadTeamRequestsCovers();
                }
                else if (_tradeRLClicked)
                {
                    this.LoadTeamRequestsTrades();
                }
            }
        }

        void SetupIntent(TimeClockSchedule item, Intent intent, string key, string json)
        {
            // Every row handler that calls this method opens MyCoverRequestDetailsActivity,
            // whatever the request type; the caller's key tells which JSON payload the intent
            // carries.
            intent.SetClass(this, typeof(MyCoverRequestDetailsActivity));
            intent.PutExtra("schedColor", item.ColorCode);
            // Times use the 12-hour clock with minutes and an upper-cased AM/PM designator; the
            // date spells out the weekday and month, with a two-digit day and a four-digit year.
            intent.PutExtra("startTime", item.StartTime.ToString("h:mm tt").ToUpper());
            intent.PutExtra("endTime", item.EndTime.ToString("h:mm tt").ToUpper());
            intent.PutExtra("date", item.StartTime.ToString("dddd, MMMM dd, yyyy"));
            intent.PutExtra(key, json);

            var start = item.StartTime;
            var end = item.EndTime;
            // Duration in hours with up to two decimals and no trailing zeros. Example: 9:00 to
            // 17:30 gives 8.5, sent as "8.5"; 9:00 to 16:45 gives "7.75".
            var time = end.Subtract(start).TotalHours.ToString("#.##");

            intent.PutExtra("totalHours", time);

            // Sent from whichever own-trades response was last loaded; if none was loaded,
            // Json.NET writes the literal null.
            var multipleTradeWith = JsonConvert.SerializeObject(_tradeWithSchedules);

            intent.PutExtra("TradeWithScheds", multipleTradeWith);

            this.StartActivity(intent);
        }

        void ButtonBottomBorder()
        {
            // Drawable IDs are looked up by field name through reflection on Resource.Drawable, so
            // renaming or removing one of these drawables fails at run time rather than at build
            // time.
            int myRequestsTabFromResources = (int)typeof(Resource.Drawable)
                .GetField("HomeMenuButtonBottomStroke")
                .GetValue(null);

            // Mode styling: the active mode tab is underlined and the other set white, with three
            // sub-tabs shown for own requests and two for team.
            if (_myRequestsClicked)
            {
                this._myTeamRequestsLL.SetBackgroundColor(Color.White);
                this._myRequestsLL.SetBackgroundResource(myRequestsTabFromResources);
                this._openShiftsRL.Visibility = ViewStates.Visible;
                this._lowerTabSectionLayout.WeightSum = 3;
            }

            if (_teamRequestsClicked)
            {
                this._myRequestsLL.SetBackgroundColor(Color.White);
                this._myTeamRequestsLL.SetBackgroundResource(myRequestsTabFromResources);
                this._openShiftsRL.Visibility = ViewStates.Gone;
                this._lowerTabSectionLayout.WeightSum = 2;

                // Team mode has no open-shifts list, so a carried-over open-shifts selection
                // becomes cover. This changes the shared flags that LoadTheVisibleRequestScreen
                // reads next.
                if (_openShiftsRLClicked)
                {
                    _openShiftsRLClicked = false;
                    _coverLLClicked = true;
                }
            }

            int selectLineFromResources = (int)typeof(Resource.Drawable)
                .GetField("BlueButtonBottomStroke")
                .GetValue(null);

            int blueBubbleFromResources = (int)typeof(Resource.Drawable)
                .GetField("BlueActiveBubble")
                .GetValue(null);

            int grayBubbleFromResources = (int)typeof(Resource.Drawable)
                .GetField("inactiveGrayBubble")
                .GetValue(null);

            // Two color strings parsed below: the first colors inactive bubble text, the second
            // the active bubble.
            string myRequestText = this.Resources.GetString(Resource.Color.FC_TextBlack);
            string myRequestLowerBubbleText = this.Resources.GetString(Resource.Color.FC_DarkBlueNew);

            // Sub-tab styling: the selected tab gets the blue underline and blue bubble, the
            // others get white backgrounds and gray bubbles, and only the matching list stays
            // visible.
            if (_coverLLClicked)
            {
                if (_teamRequestsClicked)
                {
                    this._teamCoversLV.Visibility = ViewStates.Visible;
                    this._coverLV.Visibility = ViewStates.Gone;
                }
                else {
                    this._coverLV.Visibility = ViewStates.Visible;
                    this._teamCoversLV.Visibility = ViewStates.Gone;
                }
                this._tradesLV.Visibility = ViewStates.Gone;
                this._teamTradesLV.Visibility = ViewStates.Gone;
                this._myOpenShiftsLV.Visibility = ViewStates.Gone;
                this._coverLL.SetBackgroundResource(selectLineFromResources);
                this._tradeRL.SetBackgroundColor(Color.White);
                this._openShiftsRL.SetBackgroundColor(Color.White);
                this._coverBubbleButton.SetBackgroundResource(blueBubbleFromResources);
                this._tradeBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._openShiftsBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._coverBubbleButton.SetTextColor(Color.ParseColor(myRequestLowerBubbleText));
                this._tradeBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
                this._openShiftsBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
            }

            if (_tradeRLClicked)
            {
                if (_teamRequestsClicked)
                {
                    this._teamTradesLV.Visibility = ViewStates.Visible;
                    this._tradesLV.Visibility = ViewStates.Gone;
                    this._teamCoversLV.Visibility = ViewStates.Gone;
                }
                else {
                    this._tradesLV.Visibility = ViewStates.Visible;
                    this._teamTradesLV.Visibility = ViewStates.Gone;
                }
                this._coverLV.Visibility = ViewStates.Gone;
                this._myOpenShiftsLV.Visibility = ViewStates.Gone;
                this._tradeRL.SetBackgroundResource(selectLineFromResources);
                this._coverLL.SetBackgroundColor(Color.White);
                this._openShiftsRL.SetBackgroundColor(Color.White);
                this._coverBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._tradeBubbleButton.SetBackgroundResource(blueBubbleFromResources);
                this._openShiftsBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._coverBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
                this._tradeBubbleButton.SetTextColor(Color.ParseColor(myRequestLowerBubbleText));
                this._openShiftsBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
            }

            // Open shifts exist only in own mode, so this branch shows _myOpenShiftsLV and hides
            // the own cover and trade lists.
            if (_openShiftsRLClicked)
            {
                this._coverLV.Visibility = ViewStates.Gone;
                this._myOpenShiftsLV.Visibility = ViewStates.Visible;
                this._tradesLV.Visibility = ViewStates.Gone;
                this._openShiftsRL.SetBackgroundResource(selectLineFromResources);
                this._coverLL.SetBackgroundColor(Color.White);
                this._tradeRL.SetBackgroundColor(Color.White);
                this._coverBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._tradeBubbleButton.SetBackgroundResource(grayBubbleFromResources);
                this._openShiftsBubbleButton.SetBackgroundResource(blueBubbleFromResources);
                this._coverBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
                this._tradeBubbleButton.SetTextColor(Color.ParseColor(myRequestText));
                this._openShiftsBubbleButton.SetTextColor(Color.ParseColor(myRequestLowerBubbleText));
            }
        }

        void MyOpenShiftsRequests_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Resolves the tapped row to its schedule in the response's Scheds, then to the
            // matching request in _openShiftsList by the same ID; First throws
            // InvalidOperationException if either lookup has no match.
            var monthOrder = this._openShifts?.Scheds;
            var openShiftSelected = this._myOpenShiftsAdapter.GetItemAtPosition(e.Position);

            var scheduleFromList = monthOrder
                .Where(x => x.TimeClockScheduleID == openShiftSelected.TimeClockScheduleID)
                .First();

            var intent = new Intent();
            var foundOpenShift = _openShiftsList
                .Where(x => x.TimeClockScheduleID == scheduleFromList.TimeClockScheduleID)
                .First();

            // Only the single matching request is serialized, under the myOpenShiftJson key.
            var json = JsonConvert.SerializeObject(foundOpenShift);

            this.SetupIntent(scheduleFromList, intent, "myOpenShiftJson", json);
        }

        void MyCoverRequest_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Rows are schedules. All cover requests for the tapped schedule are gathered, so a
            // shift asked of several employees is sent as one JSON list.
            var selected = this._coversAdapter.GetItemAtPosition(e.Position);

            var intent = new Intent();
            var foundList = this._coverRequestsList
                .Where(x => x.TimeClockScheduleID == selected.TimeClockScheduleID)
                .ToList();

            var json = JsonConvert.SerializeObject(foundList);

            this.SetupIntent(selected, intent, "employeesRequestedForCoverJsonList", json);
        }

        void MyTradeRequest_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var selected = this._tradesAdapter.GetItemAtPosition(e.Position);

            var intent = new Intent();
            // Same grouping as covers: every trade request on the tapped schedule goes into one
            // JSON list.
            var list = this._tradeRequestsList
                .Where(x => x.TimeClockScheduleID == selected.TimeClockScheduleID)
                .ToList();

            var json = JsonConvert.SerializeObject(list);

            this.SetupIntent(selected, intent, "employeesRequestedForTradeJsonList", json);
        }

        void TeamCoverRequest_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = this._teamRequestCoversAdapter.GetItemAtPosition(e.Position);

            // The request's schedule comes from the adapter's own lookup, not from a field of this
            // class.
            var requestSchedule = this._teamRequestCoversAdapter.GetRequestSchedule(item.TimeClockScheduleID);

            var intent = new Intent();
            intent.SetClass(this, typeof(AcceptScheduleRequestsActivity));
            intent.PutExtra("ScheduleCoverRequest", item.ToJson());
            intent.PutExtra("TimeClockSchedule", requestSchedule.ToJson());

            // Started for a result with COVER, so an Ok return reloads team covers in
            // OnActivityResult.
            this.StartActivityForResult(intent, COVER);
        }

        void TeamTradeRequest_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = this._teamRequestTradesAdapter.GetItemAtPosition(e.Position);

            // Pairs the request with both schedules, each found by ID: the trade-with schedule
            // from _otherSchedules and the request's own schedule from _tradeSchedulesForEmpId.
            // First throws if either is missing.
            var tradeWithSchedule = this._otherSchedules
                .Where(x => x.TimeClockScheduleID == item.TradeWithTimeClockScheduleID)
                .First();

            var mySchedule = this._tradeSchedulesForEmpId
                .Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID)
                .First();

            var intent = new Intent();
            intent.SetClass(this, typeof(AcceptScheduleRequestsActivity));
            intent.PutExtra("ScheduleTradeRequest", item.ToJson());
            intent.PutExtra("MySchedule", mySchedule.ToJson());
            intent.PutExtra("TheirSchedule", tradeWithSchedule.ToJson());
            
            // TRADE routes an Ok result to the team-trades reload.
            this.StartActivityForResult(intent, TRADE);
        }
    }
}
