/*
 * Shows cover, trade and open-shift requests on three tabs, each with a pending list and an
 * archive list, and lets the selected requests be approved, declined or, for open shifts, approved
 * and closed. OnCreate reads the settings from the intent, binds the views, picks the first tab
 * and loads it. Three bool flags hold the selected tab, and every load, search and status update
 * branches on them. Each Load method either fetches both lists on a pool thread and builds
 * adapters back on the UI thread, or rebuilds them from Java-model lists cached in fields. Status
 * changes set _forcedSync and reload, and UpdateSyncUI ends each load.
 */
using Android.Views;
using System.Threading;
using System.Threading.Tasks;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Shared.SwagProxy;
using Android.Content.PM;
using ZalroTro.Mobile.Shared.Logging;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using System;
using Android.Content;
using Android.Support.V4.Content;
using System.Linq;
using Com.Airbnb.Lottie;
using Android.Graphics;
using Android.Text;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Tools;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    using ZalroTro.Mobile.Android.UI.JavaModels;

    /// <summary>
    /// This supervisor screen has cover, trade and open-shift tabs. Each tab has a pending list and
    /// a collapsible archived list, and the screen is fixed to portrait.
    /// </summary>
    [Activity(Label = "SvScheduledRequestsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SvScheduledRequestsActivity : global::Android.App.Activity
    {
        /// <summary>
        /// _emptyViewTV and _emptyLowerLineTV are the two lines of the shared empty-state panel.
        /// Each Load method writes its own tab's wording into them before showing the panel.
        /// </summary>
        private TextView _headertext, _archivedCoverRequestsTV, _allTimeTV, _allStatusTV,
            _allTimeOpenShiftTV, _allStatusOpenShiftTV, _archivedOpenShiftsTV, _allTimeTradeTV, _allStatusTradeTV, _archivedTradeTV, _emptyViewTV, _emptyLowerLineTV;
        /// <summary>
        /// TextChanged on this box is the only trigger for Search. It passes through
        /// _searchThrottle and a last-text check in SetupActions.
        /// </summary>
        private EditText _employeeSearchET;
        /// <summary>
        /// The bubble buttons hold counts only. LoadScheduleCount fills all three, and each tab's
        /// fetch then overwrites its own bubble.
        /// </summary>
        private Button _backButton, _syncButton, _coverButton, _coverBubbleButton, _tradeButton, _tradeBubbleButton, _opensShiftsButton, _openShiftsBubbleButton, _cancelButton, _declineButton, _approveButton, _selectAllNoneButton,
            _requestsButton, _requestsBubbleButton, _allOpenShiftsButton, _allOpenShiftsBubbleButton, _approveAndCloseButton;
        /// <summary>
        /// Each tab pairs a pending RadListView with an archive RadListView named with "Status".
        /// Every load and search replaces both adapters through SetAdapter.
        /// </summary>
        private Com.Telerik.Widget.List.RadListView _coverLV, _coverStatusRLV, _openShiftsLV, _openShiftsStatusRLV, _tradeStatusRLV, _tradesLV;
        /// <summary>
        /// _tradeRL and _openShiftsRL are tab click targets, like _coverLL. _searchLayout has its
        /// layout weight reset to 2 by every load.
        /// </summary>
        private RelativeLayout _tradeRL, _openShiftsRL, _searchLayout;
        /// <summary>
        /// _archivedLL, _archivedOpenShiftLL and _archivedTradeLL are the tap areas that expand or
        /// collapse each tab's archive list.
        /// </summary>
        private LinearLayout _coverLL, _archivedLL, _archivedOpenShiftLL, _archivedTradeLL, _emptyScheduleLL, _allOpenShiftRequestsLL, _openShiftRequestsLL, _openShiftsExtraTabsLL, _coverTabLL;
        /// <summary>
        /// Only one of the three scroll views is visible at a time. ButtonBottomBorder switches
        /// them according to the tab flags.
        /// </summary>
        private NestedScrollView _openShiftSV, _tradeSV, _coverSV;

        /// <summary>
        /// After any tab click exactly one of the three tab flags is true. Cover is the default.
        /// _forcedSync makes the next load fetch from the server instead of using the cached lists.
        /// </summary>
        private bool _coverLLClicked = true, _openShiftsRLClicked, _tradeRLClicked, _forcedSync;
        /// <summary>
        /// These hold the Java-model copies of the last fetched lists. Search and the cached reload
        /// paths read them, so they are null until the first fetch of that tab.
        /// </summary>
        private ContinuerListOfTimeClockScheduleCoverRequest _javaCoverRequest, _javaCoverArchiveRequest;
        /// <summary>
        /// Unlike the cover and open-shift caches, the trade caches also carry OtherScheds, which
        /// both trade adapters take as an extra list.
        /// </summary>
        private ContinuerListOfTimeClockScheduleTradeRequest _javaTradeRequest, _javaTradeArchiveRequest;
        private ContinuerListOfTimeClockScheduleOpenShiftRequest _javaOpenShiftRequest, _javaOpenShiftArchiveRequest;
        /// <summary>
        /// A null pending adapter marks its tab as never loaded with data. Each Load method fetches
        /// from the server when its adapter is null, even without _forcedSync.
        /// </summary>
        private SvTradeRequestsAdapter _tradeRequestsAdapter;
        private SvOpenShiftRequestsAdapter _openShiftRequestsAdapter;
        /// <summary>
        /// The cover and trade pending adapters expose the current selection, which the status
        /// update methods read when Approve or Decline is tapped.
        /// </summary>
        private SvCoverRequestsAdapter _coverRequestsAdapter;
        private SvCoverArchiveRequestsAdapter _coverArchiveRequestsAdapter;
        private SvOpenShiftsArchiveRequestsAdapter _openShiftArchiveRequestsAdapter;
        private SvTradeArchiveRequestsAdapter _tradeArchiveRequestsAdapter;
        /// <summary>
        /// Every keystroke in the search box is handed to this one throttle with a one-second span,
        /// so Search runs far fewer times than the text changes.
        /// </summary>
        private LeadingAndTrailingThrottle _searchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));
        /// <summary>
        /// This field is reused. Each status update creates a new dialog here, replacing the
        /// previous reference, and passes it to Helper.Failed or Helper.Success.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// _refreshProgressBar is an ImageView, not a ProgressBar. It shows the animated sync
        /// drawable in place of the sync button while a load runs.
        /// </summary>
        private ImageView _archiveArrowIV, _archiveTradeArrowIV, _archiveArrowOpenShiftIV, _scheduleBackgroundIV, _refreshProgressBar;
        /// <summary>
        /// This AnimationDrawable is started once in SetupLayout and never stopped here. Only the
        /// visibility of its ImageView changes.
        /// </summary>
        private AnimationDrawable _progressAnimationDrawable;
        private readonly CatchLogger _logger = new CatchLogger("SvScheduledRequestsActivity") { LogStart = false, LogFinish = false };
        /// <summary>
        /// This is the raw proxy list of the last open-shift fetch. The emptiness check and the
        /// bubble count read it rather than the Java copy.
        /// </summary>
        private Shared.SwagProxy.ContinuerListOfTimeClockScheduleOpenShiftRequest _openShiftRequests;
        /// <summary>
        /// Every branch of LoadTheVisibleRequestScreen hides this divider together with the extra
        /// open-shift tab row.
        /// </summary>
        private View _openShiftsDividerView;
        /// <summary>
        /// The flags AllowUserToTakeOpenShifts, AllowUserToTradeShifts and AllowUserToCoverShifts
        /// are read twice: once to pick the first tab, and once to hide the disabled tabs.
        /// </summary>
        private ScheduleSettingsObject _settings;
        /// <summary>
        /// This field is static, so every instance of this activity shares one reference.
        /// SetupLayout overwrites it with the current instance's view, and the approve, decline,
        /// cancel and approve-and-close paths hide it.
        /// </summary>
        public static LinearLayout _declineApproveLL;
        /// <summary>
        /// The steps must run in this order. Settings are read before anything uses _settings, and
        /// the views are bound before any method touches them. The tab flags are set before
        /// LoadTheVisibleRequestScreen reads them to pick which list to fetch. Each step goes
        /// through its own CatchAndLog call.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The whole setup sequence runs inside one Helper.ActionWrapper call. Each step is
            // also passed, with savedInstanceState, to its own CatchAndLog call.
            Helper.ActionWrapper(this, () =>
            {
                _logger.CatchAndLog(nameof(OnCreate), () =>
                {
                    // base.OnCreate and SetContentView must come before any FindViewById.
                    // SetupLayout, which runs next, depends on the inflated layout.
                    base.OnCreate(savedInstanceState);
                    SetContentView(Resource.Layout.ScheduledRequestsSvLayout);
                    // The settings arrive as JSON in the "WebSettings" extra. Later steps read
                    // _settings unchecked, so a missing extra stops those steps.
                    _settings = JsonConvert.DeserializeObject<ScheduleSettingsObject>(Intent.GetStringExtra("WebSettings"));
                }, savedInstanceState);

                // From here each step assumes the previous one ran. The load, border and action
                // steps dereference views that only SetupLayout assigns.
                _logger.CatchAndLog(nameof(SetupLayout), SetupLayout, savedInstanceState);
                // This count fetch is only queued here and does not block. Its bubble texts can
                // land before or after the first tab load writes its own bubble.
                _logger.CatchAndLog(nameof(LoadScheduleCount), LoadScheduleCount, savedInstanceState);
                // This step sets the tab flags from the settings and repaints the tabs. It has to
                // run before the first load reads those flags.
                _logger.CatchAndLog(nameof(FirstRequestLoadWithSettings), FirstRequestLoadWithSettings, savedInstanceState);
                // On this first call every pending adapter is still null, so the selected tab
                // always goes to the server rather than to the caches.
                _logger.CatchAndLog(nameof(LoadTheVisibleRequestScreen), LoadTheVisibleRequestScreen, savedInstanceState);
                // This step repaints the tab borders, bubbles and scroll views for whichever flag
                // FirstRequestLoadWithSettings left set.
                _logger.CatchAndLog(nameof(ButtonBottomBorder), ButtonBottomBorder, savedInstanceState);
                // The handlers are attached only after the first load is queued. A tap on a tab
                // before its fetch returns can therefore start a second load of a tab.
                _logger.CatchAndLog(nameof(SetupActions), SetupActions, savedInstanceState);
                _logger.CatchAndLog(nameof(SetupFonts), SetupFonts, savedInstanceState);
                // Disabled tabs are hidden last, after the first tab has been chosen and loaded
                // from the same settings.
                _logger.CatchAndLog(nameof(SetupWebSettings), SetupWebSettings, savedInstanceState);
            });
        }

        /// <summary>
        /// Every view field used by this class is bound here. If this method fails part way, later
        /// steps reach null fields.
        /// </summary>
        private void SetupLayout()
        {
            _headertext = FindViewById<TextView>(Resource.Id.headertext);
            _backButton = FindViewById<Button>(Resource.Id.backButton);
            _syncButton = FindViewById<Button>(Resource.Id.syncButton);
            _coverButton = FindViewById<Button>(Resource.Id.coverButton);
            _coverBubbleButton = FindViewById<Button>(Resource.Id.coverBubbleButton);
            _tradeButton = FindViewById<Button>(Resource.Id.tradeButton);
            _tradeBubbleButton = FindViewById<Button>(Resource.Id.tradeBubbleButton);
            _opensShiftsButton = FindViewById<Button>(Resource.Id.opensShiftsButton);
            _openShiftsBubbleButton = FindViewById<Button>(Resource.Id.openShiftsBubbleButton);
            _coverLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.coverLV);
            _openShiftsLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.openShiftsLV);
            _tradesLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.tradesLV);
            _tradeRL = FindViewById<RelativeLayout>(Resource.Id.tradeRL);
            _openShiftsRL = FindViewById<RelativeLayout>(Resource.Id.openShiftsRL);
            _coverLL = FindViewById<LinearLayout>(Resource.Id.coverLL);
            _coverTabLL = FindViewById<LinearLayout>(Resource.Id.coverTabLL);
            _employeeSearchET = FindViewById<EditText>(Resource.Id.employeeSearchET);
            _cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
            _declineButton = FindViewById<Button>(Resource.Id.declineButton);
            _approveButton = FindViewById<Button>(Resource.Id.approveButton);
            _selectAllNoneButton = FindViewById<Button>(Resource.Id.selectAllNoneButton);
            // The shared static bar is bound to the view with id LinearLayout17 of this instance's
            // layout.
            _declineApproveLL = FindViewById<LinearLayout>(Resource.Id.LinearLayout17);
            _searchLayout = FindViewById<RelativeLayout>(Resource.Id.searchLayout);
            _coverStatusRLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.coverStatusRLV);
            _archivedCoverRequestsTV = FindViewById<TextView>(Resource.Id.archivedCoverRequestsTV);
            _allTimeTV = FindViewById<TextView>(Resource.Id.allTimeTV);
            _allStatusTV = FindViewById<TextView>(Resource.Id.allStatusTV);
            // The archive tap areas are found by generic layout ids: LinearLayout11 for cover, 13
            // for open shifts and 15 for trade.
            _archivedLL = FindViewById<LinearLayout>(Resource.Id.LinearLayout11);
            _archivedOpenShiftLL = FindViewById<LinearLayout>(Resource.Id.LinearLayout13);
            _archivedTradeLL = FindViewById<LinearLayout>(Resource.Id.LinearLayout15);
            _archiveArrowIV = FindViewById<ImageView>(Resource.Id.archiveArrowIV);
            _archiveTradeArrowIV = FindViewById<ImageView>(Resource.Id.archiveTradeArrowIV);
            _archiveArrowOpenShiftIV = FindViewById<ImageView>(Resource.Id.archiveArrowOpenShiftIV);
            _openShiftsStatusRLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.openShiftsStatusRLV);
            _openShiftSV = FindViewById<NestedScrollView>(Resource.Id.openShiftSV);
            _coverSV = FindViewById<NestedScrollView>(Resource.Id.coverSV);
            _tradeSV = FindViewById<NestedScrollView>(Resource.Id.tradeSV);
            _allTimeOpenShiftTV = FindViewById<TextView>(Resource.Id.allTimeOpenShiftTV);
            _allStatusOpenShiftTV = FindViewById<TextView>(Resource.Id.allStatusOpenShiftTV);
            _archivedOpenShiftsTV = FindViewById<TextView>(Resource.Id.archivedOpenShiftsTV);
            _allTimeTradeTV = FindViewById<TextView>(Resource.Id.allTimeTradeTV);
            _allStatusTradeTV = FindViewById<TextView>(Resource.Id.allStatusTradeTV);
            _archivedTradeTV = FindViewById<TextView>(Resource.Id.archivedTradeTV);
            _tradeStatusRLV = FindViewById<Com.Telerik.Widget.List.RadListView>(Resource.Id.tradeStatusRLV);
            // The empty-state texts are the views textView2 and textView3 inside emptyLL.
            _emptyViewTV = FindViewById<TextView>(Resource.Id.textView2);
            _emptyLowerLineTV = FindViewById<TextView>(Resource.Id.textView3);
            _emptyScheduleLL = FindViewById<LinearLayout>(Resource.Id.emptyLL);
            _scheduleBackgroundIV = FindViewById<ImageView>(Resource.Id.ScheduleBackgroundIV);
            _refreshProgressBar = FindViewById<ImageView>(Resource.Id.refreshProgressBar);
            _requestsButton = FindViewById<Button>(Resource.Id.RequestsButton);
            _requestsBubbleButton = FindViewById<Button>(Resource.Id.RequestsBubbleButton);
            _allOpenShiftsButton = FindViewById<Button>(Resource.Id.allOpenShiftsButton);
            _allOpenShiftsBubbleButton = FindViewById<Button>(Resource.Id.allOpenShiftsBubbleButton);
            _allOpenShiftRequestsLL = FindViewById<LinearLayout>(Resource.Id.allOpenShiftRequestsLL);
            _openShiftRequestsLL = FindViewById<LinearLayout>(Resource.Id.openShiftRequestsLL);
            _openShiftsExtraTabsLL = FindViewById<LinearLayout>(Resource.Id.openShiftsExtraTabsLL);
            _openShiftsDividerView = FindViewById<View>(Resource.Id.openShiftsDividerTwo);
            _approveAndCloseButton = FindViewById<Button>(Resource.Id.approveAndCloseButton);

            // The sync drawable is an AnimationDrawable and is started once here. Loads only swap
            // its visibility with the sync button.
            _progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.sync_outline);
            // The drawable is assigned before Start, so the animation runs in the ImageView that
            // later replaces the sync button.
            _refreshProgressBar.SetImageDrawable(_progressAnimationDrawable);
            _progressAnimationDrawable.Start();

            // The spinner shows from the start because OnCreate begins loading the selected tab
            // straight away.
            _syncButton.Visibility = ViewStates.Invisible;
            _refreshProgressBar.Visibility = ViewStates.Visible;

            // Layout params take pixels, so the 116 by 66 dp size is passed through
            // Helper.ConvertDpToPixel first. The existing params object is reused so its other
            // settings stay.
            ViewGroup.LayoutParams scheduleBackImageLayoutParams = _scheduleBackgroundIV.LayoutParameters;
            scheduleBackImageLayoutParams.Height = Helper.ConvertDpToPixel(this, 66);
            scheduleBackImageLayoutParams.Width = Helper.ConvertDpToPixel(this, 116);
            _scheduleBackgroundIV.LayoutParameters = scheduleBackImageLayoutParams;

            // Only a left padding of 10 dp is set. The top, right and bottom padding become zero,
            // replacing any padding set in the layout.
            _employeeSearchET.SetPadding(Helper.ConvertDpToPixel(this, 10), 0, 0, 0);

            _selectAllNoneButton.Visibility = ViewStates.Gone;
            // The select-all button is hidden here, and the search box takes a weight of 2 to fill
            // its space. Each load method repeats this.
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(_searchLayout.LayoutParameters.Width, _searchLayout.LayoutParameters.Height);
            // A fresh LinearLayout.LayoutParams keeps only the width and height of the old params,
            // so margins or gravity from the layout are not carried over.
            param.Weight = 2;
            _searchLayout.LayoutParameters = param;
        }

        /// <summary>
        /// The three checks run in a fixed order and each one overwrites the flags, so the last
        /// enabled tab wins. Cover beats trade, and trade beats open shifts. If no tab is enabled,
        /// the field defaults leave cover selected.
        /// </summary>
        private void FirstRequestLoadWithSettings()
        {
            if (_settings.AllowUserToTakeOpenShifts)
            {
                _openShiftsRLClicked = true;
                _tradeRLClicked = false;
                _coverLLClicked = false;
            }

            if (_settings.AllowUserToTradeShifts)
            {
                _openShiftsRLClicked = false;
                _tradeRLClicked = true;
                _coverLLClicked = false;
            }

            if (_settings.AllowUserToCoverShifts)
            {
                _openShiftsRLClicked = false;
                _tradeRLClicked = false;
                _coverLLClicked = true;
            }

            // Repainting here makes the chosen tab's scroll view visible before the first load
            // fills it.
            ButtonBottomBorder();
        }

        /// <summary>
        /// Tabs disabled in the settings are hidden after the first tab is chosen.
        /// FirstRequestLoadWithSettings never selects a disabled tab unless all three are disabled.
        /// </summary>
        private void SetupWebSettings()
        {
            if (!_settings.AllowUserToTakeOpenShifts)
            {
                // Only visibility changes here. The flags and click handlers of a hidden tab stay
                // in place.
                _openShiftsRL.Visibility = ViewStates.Gone;
            }

            if (!_settings.AllowUserToTradeShifts)
            {
                _tradeRL.Visibility = ViewStates.Gone;
            }

            if (!_settings.AllowUserToCoverShifts)
            {
                // For cover, the outer _coverTabLL is hidden, while the click target _coverLL
                // stays bound inside it.
                _coverTabLL.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The counts are fetched off the UI thread. Only the bubble texts are set back on the UI
        /// thread. A later tab load overwrites its own bubble with its own count.
        /// </summary>
        private void LoadScheduleCount()
        {
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // ConfigureAwait(false) lets the rest of this lambda run on any pool thread, so
                // the text updates have to be posted with RunOnUiThread. The counts result is used
                // without a null check.
                FlexCounts counts = await ScheduleHelperClassTask.GetScheduleRequestsCountByDivision().ConfigureAwait(false);
                RunOnUiThread(() =>
                {
                    // The three FlexCounts properties map one-to-one onto the bubbles: OpenShifts,
                    // TradeRequests and CoverRequests.
                    _openShiftsBubbleButton.Text = counts.OpenShifts.ToString();
                    _tradeBubbleButton.Text = counts.TradeRequests.ToString();
                    _coverBubbleButton.Text = counts.CoverRequests.ToString();
                });
            });
        }

        /// <summary>
        /// Each call adds another set of handlers, because events are attached with +=. This method
        /// is meant to run once, from OnCreate.
        /// </summary>
        private void SetupActions()
        {
            // Debouncing keeps a double tap from calling Finish twice.
            _backButton.Click += (a, b) =>
            {
                Helper.Debounce(Finish);
            };

            // Unlike most buttons here, sync is not wrapped in Helper.Debounce. Each tap sets the
            // flag and starts a load of the visible tab.
            _syncButton.Click += (a, b) =>
            {
                // UpdateSyncUI clears this flag at the end of a load. Until then every tab load
                // fetches from the server.
                _forcedSync = true;
                LoadTheVisibleRequestScreen();
            };

            // The flags are set before ButtonBottomBorder and the load, because both read them.
            // For example, tapping cover while trade is shown makes the cover scroll view visible
            // and then loads cover, from the cache if _coverRequestsAdapter exists.
            _coverLL.Click += (a, b) =>
            {
                _coverLLClicked = true;
                _openShiftsRLClicked = false;
                _tradeRLClicked = false;

                ButtonBottomBorder();
                LoadTheVisibleRequestScreen();
            };

            _coverButton.Click += (a, b) =>
            {
                // The tab label buttons forward to the tab layouts, so both routes run the same
                // handler.
                _coverLL.PerformClick();
            };

            // The trade tab selects itself and loads from its cache unless this is its first load
            // or a sync is pending.
            _tradeRL.Click += (a, b) =>
            {
                _coverLLClicked = false;
                _openShiftsRLClicked = false;
                _tradeRLClicked = true;

                ButtonBottomBorder();
                LoadTheVisibleRequestScreen();
            };

            // As for cover, the label button forwards its tap to the tab layout.
            _tradeButton.Click += (a, b) =>
            {
                _tradeRL.PerformClick();
            };

            // When the open shifts tab is selected, ButtonBottomBorder also swaps Approve for
            // Approve and Close.
            _openShiftsRL.Click += (a, b) =>
            {
                _coverLLClicked = false;
                _openShiftsRLClicked = true;
                _tradeRLClicked = false;

                ButtonBottomBorder();
                LoadTheVisibleRequestScreen();
            };
            // The open-shift label is the field spelled _opensShiftsButton. It forwards its tap
            // like the other two.
            _opensShiftsButton.Click += (a, b) =>
            {
                _openShiftsRL.PerformClick();
            };

            // Approve is the button shown on the cover and trade tabs. On the open shifts tab
            // ButtonBottomBorder hides it, and approve-and-close is used instead.
            _approveButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Approve sends status 2 for every selected request on the current tab.
                    int stat = 2;
                    // FilterAndUpdateRequestStatus reads the selection from the current tab's
                    // adapter now. The reload below replaces that adapter afterwards.
                    FilterAndUpdateRequestStatus(stat);
                    // Setting the flag makes the following load go to the server even though the
                    // tab's adapter already exists.
                    _forcedSync = true;
                    // This reload starts right away, while the status updates are still queued on
                    // worker threads. The success callback of each update forces another reload
                    // once its call returns.
                    LoadTheVisibleRequestScreen();
                    // The action bar is hidden straight away, before any status update has
                    // returned.
                    _declineApproveLL.Visibility = ViewStates.Gone;
                });
            };

            // Decline works like Approve, except that it sends status 4 instead of 2.
            _declineButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Decline sends status 4 for every selected request on the current tab.
                    int stat = 4;
                    FilterAndUpdateRequestStatus(stat);
                    _forcedSync = true;
                    LoadTheVisibleRequestScreen();
                    _declineApproveLL.Visibility = ViewStates.Gone;
                });
            };

            // Cancel is the only one of these buttons that does not set _forcedSync, so its reload
            // normally uses the cached lists.
            _cancelButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Cancel sends nothing. It reloads the tab without forcing a fetch, which
                    // rebuilds the adapters and drops the selection.
                    LoadTheVisibleRequestScreen();
                    _declineApproveLL.Visibility = ViewStates.Gone;
                });

            };

            // This handler reads _openShiftRequestsAdapter without a null check. It therefore
            // relies on the open shifts tab having loaded with data.
            _approveAndCloseButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The approve list comes from the adapter's selected dictionary values, and
                    // the close list comes from its unselected list. The adapter keeps both, and
                    // they are read at tap time.
                    List<int> approve = _openShiftRequestsAdapter._selectedOpenShiftRequests.Values.ToList();
                    // The close list is passed on as the adapter's own list object. It is not
                    // copied before being iterated on a worker thread.
                    List<int> close = _openShiftRequestsAdapter._unselectedOpenShiftRequests;
                    // The work runs on a pool thread inside ApproveAndCloseOpenShiftRequestStatus,
                    // which shows its own progress and result dialogs.
                    ApproveAndCloseOpenShiftRequestStatus(approve,close);
                });
            };

            _archivedLL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The archived section toggles between Gone and Visible, and the arrow image
                    // follows the state.
                    if (_coverStatusRLV.Visibility == ViewStates.Gone)
                    {
                        _archiveArrowIV.SetImageResource(Resource.Drawable.archived_arrow_version_two_down);
                        _coverStatusRLV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _archiveArrowIV.SetImageResource(Resource.Drawable.archived_arrow_version_two);
                        _coverStatusRLV.Visibility = ViewStates.Gone;
                    }
                });

            };

            // This is the same Gone and Visible toggle as the cover archive, applied to the
            // open-shift archive list and its arrow.
            _archivedOpenShiftLL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_openShiftsStatusRLV.Visibility == ViewStates.Gone)
                    {
                        _archiveArrowOpenShiftIV.SetImageResource(Resource.Drawable.archived_arrow_version_two_down);
                        _openShiftsStatusRLV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _archiveArrowOpenShiftIV.SetImageResource(Resource.Drawable.archived_arrow_version_two);
                        _openShiftsStatusRLV.Visibility = ViewStates.Gone;
                    }
                });
            };

            // This is the same toggle for the trade archive list and _archiveTradeArrowIV.
            _archivedTradeLL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_tradeStatusRLV.Visibility == ViewStates.Gone)
                    {
                        _archiveTradeArrowIV.SetImageResource(Resource.Drawable.archived_arrow_version_two_down);
                        _tradeStatusRLV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _archiveTradeArrowIV.SetImageResource(Resource.Drawable.archived_arrow_version_two);
                        _tradeStatusRLV.Visibility = ViewStates.Gone;
                    }
                });
            };
            // The captured string starts empty, so clearing the box after typing runs Search with
            // an empty string. For example, typing "12" searches "12", and deleting it rebuilds
            // the full lists.
            string tempSearchBox = "";
            // TextChanged fires on every edit, including changes made in code, and each one is
            // handed to the throttle.
            _employeeSearchET.TextChanged += (sender, e) =>
            {
                // Text changes go through the one-second throttle. The action posts to the UI
                // thread because it reads the EditText and replaces adapters.
                _searchThrottle.Execute(() =>
                {
                    RunOnUiThread(() =>
                    {
                        // The last searched text is held in this closure, so a throttled call with
                        // unchanged text does no work.
                        if (!tempSearchBox.Equals(_employeeSearchET.Text))
                        {
                            tempSearchBox = _employeeSearchET.Text;
                            Search(tempSearchBox);
                        }
                    });
                });
            };
        }

        /// <summary>
        /// The search only filters the tab that is currently selected. Switching tabs reloads that
        /// tab without the filter.
        /// </summary>
        private void Search(string tempSearchBox)
        {
            // The branch order matches FilterAndUpdateRequestStatus: cover first, then trade, and
            // open shifts whenever neither of those flags is set.
            if (_coverLLClicked)
            {
                //Cover
                SetupCoversAdaptersSearchFilter(tempSearchBox);
            }
            else if (_tradeRLClicked)
            {
                //Trade
                SetUpTradesAdaptersSearchFilter(tempSearchBox);
            }
            else
            {
                //OpenShifts
                SetUpOpenShiftsAdaptersSearchFilter(tempSearchBox);
            }
        }

        /// <summary>
        /// The early return covers a tab that has never fetched data. A fetch that found both lists
        /// empty skips SetupArchivedTradeRequests, so this cache keeps its earlier value.
        /// </summary>
        private void SetUpTradesAdaptersSearchFilter(string tempSearchBox)
        {
            if (_javaTradeArchiveRequest == null)
                return;
            // The archive view for search keeps every status above 1. The load paths instead order
            // status 2 before the higher statuses.
            var archivedList = _javaTradeArchiveRequest.Items.Where(x => x.Status > 1).ToList();
            var scheds = new List<TimeClockSchedule>();
            foreach (var item in archivedList)
            {
                // First() throws if an archived request has no schedule with its
                // TimeClockScheduleID. Every archived item must therefore come with its schedule
                // in Scheds.
                TimeClockSchedule sched = _javaTradeArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                // Several requests can share one schedule, so each schedule is added once.
                if (!scheds.Contains(sched))
                    scheds.Add(sched);
            }


            // An empty search rebuilds both adapters from the full cached lists, which undoes any
            // earlier filter.
            if (string.IsNullOrEmpty(tempSearchBox))
            {
                // With the search cleared, the pending adapter gets every cached pending item, not
                // only status 1. If the pending cache is null, the adapter gets null lists.
                _tradeRequestsAdapter = new SvTradeRequestsAdapter(this, _javaTradeRequest?.Items, _javaTradeRequest?.Scheds, _javaTradeRequest?.OtherScheds);
                _tradeArchiveRequestsAdapter = new SvTradeArchiveRequestsAdapter(this, archivedList, scheds, _javaTradeArchiveRequest.OtherScheds);
            }
            else
            {
                // The directory entries must have non-null Name, EmployeeNumber, LastName and
                // FirstName, since each is lowercased without a check.
                var employeeIDs = Helper.GetEmployeeDirectoryList();
                // Name, employee number, last and first name are lowercased before the Contains
                // check against the typed text.
                tempSearchBox = tempSearchBox.ToLower();
                // An entry matches if any of the four fields contains the typed text, in any case.
                // For example, typing 12 matches employee numbers 1203 and 4512.
                employeeIDs = employeeIDs.Where(x => x.Name.ToLower().Contains(tempSearchBox) || x.EmployeeNumber.ToLower().Contains(tempSearchBox)
                || x.LastName.ToLower().Contains(tempSearchBox) || x.FirstName.ToLower().Contains(tempSearchBox)).ToList();

                // searchList and the schedule list built after it are kept index for index. One
                // schedule is added per found request, in the same order.
                var searchList = new List<TimeClockScheduleTradeRequest>();
                // Only status 1 requests count as pending for the search. Everything above 1
                // belongs to the archive list.
                var newList = _javaTradeRequest?.Items.Where(x => x.Status == 1)?.ToList();
                // A request whose requester and trade partner both match is added once for each of
                // them.
                foreach (var item in employeeIDs)
                {
                    // Per matched employee, only the first pending request where that employee is
                    // either party is taken.
                    var element = newList?.Where(x => x.TradeWithEmployeeID == item.EmployeeID ||
                    x.RequesterEmployeeID == item.EmployeeID).FirstOrDefault();

                    if (element != null)
                    {
                        searchList.Add(element);
                    }
                }

                // Unlike the archive schedules, these are not deduplicated. Two found requests on
                // one schedule add that schedule twice.
                var searchSchedList = new List<TimeClockSchedule>();
                foreach (var item in searchList)
                {
                    // First() throws if a found request's schedule is missing from Scheds.
                    var sched = _javaTradeRequest?.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                    searchSchedList.Add(sched);
                }
                // The search adapter reuses the unfiltered OtherScheds list.
                _tradeRequestsAdapter = new SvTradeRequestsAdapter(this, searchList, searchSchedList, _javaTradeRequest?.OtherScheds);

                var searchArchiveList = new List<TimeClockScheduleTradeRequest>();
                foreach (var item in employeeIDs)
                {
                    // In the archive every matching request is kept, not just the first one.
                    var element = archivedList.Where(x => x.TradeWithEmployeeID == item.EmployeeID ||
                    x.RequesterEmployeeID == item.EmployeeID).ToList();

                    searchArchiveList.AddRange(element);
                }

                // Here the schedules are deduplicated, since several archived requests can share a
                // schedule.
                var searchArcheivedSchedList = new List<TimeClockSchedule>();
                foreach (var item in searchArchiveList)
                {
                    TimeClockSchedule tradeScheds = _javaTradeArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                    if (!searchArcheivedSchedList.Contains(tradeScheds))
                        searchArcheivedSchedList.Add(tradeScheds);
                }

                // The archive adapter for search also reuses the full OtherScheds of the trade
                // archive cache.
                _tradeArchiveRequestsAdapter = new SvTradeArchiveRequestsAdapter(this, searchArchiveList, searchArcheivedSchedList, _javaTradeArchiveRequest.OtherScheds);
            }

            // Both lists get new adapters, so any selection made before the search is lost.
            _tradesLV.SetAdapter(_tradeRequestsAdapter);
            _tradeStatusRLV.SetAdapter(_tradeArchiveRequestsAdapter);
        }

        /// <summary>
        /// Open-shift search needs both the Java archive cache and the raw pending proxy list. If
        /// either is null, nothing changes.
        /// </summary>
        private void SetUpOpenShiftsAdaptersSearchFilter(string tempSearchBox)
        {
            if (_javaOpenShiftArchiveRequest == null || _openShiftRequests == null)
                return;
            List<TimeClockScheduleOpenShiftRequest> archivedList = _javaOpenShiftArchiveRequest.Items.Where(x => x.Status > 1).ToList();
            List<Shared.SwagProxy.TimeClockScheduleOpenShiftRequest> TakeAvailableItems =
                _openShiftRequests.Items.Where(x => x.Status == 1).ToList();

            // With an empty search, the archive is rebuilt from the cache with deduplicated
            // schedules, and the pending list shows every cached pending item.
            if (string.IsNullOrEmpty(tempSearchBox))
            {
                var scheds = new List<TimeClockSchedule>();
                foreach (var item in archivedList)
                {
                    TimeClockSchedule sched = _javaOpenShiftArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                    if (!scheds.Contains(sched))
                        scheds.Add(sched);
                }
                // The archive adapter is given an empty string as its last argument, the same
                // value the load paths pass.
                _openShiftArchiveRequestsAdapter = new SvOpenShiftsArchiveRequestsAdapter(this, archivedList, scheds, "");
                _openShiftRequestsAdapter = new SvOpenShiftRequestsAdapter(this, _javaOpenShiftRequest?.Items, _javaOpenShiftRequest?.Scheds, UpdateOpenShiftRequestStatus);
            }
            else
            {
                var employeeIDs = Helper.GetEmployeeDirectoryList();
                tempSearchBox = tempSearchBox.ToLower();
                // The employee filter is the same four-field, case-insensitive match used for
                // cover and trade.
                employeeIDs = employeeIDs.Where(x => x.Name.ToLower().Contains(tempSearchBox) || x.EmployeeNumber.ToLower().Contains(tempSearchBox) ||
                x.LastName.ToLower().Contains(tempSearchBox) || x.FirstName.ToLower().Contains(tempSearchBox)).ToList();

                var searchList = new List<TimeClockScheduleOpenShiftRequest>();
                var searchSchedList = new List<TimeClockSchedule>();
                // Open-shift archive matches go through the schedules: the employee is matched on
                // the schedule, then requests are matched on that schedule's ID.
                foreach (var item in _javaOpenShiftArchiveRequest.Scheds)
                {
                    // A schedule is added once for each directory entry whose EmployeeID equals
                    // the schedule's EmployeeID.
                    foreach (var emps in employeeIDs)
                    {
                        if (item.EmployeeID == emps.EmployeeID)
                        {
                            searchSchedList.Add(item);
                        }
                    }
                }
                // Each matched schedule brings in every archived request with its
                // TimeClockScheduleID. The Any check skips schedules with none.
                foreach (var item in searchSchedList)
                {
                    var element = archivedList.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();
                    if(element?.Any() ?? false)
                        searchList.AddRange(element);
                }

                var OpenShiftsList = new List<TimeClockScheduleOpenShiftRequest>();
                var listScheds = new List<TimeClockSchedule>();

                // Pending open-shift requests are matched on their own EmployeeID, and their
                // schedules are collected afterwards.
                foreach (var item in _javaOpenShiftRequest?.Items)
                {
                    // Pending open-shift requests match on the request's own EmployeeID, not on
                    // the schedule's, and are not limited to status 1.
                    foreach (var emp in employeeIDs)
                    {
                        if (item.EmployeeID == emp.EmployeeID)
                        {
                            OpenShiftsList.Add(item);
                        }
                    }
                }

                // Schedules are gathered per request and not deduplicated. Requests sharing a
                // schedule add it once each.
                foreach (var item in OpenShiftsList)
                {
                    var element = _javaOpenShiftRequest?.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();
                    if (element?.Any() ?? false)
                    {
                        listScheds.AddRange(element);
                    }
                }

                // The pending search adapter gets UpdateOpenShiftRequestStatus as its callback, as
                // on every load path.
                _openShiftRequestsAdapter = new SvOpenShiftRequestsAdapter(this, OpenShiftsList, listScheds, UpdateOpenShiftRequestStatus);
                // searchSchedList holds the matched schedules, including any that have no archived
                // request.
                _openShiftArchiveRequestsAdapter = new SvOpenShiftsArchiveRequestsAdapter(this, searchList, searchSchedList, "");
            }

            _openShiftsLV.SetAdapter(_openShiftRequestsAdapter);
            _openShiftsStatusRLV.SetAdapter(_openShiftArchiveRequestsAdapter);
        }

        private void SetupCoversAdaptersSearchFilter(string tempSearchBox)
        {
            if (_javaCoverArchiveRequest == null)
                return;
            // The archive schedules are built before the branch, so the empty-search case can use
            // them directly.
            var archivedList = _javaCoverArchiveRequest.Items.Where(x => x.Status > 1).ToList();
            var scheds = new List<TimeClockSchedule>();
            foreach (var item in archivedList)
            {
                TimeClockSchedule sched = _javaCoverArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!scheds.Contains(sched))
                {
                    scheds.Add(sched);
                }
            }
            if (string.IsNullOrEmpty(tempSearchBox))
            {
                // Clearing the search restores every cached pending item, which can include
                // statuses other than 1.
                _coverRequestsAdapter = new SvCoverRequestsAdapter(this, _javaCoverRequest?.Items, _javaCoverRequest?.Scheds);
                _coverArchiveRequestsAdapter = new SvCoverArchiveRequestsAdapter(this, archivedList, scheds);
            }
            else
            {
                var employeeIDs = Helper.GetEmployeeDirectoryList();
                tempSearchBox = tempSearchBox.ToLower();
                // The same directory filter as the other tabs. Its result is used for both the
                // pending and the archive matches.
                employeeIDs = employeeIDs.Where(x => x.Name.ToLower().Contains(tempSearchBox) || x.EmployeeNumber.ToLower().Contains(tempSearchBox) || 
                x.LastName.ToLower().Contains(tempSearchBox) || x.FirstName.ToLower().Contains(tempSearchBox)).ToList();

                var searchList = new List<TimeClockScheduleCoverRequest>();
                // Pending cover search keeps only status 1 items. The null-conditionals make
                // newList null when the cover cache is missing.
                var newList = _javaCoverRequest?.Items.Where(x => x.Status == 1)?.ToList();
                foreach (var item in employeeIDs)
                {
                    // Cover requests match on EmployeeID or RequesterEmployeeID. Only the first
                    // pending match for each employee is kept.
                    var element = newList?.Where(x => x.EmployeeID == item.EmployeeID ||
                    x.RequesterEmployeeID == item.EmployeeID).FirstOrDefault();
                    if (element != null)
                    {
                        searchList.Add(element);
                    }
                }

                var searchSchedList = new List<TimeClockSchedule>();
                foreach (var item in searchList)
                {
                    // One schedule per found request, in order. First() throws when a request's
                    // schedule is absent.
                    var sched = _javaCoverRequest?.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                    searchSchedList.Add(sched);
                }

                _coverRequestsAdapter = new SvCoverRequestsAdapter(this, searchList, searchSchedList);

                var searchArchiveList = new List<TimeClockScheduleCoverRequest>();
                foreach (var item in employeeIDs)
                {
                    // In the cover archive every match is kept for each employee. A request
                    // matching two employees appears twice.
                    var element = archivedList.Where(x => x.EmployeeID == item.EmployeeID || x.RequesterEmployeeID == item.EmployeeID).ToList();
                    searchArchiveList.AddRange(element);
                }

                // Unlike trade, the cover archive schedules found by search are not deduplicated.
                var searchArcheivedSchedList = new List<TimeClockSchedule>();
                foreach (var item in searchArchiveList)
                {
                    TimeClockSchedule tradeScheds = _javaCoverArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                    searchArcheivedSchedList.Add(tradeScheds);
                }

                _coverArchiveRequestsAdapter = new SvCoverArchiveRequestsAdapter(this, searchArchiveList, searchArcheivedSchedList);
            }

            // Setting new adapters drops whatever was selected in the cover lists.
            _coverLV.SetAdapter(_coverRequestsAdapter);
            _coverStatusRLV.SetAdapter(_coverArchiveRequestsAdapter);
        }

        /// <summary>
        /// The status goes to whichever tab is selected. Open shifts is the fallback when neither
        /// cover nor trade is set.
        /// </summary>
        private void FilterAndUpdateRequestStatus(int status)
        {
            // The status is routed by the same flags as the load and search, so the adapter read
            // is the one on screen.
            if (_coverLLClicked)
            {
                UpdateCoverRequestStatus(status);
            }
            else if (_tradeRLClicked)
            {
                UpdateTradeRequestStatus(status);
            }
            else
            {
                UpdateOpenShiftRequestStatus(status);
            }
        }

        /// <summary>
        /// Each selected item is sent on its own pool thread. The local count is captured by every
        /// callback, so they all share one counter.
        /// </summary>
        private void UpdateCoverRequestStatus(int status)
        {
            // Count starts at the number of selected requests. The callback passed to the status
            // task lowers it by one, and success is shown when it reaches zero.
            int count = _coverRequestsAdapter._selectedCoverRequest.Count();
            // The new dialog replaces the field, so the Failed and Success calls for this batch
            // refer to it.
            _progressDialog = new CustomProgressDialog(this, "Updating status for cover requests");
            _progressDialog.Show();
            // For example, with three selected: successes take count from 3 to 2, 1 and then 0,
            // which shows one success. If the second call fails, count becomes -1, and later
            // successes go to -2 and never reach zero.
            foreach (var item in _coverRequestsAdapter._selectedCoverRequest)
            {
                try
                {
                    // The try around QueueUserWorkItem covers only the queuing. The inner try
                    // reports errors from the status call itself.
                    System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
                    {
                        // If the status call throws, Failed is shown on the UI thread and count is
                        // not changed.
                        try
                        {
                            bool result = await ScheduleRequestStatusChangeTask.UpdateCoverRequestStatus(item, status).ConfigureAwait(false);
                            // count is changed only here on the UI thread. A failure shows the error
                            // once and pushes count below zero, so no success follows.
                            RunOnUiThread(() =>
                            {
                                if (!result)
                                {
                                    if (count >= 0)
                                        Helper.Failed(this, "There was an error updating the status for the cover requests", _progressDialog);
                                    count = -1;
                                }
                                else if (--count == 0)
                                {
                                    Helper.Success(this, "Successfully updated status for cover requests", _progressDialog, () =>
                                    {
                                        // LoadTheVisibleRequestScreen reads _forcedSync before it
                                        // queues the fetch. UpdateSyncUI clearing the flag right
                                        // after therefore does not cancel that fetch, but it does
                                        // bring back the sync button early.
                                        _forcedSync = true;
                                        LoadTheVisibleRequestScreen();
                                        UpdateSyncUI();
                                    });
                                }
                            });
                        }
                        catch (Exception) { RunOnUiThread(() => Helper.Failed(this, "There was an error updating the status for the cover requests", _progressDialog)); }
                    });
                }
                catch (Exception) { Helper.Failed(this, "There was an error updating the status for the cover requests", _progressDialog); }
            }
        }

        /// <summary>
        /// This follows the cover method, with the same shared counter, but reads
        /// _selectedTradeRequest and sends through UpdateTradeRequestStatus.
        /// </summary>
        private void UpdateTradeRequestStatus(int status)
        {
            int count = _tradeRequestsAdapter._selectedTradeRequest.Count();
            _progressDialog = new CustomProgressDialog(this, "Updating status for trade requests");
            _progressDialog.Show();
            foreach (var item in _tradeRequestsAdapter._selectedTradeRequest)
            {
                try
                {
                    // Here there is no try inside the worker. The surrounding try covers only the
                    // call to QueueUserWorkItem, not the work it runs later.
                    System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
                    {
                        bool result = await ScheduleRequestStatusChangeTask.UpdateTradeRequestStatus(item, status).ConfigureAwait(false);
                        // count is changed only here on the UI thread, as for cover requests.
                        RunOnUiThread(() =>
                        {
                            if (!result)
                            {
                                if (count >= 0)
                                    Helper.Failed(this, "There was an error updating the status for the trade requests", _progressDialog);
                                count = -1;
                            }
                            else if (--count == 0)
                            {
                                Helper.Success(this, "Successfully updated status for trade requests", _progressDialog, () =>
                                {
                                    // This is the same reload sequence as for cover: force a
                                    // fetch, start it, then restore the sync button.
                                    _forcedSync = true;
                                    LoadTheVisibleRequestScreen();
                                    UpdateSyncUI();
                                });
                            }
                        });
                    });
                }
                catch (Exception) { Helper.Failed(this, "There was an error updating the status for the trade requests", _progressDialog); }
            }
        }

        /// <summary>
        /// Each selected open-shift request is updated on its own worker, and each completion shows
        /// the success dialog and triggers a reload.
        /// </summary>
        private void UpdateOpenShiftRequestStatus(int status)
        {
            _progressDialog = new CustomProgressDialog(this, "Updating status for open shift requests");
            _progressDialog.Show();
            // The sent values are the ints stored in _selectedOpenShiftRequests.Values, the same
            // values approve-and-close sends.
            foreach (var item in _openShiftRequestsAdapter._selectedOpenShiftRequests.Values)
            {
                try
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
                    {
                        // Each completed call reports on its own. For example, three selected
                        // requests that all succeed give three success calls and three reloads.
                        bool result = await ScheduleRequestStatusChangeTask.UpdateOpenShiftRequestStatus(item, status).ConfigureAwait(false);
                        RunOnUiThread(()=>
                        {
                            if (!result)
                                Helper.Failed(this, "There was an error updating the status for the open shift requests", _progressDialog);
                            else
                            Helper.Success(this, "Successfully updated status for open shift requests", _progressDialog, () =>
                            {
                                _forcedSync = true;
                                LoadTheVisibleRequestScreen();
                                UpdateSyncUI();
                            });
                        });

                    });
                }
                catch (Exception) { Helper.Failed(this, "There was an error updating the status for the open shift requests", _progressDialog); }
            }
        }

        /// <summary>
        /// Every call runs on one worker, in order: all approvals with status 2, then all closes
        /// with status 5.
        /// </summary>
        private void ApproveAndCloseOpenShiftRequestStatus(List<int>approve, List<int>close)
        {
            _progressDialog = new CustomProgressDialog(this, "Updating status for open shift requests");
            _progressDialog.Show();
            // Result starts false, so an empty approve list sends no closes and ends in the
            // failure message. An empty close list after successful approvals ends in success.
            var result = false;
            // The approvals and closes run one after another on a single worker. The closes are
            // sent only if every approval returned true. The first false stops its loop and shows
            // the failure message.
            System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
            {
                try
                {
                    // For example, approve [7, 9] and close [4] sends 7 and 9 with status 2, then
                    // 4 with status 5. If 9 fails, 4 is never sent and the failure dialog shows.
                    foreach (var item in approve)
                    {
                        result = await ScheduleRequestStatusChangeTask.UpdateOpenShiftRequestStatus(item, 2).ConfigureAwait(false);
                        if (!result)
                            break;
                    }

                    // The closes run only if the last approval left result true. The loop stops at
                    // the first false, so the last value is false whenever any approval failed.
                    if (result)
                    {
                        foreach (var item in close)
                        {
                            // Requests the supervisor left unselected are sent with status 5.
                            // Selected ones were sent with 2 above.
                            result = await ScheduleRequestStatusChangeTask.UpdateOpenShiftRequestStatus(item, 5).ConfigureAwait(false);
                            if (!result)
                                break;
                        }
                    }
                    // result is read inside the posted action after both loops have finished. It
                    // holds the outcome of the last call made.
                    RunOnUiThread(() =>
                    {
                        if(result)
                        {
                            Helper.Success(this, "Successfully updated status for open shift requests", _progressDialog, () =>
                            {
                                _forcedSync = true;
                                LoadTheVisibleRequestScreen();
                                UpdateSyncUI();
                                // The action bar is hidden only in the success callback here,
                                // while Approve and Decline hide it straight away.
                                _declineApproveLL.Visibility = ViewStates.Gone;
                            });
                        }
                        else
                        {
                            Helper.Failed(this, "There was an error updating the status for the open shift requests", _progressDialog);
                        }
                    });

                }
                catch (Exception) { Helper.Failed(this, "There was an error updating the status for the open shift requests", _progressDialog); }
            });
        }

        /// <summary>
        /// Every view listed here gets CeraMedium in normal style. This method must run after
        /// SetupLayout.
        /// </summary>
        private void SetupFonts()
        {
            _headertext.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _syncButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _coverButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _coverBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tradeButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tradeBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _opensShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _openShiftsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _cancelButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _approveAndCloseButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _declineButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _approveButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _selectAllNoneButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _employeeSearchET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _archivedCoverRequestsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allStatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allTimeOpenShiftTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allStatusOpenShiftTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _archivedOpenShiftsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allTimeTradeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allStatusTradeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _archivedTradeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyLowerLineTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _requestsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _requestsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allOpenShiftsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allOpenShiftsBubbleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// The spinner replaces the sync button here and stays until UpdateSyncUI runs at the end
        /// of the load.
        /// </summary>
        private void LoadTheVisibleRequestScreen()
        {
            // The spinner is shown before the branch, even on the cached paths, which call
            // UpdateSyncUI themselves.
            _syncButton.Visibility = ViewStates.Invisible;
            _refreshProgressBar.Visibility = ViewStates.Visible;
            // Only one flag is true, so exactly one load runs. Each Load call returns at once when
            // it fetches, and the lists fill in later on the UI thread.
            if (_coverLLClicked)
            {
                LoadCoverRequests();
                // All three branches hide the extra open-shift tab row and its divider.
                _openShiftsExtraTabsLL.Visibility = ViewStates.Gone;
                _openShiftsDividerView.Visibility = ViewStates.Gone;
            }
            else if (_tradeRLClicked)
            {
                LoadTradeRequests();
                _openShiftsExtraTabsLL.Visibility = ViewStates.Gone;
                _openShiftsDividerView.Visibility = ViewStates.Gone;
            }
            else if (_openShiftsRLClicked)
            {
                LoadOpenShiftsRequests();
                _openShiftsExtraTabsLL.Visibility = ViewStates.Gone;
                _openShiftsDividerView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The fetch branch and the cached branch both end by resetting the search layout, which
        /// runs synchronously before any fetch returns.
        /// </summary>
        private void LoadOpenShiftsRequests()
        {
            // The lists are fetched only on the first load of this tab or after a forced sync.
            // Otherwise the adapters are rebuilt from the lists cached in the fields.
            if (_openShiftRequestsAdapter is null || _forcedSync)
            {
                // The fetch writes _openShiftRequests from the pool thread, before the UI-thread
                // part runs.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    // The active list is fetched first and the archive second; the archive is
                    // selected by passing true.
                    _openShiftRequests = await SvScheduleRequestsTask.FetchDivisionOpenShiftRequests(false).ConfigureAwait(false);
                    Shared.SwagProxy.ContinuerListOfTimeClockScheduleOpenShiftRequest openShiftRequestsArchive = await SvScheduleRequestsTask.FetchDivisionOpenShiftRequests(true).ConfigureAwait(false);

                    RunOnUiThread(() =>
                    {
                        // The empty view is shown only when both the active and the archived list
                        // are empty. In that case the adapters are left as they were.
                        if ((_openShiftRequests == null || !_openShiftRequests.Items.Any()) &&
                            (openShiftRequestsArchive == null || !openShiftRequestsArchive.Items.Any()))
                        {
                            _emptyViewTV.Text = "No Open Shift Requests";
                            _emptyLowerLineTV.Text = "to display at this time.";
                            _emptyScheduleLL.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            // Only the pending list is converted here. The archive is converted
                            // inside SetupArchivedOpenShiftRequests, which also fills the archive
                            // cache.
                            _javaOpenShiftRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(_openShiftRequests);

                            // The pending adapter is built from the converted list.
                            // UpdateOpenShiftRequestStatus is passed in as its callback.
                            _openShiftRequestsAdapter = new SvOpenShiftRequestsAdapter(this, _javaOpenShiftRequest?.Items, _javaOpenShiftRequest?.Scheds, UpdateOpenShiftRequestStatus);
                            // The item decoration is added only once, since adapters are replaced
                            // on every reload and decorations would stack.
                            if (_openShiftsLV.ItemDecorationCount == 0)
                                _openShiftsLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
                            _openShiftsLV.SetAdapter(_openShiftRequestsAdapter);
                            // The archive adapter and its cache are set here. The empty branch
                            // above leaves both as they were.
                            SetupArchivedOpenShiftRequests(openShiftRequestsArchive);
                            _emptyScheduleLL.Visibility = ViewStates.Gone;
                        }

                        // The open-shifts bubble shows the schedule count from the raw proxy list,
                        // not the number of request items.
                        if (_openShiftRequests != null)
                            _openShiftsBubbleButton.Text = _openShiftRequests.Scheds.Count().ToString();
                        // On the fetch path UpdateSyncUI runs in both branches, empty or not.
                        UpdateSyncUI();
                    });
                });
            }
            else
            {
                // The cached check mixes sources: the raw proxy list for pending and the Java
                // cache for the archive.
                if ((_openShiftRequests == null || !_openShiftRequests.Items.Any())
                    && (_javaOpenShiftArchiveRequest is null || !_javaOpenShiftArchiveRequest.Items.Any()))
                {
                    _emptyViewTV.Text = "No Open Shift Requests";
                    _emptyLowerLineTV.Text = "to display at this time.";
                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                }
                else
                {
                    // The pending adapter is rebuilt from the cache, so any earlier selection on
                    // this tab is dropped.
                    _openShiftRequestsAdapter = new SvOpenShiftRequestsAdapter(this, _javaOpenShiftRequest?.Items, _javaOpenShiftRequest?.Scheds, UpdateOpenShiftRequestStatus);
                    _openShiftsLV.SetAdapter(_openShiftRequestsAdapter);

                    // The cached archive keeps statuses above 1 with deduplicated schedules. The
                    // fetch path also appends the schedules of the items above status 2.
                    List<TimeClockScheduleOpenShiftRequest> openShiftsArchiveItems = _javaOpenShiftArchiveRequest.Items.Where(x => x.Status > 1).ToList();
                    var scheds = new List<TimeClockSchedule>();
                    foreach (var item in openShiftsArchiveItems)
                    {
                        // First() throws if a cached archived item has no matching schedule.
                        TimeClockSchedule sched = _javaOpenShiftArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                        if (!scheds.Contains(sched))
                            scheds.Add(sched);
                    }

                    _openShiftArchiveRequestsAdapter = new SvOpenShiftsArchiveRequestsAdapter(this, openShiftsArchiveItems, scheds, "");
                    _openShiftsStatusRLV.SetAdapter(_openShiftArchiveRequestsAdapter);
                    _emptyScheduleLL.Visibility = ViewStates.Gone;
                    UpdateSyncUI();
                }
            }
            // The select-all button is hidden on every open-shift load, even though SetupLayout
            // already hides it.
            _selectAllNoneButton.Visibility = ViewStates.Gone;
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(_searchLayout.LayoutParameters.Width, _searchLayout.LayoutParameters.Height);
            param.Weight = 2;
            _searchLayout.LayoutParameters = param;
        }

        /// <summary>
        /// This is the end point of every load and status update. It brings back the sync button
        /// and clears _forcedSync, so the next tab switch uses the cached lists.
        /// </summary>
        private void UpdateSyncUI()
        {
            // The sync button is visible and the spinner is hidden. Setting the flag to false
            // makes later tab switches use the caches.
            _syncButton.Visibility = ViewStates.Visible;
            _refreshProgressBar.Visibility = ViewStates.Invisible;
            _forcedSync = false;
        }

        /// <summary>
        /// Trade loads follow the same pattern as open shifts: fetch when the adapter is null or a
        /// sync is forced, otherwise rebuild from the Java caches.
        /// </summary>
        private void LoadTradeRequests()
        {
            if (_tradeRequestsAdapter is null || _forcedSync)
            {
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    // Pending is fetched with false and the archive with true, one after the
                    // other, on the same pool thread.
                    Shared.SwagProxy.ContinuerListOfTimeClockScheduleTradeRequest tradeRequests = await SvScheduleRequestsTask.FetchDivisionTradeRequests(false).ConfigureAwait(false);
                    Shared.SwagProxy.ContinuerListOfTimeClockScheduleTradeRequest tradeRequestsArchive = await SvScheduleRequestsTask.FetchDivisionTradeRequests(true).ConfigureAwait(false);

                    RunOnUiThread(() =>
                    {
                        // The UI-thread part of the trade and cover loads runs inside
                        // Helper.ActionWrapper. The open-shift load does not use it.
                        Helper.ActionWrapper(this, () =>
                        {
                            if ((tradeRequests == null || !tradeRequests.Items.Any()) &&
                                (tradeRequestsArchive == null || !tradeRequestsArchive.Items.Any()))
                            {
                                _emptyViewTV.Text = "No Trade Requests";
                                _emptyLowerLineTV.Text = "to display at this time.";
                                _emptyScheduleLL.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // Unlike open shifts, the trade fetch keeps no raw proxy copy.
                                // Only the Java copy is stored.
                                _javaTradeRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(tradeRequests);

                                _tradeRequestsAdapter = new SvTradeRequestsAdapter(this, _javaTradeRequest?.Items, _javaTradeRequest?.Scheds, _javaTradeRequest?.OtherScheds);
                                if (_tradesLV.ItemDecorationCount == 0)
                                    _tradesLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
                                _tradesLV.SetAdapter(_tradeRequestsAdapter);

                                // SetupArchivedTradeRequests fills _javaTradeArchiveRequest, which
                                // search and the cached path read later.
                                SetupArchivedTradeRequests(tradeRequestsArchive);
                                _emptyScheduleLL.Visibility = ViewStates.Gone;
                            }

                            // The trade bubble counts request items, while the cover and
                            // open-shift bubbles count schedules.
                            _tradeBubbleButton.Text = tradeRequests.Items.Count().ToString();
                            // The spinner stops after the bubble count is written.
                            UpdateSyncUI();
                        });
                    });
                });
            }
            else
            {
                // The cached trade check reads the Java caches for both the pending and the
                // archive lists.
                if ((_javaTradeRequest == null || !_javaTradeRequest.Items.Any())
                    && (_javaTradeArchiveRequest == null || !_javaTradeArchiveRequest.Items.Any()))
                {
                    _emptyViewTV.Text = "No Trade Requests";
                    _emptyLowerLineTV.Text = "to display at this time.";
                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                }
                else
                {
                    // The rebuilt pending adapter again gets the cached OtherScheds as its third
                    // list.
                    _tradeRequestsAdapter = new SvTradeRequestsAdapter(this, _javaTradeRequest?.Items, _javaTradeRequest?.Scheds, _javaTradeRequest?.OtherScheds);
                    _tradesLV.SetAdapter(_tradeRequestsAdapter);

                    // The cached path keeps status 2 trade items first, then statuses above 2,
                    // like the fresh fetch path.
                    List<TimeClockScheduleTradeRequest> tradeArchiveItems = _javaTradeArchiveRequest.Items.Where(x => x.Status == 2).Concat(_javaTradeArchiveRequest.Items.Where(x => x.Status > 2)).ToList();
                    var scheds = new List<TimeClockSchedule>();
                    foreach (var item in tradeArchiveItems)
                    {
                        TimeClockSchedule sched = _javaTradeArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                        if (!scheds.Contains(sched))
                            scheds.Add(sched);
                    }
                    // The archive list here is statuses 2 and up. For example, statuses 3, 2, 5, 2
                    // give 2, 2, 3, 5, matching the fetch path.
                    _tradeArchiveRequestsAdapter = new SvTradeArchiveRequestsAdapter(this, tradeArchiveItems, scheds, _javaTradeArchiveRequest.OtherScheds);
                    _tradeStatusRLV.SetAdapter(_tradeArchiveRequestsAdapter);
                    _emptyScheduleLL.Visibility = ViewStates.Gone;

                    UpdateSyncUI();
                }
            }
            // The search layout weight of 2 is reapplied after every trade load, on both paths.
            _selectAllNoneButton.Visibility = ViewStates.Gone;
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(_searchLayout.LayoutParameters.Width, _searchLayout.LayoutParameters.Height);
            param.Weight = 2;
            _searchLayout.LayoutParameters = param;
        }

        /// <summary>
        /// Cover loads follow the same fetch-or-cache rule as the other two tabs, keyed on
        /// _coverRequestsAdapter and _forcedSync.
        /// </summary>
        private void LoadCoverRequests()
        {
            if (_coverRequestsAdapter is null || _forcedSync)
            {
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    // The pending cover list is fetched first and the archive second, with false
                    // and true.
                    Shared.SwagProxy.ContinuerListOfTimeClockScheduleCoverRequest coverRequests = await SvScheduleRequestsTask.FetchDivisionCoverRequests(false).ConfigureAwait(false);
                    Shared.SwagProxy.ContinuerListOfTimeClockScheduleCoverRequest coverRequestsArchive = await SvScheduleRequestsTask.FetchDivisionCoverRequests(true).ConfigureAwait(false);

                    RunOnUiThread(() =>
                    {
                        Helper.ActionWrapper(this, () =>
                        {
                            if ((coverRequests == null || !coverRequests.Items.Any()) &&
                                (coverRequestsArchive == null || !coverRequestsArchive.Items.Any()))
                            {
                                _emptyViewTV.Text = "No Cover Requests";
                                _emptyLowerLineTV.Text = "to display at this time.";
                                _emptyScheduleLL.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // Only the Java copy of the pending cover list is cached. The
                                // archive is cached in SetupArchivedCoverRequests.
                                _javaCoverRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(coverRequests);

                                _coverRequestsAdapter = new SvCoverRequestsAdapter(this, _javaCoverRequest?.Items, _javaCoverRequest?.Scheds);
                                if (_coverLV.ItemDecorationCount == 0)
                                    _coverLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
                                _coverLV.SetAdapter(_coverRequestsAdapter);

                                // Converting and caching the archive here is what allows a later
                                // search or cached reload of the cover tab.
                                SetupArchivedCoverRequests(coverRequestsArchive);
                                _emptyScheduleLL.Visibility = ViewStates.Gone;
                            }
                            // The cover bubble shows the number of schedules in the raw pending
                            // list.
                            _coverBubbleButton.Text = coverRequests.Scheds.Count().ToString();
                            UpdateSyncUI();
                        });
                    });
                });
            }
            else
            {
                // This is the cached cover path. When both caches are empty, it shows the empty
                // panel.
                if ((_javaCoverRequest == null || !_javaCoverRequest.Items.Any())
                    && (_javaCoverArchiveRequest == null || !_javaCoverArchiveRequest.Items.Any()))
                {
                    _emptyViewTV.Text = "No Cover Requests";
                    _emptyLowerLineTV.Text = "to display at this time.";
                    _emptyScheduleLL.Visibility = ViewStates.Visible;
                }
                else
                {
                    // A new pending adapter from the cache means the previous cover selection no
                    // longer exists after this reload.
                    _coverRequestsAdapter = new SvCoverRequestsAdapter(this, _javaCoverRequest?.Items, _javaCoverRequest?.Scheds);
                    _coverLV.SetAdapter(_coverRequestsAdapter);

                    // Cover and open-shift archives keep every status above 1 on both the fetch
                    // and cached paths.
                    List<TimeClockScheduleCoverRequest> coverArchiveItems = _javaCoverArchiveRequest.Items.Where(x => x.Status > 1).ToList();
                    var scheds = new List<TimeClockSchedule>();
                    foreach (var item in coverArchiveItems)
                    {
                        TimeClockSchedule sched = _javaCoverArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                        if (!scheds.Contains(sched))
                            scheds.Add(sched);
                    }
                    // The cached archive adapter gets the deduplicated schedules of the
                    // status-above-1 items.
                    _coverArchiveRequestsAdapter = new SvCoverArchiveRequestsAdapter(this, coverArchiveItems, scheds);
                    _coverStatusRLV.SetAdapter(_coverArchiveRequestsAdapter);
                    _emptyScheduleLL.Visibility = ViewStates.Gone;

                    UpdateSyncUI();
                }
            }
            // The select-all button is hidden and the search layout reset after every cover load.
            _selectAllNoneButton.Visibility = ViewStates.Gone;
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(_searchLayout.LayoutParameters.Width, _searchLayout.LayoutParameters.Height);
            param.Weight = 2;
            _searchLayout.LayoutParameters = param;
        }

        /// <summary>
        /// The proxy archive is converted to Java models and cached before the archive adapter is
        /// built, so search and cached reloads can use it.
        /// </summary>
        private void SetupArchivedCoverRequests(Shared.SwagProxy.ContinuerListOfTimeClockScheduleCoverRequest coverRequestsArchive)
        {
            // The cache is overwritten on every fetch. Search and the cached reload read this new
            // copy from then on.
            _javaCoverArchiveRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(coverRequestsArchive);

            // Archived means status above 1. The second list takes status above 2, and its
            // schedules are appended to those of the first.
            var archivedRequ = _javaCoverArchiveRequest.Items.Where(x => x.Status > 1).ToList();
            var selfTradedRequ = _javaCoverArchiveRequest.Items.Where(x => x.Status > 2).ToList();

            List<TimeClockSchedule> schedsAll = new List<TimeClockSchedule>();
            foreach (var item in archivedRequ)
            {
                // First() throws for any archived cover item without a matching schedule, which
                // stops the rest of this setup.
                TimeClockSchedule sched = _javaCoverArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsAll.Contains(sched))
                    schedsAll.Add(sched);
            }

            List<TimeClockSchedule> schedsIndividual = new List<TimeClockSchedule>();
            foreach (var item in selfTradedRequ)
            {
                TimeClockSchedule sched = _javaCoverArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsIndividual.Contains(sched))
                    schedsIndividual.Add(sched);
            }
            // For example, items with status 2 on schedule A and status 3 on schedule B give
            // schedsAll A, B and schedsIndividual B. The adapter then gets two requests and the
            // schedules A, B, B.
            schedsAll.AddRange(schedsIndividual);

            // Only the status-above-1 items are passed in. The status-above-2 items are already
            // among them.
            _coverArchiveRequestsAdapter = new SvCoverArchiveRequestsAdapter(this, archivedRequ, schedsAll);
            // As with the pending lists, the decoration is added once, so repeated loads do not
            // stack spacing.
            if (_coverStatusRLV.ItemDecorationCount == 0)
                _coverStatusRLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
            _coverStatusRLV.SetAdapter(_coverArchiveRequestsAdapter);
        }

        /// <summary>
        /// This mirrors SetupArchivedCoverRequests for open shifts and fills
        /// _javaOpenShiftArchiveRequest for search and cached reloads.
        /// </summary>
        private void SetupArchivedOpenShiftRequests(Shared.SwagProxy.ContinuerListOfTimeClockScheduleOpenShiftRequest openShiftRequestsArchive)
        {
            _javaOpenShiftArchiveRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(openShiftRequestsArchive);

            var archivedRequ = _javaOpenShiftArchiveRequest.Items.Where(x => x.Status > 1).ToList();
            var selfTradedRequ = _javaOpenShiftArchiveRequest.Items.Where(x => x.Status > 2).ToList();

            List<TimeClockSchedule> schedsAll = new List<TimeClockSchedule>();
            foreach (var item in archivedRequ)
            {
                TimeClockSchedule sched = _javaOpenShiftArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsAll.Contains(sched))
                    schedsAll.Add(sched);
            }
            List<TimeClockSchedule> schedsIndividual = new List<TimeClockSchedule>();
            foreach (var item in selfTradedRequ)
            {
                TimeClockSchedule sched = _javaOpenShiftArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsIndividual.Contains(sched))
                    schedsIndividual.Add(sched);
            }
            schedsAll.AddRange(schedsIndividual);

            // As with cover, the items are the status-above-1 list and the schedules may repeat
            // those of items above status 2. The last argument is an empty string.
            _openShiftArchiveRequestsAdapter = new SvOpenShiftsArchiveRequestsAdapter(this, archivedRequ, schedsAll, "");
            if (_openShiftsStatusRLV.ItemDecorationCount == 0)
                _openShiftsStatusRLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
            _openShiftsStatusRLV.SetAdapter(_openShiftArchiveRequestsAdapter);
        }

        /// <summary>
        /// This fills _javaTradeArchiveRequest and builds the trade archive adapter, with status 2
        /// items before the higher statuses.
        /// </summary>
        private void SetupArchivedTradeRequests(Shared.SwagProxy.ContinuerListOfTimeClockScheduleTradeRequest tradeRequestsArchive)
        {
            _javaTradeArchiveRequest = SvRequestAdapterHelper.ContinuerListSwaggerToJava(tradeRequestsArchive);

            // Trades use status 2 for the first group. Status above 2 is added back further down,
            // so the archive covers every status from 2 up.
            var archivedRequ = _javaTradeArchiveRequest.Items.Where(x => x.Status == 2).ToList();
            var selfTradedRequ = _javaTradeArchiveRequest.Items.Where(x => x.Status > 2).ToList();

            List<TimeClockSchedule> schedsAll = new List<TimeClockSchedule>();
            // Status 2 schedules are gathered first, deduplicated within their group.
            foreach (var item in archivedRequ)
            {
                TimeClockSchedule sched = _javaTradeArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsAll.Contains(sched))
                    schedsAll.Add(sched);
            }
            List<TimeClockSchedule> schedsIndividual = new List<TimeClockSchedule>();
            foreach (var item in selfTradedRequ)
            {
                TimeClockSchedule sched = _javaTradeArchiveRequest.Scheds.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
                if (!schedsIndividual.Contains(sched))
                    schedsIndividual.Add(sched);
            }
            // Each group's schedules are deduplicated on their own. The appended group is not
            // checked against schedsAll.
            schedsAll.AddRange(schedsIndividual);

            // The archive list ends with status 2 items first, then every status above 2. For
            // example, items with statuses 3, 2, 5, 2 are shown as 2, 2, 3, 5.
            archivedRequ.AddRange(selfTradedRequ);

            // The adapter gets the combined list with status 2 first, the schedules of both
            // groups, and the archive's OtherScheds.
            _tradeArchiveRequestsAdapter = new SvTradeArchiveRequestsAdapter(this, archivedRequ, schedsAll, _javaTradeArchiveRequest.OtherScheds);
            if (_tradeStatusRLV.ItemDecorationCount == 0)
                _tradeStatusRLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, true));
            _tradeStatusRLV.SetAdapter(_tradeArchiveRequestsAdapter);

        }

        /// <summary>
        /// This is called by FirstRequestLoadWithSettings, by OnCreate and by each tab handler. It
        /// reads only the three tab flags.
        /// </summary>
        private void ButtonBottomBorder()
        {
            // Drawable IDs are looked up by field name through reflection. Renaming one of these
            // drawables is not caught at compile time: GetField returns null and the cast throws
            // when the tab is drawn.
            int activeBorder = (int)typeof(Resource.Drawable).GetField("BlueButtonBottomStroke").GetValue(null);
            int activeBubble = (int)typeof(Resource.Drawable).GetField("BlueActiveBubble").GetValue(null);
            int inactiveBubble = (int)typeof(Resource.Drawable).GetField("inactiveGrayBubble").GetValue(null);
            // Both colors are read as strings and later passed to Color.ParseColor, which accepts
            // forms such as #RRGGBB.
            string whiteColor = Resources.GetString(Resource.Color.whiteColor);
            string blueColor = Resources.GetString(Resource.Color.blueColor);

            // Only one of the three blocks runs because only one flag is true. It shows that tab's
            // scroll view, underlines it and highlights its bubble.
            if (_coverLLClicked)
            {
                // Showing one scroll view and hiding the other two is what switches the visible
                // tab content.
                _coverSV.Visibility = ViewStates.Visible;
                _openShiftSV.Visibility = ViewStates.Gone;
                _tradeSV.Visibility = ViewStates.Gone;
                _approveAndCloseButton.Visibility = ViewStates.Gone;
                _approveButton.Visibility = ViewStates.Visible;

                // The active tab gets the bottom-stroke drawable. Setting a plain white background
                // on the other tabs replaces the stroke they may have had.
                _coverLL.SetBackgroundResource(activeBorder);
                _tradeRL.SetBackgroundColor(Color.White);
                _openShiftsRL.SetBackgroundColor(Color.White);
                // The active bubble gets the blue background with blue text, and the inactive
                // bubbles get the gray background with white text.
                _coverBubbleButton.SetBackgroundResource(activeBubble);
                _tradeBubbleButton.SetBackgroundResource(inactiveBubble);
                _openShiftsBubbleButton.SetBackgroundResource(inactiveBubble);
                _coverBubbleButton.SetTextColor(Color.ParseColor(blueColor));
                _tradeBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
                _openShiftsBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
            }

            // These are separate ifs rather than else-ifs. Since only one flag is true, only one
            // block changes the views.
            if (_tradeRLClicked)
            {
                _coverSV.Visibility = ViewStates.Gone;
                _openShiftSV.Visibility = ViewStates.Gone;
                _tradeSV.Visibility = ViewStates.Visible;
                _approveAndCloseButton.Visibility = ViewStates.Gone;
                _approveButton.Visibility = ViewStates.Visible;

                _tradeRL.SetBackgroundResource(activeBorder);
                _coverLL.SetBackgroundColor(Color.White);
                _openShiftsRL.SetBackgroundColor(Color.White);
                _coverBubbleButton.SetBackgroundResource(inactiveBubble);
                _tradeBubbleButton.SetBackgroundResource(activeBubble);
                _openShiftsBubbleButton.SetBackgroundResource(inactiveBubble);
                _coverBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
                _tradeBubbleButton.SetTextColor(Color.ParseColor(blueColor));
                _openShiftsBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
            }

            // The open shifts tab swaps the plain approve button for approve-and-close. The other
            // two tabs show approve and hide approve-and-close.
            if (_openShiftsRLClicked)
            {
                _coverSV.Visibility = ViewStates.Gone;
                _openShiftSV.Visibility = ViewStates.Visible;
                _tradeSV.Visibility = ViewStates.Gone;
                // Approve and close is shown only here. The plain approve button stays hidden
                // while the open shifts tab is active.
                _approveAndCloseButton.Visibility = ViewStates.Visible;
                _approveButton.Visibility = ViewStates.Gone;

                _openShiftsRL.SetBackgroundResource(activeBorder);
                _coverLL.SetBackgroundColor(Color.White);
                _tradeRL.SetBackgroundColor(Color.White);
                _coverBubbleButton.SetBackgroundResource(inactiveBubble);
                _tradeBubbleButton.SetBackgroundResource(inactiveBubble);
                _openShiftsBubbleButton.SetBackgroundResource(activeBubble);
                _coverBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
                _tradeBubbleButton.SetTextColor(Color.ParseColor(whiteColor));
                _openShiftsBubbleButton.SetTextColor(Color.ParseColor(blueColor));
            }
        }
    }
}
