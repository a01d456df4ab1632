/*
 * Builds the rows of an employee list, used for picking employees for schedules and for reviewing
 * time cards. The first constructor starts from the global employee list; it may add an "Open
 * Shift" entry with ID -1 and may keep only employees whose time cards have exceptions. The second
 * constructor takes a ready list. Both pass through SetItems for search filtering and load the
 * employee directory once for profile pictures. GetView builds one row per position and caches it
 * in views until RefillTImeCardList or ResetSelected clears the cache. Checkbox clicks write into
 * _selected, which GetSelected, the row colours and the "N of M selected" labels all read.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android
{
    public class EmployeeListAdapter : BaseAdapter<Employee>
    {
        /// <summary>
        /// Activity that inflates rows and supplies resources; its ToString() is also checked for
        /// the schedule selection activity name.
        /// </summary>
        private Activity context;
        /// <summary>
        /// Rows after filtering; Count, the indexer and the "of M" total in the selection labels
        /// all use this list.
        /// </summary>
        private List<Employee> items;
        private bool ShowArrow = false;
        private bool ShowCheckMark = false;
        /// <summary>
        /// Directory rows loaded once per adapter by GetList, searched by EmployeeID for profile
        /// images.
        /// </summary>
        private List<EmployeeDirectory> employeeDirectory;
        /// <summary>
        /// Holder of the row handled most recently; GetView sets it and SetBackgroundColor is
        /// called with it.
        /// </summary>
        private ViewHolder holder;
        /// <summary>
        /// Checked state keyed by EmployeeID rather than by position, so it still holds after the
        /// filter changes row positions; a missing key counts as unchecked.
        /// </summary>
        public Dictionary<int, bool> _selected;
        /// <summary>
        /// When non-null, rows use the approval layout and show hours, approval and exception
        /// counts from the matching time card.
        /// </summary>
        private List<TimeCardList> _timeCardList;
        private bool isScheduleEdit;
        /// <summary>
        /// itemCount is taken before SetItems filters, so it can be larger than Count.
        /// </summary>
        public int prevEmpID = 0, itemCount;
        /// <summary>
        /// In schedule edit mode, prevCheckbox, prevLayout and prevEmpID track the one checked row
        /// so the next click can clear it.
        /// </summary>
        public CheckBox prevCheckbox;
        public RelativeLayout prevLayout, warningRL;
        /// <summary>
        /// One cached row view per position; rows are built once and reused until the cache is
        /// cleared.
        /// </summary>
        private Dictionary<int, View> views = null;

        public EmployeeListAdapter(
            Activity context, 
            bool showCheckMark, 
            bool showArrow, 
            string filterValue, 
            string searchBy, 
            bool useSlectAll = false, 
            bool selectAll = false, 
            bool isScheduleEdit = false,
            List<TimeCardList> timeCardList = null
            )
        {

            // In the schedule selection activity an "Open Shift" pseudo-employee with ID -1 goes
            // first, before the global employees.
            var empDummyList = new List<Employee>();
            if (context.ToString().Contains(@"SvScheduleEmployeeSelectionActivity"))
            {
                Employee openShift = new Employee() { EmployeeID = -1, Name = "Open Shift" };
                empDummyList.Add(openShift);
            }
            empDummyList.AddRange(GlobalContext.EmployeeList.Employees);
            if (timeCardList != null)
            {
                _timeCardList = timeCardList;
                // "Only Exceptions" keeps employees whose time card has a positive ExceptionCount,
                // in time card order. An employee with two such cards appears twice. Open Shift is
                // dropped unless a card carries ID -1.
                if (SvReviewFragment.exceptionFilter == "Only Exceptions")
                {
                    var list = _timeCardList.Where(x => x.ExceptionCount > 0).ToList();
                    var empList = new List<Employee>();

                    if (list != null && list.Any())
                    {
                        foreach (var item in list)
                        {
                            Employee emp = empDummyList.Where(x => x.EmployeeID == item.EmployeeID).FirstOrDefault();
                            if (emp != null)
                            {
                                empList.Add(emp);
                            }
                        }
                    }
                    empDummyList = empList;

                }
            }
            this.context = context;

            this.isScheduleEdit = isScheduleEdit;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
            // Taken before SetItems filters, so it is the unfiltered total.
            this.itemCount = empDummyList.Count();

            SetItems(filterValue, searchBy, empDummyList);

            // Selection is created after SetItems, so select-all below covers only the filtered
            // rows; e.g. 3 matches out of 20 leaves 3 keys.
            _selected = new Dictionary<int, bool>();
            views = new Dictionary<int, View>();
            employeeDirectory = GetList();
            if (useSlectAll)
            {
                foreach (var emp in items)
                {
                    _selected[emp.EmployeeID] = selectAll;
                }
            }
        }

        /// <summary>
        /// Uses the given list as is, with no Open Shift entry or exception filter; time cards stay
        /// null and schedule edit mode stays off.
        /// </summary>
        public EmployeeListAdapter(
            Activity context,
            bool showCheckMark,
            bool showArrow,
            string filterValue,
            string searchBy,
            List<Employee> list
            )
        {
            this.context = context;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
            itemCount = list.Count();
            SetItems(filterValue, searchBy, list);
            _selected = new Dictionary<int, bool>();
            views = new Dictionary<int, View>();
            employeeDirectory = GetList();
        }

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override Employee this[int position]
        {
            get { return this.items[position]; }
        }

        public Employee GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// The row position serves as the ID, so IDs are not stable across filtering.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns EmployeeIDs whose stored value is true, e.g. {5:true, 7:false, 9:true} gives [5,
        /// 9]; this can include -1 for Open Shift.
        /// </summary>
        public int[] GetSelected()
        {
            return _selected.Where(b => b.Value).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;

            Helper.ActionWrapper(context, () =>
            {

                // A new row is built when the position has no cached view or no view was passed
                // in. Otherwise the cached view for this position is returned in place of
                // convertView.
                if (!views.ContainsKey(position) || view == null)
                {
                    if (_timeCardList == null)
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.LvEmployeeRow, null);
                    }
                    else
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.LvApproveList, null);
                    }
                    holder = null;
                    holder = new ViewHolder();

                    holder.Name = view.FindViewById<TextView>(Resource.Id.name);
                    holder.EmployeeProfilePic = view.FindViewById<ImageView>(Resource.Id.imgProfilePic);
                    holder.ck1 = view.FindViewById<CheckBox>(Resource.Id.checkBox1);
                    holder.Layout = view.FindViewById<RelativeLayout>(Resource.Id.rlMain);
                    // Initial check state comes from _selected, so rows rebuilt after a cache
                    // clear show the stored selection.
                    holder.ck1.Checked = _selected.ContainsKey(item.EmployeeID) ? _selected[item.EmployeeID] : false;

                    holder.Name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                    if (_timeCardList != null)
                    {
                        holder.Hours = view.FindViewById<TextView>(Resource.Id.txtHours);
                        holder.ApprovedButton = view.FindViewById<ImageView>(Resource.Id.approveMark);
                        holder.ExceptionCount = view.FindViewById<TextView>(Resource.Id.exceptionCount);
                        holder.ExceptionsIcon = view.FindViewById<ImageView>(Resource.Id.exceptionsIcon);
                        holder.ExceptionWarninsgRL = view.FindViewById<RelativeLayout>(Resource.Id.exceptionWarningRl);
                        
                        holder.ExceptionCount.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
                        holder.Hours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    }

                    holder.Name.Text = item.Name;

                    var res = context.Resources;

                    // First directory entry with this EmployeeID and non-null image bytes is
                    // decoded and drawn as a circle. Open Shift (ID -1) gets a fixed drawable
                    // instead.
                    var list = employeeDirectory.Where(check => check.EmployeeID.Equals(item.EmployeeID) && check.Image != null).ToList();
                    if (list.Count > 0)
                    {
                        var bytes = list.ElementAt(0).Image;

                        var image = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);

                        RoundedBitmapDrawable circleBitmap = RoundedBitmapDrawableFactory.Create(res, image);
                        circleBitmap.Circular = true;

                        holder.EmployeeProfilePic.SetImageDrawable(circleBitmap);
                        holder.EmployeeProfilePic.SetScaleType(ImageView.ScaleType.FitXy);

                    }
                    else
                    {
                        if (item.EmployeeID == -1)
                        {
                            holder.EmployeeProfilePic.SetBackgroundResource(Resource.Drawable.noun_156733_cc);
                            holder.EmployeeProfilePic.SetScaleType(ImageView.ScaleType.FitXy);

                        }

                    }
                    if (_timeCardList != null)
                    {
                        var timeCardItem = _timeCardList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);
                        // Exception badge shows only when a time card exists and its count is
                        // non-zero; otherwise the whole warning block is hidden.
                        if (timeCardItem != null && timeCardItem.ExceptionCount != 0)
                        {
                            holder.ExceptionCount.Text = timeCardItem.ExceptionCount.ToString();
                            holder.ExceptionWarninsgRL.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            holder.ExceptionWarninsgRL.Visibility = ViewStates.Gone;
                        }

                        if (timeCardItem != null && timeCardItem.Hours != null)
                        {
                            holder.Hours.Visibility = ViewStates.Visible;
                            // Minutes format shows hours and minutes via TimeTools. Otherwise
                            // decimal hours are rounded to two places, e.g. 7.456 becomes "Hours
                            // 7.46".
                            if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                            {
                                holder.Hours.Text = "Hours: " + TimeTools.GetHoursAndMinutesFromDecimalHours((decimal)timeCardItem.Hours);
                            }
                            else
                            {
                                var rhours = Math.Round((double)timeCardItem.Hours, 2);
                                holder.Hours.Text = "Hours " + rhours.ToString();
                            }

                            // Approval mark is set only when the time card has hours; with no
                            // hours it keeps the layout's own visibility.
                            if (timeCardItem.Approved)
                            {
                                holder.ApprovedButton.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                holder.ApprovedButton.Visibility = ViewStates.Gone;
                            }
                        }
                        else
                        {
                            holder.Hours.Text = "";
                            holder.Hours.Visibility = ViewStates.Gone;
                        }
                    }

                    if (!ShowCheckMark)
                    {
                        holder.ck1.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // The EmployeeID goes under a keyed tag and the holder under the plain
                        // Tag, so the click handler can recover both from the sender.
                        holder.ck1.SetTag(Resource.String.employee_list_check_tag, item.EmployeeID);
                        holder.ck1.Tag = holder;

                        // Removing before adding keeps one subscription per checkbox, so a click
                        // never runs the handler twice.
                        holder.ck1.Click -= Checkbox_Event;
                        holder.ck1.Click += Checkbox_Event;
                    }
                    view.Tag = holder;
                    // Without caching, each GetView would rebuild the row and re-read its state.
                    views[position] = view; //-------------IMPORTANT STEP
                }
                else
                {
                    view = views[position];
                }
                SetBackgroundColor(holder);
                // Leaves the shared holder field pointing at the holder of the row being returned.
                holder = (ViewHolder)view.Tag;
            }, null, null);
            return view;
        }

        private void Checkbox_Event(object sender, EventArgs e)
        {
            // The work runs through Helper.Debounce with 350.
            Helper.Debounce(() =>
            {
                var holder = (ViewHolder)((CheckBox)sender).Tag;
                var empID = (int)holder.ck1.GetTag(Resource.String.employee_list_check_tag);
                // Schedule edit allows one selection: a click on a different row unchecks the
                // earlier checkbox, greys its layout and sets its entry to false before the new
                // row becomes the tracked one.
                if (isScheduleEdit)
                {
                    if (prevCheckbox == null || prevCheckbox == holder.ck1)
                    {
                        prevCheckbox = holder.ck1;
                        prevLayout = holder.Layout;
                        prevEmpID = empID;
                    }
                    else
                    {
                        prevLayout.SetBackgroundColor(context.Resources.GetColor(Resource.Color.zalrotro_grayoutline));
                        prevCheckbox.Checked = false;

                        _selected[prevEmpID] = prevCheckbox.Checked;

                        prevLayout = holder.Layout;
                        prevCheckbox = holder.ck1;
                        prevEmpID = empID;
                    }
                }

                // Stores the checkbox's state after the click, whether it is now checked or
                // unchecked.
                _selected[empID] = holder.ck1.Checked;
                // Updates whichever static selection label is set, e.g. "3 of 12 selected", where
                // 12 is the filtered row count.
                if (SvScheduleEmployeeSelectionActivity.itemsSelectedTV != null)
                {
                    SvScheduleEmployeeSelectionActivity.selectedCount = _selected.Where(y => y.Value).Count();
                    SvScheduleEmployeeSelectionActivity.itemsSelectedTV.Text = $"{ SvScheduleEmployeeSelectionActivity.selectedCount.ToString() } of { items.Count.ToString() } selected";
                }

                if (SvScheduleFragment._itemsSelectedTV != null)
                {
                    SvScheduleFragment._selectedCount = _selected.Where(y => y.Value).Count();
                    SvScheduleFragment._itemsSelectedTV.Text = $"{ SvScheduleFragment._selectedCount.ToString() } of { items.Count.ToString() } selected";
                }

                SetBackgroundColor(holder);
            }, 350);
        }

        /// <summary>
        /// Checked rows get the active colour and the rest get the grey outline colour.
        /// </summary>
        private void SetBackgroundColor(ViewHolder holder)
        {
            if (holder.ck1.Checked)
            {
                holder.Layout.SetBackgroundColor(context.Resources.GetColor(Resource.Color.zalrotro_activeitem));
            }
            else
            {
                holder.Layout.SetBackgroundColor(context.Resources.GetColor(Resource.Color.zalrotro_grayoutline));
            }
        }

        /// <summary>
        /// Clearing the cache forces every row to rebuild with the new time card data on the next
        /// draw.
        /// </summary>
        public void RefillTImeCardList(List<TimeCardList> timeCardList)
        {

            this._timeCardList = timeCardList;
            views.Clear();

            this.NotifyDataSetChanged();
        }

        public void ResetSelected()
        {

            // Keeps every key but sets each value to false. Clearing the cache then rebuilds rows
            // so their checkboxes read the reset state.
            _selected = _selected.ToDictionary(p => p.Key, p => false);
            views.Clear();

            this.NotifyDataSetChanged();
        }

        public void SetItems(string filterValue, string searchBy, List<Employee> employeeList)
        {
            // An empty filter keeps the given list itself, not a copy.
            if (string.IsNullOrEmpty(filterValue))
            {
                items = employeeList;
            }
            else
            {
                var filteredEmployees = new List<Employee>();

                // Matching is case-insensitive. "Name" and "Employee #" match anywhere in the
                // text; Last, First, Job and the cost center match at the start. An unknown
                // searchBy yields an empty list.
                switch (searchBy)
                {
                    case "All":
                        foreach (var item in employeeList)
                        {
                            // "All" accepts a match from any of the single-field criteria below.
                            if ((item != null && !string.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(filterValue.ToLower())) ||
                              (!string.IsNullOrEmpty(item.EmployeeNumer) && item.EmployeeNumer.ToLower().Contains(filterValue.ToLower())) ||
                              (!string.IsNullOrEmpty(item.Name) && item.Name.Split(',').First().Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())) ||
                              (!string.IsNullOrEmpty(item.Name) && item.Name.Split(',').Last().Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())) ||
                              (!string.IsNullOrEmpty(item.Job) && item.Job.ToLower().StartsWith(filterValue.ToLower())) ||
                              (!string.IsNullOrEmpty(item.CostCenter1) && item.CostCenter1.ToLower().StartsWith(filterValue.ToLower())))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    case "Name":
                        foreach (var item in employeeList)
                        {
                            if (item != null && !string.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(filterValue.ToLower()))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    case "Employee #":
                        foreach (var item in employeeList)
                        {
                            if (item != null && !string.IsNullOrEmpty(item.EmployeeNumer) && item.EmployeeNumer.ToLower().Contains(filterValue.ToLower()))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    case "Last":
                        foreach (var item in employeeList)
                        {
                            // Last is the text before the first comma with spaces removed, e.g.
                            // "Doe, Jane" gives "doe". A name with no comma is matched whole.
                            if (item != null && !string.IsNullOrEmpty(item.Name) && item.Name.Split(',').First().Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    case "First":
                        foreach (var item in employeeList)
                        {
                            // First is the text after the last comma with spaces removed, e.g.
                            // "Doe, Jane" gives "jane", so the filter "ja" matches.
                            if (item != null && !string.IsNullOrEmpty(item.Name) && item.Name.Split(',').Last().Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    case "Job":
                        foreach (var item in employeeList)
                        {
                            if (item != null && !string.IsNullOrEmpty(item.Job) && item.Job.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                filteredEmployees.Add(item);
                            }
                        }
                        break;
                    default:
                        // Any other searchBy matches the first cost center only when it equals the
                        // configured cost center label.
                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1) && searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                        {
                            foreach (var item in employeeList)
                            {
                                if (item != null && !string.IsNullOrEmpty(item.CostCenter1) && item.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                {
                                    filteredEmployees.Add(item);
                                }
                            }
                        }
                        break;
                }

                // In the schedule selection activity, Open Shift is put back at the top even if it
                // did not match the filter. Any matched copy is removed first so it appears once.
                if (context.ToString().Contains(@"SvScheduleEmployeeSelectionActivity"))
                {
                    Employee openShift = new Employee() { EmployeeID = -1, Name = "Open Shift" };
                     filteredEmployees.RemoveAll(x => x.EmployeeID == -1);
                    filteredEmployees.Insert(0, openShift);

                }
                items = filteredEmployees;
            }
            
        }

        /// <summary>
        /// Reads all directory rows sorted by LastName; the connection is disposed when the read
        /// ends.
        /// </summary>
        private List<EmployeeDirectory> GetList()
        {
            using (SQLiteConnection conn = new Shared.DataAccess.DataContext().GetDataContextConnection())
            {

                return conn.Table<EmployeeDirectory>().OrderBy(a => a.LastName).ToList();
            }
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can be stored as an Android view Tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public ImageView ApprovedButton { get; set; }
            public ImageView EmployeeProfilePic { get; set; }
            public CheckBox ck1 { get; set; }
            public TextView Hours { get; set; }
            public TextView Name { get; set; }
            public RelativeLayout Layout { get; set; }
            public RelativeLayout ExceptionWarninsgRL { get; set; }
            public TextView ExceptionCount { get; set; }
            public ImageView ExceptionsIcon { get; set; }
        }
    }
}
