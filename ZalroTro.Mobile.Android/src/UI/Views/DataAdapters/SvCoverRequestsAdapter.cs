/*
 * Binds each schedule item of a Telerik list to a card that shows the schedule's date, times,
 * hours and color, the employee who asked for cover, and one checkbox row per distinct employee
 * offering to cover that shift. Checking a row adds its cover request ID to a shared selection
 * list, dims and disables the card's other rows, and shows the activity's decline/approve bar
 * while the selection is non-empty. Each bound card's rows are stored in _employeeCheckBoxViews
 * under a running position counter. The checkboxes carry that counter as a tag, so a click can
 * find the rows beside it. When a recycled holder is bound again, its old entry is dropped.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.JavaModels;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// The list's items are the TimeClockSchedule objects passed to the base constructor; cover
    /// requests are matched to them by TimeClockScheduleID at bind time.
    /// </summary>
    public class SvCoverRequestsAdapter : ListViewDataSourceAdapter
    {
        Activity _context;
        List<TimeClockScheduleCoverRequest> _coverRequests;
        /// <summary>
        /// Rebuilt on every bind for the card being bound, keyed by cover request ID, with one
        /// entry per distinct covering employee.
        /// </summary>
        Dictionary<int, EmployeeDirectory> _employees;
        List<EmployeeDirectory> _empDirectory;
        /// <summary>
        /// Cover request IDs picked with the checkboxes, across all cards; the decline/approve bar
        /// is visible exactly while this list has entries.
        /// </summary>
        public List<int> _selectedCoverRequest;
        /// <summary>
        /// Maps a card's position counter to that card's rows, keyed by EmployeeID, so a checkbox
        /// click can reach the rows beside it.
        /// </summary>
        Dictionary<int, Dictionary<int, View>> _employeeCheckBoxViews;
        SvScheduleRequestPopup _scheduleRequestDetailsPopup;
        /// <summary>
        /// Counter that goes up once per successful bind rather than the list index; it becomes the
        /// key into _employeeCheckBoxViews and the holder_position tag.
        /// </summary>
        int _position;
        /// <summary>
        /// Side length in pixels of the square initials badge, converted from 52 dp once here so
        /// each bind reuses it.
        /// </summary>
        int _heightAndWidthRL;

        public SvCoverRequestsAdapter(Activity context, List<TimeClockScheduleCoverRequest> coverRequests, List<TimeClockSchedule> tcSchedules) : base(tcSchedules)
        {
            _context = context;
            _coverRequests = coverRequests;
            _employeeCheckBoxViews = new Dictionary<int, Dictionary<int, View>>();
            _empDirectory = Helper.GetEmployeeDirectoryList();
            _selectedCoverRequest = new List<int>();
            _heightAndWidthRL = Helper.ConvertDpToPixel(_context, 52.0f);
        }

        /// <summary>
        /// Returns the position itself, so an item's identity is its index.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The layout is inflated without a parent, and every cell of this adapter uses the same
        /// holder type whatever viewType is.
        /// </summary>
        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            var view = _context.LayoutInflater.Inflate(Resource.Layout.fragSvAwaitingLstViewsCell, null);
            SvCoverRequestsAdapterViewHolder awaitingAppHolder = new SvCoverRequestsAdapterViewHolder(view);
            return awaitingAppHolder;
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            // The first matching request names the requester, so each schedule given to the
            // adapter needs at least one cover request.
            var schedule = (TimeClockSchedule)entity;
            var coverRequests = _coverRequests.Where(x => x.TimeClockScheduleID == schedule.TimeClockScheduleID).ToList();
            var reqEmp = _empDirectory.Where(x => x.EmployeeID == coverRequests[0].RequesterEmployeeID).FirstOrDefault();

            // If the requester is not in the employee directory, nothing is bound and _position
            // does not advance.
            if (null != reqEmp)
            {
                SvCoverRequestsAdapterViewHolder schedAdapterHolder = (SvCoverRequestsAdapterViewHolder)viewHolder;

                // A covering employee already present among the values is skipped, so an employee
                // who appears in several requests for this shift gets one row, keyed by the first
                // of those request IDs.
                _employees = new Dictionary<int, EmployeeDirectory>();
                foreach (var requestItem in coverRequests)
                {
                    var empDir = _empDirectory.Where(x => x.EmployeeID == requestItem.EmployeeID).FirstOrDefault();
                    if (null != empDir && !_employees.Values.Contains(empDir))
                    {
                        _employees.Add(requestItem.TimeClockScheduleCoverRequestID, empDir);
                    }
                }

                var viewHolders = new Dictionary<int, View>();
                int count = 0;
                // Rows from an earlier bind of this recycled holder are cleared before the current
                // schedule's rows are added.
                schedAdapterHolder.EmployeesLL.RemoveAllViews();
                if (null != _employees)
                {
                    foreach (var emp in _employees)
                    {
                        View empView = _context.LayoutInflater.Inflate(Resource.Layout.fragSvApRqEmpView, null);
                        TextView empName = empView.FindViewById<TextView>(Resource.Id.txtvEmpName);
                        ImageView empImage = empView.FindViewById<ImageView>(Resource.Id.img_cellImage);
                        TextView empNumber = empView.FindViewById<TextView>(Resource.Id.txtv_cellSubTitle);
                        CheckBox checkBox = empView.FindViewById<CheckBox>(Resource.Id.checkboxCovering);
                        View divider = empView.FindViewById<View>(Resource.Id.divider);
                        FrameLayout frame = empView.FindViewById<FrameLayout>(Resource.Id.empImageFL);

                        // The tags carry everything the click handler needs: the row's EmployeeID
                        // under req_id_to_remove, the card's counter under holder_position, and
                        // the cover request ID under p_key.
                        checkBox.SetTag(Resource.String.req_id_to_remove, emp.Value.EmployeeID);
                        checkBox.SetTag(Resource.String.holder_position, _position);
                        checkBox.SetTag(Resource.String.p_key, emp.Key);
                        checkBox.Click += (sender, e) =>
                        {
                            Helper.ActionWrapper(_context, () =>
                            {
                                CheckBox cb = (CheckBox)sender;
                                int selectedID = (int)cb.GetTag(Resource.String.req_id_to_remove);
                                int pos = (int)cb.GetTag(Resource.String.holder_position);
                                int key = (int)cb.GetTag(Resource.String.p_key);

                                // Follows cb.Checked, so the list and the checkbox stay in step.
                                if (!cb.Checked)
                                {
                                    _selectedCoverRequest.Remove(key);
                                }
                                else if (!_selectedCoverRequest.Contains(key))
                                {
                                    _selectedCoverRequest.Add(key);
                                }
                                // Looks up the clicked card's rows through the counter stored on
                                // the checkbox, not the list index.
                                var dic = _employeeCheckBoxViews[pos];
                                for (int i = 0; i < dic.Count; i++)
                                {
                                    var v = dic.ElementAt(i).Value;
                                    var overlay = v.FindViewById<RelativeLayout>(Resource.Id.empOverlyRL);
                                    var checkb = v.FindViewById<CheckBox>(Resource.Id.checkboxCovering);

                                    // Unchecking restores every row. Checking dims and disables
                                    // every row whose EmployeeID differs from the clicked one and
                                    // leaves the clicked row as it is, so a card can have at most
                                    // one checked row at a time.
                                    if (!cb.Checked)
                                    {
                                        overlay.Alpha = 1.0f;
                                        checkb.Enabled = true;
                                        checkb.Clickable = true;
                                    }
                                    else if (cb.Checked && dic.ElementAt(i).Key != selectedID)
                                    {
                                        overlay.Alpha = 0.5f;
                                        checkb.Enabled = false;
                                        checkb.Clickable = false;
                                    }
                                }

                                // Each click sets the activity's static decline/approve bar from
                                // the shared selection, so a selection on any card keeps the bar
                                // shown.
                                if (_selectedCoverRequest?.Any() == true)
                                {
                                    SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Gone;
                                }
                            });
                        };
                        empName.Text = emp.Value.LastName + ", " + emp.Value.FirstName;
                        empNumber.Text = emp.Value.EmployeeNumber;
                        // A stored image is decoded into a circular drawable; without one, a
                        // centered 52 dp initials badge is placed in the row's frame instead.
                        if (null != emp.Value.Image)
                        {
                            Bitmap imageBitmap = BitmapFactory.DecodeByteArray(emp.Value.Image, 0, emp.Value.Image.Length);
                            RoundedBitmapDrawable imageDrawable = RoundedBitmapDrawableFactory.Create(_context.Resources, imageBitmap);
                            imageDrawable.Circular = true;
                            empImage.SetImageDrawable(imageDrawable);
                            empImage.SetScaleType(ImageView.ScaleType.FitXy);
                        }
                        else
                        {
                            RelativeLayout.LayoutParams layoutRelativeParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                            layoutRelativeParams.AddRule(LayoutRules.CenterInParent);

                            RelativeLayout initialsLayout = new RelativeLayout(_context);
                            initialsLayout.LayoutParameters = layoutRelativeParams;

                            UITools.SetEmployeeInitials(_context, emp.Value, initialsLayout);

                            frame.AddView(initialsLayout);
                        }
                        checkBox.Visibility = ViewStates.Visible;
                        empName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                        empNumber.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                        // Hides the divider of the last row only; with three employees, count runs
                        // 0, 1, 2 and the row at 2 loses its divider.
                        if (count == _employees.Count() - 1)
                        {
                            divider.Visibility = ViewStates.Gone;
                        }

                        // Keyed by EmployeeID so that the click handler can compare each key with
                        // the req_id_to_remove tag.
                        viewHolders[emp.Value.EmployeeID] = empView;
                        // Rows are appended to EmployeesLL, which is cleared above before
                        // each bind.
                        schedAdapterHolder.EmployeesLL.AddView(empView);
                        count++;
                    }
                }
                schedAdapterHolder.ParentLL.SetBackgroundResource(Resource.Drawable.rect_box);
                // A recycled holder still carries the counter from its previous bind, so that
                // card's stale row map is removed before the new one is stored under the current
                // counter.
                var oldPos = schedAdapterHolder.ParentLL.GetTag(Resource.String.holder_position);
                if (null != oldPos)
                {
                    _employeeCheckBoxViews.Remove((int)oldPos);
                }
                schedAdapterHolder.ParentLL.SetTag(Resource.String.holder_position, _position);
                _employeeCheckBoxViews[_position] = viewHolders;

                schedAdapterHolder.Schedule = schedule;
                // Mutate gives this cell its own drawable state, so changing the color does not
                // recolor other views that share the same background resource.
                GradientDrawable colorPriorityCriteria = (GradientDrawable)schedAdapterHolder.ColorSchedView.Background.Mutate();
                // A stored code lacks the leading "#", so "FF5722" becomes "#FF5722"; an empty or
                // null code falls back to the fixed default color.
                var colorCode = string.IsNullOrEmpty(schedule.ColorCode) ? "#0288D2" : "#" + schedule.ColorCode;
                colorPriorityCriteria.SetColor((int)Color.ParseColor(colorCode));

                schedAdapterHolder.ScheduleDateTV.Text = schedule.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                // Both times are formatted using the hour-format setting read from the app's
                // settings.
                schedAdapterHolder.StartTimeTV.Text = TimeTools.GetTimeFormat(schedule.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
                schedAdapterHolder.EndTimeTV.Text = TimeTools.GetTimeFormat(schedule.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
                schedAdapterHolder.Divider.Visibility = ViewStates.Gone;

                if (null != reqEmp)
                {
                    schedAdapterHolder.EmpName.Text = reqEmp.LastName + ", " + reqEmp.FirstName;
                    schedAdapterHolder.EmpNumber.Text = reqEmp.EmployeeNumber;
                    schedAdapterHolder.CheckBox.Visibility = ViewStates.Gone;

                    // The initials badge from an earlier bind is kept as a tag on the frame, so it
                    // can be removed here before this bind adds a new badge or sets an image.
                    var oldBadge = schedAdapterHolder.EmployeeImageFL.GetTag(Resource.String.p_key) as View;
                    if (null != oldBadge)
                    {
                        schedAdapterHolder.EmployeeImageFL.RemoveView(oldBadge);
                        schedAdapterHolder.EmployeeImageFL.SetTag(Resource.String.p_key, null);
                    }

                    if (null != reqEmp.Image)
                    {
                        Bitmap imageBitmap = BitmapFactory.DecodeByteArray(reqEmp.Image, 0, reqEmp.Image.Length);
                        RoundedBitmapDrawable imageDrawable = RoundedBitmapDrawableFactory.Create(_context.Resources, imageBitmap);
                        imageDrawable.Circular = true;
                        schedAdapterHolder.EmpIV.SetImageDrawable(imageDrawable);
                        schedAdapterHolder.EmpIV.SetScaleType(ImageView.ScaleType.FitXy);
                    }
                    else
                    {
                        RelativeLayout.LayoutParams layoutRelativeParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                        layoutRelativeParams.AddRule(LayoutRules.CenterInParent);

                        RelativeLayout initialsLayout = new RelativeLayout(_context);
                        initialsLayout.LayoutParameters = layoutRelativeParams;

                        UITools.SetEmployeeInitials(_context, reqEmp, initialsLayout);

                        // The badge from the previous bind is removed above before this one is added.
                        schedAdapterHolder.EmployeeImageFL.AddView(initialsLayout);
                        schedAdapterHolder.EmployeeImageFL.SetTag(Resource.String.p_key, initialsLayout);
                    }
                }

                DateTime dtStart = schedule.StartTime.DateTime;
                DateTime dtEnd = schedule.EndTime.DateTime;
                // Hours are end minus start in the schedules' own offsets. With "#.##", 9:00 to
                // 17:30 gives "8.5", 7 h 20 min gives "7.33", and a zero-length shift gives an
                // empty string.
                var dtReturn = (dtEnd.Subtract(dtStart));
                schedAdapterHolder.HoursValueTV.Text = dtReturn.TotalHours.ToString("#.##");


                // The popup is built from the texts already bound into this holder, and the show
                // call is passed through Helper.Debounce with a value of 350.
                schedAdapterHolder.QuickViewIV.Click += delegate
                {
                    Helper.Debounce(() =>
                    {
                        _scheduleRequestDetailsPopup = new SvScheduleRequestPopup(_context, schedAdapterHolder, schedAdapterHolder.StartTimeTV.Text, schedAdapterHolder.EndTimeTV.Text, schedAdapterHolder.ScheduleDateTV.Text);
                        _scheduleRequestDetailsPopup.Show();
                    }, 350d);
                };

                // Advanced only after a full bind, so the next bound card gets a new key in
                // _employeeCheckBoxViews.
                _position++;
            }
        }

    }

    /// <summary>
    /// Holds one card's child views. The requester fields use the same view IDs that the employee
    /// row layout uses for its own name, image, number, checkbox and divider.
    /// </summary>
    public class SvCoverRequestsAdapterViewHolder : ListViewHolder
    {
        public View ColorSchedView { get; set; }
        public TextView ScheduleDateTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public ImageView QuickViewIV { get; set; }
        public LinearLayout EmployeesLL { get; set; }
        public LinearLayout ParentLL { get; set; }
        public TextView EmpName { get; set; }
        public ImageView EmpIV { get; set; }
        public TextView EmpNumber { get; set; }
        public CheckBox CheckBox { get; set; }
        public TimeClockSchedule Schedule { get; set; }
        public View Divider { get; set; }
        public FrameLayout EmployeeImageFL { get; set; }

        /// <summary>
        /// Child views are looked up and their fonts set once, when the cell is inflated, so each
        /// bind only sets text, images and visibility.
        /// </summary>
        public SvCoverRequestsAdapterViewHolder(View view) : base(view)
        {
            ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedule);
            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDateTV);
            StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTimeValueTV);
            DashTV = view.FindViewById<TextView>(Resource.Id.dashTV);
            EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTimeValueTV);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTV);
            HourTV = view.FindViewById<TextView>(Resource.Id.hourTV);
            QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickViewIV);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.employeesLL);
            ParentLL = view.FindViewById<LinearLayout>(Resource.Id.parentLL);
            EmpName = view.FindViewById<TextView>(Resource.Id.txtvEmpName);
            EmpIV = view.FindViewById<ImageView>(Resource.Id.img_cellImage);
            EmpNumber = view.FindViewById<TextView>(Resource.Id.txtv_cellSubTitle);
            CheckBox = view.FindViewById<CheckBox>(Resource.Id.checkboxCovering);
            Divider = view.FindViewById<View>(Resource.Id.divider);
            EmployeeImageFL = view.FindViewById<FrameLayout>(Resource.Id.empImageFL);
            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmpName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmpNumber.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }
    }
}
