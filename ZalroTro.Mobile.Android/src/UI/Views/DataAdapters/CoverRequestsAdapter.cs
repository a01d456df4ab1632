/*
 * Lists schedules that have cover requests, one row per schedule, with date, start and end time,
 * length in hours, a color strip and a status line. The cover-request list and the schedule list
 * are read by the same position, and the status line is derived from every cover request whose
 * TimeClockScheduleID matches the row's schedule. Row views are inflated once per position,
 * cached, and rebound on each GetView call. The quick-view icon opens a ScheduleRequestPopup built
 * from the row's holder and its current texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// The typed indexer and GetItemAtPosition return the same schedule, while GetItem returns only
    /// the position.
    /// </summary>
    public class CoverRequestsAdapter : global::Android.Widget.BaseAdapter<TimeClockSchedule>
    {
        private readonly global::Android.App.Activity _context;
        private readonly List<TimeClockScheduleCoverRequest> _coverRequestList;
        private readonly List<TimeClockSchedule> _scheduleDetailsList;
        /// <summary>
        /// Row views cached by position; the recycled convertView is never returned.
        /// </summary>
        private readonly Dictionary<int, View> _views;
        private ScheduleRequestPopup _scheduleRequestDetailsPopup;

        public CoverRequestsAdapter(global::Android.App.Activity context, List<TimeClockScheduleCoverRequest> coverRequestList,
            List<TimeClockSchedule> scheduleDetailsList)
        {
            _context = context;
            _coverRequestList = coverRequestList;
            _scheduleDetailsList = scheduleDetailsList;
            _views = new Dictionary<int, View>();
        }

        public override TimeClockSchedule this[int position] => _scheduleDetailsList[position];

        #region Overrides of BaseAdapter

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public TimeClockSchedule GetItemAtPosition(int position)
        {
            return _scheduleDetailsList[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // Requires _coverRequestList to have at least Count entries, because ElementAt throws
            // ArgumentOutOfRangeException past its end.
            var scheduleRequest = _coverRequestList.ElementAt(position);
            var schedule = _scheduleDetailsList.ElementAt(position);
            // All requests for this row's schedule. Three matching requests with no status 2 yield
            // 'Requested cover from 3 people'; any status 2 among them yields the approval-wait
            // text.
            var scheduleRequests = _coverRequestList.Where(x => x.TimeClockScheduleID == schedule.TimeClockScheduleID).ToList();
            var isOpenShift = scheduleRequests.Select(x => x.Status == 2).ToList();

            CoverTradeOpenShiftRequestsAdapterViewHolder holder;

            if (!_views.ContainsKey(position))
            {
                holder = new CoverTradeOpenShiftRequestsAdapterViewHolder();
                view = _context.LayoutInflater.Inflate(Resource.Layout.list_cover_and_open_shift_requests, parent, false);
                holder.ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedView);
                holder.DateTV = view.FindViewById<TextView>(Resource.Id.dateTextView);
                holder.StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTimeTextView);
                holder.DashTV = view.FindViewById<TextView>(Resource.Id.dashTextView);
                holder.EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTimeTextView);
                holder.StatusTV = view.FindViewById<TextView>(Resource.Id.statusTextView);
                holder.HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTextView);
                holder.HourTV = view.FindViewById<TextView>(Resource.Id.hourTextView);
                holder.QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickViewImageView);

                holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                // Added once when the row view is created; the holder's fields are refreshed on
                // every bind.
                holder.QuickViewIV.Click += delegate
                {
                    Helper.Debounce(() =>
                    {
                        // The holder's texts are read at tap time, so the popup shows whatever the
                        // latest bind wrote.
                        _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder, holder.StartTimeTV.Text,
                            holder.EndTimeTV.Text, holder.DateTV.Text);
                        _scheduleRequestDetailsPopup.Show();
                    });
                };

                view.Tag = holder;
                _views[position] = view;
            }
            else
            {
                view = _views[position];
            }

            // Read from the tag in both branches, so the cached path gets the same holder the
            // click closure captured.
            holder = (CoverTradeOpenShiftRequestsAdapterViewHolder)view.Tag;

            // Mutate confines the color change to this row's drawable.
            var sd = (GradientDrawable)holder.ColorSchedView.Background.Mutate();

            // A null or empty ColorCode uses the default color; otherwise '#' is prefixed to the
            // stored hex digits.
            var hexColor = string.IsNullOrEmpty(schedule.ColorCode) ? "#0288D2" : "#" + schedule.ColorCode;
            sd.SetColor(Color.ParseColor(hexColor));

            // Abbreviated weekday, full month name, two-digit day and four-digit year, in the
            // current culture.
            holder.DateTV.Text = $"{schedule.StartTime.Date:ddd, MMMM dd, yyyy}";
            holder.StartTimeTV.Text = TimeTools.GetTimeFormat(schedule.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.EndTimeTV.Text = TimeTools.GetTimeFormat(schedule.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.StatusTV = view.FindViewById<TextView>(Resource.Id.statusTextView);
            holder.Schedule = schedule;
            holder.StatusTV.Text = isOpenShift.Contains(true) ? $"Waiting for manager approval" : $"Requested cover from {scheduleRequests.Count()} people";
            var startDate = schedule.StartTime;
            var endDate = schedule.EndTime;
            var hoursValue = endDate.Subtract(startDate);
            // '#.##' drops trailing zeros: 7.5 hours shows '7.5', 8 hours shows '8', and a
            // zero-length shift shows an empty string.
            holder.HoursValueTV.Text = hoursValue.TotalHours.ToString(format: "#.##");

            return view;
        }

        #endregion

        #region Overrides of Adapter

        /// <summary>
        /// Row count follows the schedule list, not the cover-request list.
        /// </summary>
        public override int Count => _scheduleDetailsList.Count;

        #endregion
    }
}
