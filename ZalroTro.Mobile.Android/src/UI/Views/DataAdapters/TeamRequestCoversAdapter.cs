/*
 * Supplies an Android list with one row per cover request. Each row pairs the request with its
 * schedule, matched on TimeClockScheduleID, and with its requester, matched on
 * RequesterEmployeeID, using First, so a request with no matching schedule or employee makes
 * GetView throw. A row is inflated only once per position and kept in a dictionary. Its child
 * views sit in a view holder stored in the row's Tag, and every later call for that position
 * rebinds the same row. The holder also carries the bound schedule and the text that the
 * quick-view popup reads when its icon is tapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Helper = ZalroTro.Mobile.Android.Helper;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class TeamRequestCoversAdapter : BaseAdapter<TimeClockScheduleCoverRequest>
    {
        private readonly Activity _context;
        private readonly List<TimeClockScheduleCoverRequest> _coverRequestList;
        private readonly List<TimeClockSchedule> _scheduleDetailsList;
        /// <summary>
        /// Row views keyed by list position. An entry is added on the first GetView for a position
        /// and never removed here, so convertView is not reused.
        /// </summary>
        private readonly Dictionary<int, View> _views;
        /// <summary>
        /// Searched by RequesterEmployeeID for the name and avatar shown on each row.
        /// </summary>
        private readonly List<EmployeeAvatar> _employees;
        /// <summary>
        /// Holds only the most recently opened popup; each quick-view tap replaces it.
        /// </summary>
        private ScheduleRequestPopup _scheduleRequestDetailsPopup;
        /// <summary>
        /// 52 dp converted to pixels once, used as both width and height of the initials layout
        /// when a requester has no avatar.
        /// </summary>
        private readonly int _heightAndWidthRL;


        /// <summary>
        /// The caller's lists are stored as given, not copied, so later changes to them show up on
        /// the next GetView.
        /// </summary>
        public TeamRequestCoversAdapter(Activity context, List<TimeClockScheduleCoverRequest> coverRequestList, List<TimeClockSchedule> scheduleDetailsList, List<EmployeeAvatar> employees)
        {
            _context = context;
            _coverRequestList = coverRequestList;
            _scheduleDetailsList = scheduleDetailsList;
            _views = new Dictionary<int, View>();
            _employees = employees;
            _heightAndWidthRL = Helper.ConvertDpToPixel(_context, 52);
        }

        public override TimeClockScheduleCoverRequest this[int position] => _coverRequestList[position];


        /// <summary>
        /// Returns the position itself as a Java object, not the cover request; the indexer or
        /// GetItemAtPosition return the request.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public TimeClockScheduleCoverRequest GetItemAtPosition(int position)
        {
            return _coverRequestList[position];
        }

        /// <summary>
        /// Returns the first schedule with the given ID; First throws InvalidOperationException
        /// when the list holds none.
        /// </summary>
        public TimeClockSchedule GetRequestSchedule(int scheduleID)
        {
            return _scheduleDetailsList.Where(x => x.TimeClockScheduleID == scheduleID).First();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TeamRequestsCoverAdapterViewHolder holder;
            var view = convertView;
            var coverRequest = _coverRequestList.ElementAt(position);
            // This lookup runs on every call, including rebinds of a cached row, so a missing
            // schedule throws even for a row already shown.
            var requestedSchedule = _scheduleDetailsList.Where(x => x.TimeClockScheduleID == coverRequest.TimeClockScheduleID).First();

            // The first call for a position inflates the row, resolves each child view once into
            // the holder and applies the Cera Medium typeface; the holder goes in Tag so later
            // calls skip these lookups.
            if (!_views.ContainsKey(position))
            {
                holder = new TeamRequestsCoverAdapterViewHolder();
                view = _context.LayoutInflater.Inflate(Resource.Layout.team_request_covers_list_item_row, parent, false);
                holder.RequestedByTV = view.FindViewById<TextView>(Resource.Id.tv_RequestedBy);
                holder.ColorSchedView = view.FindViewById<View>(Resource.Id.v_Color_Sched);
                holder.DateTV = view.FindViewById<TextView>(Resource.Id.tv_Date);
                holder.StartTimeTV = view.FindViewById<TextView>(Resource.Id.tv_start_time);
                holder.DashTV = view.FindViewById<TextView>(Resource.Id.tv_dash);
                holder.EndTimeTV = view.FindViewById<TextView>(Resource.Id.tv_end_time);
                holder.HoursValueTV = view.FindViewById<TextView>(Resource.Id.tv_Value);
                holder.HourTV = view.FindViewById<TextView>(Resource.Id.tv_hour);
                holder.QuickViewIV = view.FindViewById<ImageView>(Resource.Id.iv_quickView);
                holder.EmployeeNameTV = view.FindViewById<TextView>(Resource.Id.tv_Employee_Name);
                holder.NoteTV = view.FindViewById<TextView>(Resource.Id.tv_Note);
                holder.EmployeeProfileIV = view.FindViewById<ImageView>(Resource.Id.iv_Employee_Profile);
                holder.EmployeeImageFL = view.FindViewById<FrameLayout>(Resource.Id.fl_Employee_image);
                holder.DateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.RequestedByTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EmployeeNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.NoteTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                view.Tag = holder;
                _views[position] = view;

                // The handler is attached only at inflation, so it is never added twice. It reads
                // the holder's text at tap time, so the popup shows whatever this position was
                // last bound with. Popup creation is passed to Helper.Debounce with 350.
                holder.QuickViewIV.Click += (sender, args) => {
                    Helper.Debounce(() => {
                        _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_context, holder, holder.StartTimeTV.Text, holder.EndTimeTV.Text, holder.DateTV.Text);
                        _scheduleRequestDetailsPopup.Show();
                    }, 350);
                };
            }
            else
            {
                view = _views[position];
            }

            // Read back from Tag on both paths so the binding below is the same for new and cached
            // rows.
            holder = (TeamRequestsCoverAdapterViewHolder)view.Tag;

            
            // Individuals color
            var colorSched = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
            // The background was mutated just above so that setting its color changes only this
            // row's drawable, not state shared with other rows built from the same resource. A
            // null ColorCode is replaced with a default written onto the schedule object itself,
            // so it stays in the shared list.
            if (requestedSchedule.ColorCode == null) {
                requestedSchedule.ColorCode = "0288D2";
            }
            colorSched.SetColor(Color.ParseColor("#" + requestedSchedule.ColorCode));
            // Only the start date is shown, as short day name, full month name, two-digit day and
            // four-digit year.
            holder.DateTV.Text = requestedSchedule.StartTime.Date.ToString("ddd, MMMM dd, yyyy");
            // The hour-format setting is read through Helper.RetrieveSettings on each bind and
            // passed to TimeTools.GetTimeFormat; the result is upper-cased.
            holder.StartTimeTV.Text = TimeTools.GetTimeFormat(requestedSchedule.StartTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
            holder.EndTimeTV.Text = TimeTools.GetTimeFormat(requestedSchedule.EndTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat)).ToUpper();
             // Stored on the holder, which the quick-view popup receives when tapped.
             holder.Schedule = requestedSchedule;

            // First throws if the employee list has no entry with the request's
            // RequesterEmployeeID.
            var requestedBy = _employees.Where(x => x.EmployeeID == coverRequest.RequesterEmployeeID).First();

            // Requester's Data
            holder.EmployeeNameTV.Text = requestedBy.FirstName + " " + requestedBy.LastName;
            holder.NoteTV.Text = coverRequest.Notes;
            // The note is hidden when null or empty and shown again when a later bind has text.
            holder.NoteTV.Visibility = string.IsNullOrEmpty(coverRequest.Notes) ? ViewStates.Gone : ViewStates.Visible;

            // With avatar bytes the image is decoded and drawn as a circle, and FitXy stretches it
            // to the ImageView bounds.
            var avatarByte = requestedBy.Avatar;
            if (avatarByte != null)
            {
                var avatarBmp = BitmapFactory.DecodeByteArray(avatarByte, 0, avatarByte.Length);
                var avatarDrawable = RoundedBitmapDrawableFactory.Create(_context.Resources, avatarBmp);
                avatarDrawable.Circular = true;
                holder.EmployeeProfileIV.SetImageDrawable(avatarDrawable);
                holder.EmployeeProfileIV.SetScaleType(ImageView.ScaleType.FitXy);
            }
            else
            {
                // Without avatar bytes a centered RelativeLayout of _heightAndWidthRL square is
                // built for UITools.SetEmployeeInitials to fill from the requester's first and
                // last name.
                var layoutInitialParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                layoutInitialParams.AddRule(LayoutRules.CenterInParent);
                // Any earlier initials layout, found by its "initials" tag, is removed first so
                // repeated binds of a cached row do not stack layouts in the frame.
                var oldInitialLayout = holder.EmployeeImageFL.FindViewWithTag("initials");
                if (oldInitialLayout != null)
                {
                    holder.EmployeeImageFL.RemoveView(oldInitialLayout);
                }
                var initialLayout = new RelativeLayout(_context)
                {
                    LayoutParameters = layoutInitialParams,
                    Tag = "initials"
                };
                var employeeDir = new EmployeeDirectory {FirstName = requestedBy.FirstName, LastName = requestedBy.LastName};
                UITools.SetEmployeeInitials(_context, employeeDir, initialLayout);

                holder.EmployeeImageFL.AddView(initialLayout);
            }

            // start and end time duration
            var startTime = requestedSchedule.StartTime;
            var endTime = requestedSchedule.EndTime;
            // The shown hours are TotalHours with at most two decimals: 8 h 30 min gives 8.5, and
            // 7 h 20 min gives 7.333… shown as 7.33. The # pattern prints an empty string for a
            // zero-length shift.
            TimeSpan difference = endTime.Subtract(startTime);
            holder.HoursValueTV.Text = difference.TotalHours.ToString("#.##");

            return view;
        }

        public override int Count => _coverRequestList.Count;
    }

    /// <summary>
    /// Holds one cover row's child views so they are found once at inflation. It derives from
    /// Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class TeamRequestsCoverAdapterViewHolder : Java.Lang.Object
    {
        //Your adapter views to re-use
        public TextView RequestedByTV { get; set; }
        public TextView EmployeeNameTV { get; set; }
        public View ColorSchedView { get; set; }
        public TextView DateTV { get; set; }
        public TextView NoteTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public ImageView QuickViewIV { get; set; }
        public ImageView EmployeeProfileIV { get; set; }
        /// <summary>
        /// Set on every bind to the schedule shown in the row.
        /// </summary>
        public TimeClockSchedule Schedule { get; set; }
        public FrameLayout EmployeeImageFL { get; set; }
    }

}
