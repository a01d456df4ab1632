/*
 * Binds a list of time-clock schedules to rows showing employee name, date, start and end time,
 * length in hours and a color strip, each with a checkbox and a quick-view icon. GetView inflates
 * each position's row once, caches it by position, and rebinds its texts and color on every call.
 * The checkbox handler adds or removes the row's schedule in _selectedSchedulesForTrade, which
 * callers read as the chosen set. The quick-view icon opens a dialog built by SetupQuickView from
 * the row's holder, with SetUserImage supplying the avatar or initials. A row's first checkbox
 * state comes from _tradeInfoValues, which the constructor fills only when selectAll is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using static Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawableFactory;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// The caller's context, schedule list and avatar list are stored as given, so later changes
    /// the caller makes to those lists are what this adapter reads.
    /// </summary>
    public class AvailableTradeSchedulesAdapter : BaseAdapter
    {
        /// <summary>
        /// Variables
        /// </summary>
        private readonly Context _context;
        /// <summary>
        /// Row data source: Count and positions index into this list, and Checkbox_Event looks
        /// schedules up in it by TimeClockScheduleID.
        /// </summary>
        private readonly List<TimeClockSchedule> _schedules;
        /// <summary>
        /// Must hold an entry for every schedule's EmployeeID, because GetView uses First() and
        /// throws InvalidOperationException when none matches.
        /// </summary>
        private readonly List<EmployeeAvatar> _empList;
        /// <summary>
        /// Row views cached by position; once a position has been inflated, that view is returned
        /// for it for the adapter's lifetime instead of the recycled convertView.
        /// </summary>
        private readonly Dictionary<int, View> _views;
        /// <summary>
        /// Selection flags used only to set a row's checkbox when its view is first created;
        /// checkbox clicks do not update this list.
        /// </summary>
        public List<TradeInfo> _tradeInfoValues;
        /// <summary>
        /// Schedules whose checkbox the user has ticked, in click order; it starts empty regardless
        /// of selectAll.
        /// </summary>
        public List<TimeClockSchedule> _selectedSchedulesForTrade;
        /// <summary>
        /// Holder of the row most recently bound; it is overwritten on each GetView call, so
        /// closures must capture a local copy.
        /// </summary>
        private AvailableTradeSchedulesAdapterViewHolder _holder;

        public AvailableTradeSchedulesAdapter(Context context, List<TimeClockSchedule> schedules, List<EmployeeAvatar> empList, string searchTxt, bool selectAll = false)
        {
            _context = context;
            _empList = empList;
            _schedules = schedules;
            _views = new Dictionary<int, View>();
            _tradeInfoValues = new List<TradeInfo>();
            _selectedSchedulesForTrade = new List<TimeClockSchedule>();

            // With selectAll true, every schedule gets a TradeInfo marked Selected, so its row is
            // first drawn checked; otherwise this list stays empty and all rows start unchecked.
            if (selectAll)
            {
                foreach (var schedule in _schedules)
                {
                    var tI = new TradeInfo();
                    // EmployeeID is nullable; .Value throws InvalidOperationException for a
                    // schedule without one, so selectAll needs every schedule to carry an
                    // employee.
                    tI.EmployeeId = schedule.EmployeeID.Value;
                    tI.TimeClockScheduleId = schedule.TimeClockScheduleID;
                    tI.Selected = selectAll;
                    _tradeInfoValues.Add(tI);
                }
            }
        }

        #region BaseAdapter
        /// <summary>
        /// Returns the position itself, converted to a Java object, not the schedule; schedule data
        /// must be read from the schedule list.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is replaced in both branches below, so the per-position cache alone
            // decides which view is returned.
            var view = convertView; // re-use an existing view, if one is available  
            var item = _schedules[position];

            // Finds this row's avatar entry by EmployeeID; throws when no entry matches.
            var employee = _empList.Where(x => x.EmployeeID == item.EmployeeID).First();

            // First request for this position: inflate and wire a new row. Later requests reuse
            // the cached row and only rebind the texts and color below.
            if (!_views.ContainsKey(position))
            {
                _holder = new AvailableTradeSchedulesAdapterViewHolder();

                LayoutInflater inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                // Inflating with attachToRoot false lets the list attach the row itself while
                // still applying the parent's layout params.
                view = inflater.Inflate(Resource.Layout.list_available_trades, parent, false);

                _holder.ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedView);
                _holder.EmpNameTV = view.FindViewById<TextView>(Resource.Id.empNameTextView);
                _holder.ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDateTextView);
                _holder.StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTimeTextView);
                _holder.DashTV = view.FindViewById<TextView>(Resource.Id.dashTextView);
                _holder.EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTimeTextView);
                _holder.HoursValuePopupTV = view.FindViewById<TextView>(Resource.Id.hoursValuePopupTextView);
                _holder.HourTV = view.FindViewById<TextView>(Resource.Id.hourTextView);
                _holder.CheckBox = view.FindViewById<global::Android.Widget.CheckBox>(Resource.Id.checkBox);
                _holder.QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickViewImageView);

                _holder.ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.HoursValuePopupTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                _holder.EmpNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

                // Looks up this schedule's selection flag; no entry means unchecked. Because this
                // runs only on first creation, a cached row keeps whatever state the user last
                // gave its checkbox.
                var tradeInfoValuesSelected = _tradeInfoValues.Where(x => x.TimeClockScheduleId == item.TimeClockScheduleID).FirstOrDefault();

                _holder.CheckBox.Checked = tradeInfoValuesSelected == null ? false : tradeInfoValuesSelected.Selected;

                _holder.Schedule = item;
                // Keyed tags carry the IDs that Checkbox_Event reads; they are stored apart from
                // the plain Tag set below, so assigning the holder does not overwrite them.
                _holder.CheckBox.SetTag(Resource.String.ItemViewModel, item.EmployeeID);
                _holder.CheckBox.SetTag(Resource.String.ManageOpenShiftsTag, item.TimeClockScheduleID);
                _holder.CheckBox.Tag = _holder;

                // Removing before adding keeps a single subscription if this branch runs again for
                // the same checkbox.
                _holder.CheckBox.Click -= this.Checkbox_Event;
                _holder.CheckBox.Click += this.Checkbox_Event;

                // Local copy so the quick-view closure keeps this row's holder after later GetView
                // calls reassign _holder.
                var holder = _holder;
                // Passes null for the internal employee, so SetUserImage works from the avatar
                // entry captured here: its picture if present, otherwise its initials.
                _holder.QuickViewIV.Click += (sender, args) => Helper.Debounce(() =>
                {
                    SetupQuickView(holder, new EmployeeDirectory { FirstName = employee.FirstName, LastName = employee.LastName, Image = employee.Avatar }, null);
                });

                // Stored on the row so the cached branch can recover the holder.
                view.Tag = _holder;
                _views[position] = view;
            }
            else
            {
                view = _views[position];
                _holder = (AvailableTradeSchedulesAdapterViewHolder)view.Tag;
            }

            // Long date with full weekday and month names and a two-digit day, formatted in the
            // current culture.
            _holder.ScheduleDateTV.Text = item.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
            // Time text follows the saved hour-format setting and is upper-cased, so am/pm markers
            // show as AM/PM.
            _holder.StartTimeTV.Text = TimeTools.GetTimeFormat(item.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            _holder.EndTimeTV.Text = TimeTools.GetTimeFormat(item.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();

            var startDate = item.StartTime;
            var endDate = item.EndTime;
            var hoursValue = endDate.Subtract(startDate);
            // The '#.##' format keeps at most two decimals and drops trailing zeros: 9:00 to 17:30
            // gives '8.5', 9:00 to 17:00 gives '8', 20 minutes gives '.33', and a zero-length
            // shift gives an empty string.
            _holder.HoursValuePopupTV.Text = hoursValue.TotalHours.ToString("#.##");

            _holder.EmpNameTV.Text = $"{employee.FirstName} {employee.LastName}";

            // Mutate gives this row its own drawable state, so recoloring its strip does not
            // recolor other views sharing the same background resource.
            GradientDrawable sd = (GradientDrawable)_holder.ColorSchedView.Background.Mutate();

            // ColorCode is stored without '#', so 'FF5722' becomes '#FF5722'; a null or empty code
            // falls back to the fixed default color, and a malformed code makes ParseColor throw.
            if (!string.IsNullOrEmpty(item.ColorCode))
            {
                var hexColor = "#" + item.ColorCode;
                sd.SetColor(global::Android.Graphics.Color.ParseColor(hexColor));
            }
            else
            {
                var hexColor = "#0288D2";
                sd.SetColor(global::Android.Graphics.Color.ParseColor(hexColor));
            }

            return view;
        }
        #endregion

        #region Animation/Quick View
        /// <summary>
        /// Builds and shows a bottom quick-view dialog for one row. When addSched is given, its
        /// times, hours, publish flag and entity list replace the holder's schedule; the name,
        /// notes and color strip always come from the holder. _context must be an Activity, since
        /// it is cast for the layout inflater and for CostCenterAdapter.
        /// </summary>
        private void SetupQuickView(AvailableTradeSchedulesAdapterViewHolder holder, EmployeeDirectory employee, InternalEmployee internalEmp, TimeClockSchedule addSched = null)
        {
            var dlgAlert = new Dialog(_context, Resource.Style.quick_view_popup_absolute_bottom);
            // Inflated without a parent because the dialog supplies its own window root through
            // SetContentView.
            var viewForDialog = ((Activity)_context).LayoutInflater.Inflate(Resource.Layout.quick_view_details, null);
            var quickViewScheduleDetailsTitle = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewScheduleDetailsTitle);
            var quickViewPublishedSwitch = viewForDialog.FindViewById<global::Android.Support.V7.Widget.SwitchCompat>(Resource.Id.quickViewPublishedSwitch);
            var quickViewScheduleNotes = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewScheduleNotes);
            var closeBtn = viewForDialog.FindViewById<Button>(Resource.Id.quickViewModalCloseBtn);

            var quickViewScheduleColorView = viewForDialog.FindViewById<View>(Resource.Id.quickViewScheduleColorView);
            var quickViewImageViewProfile = viewForDialog.FindViewById<ImageView>(Resource.Id.quickViewImageViewProfile);
            var quickViewInitialsRelative = viewForDialog.FindViewById<RelativeLayout>(Resource.Id.quickViewInitialsRelative);
            var quickViewEmployeeNameTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewEmployeeNameTextView);
            var quickViewJobTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewJobTextView);
            var quickViewScheduleStartTimeTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewScheduleStartTimeTextView);
            var quickViewDashTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewDashTextView);
            var quickViewScheduleHoursTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewScheduleHoursTextView);
            var quickViewScheduleEndTimeTextView = viewForDialog.FindViewById<TextView>(Resource.Id.quickViewScheduleEndTimeTextView);
            var quickViewJobCodeRecyclerView = viewForDialog.FindViewById<RecyclerView>(Resource.Id.quickViewJobCodeRecyclerView);

            quickViewPublishedSwitch.ThumbDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.switch_check_thumb_popup);
            quickViewPublishedSwitch.TrackDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.switch_check_track_popup);

            quickViewEmployeeNameTextView.Text = holder.EmpNameTV.Text;
            quickViewScheduleNotes.Text = holder.Schedule.Notes;

            var quickViewHoursVal = addSched == null ? holder.Schedule.EndTime.Subtract(holder.Schedule.StartTime).Hours.ToString() : addSched.EndTime.Subtract(addSched.StartTime).Hours.ToString();
            // Without addSched the row's fractional text is reused, such as '8.5'; with addSched
            // only the whole-hour component is shown, so 8 hours 30 minutes becomes '8'.
            quickViewScheduleHoursTextView.Text = addSched == null ? holder.HoursValuePopupTV.Text : addSched.EndTime.Subtract(addSched.StartTime).Hours.ToString();

            DateTime start = addSched == null ? holder.Schedule.StartTime : addSched.StartTime;
            DateTime end = addSched == null ? holder.Schedule.EndTime : addSched.EndTime;
            quickViewScheduleStartTimeTextView.Text = TimeTools.GetTimeFormat(start, Helper.RetrieveSettings(Constants.SettingHourFormat));
            quickViewScheduleEndTimeTextView.Text = TimeTools.GetTimeFormat(end, Helper.RetrieveSettings(Constants.SettingHourFormat));

            // A null Published counts as unpublished.
            quickViewPublishedSwitch.Checked = addSched == null ? (holder.Schedule.Published.HasValue && holder.Schedule.Published.Value ? true : false) : (addSched.Published.HasValue && addSched.Published.Value ? true : false);

            // The notes line is hidden when the schedule has no notes.
            quickViewScheduleNotes.Visibility = String.IsNullOrEmpty(quickViewScheduleNotes.Text) ? ViewStates.Gone : ViewStates.Visible;

            SetUserImage(quickViewImageViewProfile, quickViewInitialsRelative, employee, internalEmp);
            // The dialog's strip uses the same drawable instance the row already colored.
            quickViewScheduleColorView.Background = holder.ColorSchedView.Background;

            var parameters = quickViewScheduleColorView.LayoutParameters;

            // Published schedules get a 14dp strip and unpublished ones a 3dp strip, converted to
            // pixels for the screen density.
            if (quickViewPublishedSwitch.Checked)
                parameters.Width = Helper.ConvertDpToPixel(_context, 14);
            else
                parameters.Width = Helper.ConvertDpToPixel(_context, 3);

            quickViewScheduleColorView.LayoutParameters = parameters;

            quickViewEmployeeNameTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewScheduleStartTimeTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewScheduleEndTimeTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewScheduleHoursTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewJobTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewDashTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewScheduleDetailsTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewScheduleNotes.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            closeBtn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            // Two-column grid for the entity items; the same layout manager instance is also
            // handed to CostCenterAdapter.
            var flowLayoutManager = new GridLayoutManager(_context, 2);
            quickViewJobCodeRecyclerView.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            quickViewJobCodeRecyclerView.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            quickViewJobCodeRecyclerView.SetLayoutManager(flowLayoutManager);

            // The entity list comes from the same schedule whose times are shown.
            var parentOrAddSchedule = addSched == null ? holder.Schedule : addSched;
            var entityList = Helper.GetEntityList(parentOrAddSchedule);
            var costCenterAdapter = new CostCenterAdapter((Activity)_context, entityList, flowLayoutManager, false, true);
            quickViewJobCodeRecyclerView.SetAdapter(costCenterAdapter);

            // Toggling the switch writes Published straight onto the schedule object the row
            // holds; Published follows the switch's checked state.
            quickViewPublishedSwitch.Click += (sender, args) =>
            {
                quickViewPublishedSwitch.Selected = !quickViewPublishedSwitch.Selected;
                parentOrAddSchedule.Published = quickViewPublishedSwitch.Checked;
            };

            closeBtn.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    dlgAlert.Dismiss();
                });
            };

            dlgAlert.SetContentView(viewForDialog);
            dlgAlert.Window.DecorView.Top = 100;
            dlgAlert.Show();
        }

        /// <summary>
        /// Shows either the avatar bitmap or a generated initials label. With no image, the names
        /// come from employee, or from internalEmp when employee is null; both names must be
        /// non-empty after trimming, because their first characters are indexed. For example, names
        /// ' ab' and 'cd' give 'ac'.
        /// </summary>
        private void SetUserImage(ImageView profilePic, RelativeLayout empInitials, EmployeeDirectory employee, InternalEmployee internalEmp)
        {
            /// Note | There is no image blob in the database lets just show the initials
            if (employee?.Image == null)
            {
                profilePic.Visibility = ViewStates.Invisible;
                empInitials.Visibility = ViewStates.Visible;
                empInitials.Background = this._context.GetDrawable(Resource.Drawable.profile_image_circle_background);
                var firstLetters = employee == null ? internalEmp.FirstName.Trim().ToCharArray() : employee.FirstName.Trim().ToCharArray();
                var lastLetters = employee == null ? internalEmp.LastName.Trim().ToCharArray() : employee.LastName.Trim().ToCharArray();
                var param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param.AddRule(LayoutRules.CenterInParent);
                var valueTV = new TextView(this._context);
                valueTV.LayoutParameters = param;
                valueTV.TextSize = 21;
                valueTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
                valueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                valueTV.Text = $"{firstLetters[0].ToString()}{lastLetters[0].ToString()}";
                // A new TextView is added on each call; the dialog inflates a fresh layout every
                // time, so each dialog shows one label.
                empInitials.AddView(valueTV);
            }
            else
            {
                profilePic.Visibility = ViewStates.Visible;
                empInitials.Visibility = ViewStates.Invisible;
                var resources = _context.Resources;
                // Decodes the stored image bytes into a bitmap, wraps it in a circular
                // RoundedBitmapDrawable and stretches it to the view bounds with FitXy.
                var bitmap = BitmapFactory.DecodeByteArray(employee.Image, 0, employee.Image.Length);
                var shape = Create(resources, bitmap);
                shape.Circular = true;
                profilePic.SetImageDrawable(shape);
                profilePic.SetScaleType(ImageView.ScaleType.FitXy);
            }
        }
        #endregion

        #region Button Click Events
        /// <summary>
        /// Runs the update through Helper.Debounce and reads Checked inside the callback. The
        /// schedule is found in _schedules by the keyed TimeClockScheduleID tag (First throws if it
        /// is absent); checked adds it to _selectedSchedulesForTrade, and unchecked removes it.
        /// </summary>
        private void Checkbox_Event(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                CheckBox checkBxView = (CheckBox)sender;
                var tcsID = (int)checkBxView.GetTag(Resource.String.ManageOpenShiftsTag);
                var tcs = _schedules.Where(x => x.TimeClockScheduleID == tcsID).First();

                if (checkBxView.Checked)
                {
                    _selectedSchedulesForTrade.Add(tcs);
                }
                else
                {
                    _selectedSchedulesForTrade.Remove(tcs);
                }
            });
        }
        #endregion

        #region Properties
        /// <summary>
        /// Row count equals the schedule count; every position must also have a matching avatar, or
        /// GetView throws.
        /// </summary>
        public override int Count => _schedules.Count;
        #endregion
    }

    #region View Holder Class
    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag, which accepts only Java
    /// objects; it also carries the bound schedule for the quick view.
    /// </summary>
    internal class AvailableTradeSchedulesAdapterViewHolder : Java.Lang.Object
    {
        public View ColorSchedView { get; set; }
        public TextView EmpNameTV { get; set; }
        public TextView ScheduleDateTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView HoursValuePopupTV { get; set; }
        public TextView HourTV { get; set; }
        public global::Android.Widget.CheckBox CheckBox { get; set; }
        public ImageView QuickViewIV { get; set; }
        /// <summary>
        /// Set once when the row is first created; SetupQuickView reads notes, times and publish
        /// state from it.
        /// </summary>
        public TimeClockSchedule Schedule { get; set; }
    }
    #endregion

    /// <summary>
    /// Selection record keyed by TimeClockScheduleId; the constructor builds it when selectAll is
    /// true, and GetView reads it to pre-check rows.
    /// </summary>
    public class TradeInfo
    {
        public int TimeClockScheduleId { get; set; }
        public int EmployeeId { get; set; }
        public bool Selected { get; set; }
    }
}
