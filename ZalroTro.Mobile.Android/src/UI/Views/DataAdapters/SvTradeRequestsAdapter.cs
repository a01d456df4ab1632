/*
 * Feeds a Telerik list of time clock schedules that carry trade requests. Each card shows the
 * schedule and its owner, with one block stacked below it for each employee the schedule could be
 * traded with. The adapter gets the schedules as its data source plus flat lists of trade requests
 * and trade-with schedules, and binding matches them to a card by schedule ID. Employees are
 * looked up in a directory that is loaded once in the constructor. Ticking a checkbox records the
 * request ID in the shared _selectedTradeRequest list, dims the other blocks of that card, and
 * shows or hides the approve/decline bar of SvScheduledRequestsActivity. A second view-holder type
 * caches the views of an archive item layout and applies the font to its text fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.UI.JavaModels;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using View = Android.Views.View;
using ZalroTro.Presentation.Mobile;
using Com.Telerik.Widget.List;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// Caches the child views of an archive request item so binding code can reach them without
    /// repeated lookups; it pairs a first schedule with the second schedule it is traded against.
    /// </summary>
    public class SvTradeArchiveRequestsAdapterViewHolder : ListViewHolder
    {
        //color of the first schedule
        public View ColorSchedView { get; set; }
        //date of the schedule
        public TextView ScheduleDateTV { get; set; }
        //start time
        public TextView StartTimeTV { get; set; }
        //dash that splits start and end time
        public TextView DashTV { get; set; }
        //end time
        public TextView EndTimeTV { get; set; }
        //total hours
        public TextView HoursValueTV { get; set; }
        //hour lbl
        public TextView HourTV { get; set; }
        //status
        public ImageView StatusIV { get; set; }
        //LL where in all the employee requests to trade will be stored
        public LinearLayout EmployeesLL { get; set; }

        //the requester picture
        public ImageView RequesterIV { get; set; }

        //date of the second schedule
        public TextView SecondScheduleDateTV { get; set; }
        //start time
        public TextView SecondScheduleStartTimeText { get; set; }
        public TextView SecondScheduledashTV { get; set; }
        //end time
        public TextView SecondScheduleEndTimeText { get; set; }
        //the image of the requestee
        public ImageView SecondScheduleRequesterIV { get; set; }
        //hour lbl
        public TextView SecondScheduleHourTV { get; set; }
        //total hours
        public TextView SecondScheduleHoursValuePopupTV { get; set; }
        //schedule being traded with
        public ImageView TradeWithIV { get; set; }
        //picture that shows the status of the trade request
        public ImageView StatusBetweenTradesIV { get; set; }

        //to store the schedule of the current viewholder
        public TimeClockSchedule Schedule { get; set; }

        //number of employees that the schedule is traded with
        public Button AdditionalEmpBubble { get; set; }
        //RL where the requester's employee information will be stored
        public RelativeLayout RequesterEmployeeInitialsRL { get; set; }

        //RL where the requestee's employee information will be stored
        public RelativeLayout RequesteeEmployeeInitialsRL { get; set; }

        //RL where the original schedule data will be stored
        public RelativeLayout SecondScheduleRL { get; set; }
        //LL where in all the employees that rejected the trade will be stored
        public LinearLayout DeclinedEmployeeParentLL { get; set; }

        //FrameLayout where the images of all employees are stored
        public FrameLayout EmployeeImagesFL { get; set; }

        /// <summary>
        /// Resolves every child view from the inflated item by resource ID and then applies the
        /// CeraMedium typeface, so the view must come from a layout that contains all of these IDs,
        /// or the typeface calls fail on a null view.
        /// </summary>
        public SvTradeArchiveRequestsAdapterViewHolder(View view) : base(view)
        {
            ColorSchedView = view.FindViewById<View>(Resource.Id.color_sched_view);
            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDateTV);
            StartTimeTV = view.FindViewById<TextView>(Resource.Id.ssStartTimeText);
            DashTV = view.FindViewById<TextView>(Resource.Id.dashTV);
            EndTimeTV = view.FindViewById<TextView>(Resource.Id.ssEndTimeText);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTVArchive);
            HourTV = view.FindViewById<TextView>(Resource.Id.hourTV);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.employeesLLArchive);
            RequesterIV = view.FindViewById<ImageView>(Resource.Id.user_picIVArchive);
            AdditionalEmpBubble = view.FindViewById<Button>(Resource.Id.additionalEmpBubbleArchive);
            StatusIV = view.FindViewById<ImageView>(Resource.Id.statusArchiveIV);
            RequesterEmployeeInitialsRL = view.FindViewById<RelativeLayout>(Resource.Id.employeInitialsRLArchive);
            SecondScheduleDateTV = view.FindViewById<TextView>(Resource.Id.tradeWithScheduleDateTVArchive);
            SecondScheduleStartTimeText = view.FindViewById<TextView>(Resource.Id.tradeWithScheduleStartTimeArchive);
            SecondScheduledashTV = view.FindViewById<TextView>(Resource.Id.tradeWithDashArchive);
            SecondScheduleEndTimeText = view.FindViewById<TextView>(Resource.Id.tradeWithScheduleEndTimeArchive);
            SecondScheduleRequesterIV = view.FindViewById<ImageView>(Resource.Id.tradeWithScheduleRequesterIVArchive);
            SecondScheduleHourTV = view.FindViewById<TextView>(Resource.Id.tradeWithHourTVArchive);
            SecondScheduleHoursValuePopupTV = view.FindViewById<TextView>(Resource.Id.tradeWithHoursValueTVArchive);
            SecondScheduleRL = view.FindViewById<RelativeLayout>(Resource.Id.tradeWithScheduleRLArchive);
            TradeWithIV = view.FindViewById<ImageView>(Resource.Id.transferIV);
            StatusBetweenTradesIV = view.FindViewById<ImageView>(Resource.Id.statusArchiveIV);
            RequesteeEmployeeInitialsRL = view.FindViewById<RelativeLayout>(Resource.Id.requesteeEmployeeInitialsRLArchive);
            DeclinedEmployeeParentLL = view.FindViewById<LinearLayout>(Resource.Id.declinedEmployeeParentLLArchive);
            EmployeeImagesFL = view.FindViewById<FrameLayout>(Resource.Id.employeImageFL);

            // Only the time, date and hour labels of both schedules get the custom font; images,
            // layouts and the bubble button keep their defaults.
            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            SecondScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SecondScheduleStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SecondScheduledashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SecondScheduleEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SecondScheduleHourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SecondScheduleHoursValuePopupTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }
    }

    /// <summary>
    /// Binds each TimeClockSchedule card with its trade requests; cards are created from the
    /// sv_request_archive_item layout and employee blocks from sv_requests_employee_detail.
    /// </summary>
    public class SvTradeRequestsAdapter : ListViewDataSourceAdapter
    {
        /// <summary>
        /// Cast from the constructor's Context, so the adapter must be created with an Activity; it
        /// supplies the LayoutInflater, resources and settings.
        /// </summary>
        readonly Activity _context;
        /// <summary>
        /// Flat list of all trade requests; each card picks its own by TimeClockScheduleID.
        /// </summary>
        readonly List<TimeClockScheduleTradeRequest> _tradeRequests;
        /// <summary>
        /// Schedules offered in exchange; each request must have a match here by
        /// TradeWithTimeClockScheduleID, because binding uses First() and throws otherwise.
        /// </summary>
        readonly List<TimeClockSchedule> _tradeWithSchedules;
        /// <summary>
        /// Rebuilt on every bind as the distinct directory entries of the current card's trade
        /// partners.
        /// </summary>
        private List<EmployeeDirectory> _employees;
        /// <summary>
        /// Loaded once in the constructor; binding looks up both trade partners and the schedule
        /// owner here.
        /// </summary>
        private List<EmployeeDirectory> _empDirectory;
        /// <summary>
        /// Maps schedule ID to a map of employee ID to that employee's block view. Rebinding a card
        /// replaces its inner map, so the checkbox handler always sees the blocks of the latest
        /// bind.
        /// </summary>
        private Dictionary<int, Dictionary<int, View>> _employeeCheckBoxViews;

        /// <summary>
        /// Keeps the most recent quick-view popup opened from a card.
        /// </summary>
        private SvScheduleRequestPopup _scheduleRequestDetailsPopup;

        int _position;
        int _heightAndWidthRL;
        /// <summary>
        /// Request IDs currently checked across all cards. The click handler never adds an ID
        /// twice, and an empty list hides the approve/decline bar.
        /// </summary>
        public List<int> _selectedTradeRequest;

        /// <summary>
        /// tcSchedules goes to the base class as the list's items, so each entity bound later is
        /// one of these schedules.
        /// </summary>
        public SvTradeRequestsAdapter(Context context, List<TimeClockScheduleTradeRequest> tradeRequests, List<TimeClockSchedule> tcSchedules, List<TimeClockSchedule> tradeWithSchedules) : base(tcSchedules)
        {
            _context = (Activity)context;
            _tradeRequests = tradeRequests;
            _tradeWithSchedules = tradeWithSchedules;
            _employeeCheckBoxViews = new Dictionary<int, Dictionary<int, View>>();
            _selectedTradeRequest = new List<int>();
            // Read once here; employees added to the directory later will not appear until a new
            // adapter is built.
            _empDirectory = Helper.GetEmployeeDirectoryList();
            // 52 dp converted to pixels for the current screen density; used as both width and
            // height of the initials circle.
            _heightAndWidthRL = Helper.ConvertDpToPixel(_context, 52);
        }


        /// <summary>
        /// Returns the position itself, boxed as a Java object, not the schedule at that position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// The position doubles as the ID, so IDs are not stable when the list changes order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// Every card uses the same layout regardless of viewType.
        /// </summary>
        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with a null root, so the item gets no layout params from a parent at this
            // point.
            View itemView = _context.LayoutInflater.Inflate(Resource.Layout.sv_request_archive_item, null);

            return new SvTradeRequestsAdapterViewHolder(itemView);
        }


        /// <summary>
        /// Fills a card in two parts: first it builds one block per trade partner inside
        /// EmployeesLL, then it fills the card header with the schedule's own color, times, owner
        /// and hours.
        /// </summary>
        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var item = (TimeClockSchedule)entity;
            // Taken before the null check, so a null entity would already fail in this lambda.
            var tradeRequests = _tradeRequests.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();
            var holder = (SvTradeRequestsAdapterViewHolder)viewHolder;

            //To load the information of the corresponding schedule

            if (item != null)
            {
                // Collects trade partners without duplicates. The directory returns the same
                // object for the same ID, so Contains catches an employee named by several
                // requests; IDs not found in the directory are skipped.
                _employees = new List<EmployeeDirectory>();

                foreach (var requestItem in tradeRequests)
                {
                    var employee = _empDirectory.Where(x => x.EmployeeID == requestItem.TradeWithEmployeeID).FirstOrDefault();
                    if (employee != null && !_employees.Contains(employee))
                    {
                        _employees.Add(employee);
                    }
                }

                // Recycled cards still hold the blocks of their previous schedule, so they are
                // cleared before new ones are added.
                holder.EmployeesLL.RemoveAllViews();
                // cnt tracks the block index so the last block can be told apart.
                var employeeViews = new Dictionary<int, View>();
                var cnt = 0;

                foreach (var emp in _employees)
                {

                    // When an employee appears in several requests for this schedule, only the
                    // first request is shown and wired to the checkbox.
                    var employeeRequest = tradeRequests.Where(x => x.TradeWithEmployeeID == emp.EmployeeID).First();

                    View employeeDetailsView = _context.LayoutInflater.Inflate(Resource.Layout.sv_requests_employee_detail, null);

                    // Resolves the schedule offered by this partner; the block's date, times,
                    // color and hours all come from it, not from the card's schedule.
                    var tradeWithItemTcs = _tradeWithSchedules.Where(x => x.TimeClockScheduleID == employeeRequest.TradeWithTimeClockScheduleID).First();

                    var employeeFullNameTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.empNameTV);
                    var employeeImageIV = employeeDetailsView.FindViewById<ImageView>(Resource.Id.userPictureIV);
                    var employeeNumberTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.employeeNumberTV);

                    var checkBox = employeeDetailsView.FindViewById<CheckBox>(Resource.Id.checkBox);
                    var colorSchedView = employeeDetailsView.FindViewById<View>(Resource.Id.color_sched_view);

                    var scheduleDateTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.scheduleDateTV);
                    var ssStartTimeText = employeeDetailsView.FindViewById<TextView>(Resource.Id.ssStartTimeText);
                    var dashTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.dashTV);
                    var ssEndTimeText = employeeDetailsView.FindViewById<TextView>(Resource.Id.ssEndTimeText);
                    var hoursValueTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.hoursValueTV);
                    var hourTV = employeeDetailsView.FindViewById<TextView>(Resource.Id.hourTV);
                    var tradeWithButton = employeeDetailsView.FindViewById<ImageView>(Resource.Id.tradeWithButton);
                    var userImageIV = employeeDetailsView.FindViewById<ImageView>(Resource.Id.userPicIV);
                    var divider = employeeDetailsView.FindViewById<View>(Resource.Id.divider);

                    FrameLayout employeeImageFL = employeeDetailsView.FindViewById<FrameLayout>(Resource.Id.employeImageFL);

                    // The handler is shared in shape by every block, so it reads employee ID,
                    // schedule ID and request ID back from these tags rather than from captured
                    // variables.
                    checkBox.SetTag(Resource.String.checkBoxEid, emp.EmployeeID);
                    checkBox.SetTag(Resource.String.checkBoxPos, item.TimeClockScheduleID);
                    checkBox.SetTag(Resource.String.checkBoxrid, employeeRequest.TimeClockScheduleTradeRequestID);

                    // Makes the checkboxes of one card act as a single choice: ticking one dims
                    // and disables the other blocks of the same card, and unticking re-enables
                    // them all. Selections in different cards stay independent.
                    checkBox.Click += (e, a) =>
                    {
                        var _checkBox = (CheckBox)e;
                        var employeeId = (int)_checkBox.GetTag(Resource.String.checkBoxEid);
                        var schedulePosition = (int)_checkBox.GetTag(Resource.String.checkBoxPos);
                        var tradeRequestId = (int)_checkBox.GetTag(Resource.String.checkBoxrid);

                        // Unchecking removes the request; checking adds it only if absent.
                        // Removing an ID that is not in the list leaves the list unchanged.
                        if (!_checkBox.Checked)
                        {
                            _selectedTradeRequest.Remove(tradeRequestId);
                        }
                        else if (!_selectedTradeRequest.Contains(tradeRequestId))
                        {
                            _selectedTradeRequest.Add(tradeRequestId);
                        }

                        // Looked up by the schedule ID stored under checkBoxPos, the same key the
                        // bind used when saving this card's blocks.
                        var employeesViews = _employeeCheckBoxViews[schedulePosition];
                        for (var index = 0; index < employeesViews.Count; index++)
                        {
                            var currentView = employeesViews.ElementAt(index).Value;
                            var RequestEmployeesRl = currentView.FindViewById<RelativeLayout>(Resource.Id.requestEmployeeRL);
                            var employeeCheckBox = currentView.FindViewById<CheckBox>(Resource.Id.checkBox);

                            // When unchecked, every block is restored to full opacity and made
                            // clickable again. When checked, every block except the one whose key
                            // matches the clicked employee is set to half opacity and disabled.
                            if (!_checkBox.Checked)
                            {
                                RequestEmployeesRl.Alpha = 1;
                                employeeCheckBox.Enabled = true;
                                employeeCheckBox.Clickable = true;
                            }
                            else if (_checkBox.Checked && employeesViews.ElementAt(index).Key != employeeId)
                            {
                                RequestEmployeesRl.Alpha = (float).5;
                                employeeCheckBox.Enabled = false;
                                employeeCheckBox.Clickable = false;
                            }
                        }
                        // Bar visibility depends on the whole selection, so unchecking one card
                        // keeps the bar while another card still has a checked request.
                        if (_selectedTradeRequest?.Any() == true)
                        {
                            SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Gone;
                        }
                    };

                    // Shows the details of the offered schedule in a popup, using the text already
                    // formatted into this block and a converted copy of the schedule.
                    tradeWithButton.Click += (e, a) =>
                    {
                        Helper.Debounce(() =>
                        {
                            // Converts tradeWithItemTcs, captured from this loop pass, so each
                            // block's button opens its own partner's schedule.
                            var schedule = SvRequestAdapterHelper.TCSSJavaToSwagger(tradeWithItemTcs);
                            var scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, hoursValueTV.Text, ssStartTimeText.Text, ssEndTimeText.Text, scheduleDateTV.Text, schedule);

                            scheduleRequestDetailsPopup.Show();
                        }, 350);
                    };

                    employeeFullNameTV.Text = emp.LastName + ", " + emp.FirstName;
                    employeeNumberTV.Text = emp.EmployeeNumber;

                    // A stored photo is decoded into a circular drawable; without one, a 52 dp
                    // initials circle is added to the block's image frame.
                    if (emp.Image != null)
                    {
                        var convertedImage = global::Android.Graphics.BitmapFactory.DecodeByteArray(emp.Image, 0, emp.Image.Length);
                        RoundedBitmapDrawable circularBitmapDrawable = RoundedBitmapDrawableFactory.Create(_context.Resources, convertedImage);
                        circularBitmapDrawable.Circular = true;

                        employeeImageIV.SetImageDrawable(circularBitmapDrawable);
                        employeeImageIV.SetScaleType(ImageView.ScaleType.FitXy);

                    }
                    else
                    {
                        //Use initials
                        RelativeLayout.LayoutParams textViewDetails = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                        // Centers the initials circle inside the frame.
                        textViewDetails.AddRule(LayoutRules.CenterInParent);

                        RelativeLayout employeeInitialLayout = new RelativeLayout(_context);
                        employeeInitialLayout.LayoutParameters = textViewDetails;

                        UITools.SetEmployeeInitials(_context, emp, employeeInitialLayout);
                        employeeImageFL.AddView(employeeInitialLayout);
                    }

                    // Mutate gives this view its own drawable state, so recoloring does not tint
                    // other views that share the same background resource.
                    var d = (GradientDrawable)colorSchedView.Background.Mutate();
                    // A missing color falls back to #0288D2; otherwise the stored hex gets a
                    // leading '#', so "FF5722" becomes "#FF5722". Such a value must be valid for
                    // ParseColor, or it throws.
                    var colorCode = string.IsNullOrEmpty(tradeWithItemTcs.ColorCode) ? "#0288D2" : "#" + tradeWithItemTcs.ColorCode;
                    d.SetColor(global::Android.Graphics.Color.ParseColor(colorCode));

                    // Date is written as weekday name, month name, two-digit day and four-digit
                    // year; the times follow the user's hour-format setting, which is read again
                    // for each call.
                    scheduleDateTV.Text = tradeWithItemTcs.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                    ssEndTimeText.Text = TimeTools.GetTimeFormat(tradeWithItemTcs.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
                    ssStartTimeText.Text = TimeTools.GetTimeFormat(tradeWithItemTcs.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));

                    var startDate = tradeWithItemTcs.StartTime.DateTime;
                    var endDate = tradeWithItemTcs.EndTime.DateTime;
                    var difference = endDate.Subtract(startDate);

                    // Hours are end minus start with up to two decimals: 9:00 to 17:30 gives 8.5
                    // and prints "8.5", while a shift of exactly 8 hours prints "8". A zero-length
                    // shift prints an empty string under this format.
                    hoursValueTV.Text = difference.TotalHours.ToString("#.##");

                    checkBox.Visibility = ViewStates.Visible;

                    employeeFullNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    employeeNumberTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    scheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    ssStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    ssEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    hoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    hourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                    // The last block hides its divider and the userPicIV image; with three
                    // partners that is the block where cnt is 2.
                    if (cnt == _employees.Count() - 1)
                    {
                        divider.Visibility = ViewStates.Gone;
                        userImageIV.Visibility = ViewStates.Gone;
                    }

                    // Stored under the employee ID so the checkbox handler can match its eid tag
                    // against the keys when deciding which blocks to dim.
                    employeeViews[emp.EmployeeID] = employeeDetailsView;
                    holder.EmployeesLL.AddView(employeeDetailsView);
                    cnt++;
                }
                // All blocks of this card are saved under the schedule id, so the click
                // handler can find them by the position tag.
                _employeeCheckBoxViews[item.TimeClockScheduleID] = employeeViews;
            }


            // To set the first schedule information to the view holder
            GradientDrawable drawable = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
            // Same color fallback and '#' prefix as the partner blocks, applied here to the card's
            // own schedule.
            string colorCodee = string.IsNullOrEmpty(item.ColorCode) ? "#0288D2" : "#" + item.ColorCode;
            drawable.SetColor(global::Android.Graphics.Color.ParseColor(colorCodee));

            // Header date and times use the same format and hour setting as the partner blocks.
            holder.ScheduleDateTV.Text = item.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
            holder.SsStartTimeText.Text = TimeTools.GetTimeFormat(item.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
            holder.SsEndTimeText.Text = TimeTools.GetTimeFormat(item.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));

            // The schedule owner must exist in the directory, as First() throws otherwise.
            var currEmp = _empDirectory.Where(x => x.EmployeeID == item.EmployeeID).First();
            holder.EmpName.Text = currEmp.LastName + ", " + currEmp.FirstName;
            holder.EmpNumber.Text = currEmp.EmployeeNumber;
            // The header row hides the checkbox and divider; only partner blocks are selectable.
            holder.CheckBox.Visibility = ViewStates.Gone;
            holder.Divider.Visibility = ViewStates.Gone;

            var emplo = _empDirectory.Where(x => x.EmployeeID == item.EmployeeID).First();
            // Clears any photo left by the schedule this recycled holder showed before.
            holder.EmpIV.SetImageDrawable(null);
            View oldInitials;
            // Removes every initials layout tagged by an earlier bind, so repeated binds of a
            // recycled holder do not stack circles in the frame.
            while ((oldInitials = holder.EmployeeImageFL.FindViewWithTag("employeeInitials")) != null)
                holder.EmployeeImageFL.RemoveView(oldInitials);
            // Owner photo or initials, built the same way as in the partner blocks.
            if (emplo.Image != null)
            {
                var convertedImage = global::Android.Graphics.BitmapFactory.DecodeByteArray(emplo.Image, 0, emplo.Image.Length);
                RoundedBitmapDrawable circularBitmapDrawable = RoundedBitmapDrawableFactory.Create(_context.Resources, convertedImage);
                circularBitmapDrawable.Circular = true;

                holder.EmpIV.SetImageDrawable(circularBitmapDrawable);
                holder.EmpIV.SetScaleType(ImageView.ScaleType.FitXy);
            }
            else
            {
                //Use initials
                RelativeLayout.LayoutParams textViewDetails = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                textViewDetails.AddRule(LayoutRules.CenterInParent);

                RelativeLayout employeeInitialLayout = new RelativeLayout(_context);
                employeeInitialLayout.LayoutParameters = textViewDetails;

                UITools.SetEmployeeInitials(_context, emplo, employeeInitialLayout);
                // The tag is what the cleanup loop above searches for on the next bind of this
                // holder.
                employeeInitialLayout.Tag = "employeeInitials";
                holder.EmployeeImageFL.AddView(employeeInitialLayout);
            }

            var itemStartDate = item.StartTime.DateTime;
            var itemEndDate = item.EndTime.DateTime;
            // Total hours use the same "#.##" rule as the blocks; the schedule is also kept on the
            // holder for the quick-view popup.
            var itemDifference = itemEndDate.Subtract(itemStartDate);
            holder.Schedule = item;
            holder.HoursValueTV.Text = itemDifference.TotalHours.ToString("#.##");

            // Opens a popup built from the holder and its header texts. The call is wrapped in
            // Helper.Debounce with 350, and each opening replaces the popup kept in
            // _scheduleRequestDetailsPopup.
            holder.QuickViewIV.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _scheduleRequestDetailsPopup = new SvScheduleRequestPopup(_context, holder, holder.SsStartTimeText.Text, holder.SsEndTimeText.Text, holder.ScheduleDateTV.Text);
                    _scheduleRequestDetailsPopup.Show();
                }, 350);
            };

            // _position counts bind calls.
            _position++;
        }
    }
}
