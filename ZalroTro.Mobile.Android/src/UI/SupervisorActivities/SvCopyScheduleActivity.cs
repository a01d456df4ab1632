/*
 * Presents three copy choices (day, week, month) for a date passed in the "SelectedDate" intent
 * extra, then shows a multi-select calendar for picking target dates. OnCreate reads the extra,
 * after which SetupLayout finds the views and fills the option labels, SetupFonts applies
 * typefaces and SetupActions wires the clicks. Picking an option records it in copyOptionSelected
 * and calls CustomizeCalendar, which for week and month builds a column of week-number cells
 * beside the calendar through CreateWeekCells and GetWeeks. Tapping a week cell toggles its
 * Sunday-to-Saturday days in the shared dates list and pushes them to the calendar as epoch
 * milliseconds. Continue starts the employee-selection activity for a result, and an OK result
 * closes this one.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using Java.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using WebService;
using Com.Telerik.Widget.Calendar;
using AuditApp.Android.UI.Supervisor;
using Com.Telerik.Widget.Calendar.CellPresenters;
using Com.Telerik.Widget.Calendar.Decorations;
using Android.Support.V4.App;
using Java.Interop;
using Com.Telerik.Widget.Calendar.Scales.Package.Gestures;
using Java.Text;
using System.Linq;
using System.Globalization;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    [Activity(Theme = "@style/Theme.CopySchedTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SvCopyScheduleActivity : Activity
    {
        /// <summary>
        /// Static, so one logger serves every instance; start and finish entries are switched off,
        /// so it records only what CatchAndLog reports.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("SvCopyScheduleActivity") { LogStart = false, LogFinish = false };

        private RadCalendarView calendar;
        private Button backButton, continueButton;
        private TextView copyScheduleTV, copyScheduleValueTV, screenTitleTV, scheduleOptionsTV, copyDayTV, copyDayValueTV, copyDayOptionsTV,
            copyWeekTV, copyWeekValueTV, copyWeekOptionsTV, copyMonthTV, copyMonthValueTV, copyMonthOptionsTV, toScheduleTV;
        private LinearLayout calendarLL, scheduleOptionsLL, weekCellLL;
        private RelativeLayout dayCopyRL, weekCopyRL, monthCopyRL;

        /// <summary>
        /// Public and static, so the value stays set across instances: "weekCell" after any
        /// week-cell tap, and "" when the day option is customized.
        /// </summary>
        public static string weekCellSelection = "";
        /// <summary>
        /// Local dates toggled by week-cell taps; it is shared by all week cells and is not cleared
        /// when the displayed month changes, so selections build up across months.
        /// </summary>
        List<DateTime> dates = new List<DateTime>();
        public static List<DateTimeOffset> SelectedDates = new List<DateTimeOffset>();

        /// <summary>
        /// Finishes on any OK result without checking requestCode; the only activity started for a
        /// result here uses CopyRequestCode.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
         {
             base.OnActivityResult(requestCode, resultCode, data);
             if (resultCode == Result.Ok)
             {
                Finish();
             }
         }

        const int CopyRequestCode = 100;
        /// <summary>
        /// Holds "DayCopy", "WeekCopy" or "MonthCopy" once an option is tapped and stays null until
        /// then; CustomizeCalendar switches on it and Continue forwards it as "copyOption".
        /// </summary>
        string copyOptionSelected;
        /// <summary>
        /// Raw string from the intent, parsed with Convert.ToDateTime under the current culture
        /// wherever it is used; a missing extra gives null, which Convert.ToDateTime turns into
        /// DateTime.MinValue.
        /// </summary>
        string weekAdapterSelectedDate;

        /// <summary>
        /// The four steps must run in this order: step 1 sets the content view and reads the date
        /// string, SetupLayout needs both to find views and parse the date, and the later steps use
        /// the views it finds. Each step is passed to CatchAndLog on its own with a step number
        /// and, when present, the serialized saved state.
        /// </summary>
        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            logger.CatchAndLog("SvCopyScheduleActivity.OnCreate", new { State = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 1 }, () => {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.sv_copy_schedule_layout);

                weekAdapterSelectedDate = Intent.GetStringExtra("SelectedDate");
            });

            logger.CatchAndLog("SvCopyScheduleActivity.SetupLayout", new { State = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 2 }, SetupLayout);
            logger.CatchAndLog("SvCopyScheduleActivity.SetupFonts", new { State = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 3 }, SetupFonts);
            logger.CatchAndLog("SvCopyScheduleActivity.SetupActions", new { State = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 4 }, SetupActions);
        }

        /// <summary>
        /// Runs each time an option is tapped, after copyOptionSelected is set, so the switch below
        /// sees the new choice. The calendar is already in month mode from SetupLayout.
        /// </summary>
        void CustomizeCalendar()
        {
            // Multiple selection lets week-cell taps put seven dates on the calendar at once.
            calendar.SelectionMode = CalendarSelectionMode.Multiple;
            calendar.Adapter.DateTypeFace = ZalroTroFonts.CeraMedium();
            calendar.Adapter.DayNameTypeFace = ZalroTroFonts.CeraBold();
            calendar.Adapter.TitleTypeFace = ZalroTroFonts.CeraMedium();
            calendar.Adapter.TitleTextSize = Helper.ConvertDpToPixel(this, 19);
            calendar.Adapter.SelectedCellTypeFace = ZalroTroFonts.CeraMedium();

            calendar.Adapter.DayNameTextColor = (int)global::Android.Graphics.Color.ParseColor("#373737");
            calendar.Adapter.TitleTextColor = (int)global::Android.Graphics.Color.ParseColor("#0288D2");
            calendar.Adapter.SelectedCellBackgroundColor = (int)global::Android.Graphics.Color.ParseColor("#2CA14C");
            calendar.Adapter.SelectedCellTextColor = (int)global::Android.Graphics.Color.White;
            calendar.Adapter.TodayCellBorderColor = (int)global::Android.Graphics.Color.Transparent;

            var headerTextColor = global::Android.Graphics.Color.ParseColor("#363636");
            // Passes the same color as both arguments, so every date number is drawn in that
            // color.
            this.calendar.Adapter.SetDateTextColor((int)headerTextColor, (int)headerTextColor);

            switch (copyOptionSelected)
            {
                case "DayCopy":
                    // Example: a date string that parses to 7 March 2024 shows as "7 March, 2024".
                    copyScheduleValueTV.Text = Convert.ToDateTime(weekAdapterSelectedDate).ToString("d MMMM, yyyy");
                    calendar.WeekNumbersDisplayMode = WeekNumbersDisplayMode.None;
                    weekCellSelection = "";
                    break;
                case "WeekCopy":
                    // The week shown runs Sunday to Saturday: a Wednesday the 10th gives Sunday
                    // the 7th through Saturday the 13th.
                    var startDateWC = StartingWeekDay(Convert.ToDateTime(weekAdapterSelectedDate));
                    var endDateWC = startDateWC.AddDays(6);
                    copyScheduleValueTV.Text = startDateWC.ToString("d MMMM, yyyy") + " - " + endDateWC.ToString("d MMMM, yyyy");
                    // Block mode reserves the column that weekCellLL is laid over; the day option
                    // uses None because its week cells are hidden.
                    calendar.WeekNumbersDisplayMode = WeekNumbersDisplayMode.Block;
                    // Clears cells from an earlier build before adding new ones, otherwise each
                    // option tap would append another full set.
                    weekCellLL.RemoveAllViews();
                    CreateWeekCells();            
                    break;
                case "MonthCopy":
                    copyScheduleValueTV.Text = Convert.ToDateTime(weekAdapterSelectedDate).ToString("MMMM, yyyy");
                    calendar.WeekNumbersDisplayMode = WeekNumbersDisplayMode.Block;
                    weekCellLL.RemoveAllViews();
                    CreateWeekCells();
                    break;
            }

            // With these gestures off the user cannot leave month view, which the week-cell column
            // is sized and placed against.
            calendar.GestureManager.SetDoubleTapToChangeDisplayMode(false);
            calendar.GestureManager.SetPinchOpenToChangeDisplayMode(false);
            calendar.GestureManager.SetPinchCloseToChangeDisplayMode(false);

            // The filter limits this style to week-number cells: text size 16 dp and a
            // TextPosition value of 12.
            var vacationDayCellStyle = new CalendarDayCellStyle();
            var filter = new CalendarDayCellFilter();
            filter.CellType = CalendarCellType.WeekNumber;
            vacationDayCellStyle.TextSize = new Java.Lang.Float(Helper.ConvertDpToPixel(this, 16));
            vacationDayCellStyle.TextPosition = new Java.Lang.Integer(12);
            vacationDayCellStyle.Filter = filter;
            calendar.AddDayCellStyle(vacationDayCellStyle);

            // A new listener replaces the previous one on every call and is given the continue
            // button.
            calendar.OnSelectedDatesChangedListener = new SelectedDatesChangedListener(this.continueButton, null);

            // Draws segment borders in a light grey at stroke width 5 around the calendar cells.
            var segmentDecorator = new SegmentDecorator(calendar);
            segmentDecorator.Color = (int)global::Android.Graphics.Color.ParseColor("#D6D7D9");
            segmentDecorator.StrokeWidth = 5;
            calendar.CellDecorator = segmentDecorator;
        }

        /// <summary>
        /// Builds one TextView per row of the week-number column for the month the calendar shows,
        /// each with a click handler that toggles a whole week. Errors in building or in a click
        /// are stored with DataContext.SaveException rather than thrown.
        /// </summary>
        void CreateWeekCells()
        {
            try
            {
                // DisplayDate is Unix epoch milliseconds; adding it to the UTC epoch and
                // converting to local time gives the month and year on screen.
                var displayDate = calendar.DisplayDate;          

                var epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                var epoch = epochStart.AddMilliseconds(displayDate).ToLocalTime();

                var month = epoch.Month;
                var year = epoch.Year;

                // A 28-day month gives 4 entries and a 29- to 31-day month gives 5.
                var weeks = GetWeeks(year, month);

                // The space left for rows once the title and day-name header are taken away.
                int height = this.calendar.Height - this.calendar.TitleHeight - this.calendar.DayNamesHeight;
                // One cell more than GetWeeks returns, so 5 cells for a 28-day month and 6
                // otherwise.
                int weeksInMonth = weeks.Count + 1;
                // Always divides by 6, so each cell matches one row of a six-row month grid.
                // Example: height 900, title 100, day names 50 gives 750 / 6 = 125 px per cell.
                var weekViewHeight = height / 6;

                // An eighth of the width: seven day columns plus the week-number column.
                int width = this.calendar.Width / 8;
                CultureInfo ci = CultureInfo.CurrentCulture;
                for (int i = 0; i < weeksInMonth; i++)
                {
                    // Declared inside the loop, so every click handler captures its own cell's
                    // date and not the last one.
                    DateTime firstDateDT;
                    var weekCellTV = new TextView(this);
                    int weekOfTheYear = 0;

                    // The extra last cell has no entry of its own. Its date is the previous
                    // entry's start plus seven days. For example, a start on the 29th gives the
                    // 36th, which falls in the next month.
                    if (i == weeksInMonth - 1)
                    {
                        var startDate = weeks[i - 1].ToString().Split(" - ")[0];
                        var endDate = weeks[i - 1].ToString().Split(" - ")[1];
                        firstDateDT = Convert.ToDateTime(startDate).AddDays(7);

                        DateTime secondDateDT = Convert.ToDateTime(endDate);
                        // Week number uses the first-four-day rule with Monday as the first day,
                        // taken from the cell's first date.
                        weekOfTheYear = ci.Calendar.GetWeekOfYear(firstDateDT,
                                                       CalendarWeekRule.FirstFourDayWeek,
                                                       DayOfWeek.Monday);

                    }
                    else
                    {
                        var startDate = weeks[i].ToString().Split(" - ")[0];
                        var endDate = weeks[i].ToString().Split(" - ")[1];
                        firstDateDT = Convert.ToDateTime(startDate);
                        DateTime secondDateDT = Convert.ToDateTime(endDate);
                        weekOfTheYear = ci.Calendar.GetWeekOfYear(firstDateDT,
                                                       CalendarWeekRule.FirstFourDayWeek,
                                                       DayOfWeek.Monday);

                    }

                    // Shows "WK" and the week number on two lines, styled like an unselected cell.
                    weekCellTV.Text = "WK \n" + weekOfTheYear.ToString();
                    weekCellTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
                    weekCellTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    weekCellTV.TextSize = 15;
                    weekCellTV.SetHeight(weekViewHeight);
                    weekCellTV.SetWidth(width);
                    weekCellTV.Gravity = GravityFlags.Center;
                    weekCellTV.SetBackgroundColor(global::Android.Graphics.Color.White);
                    weekCellTV.SetSingleLine(false);

                    /* ONCLICK FOR EACH TEXTVIEW */
                    weekCellTV.Click += (a, b) => {
                        try 
                        {
                            // Normalizes the cell's date to the Sunday that begins its week, so
                            // the tap covers Sunday to Saturday whatever day the GetWeeks entry
                            // started on.
                            var start = StartingWeekDay(firstDateDT);
                            var end = start.AddDays(6);
                            var startDT = (start.ToUniversalTime() - epochStart).TotalMilliseconds;
                            var endDT = (end.ToUniversalTime() - epochStart).TotalMilliseconds;
                            Java.Lang.Long startCC = (Java.Lang.Long)Convert.ToInt64(startDT);
                            Java.Lang.Long endCC = (Java.Lang.Long)Convert.ToInt64(endDT);
                            weekCellSelection = "weekCell";
                            // Toggles each day: a day already in dates is removed and a missing
                            // one is added, so a second tap on the same cell undoes the first.
                            for (int day = 0; day < 7; day++)
                            {
                                var dayOfTheWeek = start.AddDays(day);
                                if (!dates.Contains(dayOfTheWeek))
                                {
                                    dates.Add(dayOfTheWeek);
                                }
                                else
                                {
                                    dates.Remove(dayOfTheWeek);

                                }
                            }
                            // Rebuilds the whole selection from dates, so the calendar also keeps
                            // the days added by other week cells.
                            var demark = new List<Java.Lang.Long>();

                            foreach (var item in dates)
                            {
                                // The DateTime has no kind, so ToUniversalTime treats it as local.
                                // Example: local midnight at UTC+2 becomes 22:00 UTC of the day
                                // before, in milliseconds.
                                var endDTe = (item.ToUniversalTime() - epochStart).TotalMilliseconds;
                                Java.Lang.Long endCCl = (Java.Lang.Long)Convert.ToInt64(endDTe);
                                demark.Add(endCCl);
                            }


                            if (demark.Count > 0)
                            {
                                // White text marks a cell that is drawn as selected, so this tap
                                // sets it back to unselected; any other color switches it to the
                                // green selected look.
                                var hexValue = Java.Lang.Integer.ToHexString(weekCellTV.CurrentTextColor);
                                if (hexValue.ToLower().Contains("ffffff"))
                                {
                                    weekCellTV.SetBackgroundColor(global::Android.Graphics.Color.White);
                                    weekCellTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
                                }
                                else
                                {
                                    weekCellTV.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));
                                    weekCellTV.SetTextColor(global::Android.Graphics.Color.White);

                                }
                            }
                            else
                            {
                                weekCellTV.SetBackgroundColor(global::Android.Graphics.Color.White);
                                weekCellTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
                            }

                            // Replaces the calendar's whole selection with the list of
                            // epoch-millisecond values.
                            calendar.SelectedDates = demark;
                        } 
                        catch(System.Exception e) {
                            DataContext.SaveException("SvCopyScheduleActivity.CreateWeekCells", e);
                        }
 
                    };

                    // Cells are stacked in weekCellLL in the order of the GetWeeks entries.
                    weekCellLL.AddView(weekCellTV);

                }

                // Moves the column down past the title and day names so each cell lines up with a
                // calendar row.
                weekCellLL.SetY((float)(calendar.TitleHeight + calendar.DayNamesHeight));
            }
            catch(System.Exception e)
            {
                DataContext.SaveException("SvCopyScheduleActivity.CreateWeekCells", e);
            }

        }

        /// <summary>
        /// Returns "start - end" strings in the short date format of the current culture, one per
        /// seven-day step from day 1. Each end is start plus 7 days. For example, a 30-day month
        /// gives steps at 1, 8, 15, 22 and 29. Callers split these strings on " - " and parse them
        /// back with the current culture.
        /// </summary>
        ArrayList GetWeeks(int iYear, int iMonth)
        {
            int iTotalDaysInMonth = DateTime.DaysInMonth(iYear, iMonth);

            ArrayList arrWeeks = new ArrayList();

            for (int i = 1; i <= iTotalDaysInMonth; i += 7)
            {
                // The string is built as month/day/year and then parsed with the invariant culture.
                string sWeek = iMonth.ToString() + "/" + i.ToString() + "/" + iYear.ToString();
                DateTime dtFrom = DateTime.Parse(sWeek, CultureInfo.InvariantCulture);
                // Adding 7 makes the end date the same weekday as the start, one week later, such
                // as the 1st to the 8th.
                DateTime dtTo = dtFrom.AddDays(7);
                string s = dtFrom.ToShortDateString() + " - " + dtTo.ToShortDateString();
                arrWeeks.Add(s);
            }

            return arrWeeks;
        }

        void SetupActions()
        {
            // Back first returns from the calendar to the option list, and only closes the
            // activity when the options are already showing.
            backButton.Click += (a, b) => {
                Helper.Debounce(() => {
                    if(calendarLL.Visibility == global::Android.Views.ViewStates.Visible) {
                        scheduleOptionsLL.Visibility = global::Android.Views.ViewStates.Visible;
                        // Invisible rather than Gone, so the calendar keeps its layout space.
                        calendarLL.Visibility = global::Android.Views.ViewStates.Invisible;
                        continueButton.Visibility = global::Android.Views.ViewStates.Gone;
                    } else {
                        Finish();
                    }
                });
            };

            // The intent carries the copy flag, the chosen option and the date string read in
            // OnCreate; OnActivityResult closes this screen when the launched activity returns OK.
            continueButton.Click += (a, b) => {
                Helper.Debounce(() => {
                    Intent copyIntent = new Intent();
                    copyIntent.SetClass(this, typeof(SvScheduleEmployeeSelectionActivity));
                    copyIntent.PutExtra("isCopy", true);
                    copyIntent.PutExtra("copyOption", copyOptionSelected);
                    copyIntent.PutExtra("SelectedDate", weekAdapterSelectedDate);
                    StartActivityForResult(copyIntent, CopyRequestCode);                   
                });            
            };

            // Day copy hides the week-cell column; the week and month handlers below show it
            // instead.
            dayCopyRL.Click += (a, b) => {
                Helper.Debounce(() => {
                    scheduleOptionsLL.Visibility = global::Android.Views.ViewStates.Gone;
                    weekCellLL.Visibility = global::Android.Views.ViewStates.Gone;
                    calendarLL.Visibility = global::Android.Views.ViewStates.Visible;
                    continueButton.Visibility = global::Android.Views.ViewStates.Visible;             
                    copyOptionSelected = "DayCopy";
                    CustomizeCalendar();
                });           
            };

            weekCopyRL.Click += (a, b) => {
                Helper.Debounce(() => {
                    scheduleOptionsLL.Visibility = global::Android.Views.ViewStates.Gone;
                    weekCellLL.Visibility = global::Android.Views.ViewStates.Visible;
                    calendarLL.Visibility = global::Android.Views.ViewStates.Visible;
                    continueButton.Visibility = global::Android.Views.ViewStates.Visible;
                    copyOptionSelected = "WeekCopy";
                    CustomizeCalendar();
                });            
            };

            monthCopyRL.Click += (a, b) => {
                Helper.Debounce(() => {
                    scheduleOptionsLL.Visibility = global::Android.Views.ViewStates.Gone;
                    weekCellLL.Visibility = global::Android.Views.ViewStates.Visible;
                    calendarLL.Visibility = global::Android.Views.ViewStates.Visible;
                    continueButton.Visibility = global::Android.Views.ViewStates.Visible;
                    copyOptionSelected = "MonthCopy";
                    CustomizeCalendar();
                });            
            };

            // Rebuilds the week cells whenever the user pages to another month, so their week
            // numbers follow the displayed month.
            calendar.DisplayDateChanged += (a, b) => {
                weekCellLL.RemoveAllViews();
                CreateWeekCells();
            };
        }

        void SetupFonts()
        { 
            copyScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyScheduleValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            screenTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // Overwrites the typeface set on screenTitleTV two lines above, so the Cera face is
            // the one that applies.
            screenTitleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            scheduleOptionsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            copyDayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyDayValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyDayOptionsTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            copyWeekTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyWeekValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyWeekOptionsTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            copyMonthTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyMonthValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyMonthOptionsTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            toScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Must run after weekAdapterSelectedDate is read, since it parses that string to fill the
        /// three option labels.
        /// </summary>
        void SetupLayout()
        {
            calendar = FindViewById<RadCalendarView>(Resource.Id.calendar);
            backButton = FindViewById<Button>(Resource.Id.backButton);
            continueButton = FindViewById<Button>(Resource.Id.continueButton);
            copyScheduleTV = FindViewById<TextView>(Resource.Id.copyScheduleTV);
            copyScheduleValueTV = FindViewById<TextView>(Resource.Id.copyScheduleValueTV);
            screenTitleTV = FindViewById<TextView>(Resource.Id.screenTitleTV);
            calendarLL = FindViewById<LinearLayout>(Resource.Id.calendarLL);
            scheduleOptionsLL = FindViewById<LinearLayout>(Resource.Id.scheduleOptionsLL);
            scheduleOptionsTV = FindViewById<TextView>(Resource.Id.scheduleOptionsTV);

            copyDayTV = FindViewById<TextView>(Resource.Id.copyDayTV);
            copyDayValueTV = FindViewById<TextView>(Resource.Id.copyDayValueTV);
            copyDayOptionsTV = FindViewById<TextView>(Resource.Id.copyDayOptionsTV);

            copyWeekTV = FindViewById<TextView>(Resource.Id.copyWeekTV);
            copyWeekValueTV = FindViewById<TextView>(Resource.Id.copyWeekValueTV);
            copyWeekOptionsTV = FindViewById<TextView>(Resource.Id.copyWeekOptionsTV);

            copyMonthTV = FindViewById<TextView>(Resource.Id.copyMonthTV);
            copyMonthValueTV = FindViewById<TextView>(Resource.Id.copyMonthValueTV);
            copyMonthOptionsTV = FindViewById<TextView>(Resource.Id.copyMonthOptionsTV);

            toScheduleTV = FindViewById<TextView>(Resource.Id.toScheduleTV);

            dayCopyRL = FindViewById<RelativeLayout>(Resource.Id.dayCopyRL);
            weekCopyRL = FindViewById<RelativeLayout>(Resource.Id.weekCopyRL);
            monthCopyRL = FindViewById<RelativeLayout>(Resource.Id.monthCopyRL);

            weekCellLL = FindViewById<LinearLayout>(Resource.Id.weekCellLL);

            var weekAdapterSelected = Convert.ToDateTime(weekAdapterSelectedDate);
            CultureInfo ci = CultureInfo.CurrentCulture;
            // Same week rule as the week cells: first-four-day weeks starting Monday.
            int myWeek = ci.Calendar.GetWeekOfYear(weekAdapterSelected,
                                                       CalendarWeekRule.FirstFourDayWeek,
                                                       DayOfWeek.Monday);
            // Example: 7 March gives " - Mar. 07".
            copyDayValueTV.Text = " - " + weekAdapterSelected.ToString("MMM. dd");
            copyWeekValueTV.Text = " - Week " + myWeek.ToString();

            var metrics = this.Resources.DisplayMetrics;
            var dpWidth = Helper.ConvertPixelsToDp(this, metrics.WidthPixels);
            string monthToDisplay;
           
            // A month name longer than four letters is shortened to "MMM." on screens 360 dp wide
            // or less; "September" then shows as "Sep.", while "June" stays whole.
            if (weekAdapterSelected.ToString("MMMM").Length > 4)
            {
                monthToDisplay = dpWidth > 360 ? weekAdapterSelected.ToString("MMMM") : weekAdapterSelected.ToString("MMM.");
            } else
            {
                monthToDisplay = weekAdapterSelected.ToString("MMMM");
            }
            copyMonthValueTV.Text = " - " + monthToDisplay;
            // Puts the calendar in month view, which CreateWeekCells depends on for its row
            // heights.
            calendar.ChangeDisplayMode(CalendarDisplayMode.Month);
        }

        /// <summary>
        /// Steps back zero to six days until it reaches a Sunday and returns that date with the
        /// time of day unchanged. Example: Wednesday the 10th stops at i = 3 and returns Sunday the
        /// 7th, and a Sunday returns itself.
        /// </summary>
        public static DateTime StartingWeekDay(DateTime date)
        {      
            int currentDayOfWeek = 0;
            date = Convert.ToDateTime(date);
            for (int i = 0; i < 7; i++)
            {
                var dayOfWeek = date.AddDays(-i).DayOfWeek;
                if (dayOfWeek == DayOfWeek.Sunday)
                {
                    currentDayOfWeek = i;
                    break;
                }
            }
            return date.AddDays(-currentDayOfWeek);     
        }
    }
}
