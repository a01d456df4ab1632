// Stand-in for Telerik UI for Xamarin.Android calendar (Com.Telerik.Widget.Calendar): holds its settings and selected dates; the host picks dates.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Com.Telerik.Widget.Calendar
{
    public enum CalendarSelectionMode { None, Single, Multiple, Range }

    public enum CalendarDisplayMode { Month, Week, Year }

    public enum CalendarCellType { Date, DayName, WeekNumber, Title }

    public enum WeekNumbersDisplayMode { None, Inline, Block }

    public class CalendarAdapter : Java.Lang.Object
    {
        public Typeface DateTypeFace { get; set; }
        public Typeface DayNameTypeFace { get; set; }
        public Typeface TitleTypeFace { get; set; }
        public Typeface SelectedCellTypeFace { get; set; }
        public float TitleTextSize { get; set; }
        public int DayNameTextColor { get; set; }
        public int TitleTextColor { get; set; }
        public int SelectedCellBackgroundColor { get; set; }
        public int SelectedCellTextColor { get; set; }
        public int TodayCellBorderColor { get; set; }
        public int DateTextColorEnabled { get; private set; }
        public int DateTextColorDisabled { get; private set; }

        public void SetDateTextColor(int enabled, int disabled)
        {
            DateTextColorEnabled = enabled;
            DateTextColorDisabled = disabled;
        }
    }

    public class CalendarGestureManager : Java.Lang.Object
    {
        public bool DoubleTapToChangeDisplayMode { get; private set; } = true;
        public bool PinchOpenToChangeDisplayMode { get; private set; } = true;
        public bool PinchCloseToChangeDisplayMode { get; private set; } = true;

        public void SetDoubleTapToChangeDisplayMode(bool value) => DoubleTapToChangeDisplayMode = value;
        public void SetPinchOpenToChangeDisplayMode(bool value) => PinchOpenToChangeDisplayMode = value;
        public void SetPinchCloseToChangeDisplayMode(bool value) => PinchCloseToChangeDisplayMode = value;
    }

    public class CalendarDayCellFilter : Java.Lang.Object
    {
        public CalendarCellType CellType { get; set; }
    }

    public class CalendarDayCellStyle : Java.Lang.Object
    {
        public Java.Lang.Float TextSize { get; set; }
        public Java.Lang.Integer TextPosition { get; set; }
        public CalendarDayCellFilter Filter { get; set; }
    }

    /// <summary>
    /// Unlike the Telerik view, which draws the month grid and handles taps, double taps and
    /// pinches itself, this view draws nothing and reads no touches. The adapter colours, cell
    /// styles, decorator and gesture settings are only stored, and days change only through
    /// TapDate, ShowMonth and the setters.
    /// </summary>
    public class RadCalendarView : View
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        IList<Java.Lang.Long> selectedDates = new List<Java.Lang.Long>();
        long displayDate;

        public RadCalendarView(Context context) : base(context) { DisplayDate = Millis(DateTime.Today); }
        public RadCalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { DisplayDate = Millis(DateTime.Today); }

        public CalendarAdapter Adapter { get; } = new CalendarAdapter();
        public CalendarGestureManager GestureManager { get; } = new CalendarGestureManager();
        public CalendarSelectionMode SelectionMode { get; set; } = CalendarSelectionMode.Single;
        public CalendarDisplayMode DisplayMode { get; private set; } = CalendarDisplayMode.Month;
        public WeekNumbersDisplayMode WeekNumbersDisplayMode { get; set; }
        public Decorations.CalendarDecorator CellDecorator { get; set; }
        public IOnSelectedDatesChangedListener OnSelectedDatesChangedListener { get; set; }
        public readonly List<CalendarDayCellStyle> DayCellStyles = new List<CalendarDayCellStyle>();
        public int TitleHeight { get; set; }
        public int DayNamesHeight { get; set; }

        public event EventHandler<DisplayDateChangedEventArgs> DisplayDateChanged;

        /// <summary>The first day of the month shown, in milliseconds since 1970 (UTC).</summary>
        public long DisplayDate
        {
            get => displayDate;
            set
            {
                var old = displayDate;
                displayDate = value;
                if (old != 0 && old != value) DisplayDateChanged?.Invoke(this, new DisplayDateChangedEventArgs(old, value));
            }
        }

        /// <summary>The selected days in milliseconds since 1970 (UTC). Setting them tells the selection listener.</summary>
        public IList<Java.Lang.Long> SelectedDates
        {
            get => selectedDates;
            set
            {
                selectedDates = value ?? new List<Java.Lang.Long>();
                OnSelectedDatesChangedListener?.OnSelectedDatesChanged(new SelectionContext(selectedDates));
            }
        }

        /// <summary>
        /// This only records the mode, whereas the real calendar also rebuilds its layout as a
        /// month, week or year view.
        /// </summary>
        public void ChangeDisplayMode(CalendarDisplayMode mode) => DisplayMode = mode;

        public void AddDayCellStyle(CalendarDayCellStyle style) => DayCellStyles.Add(style);

        static long Millis(DateTime day) => (long)(DateTime.SpecifyKind(day.Date, DateTimeKind.Utc) - Epoch).TotalMilliseconds;

        /// <summary>For the host: a tap on a day. In multiple mode it toggles the day, otherwise it becomes the selection.</summary>
        public void TapDate(DateTime day)
        {
            if (SelectionMode == CalendarSelectionMode.None) return;
            var millis = Millis(day);
            // Range mode falls through to single selection here, so a tap replaces the selection
            // with that one day. The real calendar in Range mode selects the span between two
            // tapped days.
            var dates = SelectionMode == CalendarSelectionMode.Multiple ? selectedDates.ToList() : new List<Java.Lang.Long>();
            var existing = dates.FirstOrDefault(d => d.LongValue() == millis);
            if (existing != null) dates.Remove(existing);
            else dates.Add(new Java.Lang.Long(millis));
            SelectedDates = dates;
        }

        /// <summary>For the host: swipes to the month that holds day.</summary>
        public void ShowMonth(DateTime day) => DisplayDate = Millis(new DateTime(day.Year, day.Month, 1));

        public interface IOnSelectedDatesChangedListener : global::Android.Runtime.IJavaObject
        {
            void OnSelectedDatesChanged(SelectionContext selection);
        }

        public class SelectionContext : Java.Lang.Object
        {
            readonly IList<Java.Lang.Long> newSelection;

            public SelectionContext(IList<Java.Lang.Long> newSelection) { this.newSelection = newSelection; }

            public IList<Java.Lang.Long> NewSelection() => newSelection;
        }

        public class DisplayDateChangedEventArgs : EventArgs
        {
            public DisplayDateChangedEventArgs(long p0, long p1)
            {
                P0 = p0;
                P1 = p1;
            }

            public long P0 { get; }
            public long P1 { get; }
        }
    }
}

namespace Com.Telerik.Widget.Calendar.Decorations
{
    public abstract class CalendarDecorator : Java.Lang.Object
    {
        protected CalendarDecorator(RadCalendarView owner) { Owner = owner; }
        public RadCalendarView Owner { get; }
    }

    public class SegmentDecorator : CalendarDecorator
    {
        public SegmentDecorator(RadCalendarView owner) : base(owner) { }

        public int Color { get; set; }
        public float StrokeWidth { get; set; }
    }
}

// The app imports these namespaces of the calendar without using a type from them.
namespace Com.Telerik.Widget.Calendar.CellPresenters { public class CalendarCellPresenter : Java.Lang.Object { } }
namespace Com.Telerik.Widget.Calendar.Scales.Package.Gestures { public class ScaleGestureHelper : Java.Lang.Object { } }
