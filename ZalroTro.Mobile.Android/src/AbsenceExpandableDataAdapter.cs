/*
 * Feeds an expandable list with employee absence requests grouped by an integer key that is read
 * as an AbsenceRequestStatus value: each group header shows the status name and a day count, and
 * each child row shows employee name, policy, date and hours. Checkbox state lives in Selected,
 * keyed by EmployeeAbsenceId rather than row position, so it survives view recycling. The click
 * handler writes to Selected, GetChildView reads it back on every bind, and
 * GetSelected/ResetSelected expose it to callers. Refresh and RefillList swap the grouped data and
 * its key list together and then notify the list.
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
    public class AbsenceExpandableDataAdapter : BaseExpandableListAdapter, ICustomExpandableListAdapter
    {
        /// <summary>
        /// Absences grouped by status value; _lstGroupID snapshots its keys so a group position
        /// maps to a key, and the two must always be replaced together.
        /// </summary>
        private Dictionary<int, List<EmployeeAbsence>> _dictGroup;
        private List<int> _lstGroupID;
        private Activity _context;
        /// <summary>
        /// Group header views cached by group position; being static, the cache is shared by every
        /// instance and reset by each constructor, while Refresh and RefillList leave it intact.
        /// </summary>
        public static Dictionary<int, View> groupIndicator;
        /// <summary>
        /// EmployeeAbsenceId to checked state; an absent key reads as unchecked.
        /// </summary>
        private Dictionary<int, bool> Selected { get; set; }
        public AbsenceExpandableDataAdapter(Activity newContext, Dictionary<int, List<EmployeeAbsence>> newList)
        {
            Selected = new Dictionary<int, bool>();
            groupIndicator = new Dictionary<int, View>();
            _dictGroup = newList;
            _context = newContext;
            _lstGroupID = newList.Keys.ToList();
        }

        public void Refresh(Dictionary<int, List<EmployeeAbsence>> employeeAbsence)
        {
            this._dictGroup = employeeAbsence;
            this._lstGroupID = employeeAbsence.Keys.ToList();
            this.NotifyDataSetChanged();
        }
        /// <summary>
        /// Looks up the absence by group key, then by child index within that group's list.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = _dictGroup[_lstGroupID[groupPosition]][childPosition];
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.AbsenceItemLayout, null);
                holder = new ViewHolder
                {
                    Name = convertView.FindViewById<TextView>(Resource.Id.txvEmployeeName),
                    ck1 = convertView.FindViewById<CheckBox>(Resource.Id.ckOne),
                    Policy = convertView.FindViewById<TextView>(Resource.Id.txvPolicy),
                    Date = convertView.FindViewById<TextView>(Resource.Id.txvDate),
                    Hours = convertView.FindViewById<TextView>(Resource.Id.txvHours),
                    BlueArrow = convertView.FindViewById<ImageView>(Resource.Id.ivBlueArrow)
                };
                holder.Name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.Policy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Date.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Hours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                convertView.Tag = holder;
                // Attached once per inflated view, so it cannot capture the item; it reads the
                // current item's ID from the tag that is re-set on every bind.
                holder.ck1.Click += (a, b) =>
                {
                    // The current Checked value becomes the stored selection as soon as the box is
                    // clicked.
                    var cb = holder.ck1;
                    var id = (int)cb.GetTag(Resource.String.dropdownhack);
                    Selected[id] = cb.Checked;
                };
            }
            else
                holder = (ViewHolder)convertView.Tag;
            // Looks the name up in the global employee list; an unmatched ID leaves the text null.
            holder.Name.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == item.EmployeeId)?.Name;
            holder.Hours.Visibility = ViewStates.Visible;
            // In decimal mode, hours of 7.456 round to 7.46 and show as "7.46 Hours".
            if (TimeTools.GetHourFormat() == (int)HourFormat.Minutes)
            {
                holder.Hours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(item.Hours) + " Hours";
            }
            else
            {
                holder.Hours.Text = Math.Round(item.Hours, 2).ToString() + " Hours";
            }
            holder.Date.Text = item.Date.ToString("ddd MM/dd/yyyy");
            holder.Policy.Text = DataContext.GetAbsenceDisplay(item.AbsencePolicyId);
            // Users without the ApproveAbsenceRequest right never get a checkbox and always see
            // the arrow.
            if (!Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeAbsenceRequestsAddress, "", "ApproveAbsenceRequest", GlobalContext.PresentationManager.RoleRights))
            {
                holder.ck1.Visibility = ViewStates.Gone;
                holder.BlueArrow.Visibility = ViewStates.Visible;
            }
            else
            {
                // A checkbox appears only for Pending requests while SvApproveFragment is in edit
                // mode; every other case shows the arrow.
                if (item.Status == (int)AbsenceRequestStatus.Pending)
                {
                    if (SvApproveFragment.isEditMode)
                    {
                        holder.ck1.Visibility = ViewStates.Visible;
                        holder.BlueArrow.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.ck1.Visibility = ViewStates.Gone;
                        holder.BlueArrow.Visibility = ViewStates.Visible;
                    }


                    // FirstOrDefault on a dictionary yields a default pair for a missing key,
                    // whose Value is false, so rows never clicked bind unchecked.
                    var val = Selected.FirstOrDefault(x => x.Key == item.EmployeeAbsenceId).Value;
                    holder.ck1.Checked = val;
                }
                else
                {
                    holder.ck1.Visibility = ViewStates.Gone;
                    holder.BlueArrow.Visibility = ViewStates.Visible;
                }
            }
            // Done on both the new and recycled paths so the click handler always records against
            // the row's current item.
            holder.ck1.SetTag(Resource.String.dropdownhack, item.EmployeeAbsenceId);
            return convertView;
        }

        /// <summary>
        /// Reuses its own per-position cache instead of convertView; a position seen before returns
        /// the same View object.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View v = convertView;
            if (!groupIndicator.ContainsKey(groupPosition))
            {
                v = _context.LayoutInflater.Inflate(Resource.Layout.AbsenceGroupLayout, null);
                ImageView image = v.FindViewById<ImageView>(Resource.Id.ivArrow);
                TextView status = v.FindViewById<TextView>(Resource.Id.txvStatus);
                TextView txvCount = v.FindViewById<TextView>(Resource.Id.txvCount);
                var elv = (ExpandableListView)parent;

                // The icon is chosen only when a header is first inflated: group 0 gets the up
                // icon if already expanded, all others the down icon.
                if (groupPosition == 0 && elv.IsGroupExpanded(0))
                {
                    image.SetImageResource(Resource.Drawable.AbsenceUpIcon);
                }
                else
                {
                    image.SetImageResource(Resource.Drawable.AbsenceDownIcon);
                }

                // The group key is turned into its enum name, and "Decline" is shown as
                // "Declined"; a group with 3 absences shows "3 Days".
                status.Text = Enum.GetName(typeof(AbsenceRequestStatus), _lstGroupID[groupPosition]);
                if (status.Text.Equals("Decline"))
                    status.Text = "Declined";
                txvCount.Text = _dictGroup[_lstGroupID[groupPosition]].Count.ToString() + " Days";

                status.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                txvCount.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                groupIndicator[groupPosition] = v;
            }
            else
            {
                // The cached path rewrites only the status and count text, not the arrow icon.
                var grpView = groupIndicator[groupPosition];
                var txvCount = grpView.FindViewById<TextView>(Resource.Id.txvCount);
                var status = grpView.FindViewById<TextView>(Resource.Id.txvStatus);
                status.Text = Enum.GetName(typeof(AbsenceRequestStatus), _lstGroupID[groupPosition]);
                if (status.Text.Equals("Decline"))
                    status.Text = "Declined";
                txvCount.Text = _dictGroup[_lstGroupID[groupPosition]].Count.ToString() + " Days";
                v = grpView;
            }
            return v;

        }

        public override int GroupCount => _dictGroup.Count;

        public override bool HasStableIds => true;

        /// <summary>
        /// Returns an empty string; row data is obtained through GetItemAtPosition instead.
        /// </summary>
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
            return _dictGroup[_lstGroupID[groupPosition]].Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _lstGroupID[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public object GetItemAtPosition(int groupPosition, int childPosition)
        {
            return _dictGroup[_lstGroupID[groupPosition]][childPosition];
        }

        /// <summary>
        /// Only IDs whose stored value is true are returned; unchecked entries stay in the
        /// dictionary but are filtered out.
        /// </summary>
        public int[] GetSelected()
        {
            return Selected.Where(a => a.Value == true).Select<KeyValuePair<int, bool>, int>(b => b.Key).ToArray();
        }

        /// <summary>
        /// Clears the previously held dictionary and key list in place, which also empties them for
        /// anyone else holding those objects, then adopts newList and the new activity.
        /// </summary>
        public void RefillList(Activity activity, Dictionary<int, List<EmployeeAbsence>> newList)
        {
            _dictGroup.Clear();
            _lstGroupID.Clear();
            _dictGroup = newList;
            _context = activity;
            _lstGroupID = newList.Keys.ToList();
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Keeps every key but sets each to false; the notify rebinds visible rows so their boxes
        /// uncheck.
        /// </summary>
        public void ResetSelected()
        {
            Selected = Selected.ToDictionary(p => p.Key, p => false);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public CheckBox ck1 { get; set; }
            public TextView Date { get; set; }
            public TextView Hours { get; set; }
            public TextView Name { get; set; }
            public TextView Policy { get; set; }
            public ImageView BlueArrow { get; set; }
        }
    }
}
