/*
 * Binds pay calendar details, grouped by integer record type keys, to an expandable list. Each key
 * becomes a group titled from its CheckDetailRecordType name, and each detail becomes a child row
 * with a description and a scheduled checkbox. The constructor sorts the groups by key and builds
 * the titles in that same order, so one group position indexes both the item dictionary and the
 * titles. When a box is toggled, after a debounce, the code updates the detail's ISScheduled and
 * IsEdit flags, records the state in a CodeID-keyed map and calls the edit callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Java.Lang;

namespace ZalroTro.Mobile.Android
{
    public class PayCalendarDetailExpandableAdapter : BaseExpandableListAdapter, ICustomExpandableListAdapter
    {
        /// <summary>
        /// Groups are keyed by record type value and kept in ascending key order. GetChildrenCount,
        /// GetChildView and GetItemAtPosition all reach a group through ElementAt(groupPosition).
        /// </summary>
        Dictionary<int, List<PayCalendarDetail>> items;
        /// <summary>
        /// Holds the last known checkbox state per CodeID. Details that share a CodeID share one
        /// entry, so the last write wins.
        /// </summary>
        Dictionary<int, bool> selectedItem;

        PayCalendarDetailISectionAdapter headers;
        List<string> headerItems;

        Context context;
        Activity activity;
        List<string> sections;

        bool _isSupervisor = false;

        Action<PayCalendarDetail> _editCallback;

        bool firstTime = true;
        public PayCalendarDetailExpandableAdapter(Activity activity, Context context, Dictionary<int, List<PayCalendarDetail>> items, Action<PayCalendarDetail> editCallback, bool isSupervisor = false)
            : base()
        {
            _isSupervisor = isSupervisor;
            // This sort and the one in the loop below use the same key order, which keeps
            // sections[i] as the title of the i-th group in items.
            this.items = items.OrderBy(a => a.Key).ToDictionary(a => a.Key, a => a.Value);
            this.context = context;
            this.activity = activity;
            _editCallback = editCallback;
            selectedItem = new Dictionary<int, bool>();
            sections = new List<string>();
            foreach (var de in items.OrderBy(a => a.Key))
            {
                // Enum.GetName returns null for a key that is not a defined CheckDetailRecordType
                // value, so such a group gets a null title.
                var header = System.Enum.GetName(typeof(CheckDetailRecordType), de.Key);
                var value = de.Value;
                sections.Add(header);
            }
        }

        public override int GroupCount
        {
            get { return sections.Count; }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // This override does not expose child data; GetItemAtPosition returns the
            // PayCalendarDetail for a slot.
            return "";
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = items.ElementAt(groupPosition).Value.ElementAt(childPosition);

            ViewHolder holder = null;

            // A recycled view is kept only if its holder was built for this exact group and child.
            // Otherwise a fresh row is inflated, for example when a view made for (0, 2) is
            // offered for (1, 2), or when the tag is not a ViewHolder and holder is null.
            if (convertView != null)
            {
                holder = convertView.Tag as ViewHolder;
                if (holder?.GroupPos != groupPosition || holder?.ChildPos != childPosition)
                    convertView = null;
            }
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.PayCalendarDetailItem, null);
                holder = new ViewHolder();
                holder.Description = convertView.FindViewById<TextView>(Resource.Id.description);
                holder.Scheduled = convertView.FindViewById<CheckBox>(Resource.Id.item);
                holder.GroupPos = groupPosition;
                holder.ChildPos = childPosition;
                holder.Item = item;
                holder.Description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                convertView.Tag = holder;
                // The handler is attached once per inflated row. Rows are reused only for their
                // own slot, so the handler stays tied to that group and child. The work is handed
                // to Helper.Debounce with 350.
                holder.Scheduled.Click += (e, ea) => {
                    ZalroTro.Mobile.Android.Helper.Debounce(() => {
                        var singleItem = items.ElementAt(groupPosition).Value.ElementAt(childPosition);
                        var checkbox = (CheckBox)e;
                        // The holder comes from the checkbox tag set at the end of each bind.
                        var view = (ViewHolder)checkbox.GetTag(Resource.Id.zalrotro_tag_holder);
                        
                        // IsEdit must be computed before ISScheduled is overwritten. For example,
                        // with ISScheduled false and the box now checked, IsEdit becomes true, and
                        // ISScheduled then becomes true.
                        view.Item.IsEdit = view.Scheduled.Checked != view.Item.ISScheduled;
                        selectedItem[view.Item.CodeID] = checkbox.Checked;
                        view.Item.ISScheduled = selectedItem[view.Item.CodeID];
                        _editCallback(item);
                    }, 350d);
                };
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

            // Each bind resets the map entry from the model, so the checkbox shows the detail's
            // ISScheduled. The First lookup below cannot fail because the key was just written.
            selectedItem[item.CodeID] = item.ISScheduled;
            bool getValue = selectedItem.First(x => x.Key == item.CodeID).Value;

            holder.Scheduled.Checked = getValue;
            // The tag is stored under a dedicated id so the click handler can find the holder from
            // the checkbox sender.
            holder.Scheduled.SetTag(Resource.Id.zalrotro_tag_holder, holder);
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return sections.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var headerTitle = sections.ElementAt(groupPosition);
            var view = convertView;
            // A group row can reuse any recycled view, since InitilizeView sets the title on every
            // call.
            if (view == null)
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.PayCalendarDetailSectionItem, null);
            }
            InitilizeView(view, headerTitle);
            return view;
        }

        public object GetItemAtPosition(int groupPosition, int childPosition)
        {
            return items.ElementAt(groupPosition).Value.ElementAt(childPosition);
        }

        public int[] GetSelected()
        {
            List<int> results = new List<int>();
            foreach (var header in sections)
            {
            }

            return results.ToArray();
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public void ResetSelected()
        {
        }

        /// <summary>
        /// Only the Deduction and Earning names are replaced with labels; any other title is shown
        /// unchanged.
        /// </summary>
        void InitilizeView(View view, string header)
        {
            var section_txt = view.FindViewById<TextView>(Resource.Id.section_txt);
            section_txt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            if (header == System.Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Deduction))
                header = "Scheduled Deductions";

            if (header == System.Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Earning))
                header = "Scheduled Earnings";

            section_txt.Text = header;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored as a view tag. GroupPos and ChildPos
        /// record which slot the row was inflated for.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView Description { get; set; }
            public CheckBox Scheduled { get; set; }
            public int GroupPos { get; set; }
            public int ChildPos { get; set; }
            public PayCalendarDetail Item { get; set; }
        }

    }
}
