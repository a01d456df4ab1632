/*
 * Binds expense records to an Android expandable list, grouped by an integer status key: each
 * group row shows the status name and its expense count, and each child row shows one expense. The
 * dictionary passed to the constructor, Refresh or RefillList supplies the data, and _groupIDList
 * fixes the order of its keys so that list positions map to keys. Checkbox ticks are kept in
 * _selectedDictionary by expense id, so they outlive view recycling and data replacement, and
 * GetSelected and ResetSelected read and clear them. Group views are cached by position in the
 * static groupIndicator and are dropped whenever the data is replaced, so headers are rebuilt with
 * the new counts.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// An <see cref="ICustomExpandableListAdapter"/> to used to bind <see cref="EmployeeExpense"/> data to an expandable list.
    /// </summary>
    public class ExpenseExpandableDataAdapter : BaseExpandableListAdapter, ICustomExpandableListAdapter
    {
        /// <summary>
        /// Holds the caller's dictionary by reference, not a copy, with groups keyed by status
        /// value.
        /// </summary>
        private Dictionary<int, List<EmployeeExpense>> _groupDictionary;
        private Activity _activity;
        /// <summary>
        /// Snapshot of the dictionary's keys, taken whenever the data is set. Group position n
        /// means the nth key in this list, so the list must be rebuilt every time the dictionary is
        /// replaced.
        /// </summary>
        private List<int> _groupIDList;

        /// <summary>
        /// Tick state per EmployeeExpenseId. Entries are only added or set to false and are never
        /// removed here, so selections persist across Refresh and RefillList.
        /// </summary>
        private Dictionary<int, bool> _selectedDictionary;

        //cached group views by group position
        public static Dictionary<int, View> groupIndicator;

        public ExpenseExpandableDataAdapter(Activity activity,
                                       Dictionary<int, List<EmployeeExpense>> newList)
        {
            _selectedDictionary = new Dictionary<int, bool>();

            _groupDictionary = newList;
            _activity = activity;

            _groupIDList = newList.Keys.ToList();

            // The cache field is static, so constructing another adapter replaces the cache that
            // every instance sees.
            groupIndicator = new Dictionary<int, View>();
        }

        public override int GroupCount
        {
            get
            {
                // Counts groups from the dictionary itself. This matches _groupIDList because the
                // two are always assigned together.
                return _groupDictionary.Count;
            }
        }

       public override bool HasStableIds
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Refreshes the Expense list.
        /// </summary>
        /// <param name="employeeExpense">The collection of <see cref="EmployeeExpense"/>.</param>
        public void Refresh(Dictionary<int, List<EmployeeExpense>> employeeExpense)
        {
            _groupDictionary = employeeExpense;
            _groupIDList = employeeExpense.Keys.ToList();
            groupIndicator.Clear();

            NotifyDataSetChanged();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return "";
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Returns zero for an empty dictionary. Otherwise groupPosition indexes _groupIDList
            // to find the key, and that key's list gives the count.
            if (!_groupDictionary.Any())
                return 0;
            else
                return _groupDictionary[_groupIDList[groupPosition]].Count;
        }

        public override View GetChildView(int groupPosition,
                                          int childPosition,
                                          bool isLastChild,
                                          View convertView,
                                          ViewGroup parent)
        {
            // The position is translated twice: the group position becomes a status key through
            // _groupIDList, then the child position indexes that group's list.
            var item = _groupDictionary[_groupIDList[groupPosition]][childPosition];
            ViewHolder holder = null;
            // Inflation and view lookups happen only for a new row. A recycled row reuses the
            // ViewHolder from its Tag, so every field below must be set on each call to overwrite
            // the previous expense's values.
            if (convertView == null)
            {
                convertView = _activity.LayoutInflater.Inflate(Resource.Layout.list_child_item, null);
                holder = new ViewHolder();
                holder.CheckBox = convertView.FindViewById<CheckBox>(Resource.Id.checkbox);
                holder.ExpenseAttached = convertView.FindViewById<ImageView>(Resource.Id.ExpenseAttached);
                holder.ExpenseNoAttachment = convertView.FindViewById<ImageView>(Resource.Id.ExpenseNoAttachment);
                holder.Name = convertView.FindViewById<TextView>(Resource.Id.Name);
                holder.ExpenseType = convertView.FindViewById<TextView>(Resource.Id.ExpenseType);
                holder.Date = convertView.FindViewById<TextView>(Resource.Id.Date);
                holder.Amount = convertView.FindViewById<TextView>(Resource.Id.Amount);
                holder.QuantityAndRate = convertView.FindViewById<TextView>(Resource.Id.QuantityAndRate);
                holder.BlueArrow = convertView.FindViewById<ImageView>(Resource.Id.blueArrow);

                holder.Name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.ExpenseType.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Date.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Amount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.QuantityAndRate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                convertView.Tag = holder;

                // The handler is attached only when the view is inflated, and recycled rows keep
                // it. So the expense id comes from the checkbox tag rather than from item. The tag
                // and Checked are read at click time and recorded at once.
                holder.CheckBox.Click += (sender, e) =>
                {
                   var ch = holder.CheckBox;
                   var obj = (int) ch.GetTag(Resource.Id.EmployeeExpenseId);
                   var isTicked = ch.Checked;
                   _selectedDictionary[obj] = isTicked;
                   
                   Helper.Debounce(() =>
                   {
                       _selectedDictionary[obj] = isTicked;
                   },350);
                };
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            // An expense whose EmployeeId is not in GlobalContext.EmployeeList shows no name.
            holder.Name.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(x => x.EmployeeID == item.EmployeeId)?.Name;

            // Visibility, alignment and text are reset first because a recycled row may still
            // carry another expense's values.
            holder.QuantityAndRate.Visibility = ViewStates.Visible;
            holder.QuantityAndRate.TextAlignment = TextAlignment.ViewEnd;
            holder.QuantityAndRate.Text = "";

            // For example, Quantity 3 with Rate 0 shows "QTY: 3", and Quantity 3 with Rate 12.5
            // shows "QTY: 3 / 12.5". Quantity 0, or a null Rate, leaves the line visible but
            // empty, and a missing Quantity hides it.
            if (item.Quantity.HasValue)
            {
                if (item.Rate.HasValue && item.Rate.Value == 0 && !(item.Quantity.Value == 0))
                {
                    holder.QuantityAndRate.Text = "QTY: " + item.Quantity.ToString();
                }
                else if (item.Rate.HasValue && !(item.Rate.Value == 0)
                    && !(item.Quantity.Value == 0))
                {
                    holder.QuantityAndRate.Text = "QTY: " + item.Quantity.ToString()
                        + " / " + item.Rate.ToString();
                }
            }
            else
            {
                holder.QuantityAndRate.Visibility = ViewStates.Gone;
            }

            // The expense type code is found by matching ExpenseTypeId against the ExpenseType
            // lookup, which is fetched again on every bind.
            var lookup = DataContext.GetLookupByType(LookupType.ExpenseType).ToArray();
            var selectedIndex = Array.FindIndex(lookup, w => w.Id == item.ExpenseTypeId);
            holder.ExpenseType.Text = lookup[selectedIndex].Code;
            holder.Amount.Text = "$" + item.Amount.ToString();
            holder.Date.Text = item.Date.ToString("ddd MM/dd/yyyy");

            // Exactly one of the two attachment icons is shown. Invisible keeps the attached
            // icon's space in the layout, while Gone removes the other icon entirely.
            if (item.AttachmentID != null)
            {
                holder.ExpenseAttached.Visibility = ViewStates.Visible;
                holder.ExpenseNoAttachment.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.ExpenseAttached.Visibility = ViewStates.Invisible;
                holder.ExpenseNoAttachment.Visibility = ViewStates.Visible;
            }

            // Group keys are compared with ExpenseRequestStatus values. Approved and Rejected
            // groups never show a checkbox. Other groups show it only while
            // SvApproveFragment.isEditMode is set, and the arrow takes its place otherwise.
            if (_groupIDList[groupPosition] == (int)ExpenseRequestStatus.Approved
                || _groupIDList[groupPosition] == (int)ExpenseRequestStatus.Rejected)
            {
                holder.CheckBox.Visibility = ViewStates.Invisible;
                holder.BlueArrow.Visibility = ViewStates.Visible;
            }
            else
            {
                if (SvApproveFragment.isEditMode)
                {
                    holder.CheckBox.Visibility = ViewStates.Visible;
                    holder.BlueArrow.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.CheckBox.Visibility = ViewStates.Gone;
                    holder.BlueArrow.Visibility = ViewStates.Visible;
                }
            }

            // For an id with no entry, FirstOrDefault yields a default pair whose Value is false,
            // so expenses not yet seen start unticked.
            var isChecked =
              _selectedDictionary.FirstOrDefault(x => x.Key == item.EmployeeExpenseId).Value;
            
            holder.CheckBox.Checked = isChecked;
            // Setting Checked in code does not raise Click, so restoring the state does not write
            // back into _selectedDictionary. The tag is then updated to the expense now bound to
            // this possibly recycled row.
            holder.CheckBox.SetTag(Resource.Id.EmployeeExpenseId, item.EmployeeExpenseId);
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Returns the status key, converted implicitly from int to a Java object.
            return _groupIDList[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition,
                                          bool isExpanded,
                                          View convertView,
                                          ViewGroup parent)
        {
            View view = convertView;
        
                // Views are cached by position and convertView is not reused. Once a position is
                // cached, its title, count and arrow stay as built until Refresh or RefillList
                // clears the cache.
                if (!groupIndicator.ContainsKey(groupPosition))
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.list_group_item, null);

                    ImageView groupImage = view.FindViewById<ImageView>(Resource.Id.headImage);
                    TextView groupNameLargeView = view.FindViewById<TextView>(Resource.Id.newHead);
                    TextView groupNameSmallView = view.FindViewById<TextView>(Resource.Id.subHead1);

                    
                    // The title is the enum member name for the key, and Enum.GetName gives null
                    // for an undefined key, which leaves the title blank. A group holding 3
                    // expenses shows "3 Expenses".
                    groupNameLargeView.Text = Enum.GetName(typeof(ExpenseRequestStatus), _groupIDList[groupPosition]);
                    groupNameSmallView.Text = _groupDictionary[_groupIDList[groupPosition]].Count + " Expenses";

                    groupNameSmallView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    groupNameLargeView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                    ExpandableListView mExpandableListView = (ExpandableListView) parent;

                    // The arrow is chosen only when the view is built. It points down only for the
                    // first group, and only if that group is already expanded; every other case
                    // gets the next arrow.
                    if (groupPosition == 0
                        && mExpandableListView.IsGroupExpanded(0))
                    {
                        groupImage.SetImageResource(Resource.Drawable.A_ListArrowDown_24px);
                    }
                    else
                        groupImage.SetImageResource(Resource.Drawable.A_ListArrowNext_24px);


                    groupIndicator[groupPosition] = view;
                }
                else
                {
                    view = groupIndicator[groupPosition];
                }

            return view;
        }

        public object GetItemAtPosition(int groupPosition, int childPosition)
        {
            // Uses the same two-step translation as GetChildView and returns the EmployeeExpense
            // itself, without wrapping it in a Java object.
            return _groupDictionary[_groupIDList[groupPosition]][childPosition];
        }

        public int[] GetSelected()
        {
            // Returns only ids whose last recorded state is true. Ids that were later unticked
            // stay in the dictionary with false and are skipped.
            return _selectedDictionary.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public void RefillList(Activity activity, Dictionary<int, List<EmployeeExpense>> newList)
        {
            // Clear empties the dictionary and key list the adapter held until now, which belong
            // to the caller, before switching to the new ones. Unlike Refresh, this also replaces
            // the activity used for inflation.
            _groupDictionary.Clear();
            _groupIDList.Clear();
            _groupDictionary = newList;
            _activity = activity;
            _groupIDList = newList.Keys.ToList();
            groupIndicator.Clear();

            NotifyDataSetChanged();
        }

        public void ResetSelected()
        {
            // Keeps every id but sets its state to false, so GetSelected returns an empty array
            // afterwards. The notification then re-binds the visible checkboxes as unticked.
            _selectedDictionary = _selectedDictionary.ToDictionary(p => p.Key, p => false);
           
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Holds a row's subviews. It extends Java.Lang.Object so that it can be stored in
        /// View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView Amount { get; set; }
            public CheckBox CheckBox { get; set; }
            public TextView Date { get; set; }
            public TextView ExpenseType { get; set; }
            public TextView Name { get; set; }
            public TextView QuantityAndRate { get; set; }
            public ImageView ExpenseAttached { get; set; }
            public ImageView ExpenseNoAttachment { get; set; }
            public ImageView BlueArrow { get; set; }
        }
    }
}
