/*
 * Shows one schedule cover or trade request and lets the employee approve or decline it. OnCreate
 * reads the request and its schedules as JSON strings from the launching Intent. It picks cover
 * mode when the cover extra is non-empty and trade mode otherwise, then runs layout, action and
 * font setup as separately logged steps in that order. Layout setup fills the shared view fields,
 * formats dates, times and shift lengths, and starts a background load of one employee's avatar
 * whose result is posted back to the UI thread. The accept and deny buttons choose the cover or
 * trade update by checking the header text, show a progress dialog and send the new status from a
 * thread-pool worker; on success the activity returns Result.Ok and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// Screen to accept/deny schedule requests.
    /// </summary>
    [Activity(Label = "AcceptScheduleRequestsActivity",
        Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AcceptScheduleRequestsActivity : Activity
    {
        #region events

        /// <summary>
        /// Logger used by every OnCreate step. Start and finish entries are switched off, so only
        /// what CatchAndLog itself records for each wrapped action ends up in the log.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("AcceptScheduleRequestsActivity")
        {LogStart = false, LogFinish = false};


        #endregion
        #region layouts
        /// <summary>
        /// Avatar list from the last LoadEmployeeInfo run. It is written on a thread-pool thread,
        /// and only its first entry is ever shown.
        /// </summary>
        private List<EmployeeAvatar> _employees;
        private TextView _headertext;
        /// <summary>
        /// Views for the single-shift cover layout. The trade path also uses the note, warning and
        /// name views from this group.
        /// </summary>
        private TextView _requestedByTV, _employeeNameTV, _noteTV,
            _acceptWarningTV,
            _scheduleDateTV, _ssStartTimeText, _dashTV, _ssEndTimeText, _hourTV, _hoursValueTV;
        private Button _backButton, _backBottomButton, _acceptButton, _denyBottomButton;
        private ImageView _employeeProfileIV;
        private FrameLayout _employeeImageFL;
        #endregion

        /// <summary>
        /// Replaced on every accept or deny press and handed to Helper.Success or Helper.Failed
        /// together with the result message.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// Set only when the "ScheduleCoverRequest" extra is non-empty; SetupLayout uses its null
        /// state to choose between the cover and trade layouts.
        /// </summary>
        private TimeClockScheduleCoverRequest _coverRequest;
        /// <summary>
        /// Set only in trade mode; its ID is what UpdateTradeRequestStatus sends.
        /// </summary>
        private TimeClockScheduleTradeRequest _tradeRequest;
        /// <summary>
        /// The single shift of a cover request, read from the "TimeClockSchedule" extra.
        /// </summary>
        private TimeClockSchedule _schedule;
        /// <summary>
        /// Shift drawn on the "yours" side of the trade layout and passed to that side's details
        /// popup.
        /// </summary>
        private TimeClockSchedule _yourSchedule;
        /// <summary>
        /// Shift drawn on the "theirs" side; its EmployeeID also selects whose name and avatar are
        /// loaded in trade mode.
        /// </summary>
        private TimeClockSchedule _theirSchedule;

        // Views
        private RelativeLayout _listItemParentRL;
        /// <summary>
        /// Container for the two-shift trade view; it is hidden in cover mode.
        /// </summary>
        private RelativeLayout _teamTradeRequestShiftsRL;

        /// <summary>
        /// Holds the most recently opened shift details popup; each info tap replaces it with a new
        /// one.
        /// </summary>
        ScheduleRequestPopup _scheduleRequestDetailsPopup;
        /// <summary>
        /// Avatar side length in pixels, set from 52 dp on the UI thread just before the initials
        /// layout is sized from it.
        /// </summary>
        private int _heightAndWidthRL;

        #region Overrides of Activity

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Everything runs inside Helper.ActionWrapper. Each of the four steps gets its own
            // CatchAndLog call with a Step number, so a logged failure shows which stage it came
            // from.
            Helper.ActionWrapper(this, () =>
            {
                // Step 1 has to come first because SetupLayout reads the deserialized request and
                // schedule fields to pick a layout.
                _logger.CatchAndLog(functionName: "AcceptScheduleRequestsActivity.OnCreate",
                    parameters: new { Bundle = savedInstanceState?.Serializable(), Step = 1 }, action: () =>
                    {
                        // The content view must be set before SetupLayout calls FindViewById;
                        // otherwise the lookups have no views to find.
                        base.OnCreate(savedInstanceState);
                        SetContentView(Resource.Layout.AcceptScheduleRequestLayout);
                        // All four extras are JSON strings, and a missing extra comes back as
                        // null.
                        var coverRequestJSON = Intent.GetStringExtra("ScheduleCoverRequest");
                        var tradeRequestJSON = Intent.GetStringExtra("ScheduleTradeRequest");
                        var mySchdeuleJSON = Intent.GetStringExtra("MySchedule");
                        var theirScheduleJSON = Intent.GetStringExtra("TheirSchedule");
                        // Any non-empty cover JSON means cover mode, and the trade extras are then
                        // ignored. Otherwise trade mode is assumed without checking the trade
                        // extra.
                        if (!string.IsNullOrEmpty(coverRequestJSON))
                        {
                            _coverRequest = JsonConvert.DeserializeObject<TimeClockScheduleCoverRequest>(coverRequestJSON);
                            _schedule =
                                JsonConvert.DeserializeObject<TimeClockSchedule>(Intent.GetStringExtra("TimeClockSchedule"));
                        }
                        else
                        {
                            // In trade mode _coverRequest stays null, which is the condition
                            // SetupLayout tests.
                            _tradeRequest = JsonConvert.DeserializeObject<TimeClockScheduleTradeRequest>(tradeRequestJSON);
                            // _yourSchedule is filled from the "TheirSchedule" extra and
                            // _theirSchedule from "MySchedule", so each screen side follows this
                            // mapping and not the extra names.
                            _yourSchedule = JsonConvert.DeserializeObject<TimeClockSchedule>(theirScheduleJSON);
                            _theirSchedule = JsonConvert.DeserializeObject<TimeClockSchedule>(mySchdeuleJSON);
                        }
                    });

                // Steps 2 to 4 run in this order because the action and font steps attach to views
                // that SetupLayout looks up.
                _logger.CatchAndLog(functionName: "AcceptScheduleRequestsActivity.SetupLayout",
                    parameters: new { Bundle = savedInstanceState?.Serializable(), Step = 2 }, action: () => SetupLayout());

                _logger.CatchAndLog(functionName: "AcceptScheduleRequestsActivity.SetupActions",
                    parameters: new { Bundle = savedInstanceState?.Serializable(), Step = 3 }, action: () => SetupActions());

                _logger.CatchAndLog(functionName: "AcceptScheduleRequestsActivity.SetupFonts",
                    parameters: new { Bundle = savedInstanceState?.Serializable(), Step = 4 }, action: () => SetupFonts());
            });
        }

        #endregion

        #region privates

        /// <summary>
        /// Looks up the shared views, then either fills the single-shift cover layout here or hands
        /// off to SetupTradeRequestLayoutAndValues. Either way, it starts the avatar load for one
        /// employee.
        /// </summary>
        private void SetupLayout()
        {
            //Header
            _headertext = FindViewById<TextView>(Resource.Id.acceptRequestPageLabelTV);

            //Texts
            _requestedByTV = FindViewById<TextView>(Resource.Id.coverRequestRequestedTV);
            _employeeNameTV = FindViewById<TextView>(Resource.Id.requestListItemEmployeeName);
            _noteTV = FindViewById<TextView>(Resource.Id.requestListItemNote);
            _acceptWarningTV = FindViewById<TextView>(Resource.Id.coverRequestAcceptWarning);

            _scheduleDateTV = FindViewById<TextView>(Resource.Id.coverRequestScheduleDateTV);
            _ssStartTimeText = FindViewById<TextView>(Resource.Id.requestListItemStartTimetTV);
            _dashTV = FindViewById<TextView>(Resource.Id.requestListItemDashTV);
            _ssEndTimeText = FindViewById<TextView>(Resource.Id.requestListItemEndTimeTV);
            _hourTV = FindViewById<TextView>(Resource.Id.requestListItemHoursTV);
            _hoursValueTV = FindViewById<TextView>(Resource.Id.requestListItemHoursValueTV);

            //Buttons
            _backButton = FindViewById<Button>(Resource.Id.acceptRequestBackBT);
            _backBottomButton = FindViewById<Button>(Resource.Id.acceptRequestBackButton);
            _acceptButton = FindViewById<Button>(Resource.Id.coverRequestAcceptButton);

            //Image
            _employeeProfileIV = FindViewById<ImageView>(Resource.Id.requestListItemAvatar);

            //Layouts
            _listItemParentRL = FindViewById<RelativeLayout>(Resource.Id.swapRequestListItemParent);
            _teamTradeRequestShiftsRL = FindViewById<RelativeLayout>(Resource.Id.teamTradeRequestShiftsRL);
            _denyBottomButton = FindViewById<Button>(Resource.Id.coverRequestDenyBottomButton);
            _employeeImageFL = FindViewById<FrameLayout>(Resource.Id.requestListItemAvatarFL);

            // Cover mode is detected by a non-null _coverRequest, so OnCreate's deserialization
            // must already have run.
            if (_coverRequest != null)
            {
                // In cover mode, the requester's ID selects the name and avatar shown.
                var ids = new List<int> {_coverRequest.RequesterEmployeeID};
                LoadEmployeeInfo(ids);

                _noteTV.Text = _coverRequest.Notes;

                // Hide team trade request shifts layout when dealing with cover request
                _teamTradeRequestShiftsRL.Visibility = ViewStates.Gone;

                // Populate schedule values on GUI
                _scheduleDateTV.Text = _schedule.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                // Times go through TimeTools.GetTimeFormat with the stored hour-format setting and
                // are then upper-cased, so any letters the formatter emits show in capitals.
                _ssStartTimeText.Text = TimeTools
                    .GetTimeFormat(_schedule.StartTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat))
                    .ToUpper();
                _ssEndTimeText.Text = TimeTools
                    .GetTimeFormat(_schedule.EndTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat))
                    .ToUpper();
                var time1 = _schedule.StartTime;
                var time2 = _schedule.EndTime;
                // Shift length in hours: 09:00 to 17:30 gives 8.5 and "#.##" prints "8.5". Exactly
                // 8 hours prints "8", and 7h20m (7.333…) prints "7.33", because the format keeps
                // at most two decimals and drops trailing zeros.
                TimeSpan diffResult = time2.Subtract(time1);
                _hoursValueTV.Text = diffResult.TotalHours.ToString("#.##");
            }
            else
            {
                // Trade mode fills the two-shift view instead of the single-shift fields above.
                SetupTradeRequestLayoutAndValues();
            }
        }

        /// <summary>
        /// Setup trade request layout and values
        /// </summary>
        private void SetupTradeRequestLayoutAndValues()
        {
            // MyShift/Your shift layout
            // Mine
            var YourShifTitleTV = FindViewById<TextView>(Resource.Id.yourShiftTitleTV);
            var MyShiftColorIndicatorV = FindViewById<View>(Resource.Id.tMyShiftColorV);
            var MyShiftDateTV = FindViewById<TextView>(Resource.Id.yoursDateTV);
            var MyShiftStartTimeTV = FindViewById<TextView>(Resource.Id.yoursStartTimeTV);
            var MyShifTitleTV = FindViewById<TextView>(Resource.Id.theirShiftTitleTV);
            var MyShiftEndTimeTV = FindViewById<TextView>(Resource.Id.yoursEndTimeTV);
            var MyShiftHoursValueTV = FindViewById<TextView>(Resource.Id.tViewTheirsHoursValueTV);
            var MyShiftHoursTitleTV = FindViewById<TextView>(Resource.Id.viewTheirsHoursTV);
            var MyShiftInfo = FindViewById<ImageView>(Resource.Id.requestListItemInfo1);

            // Their
            var TheirShifTitleTV = FindViewById<TextView>(Resource.Id.tMyShiftTitleTV);
            var TheirShiftColorIndicatorV = FindViewById<View>(Resource.Id.myShiftColorV);
            var TheirShiftDateTV = FindViewById<TextView>(Resource.Id.TheirsDateTV);
            var TheirsShiftStartTimeTV = FindViewById<TextView>(Resource.Id.TheirsStartTimeTV);
            var TheirShifTitle1TV = FindViewById<TextView>(Resource.Id.theirShiftTitle1TV);
            var TheirShiftEndTimeTV = FindViewById<TextView>(Resource.Id.TheirsEndTimeTV);
            var TheirShiftHoursValueTV = FindViewById<TextView>(Resource.Id.viewTheirsHoursValueTV);
            var TheirShiftHoursTitleTV = FindViewById<TextView>(Resource.Id.tViewTheirsHoursTV);
            var TheirShiftInfo = FindViewById<ImageView>(Resource.Id.requestListItemInfo);

            // All fourteen trade labels get the medium face here, because SetupFonts styles only
            // the shared fields and not these local views.
            YourShifTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShiftDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShiftStartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShifTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShiftEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShiftHoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            MyShiftHoursTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShifTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShiftDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirsShiftStartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShifTitle1TV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShiftEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShiftHoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TheirShiftHoursTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);


            // Overwriting the header is what routes the accept and deny handlers to the trade
            // update, since they look for "cover" in this text.
            _headertext.Text = "Trade Request";
            _acceptButton.Text = "Accept Trade";
            // Reuses the layout's warning text and swaps every "cover" for "trade"; the
            // replacement is case-sensitive.
            _acceptWarningTV.Text = _acceptWarningTV.Text.Replace("cover", "trade");

            // Hides the single-shift item that cover mode shows.
            _listItemParentRL.Visibility = ViewStates.Gone;

            // .Value throws InvalidOperationException if this schedule has no EmployeeID, so trade
            // mode needs it set.
            var ids = new List<int> { _theirSchedule.EmployeeID.Value };
            LoadEmployeeInfo(ids);

            _noteTV.Text = _tradeRequest.Notes;

            // Your side
            var MyShiftGradientDrawable = (global::Android.Graphics.Drawables.GradientDrawable)MyShiftColorIndicatorV.Background;
            // A null or empty ColorCode falls back to a fixed default. Otherwise "#" is prefixed,
            // so a stored "FF5722" becomes "#FF5722" for Color.ParseColor, which throws on a
            // string it cannot parse.
            var MyShiftColorCode = string.IsNullOrEmpty(_yourSchedule.ColorCode) == true ? "#0288D2" : "#" + _yourSchedule.ColorCode;
            MyShiftGradientDrawable.SetColor(Color.ParseColor(MyShiftColorCode));

            // Trade dates use the short weekday "ddd", while the cover layout uses the full
            // "dddd".
            MyShiftDateTV.Text = _yourSchedule.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            MyShiftStartTimeTV.Text = TimeTools.GetTimeFormat(_yourSchedule.StartTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)).ToUpper();
            MyShiftEndTimeTV.Text = TimeTools.GetTimeFormat(_yourSchedule.EndTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)).ToUpper();
            var myShiftTime1 = _yourSchedule.StartTime;
            var myShiftTime2 = _yourSchedule.EndTime;
            TimeSpan myShiftDiffResult = myShiftTime2.Subtract(myShiftTime1);
            MyShiftHoursValueTV.Text = myShiftDiffResult.TotalHours.ToString("#.##");
            // The popup reads the already formatted date, time and hours strings back from the
            // views rather than recomputing them from the schedule.
            MyShiftInfo.Click += (a, b) =>
            {
                // The popup is built inside Helper.Debounce with 350, the same value the back
                // button uses.
                Helper.Debounce(() =>
                {                    
                   // The new popup is stored in the shared field before Show, so Show acts on the
                   // popup just created.
                   Action myShiftAction = () => _scheduleRequestDetailsPopup = new ScheduleRequestPopup(this,MyShiftHoursValueTV.Text,MyShiftStartTimeTV.Text,MyShiftEndTimeTV.Text,MyShiftDateTV.Text,_yourSchedule);
                    myShiftAction();
                    _scheduleRequestDetailsPopup.Show();
                },350);
            };

            // Their side
            var TheirShiftGradientDrawable = (global::Android.Graphics.Drawables.GradientDrawable)TheirShiftColorIndicatorV.Background;
            // Same colour fallback and "#" prefix as the "yours" side.
            var TheirShiftColorCode = string.IsNullOrEmpty(_theirSchedule.ColorCode) == true ? "#0288D2" : "#" + _theirSchedule.ColorCode;
            TheirShiftGradientDrawable.SetColor(Color.ParseColor(TheirShiftColorCode));

            TheirShiftDateTV.Text = _theirSchedule.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            TheirsShiftStartTimeTV.Text = TimeTools.GetTimeFormat(_theirSchedule.StartTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)).ToUpper();
            TheirShiftEndTimeTV.Text = TimeTools.GetTimeFormat(_theirSchedule.EndTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)).ToUpper();
            var TheirShiftTime1 = _theirSchedule.StartTime;
            var TheirShiftTime2 = _theirSchedule.EndTime;
            TimeSpan TheirShiftDiffResult = TheirShiftTime2.Subtract(TheirShiftTime1);
            TheirShiftHoursValueTV.Text = TheirShiftDiffResult.TotalHours.ToString("#.##");
            // Mirrors the "yours" info handler, using this side's texts and _theirSchedule.
            TheirShiftInfo.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Action theirShiftAction = () => _scheduleRequestDetailsPopup = new ScheduleRequestPopup(this, TheirShiftHoursValueTV.Text, TheirsShiftStartTimeTV.Text, TheirShiftEndTimeTV.Text, TheirShiftDateTV.Text, _theirSchedule);
                    theirShiftAction();
                    _scheduleRequestDetailsPopup.Show();
                }, 350);
            };
        }

        /// <summary>
        /// Fetches avatars for the given IDs on a thread-pool thread and keeps the list in
        /// _employees. It then shows the first entry's name plus either a round photo or initials.
        /// Both callers pass exactly one ID.
        /// </summary>
        private void LoadEmployeeInfo(List<int> list)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                async (o) =>
                {
                    // Awaited with ConfigureAwait(false), so the rest may run on any pool thread;
                    // all view changes are therefore posted through RunOnUiThread.
                    var task = EmployeeAvatarsTask.GetEmployeeAvatarList(list);
                    var result = await task.ConfigureAwait(false);
                    var employees = result;
                    _employees = employees;
                    // First() needs at least one entry in the returned list; an empty list throws
                    // InvalidOperationException here.
                    var emp = _employees.First();

                    RunOnUiThread(() =>
                    {
                        // With a null emp, both name parts become empty and the label shows a
                        // single space.
                        _employeeNameTV.Text = emp?.FirstName + " " + emp?.LastName;
                        // Avatar size in pixels
                        _heightAndWidthRL = Helper.ConvertDpToPixel(this, 52);
                        // The avatar bytes decide the branch: non-null bytes are decoded as a
                        // bitmap, and null falls through to drawing initials.
                        var byteArray = emp?.Avatar;
                        if (byteArray != null)
                        {
                            // Round avatar image
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(byteArray, 0, byteArray.Length);
                            // A RoundedBitmapDrawable with Circular set clips the bitmap to a
                            // circle, and FitXy then stretches it to the image view's bounds.
                            global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawable roundedDrawable =
                                global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(
                                    Resources, bitmap);
                            roundedDrawable.Circular = true;
                            _employeeProfileIV.SetImageDrawable(roundedDrawable);
                            _employeeProfileIV.SetScaleType(ImageView.ScaleType.FitXy);
                        }
                        else
                        {
                            // Set initials if employee image is null
                            var lp = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                            // The initials layout is a square of _heightAndWidthRL pixels, centred
                            // in its parent.
                            lp.AddRule(LayoutRules.CenterInParent);
                            var initialsLayout = new RelativeLayout(this) {LayoutParameters = lp};

                            // UITools.SetEmployeeInitials takes an EmployeeDirectory, so one is
                            // built with only the two name fields copied over.
                            var e = new Presentation.Mobile.EmployeeDirectory()
                            {
                                FirstName = emp.FirstName,
                                LastName = emp.LastName
                            };
                            UI.Tools.UITools.SetEmployeeInitials(this, e, initialsLayout);
                            // The initials go into the avatar frame instead of the image view, and
                            // each run of this branch adds one more child to it.
                            _employeeImageFL.AddView(initialsLayout);

                        }
                    });
                });
        }

        /// <summary>
        /// Wires the button handlers; it must run after SetupLayout has found the buttons.
        /// </summary>
        private void SetupActions()
        {
            _backButton.Click += (a, b) =>
            {
                // Finish is wrapped in Helper.Debounce with 350.
                Helper.Debounce(Finish, 350);
            };
             _backBottomButton.Click += (a, b) =>
            {
                // The bottom back button just triggers the top one, so both share its debounced
                // Finish.
                _backButton.PerformClick();
            };
            _acceptButton.Click += (a, b) => {
                // Cover handling runs only when the header text contains "cover" in any case.
                // Trade setup sets it to "Trade Request", so trade mode always reaches the trade
                // update, while cover mode depends on the layout's own header text.
                if(_headertext.Text.ToLower().Contains("cover"))
                    UpdateCoverRequestStatus(ScheduleRequestStatus.Approved, true);
                else
                    UpdateTradeRequestStatus(ScheduleRequestStatus.Approved, true);
            };
            // Deny sends DeclinedByEmployee with acceptingRequest false, which changes only the
            // wording of the progress and result messages.
            _denyBottomButton.Click += (a, b) =>
            {
                if (_headertext.Text.ToLower().Contains("cover"))
                    UpdateCoverRequestStatus(ScheduleRequestStatus.DeclinedByEmployee, false);
                else
                    UpdateTradeRequestStatus(ScheduleRequestStatus.DeclinedByEmployee, false);
            };
        }


        /// <summary>
        /// Applies the medium face to the shared views and the regular Cera face only to the
        /// warning text.
        /// </summary>
        private void SetupFonts()
        {
            _headertext.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _requestedByTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _employeeNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _noteTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _acceptWarningTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _scheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _ssStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _ssEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _backBottomButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _acceptButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _denyBottomButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }


        #endregion
        #region phase 2 bg thread calls
        /// <summary>
        /// Shows a progress dialog on the UI thread, then sends the cover request's ID and the
        /// status as ints from a thread-pool worker. The task gets success and failure callbacks
        /// instead of returning a result.
        /// </summary>
        private void UpdateCoverRequestStatus(ScheduleRequestStatus status, bool acceptingRequest)
        {
            // Each press creates a new dialog and overwrites _progressDialog; the callbacks read
            // the field when they run.
            _progressDialog = new CustomProgressDialog(this, (acceptingRequest ? "Accepting" : "Declining") + " request...");
            _progressDialog.Show();
            System.Threading.ThreadPool.QueueUserWorkItem(
                async (o) =>
                {
                    var coverRequestId = _coverRequest.TimeClockScheduleCoverRequestID;
                    var scheduleRequestStatus = status;

                    Action success = null;
                    success = () =>
                    {
                        // On success, Helper.Success gets the message, the dialog and a follow-up
                        // that sets Result.Ok and closes, so the calling activity can tell the
                        // request was handled.
                        Helper.Success(this, "Successfully " + (acceptingRequest ? "accepted" : "declined") + " the cover request", _progressDialog,
                            () =>
                            {
                                SetResult(Result.Ok);
                                Finish();
                            });
                    };

                    Action failed = null;
                    failed = () =>
                    {
                        // On failure, Helper.Failed gets the message and dialog with null as the
                        // follow-up, so SetResult and Finish are not called from here.
                        Helper.Failed(this, "Something went wrong " + (acceptingRequest ? "accepting" : "declining") + " your cover request. Do you want to try again?", _progressDialog,
                            null);
                    };

                    // ConfigureAwait(false) keeps the continuation off the original context; the
                    // callbacks pass this activity to Helper, which handles any further UI work.
                    await ScheduleRequestStatusChangeTask.UpdateCoverRequestStatus((int)coverRequestId, (int)scheduleRequestStatus,
                        success, failed).ConfigureAwait(false);
                });
        }

        /// <summary>
        /// Same flow as UpdateCoverRequestStatus, but it sends the trade request's ID and uses
        /// trade wording in the messages.
        /// </summary>
        private void UpdateTradeRequestStatus(ScheduleRequestStatus status, bool acceptingRequest)
        {
            _progressDialog = new CustomProgressDialog(this, (acceptingRequest ? "Accepting" : "Declining") + " request...");
            _progressDialog.Show();
            System.Threading.ThreadPool.QueueUserWorkItem(
                async (o) =>
                {
                    // Only the trade request's ID and the status travel to the server; the
                    // schedules shown on screen are not sent.
                    var tradeRequestId = _tradeRequest.TimeClockScheduleTradeRequestID;
                    var scheduleRequestStatus = status;

                    Action success = null;
                    success = () =>
                    {
                        Helper.Success(this, "Successfully " + (acceptingRequest ? "accepted" : "declined") + " the trade request", _progressDialog, () =>
                        {
                            SetResult(Result.Ok);
                            Finish();
                        });
                    };

                    Action failed = null;
                    failed = () =>
                    {
                        Helper.Failed(this, "Something went wrong " + (acceptingRequest ? "accepting" : "declining") + " your trade request. Do you want to try again?", _progressDialog,
                            null);
                    };

                    // The ID and enum are cast to int for the task, just as in the cover update.
                    await ScheduleRequestStatusChangeTask.UpdateTradeRequestStatus((int)tradeRequestId, (int)scheduleRequestStatus,
                        success, failed).ConfigureAwait(false);
                });
        }
        #endregion

    }
}
