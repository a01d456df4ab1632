/*
 * Merges several section adapters into one flat list in which each section is a header row
 * followed by its items. At construction the section keys and their item counts are copied into a
 * header adapter, while the section adapters themselves are kept and their current Count is used
 * for position mapping. Every lookup walks the sections in dictionary order, answers for a header
 * at the local position 0, and otherwise subtracts the section size and moves on. Header rows get
 * view type 0 and are disabled, and the time spent in GetView is added to a static total.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    public class TimeOffListDataAdapter : BaseAdapter
    {
        /// <summary>
        /// Header rows use view type 0; item view types from the sections are shifted to start at
        /// 1.
        /// </summary>
        const int TypeSectionHeader = 0;
        /// <summary>
        /// Counts are taken once at construction; if a section adapter changes later, headers show
        /// the old number while position mapping uses the new Count.
        /// </summary>
        Dictionary<string, int> _counts;
        private bool _isSupervisor = false;
        List<string> headerItems;
        AbsencePolicySectionAdapter headers;
        /// <summary>
        /// Filled only in the constructor; every position walk enumerates these keys.
        /// </summary>
        Dictionary<string, IAdapter> sections = new Dictionary<string, IAdapter>();
        public TimeOffListDataAdapter(Activity activity, Dictionary<string, IAdapter> s, bool isSupervisor = false) : base()
        {
            headerItems = new List<string>();
            _counts = new Dictionary<string, int>();
            _isSupervisor = isSupervisor;
            foreach (var section in s)
            {
                headerItems.Add(section.Key);
                // Count is read once here; Add throws if the dictionary passed in somehow repeats
                // a key.
                _counts.Add(section.Key, section.Value.Count);
                sections.Add(section.Key, section.Value);
            }
            // The header adapter gets the keys in the order the constructor enumerated them, and
            // GetView indexes it by the section's place in sections.Keys order.
            headers = new AbsencePolicySectionAdapter(activity, headerItems, _counts, _isSupervisor);
        }

        public override int Count
        {
            // Each section adds one header row plus its items, e.g. sections of 2 and 3 items give
            // 3 + 4 = 7 rows.
            get { return sections.Values.Sum(adapter => adapter.Count + 1); }
        }

        public override int ViewTypeCount
        {
            get { return 1 + sections.Values.Sum(adapter => adapter.ViewTypeCount); }
        }

        /// <summary>
        /// Returning false makes the list call IsEnabled for each row, which disables the headers.
        /// </summary>
        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        /// <summary>
        /// With sections of 2 and 3 items, position 3 returns the second section's key, and
        /// position 4 becomes 1 in that section and returns its item 0.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            foreach (string sectionKey in sections.Keys)
            {
                IAdapter adapter = sections[sectionKey];
                int size = adapter.Count + 1;

                // check if position inside this section 
                if (position == 0) return sectionKey;
                if (position < size) return adapter.GetItem(position - 1);

                // otherwise jump into next section
                position -= size;
            }
            // Positions past the last row fall through to null.
            return null;
        }
        /// <summary>
        /// Runs func and adds the elapsed milliseconds to the static total in finally, so calls
        /// that throw are counted too.
        /// </summary>
        T Timer<T>(Func<T> func)
        {
            Stopwatch s = Stopwatch.StartNew();
            try
            {
                return func();
            }
            finally
            {
                s.Stop();
                GetItemRuntimeTotal += s.ElapsedMilliseconds;
            }
        }
        /// <summary>
        /// Same walk as GetItem, but it returns null for headers and casts the section adapter, so
        /// any section that is not an AbsencePolicyAdapter throws InvalidCastException.
        /// </summary>
        public EmployeeAbsence GetItemByPosition(int position)
        {
            foreach (string sectionKey in sections.Keys)
            {
                IAdapter adapter = sections[sectionKey];
                int size = adapter.Count + 1;

                // check if position inside this section 
                if (position == 0) return null;
                if (position < size)
                {
                    var con = (AbsencePolicyAdapter)adapter;
                    return con[position - 1];
                }
                // otherwise jump into next section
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
            // check all sections for position
            int typeOffset = TypeSectionHeader + 1;  // start counting from here
            foreach (string sectionKey in sections.Keys)
            {
                IAdapter adapter = sections[sectionKey];
                int size = adapter.Count + 1;

                // check if position inside this section 
                if (position == 0) return TypeSectionHeader;
                if (position < size) return typeOffset + adapter.GetItemViewType(position - 1);

                // otherwise jump into next section
                position -= size;
                // Moves past the types used by the section just skipped, so the next section's
                // types do not overlap with them.
                typeOffset += adapter.ViewTypeCount;
            }
            // For positions past the end this returns -1, which IsEnabled treats as not a header.
            return -1;            // invalid position
        }

        /// <summary>
        /// Static, so the time from every instance adds to one total; nothing here resets it.
        /// </summary>
        public static double GetItemRuntimeTotal;
        /// <summary>
        /// Header rows are drawn by the header adapter using the section index, and item rows are
        /// passed to the section adapter with the position local to that section; the same
        /// convertView goes to either one.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => Timer(() =>
                                                                                        {
                                                                                            int sectionNumber = 0;
                                                                                            foreach (string section in sections.Keys)
                                                                                            {
                                                                                                IAdapter adapter = sections[section];
                                                                                                int size = adapter.Count + 1;

                                                                           // check if position inside this section 
                                                                           if (position == 0) return headers.GetView(sectionNumber, convertView, parent);
                                                                                                if (position < size) return adapter.GetView(position - 1, convertView, parent);

                                                                           // otherwise jump into next section
                                                                           position -= size;
                                                                                                // Counts the sections walked so far, which gives the
                                                                                                // header adapter's index for the next section.
                                                                                                sectionNumber++;
                                                                                            }
                                                                                            return null;
                                                                                        });

        public override bool IsEnabled(int position)
        {
            return (GetItemViewType(position) != TypeSectionHeader);
        }
    }
}
