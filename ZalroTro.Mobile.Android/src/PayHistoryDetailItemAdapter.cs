/*
 * Shows pay-check detail lines in an Android list, kept in DisplaySequence order. The constructor
 * and RefillList sort the incoming entries into the adapter's own list, and each change calls
 * NotifyDataSetChanged so the list redraws. GetView inflates a row only when no recycled view is
 * supplied. It caches that row's widgets in a ViewHolder kept in the view's Tag, then fills the
 * description, hours and amount on every call. A separate map from position to flag holds
 * selection state, which GetSelected reads and ResetSelected clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    public class PayHistoryDetailItemAdapter : BaseAdapter<CheckDetail>
    {
        private bool _isSupervisor = false;
        /// <summary>
        /// Maps a row position to whether it is selected; a position with no entry counts as
        /// unselected.
        /// </summary>
        private Dictionary<int, bool> _selected;
        private Activity context;
        private List<CheckDetail> items;

        public PayHistoryDetailItemAdapter(Activity context, List<CheckDetail> items, bool isSupervisor = false)
        {
            _isSupervisor = isSupervisor;
            _selected = new Dictionary<int, bool>();
            this.context = context;
            this.items = new List<CheckDetail>();
            // Copies the entries into a new list sorted by DisplaySequence, so later changes to
            // the caller's list do not reach the adapter.
            this.items.AddRange(items.OrderBy(a=>a.DisplaySequence));
        }

        public override int Count
        {
            get { return items.Count; }
        }
        /// <summary>
        /// The setter swaps in the given list as is, without sorting it or calling
        /// NotifyDataSetChanged.
        /// </summary>
        public List<CheckDetail> Items { get => items; set => items = value; }
        public Dictionary<int, bool> Selected { get => _selected; set => _selected = value; }
        
        public override CheckDetail this[int position]
        {
            get { return items[position]; }
        }

        public void ClearList()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public CheckDetail GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            // Row ids are just positions, so an id changes whenever the list is refilled.
            return position;
        }

        public int[] GetSelected()
        {
            // Returns only the positions flagged true, in dictionary order rather than sorted.
            return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            CheckDetail item = items[position];

            ViewHolder viewHolder = null;

            // A null convertView means no recycled row is available, so widgets are looked up once
            // and stored in the Tag for reuse.
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.item_pay_history_dialog, null);
                viewHolder = new ViewHolder();

                viewHolder.Description = convertView.FindViewById<TextView>(Resource.Id.txt_detail_description);
                viewHolder.Hours = convertView.FindViewById<TextView>(Resource.Id.txt_detail_hours);
                viewHolder.Amount = convertView.FindViewById<TextView>(Resource.Id.txt_detail_amount);
                viewHolder.Divider = convertView.FindViewById<View>(Resource.Id.view_divider1);
                viewHolder.ItemLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout4);

                // Hides the divider under the row at the last position when that row is first
                // inflated.
                if (position == items.Count - 1)
                {
                    try { viewHolder.Divider.Visibility = ViewStates.Gone; }
                    catch (System.Exception e) { System.Console.WriteLine("$error ->" + e.ToString());
                        ZalroTro.Mobile.Shared.DataAccess.DataContext.SaveException("PayHistoryDetailItemAdapter.GetView", e);
                    }
                }

                viewHolder.Description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                viewHolder.Hours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                viewHolder.Amount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                convertView.Tag = viewHolder;
            }
            else
            {
                viewHolder = (ViewHolder)convertView.Tag;
            }
            // Recycled rows may have had Hours hidden earlier, so it is made visible again before
            // the value is checked.
            viewHolder.Hours.Visibility = ViewStates.Visible;
            // Null, zero or negative hours hide the Hours field entirely.
            if (item.Hours != null && item.Hours > 0)
            {
                // In minutes mode the decimal hours are converted by TimeTools; otherwise they are
                // rounded to two places, so 7.456 shows as 7.46.
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                    viewHolder.Hours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(item.Hours.Value);
                else
                    viewHolder.Hours.Text = System.Math.Round(item.Hours.Value, 2).ToString();
            }
            else
            {
                viewHolder.Hours.Visibility = ViewStates.Gone;
            }
            viewHolder.Description.Text = item.Description;
            // The "C" format uses the current culture's currency symbol and decimals.
            viewHolder.Amount.Text = item.Amount.ToString("C");
            return convertView;
        }

        public void RefillList(List<CheckDetail> values)
        {
            items.Clear();
            // Uses the same DisplaySequence ordering as the constructor, so a refill keeps rows in
            // the same order.
            items.AddRange(values.OrderBy(a=>a.DisplaySequence));
            NotifyDataSetChanged();
        }

        public void ResetSelected()
        {
            // Keeps every known position but sets each flag to false, so GetSelected then returns
            // an empty array.
            _selected = _selected.ToDictionary(p => p.Key, p => false);
            NotifyDataSetChanged();
        }

        //Our viewholder
        private class ViewHolder : Java.Lang.Object
        {
            public TextView Amount { get; set; }

            public TextView Description { get; set; }

            public TextView Hours { get; set; }

            public View Divider { get; set; }

            public RelativeLayout ItemLayout { get; set; }
        }
    }

}
