/*
 * Drives a Gallery of week rows, each with seven day views running Sunday to Saturday, where
 * position n shows the week containing originalWeek plus 7n days. GetView inflates a fresh row and
 * passes it to SetWeekDays, which awaits the shared SupervisorScheduleEdit.scheduleFull task on a
 * pool thread. On the UI thread it then labels each day, seeds tempScheduleDayItem with a normal
 * 9:00 to 18:00 entry, swaps in any loaded detail for that date and colours the day by schedule
 * type. A press on a day runs SeletedDayClick, which recolours that week, records the tapped day's
 * type in SelectedDateSchedule and then sets SelectedDate. The setter updates the label,
 * highlights the day in the gallery's current row using the recorded type and resets it to -1.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.custom.schedule;
using ZalroTro.Presentation.Mobile;
using System;
using Android.App;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Android.Views.View;
using static ZalroTro.Mobile.Android.Helper;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class GalleryWeekEditAdapter : BaseAdapter
    {
        /// <summary>
        /// The gallery offers 156 positions, one per week. GetView maps each position to a date
        /// counted forward from originalWeek.
        /// </summary>
        public override int Count => 156;
        /// <summary>
        /// Used to inflate rows, read colour resources and run work on the UI thread.
        /// </summary>
        private Activity activity;
        private TextView tvSelectedDay;
        private ViewHolder holder;
        readonly Gallery weekGallery;
        /// <summary>
        /// Invoked after every accepted day tap, once SelectedDate already holds the tapped date.
        /// </summary>
        private System.Action SearchSchedule;
        private System.Action UpdateTempSchedule;
        /// <summary>
        /// Date shown at position 0 and the base of all position-to-date arithmetic. It is fixed in
        /// the constructor.
        /// </summary>
        public readonly DateTime originalWeek;
        /// <summary>
        /// Public backing field; writing it directly skips the label update and the day highlight
        /// done by the setter.
        /// </summary>
        public DateTime m_selectedDate;
        public DateTime SelectedDate
        {
            get => m_selectedDate;
            set
            {
                m_selectedDate = value;
                if (tvSelectedDay != null)
                {
                    // The label change goes through RunOnUiThread, so the setter can be reached
                    // from code not on the UI thread.
                    activity.RunOnUiThread(() => {
                        tvSelectedDay.Text = m_selectedDate.ToString("dddd, MMMM d, yyyy");
                    });
                }
                // daysItem is still empty when the constructor sets the date, so that first call
                // only sets the field and the label.
                if (daysItem.Count != 0)
                {
                    for (int i = 0; i < daysItem.Keys.Count; ++i)
                    {
                        var keys = daysItem.Keys;
                        var key = keys.ElementAt(i);
                        var item = daysItem[key];
                        if (item != null)
                        {
                            var weekLayout = item.FindViewById<LinearLayout>(Resource.Id.weekLayout);
                            // The offset is measured from the Sunday starting the shown week, so
                            // only dates 0 to 6 days after it fall inside the shown week. For
                            // example, that Sunday plus 3 days gives index 3. Anything else leaves
                            // the highlight untouched.
                            TimeSpan date = (m_selectedDate.Date - WeekStartForPosition(GetCurrentPosition()).Date);
                            var difInDays = date.Days;
                            if (difInDays >= 0 && difInDays < 7)
                            {
                                // Of all inflated rows, only the one at the gallery's current
                                // position gets the highlight.
                                if (key == GetCurrentPosition())
                                {
                                    var currentPosition = GetCurrentPosition();
                                    var currentItem = daysItem[GetCurrentPosition()];
                                    var currentWeekLayout = currentItem.FindViewById<LinearLayout>(Resource.Id.weekLayout);
                                    var currentSchedules = ScheduleDayItem.GetValueOrDefault(currentPosition);
                                    var currentschedule = currentSchedules.ElementAt(difInDays);
                                    currentschedule = (ScheduleDayItemView)weekLayout.GetChildAt(difInDays);
                                    currentschedule.IsSelected = true;
                                    // SelectedDateSchedule holds the tapped day's type when a tap
                                    // preceded this call, otherwise -1, which takes the default
                                    // branch.
                                    ItemScheduleSelectedTypeColor(currentschedule, item, SelectedDateSchedule);
                                    // Reset so a later date change without a tap falls back to the
                                    // default selected look.
                                    SelectedDateSchedule = -1;
                                }
                            }
                        }
                    }
                }
            }
        }
        public DateTime ShowTime;
        public DateTime OriginalDate;
        /// <summary>
        /// Gallery position to that row's day views. The list is stored at once but filled later on
        /// the UI thread, so it can be empty for a while.
        /// </summary>
        private Dictionary<int, List<ScheduleDayItemView>> ScheduleDayItem = new Dictionary<int, List<ScheduleDayItemView>>();

        /// <summary>
        /// SystemClock.ElapsedRealtime value, in milliseconds, of the last accepted tap.
        /// </summary>
        long mLastClickTime = 0;
        /// <summary>
        /// 0, 1 or 2 taken from the tapped day's ScheudleType, or -1 when no tap has set it. It is
        /// consumed and reset by the SelectedDate setter.
        /// </summary>
        int SelectedDateSchedule = -1;

        /// <summary>
        /// Overwritten by every SetWeekDays call, so it holds the Sunday of the most recently built
        /// row, not necessarily the shown one.
        /// </summary>
        public DateTime StartingWeekDay;

        /// <summary>
        /// Gallery position to its inflated row. The setter and SeletedDayClick find rows here, and
        /// each GetView call replaces the entry.
        /// </summary>
        public Dictionary<int, View> daysItem = new Dictionary<int, View>();
        /// <summary>
        /// Keyed by day of month, not by full date. Reads look entries up by the day of month of
        /// the wanted date.
        /// </summary>
        public Dictionary<int, ScheduleDetail> tempScheduleDayItem = new Dictionary<int, ScheduleDetail>();
        /// <summary>
        /// One false is appended for every day built, so the list grows each time a row is built.
        /// </summary>
        public List<bool> tempScheduleDayItemChanges = new List<bool>();

        public Func<bool> IsScheduleChanged;
        public GalleryWeekEditAdapter(Activity activity, TextView tvSelectedDay, DateTime datePicker, Gallery weekGallery, System.Action SearchSchedule, Func<bool> IsScheduleChanged, System.Action UpdateTempSchedule)
        {
            this.activity = activity;
            this.tvSelectedDay = tvSelectedDay;
            this.weekGallery = weekGallery;
            this.SearchSchedule = SearchSchedule;
            this.IsScheduleChanged = IsScheduleChanged;
            this.UpdateTempSchedule = UpdateTempSchedule;
            // The setter runs here, before originalWeek is assigned, and daysItem is still empty,
            // so only the label changes.
            SelectedDate = ShowTime = datePicker;
            OriginalDate = DateTime.Now;
            // 364 days is exactly 52 weeks, so position 52 shows the week holding datePicker. That
            // leaves 52 weeks before it and 103 after it within the 156 positions.
            originalWeek = SelectedDate.AddDays(-364);
        }


        public int GetCurrentPosition()
        {
            // The Gallery's SelectedItemPosition. The setter uses it to choose the row to
            // highlight.
            return weekGallery.SelectedItemPosition;
        }

        /// <summary>
        /// Same date arithmetic as GetView, then moved back to Sunday. For example, a Wednesday has
        /// DayOfWeek 3 and moves back 3 days.
        /// </summary>
        private DateTime WeekStartForPosition(int position)
        {
            var shownDate = originalWeek.AddDays(position * 7);
            return shownDate.AddDays(-(int)shownDate.DayOfWeek);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The position itself serves as both item and id; rows carry no other data.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is not reused; every call inflates a new row.
            View view = null;
            activity.ActionWrapper(() =>
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.item_schedule_schema_week, parent, false);
                LinearLayout weekLayout = view.FindViewById<LinearLayout>(Resource.Id.weekLayout);
                // Each position is one week after the previous one. For example, position 2 gives
                // originalWeek plus 14 days.
                var date = originalWeek.AddDays(position * 7);
                SetWeekDays(date, view, holder, position);
                // Recorded so SeletedDayClick can map a tapped row back to its position and the
                // setter can find the current row.
                daysItem[position] = view;
            });
            return view; ;
        }
        class ViewHolder : Java.Lang.Object
        {
            public LinearLayout WeekLayout { get; set; }
            public ScheduleDayItemView DayView { get; set; }
        }


        /// <summary>
        /// Sets the highlighted look of the selected day. Value 1 uses item_extended; 0 and every
        /// other value use item_flexitime, with the same text colour in all branches.
        /// </summary>
        void ItemScheduleSelectedTypeColor(ScheduleDayItemView selectedItemView, View selectedWeekPosition, int selectedDateSchedule)
        {
            if (selectedDateSchedule == 0)
            {
                selectedItemView.SetBackgroundResource(Resource.Drawable.item_flexitime);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
            }
            else if (selectedDateSchedule == 1)
            {
                selectedItemView.SetBackgroundResource(Resource.Drawable.item_extended);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
            }
            else {
                selectedItemView.SetBackgroundResource(Resource.Drawable.item_flexitime);
                selectedItemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                selectedItemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
            }
                
        }

        private void SetWeekDays(DateTime date, View mView, ViewHolder holder, int positionGetView)
        {
            // Counts the days back to the preceding Sunday, or 0 if date is a Sunday. For example,
            // a Wednesday stops at i = 3.
            int passedDays = 0;
            for (int i = 0; i < 7; i++)
            {
                var dayOfWeek = date.AddDays(-i).DayOfWeek;
                if (dayOfWeek == DayOfWeek.Sunday)
                {
                    passedDays = i;
                    break;
                }
            }

            StartingWeekDay = date.AddDays(-passedDays);
            var WeekLayout = mView.FindViewById<LinearLayout>(Resource.Id.weekLayout);
            List<ScheduleDayItemView> day = new List<ScheduleDayItemView>();
            // Queued work returns before the day views are filled, so the list stored below is
            // empty until the UI-thread callback adds the seven views.
            ThreadPool.QueueUserWorkItem(async (_) =>
            {
                ScheduleFull sf = null;
                Exception ex = null;
                try
                {
                    // ConfigureAwait(false) leaves the continuation off the UI thread, which is
                    // why the view work below is routed through ActionWrapper and RunOnUiThread.
                    sf = await SupervisorScheduleEdit.scheduleFull.ConfigureAwait(false);
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                }
                activity.ActionWrapper(() =>
                {
                    if (ex != null)
                    {
                        // A failure from awaiting the shared task is rethrown inside the
                        // ActionWrapper action instead of escaping from the pool-thread callback.
                        throw ex;
                    }
                    SetWeekdaysForScheduleEdit(date, passedDays, WeekLayout, day, sf);
                });
            });
            ScheduleDayItem[positionGetView] = day;
        }

        void SeletedDayClick(LinearLayout WeekLayout, ScheduleDayItemView DayView, ScheduleFull sf)
        {
            Debounce(() =>
            {
                // Within the debounced action, a second tap less than 300 ms after the last
                // accepted one is dropped.
                if (SystemClock.ElapsedRealtime() - mLastClickTime < 300)
                    return;
                mLastClickTime = SystemClock.ElapsedRealtime();
                // The child index is the day offset from the Sunday starting the tapped week.
                int indexView = WeekLayout.IndexOfChild(DayView);
                // Finds the tapped row's gallery position by matching its weekLayout.
                // FirstOrDefault yields key 0 if no row matches.
                var weekPosition = daysItem.FirstOrDefault(kv => kv.Value.FindViewById<LinearLayout>(Resource.Id.weekLayout) == WeekLayout).Key;
                var weekStart = WeekStartForPosition(weekPosition);
                var tappedDate = weekStart.AddDays(indexView);
                if (tempScheduleDayItem.Any())
                {
                    var selectedGivenSchedule = tempScheduleDayItem.GetValueOrDefault(tappedDate.Day);
                    if (selectedGivenSchedule != null)
                    {
                        // Restores the unselected colours for all seven days of the tapped week
                        // before the setter highlights the tapped one.
                        for (int i = 0; i < 7; ++i)
                        {
                            // Uses the indexer, so each day of the week needs an entry.
                            // SetWeekdaysForScheduleEdit seeds one for every day it builds.
                            var sfDetail = tempScheduleDayItem[weekStart.AddDays(i).Day];
                            var itemView = (ScheduleDayItemView)WeekLayout.GetChildAt(i);
                            ItemScheduleTypeColor(itemView, sfDetail);

                            // Full dates are compared because the day-of-month key may hold an
                            // entry written by a row from another month. Only a matching date
                            // records its type.
                            if (tappedDate == selectedGivenSchedule.Date)
                            {
                                if (selectedGivenSchedule.ScheudleType == 0)
                                {
                                    SelectedDateSchedule = 0;
                                }
                                else if (selectedGivenSchedule.ScheudleType == 1)
                                {
                                    SelectedDateSchedule = 1;
                                }
                                else if (selectedGivenSchedule.ScheudleType == 2)
                                {
                                    SelectedDateSchedule = 2;
                                }
                            }
                        }
                    }
                }
                // Must follow the SelectedDateSchedule assignments, because the setter reads that
                // value to pick the highlight and then resets it.
                SelectedDate = tappedDate;
                SearchSchedule();
            }, 350);
        }

        void SetWeekdaysForScheduleEdit(DateTime date, int passedDays, LinearLayout WeekLayout, List<ScheduleDayItemView> day, ScheduleFull sf)
        {
            activity.ActionWrapper(() =>
            {
                activity.RunOnUiThread(new System.Action(() =>
                {
                    for (int i = 0; i < 7; i++)
                    {
                        // date minus passedDays is the row's Sunday, so i runs from Sunday (0) to
                        // Saturday (6), matching the child order in WeekLayout.
                        var currentDate = date.AddDays(-passedDays + i);
                        var DayView = (ScheduleDayItemView)WeekLayout.GetChildAt(i);
                        DayView.WeekDay = currentDate.ToString("ddd");
                        DayView.DayNumber = currentDate.Day;
                        // Only the date parts are compared here, ignoring the time of day.
                        DayView.IsSelected = currentDate.Date == SelectedDate.Date;

                        // Default entry used when no loaded detail matches this date: normal type,
                        // 9:00 to 18:00.
                        tempScheduleDayItem[currentDate.Day] = new ScheduleDetail();
                        tempScheduleDayItem[currentDate.Day].Date = currentDate;
                        tempScheduleDayItem[currentDate.Day].ScheudleType = (int)ScheduleType.Normal;
                        tempScheduleDayItem[currentDate.Day].TimeIn = currentDate.Date + new TimeSpan(9, 00, 00);
                        tempScheduleDayItem[currentDate.Day].TimeOut = currentDate.Date + new TimeSpan(18, 00, 00);
                        tempScheduleDayItemChanges.Add(false);

                        for (int j = 0; j < sf.ScheduleDetials.Count; ++j)
                        {
                            // DateTime equality compares full values, time of day included. When
                            // several details match, the last one wins.
                            if (sf.ScheduleDetials[j].Date == currentDate)
                            {
                                tempScheduleDayItem[currentDate.Day] = sf.ScheduleDetials[j];
                                if (sf.ScheduleDetials[j].ScheudleType == (int)ScheduleType.Flexitime)
                                {
                                    DayView.SetBackgroundResource(2131231450);
                                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099749));
                                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099749));
                                    // Unlike the IsSelected check, this needs currentDate to equal
                                    // SelectedDate exactly, time included, before the selected
                                    // look replaces the type colours.
                                    if (currentDate == SelectedDate)
                                    {
                                        DayView.SetBackgroundResource(Resource.Drawable.item_flexitime);
                                        DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                                        DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
                                    }
                                }
                                else if (sf.ScheduleDetials[j].ScheudleType == (int)ScheduleType.Extended)
                                {
                                    DayView.SetBackgroundResource(2131230817);
                                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099752));
                                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099752));
                                    if (currentDate == SelectedDate)
                                    {
                                        DayView.SetBackgroundResource(Resource.Drawable.item_extended);
                                        DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                                        DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
                                    }
                                }
                                else if (sf.ScheduleDetials[j].ScheudleType == (int)ScheduleType.Normal)
                                {
                                    DayView.SetBackgroundResource(Resource.Drawable.item_default);
                                    DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099712));
                                    DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099748));
                                    if (currentDate == SelectedDate)
                                    {
                                        DayView.SetBackgroundResource(Resource.Drawable.item_flexitime);
                                        DayView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099853));
                                        DayView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099853));
                                    }
                                }
                            }
                        }

                        // Each GetView call inflates fresh views, so each day view gets this
                        // handler once per build.
                        DayView.Touch += (object s, View.TouchEventArgs ea) =>
                        {
                            var eventAction = ea.Event.Action;
                            // Leaving the event unhandled lets the gallery still receive the touch
                            // and scroll. Only the press selects the day; the moves and release
                            // of the same touch do not select it again.
                            ea.Handled = false;
                            if (eventAction == MotionEventActions.Down)
                                SeletedDayClick(WeekLayout, DayView, sf);
                        };
                        // Views are added in child order, so index i is weekday i. The setter's
                        // ElementAt(difInDays) relies on this.
                        if (!day.Contains(DayView))
                        {
                            day.Add(DayView);
                        }
                        else
                        {
                            day[day.FindIndex(index => index == DayView)] = DayView;
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// Applies the unselected colours for a day's schedule type, matching the non-selected
        /// branches in SetWeekdaysForScheduleEdit. Types other than the three listed leave the view
        /// unchanged.
        /// </summary>
        void ItemScheduleTypeColor(ScheduleDayItemView itemView, ScheduleDetail sfDetail)
        {
            if (sfDetail.ScheudleType == (int)ScheduleType.Flexitime)
            {
                itemView.SetBackgroundResource(2131231450);
                itemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099749));
                itemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099749));
            }
            else if (sfDetail.ScheudleType == (int)ScheduleType.Extended)
            {
                itemView.SetBackgroundResource(2131230817);
                itemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099752));
                itemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099752));
            }
            else if (sfDetail.ScheudleType == (int)ScheduleType.Normal)
            {
                itemView.SetBackgroundResource(Resource.Drawable.item_default);
                itemView.mDayButton.SetTextColor(activity.Resources.GetColor(2131099712));
                itemView.mWeekdayTextView.SetTextColor(activity.Resources.GetColor(2131099748));
            }
        }
    }
}
