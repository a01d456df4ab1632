/*
 * Backs an Android list of lookup entries and draws each row with one of two layouts, chosen by
 * the fromClass string: a time-off layout when it equals "TimeOffAddActivity", and otherwise a
 * code-and-description row that can show a checkbox and a closest-job label. The constructor
 * builds the displayed list once, which can start with a placeholder row and can be narrowed by a
 * case-insensitive filter. GetView then passes each position to the matching layout method. Both
 * layout methods inflate a view once per position, cache it in the views dictionary and return it
 * on later calls, refreshing text, fonts and selection marks each time. Checkbox rows read their
 * checked state from the cost-center selections held by SvDailyFragment.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using ACL = Android.Content.Res;
using A = Android;
using AP = Android.Support.V7.Widget;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android.UI.Tools.Locations;

using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

#endregion

namespace ZalroTro.Mobile.Android
{
    public class LookupEntityAdapter : BaseAdapter<LookupEntity>
    {
        /// <summary>
        /// Any row whose code equals this value is marked checked every time it is drawn.
        /// </summary>
        private readonly string         _selectedCode;
        private Activity                context;
        private List<LookupEntity>      items;
        /// <summary>
        /// Built by SetItems: the sorted input list when no filter is given, otherwise the entries
        /// that match the filter.
        /// </summary>
        private List<LookupEntity>      popupfilter;
        private readonly bool           withCheckBox;
        private readonly bool           isJob;
        private readonly bool           allSelected;
        private string                  fromClass;

        public LookupEntityAdapter(Activity context, List<LookupEntity> items, string selectedCode, bool withCheckBox, string searchBy, String filterValue = "", string fromClass = "", bool isJob = false, bool allSelected = false)
        {
            this.fromClass = fromClass;
            this.context = context;

            this.items = new List<LookupEntity>();

            this.withCheckBox = withCheckBox;
            this.isJob = isJob;
            this.allSelected = allSelected;

            // Without checkboxes a placeholder row goes first, so real entries start at position
            // 1. Time-off screens get a placeholder filled differently.
            if (!this.withCheckBox)
            {
                if (fromClass != "TimeOffAddActivity")
                {
                    this.items.Add(new LookupEntity("{none}", ""));
                }
                else
                {
                    this.items.Add(new LookupEntity("", "None"));
                }
            }

            views = new Dictionary<int, A.Views.View>();

            // An empty filter keeps every entry. Otherwise an entry is kept when its code or
            // description contains the filter, ignoring case: filter "ab" keeps code "XAB1" and
            // description "Abc". The input order is kept.
            this.items.AddRange(filterValue == "" ? items : items.Where(a => a.Code.ToLower().Contains(filterValue.ToLower()) || a.Description.ToLower().Contains(filterValue.ToLower())));

            // This reassigns the parameter, not the field, so the displayed rows keep their input
            // order and only SetItems receives the list sorted by description.
            items = items.OrderBy(d => d.Description).ToList();

            // Each new adapter starts its own selection map empty.
            checkedValues.SelectedCC = new Dictionary<int, CostCenterInfo>();
            SetItems(filterValue, searchBy, items);
            _selectedCode = selectedCode;
        }

        /// <summary>
        /// Holds one inflated view per position, filled on first draw and returned from then on.
        /// Positions never share a view, and convertView is not used for recycling.
        /// </summary>
        public Dictionary<int, A.Views.View> views;

        /// <summary>
        /// When there are no checkboxes, the count includes the placeholder row.
        /// </summary>
        public override int Count => items.Count;

        public override LookupEntity this[int position] => items[position];

        DailyDetailsFilterModel checkedValues = new DailyDetailsFilterModel();

        public LookupEntity GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override A.Views.View GetView(int position, A.Views.View convertView, A.Views.ViewGroup parent)
        {
            // If the wrapped action does not assign view, convertView is returned as it was passed
            // in.
            A.Views.View view = convertView;
            Helper.ActionWrapper(context, () =>
            {
                var item = items[position];
                if (fromClass == "TimeOffAddActivity")
                {
                    view = SetUpTimeOffEntityLayout(position, item);
                }
                else
                {
                    view = SetUpLookUpEntityLayout(position, item);
                };
            }, null, null);
            return view;
        }

        private A.Views.View SetUpTimeOffEntityLayout(int position, LookupEntity item)
        {
            ViewHolder holder;
            A.Views.View view;
            // A view is built only on the first draw of a position; later draws take it from views
            // together with its holder.
            if (!views.ContainsKey(position))
            {

                view = context.LayoutInflater.Inflate(Resource.Layout.TimeOffEntityHolder, null);
                holder = new ViewHolder();

                holder.TimeOffDescription = view.FindViewById<TextView>(Resource.Id.TimeOffDescription);
                holder.TimeOffCode = view.FindViewById<TextView>(Resource.Id.TimeOffCode);
                holder.TimeOffGreenCheck = view.FindViewById<AP.AppCompatImageView>(Resource.Id.TimeOffGreenCheck);

                view.Tag = holder;
                views[position] = view;
            }
            else
            {
                view = views[position];
                holder = (ViewHolder)view.Tag;
            }

            holder.TimeOffDescription.Text = item.Description;
            holder.TimeOffCode.Text = item.Code;

            holder.TimeOffDescription.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.TimeOffCode.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            // Only the row at LookupEntityForm.selectedAbsencePos gets the green check and the
            // colored description.
            if (fromClass == "TimeOffAddActivity" && position == LookupEntityForm.selectedAbsencePos)
            {
                try
                {
                    holder.TimeOffGreenCheck.Visibility = ViewStates.Visible;
                    holder.TimeOffDescription.SetTextColor(Color.ParseColor("#2CA14C"));
                }
                catch(Exception ex)
                {
                    // A failure here is logged through DataContext.SaveException and not rethrown,
                    // so the row is still returned.
                    DataContext.SaveException<Exception>("LookupEntityAdapter.SetUpTimeOffEntityLayout", ex);
                }
            }

            return view;
        }

        private A.Views.View SetUpLookUpEntityLayout(int position, LookupEntity item)
        {
            ViewHolder holder;
            A.Views.View view;
            if (!views.ContainsKey(position))
            {

                view = context.LayoutInflater.Inflate(Resource.Layout.LookupEntityHolder,null);
                holder = new ViewHolder();

                holder.Check = view.FindViewById<CheckedTextView>(Resource.Id.check1);
                holder.CheckBox = view.FindViewById<CheckBox>(Resource.Id.checkBox1);
                holder.Layout = view.FindViewById<RelativeLayout>(Resource.Id.look);
                holder.ClosestJobTV = view.FindViewById<TextView>(Resource.Id.closestJobTV);

                // The closest-job label can appear only at position 1, the first real entry after
                // the placeholder. It needs a job list shown to a non-supervisor and a matching
                // job in LocationTools.jobAndCoordsList with non-zero latitude and longitude. This
                // check runs only at first inflation, so a cached row does not follow later
                // changes to that list.
                if (position == 1 && isJob && !GlobalContext.IsSupervisor)
                {
                    var jobAndCoord = LocationTools.jobAndCoordsList?.Where(x => x.JobCode == item.Code).FirstOrDefault();
                    if (jobAndCoord != null && jobAndCoord.Latitude != 0 && jobAndCoord.Longitude != 0)
                    {
                        holder.ClosestJobTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.ClosestJobTV.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    holder.ClosestJobTV.Visibility = ViewStates.Gone;
                }

                if (withCheckBox)
                {
                    // These are the selections for the current parent cost center, looked up by
                    // parentCostCenterItemInfo.Title.
                    var listCheckedValues = SvDailyFragment.FullsetOfCCs[SvDailyFragment.parentCostCenterItemInfo.Title].SelectedCC.Values;

                    string holderTitle = item.Code + " - " + item.Description;
                    // The row is matched to a selection by its "Code - Description" text. First
                    // throws when no selection has that text, so every displayed item needs a
                    // matching entry.
                    var currentValue = listCheckedValues.Where(x => (x.CCCode + " - " + x.CCDescription) == holderTitle).First();

                    var costCenterName = currentValue.CCCode + " - " + currentValue.CCDescription;

                    // When the counts are equal, the state is read by position, which assumes the
                    // dictionary values are in the same order as the rows.
                    if (listCheckedValues.Count == items.Count) // when it is selected all
                    {
                        holder.CheckBox.Checked = listCheckedValues.ElementAt(position).CCSelected;
                    }
                    else if (!allSelected && listCheckedValues.Count != items.Count) // when is not selectedAll ever
                    {
                        // check if the values are the same as the view that we got in params
                        if (holderTitle == costCenterName)
                        {
                            holder.CheckBox.Checked = currentValue.CCSelected;
                        }
                    }

                    if (holder.CheckBox.Checked)
                    {
                        holder.Layout.SetBackgroundColor(context.Resources.GetColor(Resource.Color.select));
                    }

                    holder.CheckBox.Visibility = ViewStates.Visible;
                    // Keeps the item Id on the checkbox under the Resource.Id.Name key.
                    holder.CheckBox.SetTag(Resource.Id.Name, item.Id);
                }

                view.Tag = holder;
                views[position] = view;
            }
            else
            {
                view = views[position];
                holder = (ViewHolder)view.Tag;
            }

            // From here on the code runs on every draw, whether the view is new or cached.
            holder.Check.Text = item.Code + " - " + item.Description;
            holder.Check.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.ClosestJobTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // The placeholder row is always drawn unchecked with the selectNull background.
            if (item.Code == "{none}")
            {
                holder.CheckBox.Checked = false;
                holder.Layout.SetBackgroundColor(context.Resources.GetColor(Resource.Color.selectNull));
            }

            // This runs after the placeholder check, so a selected code equal to the placeholder
            // code leaves that row checked.
            if (item.Code == _selectedCode)
            {
                holder.CheckBox.Checked = true;
            }

            return view;
        }

        private void SetItems(string filterValue, string searchBy, List<LookupEntity> employeeList)
        {
            // A null or empty filter stores the same list object, without copying it.
            if (string.IsNullOrEmpty(filterValue))
                popupfilter = employeeList;
            else
            {
                var filterResult = new List<LookupEntity>();

                // Matching ignores case. Any searchBy value other than the three cases below
                // leaves the result empty.
                switch (searchBy)
                {
                    case "All":
                        foreach (var item in employeeList)
                        {
                            if (item.Code.ToLower().Contains(filterValue.ToLower()) || item.Description.ToLower().Contains(filterValue.ToLower()))
                            {
                                filterResult.Add(item);
                            }
                        }
                        break;

                    case "Code":
                        foreach (var item in employeeList)
                        {
                            if (item.Code.ToLower().Contains(filterValue.ToLower()))
                            {
                                filterResult.Add(item);
                            }
                        }
                        break;
                    case "Description":
                        foreach (var item in employeeList)
                        {
                            if (item.Description.ToLower().Contains(filterValue.ToLower()))
                            {
                                filterResult.Add(item);
                            }
                        }
                        break;
                }

                popupfilter = filterResult;
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag. The first four properties
        /// are filled by the lookup layout and the TimeOff ones by the time-off layout.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public CheckedTextView  Check { get; set; }
            public CheckBox         CheckBox { get; set; }
            public TextView         ClosestJobTV { get; set; }
            public RelativeLayout   Layout { get; set; }

            public TextView TimeOffCode { get; set; }
            public TextView TimeOffDescription { get; set; }
            public AP.AppCompatImageView TimeOffGreenCheck { get; set; }
        }

    }
}
