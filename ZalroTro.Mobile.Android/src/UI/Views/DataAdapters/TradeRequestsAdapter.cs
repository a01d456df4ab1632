/*
 * Lists shift-cover requests, one row per scheduled shift. Each row shows the shift's color, date,
 * start and end times, length in hours, and a status line that sums up the trade requests made for
 * it. The row position indexes the schedule list, and the trade request list is filtered by the
 * row's schedule id to count requests and to detect any waiting for approval. Inflated rows are
 * cached per position in a dictionary instead of being recycled through convertView. Each row's
 * quick-view icon opens a ScheduleRequestPopup built from the texts currently shown in that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class TradeRequestsAdapter : BaseAdapter<TimeClockSchedule>
    {
        Activity _context;
        List<TimeClockScheduleTradeRequest> _tradeRequestList;
        List<TimeClockSchedule> _scheduleDetailsList;
        /// <summary>
        /// Row cache keyed by position: each position gets its own view, which is created once and
        /// returned on every later call for that position.
        /// </summary>
        Dictionary<int, View> _views;
        /// <summary>
        /// Holds the most recently opened details popup.
        /// </summary>
        ScheduleRequestPopup _scheduleRequestDetailsPopup;

        public TradeRequestsAdapter(Activity context, List<TimeClockScheduleTradeRequest> tradeRequestList, List<TimeClockSchedule> scheduleDetailsList)
        {
            _context = context;
            _tradeRequestList = tradeRequestList;
            _scheduleDetailsList = scheduleDetailsList;
            _views = new Dictionary<int, View>();
        }

        /// <summary>
        /// Returns the schedule at the position; Count also comes from this list.
        /// </summary>
        public override TimeClockSchedule this[int position]
        {
            get { return _scheduleDetailsList[position]; }
        }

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
            return _scheduleDetailsList.ElementAt(position);
        }

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent)
        {
            CoverTradeOpenShiftRequestsAdapterViewHolder holder;
            View view = convertView;

            // Both lists are read at the same position, so the trade request list must be at least
            // as long as the schedule list, or ElementAt throws.
            var tradeRequest = _tradeRequestList.ElementAt(position);
            var item = _scheduleDetailsList.ElementAt(position);

            // All trade requests for this row's shift; for example, three requests sharing its
            // TimeClockScheduleID make the status text read "from 3 people".
            var _tradeRequestList1 = _tradeRequestList.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();

            // One flag per matching request, true where Status is 2; any true flag switches the
            // status text to the manager-approval message.
            var _requestListIndicator = _tradeRequestList1.Select(x => x.Status == 2).ToList();

            // The cache, not convertView, decides whether a row is inflated.
            if (!_views.ContainsKey(position))
            {
                holder = new CoverTradeOpenShiftRequestsAdapterViewHolder();
                // Inflated against the parent with attachToRoot false, so layout parameters come
                // from the list without the row being added to it here.
                view = _context.LayoutInflater.Inflate(Resource.Layout.cover_trade_open_request_child, parent, false);
                holder.ColorSchedView = view.FindViewById<View>(Resource.Id.color_view_sched);
                holder.DateTV = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.date_time_textview);
                holder.StartTimeTV = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.start_time_textview);
                holder.DashTV = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.dash_textview);
                holder.EndTimeTV = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.end_time_textview);
                holder.StatusTV = view.FindViewById<TextView>(Resource.Id.status_textview);
                holder.HoursValueTV = view.FindViewById<TextView>(Resource.Id.hours_value_data_textview);
                holder.HourTV = view.FindViewById<TextView>(Resource.Id.hours_textview);
                holder.QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickview_imageview);

                holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                // The handler is attached once per cached view. Because the lambda reads the date
                // and time texts only when it runs, the popup shows the values last bound to this
                // row.
                holder.QuickViewIV.Click += delegate
                {
                    Helper.Debounce(() =>
                    {
                    _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder, holder.StartTimeTV.Text, holder.EndTimeTV.Text, holder.DateTV.Text);
                    _scheduleRequestDetailsPopup.Show();
                    }, 350);
                };
                view.Tag = holder;
                _views[position] = view;
            }
            else
            {
                view = _views[position];
            }

            holder = (CoverTradeOpenShiftRequestsAdapterViewHolder)view.Tag;
            // Mutate gives this row its own drawable state, so recoloring it does not change other
            // views that share the same background.
            var sched_color = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
            // Stored color codes lack the leading '#': "FF5722" becomes "#FF5722", and a null or
            // empty code falls back to "#0288D2".
            string value = (string.IsNullOrEmpty(item.ColorCode)) ? "#0288D2" : "#" + item.ColorCode;
            sched_color.SetColor(global::Android.Graphics.Color.ParseColor(value));

            // Abbreviated weekday, full month name, two-digit day and four-digit year.
            holder.DateTV.Text = item.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            // The hour format follows the user's stored setting; the result is uppercased.
            holder.StartTimeTV.Text = TimeTools.GetTimeFormat(item.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.EndTimeTV.Text = TimeTools.GetTimeFormat(item.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();

            holder.StatusTV = view.FindViewById<TextView>(Resource.Id.status_textview);

            // Stored on the holder, which is the object handed to the popup.
            holder.Schedule = item;
            holder.StatusTV.Text = (_requestListIndicator.Contains(true)) ? "Waiting for manager approval" : $"Requested cover from {_tradeRequestList1.Count().ToString()} people";

            DateTime scheduleOut = item.StartTime;
            DateTime scheduleIn = item.EndTime;

            // End minus start; for example, 09:00 to 17:30 gives 8.5 hours.
            TimeSpan span = scheduleIn.Subtract(scheduleOut);

            // "#.##" rounds to two decimals and drops trailing zeros: 8.5 prints as "8.5", 7.333
            // as "7.33", 8 as "8", and a zero-length span as an empty string.
            holder.HoursValueTV.Text = span.TotalHours.ToString("#.##");

            return view;
        }

        public override int Count
        {
            get { return _scheduleDetailsList.Count; }
        }
    }
}
