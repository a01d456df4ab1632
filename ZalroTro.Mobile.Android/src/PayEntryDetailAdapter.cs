/*
 * Merges several per-section row adapters into one flat list, where each section shows one header
 * row followed by its own rows. Count, GetItem, GetItemViewType and GetView all map a flat
 * position the same way: they walk the sections in key order and subtract each section's size (its
 * Count plus one header) until the position falls inside a section. Header rows are drawn by a
 * PayEntryDetailISectionAdapter, and its title list is kept in step with the section keys.
 * RefillList refills the existing sections, adds sections for record types that gain entries, and
 * then notifies the list.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.App;
using System.Linq;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
    public class PayEntryDetailAdapter : BaseAdapter
    {
        /// <summary>
        /// Header rows report view type 0, so view types from the child adapters are offset to
        /// start at 1.
        /// </summary>
        const int TypeSectionHeader = 0;
        /// <summary>
        /// Maps each section title to its row adapter, and the key order sets the section order.
        /// Entries are only ever added here, never removed.
        /// </summary>
        Dictionary<String, IAdapter> sections = new Dictionary<string, IAdapter>();
        private PayEntryDetailISectionAdapter headers;
        /// <summary>
        /// Section titles in the order they were added, which matches the order of sections. The
        /// header adapter keeps its own copy, so later additions reach it only through
        /// headers.RefillList.
        /// </summary>
        private List<String> headerItems;
        private bool _isSupervisor = false;
        private Action<String, CheckDetailRecordType> _addDetail;
        private Action<int, CheckDetailRecordType> _removeDetail;



        /// <summary>
        /// The pairs are copied into this adapter's own dictionary and list, so later changes to s
        /// are not seen here.
        /// </summary>
        public PayEntryDetailAdapter(Activity activity, Dictionary<String, IAdapter> s, Action<String, CheckDetailRecordType> addDetail, Action<int, CheckDetailRecordType> removeDetail, bool isSupervisor = false)
        {
            headerItems = new List<String>();
            _isSupervisor = isSupervisor;
            foreach (var pair in s)
            {
                headerItems.Add(pair.Key);
                sections.Add(pair.Key, pair.Value);
            }
            headers = new PayEntryDetailISectionAdapter(activity, headerItems, addDetail, _isSupervisor);
            _addDetail = addDetail;
            _removeDetail = removeDetail;
        }

        public override int Count
        {
            // Each section adds its rows plus one header. For example, sections with 2 rows and 0
            // rows give (2+1)+(0+1)=4, so an empty section still shows its header.
            get { return sections.Values.Sum(adapter => adapter.Count + 1); }
        }

        public override int ViewTypeCount
        {
            // One type is reserved for headers, plus the full type range of every child adapter,
            // so the offsets added in GetItemViewType never collide.
            get { return 1 + sections.Values.Sum(adapter => adapter.ViewTypeCount); }
        }

        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            foreach (string section in sections.Keys)
            {
                IAdapter adapter = sections[section];
                int size = adapter.Count + 1;

                // check if position inside this section
                if (position == 0) return section;
                // For example, take section A with 2 rows and section B with 1 row. Position 2
                // returns A's item 1. Position 3 is not below A's size of 3, so it becomes 0 in B
                // and returns the title "B".
                if (position < size) return adapter.GetItem(position - 1);

                // otherwise jump into next section
                position -= size;
            }
            // This is reached only for positions at or beyond Count.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            int type = 1;
            foreach (string section in sections.Keys)
            {
                IAdapter adapter = sections[section];
                int size = adapter.Count + 1;

                // check if position inside this section
                if (position == 0) return TypeSectionHeader;
                // Types for a section start after every earlier section's range. If the first
                // section has ViewTypeCount 1, its rows are type 1 and the second section's rows
                // start at 2.
                if (position < size) return type + adapter.GetItemViewType(position - 1);

                // otherwise jump into next section
                position -= size;
                type += adapter.ViewTypeCount;
            }
            // Out-of-range positions get -1. IsEnabled treats that as enabled because it is not
            // the header type.
            return -1;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            int sectionnum = 0;
            foreach (string section in sections.Keys)
            {
                IAdapter adapter = sections[section];
                int size = adapter.Count + 1;

                // check if position inside this section
                if (position == 0) return headers.GetView(sectionnum, convertView, parent);
                if (position < size) return adapter.GetView(position - 1, convertView, parent);

                // otherwise jump into next section
                position -= size;
                sectionnum++;
            }
            return null;
        }

        public override bool IsEnabled(int position)
        {
            // AreAllItemsEnabled returns false, so the list asks here for each row, and header
            // rows are not selectable.
            return (GetItemViewType(position) != TypeSectionHeader);
        }

        /// <summary>
        /// values is keyed by record type number. For numbers 0 to 3, the section named by that
        /// enum member is refilled, or cleared when values has no entry, so its header stays
        /// visible. A new section is created only when entries exist. Existing sections must be
        /// PayEntryDetailItemAdapter or the casts throw.
        /// </summary>
        public void RefillList(Activity actviity, Dictionary<int, List<PayEntryDetail>> values)
        {
            for (int i = 0; i < 4; i++)
            {
                var type = Enum.GetName(typeof(CheckDetailRecordType), i);

                if (sections.ContainsKey(type))
                {
                    if (values.ContainsKey(i))
                    {
                        ((PayEntryDetailItemAdapter)sections[type]).RefillList(values[i]);
                    }
                    else
                    {
                        ((PayEntryDetailItemAdapter)sections[type]).ClearList();
                    }
                }
                else
                {
                    if (values.ContainsKey(i))
                    {
                        headerItems.Add(type);
                        sections.Add(type, new PayEntryDetailItemAdapter(actviity, values[i], _removeDetail, _isSupervisor));
                        // The header adapter receives the whole updated title list, so a new
                        // section's header appears at the same index as its rows.
                        headers.RefillList(headerItems);
                    }
                }
            }
            // A second pass in ascending key order adds sections for any remaining keys. Keys
            // already handled by the first loop are skipped by the ContainsKey check.
            foreach (var de in values.OrderBy(de => de.Key))
            {
                string type = Enum.GetName(typeof(CheckDetailRecordType), de.Key);

                if (sections.ContainsKey(type))
                {
                    continue;
                }

                headerItems.Add(type);
                sections.Add(type, new PayEntryDetailItemAdapter(actviity, de.Value, _removeDetail, _isSupervisor));
                headers.RefillList(headerItems);

            }
            // The list must recompute Count and the position mapping after sections were refilled
            // or added.
            NotifyDataSetChanged();

        }
    }
}
