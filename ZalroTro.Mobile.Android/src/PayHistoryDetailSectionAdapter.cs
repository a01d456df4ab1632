/*
 * Shows one pay-history section per row, each with a header label and that section's summed
 * amount, taken from a list of header strings and a dictionary of sums keyed by header. GetView
 * inflates a row only when none is recycled, and InitilizeView fills it on every call.
 * InitilizeView also keeps the row's subviews and original text colours in a ViewHolder on the
 * view's Tag. Taxes and Deductions rows turn red, and the stored colours restore the other rows
 * when a recycled red row is reused.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using static ZalroTro.Presentation.Mobile.Enums;
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android
{
    public class PayHistoryDetailSectionAdapter : BaseAdapter<string>
    {
        private bool _isSupervisor;
        private Dictionary<string, decimal> _sums;
        private Activity context;
        private List<string> items;

        public PayHistoryDetailSectionAdapter(Activity context, List<string> items, Dictionary<string, decimal> sums, bool isSupervisor=false)
        {
            _isSupervisor = isSupervisor;
            this.context = context;
            // The items are copied into a new list, so later changes to the caller's list do not
            // affect the adapter. The sums dictionary is kept by reference.
            this.items = new List<string>();
            this.items.AddRange(items);
            _sums = sums;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override string this[int position]
        {
            get
            {
                return items[position];
            }
        }

        public string GetItemAtPosition(int position)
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
            View view = convertView;
            // A new view is inflated only when no convertView is supplied. Content is set on every
            // call.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.list_item_pay_history_section, null);
            }
            InitilizeView(view, item);

            return view;
        }

        private void InitilizeView(View view, string header)
        {
            // A recycled view brings its existing holder, so the colours cached below are the ones
            // from the view's first bind, before any red was applied.
            var holder = view.Tag as ViewHolder ?? new ViewHolder();

            holder.Description = view.FindViewById<TextView>(Resource.Id.sectionDescription);
            // The colours are captured once per view so that the defaults survive being
            // overwritten with red.
            if (holder.DescriptionColors == null)
                holder.DescriptionColors = holder.Description.TextColors;

            holder.Description.Text = header;

            // The DirectDeposit enum name is replaced by a display label; every other header is
            // shown as given.
            if (header == Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.DirectDeposit))
            {
                holder.Description.Text = "Direct Deposits";
               
            }
            else
            {
                holder.Description.Text = header;
            }

            holder.Amount = view.FindViewById<TextView>(Resource.Id.sectionSum);
            if (holder.AmountColors == null)
                holder.AmountColors = holder.Amount.TextColors;
            view.Tag = holder;
            // Every header must be a key in the sums dictionary, or indexing throws
            // KeyNotFoundException. "C" formats with the current culture's currency, so 1234.5
            // shows as $1,234.50 under en-US.
            holder.Amount.Text = _sums[header].ToString("C");

            LinearLayout sectionLinear = view.FindViewById<LinearLayout>(Resource.Id.sectionLinear);

            // The match is exact and case-sensitive, so only these two literal headers turn red.
            if (header.Equals("Taxes") || header.Equals("Deductions"))
            {
                holder.Description.SetTextColor(Color.ParseColor("#DE2424"));
                holder.Amount.SetTextColor(Color.ParseColor("#DE2424"));
            }
            else
            {
                holder.Description.SetTextColor(holder.DescriptionColors);
                holder.Amount.SetTextColor(holder.AmountColors);
            }

            holder.Description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            holder.Amount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView Description { get; set; }
            public TextView Amount { get; set; }
            public global::Android.Content.Res.ColorStateList DescriptionColors { get; set; }
            public global::Android.Content.Res.ColorStateList AmountColors { get; set; }
        }
    }
}
