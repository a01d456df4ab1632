/*
 * Lists pay calendar details in a flat list ordered by DisplaySequence. Each row shows a scheduled
 * checkbox and the earning or deduction name looked up by CodeID. Rows are recycled through a
 * ViewHolder whose Item is rebound on every GetView call. When the user changes a checkbox, the
 * code updates the bound detail's IsEdit and ISScheduled flags and passes that detail to the edit
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
    public class PayCalendarDetailItemAdapter : BaseAdapter<PayCalendarDetail>
    {
        Action<PayCalendarDetail> _editCallback;
        Dictionary<int, bool> _selected = new Dictionary<int, bool>();

        Activity context;
        List<PayCalendarDetail> items;

        public PayCalendarDetailItemAdapter(Activity context, List<PayCalendarDetail> items, Action<PayCalendarDetail> editCallback, bool isSupervisor = false)
            : base()
        {
            this.context = context;
            this.items = new List<PayCalendarDetail>();
            // Copies the items into a new list in ascending DisplaySequence and leaves the
            // caller's list in its own order. Positions used below refer to this sorted copy.
            this.items.AddRange(items.OrderBy(a => a.DisplaySequence));
            _editCallback = editCallback;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override PayCalendarDetail this[int position]
        {
            get { return items[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns the keys of _selected whose value is true, in the dictionary's enumeration
        /// order.
        /// </summary>
        public int[] GetSelected()
        {
            return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            ViewHolder holder = null;

            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.PayCalendarDetailItem, null);
                holder = new ViewHolder();
                holder.Description = convertView.FindViewById<TextView>(Resource.Id.description);
                holder.Scheduled = convertView.FindViewById<CheckBox>(Resource.Id.item);
                holder.Description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The handler is attached once per inflated row and reads holder.Item when it
                // fires. After recycling, it therefore acts on whichever detail the row is bound
                // to at that moment.
                holder.Scheduled.CheckedChange += (a, b) =>
                {
                    var current = holder.Item;
                    if (current == null) return;
                    // IsEdit compares the box with ISScheduled before that flag is updated.
                    // Starting from ISScheduled false, checking gives IsEdit true and ISScheduled
                    // true. Unchecking afterwards compares false with true, so IsEdit stays true
                    // and ISScheduled returns to false.
                    current.IsEdit = holder.Scheduled.Checked != current.ISScheduled;
                    current.ISScheduled = holder.Scheduled.Checked;
                    _editCallback(current);
                };
                convertView.Tag = holder;
            }
            else
                holder = (ViewHolder)convertView.Tag;

            if (item.PayCalendarDetailRecordType == (int)CheckDetailRecordType.Earning)
            {
                holder.Description.Text = DataContext.GetLookupEntityDisplay(LookupType.Earnings, item.CodeID);
            }
            else
            {
                holder.Description.Text = DataContext.GetLookupEntityDisplay(LookupType.Deduction, item.CodeID);
            }
            // The row has no item while its box is set, so that change is not taken as an edit.
            holder.Item = null;
            holder.Scheduled.Checked = item.ISScheduled;
            holder.Item = item;

            return convertView;
        }
        class ViewHolder : Java.Lang.Object
        {
            public TextView Description { get; set; }
            public CheckBox Scheduled { get; set; }
            public PayCalendarDetail Item { get; set; }
        }
    }
}
