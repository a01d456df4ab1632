/*
 * Runs steps two and three of a time-off request on one screen: first a multi-select month
 * calendar for picking days, then a list with an hours entry per chosen day. OnCreate reads the
 * absence type, balance and policy id from the starting intent, then finds the views, sets fonts
 * and attaches button handlers, in that order. The _isStep2 flag decides what Continue and Back
 * do, and ChangeLayout swaps the calendar and the hours list and flips the flag. The chosen days
 * live in the static _selectedDates list, which this class sorts, reads and removes from. From
 * step three, Continue opens the next step for a result, and an OK result closes this screen with
 * OK as well.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Widget;
using Android.Graphics;
using Com.Telerik.Widget.Calendar;
using Com.Telerik.Widget.Calendar.Decorations;
using Android.Views;
using Android.Content;
using Com.Telerik.Widget.List;
using AuditApp.Android;
using AuditApp.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Theme = "@style/Theme.CopySchedTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class TimeOffStep2and3Activity : Activity
    {
        /// <summary>
        /// Static, so one logger is shared by every instance of this activity; start and finish
        /// logging are turned off.
        /// </summary>
        readonly private static CatchLogger _logger = new CatchLogger("TimeOffDetailActivity") { LogStart = false, LogFinish = false };
        /// <summary>
        /// Starts true, so the screen opens on the calendar; only ChangeLayout changes it.
        /// </summary>
        private bool _isStep2 = true;
        /// <summary>
        /// Static and public, so its contents outlive this activity instance and can be reached
        /// from other classes; nothing in this class ever clears it.
        /// </summary>
        public static List<DateTimeOffset> _selectedDates = new List<DateTimeOffset>();
        // Step 2
        TextView _txtMainHeaderTex, _selectDays, _totalTV;
        RelativeLayout _hoursBottomRL;
        private Button _backButton, _cancelButton;
        /// <summary>
        /// Static and public; CustomizeCalendar hands it to the calendar's
        /// SelectedDatesChangedListener.
        /// </summary>
        public static Button _continueButton;
        RadCalendarView _calendar;

        // Step 3
        public static TextView _totalHoursTV;
        /// <summary>
        /// Step indicator image, switched between the step2 and step3 drawables by ChangeLayout.
        /// </summary>
        private ImageView _absenceStep2and3;
        private RadListView _timeOffHoursLV;
        private TimeOffHoursAdapter _adapter;
        private ScrollView _listViewSV;
        RadListViewSwipeListener _listViewListener;

        // Absence Info;
        private string _absenceType;
        private string _absenceBalance;
        /// <summary>
        /// The three absence fields come from the starting intent and are passed unchanged to
        /// TimeOffStep4and5Activity.
        /// </summary>
        private int _policyId;

        protected override void OnCreate(Bundle bundle)
        {
            // Each setup stage runs in its own CatchAndLog call, tagged with a Step number in the
            // logged data.
            _logger.CatchAndLog(nameof(TimeOffStep2and3Activity) + "." + nameof(OnCreate), new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 1 }, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.activity_timeOffStep2and3);
                _absenceType = Intent.GetStringExtra("AbsenceTypeName");
                _absenceBalance = Intent.GetStringExtra("AbsenceBalance");
                // Falls back to 0 when the intent carries no policy id.
                _policyId = Intent.GetIntExtra("AbsencePolicyID", 0);
            });
            // SetupLayout must run before SetupFonts and SetupActions, because both use the view
            // fields it fills in.
            _logger.CatchAndLog(nameof(TimeOffStep2and3Activity) + "." + nameof(SetupLayout), new { Step = 2 }, SetupLayout);
            _logger.CatchAndLog(nameof(TimeOffStep2and3Activity) + "." + nameof(SetupFonts), new { Step = 3 }, SetupFonts);
            _logger.CatchAndLog(nameof(TimeOffStep2and3Activity) + "." + nameof(SetupActions), new { Step = 4 }, SetupActions);
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The only activity started for a result here is TimeOffStep4and5Activity, and the
            // request code is not checked. Any OK result finishes this screen too, returning OK
            // with a FromClass extra that names this activity to the caller.
            if (resultCode == Result.Ok)
            {
                Intent i = new Intent();
                i.PutExtra("FromClass", "TimeOffStep2and3Activity");
                SetResult(Result.Ok, i);
                Finish(); 
            }
        }

        void SetupLayout()
        {
            _txtMainHeaderTex = FindViewById<TextView>(Resource.Id.txtMainHeaderText);
            _selectDays = FindViewById<TextView>(Resource.Id.selectDays);
            _continueButton = FindViewById<Button>(Resource.Id.continueButton);
            _backButton = FindViewById<Button>(Resource.Id.backButton);
            _cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
            _calendar = FindViewById<RadCalendarView>(Resource.Id.formCalendar);
            _absenceStep2and3 = FindViewById<ImageView>(Resource.Id.absenceStep2and3);
            _timeOffHoursLV = FindViewById<RadListView>(Resource.Id.radListViewForTimeOff);
            _listViewSV = FindViewById<ScrollView>(Resource.Id.step3Scroll);
            _totalHoursTV = FindViewById<TextView>(Resource.Id.totalHours);
            _totalTV = FindViewById<TextView>(Resource.Id.totalTV);
            _hoursBottomRL = FindViewById<RelativeLayout>(Resource.Id.hoursBottomRL);

            _timeOffHoursLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, false));

            SwipeExecuteBehavior swipeExecuteBehavior = new SwipeExecuteBehavior();
            _timeOffHoursLV.AddBehavior(swipeExecuteBehavior);
            // Caps how far a list row can be dragged to either side; the listener added below
            // receives the swipe events for the hours list.
            swipeExecuteBehavior.SwipeLimitStart = -350;
            swipeExecuteBehavior.SwipeLimitEnd = 350;
            _listViewListener = new RadListViewSwipeListener(this);
            swipeExecuteBehavior.AddListener(_listViewListener);

            // Must come after _continueButton is found, since the calendar's date listener is
            // built with that button.
            CustomizeCalendar();
        }

        void SetupFonts()
        {
            _txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _selectDays.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _totalHoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _totalTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        void SetupActions()
        {
            _cancelButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    Intent i = new Intent(this, typeof(TimeOffAddActivity));
                    // ClearTop brings back the existing TimeOffAddActivity and closes the screens
                    // above it in the task; the static clear field is set before the start so that
                    // activity sees it.
                    i.AddFlags(ActivityFlags.ClearTop);
                    TimeOffAddActivity.clear = "ClearActivity";
                    StartActivity(i);
                }, 350);
            };
            
            _continueButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    // Hide focus
                    View currentFocus = _timeOffHoursLV.FindFocus();
                    currentFocus?.ClearFocus();

                    // Sorting before either branch means the hours list is built, and the next
                    // step is opened, with days in date order; DateTimeOffset sorts by UTC
                    // instant, not by local clock time.
                    _selectedDates?.Sort();
                    if (_isStep2)
                    {
                        ChangeLayout();
                    }
                    else
                    {
                        // Only the three absence values go into the intent; the selected days are
                        // not added to it.
                        Intent intent = new Intent();
                        intent.SetClass(this, typeof(TimeOffStep4and5Activity));
                        intent.PutExtra("AbsenceTypeName", _absenceType);
                        intent.PutExtra("AbsenceBalance", _absenceBalance);
                        intent.PutExtra("AbsencePolicyID", _policyId);
                        StartActivityForResult(intent, 0);
                    }
                }, 350);
            };

            _backButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    // Back from the calendar leaves the screen, while Back from the hours list
                    // only returns to the calendar.
                    if (_isStep2)
                    {
                        Finish();
                    }
                    else
                    {
                        ChangeLayout();
                    }
                }, 350);
            };
        }

        void TimeOffListView_BackViewClicked(int position)
        {
            Helper.Debounce(() =>
            {
                // Removing the same index from the adapter's static views and from _selectedDates
                // keeps the two aligned by position.
                TimeOffHoursAdapter.views.Remove(position);
                _selectedDates.RemoveAt(position);

                _adapter.NotifyDataSetChanged();
                // A new adapter is built and set after the removal, so the remaining rows are
                // bound again with their new positions.
                _adapter = new TimeOffHoursAdapter(this, _selectedDates, TimeOffListView_BackViewClicked);
                _timeOffHoursLV.SetAdapter(_adapter);
            }, 350);
        }

        void ChangeLayout()
        {
            if (_isStep2)
            {
                _absenceStep2and3.SetImageResource(Resource.Drawable.step3);
                _selectDays.Text = "How many hours a day?";
                _isStep2 = false;
                _calendar.Visibility = ViewStates.Gone;
                _listViewSV.Visibility = ViewStates.Visible;
                _hoursBottomRL.Visibility = ViewStates.Visible;
                // The list height comes from the number of selected days, with a 110dp row and 5dp
                // spacing converted to pixels, plus 100 pixels.
                _timeOffHoursLV.LayoutParameters.Height = Helper.GetListHeightReMastered(_selectedDates.Count, 0,
                Helper.ConvertDpToPixel(this, 110f), Helper.ConvertDpToPixel(this, 5f)) + 100;
                _adapter = new TimeOffHoursAdapter(this, _selectedDates, TimeOffListView_BackViewClicked);
                _timeOffHoursLV.SetAdapter(_adapter);
            }
            else
            {
                // Returning to the calendar reselects days from _selectedDates, so days removed in
                // step three are shown as unselected.
                var convertToMiliis = ConvertFromDateTimeToMiliis();
                _calendar.SelectedDates = convertToMiliis;
                _absenceStep2and3.SetImageResource(Resource.Drawable.step2);
                _isStep2 = true;
                _calendar.Visibility = ViewStates.Visible;
                _listViewSV.Visibility = ViewStates.Gone;
                _hoursBottomRL.Visibility = ViewStates.Gone;
                _selectDays.Text = "Select Days";
            }
        }

        /// <summary>
        /// Turns each selected day into milliseconds since the Unix epoch, boxed as Java Long, for
        /// the calendar's SelectedDates. For example, 1970-01-02T00:00Z gives 86,400,000.
        /// </summary>
        List<Java.Lang.Long> ConvertFromDateTimeToMiliis()
        {
            List<Java.Lang.Long> convertedDate = new List<Java.Lang.Long>();
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            foreach (DateTimeOffset day in _selectedDates)
            {
                // Subtracting a UTC DateTime from a DateTimeOffset compares absolute instants, so
                // the local offset of the day does not change the result.
                var totalMilisseconds = (day.ToUniversalTime() - dtDateTime).TotalMilliseconds;

                // Convert.ToInt64 rounds the double milliseconds, and the cast through
                // Java.Lang.Object boxes the long as a Java Long.
                Java.Lang.Long CoverMilisToJavaLong = (Java.Lang.Long)(Java.Lang.Object)Convert.ToInt64(totalMilisseconds);
                convertedDate.Add(CoverMilisToJavaLong);
            }
            return convertedDate;
        }

        void CustomizeCalendar()
        {
            // Month view only; the gesture settings below stop pinch and double tap from changing
            // this mode.
            _calendar.ChangeDisplayMode(CalendarDisplayMode.Month);

            // Tap multiple times and the dates stay selected
            _calendar.SelectionMode = CalendarSelectionMode.Multiple;

            // Customizing the calendar
            _calendar.Adapter.DateTypeFace = ZalroTroFonts.CeraMedium();
            _calendar.Adapter.DayNameTypeFace = ZalroTroFonts.CeraBold();
            _calendar.Adapter.TitleTypeFace = ZalroTroFonts.CeraMedium();
            _calendar.Adapter.TitleTextSize = Helper.ConvertDpToPixel(this, 19);
            _calendar.Adapter.SelectedCellTypeFace = ZalroTroFonts.CeraMedium();

            // Customize the colors in the calendar
            _calendar.Adapter.DayNameTextColor = Color.ParseColor(Resources.GetString(Resource.Color.black_clock));
            _calendar.Adapter.TitleTextColor = Color.ParseColor(Resources.GetString(Resource.Color.grey3));
            _calendar.Adapter.SelectedCellBackgroundColor = Color.ParseColor(Resources.GetString(Resource.Color.aquablue));
            _calendar.Adapter.SelectedCellTextColor = Color.White;
            _calendar.Adapter.TodayCellBorderColor = Color.Transparent;
            var grey = Color.ParseColor(Resources.GetString(Resource.Color.grey_light1));
            // The same light grey is passed for both date text colours.
            _calendar.Adapter.SetDateTextColor(grey, grey);

            _calendar.WeekNumbersDisplayMode = WeekNumbersDisplayMode.None; // Hide week numbers

            // This only disable the pinch, double tap, but not the swipe action
            // cuz the swipe will select the previous or next month
            _calendar.GestureManager.SetDoubleTapToChangeDisplayMode(false);
            _calendar.GestureManager.SetPinchCloseToChangeDisplayMode(false);
            _calendar.GestureManager.SetPinchOpenToChangeDisplayMode(false);

            // Add display mode style
            CalendarDayCellStyle cellStyle = new CalendarDayCellStyle();
            CalendarDayCellFilter cellFilter = new CalendarDayCellFilter();
            cellFilter.CellType = CalendarCellType.Date;
            // The text size is converted from dp to pixels and boxed as a Java Float, since the
            // style takes Java objects.
            cellStyle.TextSize = new Java.Lang.Float((float)Helper.ConvertDpToPixel(this, 16));
            cellStyle.TextPosition = (Java.Lang.Integer)(Java.Lang.Object)12;
            // The filter limits this style to date cells, leaving titles and day names unchanged.
            cellStyle.Filter = cellFilter;
            _calendar.AddDayCellStyle(cellStyle);

            // Adding action to button upon selecting specific date
            _calendar.OnSelectedDatesChangedListener = new SelectedDatesChangedListener(_continueButton, "TimeOffStep2and3Activity");

            // User selected the date
            var segmentDecorator = new SegmentDecorator(_calendar);
            segmentDecorator.Color = Color.ParseColor(Resources.GetString(Resource.Color.blue));
            segmentDecorator.StrokeWidth = 5f;
            _calendar.CellDecorator = segmentDecorator;
        }
    }
}
