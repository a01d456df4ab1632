/*
 * Builds one cell in a row of day cells by inflating the day-cell layout into this vertical
 * LinearLayout, then keeping its day number button and weekday label in step with four properties.
 * Initialize must run before any property setter is used, because each setter writes straight to
 * those child views. Both ScheduleType and IsSelected set the background and text colours, so
 * whichever is set last decides how the cell looks. Initialize applies DayNumber, then
 * ScheduleType, then IsSelected from XML attributes, so the selection state always wins at
 * start-up.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android.Tools;
using Android.Graphics.Drawables;
using Resource = ZalroTro.Mobile.Android.Resource;

namespace com.custom.schedule
{
    /// <summary>
    /// Single item in the horizontally scrollable days. Presents a number, a day of the week, and a selection state.
    /// </summary>
    public class ScheduleDayItemView : LinearLayout
    {
        private int _dayNumber;
        private bool _isSelected;
        /// <summary>
        /// Holds the last value given to ScheduleType; only 0, 1 and 2 have their own branches, and
        /// any other value looks the same as 2.
        /// </summary>
        private int _scheduleType;
        private string _weekDay;
        private Context context;

        /// <summary>
        /// Both are assigned from the inflated layout's first two children, not found by id.
        /// </summary>
        public Button mDayButton;
        public TextView mWeekdayTextView;

        private GestureDetector mGestureDetector;

        /// <summary>
        /// Sets up the view with default attribute values. The property setters need mDayButton and
        /// mWeekdayTextView, which Initialize assigns.
        /// </summary>
        public ScheduleDayItemView(Context context) : base(context) {
            this.context = context;
            Initialize(context, null);
        }
        public ScheduleDayItemView(Context context, IAttributeSet attrs) : base(context, attrs) {
            this.context = context;
            Initialize(context, attrs);
        }
        public ScheduleDayItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            this.context = context;
            Initialize(context, attrs);
        }

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        public int DayNumber {
            get { return _dayNumber; }
            set {
                _dayNumber = value;
                mDayButton.Text = _dayNumber.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="com.custom.schedule.ScheduleDayItemView"/> is selected.
        /// </summary>
        public bool IsSelected {
            get { return _isSelected; }
            set {
                _isSelected = value;
                // Selection enlarges the number from 15 to 18 dip and replaces any background that
                // ScheduleType set earlier.
                if (_isSelected) {
                    mDayButton.SetTextSize(ComplexUnitType.Dip, 18f);
                    mWeekdayTextView.SetTextColor(Color.White);
                    mDayButton.SetTextColor(Color.White);
                    SetBackgroundResource(Resource.Drawable.schedule_selected);
                }
                else {
                    mDayButton.SetTextSize(ComplexUnitType.Dip, 15f);
                    // Colours here are parsed from hex strings, unlike ScheduleType, which reads
                    // colour resources.
                    mWeekdayTextView.SetTextColor(Color.ParseColor("#979797"));
                    mDayButton.SetTextColor(Color.ParseColor("#373737"));
                    SetBackgroundResource(Resource.Drawable.day_off);
                }
            }
        }

        public int ScheduleType {
            get {
                return _scheduleType;
            }
            set {
                _scheduleType = value;
                // Every branch sets the same text colour resource on both views, so only the
                // background drawable differs by type.
                if(_scheduleType == 0) {
                    SetBackgroundResource(Resource.Drawable.schedule_selected);
                    mDayButton.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                    mWeekdayTextView.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                }
                else if(_scheduleType == 1) {
                    SetBackgroundResource(Resource.Drawable.day_working);
                    mDayButton.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                    mWeekdayTextView.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                }
                else if(_scheduleType == 2) {
                    SetBackgroundResource(Resource.Drawable.day_ptoused);
                    mDayButton.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                    mWeekdayTextView.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                }
                else {
                    SetBackgroundResource(Resource.Drawable.day_ptoused);
                    mDayButton.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                    mWeekdayTextView.SetTextColor(Resources.GetColor(Resource.Color.consentWhite));
                }
                
            }
        }

        /// <summary>
        /// Gets or sets the week day.
        /// </summary>
        public string WeekDay {
            get { return _weekDay; }
            set {
                _weekDay = value;
                mWeekdayTextView.Text = _weekDay;
            }
        }

        private void Initialize(Context context, IAttributeSet attrs) {
            Orientation = Orientation.Vertical;
            SetGravity(GravityFlags.CenterVertical);

            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Passing true attaches the inflated children directly to this view, which is why
            // GetChildAt can reach them next.
            inflater.Inflate(Resource.Layout.MonthDayCell, this, true);

            // The MonthDayCell layout must put a Button at index 0 and a TextView at index 1, or
            // these casts throw.
            mDayButton = (Button)GetChildAt(0);
            mWeekdayTextView = (TextView)GetChildAt(1);

            mDayButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            mWeekdayTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            
            TypedArray attributeValues = context.ObtainStyledAttributes(attrs, Resource.Styleable.ScheduleDayItemView, 0, 0);

            try {
                // When an attribute is absent, the default is used: day 1 shows as "1", and a
                // schedule type of -1 picks the else branch.
                DayNumber = attributeValues.GetInt(Resource.Styleable.ScheduleDayItemView_day, 1);
                ScheduleType = attributeValues.GetInt(Resource.Styleable.ScheduleDayItemView_scheduleType, -1);

                // Setting this last overwrites the ScheduleType styling, so with the default false
                // the cell ends on the unselected background and colours.
                IsSelected = attributeValues.GetBoolean(Resource.Styleable.ScheduleDayItemView_isSelected, false);
            }
            finally {
                // The TypedArray is recycled in finally so it is released even if a property
                // setter throws.
                attributeValues.Recycle();
            }
        }
    }
}
