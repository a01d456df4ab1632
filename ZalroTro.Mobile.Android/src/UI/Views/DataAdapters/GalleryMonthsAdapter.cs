/*
 * Supplies a Gallery with 36 month cells, each labelled with a full month name, starting twelve
 * months before the given date. Each GetView call inflates a new cell, ignoring convertView, and
 * stores it in monthItem under its position.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using System;
    using System.Collections.Generic;

    public class GalleryMonthsAdapter : global::Android.Widget.BaseAdapter
    {
        private global::Android.App.Activity activity;
        public readonly DateTime originalDate;
        private DateTime SelectedDate { get; set; }

        public Dictionary<int, global::Android.Views.View> monthItem = new Dictionary<int, global::Android.Views.View>();

        public GalleryMonthsAdapter(global::Android.App.Activity activity, DateTime datePicker)
        {
            this.activity = activity;
            SelectedDate = datePicker;
            // Position 0 shows this month and position p shows it plus p months, so position 12 is
            // the given month; given March, position 0 is March, 12 is March a year on, and 35 is
            // February.
            originalDate = SelectedDate.AddMonths(-12);
        }
        public override int Count
        {
            get
            {
                // Twelve months before the given month, the month itself and the 23 after it.
                return 36;
            }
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
                view = activity.LayoutInflater.Inflate(Resource.Layout.item_timesheet_month_picker, null, false);
                var tvMonthName = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.tvMonthName);
                var startDateMonth = originalDate;

                startDateMonth = startDateMonth.AddMonths(position);
                tvMonthName.Text = startDateMonth.ToString("MMMM");
                // Overwrites any earlier view for this position, so monthItem keeps only the most
                // recently inflated cell per position.
                monthItem[position] = view;
            }); 
            

            return view;
        }

    }
}
