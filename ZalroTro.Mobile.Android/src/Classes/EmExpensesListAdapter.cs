/*
 * Flattens several grouped expense lists into one ListView by putting a header row before each
 * group's rows. The constructor copies each group and its row count, and builds one
 * EmExpensesTypeSectionAdapter that draws all headers. Each position-based method walks the groups
 * in the same order, subtracting each group's size (rows plus one header) until the position falls
 * inside a group. It then either answers for the header or passes the position minus one to that
 * group's EmExpensesTypeAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.Classes
{
    public class EmExpensesListAdapter : BaseAdapter
    {
        private const int TypeSectionHeader = 0;
        /// <summary>
        /// Groups in the order they were added; every position walk below relies on this order
        /// matching headerItems.
        /// </summary>
        private Dictionary<string, EmExpensesTypeAdapter> GroupDictionary = new Dictionary<string, EmExpensesTypeAdapter>();
        /// <summary>
        /// Row counts taken once at construction; the header cells show these, not live counts.
        /// </summary>
        private Dictionary<string, int> _counts;
        private List<string> headerItems;
        private EmExpensesTypeSectionAdapter headers;
        private bool isSupervisor;

        public EmExpensesListAdapter(Activity activity, Dictionary<string, EmExpensesTypeAdapter> groupDictionary, bool _isSupervisor = false)
        {
            headerItems = new List<string>();
            _counts = new Dictionary<string, int>();
            isSupervisor = _isSupervisor;
            foreach (var kvp in groupDictionary)
            {
                headerItems.Add(kvp.Key);
                _counts.Add(kvp.Key, kvp.Value.Count);

                GroupDictionary.Add(kvp.Key, kvp.Value);
            }

            headers = new EmExpensesTypeSectionAdapter(activity, headerItems, _counts, isSupervisor);
        }

        /// <summary>
        /// Each group adds its rows plus one header row, so groups of 3 and 2 rows give 3+1+2+1 = 7
        /// positions.
        /// </summary>
        public override int Count => GroupDictionary.Values.Sum(adapter => adapter.Count + 1);
        /// <summary>
        /// One type for headers plus each group's own types, matching the offsets handed out in
        /// GetItemViewType.
        /// </summary>
        public override int ViewTypeCount => 1 + GroupDictionary.Values.Sum(adapter => adapter.ViewTypeCount);

        /// <summary>
        /// Returning false makes the ListView ask IsEnabled per position, which is how header rows
        /// become unclickable.
        /// </summary>
        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returns the header string for a header row, the group's item for a data row, or null
        /// past the end. With groups of 3 and 2 rows, position 5 skips the first group (5-4 = 1)
        /// and maps to row 0 of the second.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            foreach (var header in GroupDictionary.Keys)
            {
                var adapter = GroupDictionary[header];
                var size = adapter.Count + 1;

                // check if position inside this section 
                if (position == 0) return header;
                if (position < size) return adapter.GetItem(position - 1);

                // otherwise jump into next section
                position -= size;
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetItem but typed; header rows and positions past the end give null, so
        /// callers must check for null.
        /// </summary>
        public EmployeeExpense GetItemByPosition(int position)
        {
            foreach (var header in GroupDictionary.Keys)
            {
                var adapter = GroupDictionary[header];
                var size = adapter.Count + 1;

                // check if position inside this section 
                if (position == 0) return null;
                if (position < size) return adapter[position - 1];

                // otherwise jump into next section
                position -= size;
            }
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Headers are type 0, and each group's row types are shifted past all types of earlier
        /// groups. With the BaseAdapter defaults of one type per group, rows of the first group get
        /// type 1 and rows of the second get type 2. Returns -1 past the end.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var typeOffset = TypeSectionHeader + 1; // we count from last view type constants
            foreach (var header in GroupDictionary.Keys)
            {
                var adapter = GroupDictionary[header];
                var size = adapter.Count + 1;

                if (position == 0) return TypeSectionHeader;
                if (position < size) return typeOffset + adapter.GetItemViewType(position - 1);

                position -= size;
                typeOffset += adapter.ViewTypeCount;
            }
            return -1;
        }

        /// <summary>
        /// Concatenates each group's selected keys; these are positions within their own group, so
        /// equal numbers from different groups are not told apart.
        /// </summary>
        public int[] GetSelected()
        {
            var list = new List<int>();

            foreach (var kvp in GroupDictionary)
            {
                list.AddRange(kvp.Value.GetSelected());
            }

            return list.ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Counts groups passed so far, which is the index of the current group's title in the
            // headers adapter.
            var sectionOffset = 0;
            foreach (var header in GroupDictionary.Keys)
            {
                var adapter = GroupDictionary[header];
                var size = adapter.Count + 1;
                //
                // split position to (section, item) pair
                // and delegate call to appropriate adapter
                //
                if (position == 0) return headers.GetView(sectionOffset, convertView, parent);
                if (position < size) return adapter.GetView(position - 1, convertView, parent);

                position -= size;
                sectionOffset++;
            }
            return null;
        }

        /// <summary>
        /// Only header rows report type 0, so only they are disabled.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            return (GetItemViewType(position) != TypeSectionHeader);
        }
    }
}
