/*
 * Draws the header row for each request section, showing the section title, an icon and the number
 * of requests in the section. Titles come from the list of keys and counts from the dictionary
 * passed in, and the item at a position is the key at that index. The keys "Approved" and
 * "Decline" get a matching icon, and "Decline" is shown as "Declined".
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
using ZalroTro.Mobile.Android.Tools;
using Android.Graphics;
using Android.Media;
using Android.Support.V7.Widget;

namespace ZalroTro.Mobile.Android
{
    public class RequestTypeSectionAdapter : BaseAdapter<string>
    {
        Dictionary<string, int> _counts = null;
        bool _isSupervisor;
        Activity context;
        List<string> items;
        public RequestTypeSectionAdapter(Activity context, List<string> items, Dictionary<string,int> counts, bool isSupervisor = false) : base()
        {
            _isSupervisor = isSupervisor;
            this.context = context;
            this.items = new List<string>();
            this.items.AddRange(items);
            // Stored by reference, not copied; every key in items must be present here or binding
            // throws KeyNotFoundException.
            _counts = counts;
        }

        public override int Count => items.Count;

        public override string this[int position] => items[position];

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;

            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.sectionwithcount, null);
            InitilizeView(view, item);
            return view;
        }

        /// <summary>
        /// Holds the icon of the most recently bound header only; it is reassigned on every bind.
        /// </summary>
        AppCompatImageView cellIcon;

        void InitilizeView(View view, string header)
        {
            //LABELS & ICON IN REQUESTSDATALIst
            TextView txtPayPeriod = view.FindViewById<TextView>(Resource.Id.section);
            txtPayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            txtPayPeriod.Text = header;
            cellIcon = view.FindViewById<AppCompatImageView>(Resource.Id.imgCategory);

            // Other keys keep the key itself as the title, and no icon is set for them here.
            if (header == "Approved")
            {
                txtPayPeriod.Text = "Approved";
                cellIcon.SetImageResource(Resource.Drawable.icon_approve);
            }

            if (header.Equals("Decline"))
            {
                txtPayPeriod.Text = "Declined";
                cellIcon.SetImageResource(Resource.Drawable.icon_decline);
            }

            TextView txtNetAmt = view.FindViewById<TextView>(Resource.Id.cellcount);
            txtNetAmt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            if (!_isSupervisor)
            {
                // A count of 3 shows "3 Requests".
                txtNetAmt.Text = _counts[header].ToString() + " Requests";
            }
            else
            {
                txtNetAmt.Text = _counts[header].ToString() + " Requests";
            }

            

        }


    }
}
