/*
 * Drives an Android expandable list of employee day-status rows, where each group is a keyed list
 * of DayStatusDetailModel entries that can be narrowed by a search value and a search field. The
 * flat-list constructor filters with SetItems and wraps the result as one group under key 0. The
 * dictionary constructor filters each group with SetGroupItems and keeps the group keys for
 * position lookups. Child rows show name, status, job, last punch time and a circular profile
 * image from the employee directory. Group headers show a label from the lookup entities plus In,
 * Out and No Punch counts. The filtered groups live in a static field, so every instance reads
 * whatever the most recently constructed adapter stored there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Extensions;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Java.Util;
using Android.Support.V4.Graphics.Drawable;
using Android.Graphics.Drawables;
using Com.Airbnb.Lottie;
using Environment = Android.OS.Environment;
using Java.IO;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class ExpandableEmployeeDayListAdapter : BaseExpandableListAdapter, ICustomExpandableListAdapter
    {
        /// <summary>
        /// Activity used to inflate layouts, reach resources and read the hour-format setting.
        /// </summary>
        Activity context;

        /// <summary>
        /// Set by SetItems for the flat-list constructor. It is the input list object itself when
        /// the filter is empty, and a new list of matches otherwise.
        /// </summary>
        List<DayStatusDetailModel> items;
        /// <summary>
        /// When false, each child row hides its selection arrow.
        /// </summary>
        bool ShowArrow;
        bool ShowCheckMark;
        /// <summary>
        /// Header views cached by group position; GetGroupView inflates each header once and
        /// afterwards only refreshes its counts.
        /// </summary>
        Dictionary<int, View> views;

        /// <summary>
        /// Group keys in position order: group position N maps to the key at index N, which the
        /// child and header code use to reach the group's list.
        /// </summary>
        List<int> _dayStatusDetailModelGroupId;

        /// <summary>
        /// Directory entries that GetChildView takes profile images from and GetItemAtPosition
        /// returns.
        /// </summary>
        private List<EmployeeDirectory> employeeDirectory;

        /// <summary>
        /// Static, so all instances share it: constructing another adapter replaces the groups an
        /// existing adapter reads.
        /// </summary>
        public static Dictionary<int, List<DayStatusDetailModel>> itemsFiltered;

        /// <summary>
        /// Lookup entities that name each group. It is null with the flat-list constructor, which
        /// leaves header labels at their layout text.
        /// </summary>
        private List<LookupEntity> entityList;
        /// <summary>
        /// SetItems must run before the dictionary is built, because it fills items, which becomes
        /// the only group's list.
        /// </summary>
        public ExpandableEmployeeDayListAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue, string searchBy,
            List<DayStatusDetailModel> list)
        {
            this.context = context;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
            this.SetItems(filterValue, searchBy, list);
            itemsFiltered = new Dictionary<int, List<DayStatusDetailModel>>();
            // The filtered list becomes a single group under key 0.
            itemsFiltered[0] = items;
            _dayStatusDetailModelGroupId = itemsFiltered.Keys.ToList();
            views = new Dictionary<int, View>();

            employeeDirectory = EmployeeDayListAdapter.GetList();
        }

        /// <summary>
        /// The input dictionary is stored and its keys read before SetGroupItems runs, which may
        /// then replace itemsFiltered with a filtered copy.
        /// </summary>
        public ExpandableEmployeeDayListAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue, string searchBy,
            Dictionary<int, List<DayStatusDetailModel>> list, List<LookupEntity> entityList)
        {
            this.context = context;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
            itemsFiltered = list;
            _dayStatusDetailModelGroupId = list.Keys.ToList();
            this.SetGroupItems(filterValue, searchBy, itemsFiltered);
            views = new Dictionary<int, View>();

            employeeDirectory = EmployeeDayListAdapter.GetList();

            this.entityList = entityList;
        }

        public override int GroupCount
        {
            // With the dictionary constructor, a search field no filter branch handles leaves an
            // empty dictionary and so zero groups.
            get { return itemsFiltered.Count(); }
        }

        public override bool HasStableIds
        {
            // Ids are plain positions, taken from GetGroupId and GetChildId.
            get { return true; }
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
            // Finds the group by enumeration position, while the child and header code go through
            // _dayStatusDetailModelGroupId. Both must reach the same group for counts and rows to
            // agree.
            return itemsFiltered.ElementAt(groupPosition).Value.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Resolves the group key from the position, then the row within that group's list; a
            // position outside either list throws.
            var item = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]][childPosition];
            ViewHolder holder = null;
            View view = convertView;

            //check to see if the View already exists, if not, we create it
            if (view == null)
            {
                // A new row is inflated only when no recycled view is offered. Its ViewHolder is
                // stored in Tag so that rebinding a recycled row skips the FindViewById lookups.
                view = context.LayoutInflater.Inflate(Resource.Layout.ExpandableEmployeeTabLayout, null);
                //initilize the ViewHolder class
                holder = new ViewHolder();
                holder.Name = view.FindViewById<TextView>(Resource.Id.nameText);
                holder.StatusTextView = view.FindViewById<TextView>(Resource.Id.textViewStatus);
                holder.JobTextView = view.FindViewById<TextView>(Resource.Id.textViewJob);
                holder.LastPunchTextView = view.FindViewById<TextView>(Resource.Id.textViewLastPunch);
                holder.EmployeeProfileIV = view.FindViewById<ImageView>(Resource.Id.employeeProfImage);
                // Fonts are set only at creation, because recycled rows keep them.
                holder.Name.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.StatusTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.JobTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.LastPunchTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                view.Tag = holder;
            }
            else
                holder = (ViewHolder)view.Tag;

            //fill in your items
            holder.Name.Text = item.Employee.Name;
            holder.StatusTextView.Text = item.Status;
            // One color is used for In, another for Out and a third for any other status, applied
            // to both the status and last punch texts. Each branch sets both, so a recycled row
            // never keeps the previous row's color.
            if (holder.StatusTextView.Text.Equals("In"))
            {
                holder.StatusTextView.SetTextColor(Color.ParseColor("#2CA14C"));
                holder.LastPunchTextView.SetTextColor(Color.ParseColor("#2CA14C"));
            }
            else if (holder.StatusTextView.Text.Equals("Out"))
            {
                holder.StatusTextView.SetTextColor(Color.ParseColor("#0288D2"));
                holder.LastPunchTextView.SetTextColor(Color.ParseColor("#0288D2"));
            }
            else
            {
                holder.StatusTextView.SetTextColor(Color.ParseColor("#DE2424"));
                holder.LastPunchTextView.SetTextColor(Color.ParseColor("#DE2424"));
            }

            var res = context.Resources;

            // Only entries that have an image count. The first such entry for this employee
            // supplies the picture, and an employee without one gets the default user icon.
            var employeeDirectoryItem = employeeDirectory.Where(check => check.EmployeeID.Equals(item.Employee.EmployeeID) && check.Image != null).ToList();

            Bitmap drawBitmap;
            if (employeeDirectoryItem.Count > 0)
            {
                byte[] bitmapobj = employeeDirectoryItem.ElementAt(0).Image;
                drawBitmap = BitmapFactory.DecodeByteArray(bitmapobj, 0, bitmapobj.Length);
            }
            else
            {
                drawBitmap = BitmapFactory.DecodeResource(res, Resource.Mipmap.icon_user);
            }

            // Wraps the bitmap so that it draws as a circle inside the image view.
            RoundedBitmapDrawable roundedBitmapDrawable = RoundedBitmapDrawableFactory.Create(res, drawBitmap);
            roundedBitmapDrawable.Circular = true;

            holder.EmployeeProfileIV.SetImageDrawable(roundedBitmapDrawable);
            holder.EmployeeProfileIV.SetScaleType(ImageView.ScaleType.FitXy);

            // The hour-format setting is read on every bind. Rows without a last punch clear the
            // text and use Gone, which also frees the field's space, so a recycled row shows no
            // stale time.
            if (item.LastPunched != null)
            {
                holder.LastPunchTextView.Text = TimeTools.GetTimeFormat(item.LastPunched.Value, Helper.RetrieveSettings(context, Constants.SettingHourFormat));
                holder.LastPunchTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.LastPunchTextView.Text = "";
                holder.LastPunchTextView.Visibility = ViewStates.Gone;
            }

            // SingleOrDefault throws if the job lookup holds more than one entry with this Id. No
            // entry clears and hides the job line.
            var job = GlobalContext.PresentationManager.JobLookup.SingleOrDefault(s => s.Id == item.JobID);

            if (job != null)
            {
                    holder.JobTextView.Text = job.Description;
                    holder.JobTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                    holder.JobTextView.Text = "";
                    holder.JobTextView.Visibility = ViewStates.Gone;
            }

            // ShowArrow is set only in the constructors, so hiding the arrow without ever showing
            // it again holds for recycled rows too.
            if (!ShowArrow)
                view.FindViewById<ImageView>(Resource.Id.selectArrow).Visibility = ViewStates.Gone;

            return view;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return 0;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View header = convertView;
            // The header work runs inside Helper.ActionWrapper. header starts as convertView, and
            // both branches replace it.
            Helper.ActionWrapper(context, () =>
            {
                // Headers are cached by position instead of reusing convertView, so each position
                // is inflated only once.
                if (!views.ContainsKey(groupPosition))
                {
                    header = context.LayoutInflater.Inflate(Resource.Layout.EmployeeListHeader, null);

                    var groupTextView = header.FindViewById<TextView>(Resource.Id.groupType);
                    var totalPresent = header.FindViewById<TextView>(Resource.Id.totalPresent);
                    var totalOut = header.FindViewById<TextView>(Resource.Id.totalOut);
                    var totalAbsent = header.FindViewById<TextView>(Resource.Id.totalAbsent);

                    string groupDescription = "";
                    if (entityList != null)
                    {
                        // Matches the group key against entity Ids and builds "Code Description".
                        // No match gives null, which leaves the layout's own label.
                        groupDescription = entityList.Where(x => x.Id == itemsFiltered.ElementAt(groupPosition).Key).Select(a => a.Code + " " + a.Description).FirstOrDefault();
                    }
                    if (!string.IsNullOrEmpty(groupDescription))
                    {
                        groupTextView.Text = groupDescription;
                    }
                    // No Punch counts as absent, In as present and Out as out; any other status
                    // counts in none of them. For statuses In, In, Out and No Punch, the header
                    // shows 2 present, 1 out and 1 absent.
                    var absent = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("No Punch")).Count();

                    var present = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("In")).Count();

                    var out_ = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("Out")).Count();

                    totalPresent.Text = present.ToString();
                    totalOut.Text = out_.ToString();
                    totalAbsent.Text = absent.ToString();

                    groupTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    totalPresent.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    totalOut.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    totalAbsent.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                    views[groupPosition] = header;
                }
                else
                {
                    // For a cached header only the three counts are recomputed, since a new filter
                    // can change them. The label and fonts set at creation stay as they were.
                    header = views[groupPosition];
                    var absent = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("No Punch")).Count();

                    var present = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("In")).Count();

                    var out_ = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]].Where(x => x.Status.Equals("Out")).Count();

                    header.FindViewById<TextView>(Resource.Id.totalPresent).Text = present.ToString();
                    header.FindViewById<TextView>(Resource.Id.totalOut).Text = out_.ToString();
                    header.FindViewById<TextView>(Resource.Id.totalAbsent).Text = absent.ToString();
                }
            });
            return header;
        }

        #region selection support for expandableview
        /// <summary>
        /// Returns the first directory entry with the row's EmployeeID, whether or not it has an
        /// image, or null when none matches.
        /// </summary>
        public object GetItemAtPosition(int groupPosition, int childPosition)
        {
            // Looks up the directory entry for the employee at this group and child position.
            var item = itemsFiltered[_dayStatusDetailModelGroupId[groupPosition]][childPosition];
            return employeeDirectory.FirstOrDefault(e => e.EmployeeID.Equals(item.Employee.EmployeeID));
        }

        public int[] GetSelected()
        {
            // No selection is tracked: GetSelected returns an empty array, ResetSelected does
            // nothing, and every child reports itself selectable.
            return new int[0];
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public void ResetSelected()
        {
        }


        #endregion

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag, which holds Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView JobTextView { get; set; }
            public TextView LastPunchTextView { get; set; }
            public TextView Name { get; set; }
            public TextView StatusTextView { get; set; }
            public ImageView EmployeeProfileIV { get; set; }
        }

        /// <summary>Method to filter the data based on search filter and search By filterType.</summary>
        /// <param name="filterValue">Filter.</param>
        /// <param name="searchBy">Search by.</param>
        /// <param name="employeeList">Employee list.</param>
        private void SetItems(string filterValue, string searchBy, List<DayStatusDetailModel> employeeList)
        {
            // Works inside Helper.ActionWrapper. An empty or null filterValue keeps the input list
            // as it is; any other value builds a new list of case-insensitive matches on the field
            // named by searchBy.
            Helper.ActionWrapper(context, () =>
            {
                if (string.IsNullOrEmpty(filterValue))
                    items = employeeList;
                else
                {
                    var result = new List<DayStatusDetailModel>();
                    switch (searchBy)
                    {
                        case "All":
                            // Only this branch checks for a null list. The other branches
                            // enumerate employeeList directly and need it to be non-null.
                            if (employeeList != null)
                            {
                                // Matches by prefix on the full name, on the job, and on the name
                                // parts before and after the comma with spaces removed.
                                foreach (var check in employeeList)
                                {
                                    // Names are split as "Last, First". For example, "Last, First"
                                    // with the filter "fi" matches through the part after the
                                    // comma once its spaces are removed. A name without a comma
                                    // has no part after it.
                                    if (check.Employee.Name.ToLower().StartsWith(filterValue.ToLower())
                                        || !string.IsNullOrEmpty(check.Employee.Job) && check.Employee.Job.ToLower().StartsWith(filterValue.ToLower())
                                        ||
                                        check.Employee.Name.Split(',')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())
                                        ||
                                        (check.Employee.Name.Split(',').Length > 1 && check.Employee.Name.Split(',')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                                    )
                                        result.Add(check);
                                }
                            }
                            break;
                        case "Name":
                            foreach (var check in employeeList)
                            {
                                // Name requires the whole name to equal the filter, unlike the
                                // prefix matches of the other fields; the grouped filter uses a
                                // substring match for Name instead.
                                if (check.Employee.Name.ToLower() == filterValue.ToLower())
                                    result.Add(check);
                            }
                            break;
                        case "Employee #":
                            foreach (var check in employeeList)
                            {
                                if (check.Employee.EmployeeNumber.ToLower().StartsWith(filterValue.ToLower()))
                                    result.Add(check);
                            }
                            break;
                        case "Last":
                            foreach (var check in employeeList)
                            {
                                // Takes the part before the first comma with spaces removed, or
                                // the whole name when there is no comma. For "Ab Cd, Ef" this
                                // gives "abcd", so the filter "abc" matches.
                                if (check.Employee.Name.Split(',')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                                    result.Add(check);
                            }
                            break;
                        case "First":
                            foreach (var check in employeeList)
                            {
                                // Needs a comma; the part after it, with spaces removed, must
                                // start with the filter. So "Ab Cd, Ef" matches "e", but a name
                                // without a comma never matches.
                                if (check.Employee.Name.Split(',').Length > 1 && check.Employee.Name.Split(',')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                                    result.Add(check);
                            }
                            break;
                        case "Job":
                            foreach (var check in employeeList)
                            {
                                if (!string.IsNullOrEmpty(check.Employee.Job)
                                   && check.Employee.Job.ToLower().StartsWith(filterValue.ToLower()))
                                    result.Add(check);
                            }
                            break;
                        default:
                            
                            // Any other searchBy counts only when it equals the non-empty cost
                            // center label, and then matches CostCenter1 by prefix. Otherwise
                            // result stays empty and no rows show.
                            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1) && searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                            {
                                foreach (var check in employeeList)
                                {
                                    if (!string.IsNullOrEmpty(check.Employee.CostCenter1) && check.Employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                        result.Add(check);
                                }
                            }
                            break;
                    }
                    // items is replaced even when nothing matched, so an unmatched filter shows
                    // one empty group.
                    items = result;
                }
            });
        }

        /// <summary>Method to filter the data based on search filter and search By filterType.</summary>
        /// <param name="filterValue">Filter.</param>
        /// <param name="searchBy">Search by.</param>
        /// <param name="employeeList">Employee list.</param>
        private void SetGroupItems(string filterValue, string searchBy, Dictionary<int, List<DayStatusDetailModel>> employeeList)
        {
            // Unlike SetItems, this runs outside Helper.ActionWrapper and filters each group
            // separately. An empty filter keeps the input dictionary; otherwise a new dictionary
            // is built.
            if (string.IsNullOrEmpty(filterValue))
                itemsFiltered = employeeList;
            else
            {
                var result = new Dictionary<int, List<DayStatusDetailModel>>();
                List<DayStatusDetailModel> subList;
                switch (searchBy)
                {
                    case "All":
                        if (employeeList != null)
                        {
                            foreach (var keyValPair in employeeList)
                            {
                                subList = new List<DayStatusDetailModel>();
                                var subCount = keyValPair.Value.Count();
                                for (var i = 0; i < subCount; i++)
                                {
                                    var check = keyValPair.Value.ElementAt(i).Employee;
                                    // This All search matches on the separate LastName, FirstName
                                    // and EmployeeNumber fields instead of splitting Name, and it
                                    // also checks CostCenter1. It calls ToLower on those first
                                    // three directly, so they must be non-null.
                                    if (check.Name.ToLower().StartsWith(filterValue.ToLower())
                                        || !string.IsNullOrEmpty(check.Job) && check.Job.ToLower().StartsWith(filterValue.ToLower())
                                        || check.LastName.ToLower().StartsWith(filterValue.ToLower())
                                        || check.FirstName.ToLower().StartsWith(filterValue.ToLower())
                                        || check.EmployeeNumber.ToLower().StartsWith(filterValue.ToLower())
                                        || !string.IsNullOrEmpty(check.CostCenter1) && check.CostCenter1.ToLower().StartsWith(filterValue.ToLower())
                                    )
                                        subList.Add(keyValPair.Value.ElementAt(i));
                                }
                                // Every source key is written, even with an empty list, so group
                                // positions stay the same and still line up with
                                // _dayStatusDetailModelGroupId.
                                result[keyValPair.Key] = subList;
                            }
                        }
                        break;
                    case "Name":
                        foreach (var keyValPair in employeeList)
                        {
                            subList = new List<DayStatusDetailModel>();
                            var subCount = keyValPair.Value.Count();
                            for (var i = 0; i < subCount; i++)
                            {
                                var check = keyValPair.Value.ElementAt(i);
                                // Name here is a case-insensitive substring match, so "cd" finds
                                // "Ab Cd, Ef".
                                if (check.Employee.Name.ToLower().Contains(filterValue.ToLower()))
                                    subList.Add(keyValPair.Value.ElementAt(i));
                            }
                            result[keyValPair.Key] = subList;
                        }
                        break;
                    case "Employee #":
                        foreach (var keyValPair in employeeList)
                        {
                            subList = new List<DayStatusDetailModel>();
                            var subCount = keyValPair.Value.Count();
                            for (var i = 0; i < subCount; i++)
                            {
                                var check = keyValPair.Value.ElementAt(i);
                                if (check.Employee.EmployeeNumber.ToLower().StartsWith(filterValue.ToLower()))
                                    subList.Add(keyValPair.Value.ElementAt(i));
                            }
                            result[keyValPair.Key] = subList;
                        }
                        break;
                    case "Last":
                        foreach (var keyValPair in employeeList)
                        {
                            subList = new List<DayStatusDetailModel>();
                            var subCount = keyValPair.Value.Count();
                            for (var i = 0; i < subCount; i++)
                            {
                                var check = keyValPair.Value.ElementAt(i);
                                if (check.Employee.LastName.ToLower().StartsWith(filterValue.ToLower()))
                                    subList.Add(keyValPair.Value.ElementAt(i));
                            }
                            result[keyValPair.Key] = subList;
                        }
                        break;
                    case "First":
                        foreach (var keyValPair in employeeList)
                        {
                            subList = new List<DayStatusDetailModel>();
                            var subCount = keyValPair.Value.Count();
                            for (var i = 0; i < subCount; i++)
                            {
                                var check = keyValPair.Value.ElementAt(i);
                                if (check.Employee.FirstName.ToLower().StartsWith(filterValue.ToLower()))
                                    subList.Add(keyValPair.Value.ElementAt(i));
                            }
                            result[keyValPair.Key] = subList;
                        }
                        break;
                    case "Job":
                        foreach (var keyValPair in employeeList)
                        {
                            subList = new List<DayStatusDetailModel>();
                            var subCount = keyValPair.Value.Count();
                            for (var i = 0; i < subCount; i++)
                            {
                                var check = keyValPair.Value.ElementAt(i);
                                if (!string.IsNullOrEmpty(check.Employee.Job)
                                   && check.Employee.Job.ToLower().StartsWith(filterValue.ToLower()))
                                    subList.Add(check);
                            }
                            result[keyValPair.Key] = subList;
                        }
                        break;
                    default:
                        // A searchBy that is not the cost center label leaves result empty, so
                        // every group disappears from the list.
                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1) && searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                        {
                            foreach (var keyValPair in employeeList)
                            {
                                subList = new List<DayStatusDetailModel>();
                                var subCount = keyValPair.Value.Count();
                                for (var i = 0; i < subCount; i++)
                                {
                                    var check = keyValPair.Value.ElementAt(i);
                                    if (!string.IsNullOrEmpty(check.Employee.CostCenter1) && check.Employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                        subList.Add(check);
                                }
                                result[keyValPair.Key] = subList;
                            }
                        }
                        break;
                }
                // Replaces the static dictionary that GroupCount, GetChildrenCount and both view
                // methods read.
                itemsFiltered = result;
            }
        }

    }

}
