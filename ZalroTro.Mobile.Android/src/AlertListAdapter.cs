/*
 * Shows AlertRecord items in a Telerik list view, binding title, message, date and time with the
 * Cera font. The same list object is kept here and handed to the base adapter. Removal first
 * deletes records through DataContext by Id, then removes them from the local list.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using System.Collections;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.Tools;
using DataContext = ZalroTro.Mobile.Shared.DataAccess.DataContext;
using System.Linq;
namespace ZalroTro.Mobile.Android
{
    public class AlertListAdapter : ListViewAdapter
    {
        Dictionary<int, bool> _selected;
        Activity context;
        List<AlertRecord> items;
        public AlertListAdapter(Activity context, List<AlertRecord> items)
              : base((IList)items)
        {
            this.context = context;
            _selected = new Dictionary<int, bool>();
            this.items = items;
        }

        /// <summary>
        /// Deletes every record in the store by Id, then empties the list; unlike RemoveView it
        /// does not call NotifyDataSetChanged.
        /// </summary>
        public void ClearAll()
        {
            DataContext.DeleteAlertRecords(items.Select(i => i.Id));
            items.Clear();
        }

        public AlertRecord GetItemAtPosition(int position) => items[position];

        /// <summary>
        /// Item IDs are plain positions, so they shift after a RemoveView.
        /// </summary>
        public override long GetItemId(int position) => position;

        /// <summary>
        /// An out-of-range position throws on the indexer before anything is deleted from the
        /// store.
        /// </summary>
        public void RemoveView(int position)
        {
            var item = items[position];
            DataContext.DeleteAlertRecords(new int[] { item.Id });
            items.RemoveAt(position);
            NotifyDataSetChanged();
        }

        public override void OnBindListViewHolder(ListViewHolder viewHolder, int position)
        {
            var holder = viewHolder as AlertItemViewHolder;
            holder.Title.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            holder.Description.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            holder.Date.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            holder.Time.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            // Fonts are applied even when the list is empty; the item fields are filled only when
            // at least one item exists, so indexing never runs on an empty list.
            if (items.Any())
            {
                var item = items[position];
                holder.Image.SetImageResource(Resource.Drawable.AlertImage);
                holder.Title.Text = item.Title;
                holder.Description.Text = item.Message;
                holder.Date.Text = item.TimeStamp.ToShortDateString();
                holder.Time.Text = item.TimeStamp.ToShortTimeString();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated without a parent, so the layout's root layout parameters are not applied
            // from a container.
            View itemView = context.LayoutInflater.Inflate(Resource.Layout.AlertItemLayout, null);
            AlertListAdapter.AlertItemViewHolder viewHolder = new AlertItemViewHolder(itemView);

            return viewHolder;
        }

        /// <summary>
        /// Looks up the row's five child views once when the holder is created, so binding only
        /// sets their content.
        /// </summary>
        public class AlertItemViewHolder : ListViewHolder
        {
            public TextView Date { get; set; }
            public TextView Description { get; set; }
            public ImageView Image { get; set; }
            public TextView Time { get; set; }
            public TextView Title { get; set; }

            public AlertItemViewHolder(View itemView) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.txvTitle);
                Description = itemView.FindViewById<TextView>(Resource.Id.txvDescription);
                Date = itemView.FindViewById<TextView>(Resource.Id.txvDate);
                Time = itemView.FindViewById<TextView>(Resource.Id.txvTime);
                Image = itemView.FindViewById<ImageView>(Resource.Id.ivIcon);
            }
        }
    }
}
