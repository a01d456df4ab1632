/*
 * Binds one card per schedule from the list given to the base adapter, and fills it only when some
 * open-shift request carries that schedule's ID. Each card shows the schedule's colour, date,
 * times and hours, with one row per requesting employee found in the employee directory. The rows'
 * checkboxes allow at most one checked box per card, and clicks update two public collections: a
 * map from schedule ID to the chosen request ID, and a list of request IDs on those cards that
 * were not chosen. The Close Shift button writes into the same map and then calls the refresh
 * callback. Whenever the map is non-empty, the activity's approve/decline bar is shown.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Classes;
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
    /// Items come from the schedule list given to the base class. Request data and employee data
    /// are looked up per item while binding.
    /// </summary>
    public class SvOpenShiftRequestsAdapter : ListViewDataSourceAdapter
    {
        /// <summary>
        /// Cast to Activity for inflating layouts and building popups, so it must be an Activity
        /// instance.
        /// </summary>
        private Context _context;
        private List<TimeClockScheduleOpenShiftRequest> _openShiftRequests;
        private List<EmployeeDirectory> _empDirectory;
        /// <summary>
        /// Rebuilt on every bind and keyed by request ID, so it only holds the employees of the
        /// card bound last.
        /// </summary>
        private Dictionary<int, EmployeeDirectory> _employees;
        /// <summary>
        /// Keyed by schedule ID, with the value holding every checkbox on that card. The click
        /// handler looks up a card's sibling boxes through the schedule tag stored on each box.
        /// </summary>
        private Dictionary<int, List<CheckBox>> _checkBoxItems;
        /// <summary>
        /// Holds only the most recently opened quick-view popup.
        /// </summary>
        private SvScheduleRequestPopup _scheduleRequestDetailsPopup;
        private Action<int> _updateAndRefresh;
        /// <summary>
        /// Pixel size of the 52dp square used for the initials placeholder when an employee has no
        /// image.
        /// </summary>
        private int _heightAndWidthRL;
        /// <summary>
        /// Schedule ID to the chosen request ID. Being a dictionary, it keeps at most one request
        /// per schedule.
        /// </summary>
        public Dictionary<int, int> _selectedOpenShiftRequests;
        /// <summary>
        /// Request IDs on cards with a checked box that were not the checked one. The click handler
        /// avoids adding duplicates.
        /// </summary>
        public List<int> _unselectedOpenShiftRequests;

        /// <summary>
        /// The schedules passed to the base adapter are the list items. The employee directory is
        /// loaded once here and reused by every bind.
        /// </summary>
        public SvOpenShiftRequestsAdapter(Context context, List<TimeClockScheduleOpenShiftRequest> openShiftRequests, List<TimeClockSchedule> tcSchedules, Action<int> updateAndRefresh)
            :base(tcSchedules)
        {
            _context = context;
            _openShiftRequests = openShiftRequests;
            _selectedOpenShiftRequests = new Dictionary<int, int>();
            _unselectedOpenShiftRequests = new List<int>();
            _updateAndRefresh = updateAndRefresh;
            _empDirectory = Helper.GetEmployeeDirectoryList();
            _heightAndWidthRL = Helper.ConvertDpToPixel(_context, 52);
            _checkBoxItems = new Dictionary<int, List<CheckBox>>();
        }

        /// <summary>
        /// The position itself serves as the item, and also as the ID below.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated without a parent, so the holder's root is not attached until the list adds
            // it.
            View view = ((Activity)_context).LayoutInflater.Inflate(Resource.Layout.sv_open_shift_tc_request_item, null);
            return new SvOpenShiftRequestsAdapterViewHolder(view);
        }

        /// <summary>
        /// When no request matches the schedule, nothing is written to the holder and it keeps
        /// whatever it last showed.
        /// </summary>
        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            TimeClockSchedule item = (TimeClockSchedule)entity;
            var relatedOpenShifts = _openShiftRequests.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();
            if (relatedOpenShifts?.Any() == true)
            {
                SvOpenShiftRequestsAdapterViewHolder holder = (SvOpenShiftRequestsAdapterViewHolder)viewHolder;
                holder.OpenShiftRequests = relatedOpenShifts;
                holder.Schedule = item;

                // Mutate gives this view its own drawable state, so recolouring does not carry
                // over to other views that share the same background resource.
                GradientDrawable background = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
                // ColorCode is stored without the hash sign, so one is prefixed. A null or empty
                // code falls back to the fixed blue.
                string productivityColor = String.IsNullOrEmpty(item.ColorCode) ? "#0288D2" : "#" + item.ColorCode;
                background.SetColor(Color.ParseColor(productivityColor));

                //start date section
                holder.ScheduleDateTV.Text = item.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                // Start and end both follow the hour-format setting stored under
                // SettingHourFormat.
                holder.SsStartTimeText.Text = TimeTools.GetTimeFormat(item.StartTime.DateTime, Helper.RetrieveSettings(_context, ZalroTro.Mobile.Shared.Constants.SettingHourFormat));
                holder.SsEndTimeText.Text = TimeTools.GetTimeFormat(item.EndTime.DateTime, Helper.RetrieveSettings(_context, ZalroTro.Mobile.Shared.Constants.SettingHourFormat));

                //hours section
                var startTime = item.StartTime.DateTime;
                var endTime = item.EndTime.DateTime;
                var timeSpan = endTime.Subtract(startTime);
                // The "#.##" format drops trailing zeros and the leading zero. For example, 7h30m
                // gives "7.5", 8h gives "8" and 45 minutes gives ".75".
                holder.HoursValueTV.Text = timeSpan.TotalHours.ToString("#.##");

                // The popup reuses the strings already formatted on the holder, so it shows the
                // same date and times as the card.
                holder.QuickViewIV.Click += (s, args) =>
                {
                    Helper.Debounce(() =>
                    {
                        // The holder is passed whole, so the popup can read its Schedule and
                        // OpenShiftRequests.
                        _scheduleRequestDetailsPopup = new SvScheduleRequestPopup((Activity)_context, holder, holder.SsStartTimeText.Text, holder.SsEndTimeText.Text, holder.ScheduleDateTV.Text);
                        _scheduleRequestDetailsPopup.Show();
                    });
                };

                holder.CloseShiftLL.Click += (s, args) =>
                {
                    Helper.Debounce(() =>
                    {
                        // Declared before being assigned so that both button callbacks can close
                        // the same box.
                        CustomMessageBox overlay = null;
                        // The first callback only dismisses the box. The second, run from the
                        // "Yes" button, records the close.
                        overlay = new CustomMessageBox((Activity)_context, $"Close Shift", $"Are you sure you want to close this open shift?", CustomMessageBox.MessageType.Information, true, true, false, "No", "Yes", false, ()=> {
                            overlay.Close();
                        }, () => {
                            // All requests on a card share one schedule ID, so the first request
                            // supplies the key. Closing is recorded as a selection of that
                            // schedule, replacing any request already selected for it.
                            var removeOpenShift = holder.OpenShiftRequests.ElementAt(0);
                            _selectedOpenShiftRequests[removeOpenShift.TimeClockScheduleID] = removeOpenShift.TimeClockScheduleOpenShiftRequestID;
                            // Hands 5 to the callback supplied by the constructor, after the map
                            // has been updated.
                            _updateAndRefresh(5);
                            overlay.Close();
                        });
                        overlay.Show();
                    });
                };

                // Clears rows from any earlier bind of this holder before new rows are added.
                holder.EmployeesLL.RemoveAllViews();
                _employees = new Dictionary<int, EmployeeDirectory>();
                foreach (var requestItem in relatedOpenShifts)
                {
                    // First() throws InvalidOperationException if an employee ID is missing from
                    // the directory.
                    var emp = _empDirectory.Where(x => x.EmployeeID == requestItem.EmployeeID).First();
                    // Add throws ArgumentException if two requests share a request ID.
                    _employees.Add(requestItem.TimeClockScheduleOpenShiftRequestID, emp);
                }

                // Counts the rows added so far, so that the last row's divider can be hidden.
                int tracker = 0;
                // One list per bind. The same list reference is stored for the schedule on every
                // pass, so after the loop it holds all of the card's boxes.
                var items = new List<CheckBox>();

                foreach (KeyValuePair<int, EmployeeDirectory> emp in _employees)
                {
                    LayoutInflater layoutInflater = _context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                    View view = ((Activity)_context).LayoutInflater.Inflate(Resource.Layout.sv_open_shift_tc_request_employee, null);

                    TextView textViewOne = view.FindViewById<TextView>(Resource.Id.txtLastName);
                    ImageView imageViewOne = view.FindViewById<ImageView>(Resource.Id.imgView);
                    TextView textViewTwo = view.FindViewById<TextView>(Resource.Id.txtEmployeeNumber);
                    CheckBox checkBoxOne = view.FindViewById<CheckBox>(Resource.Id.checkBoxOne);
                    View dividerOne = view.FindViewById<View>(Resource.Id.dividerOne);
                    FrameLayout imageLayout = view.FindViewById<FrameLayout>(Resource.Id.imageLayout);

                    //put all the checkboxes into a list and add it to a dictionary
                    items.Add(checkBoxOne);
                    var requestItem = _openShiftRequests.Where(x => x.TimeClockScheduleOpenShiftRequestID == emp.Key).First();
                    // Each box carries both IDs as tags. The click handler recovers the request ID
                    // and the card's schedule ID from these tags.
                    checkBoxOne.SetTag(Resource.Id.openShiftTag, emp.Key);
                    checkBoxOne.SetTag(Resource.Id.scheduleTag, requestItem.TimeClockScheduleID);
                    if (_checkBoxItems.ContainsKey(requestItem.TimeClockScheduleID))
                    {
                        _checkBoxItems[requestItem.TimeClockScheduleID] = items;
                    }
                    else
                    {
                        _checkBoxItems.Add(requestItem.TimeClockScheduleID, items);
                    }

                    // By the time this runs, the platform has already toggled Checked on the
                    // clicked box. The handler then enforces one checked box per card and updates
                    // both collections.
                    checkBoxOne.Click += (e, a) =>
                    {
                        ZalroTro.Mobile.Android.Helper.ActionWrapper((Activity)_context, () => {
                            CheckBox clickedBox = (CheckBox)e;
                            int scheduleTag = (int)clickedBox.GetTag(Resource.Id.scheduleTag);
                            var ocBoxes = _checkBoxItems[scheduleTag];

                            //onclick change the state of the checkbox
                            foreach (var checkBox in ocBoxes)
                            {
                                var uiBoxTagValue = (int)clickedBox.GetTag(Resource.Id.openShiftTag);
                                var ocBoxTagValue = (int)checkBox.GetTag(Resource.Id.openShiftTag);

                                if (uiBoxTagValue == ocBoxTagValue)
                                {
                                    // Only Selected is flipped here. Checked is left as the click
                                    // set it.
                                    clickedBox.Selected = !clickedBox.Selected;
                                }
                                else
                                {
                                    // Every other box on the card is cleared, so at most one
                                    // remains checked.
                                    checkBox.Selected = false;
                                    checkBox.Checked = false;
                                }
                            }

                            //store checkbox in choosen checklist
                            var getAllChecked = _checkBoxItems[scheduleTag];
                            // After the loop above, this list holds either the clicked box or
                            // nothing.
                            var addedBoxes = getAllChecked.Where(x => x.Checked).ToList();

                            // Unchecking the only checked box leaves the list empty, so the card's
                            // selection is dropped.
                            if (!addedBoxes.Any())
                            {
                                //remove the checkbox id if still in the selected list and nothing checked
                                if (_selectedOpenShiftRequests.ContainsKey(scheduleTag))
                                {
                                    _selectedOpenShiftRequests.Remove(scheduleTag);
                                }
                            }

                            //for each checked box add it to the selected list
                            foreach (var c in addedBoxes)
                            {
                                var openShiftTag = (int)c.GetTag(Resource.Id.openShiftTag);
                                _unselectedOpenShiftRequests.Remove(openShiftTag);

                                //if checked box was already added, uncheck and remove from list
                                if (_selectedOpenShiftRequests.Any() && _selectedOpenShiftRequests.ContainsKey(scheduleTag) && _selectedOpenShiftRequests[scheduleTag] == openShiftTag)
                                {
                                    _selectedOpenShiftRequests.Remove(scheduleTag);
                                }
                                else
                                {
                                    if (_selectedOpenShiftRequests.ContainsKey(scheduleTag))
                                    {
                                        _selectedOpenShiftRequests[scheduleTag] = openShiftTag;
                                    }
                                    else
                                    {
                                        _selectedOpenShiftRequests.Add(scheduleTag, openShiftTag);
                                    }
                                }
                            }

                            //for each unchecked box, add it to the unselected list
                            var deselectedCheckBox = new List<CheckBox>();
                            // When a box is checked, every other box on the card is put in the
                            // unselected list. When none is checked, the card's request IDs are
                            // cleared from it.
                            if (addedBoxes.Any())
                            {
                                // Worked example with requests 11, 12 and 13 on schedule 7:
                                // checking 12 stores 7→12 and puts 11 and 13 here. Checking 13
                                // next stores 7→13, removes 13 from the list and adds 12, giving
                                // 11 and 12. Unchecking 13 then removes key 7 and clears 11 and
                                // 12.
                                deselectedCheckBox = getAllChecked.Where(x => !x.Checked).ToList();
                            }
                            else
                            {
                                //which means nothing was checked
                                var unChecked = _checkBoxItems[scheduleTag];
                                foreach (var u in unChecked)
                                {
                                    var openShiftTag = (int)u.GetTag(Resource.Id.openShiftTag);
                                    if (_unselectedOpenShiftRequests.Contains(openShiftTag))
                                    {
                                        _unselectedOpenShiftRequests.Remove(openShiftTag);
                                    }
                                }
                            }

                            foreach (var unCheckedBox in deselectedCheckBox)
                            {
                                var openShiftTag = (int)unCheckedBox.GetTag(Resource.Id.openShiftTag);

                                //add the unchecked box unless it is already in the list
                                if (!_unselectedOpenShiftRequests.Contains(openShiftTag))
                                {
                                    _unselectedOpenShiftRequests.Add(openShiftTag);
                                }
                            }


                            //update approve/decline button
                            var shiftRequestsLength = _selectedOpenShiftRequests?.Any();
                            // The bar is static on the activity and reflects selections across all
                            // cards, not just this one.
                            if (shiftRequestsLength == true)
                            {
                                SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                SvScheduledRequestsActivity._declineApproveLL.Visibility = ViewStates.Gone;
                            }
                        });
                    };

                    //employeename
                    textViewOne.Text = emp.Value.LastName + ", " + emp.Value.FirstName;

                    //employee number
                    textViewTwo.Text = emp.Value.EmployeeNumber;

                    //image or employee initials

                    var bitmapData = emp.Value.Image;
                    if (bitmapData != null)
                    {
                        // The employee image bytes are decoded and shown as a circle.
                        var bitmap = BitmapFactory.DecodeByteArray(bitmapData, 0, bitmapData.Length);
                        var drawableImage = RoundedBitmapDrawableFactory.Create(_context.Resources, bitmap);
                        drawableImage.Circular = true;
                        imageViewOne.SetImageDrawable(drawableImage);
                        imageViewOne.SetScaleType(ImageView.ScaleType.FitXy);
                    }
                    else
                    {
                        // The initials view is centred inside a 52dp square that is added to the
                        // image frame.
                        RelativeLayout.LayoutParams relParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                        relParams.AddRule(LayoutRules.CenterInParent);
                        RelativeLayout relativeLayout = new RelativeLayout(_context);
                        relativeLayout.LayoutParameters = relParams;
                        UITools.SetEmployeeInitials(_context, emp.Value, relativeLayout);
                        imageLayout.AddView(relativeLayout);
                    }

                    //hide divider when it reaches the end of the list
                    if (tracker == _employees.Count() - 1)
                    {
                        dividerOne.Visibility = ViewStates.Gone;
                    }

                    checkBoxOne.Visibility = ViewStates.Visible;

                    textViewOne.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    textViewTwo.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                    holder.EmployeesLL.AddView(view);
                    tracker++;
                }

                // The rounded background is applied only to cards that have at least one matching
                // request.
                holder.ParentLL.SetBackgroundResource(Resource.Drawable.rounded_corner);
            }
        }
    }

    /// <summary>
    /// Holds a card's views, plus the schedule and requests bound to it. Those two are set during
    /// binding and read by the quick-view and Close Shift handlers.
    /// </summary>
    public class SvOpenShiftRequestsAdapterViewHolder : ListViewHolder
    {

        public View ColorSchedView { get; set; }
        public TextView ScheduleDateTV { get; set; }
        public TextView SsStartTimeText { get; set; }
        public TextView DashTV { get; set; }
        public TextView SsEndTimeText { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public TextView TotalShiftsTV { get; set; }
        public TextView CloseShiftsTV { get; set; }
        public ImageView QuickViewIV { get; set; }
        public LinearLayout EmployeesLL { get; set; }
        public LinearLayout ParentLL { get; set; }
        public LinearLayout CloseShiftLL { get; set; }
        public TimeClockSchedule Schedule { get; set; }
        public List<TimeClockScheduleOpenShiftRequest> OpenShiftRequests { get; set; }

        /// <summary>
        /// Looks up every card view once and applies the same font to each text view.
        /// </summary>
        public SvOpenShiftRequestsAdapterViewHolder(View view)
            : base(view)
        {
            ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedView);
            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDateTV);
            SsStartTimeText = view.FindViewById<TextView>(Resource.Id.ssStartTimeText);
            DashTV = view.FindViewById<TextView>(Resource.Id.dashTV);
            SsEndTimeText = view.FindViewById<TextView>(Resource.Id.ssEndTimeText);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTV);
            HourTV = view.FindViewById<TextView>(Resource.Id.hourTV);
            QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickViewIV);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.employeesLL);
            ParentLL = view.FindViewById<LinearLayout>(Resource.Id.parentLL);
            CloseShiftLL = view.FindViewById<LinearLayout>(Resource.Id.closeShiftLL);
            TotalShiftsTV = view.FindViewById<TextView>(Resource.Id.totalShiftsTV);
            CloseShiftsTV = view.FindViewById<TextView>(Resource.Id.closeShiftsTV);

            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SsStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SsEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            TotalShiftsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            CloseShiftsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }
    }
}
