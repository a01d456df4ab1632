/*
 * Flattens several named sections into one list for a ListView, with a header row before each
 * section's rows. A position is resolved by walking the sections in order and subtracting each
 * section's size (its Count plus one for the header) until the position falls inside one section.
 * Header rows are drawn by a RequestTypeSectionAdapter built from the section keys and their item
 * counts. Item rows are handed to that section's own adapter, and view types are offset per
 * section so a recycled view reaches only an adapter that can reuse it.
 */
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android
{
    public class GeneralRequestsDataAdapter : BaseAdapter
    {
        const int TypeSectionHeader = 0;
        Dictionary<string, IAdapter> sections = new Dictionary<string, IAdapter>();
        List<string> headerItems = null;
        /// <summary>
        /// Item count per section key, taken once in the constructor, so later changes inside a
        /// section adapter do not update the header counts.
        /// </summary>
        Dictionary<string, int> _counts = null;
        RequestTypeSectionAdapter headers;
        bool _isSupervisor;
        public GeneralRequestsDataAdapter(Activity activity, Dictionary<string, IAdapter> s, bool isSupervisor = false)
        {
            headerItems = new List<string>();
            _counts = new Dictionary<string, int>();
            _isSupervisor = isSupervisor;
            foreach (var item in s)
            {
                headerItems.Add(item.Key);
                _counts.Add(item.Key, item.Value.Count);
                sections.Add(item.Key, item.Value);
            }
            headers = new RequestTypeSectionAdapter(activity, headerItems, _counts, _isSupervisor);
        }

        public override int Count
        {
            // Each section adds one header row, so sections of 2 and 3 items give 3 + 4 = 7 rows.
            get { return sections.Values.Sum(adapter => adapter.Count + 1); }
        }

        public override int ViewTypeCount
        {
            get { return 1 + sections.Values.Sum(adapter => adapter.ViewTypeCount); }
        }


        public override bool AreAllItemsEnabled()
        {
            // Returning false makes the ListView ask IsEnabled for each position, which keeps
            // header rows unclickable.
            return false;
        }


        public override Java.Lang.Object GetItem(int position)
        {
            foreach (var kv in sections)
            {
                var adapter = kv.Value;
                var size = adapter.Count + 1;
                // With sections A (2 items) and B (3 items), position 4 skips A's 3 rows, becomes
                // 1, and returns B's item 0.
                if (position == 0) return kv.Key;
                if (position < size) return adapter.GetItem(position - 1);
                position -= size;
            }
            return null;
        }

        public EmployeeRequest GetItemByPosition(int position)
        {
            foreach (var kv in sections)
            {
                var adapter = kv.Value;
                var size = adapter.Count + 1;
                if (position == 0) return null;
                // Returns null for header rows and for positions past the end; the cast throws if
                // a section adapter is not a RequestTypeAdapter.
                if (position < size) return ((RequestTypeAdapter)adapter)[position - 1];
                position -= size;
            }
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            int typeOffset = TypeSectionHeader + 1;
            foreach (var kv in sections)
            {
                var adapter = kv.Value;
                int size = adapter.Count + 1;
                if (position == 0) return TypeSectionHeader;
                // Type 0 is the header; each section's types are shifted past every earlier
                // section's ViewTypeCount so no two sections share a type number.
                if (position < size) return typeOffset + adapter.GetItemViewType(position - 1);
                position -= size;
                typeOffset += adapter.ViewTypeCount;
            }
            return -1;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int sectionnum = 0;
            foreach (var kv in sections)
            {
                var adapter = kv.Value;
                var size = adapter.Count + 1;
                if (position == 0)
                    return headers.GetView(sectionnum, convertView, parent);
                if (position < size)
                    return adapter.GetView(position - 1, convertView, parent);
                position -= size;
                sectionnum++;
            }
            return null;
        }

        public override bool IsEnabled(int position)
        {
            return (GetItemViewType(position) != TypeSectionHeader);
        }
    }
}
