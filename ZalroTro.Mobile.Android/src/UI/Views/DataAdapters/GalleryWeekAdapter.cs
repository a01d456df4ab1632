/*
 * Backs a horizontal Gallery of 156 week cells, each a layout of seven ScheduleDayItemView
 * children running Sunday to Saturday, reaching from 52 weeks before the given date to 103 weeks
 * after it. GetView inflates a fresh row and records it in daysItem. SetWeekDays and
 * SetWeekdaysSchedule then fill in day labels, selection state, schedule colours and touch
 * handlers, and keep the row's day views in ScheduleDayItem. A tap goes through SeletedDayClick,
 * which turns the child's index into ShowTime plus that many days, writes it to
 * EmScheduleFragment.SelectedDate and SelectedDate, and calls the SearchSchedule callback. The
 * SelectedDate setter rewrites the header text and moves the highlight within the rows held in
 * daysItem.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using com.custom.schedule;
    using ZalroTro.Presentation.Mobile;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZalroTro.Mobile.Shared;
    using global::Android.Text.Format;
    using global::Android.App;

    using global::Android.Widget;
    using global::Android.Views;
    using global::Android.OS;
    using global::Android.Content;
    using Helper = ZalroTro.Mobile.Android.Helper;

    public class GalleryWeekAdapter : global::Android.Widget.BaseAdapter
    {
        /// <summary>
        /// Per gallery position, the seven day views of that row in display order; filled by
        /// SetWeekDays and read by the SelectedDate setter.
        /// </summary>
        private Dictionary<int, List<com.custom.schedule.ScheduleDayItemView>> ScheduleDayItem = new Dictionary<int, List<com.custom.schedule.ScheduleDayItemView>>();
        /// <summary>
        /// SystemClock.ElapsedRealtime value, in milliseconds, of the last tap that was acted on;
        /// it starts at 0.
        /// </summary>
        long mLastClickTime = 0;
        public static bool newWeek = true;
        class ViewHolder : Java.Lang.Object
        {
            public LinearLayout WeekLayout { get; set; }
            public ScheduleDayItemView DayView { get; set; }
        }
        int SelectedDateSchedule = -1;
        private global::Android.App.Activity activity;
        private TextView tvSelectedDay;
        private DateTime weekStartDate;
        private ViewHolder holder;
        public readonly DateTime originalWeek;
        private readonly global::Android.Widget.Gallery weekGallery;
        /// <summary>
        /// Last inflated row per gallery position, set in GetView before SetWeekDays runs, because
        /// SetWeekDays finds the week layout through this dictionary.
        /// </summary>
        private Dictionary<int, global::Android.Views.View> daysItem = new Dictionary<int, global::Android.Views.View>();
        public DateTime m_selectedDate;
        public DateTime SelectedDate
        {
            get { return m_selectedDate; }
            set
            {
                m_selectedDate = value;
                if (tvSelectedDay != null)
                {
                    // Header format gives, for example, "Wednesday, March 6, 2024".
                    tvSelectedDay.Text = m_selectedDate.ToString("dddd, MMMM d, yyyy");
                }

                //the selectedDate is updated every time the cell item is clicked and also when the user selects the date from the day picker.
                if (daysItem.Count > 0)
                {
                    for (int i = 0; i < daysItem.Keys.Count; i++)
                    {
                        var positionKeys = daysItem.Keys;
                        var gform_position = positionKeys.ElementAt(i);
                        var view = daysItem[gform_position];
                        if (view != null)
                        {
                            var WeekLayout = view.FindViewById<LinearLayout>(Resource.Id.gf_weekLayout);
                            // Offset of the selected day from ShowTime. For example, with ShowTime
                            // on a Sunday and the selected date the following Tuesday, numDays is
                            // 2; a date outside the seven days starting at ShowTime leaves every
                            // row as it is.
                            var numDays = (m_selectedDate - ShowTime).Days;
                            if (numDays >= 0 && numDays < 7)
                            {
                                // Clears the selection on every child of this row before one child
                                // is selected again below.
                                for (int j = 0; j < WeekLayout.ChildCount; j++)
                                {
                                    var child = ScheduleDayItem.GetValueOrDefault(gform_position).ElementAt(j);
                                    child = (com.custom.schedule.ScheduleDayItemView)WeekLayout.GetChildAt(j);
                                    child.IsSelected = false;
                                }

                                // Only the row at the gallery's current position gets a highlight,
                                // on the child whose index equals numDays.
                                if (gform_position == GetCurrentPosition())
                                {
                                    var currentPosition = GetCurrentPosition();
                                    var PreviousWeekLayout = daysItem[GetCurrentPosition()].FindViewById<LinearLayout>(Resource.Id.gf_weekLayout);
                                    var selectedChild = ScheduleDayItem.GetValueOrDefault(currentPosition).ElementAt(numDays);
                                    selectedChild = (com.custom.schedule.ScheduleDayItemView)WeekLayout.GetChildAt(numDays);
                                    selectedChild.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        private  System.Action SearchSchedule;
        /// <summary>
        /// Base date for tap offsets and for the selection check in the SelectedDate setter; the
        /// constructors set it to the given date.
        /// </summary>
        public DateTime ShowTime;
        public Dictionary<int, ScheduleDetail> tempScheduleDayItem = new Dictionary<int, ScheduleDetail>();
        public DateTime OriginalDate;
        public DateTime StartingWeekDay;

        ScheduleFull schedule;
        /// <summary>
        /// tvSelectedDay is assigned before SelectedDate so the setter writes the header text.
        /// daysItem is still empty at that point, so the setter's selection loop is skipped, which
        /// is why ShowTime can be set after it.
        /// </summary>
        public GalleryWeekAdapter(global::Android.App.Activity activity, TextView tvSelectedDay, DateTime datePicker, global::Android.Widget.Gallery weekGallery, Action SearchSchedule)

        {
            this.activity = activity;
            this.tvSelectedDay = tvSelectedDay;
            this.weekGallery = weekGallery;
            this.SearchSchedule = SearchSchedule;
            SelectedDate = datePicker;
            ShowTime = SelectedDate;
            OriginalDate = DateTime.Now;
            originalWeek = this.SelectedDate.AddDays(-364);

        }

        /// <summary>
        /// Same setup as the other constructor, but also keeps schedule, which SetWeekdaysSchedule
        /// reads for each day when GlobalContext.IsSupervisor is false.
        /// </summary>
        public GalleryWeekAdapter(global::Android.App.Activity activity, TextView tvSelectedDay, DateTime datePicker, global::Android.Widget.Gallery weekGallery, Action SearchSchedule, ScheduleFull schedule)

        {
            this.schedule = schedule;
            this.activity = activity;
            this.tvSelectedDay = tvSelectedDay;
            this.weekGallery = weekGallery;
            this.SearchSchedule = SearchSchedule;
            SelectedDate = datePicker;
            ShowTime = SelectedDate;
            OriginalDate = DateTime.Now;
            originalWeek = this.SelectedDate.AddDays(-364);

        }

        public override int Count
        {
            get
            {
                // 156 weeks is three years. originalWeek is 52 weeks before the given date, so
                // position 52 is the week starting at that date.
                return 156;
            }
        }
        /// <summary>
        /// Returns the gallery's selected position, which the SelectedDate setter compares against
        /// each row's key.
        /// </summary>
        private int GetCurrentPosition()
        {
            return weekGallery.SelectedItemPosition;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent)
        {
            global::Android.Views.View view = null;

            activity.ActionWrapper(() =>
            {
                holder = new ViewHolder();
                var mView = activity.LayoutInflater.Inflate(Resource.Layout.item_day_gallery, null, false);

                holder.WeekLayout = mView.FindViewById<LinearLayout>(Resource.Id.gf_weekLayout);
                // Position p starts 7 × p days after originalWeek: position 0 is originalWeek and
                // position 52 is originalWeek plus 364 days, the given date.
                weekStartDate = originalWeek.AddDays(7 * position);
                daysItem[position] = mView;
                SetWeekDays(weekStartDate, mView, holder, position);
                view = mView;
            });

            return view;
        }

        /// <summary>
        /// Maps a schedule type to a selected-day look: type 1 uses shape_selected_day5, while type
        /// 0 and every other value use shape_selected_day. Both text views turn white in every
        /// case.
        /// </summary>
        private void ItemScheduleSelectedTypeColor(ScheduleDayItemView selectedItemView, View selectedWeekPosition, int SelectedDateSchedule)
        {
            if (SelectedDateSchedule == 0)
            {
                selectedItemView.SetBackgroundResource(Resource.Drawable.shape_selected_day);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
            }
            else if (SelectedDateSchedule == 1)
            {
                selectedItemView.SetBackgroundResource(Resource.Drawable.shape_selected_day5);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
            }
            else
            {
                selectedItemView.SetBackgroundResource(Resource.Drawable.shape_selected_day);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
            }
        }

        private void SetWeekDays(DateTime date, global::Android.Views.View mView, ViewHolder holder, int positionGetView)
        {

            // Walks back from date to the nearest Sunday, counting the date itself. A Wednesday
            // stops at i = 3, so passedDays is 3, and a Sunday stops at i = 0. Any seven
            // consecutive days contain a Sunday, so the loop always breaks.
            var passedDays = 0;
            for (int i = 0; i < 7; i++)
            {
                var day = date.AddDays(-i).DayOfWeek;
                if (day == DayOfWeek.Sunday)
                {
                    passedDays = i;
                    break;
                }
            }

            // originalWeek plus whole weeks always lands on the same weekday, so passedDays is the
            // same for every position.
            StartingWeekDay = date.AddDays(-passedDays);
            var WeekLayout = daysItem[positionGetView].FindViewById<LinearLayout>(Resource.Id.gf_weekLayout);

            var list = new List<ScheduleDayItemView>();
            SetWeekdaysSchedule(date, passedDays, WeekLayout, list);
            ScheduleDayItem[positionGetView] = list;
        }
        private void SetWeekdaysSchedule(DateTime date, int passedDays, LinearLayout WeekLayout, List<ScheduleDayItemView> day)
        {
            activity.ActionWrapper(() =>
            {
                for (int i = 0; i < 7; i++)
                {
                    // i = 0 is the Sunday found in SetWeekDays and i = 6 is the following
                    // Saturday. The layout must hold at least seven ScheduleDayItemView children
                    // for the cast to succeed.
                    var aDay = date.AddDays(-passedDays + i);
                    var DayView = (ScheduleDayItemView)WeekLayout.GetChildAt(i);
                    DayView.WeekDay = aDay.ToString("ddd");
                    DayView.DayNumber = aDay.Day;
                    // Compares calendar days only, so the time carried over from the given date
                    // does not affect selection.
                    DayView.IsSelected = aDay.Date == SelectedDate.Date;

                    if (!GlobalContext.IsSupervisor)
                    {
                        // Uses the first schedule detail on the same calendar day. Days without
                        // one keep the layout's default look.
                        var daySchedule = schedule.ScheduleDetials.Where(x => x.Date.Value.Date.Equals(aDay.Date)).FirstOrDefault();
                        if (daySchedule != null)
                        {
                            SetDaysColor(aDay, DayView, daySchedule);

                        }
                    }

                    // Adds a handler on each call. Every GetView call inflates new views, so each
                    // new day view gets it once per fill.
                    DayView.Touch += (s, ea) => SeletedDayClick(WeekLayout, ea, DayView);

                    if (!day.Contains(DayView))
                    {
                        day.Add(DayView);
                    }

                    else
                        day[day.FindIndex(index => index == DayView)] = DayView;

                }
            });
        }
        /// <summary>
        /// Colours a day by schedule type: 0 uses the full background, 1 the bluish purple one and
        /// 2 the half one, each with black day numbers and light_geek_blue weekday names. Any other
        /// type is left unchanged. When aDay equals SelectedDate, the selected drawable and white
        /// text replace those colours. That test compares full DateTime values, time of day
        /// included, unlike the date-only check in SetWeekdaysSchedule.
        /// </summary>
        private void SetDaysColor(DateTime aDay, ScheduleDayItemView DayView, ScheduleDetail daySchedule)
        {
            if (daySchedule.ScheudleType == 0)
            {
                DayView.SetBackgroundResource(Resource.Drawable.shape_buddy_punch_full_bg);
                DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.black));
                DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.light_geek_blue));
                if (aDay == SelectedDate)
                {
                    DayView.SetBackgroundResource(Resource.Drawable.shape_selected_day);
                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));

                }
            }
            else if (daySchedule.ScheudleType == 1)
            {
                DayView.SetBackgroundResource(Resource.Drawable.shape_bluish_purple_bg);
                DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.black));
                DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.light_geek_blue));
                if (aDay == SelectedDate)
                {
                    DayView.SetBackgroundResource(Resource.Drawable.shape_selected_day5);
                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                }


            }
            else if (daySchedule.ScheudleType == 2)
            {
                DayView.SetBackgroundResource(Resource.Drawable.shape_buddy_punch_half_bg);
                DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.black));
                DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.light_geek_blue));
                if (aDay == SelectedDate)
                {
                    DayView.SetBackgroundResource(Resource.Drawable.shape_selected_day);
                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(Resource.Color.white));
                }
            }
        }
        private void SeletedDayClick(LinearLayout WeekLayout, View.TouchEventArgs ea, ScheduleDayItemView DayView)
        {
            // Leaves the touch event unconsumed.
            ea.Handled = false;

            Helper.Debounce(() =>
            {
                // Ignores a tap that comes within 300 ms of the last one acted on.
                if ((SystemClock.ElapsedRealtime() - mLastClickTime) < 300)
                {
                    return;
                }
                mLastClickTime = SystemClock.ElapsedRealtime();
                // The child's index is the day offset from ShowTime: with ShowTime on a Sunday,
                // tapping the fourth child (index 3) selects Wednesday.
                var temp = WeekLayout.IndexOfChild(DayView);
                EmScheduleFragment.SelectedDate = ShowTime.AddDays(temp);
                // Assigning through the property runs the setter, which updates the header and the
                // highlight before SearchSchedule is called.
                SelectedDate = ShowTime.AddDays(temp);
                SearchSchedule();
            }, 350);
        }
    }
}
