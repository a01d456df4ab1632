/*
 * Backs an ExpandableListView of employee requests grouped by an integer key that is read as an
 * EmployeeRequestStatus value. Each dictionary key becomes a group titled with that status name,
 * and each list entry becomes a child row. Group order follows the key order captured in
 * _lstGroupID, which every position-based lookup goes through first. Rows can show a checkbox
 * whose state is recorded in _selected by EmployeeRequestId, and GetSelected reads the ticked ids
 * back. Group views are built once per position and kept in a static cache, which Refresh and
 * RefillList clear before notifying the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    public class RequestsExpandableDataAdapter: BaseExpandableListAdapter, ICustomExpandableListAdapter
    {
        /// <summary>
        /// Holds the caller's dictionary by reference; it is not copied.
        /// </summary>
        Dictionary<int, List<EmployeeRequest>> _dictGroup;
        /// <summary>
        /// Snapshot of the keys in dictionary enumeration order, so group position n means the n-th
        /// key here; it must be rebuilt whenever _dictGroup is replaced.
        /// </summary>
        List<int> _lstGroupID;
        /// <summary>
        /// Checkbox state is keyed by EmployeeRequestId rather than by position, so it survives
        /// regrouping and view recycling; an id that was never ticked is absent and reads as false.
        /// </summary>
        Dictionary<int, bool> _selected;
        /// <summary>
        /// Exposes the live dictionary, so whatever a caller assigns here is what row binding and
        /// GetSelected use from then on.
        /// </summary>
        public Dictionary<int, bool> Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
        private Activity _context;
        /// <summary>
        /// Static, so one cache is shared by every instance of the adapter, and each constructor
        /// replaces it with an empty one.
        /// </summary>
        public static Dictionary<int, global::Android.Views.View> groupIndicator;
        
        public RequestsExpandableDataAdapter(Activity context, Dictionary<int, List<EmployeeRequest>> newList)
        {
            _selected = new Dictionary<int, bool>();
            groupIndicator = new Dictionary<int, global::Android.Views.View>();
            _dictGroup = newList;
            _context = context;
            _lstGroupID = newList.Keys.ToList();
        }

        /// <summary>
        /// Refreshes the listview with the given collection.
        /// </summary>
        public void Refresh(Dictionary<int, List<EmployeeRequest>> employeeRequest)
        {
            // The dictionary, its key order and the cached group views are all replaced.
            _dictGroup = employeeRequest;
            _lstGroupID = employeeRequest.Keys.ToList();
            groupIndicator.Clear();
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Stored in convertView.Tag so that a recycled row skips the FindViewById lookups.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public CheckBox ck1 { get; set; }
            public TextView Date { get; set; }
            public TextView Name { get; set; }
            public TextView Policy { get; set; }
            public TextView Hours { get; set; }

            public ImageView BlueArrow { get; set; }
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // The group position selects the key through _lstGroupID, and the child position then
            // indexes that key's list.
            EmployeeRequest item = _dictGroup[_lstGroupID[groupPosition]][childPosition];
            ViewHolder holder = null;
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.CellViewRequest, null);

                holder = new ViewHolder();

                holder.Name = convertView.FindViewById<TextView>(Resource.Id.emName);
                holder.ck1 = convertView.FindViewById<CheckBox>(Resource.Id.checkBox1);
                holder.Policy = convertView.FindViewById<TextView>(Resource.Id.policytype);
                holder.Date = convertView.FindViewById<TextView>(Resource.Id.dateExpense);
                holder.Hours = convertView.FindViewById<TextView>(Resource.Id.hours1);
                holder.BlueArrow = convertView.FindViewById<ImageView>(Resource.Id.blueArrow);

                // The layout's hours field is not used by this adapter and stays hidden.
                holder.Hours.Visibility = ViewStates.Gone;

                holder.Name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.Policy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Date.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                convertView.Tag = holder;

                // The handler is attached only when the row is first inflated and stays with it
                // across recycling. It therefore reads the id from the checkbox tag at click time,
                // rather than capturing item, which would belong to whichever row the view showed
                // first.
                holder.ck1.Click += delegate (object sender, EventArgs e)
                {
                    Helper.Debounce(() => {
                        CheckBox ck = holder.ck1;
                        int id = (int)ck.GetTag(Resource.Id.idRow);
                        _selected[id] = ck.Checked;
                    }, 350);
                };
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }
            // FirstOrDefault returns null for an employee missing from the list, and no name is
            // shown then.
            holder.Name.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == item.EmployeeId)?.Name;
            holder.Date.Text = item.Date.ToString("ddd MM/dd/yyyy");
            holder.Policy.Text = DataContext.GetRequestDisplay(item.RequestTypeId);

            // The checkbox shows only when the user passes the employee-requests authorization
            // check, the request is Pending and SvApproveFragment is in edit mode. An Approved
            // request, or any request outside edit mode, shows the blue arrow instead.
            if (!Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeRequestsAddress, "", Constants.EmployeeRequestsControl, GlobalContext.PresentationManager.RoleRights) || item.Status != (int)Enums.EmployeeRequestStatus.Pending)
            {
                holder.ck1.Visibility = ViewStates.Gone;
                holder.BlueArrow.Visibility = ViewStates.Visible;
            }
            else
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
            }

            // FirstOrDefault on the dictionary yields a default pair with Value false for an
            // unrecorded id, so such rows bind unchecked. Setting this on every bind stops a
            // recycled view from keeping the previous row's tick.
            holder.ck1.Checked = _selected.FirstOrDefault(x => x.Key == item.EmployeeRequestId).Value;

            // Re-tagging on every bind keeps the click handler pointed at the row this recycled
            // view currently shows.
            holder.ck1.SetTag(Resource.Id.idRow, item.EmployeeRequestId);

            return convertView;

        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View v = convertView;
            // Group views are cached by position and returned as is, ignoring convertView; title,
            // count and chevron keep the values from first build until the cache is cleared by a
            // new adapter or a refill/refresh.
            if (!groupIndicator.ContainsKey(groupPosition))
            {
                v = _context.LayoutInflater.Inflate(Resource.Layout.groupRowRequest, null);
                var groupImageView = v.FindViewById<ImageView>(Resource.Id.groupIndicatorImageView);
                var grtitle = v.FindViewById<TextView>(Resource.Id.tvReqTitle);
                var grRequests = v.FindViewById<TextView>(Resource.Id.tvReqCount);
                // The title is the status name of the group key.
                grtitle.Text = Enum.GetName(typeof(Enums.EmployeeRequestStatus), _lstGroupID[groupPosition]);

                if (grtitle.Text.Equals("Decline"))
                    grtitle.Text = "Declined";

                // A group holding 3 requests shows "3 Days".
                grRequests.Text = _dictGroup[_lstGroupID[groupPosition]].Count.ToString() + " " + "Days";
                var expLV = parent as ExpandableListView;

                // Only group 0, and only if it is already expanded when its view is first built,
                // gets the retract chevron; every other group gets the expand chevron.
                if (groupPosition == 0 && expLV.IsGroupExpanded(0))
                {
                    groupImageView.SetImageResource(Resource.Drawable.retractChevron);
                }
                else
                {
                    groupImageView.SetImageResource(Resource.Drawable.expandChevron);
                }
                
                grtitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                grRequests.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                groupIndicator[groupPosition] = v;
            }
            else
            {
                v = groupIndicator[groupPosition];
            }

            return v;
        }

        public override int GroupCount
        {
            get
            {
                return _dictGroup.Count;
            }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }
        /// <summary>
        /// Returns an empty string as the child object; row data is read through GetItemAtPosition
        /// instead.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return "";
        }

        /// <summary>
        /// Ids are plain positions: the child index here and the group index in GetGroupId.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }
        public override int GetChildrenCount(int groupPosition)
        {
            //If there is nothing to count then return 0
            if(!_dictGroup.Any())
            {
                return 0;
            }

            return _dictGroup[_lstGroupID[groupPosition]].Count;
        }
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Returns the group's key rather than its list of requests.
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

        /// <summary>
        /// Get the item position in the expandable list.
        /// </summary>
        /// <returns>object containing the requested data.</returns>
        /// <param name="groupPosition">Group position.</param>
        /// <param name="childPosition">Child position.</param>
        public object GetItemAtPosition(int groupPosition, int childPosition)
        {
            return _dictGroup[_lstGroupID[groupPosition]][childPosition];
        }

        /// <summary>
        /// Returns the ids whose checkbox is currently ticked; ids set back to false stay in the
        /// dictionary but are filtered out here.
        /// </summary>
        public int[] GetSelected()
        {
            return _selected.Where(a => a.Value).Select(b => { KeyValuePair<int, bool> a = b; return a.Key; }).ToArray();
        }

        /// <summary>
        /// Refreshes the list.
        /// </summary>
        /// <param name="newList">New list.</param>
        public void RefillList(Activity activity, Dictionary<int, List<EmployeeRequest>> newList)
        {
            // Clearing before reassigning empties the dictionary the adapter held, which is the
            // same object the caller passed in earlier, so a caller still holding it sees it
            // emptied. Unlike Refresh, this method also swaps the Activity used for inflation.
            _dictGroup.Clear();
            _lstGroupID.Clear();
            _dictGroup = newList;
            _context = activity;
            _lstGroupID = newList.Keys.ToList();
            groupIndicator.Clear();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// This methd resets all the selected values to false.
        /// </summary>
        public void ResetSelected()
        {
            // Keeps every recorded id but sets each one to false in a new dictionary, so
            // GetSelected returns an empty array until boxes are ticked again. A dictionary
            // obtained through Selected before this call is not changed.
            _selected = _selected.ToDictionary(p => p.Key, p => false);
            NotifyDataSetChanged();
        }
    }
}
