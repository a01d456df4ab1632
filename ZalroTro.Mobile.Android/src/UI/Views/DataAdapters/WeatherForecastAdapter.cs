/*
 * Shows a multi-day weather forecast with one row per day. Each row has a date heading, a weekday,
 * daytime and nighttime temperatures, a short forecast text and an icon. The forecast arrives as a
 * dictionary keyed by row position, and each value holds that day's periods. The first period
 * supplies the heading, weekday, description and icon, while the first daytime and first nighttime
 * periods supply the two temperatures. A greeting string given at construction decides whether
 * every row uses day or night icons, and rows reuse a holder stored in the view's Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared.Models;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    class WeatherForecastAdapter : BaseAdapter
    {
        Activity context;
        /// <summary>
        /// Looked up by row position, so keys must run from 0 to Count - 1; a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, List<WeatherForecastModel.PeriodProperties>> weekForecast;
        /// <summary>
        /// Greeting text; only whether it contains the morning or afternoon phrase matters.
        /// </summary>
        private string dayPeriod;

        public WeatherForecastAdapter(Activity context, Dictionary<int, List<WeatherForecastModel.PeriodProperties>> weekForecast, string dayPeriod) : base()
        {
            this.context = context;
            this.weekForecast = weekForecast;
            this.dayPeriod = dayPeriod;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            var forecastRecords = weekForecast[position];
            WeatherForecastAdapterViewHolder holder = null;

            if (view != null)
                holder = view.Tag as WeatherForecastAdapterViewHolder;

            // A new holder and view are made when there is no recycled view, or when its Tag is
            // not this holder type.
            if (holder == null)
            {
                holder = new WeatherForecastAdapterViewHolder();
                view = context.LayoutInflater.Inflate(Resource.Layout.fragment_row_weather_forecast, null);

                holder.DayMessageTV = view.FindViewById<TextView>(Resource.Id.dayMessageTV);
                holder.DayOfWeekTV = view.FindViewById<TextView>(Resource.Id.dayOfWeekTV);
                holder.TopTempTV = view.FindViewById<TextView>(Resource.Id.topTempTV);
                holder.BottomTempTV = view.FindViewById<TextView>(Resource.Id.bottomTempTV);
                holder.ForecastIconIV = view.FindViewById<ImageView>(Resource.Id.forecastIconIV);
                holder.ForecastIconStatusTV = view.FindViewById<TextView>(Resource.Id.forecastIconStatusTV);

                view.Tag = holder;
            }

            // Row 0 takes its heading from the first period's name and hides the weekday line.
            // Other rows show the start date as abbreviated month and two-digit day, plus the
            // weekday. Each day's list must be non-empty, or ElementAt(0) throws.
            if (position == 0)
            {
                // This is for today
                holder.DayMessageTV.Text = forecastRecords.ElementAt(0).name;
                holder.DayOfWeekTV.Visibility = ViewStates.Gone;
            }
            else
            {
                // This is for apart from today
                holder.DayMessageTV.Text = forecastRecords.ElementAt(0).startTime.ToString("MMM dd");
                holder.DayOfWeekTV.Visibility = ViewStates.Visible;
            }

            // This local shadows the field of the same name; the field is read further down
            // through this.
            var dayPeriod = forecastRecords.Where(x => x.isDaytime == true).FirstOrDefault();
            var nightPeriod = forecastRecords.Where(x => x.isDaytime == false).FirstOrDefault();

            holder.DayOfWeekTV.Text = forecastRecords.ElementAt(0).startTime.ToString("dddd");
            // When a day has no period of that kind, the null-conditional yields null and the
            // label shows only the degree sign.
            holder.TopTempTV.Text = $"{dayPeriod?.temperature.ToString() + "°"}"; // For additional ° symbol
            holder.BottomTempTV.Text = $"{nightPeriod?.temperature.ToString() + "°"}";
            holder.ForecastIconStatusTV.Text = forecastRecords.ElementAt(0).shortForecast;

            // A morning or afternoon greeting selects daytime icons for all rows, and anything
            // else selects night icons; the icon is matched from the first period's short
            // forecast.
            if (this.dayPeriod.Contains("Good Morning") || this.dayPeriod.Contains("Good Afternoon"))
                holder.ForecastIconIV.SetImageResource(WeatherIconHelper.DayColorIcon(forecastRecords.ElementAt(0).shortForecast));
            else
                holder.ForecastIconIV.SetImageResource(WeatherIconHelper.NightColorIcon(forecastRecords.ElementAt(0).shortForecast));

            holder.DayMessageTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DayOfWeekTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.TopTempTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.BottomTempTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.ForecastIconStatusTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            
            return view;
        }

        public override int Count
        {
            get
            {
                // Number of days, which is the number of dictionary entries.
                return weekForecast.Count();
            }
        }
    }

    class WeatherForecastAdapterViewHolder : Java.Lang.Object
    {
        public TextView DayMessageTV { get; set; } 
        public TextView DayOfWeekTV { get; set; }
        public TextView TopTempTV { get; set; }
        public TextView BottomTempTV { get; set; }
        public ImageView ForecastIconIV { get; set; }
        public TextView ForecastIconStatusTV { get; set; }
    }
}
