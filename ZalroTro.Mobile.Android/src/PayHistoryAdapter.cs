/*
 * Shows pay checks, one row per Check, in a cell that displays the check date, net pay, gross pay
 * and, when present, the total hours. GetView reuses a recycled view when it is given one and
 * rebinds every field, so no row keeps another check's values. Hours are formatted by
 * GetCellDisplay according to the hour format returned by TimeTools.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared;
using Android.Graphics;

namespace ZalroTro.Mobile.Android
{
    public class PayHistoryAdapter : BaseAdapter<Check>
    {
        Activity context;
        List<Check> items;

        public PayHistoryAdapter(Activity context, List<Check> items) : base()
        {

            this.context = context;
            this.items = new List<Check>();
            // Copies the caller's list, so later adds or removes on that list do not change this
            // adapter.
            this.items.AddRange(items);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Check this[int position]
        {
            get { return items[position]; }
        }

        string GetCellDisplay(decimal hours)
        {
            string val = "";
            // With the minutes setting the text comes from TimeTools; otherwise hours are rounded
            // to two decimals, so 7.456 becomes "7.46 Hrs".
            if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
            {
                val = TimeTools.GetHoursAndMinutesFromDecimalHours(hours);
            }
            else
            {
                val = Math.Round(hours, 2).ToString();
            }
            return val + " Hrs";
        }

        public Check GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;

            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.cell_checkinhistory, null);
            InitilizeView(view, item);
            return view;
        }

        void InitilizeView(View view, Check check)
        {
            Typeface facewscript = Typeface.CreateFromAsset(context.Assets, "fonts/Cera.otf");
            TextView cellCheckindate = view.FindViewById<TextView>(Resource.Id.cellCheckindate);

            TextView cellCheckoutamount = view.FindViewById<TextView>(Resource.Id.cellCheckoutamount);
            TextView cellGross = view.FindViewById<TextView>(Resource.Id.cellGross);
            TextView cellHours = view.FindViewById<TextView>(Resource.Id.cellHours);

            //Display Data

            cellCheckoutamount.SetTypeface(facewscript, TypefaceStyle.Bold);
            cellCheckindate.SetTypeface(facewscript, TypefaceStyle.Normal);
            cellHours.SetTypeface(facewscript, TypefaceStyle.Normal);
            cellGross.SetTypeface(facewscript, TypefaceStyle.Normal);
            


            // Full month name, two-digit day and four-digit year; the month name follows the
            // current culture.
            cellCheckindate.Text = check.CheckDate.ToString("MMMM dd, yyyy");
            // "C" formats the amount as currency in the current culture.
            cellCheckoutamount.Text = check.NetPay.ToString("C");
            cellGross.Text = check.GrossPay.ToString("C") + " Gross";

            // Both branches set Visibility because a recycled view may still carry the hours state
            // of an earlier check; Gone also frees the row's space when there are no hours.
            if (check.TotalHours > 0)
            {
                cellHours.Visibility = ViewStates.Visible;
                cellHours.Text = GetCellDisplay(check.TotalHours );
            }
            else
            {
                cellHours.Visibility = ViewStates.Gone;
            }


        }


    }
}
