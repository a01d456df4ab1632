/*
 * Supplies an Android list with one row per trade request, each row showing two schedules side by
 * side along with one employee. GetView binds the schedule matching the request's
 * TimeClockScheduleID from the first schedule list to the Theirs views. It binds the schedule
 * matching TradeWithTimeClockScheduleID from the second list to the Yours views. The employee
 * shown owns the Theirs schedule and is found by its EmployeeID. Rows are inflated once per
 * position and cached in a dictionary. Each call rebinds them through a holder kept in Tag, and
 * two quick-view icons open popups from the values the holder last received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Helper = ZalroTro.Mobile.Android.Helper;


namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class TeamRequestTradesAdapter : BaseAdapter<TimeClockScheduleTradeRequest>
    {
        private readonly Activity _context;
        private readonly List<TimeClockScheduleTradeRequest> _tradeRequestList;
        /// <summary>
        /// Searched by the request's TimeClockScheduleID; the match fills the Theirs half and
        /// decides which employee is shown.
        /// </summary>
        private readonly List<TimeClockSchedule> _scheduleDetailsList;
        /// <summary>
        /// Searched by the request's TradeWithTimeClockScheduleID; the match fills the Yours half
        /// of the row.
        /// </summary>
        private readonly List<TimeClockSchedule> _theirSchedule;
        /// <summary>
        /// Row views by position, kept for the adapter's lifetime; convertView is not reused.
        /// </summary>
        private readonly Dictionary<int, View> _views;
        /// <summary>
        /// Searched by the Theirs schedule's EmployeeID, not by any ID from the trade request.
        /// </summary>
        private readonly List<EmployeeAvatar> _employees;
        /// <summary>
        /// Holds only the most recent popup; a tap on either quick-view icon replaces it.
        /// </summary>
        private ScheduleRequestPopup _scheduleRequestDetailsPopup;


        /// <summary>
        /// The caller's lists are stored as given, not copied, so later changes to them show up on
        /// the next GetView.
        /// </summary>
        public TeamRequestTradesAdapter(Activity context, List<TimeClockScheduleTradeRequest> tradeRequestList, List<TimeClockSchedule> scheduleDetailsList, List<TimeClockSchedule> theirSchedule, List<EmployeeAvatar> employees)
        {
            _context = context;
            _tradeRequestList = tradeRequestList;
            _scheduleDetailsList = scheduleDetailsList;
            _theirSchedule = theirSchedule;
            _views = new Dictionary<int, View>();
            _employees = employees;
        }

        public override TimeClockScheduleTradeRequest this[int position] => _tradeRequestList[position];


        /// <summary>
        /// Returns the position as a Java object rather than the trade request; the indexer or
        /// GetItemAtPosition return the request.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            // The row ID is just the position.
            return position;
        }

        public TimeClockScheduleTradeRequest GetItemAtPosition(int position)
        {
            return _tradeRequestList[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TeamRequestsTradeAdapterViewHolder holder;
            var view = convertView;
            var tradeRequest = _tradeRequestList.ElementAt(position);
            // Both schedule lookups use First and run on every call, so if either ID has no match
            // in its list, InvalidOperationException is thrown even for a cached row.
            var selectedTheirSchedule = _scheduleDetailsList.Where(x => x.TimeClockScheduleID == tradeRequest.TimeClockScheduleID).First();
            var requestedSchedule = _theirSchedule.Where(x => x.TimeClockScheduleID == tradeRequest.TradeWithTimeClockScheduleID).First();

            // Inflation, child-view lookup, typeface setup and click wiring happen only on a
            // position's first call. The holder is then stored in Tag and the row in _views.
            if (!_views.ContainsKey(position))
            {
                holder = new TeamRequestsTradeAdapterViewHolder();
                view = _context.LayoutInflater.Inflate(Resource.Layout.team_request_trade_list_item_row, parent, false);
                holder.RequestedByTV = view.FindViewById<TextView>(Resource.Id.tv_RequestedBy);
                holder.TheirsTV = view.FindViewById<TextView>(Resource.Id.tv_theirs);
                holder.TheirsColorSchedView = view.FindViewById<View>(Resource.Id.v_theirs_color_sched);
                holder.TheirsDateTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_date);
                holder.TheirsStartTimeTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_start_time);
                holder.TheirsDashTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_dash);
                holder.TheirsEndTimeTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_end_time);
                holder.TheirsHoursValueTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_value);
                holder.TheirsHourTV = view.FindViewById<TextView>(Resource.Id.tv_theirs_hour);
                holder.TheirsQuickViewIV = view.FindViewById<ImageView>(Resource.Id.iv_theirs_quickView);
                holder.EmployeeNameTV = view.FindViewById<TextView>(Resource.Id.tv_Employee_Name);
                holder.EmployeeProfileIV = view.FindViewById<ImageView>(Resource.Id.iv_Employee_Profile);
                holder.YoursTV = view.FindViewById<TextView>(Resource.Id.tv_yours);
                holder.YoursColorSchedView = view.FindViewById<View>(Resource.Id.v_yours_color_sched);
                holder.YoursDateTV = view.FindViewById<TextView>(Resource.Id.tv_yours_date);
                holder.YoursStartTimeTV = view.FindViewById<TextView>(Resource.Id.tv_yours_start_time);
                holder.YoursDashTV = view.FindViewById<TextView>(Resource.Id.tv_yours_dash);
                holder.YoursEndTimeTV = view.FindViewById<TextView>(Resource.Id.tv_yours_end_time);
                holder.YoursHoursValueTV = view.FindViewById<TextView>(Resource.Id.tv_yours_value);
                holder.YoursHourTV = view.FindViewById<TextView>(Resource.Id.tv_yours_hour);
                holder.YoursQuickViewIV = view.FindViewById<ImageView>(Resource.Id.iv_yours_quickView);
                holder.TheirsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsStartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsDashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsHoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TheirsHourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.RequestedByTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EmployeeNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursStartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursDashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursHoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.YoursHourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                // Each icon gets one handler, attached at inflation. The handler reads hours,
                // times, date and schedule from the holder at tap time, so it reflects this
                // position's latest bind. Popup creation is passed to Helper.Debounce with 350.
                holder.YoursQuickViewIV.Click += (sender, args) => {
                    Helper.Debounce(() => {
                        _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder.YoursHoursValueTV.Text, holder.YoursStartTimeTV.Text, holder.YoursEndTimeTV.Text, holder.YoursDateTV.Text, holder.YoursSchedule);
                        _scheduleRequestDetailsPopup.Show();
                    }, 350);
                };
                // Same as the Yours handler but passes the Theirs texts and TheirsSchedule.
                holder.TheirsQuickViewIV.Click += (sender, args) => {
                    Helper.Debounce(() => {
                        _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder.TheirsHoursValueTV.Text, holder.TheirsStartTimeTV.Text, holder.TheirsEndTimeTV.Text, holder.TheirsDateTV.Text, holder.TheirsSchedule);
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

            // Read from Tag on both paths so the binding below is shared by new and cached rows.
            holder = (TeamRequestsTradeAdapterViewHolder)view.Tag;


            // Yours
            //Your schedule color
            var yourSchedColor = (GradientDrawable)holder.YoursColorSchedView.Background.Mutate();
            // The background was mutated first so the color change affects only this row. A null
            // or empty ColorCode falls back to #0288D2 for display only, and the schedule object
            // is left unchanged.
            var yourColor = !string.IsNullOrEmpty(requestedSchedule.ColorCode) ? "#" + requestedSchedule.ColorCode : "#0288D2";
            yourSchedColor.SetColor(Color.ParseColor(yourColor));
            // The Yours date, times, hours and schedule all come from requestedSchedule, the match
            // taken from the second schedule list.
            holder.YoursDateTV.Text = requestedSchedule.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            // The hour-format setting is read on each call and passed to TimeTools.GetTimeFormat;
            // the output is upper-cased.
            holder.YoursStartTimeTV.Text = TimeTools.GetTimeFormat(requestedSchedule.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.YoursEndTimeTV.Text = TimeTools.GetTimeFormat(requestedSchedule.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            // Set here so the Yours popup receives the schedule from the latest bind.
            holder.YoursSchedule = requestedSchedule;

            // First throws when the employee list lacks the Theirs schedule's EmployeeID.
            var employeeName = _employees.Where(x => x.EmployeeID == selectedTheirSchedule.EmployeeID).First();

            // Requester's Data
            holder.EmployeeNameTV.Text = employeeName.FirstName + " " + employeeName.LastName;

            // Without avatar bytes, the bundled BlurrSampleProfile mipmap is decoded instead, so
            // both cases go through the same circular drawable stretched with FitXy.
            var avatarBmp2 = employeeName.Avatar == null
                ? BitmapFactory.DecodeResource(_context.Resources, Resource.Mipmap.BlurrSampleProfile)
                : BitmapFactory.DecodeByteArray(employeeName.Avatar, 0, employeeName.Avatar.Length);

            
            var avatarDrawable2 = RoundedBitmapDrawableFactory.Create(_context.Resources, avatarBmp2);
            avatarDrawable2.Circular = true;
            holder.EmployeeProfileIV.SetImageDrawable(avatarDrawable2);
            holder.EmployeeProfileIV.SetScaleType(ImageView.ScaleType.FitXy);


            // start and end time duration
            var yoursStartTime = requestedSchedule.StartTime;
            var yoursEndTime = requestedSchedule.EndTime;
            var yoursDifference = yoursEndTime.Subtract(yoursStartTime);
            // Yours hours are TotalHours with up to two decimals: a 6 h 45 min shift gives 6.75,
            // and a zero-length shift prints an empty string under #.##.
            holder.YoursHoursValueTV.Text = yoursDifference.TotalHours.ToString("#.##");

            //Theirs
            // theirs color
            var theirsSchedColor = (GradientDrawable)holder.TheirsColorSchedView.Background.Mutate();
            // Same color rule as Yours, applied to the Theirs schedule.
            var theirsColor = !string.IsNullOrEmpty(selectedTheirSchedule.ColorCode) ? "#" + selectedTheirSchedule.ColorCode : "#0288D2";
            theirsSchedColor.SetColor(Color.ParseColor(theirsColor));
            holder.TheirsDateTV.Text = selectedTheirSchedule.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            holder.TheirsStartTimeTV.Text = TimeTools.GetTimeFormat(selectedTheirSchedule.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.TheirsEndTimeTV.Text = TimeTools.GetTimeFormat(selectedTheirSchedule.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            // Set here so the Theirs popup receives this row's current Theirs schedule.
            holder.TheirsSchedule = selectedTheirSchedule;

            // start and end time duration
            var startTime = selectedTheirSchedule.StartTime;
            var endTime = selectedTheirSchedule.EndTime;
            var difference = endTime.Subtract(startTime);
            // Same duration format as Yours: 9 h 10 min gives 9.1666… shown as 9.17.
            holder.TheirsHoursValueTV.Text = difference.TotalHours.ToString("#.##");

            return view;
        }

        /// <summary>
        /// The row count follows the trade request list, one row per request.
        /// </summary>
        public override int Count => _tradeRequestList.Count;
    }

    /// <summary>
    /// Holds both halves of a trade row plus the two bound schedules that the quick-view handlers
    /// pass to their popups. It derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class TeamRequestsTradeAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView RequestedByTV { get; set; }
        public TextView EmployeeNameTV { get; set; }
        public View TheirsColorSchedView { get; set; }
        public TextView TheirsDateTV { get; set; }
        public TextView TheirsTV { get; set; }
        public TextView TheirsStartTimeTV { get; set; }
        public TextView TheirsEndTimeTV { get; set; }
        public TextView TheirsDashTV { get; set; }
        public TextView TheirsHoursValueTV { get; set; }
        public TextView TheirsHourTV { get; set; }
        public ImageView TheirsQuickViewIV { get; set; }
        public TimeClockSchedule TheirsSchedule { get; set; }
        public View YoursColorSchedView { get; set; }
        public TextView YoursDateTV { get; set; }
        public TextView YoursStartTimeTV { get; set; }
        public TextView YoursEndTimeTV { get; set; }
        public TextView YoursDashTV { get; set; }
        public TextView YoursHoursValueTV { get; set; }
        public TextView YoursHourTV { get; set; }
        public TextView YoursTV { get; set; }
        public ImageView YoursQuickViewIV { get; set; }
        public TimeClockSchedule YoursSchedule { get; set; }
        public ImageView EmployeeProfileIV { get; set; }

    }
}
