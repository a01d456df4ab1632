/*
 * Shows open shift requests as list rows, each filled from the schedule in the second list whose
 * TimeClockScheduleID matches the request. Inflated rows are cached by position and returned for
 * that position on later calls, in place of convertView. The quick-view icon on each row opens a
 * ScheduleRequestPopup built from that row's holder and displayed texts.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class MyOpenShiftsRequestsAdapter : BaseAdapter<TimeClockScheduleOpenShiftRequest>
    {
        Activity _context;
        List<TimeClockScheduleOpenShiftRequest> _openShiftsRequestList;
        List<TimeClockSchedule> _scheduleDetailsList;
        /// <summary>
        /// Row views by list position, filled the first time a position is drawn and reused for it
        /// afterwards, so each position keeps its own view and holder.
        /// </summary>
        Dictionary<int, View> _views;
        ScheduleRequestPopup _scheduleRequestDetailsPopup;

        public MyOpenShiftsRequestsAdapter(Activity context, List<TimeClockScheduleOpenShiftRequest> openShiftsRequestList, List<TimeClockSchedule> scheduleDetailsList) : base()
        {
            _context = context;
            _openShiftsRequestList = openShiftsRequestList;
            _scheduleDetailsList = scheduleDetailsList;
            _views = new Dictionary<int, View>();
        }
        /// <summary>
        /// The indexer returns the request object itself, unlike GetItem, which returns the
        /// position as a Java object.
        /// </summary>
        public override TimeClockScheduleOpenShiftRequest this[int position] => _openShiftsRequestList[position];
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public TimeClockScheduleOpenShiftRequest GetItemAtPosition(int position)
        {
            return _openShiftsRequestList[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            TimeClockScheduleOpenShiftRequest openShiftRequest = _openShiftsRequestList.ElementAt(position);

            // Every request needs a schedule with the same TimeClockScheduleID in the details
            // list; First throws InvalidOperationException when none matches, and only the first
            // match is used if there are several.
            TimeClockSchedule scheduleDetail = _scheduleDetailsList.Where(x => x.TimeClockScheduleID == openShiftRequest.TimeClockScheduleID).First();
            if (!_views.ContainsKey(position))
            {
                CoverTradeOpenShiftRequestsAdapterViewHolder holder = new CoverTradeOpenShiftRequestsAdapterViewHolder();

                view = _context.LayoutInflater.Inflate(ZalroTro.Mobile.Android.Resource.Layout.covertrade_my_open_shift_list_item, parent, false);
                holder.ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedView);
                holder.DateTV = view.FindViewById<TextView>(Resource.Id.dateTV);
                holder.StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTimeTV);
                holder.DashTV = view.FindViewById<TextView>(Resource.Id.dashTV);
                holder.EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTimeTV);
                holder.StatusTV = view.FindViewById<TextView>(Resource.Id.statusTV);
                holder.HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTV);
                holder.HourTV = view.FindViewById<TextView>(Resource.Id.hourTV);
                holder.QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickViewIV);
                holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                // Attached once, when the row is inflated, and reads the holder's texts only on
                // click, so the popup shows the start, end and date the row currently displays.
                holder.QuickViewIV.Click += delegate (object sender, System.EventArgs e)
                {
                    System.Action myAction = delegate ()
                    {
                        _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder, holder.StartTimeTV.Text, holder.EndTimeTV.Text, holder.DateTV.Text);
                        _scheduleRequestDetailsPopup.Show();
                    };

                    Helper.Debounce(myAction, 350); // 350ms delay
                };

                view.Tag = holder;
                _views[position] = view;
            }
            else
            {
                view = _views[position];
            }


            var holder2 = (CoverTradeOpenShiftRequestsAdapterViewHolder)view.Tag;

            // Mutate gives this view its own drawable state, so setting the colour leaves other
            // views sharing the background unchanged.
            GradientDrawable shape = (GradientDrawable)holder2.ColorSchedView.Background.Mutate();
            if (scheduleDetail.ColorCode == null)
            {
                // The default is written back onto the schedule object, so it stays set for later
                // uses of that schedule.
                scheduleDetail.ColorCode = "2CA14C"; //default green
            }
            // ColorCode holds hex digits without the leading hash, which is added here before
            // parsing.
            shape.SetColor(Color.ParseColor("#" + scheduleDetail.ColorCode));
            holder2.DateTV.Text = scheduleDetail.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            // Start and end times both use the hour-format setting read through
            // Helper.RetrieveSettings on every bind.
            holder2.StartTimeTV.Text = TimeTools.GetTimeFormat(scheduleDetail.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder2.EndTimeTV.Text = TimeTools.GetTimeFormat(scheduleDetail.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder2.Schedule = scheduleDetail;

            var start = scheduleDetail.StartTime;
            var finish = scheduleDetail.EndTime;
            var totalTime = finish.Subtract(start);
            // Hours are end minus start; #.## rounds to two decimals and drops trailing zeros, so
            // 8 hours 30 minutes prints 8.5, 7 hours 45 minutes prints 7.75, and a zero span
            // prints an empty string.
            holder2.HoursValueTV.Text = totalTime.TotalHours.ToString("#.##");


            return view;
        }
        public override int Count
        {
            get
            {
                return _openShiftsRequestList.Count;
            }
        }
    }
}
