/*
 * Shows a read-only summary row per time-off date, with the hours entered on the earlier hours
 * list. GetView builds each position's view once, keeps it in a dictionary and returns that same
 * view later. The hours text is set only on that first build, from the holder in
 * TimeOffHoursAdapter.views at the same position, so that adapter must have bound every position
 * first. A missing key throws, and GetView logs it and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class TimeOffStep5Adapter : BaseAdapter
    {
        Activity context;
        List<DateTimeOffset> timeOffDates;
        Dictionary<int, View> views;

        public TimeOffStep5Adapter(Activity context, List<DateTimeOffset> timeOffDates)
        {
            this.context = context;
            this.timeOffDates = timeOffDates;
            views = new Dictionary<int, View>();
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (Java.Lang.Object)position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                View view = convertView;

                TimeOffStep5AdapterViewHolder holder;

                DateTimeOffset value = timeOffDates.ElementAt(position);

                // An unseen position gets a new view, and convertView is replaced rather than
                // reused.
                if (!views.ContainsKey(position))
                {
                    holder = new TimeOffStep5AdapterViewHolder();

                    view = this.context.LayoutInflater.Inflate(Resource.Layout.TimeOffStep5HoursItem, parent, false);
                    holder.MonthTV = view.FindViewById<TextView>(Resource.Id.monthTV);
                    holder.DayOfWeekTV = view.FindViewById<TextView>(Resource.Id.dayOfWeekTV);
                    holder.Step5HoursValueTV = view.FindViewById<TextView>(Resource.Id.step5HoursValueTV);
                    holder.Step5HoursTV = view.FindViewById<TextView>(Resource.Id.step5HoursTV);

                    // Hours are copied once, so later edits in the hours list do not reach a row
                    // already built.
                    SetHours(position, holder.Step5HoursValueTV);

                    view.Tag = holder;
                    views[position] = view;

                    SetupFonts(holder);

                }
                else
                {
                    view = views[position];
                }

                // Both paths read the holder back from the view's tag.
                holder = (TimeOffStep5AdapterViewHolder)view.Tag;

                string month;
                DisplayMetrics metrics = context.Resources.DisplayMetrics;
                int dps = Helper.ConvertPixelsToDp(context, metrics.WidthPixels);

                // Month names of four letters or fewer, such as "June" or "May", are always
                // written in full. Longer names are abbreviated with a period on screens 360 dp
                // wide or less.
                if (value.Date.ToString("MMMM").Length > 4)
                {
                    month = dps > 360 ? value.Date.ToString("MMMM") : value.Date.ToString("MMM."); ;
                }
                else
                {
                    month = value.Date.ToString("MMMM");
                }

                holder.MonthTV.Text = month + " " + value.Day.ToString(); //"August 6"
                holder.DayOfWeekTV.Text = value.Date.ToString("ddd"); //Sat

                return view;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(TimeOffStep5Adapter) + ".GetView", ex);
                return null;
            }
        }

        public override int Count
        {
            // One row per date.
            get { return timeOffDates.Count; }
        }

        /// <summary>
        /// Formats one row's hours from the matching hours-list holder, following that holder's
        /// switch state.
        /// </summary>
        private void SetHours(int pos, TextView step5HoursValueTV)
        {
            var holder = TimeOffHoursAdapter.views[pos];
            var hoursSwitch = holder.HoursSwitch;
            var startTimeTextView = holder.StartTimeValueTV;
            var endTimeTextView=holder.EndTimeValueTV;
            var hoursTimeTextView = holder.HoursValueTV;

            if (hoursSwitch.Checked)
            {
                if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
                {
                    // Text without a colon is read as whole hours with empty minutes.
                    string[] split = hoursTimeTextView.Text.Split(":");
                    if (split.Length < 2)
                    {
                        split = new[] { split[0], "" };
                    }
                    if (split[1].Length == 0)
                    {
                        split[1] = "00";
                    }
                    else if (split[1].Length < 2)
                    {
                        split[1] = "0" + split[1];
                    }
                    // For example, "08:5" becomes "8:05" and "8" becomes "8:00".
                    step5HoursValueTV.Text = split[0].TrimStart('0') + ":" + split[1];
                }
                else
                {
                    // Decimal text is copied unchanged.
                    step5HoursValueTV.Text = hoursTimeTextView.Text;
                }
            }
            else
            {
                var endDate = Convert.ToDateTime(endTimeTextView.Text);
                var starDate = Convert.ToDateTime(startTimeTextView.Text);
                // An end before the start shows zero.
                if (endDate < starDate)
                {
                    int differenceInMin = 0;
                    step5HoursValueTV.Text = TimeTools.GetHoursFromMinutes(differenceInMin);                    
                }
                else
                {
                    // For example, 9:00 to 17:30 is 510 minutes, which is passed to
                    // GetHoursFromMinutes.
                    var difference = Convert.ToDateTime(endTimeTextView.Text).Subtract(Convert.ToDateTime(startTimeTextView.Text));
                    int differenceInMin = (int)(difference.TotalMinutes);
                    step5HoursValueTV.Text = TimeTools.GetHoursFromMinutes(differenceInMin);
                }
            }
        }

        private void SetupFonts(TimeOffStep5AdapterViewHolder holder)
        {
            holder.MonthTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DayOfWeekTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.Step5HoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.Step5HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Stored in each row view's Tag, so it derives from Java.Lang.Object.
        /// </summary>
        private class TimeOffStep5AdapterViewHolder : Java.Lang.Object
        {
            public TextView MonthTV { get; set; }
            public TextView DayOfWeekTV { get; set; }
            public TextView Step5HoursTV { get; set; }
            public TextView Step5HoursValueTV { get; set; }
        }
    }
}
