/*
 * Shows payroll pay calendars as rows with a check date, a pay period range, status text and an
 * image. Each position's row view is inflated once and kept in a position-keyed dictionary, so the
 * list's convertView is not used for reuse. The cache grows to at most one view per item. Every
 * call refills the row's texts from the PayCalendar at that position.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Android.App;

namespace ZalroTro.Mobile.Android
{
    public class PayrollListAdapter : BaseAdapter<PayCalendar>
    {
        #region ViewHolder

        /// <summary>
        /// Stored as the row's Tag so GetView can reach the child views without searching for them
        /// again.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView CheckDate { get; set; }
            public TextView PayPeriod { get; set; }
            public ImageView PayrollImage { get; set; }
            public TextView Status { get; set; }
        }

        #endregion

        Activity context;
        List<PayCalendar> items;
        
        /// <summary>
        /// Cache from position to row view. GetView fills it and nothing clears it, so a position
        /// always gets back the same view.
        /// </summary>
        Dictionary<int, View> views = null;

        public PayrollListAdapter(Activity context, List<PayCalendar> items)
            : base()
        {
            this.context = context; 
            this.items = new List<PayCalendar>();
            this.items.AddRange(items);
            views = new Dictionary<int, View>();
        }

        public override int Count
        {
            get { return items.Count;  }
        }

        public override PayCalendar this[int position]
        {
            get { return items[position];  }
        }

        public PayCalendar GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            var item = items[position];
     
            View view = convertView;
            // A position seen before returns its cached view. Only the first call for a position
            // inflates the row and sets its fonts.
            if (!views.ContainsKey(position))
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ItemPaycheckList, null);
                holder = new ViewHolder();                
                holder.CheckDate = view.FindViewById<TextView>(Resource.Id.check_date);                
                holder.PayPeriod = view.FindViewById<TextView>(Resource.Id.pay_period);
                holder.Status = view.FindViewById<TextView>(Resource.Id.status);
                holder.PayrollImage = view.FindViewById<ImageView>(Resource.Id.payroll_img);
                view.Tag = holder;
                
                views[position] = view;

                holder.CheckDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.PayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Status.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
            else
                view = views[position];
            
            
            holder = (ViewHolder)view.Tag;
            // CheckDate, PeriodBegin and PeriodEnd are read with .Value, so a null date throws
            // InvalidOperationException. The pay period shows the begin and end dates on two
            // lines.
            holder.CheckDate.Text = item.CheckDate.Value.ToShortDateString();
            holder.PayPeriod.Text = item.PeriodBegin.Value.ToShortDateString() + "\n" + item.PeriodEnd.Value.ToShortDateString();
            // The integer status is cast to PayrollStatus and shown as that member's description
            // from Helper.GetEnumDescription.
            holder.Status.Text = Helper.GetEnumDescription((PayrollStatus)item.PayrollStatus);
            if (item.PayrollStatus == (int)PayrollStatus.Active)
            {
                holder.PayrollImage.SetImageResource(Resource.Drawable.payroll);
            }
            else
            {
                holder.PayrollImage.SetImageResource(Resource.Drawable.payroll);
            }
            return view;
        }
    }
}
