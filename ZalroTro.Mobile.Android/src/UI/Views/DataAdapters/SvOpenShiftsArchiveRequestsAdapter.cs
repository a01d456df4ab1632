/*
 * Binds one row per schedule in a list of archived open-shift requests. The base adapter holds the
 * schedules; each bind filters the request list from the constructor by the row's
 * TimeClockScheduleID and looks up the requesting employee in the employee directory loaded once
 * at construction. Rows with no matching request are left unchanged, though the bind counter still
 * advances. A matching row gets the schedule's color, date, times and hours, then one of three
 * looks: a status icon when any request has Status above 2, the requester's round photo, or an
 * initials bubble drawn by SetEmployeeInitials.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.JavaModels;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class SvOpenShiftsArchiveRequestsAdapter : ListViewDataSourceAdapter
    {
        private readonly Activity _context;
        private readonly List<TimeClockScheduleOpenShiftRequest> _openShiftRequests;
        private readonly Dictionary<int, EmployeeDirectory> _employees;
        private readonly List<EmployeeDirectory> _empDirectory;
        /// <summary>
        /// Keyed by the bind counter _position rather than by row; each bind that finds requests
        /// stores a new empty map under the current counter value.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, View>> _employeeCheckBoxViews;
        /// <summary>
        /// Counts binds, not rows: it rises on every OnBindItemViewHolder call, matching or not, so
        /// a row bound again after scrolling gets a new value.
        /// </summary>
        private int _position;

        public List<int> _selectedOpenShiftRequest;

        /// <summary>
        /// tcSchedules becomes the base adapter's item list, which reaches OnBindItemViewHolder one
        /// schedule at a time; the employee directory is fetched once here and shared by every
        /// bind.
        /// </summary>
        public SvOpenShiftsArchiveRequestsAdapter(Activity context, List<TimeClockScheduleOpenShiftRequest> openShiftRequests, List<TimeClockSchedule> tcSchedules, string filter = "") : base(tcSchedules)
        {
            _context = context;
            _openShiftRequests = openShiftRequests;
            _employeeCheckBoxViews = new Dictionary<int, Dictionary<int, View>>();
            _empDirectory = Helper.GetEmployeeDirectoryList();
            _selectedOpenShiftRequest = new List<int>();
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, not the schedule at that
        /// position; GetItemId below reuses the position as the id.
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
            var itemView = _context.LayoutInflater.Inflate(Resource.Layout.SvArchiveOpenShiftListElement, null);
            return new SvOpenShiftArchiveRequestsAdapterViewHolder(itemView);

        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var schedule = (TimeClockSchedule)entity;
            var requests =
                _openShiftRequests.Where(x => x.TimeClockScheduleID == schedule.TimeClockScheduleID).ToList();
            // Status values above 2 count as archived; a single such request is enough to switch
            // the row to the status icon.
            var archivedRequests =
                _openShiftRequests.Where(x => x.TimeClockScheduleID == schedule.TimeClockScheduleID && x.Status > 2).ToList();

            if (requests != null && requests.Any())
            {
                // Only the first matching request names the requester; First throws if the
                // directory lacks that EmployeeID.
                var requestor = _empDirectory.Where(x => x.EmployeeID == requests[0].EmployeeID).First();
                var holder = (SvOpenShiftArchiveRequestsAdapterViewHolder)viewHolder;

                var requester = _empDirectory.Where(x => x.EmployeeID == requestor.EmployeeID).First();
                var dictionary = new Dictionary<int, View>();
                _employeeCheckBoxViews[_position] = dictionary;
                holder.Schedule = schedule;

                // Mutate gives this view its own drawable state, so SetColor does not recolor
                // other views sharing the same background; the cast throws if the background is
                // not a GradientDrawable.
                var drawable = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
                // A null or empty ColorCode uses the default; otherwise the stored code is given
                // the leading '#' that ParseColor needs.
                var colorCode = string.IsNullOrEmpty(schedule.ColorCode) ? "#0288D2" : "#" + schedule.ColorCode;
                drawable.SetColor(Color.ParseColor(colorCode));

                // Full weekday, full month name, two-digit day and four-digit year, in the current
                // culture.
                holder.ScheduleDateTV.Text = schedule.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                holder.StartTimeTV.Text = TimeTools.GetTimeFormat(schedule.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
                holder.EndTimeTV.Text = TimeTools.GetTimeFormat(schedule.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));

                if (archivedRequests != null && archivedRequests.Any())
                {
                    // Archived rows hide the photo and show the x_circle icon in StatusIV.
                    holder.RequesterIV.Visibility = ViewStates.Gone;
                    holder.StatusIV.SetImageResource(Resource.Drawable.x_circle);
                }
                else if (requester.Image != null)
                {
                    holder.StatusIV.SetImageDrawable(null);
                    holder.EmployeeImageRL.Visibility = ViewStates.Gone;
                    holder.RequesterIV.Visibility = ViewStates.Visible;
                    // The stored bytes are decoded into a bitmap and wrapped in a drawable cut to
                    // a circle; FitXy then stretches it to the view's bounds.
                    var bitmap = BitmapFactory.DecodeByteArray(requester.Image, 0, requester.Image.Length);
                    var circularBitmapDrawable = global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(_context.Resources, bitmap);
                    circularBitmapDrawable.Circular = true;
                    holder.RequesterIV.SetImageDrawable(circularBitmapDrawable);
                    holder.RequesterIV.SetScaleType(ImageView.ScaleType.FitXy);
                }
                else
                {
                    // Visibility set here is reset by the photo branch; the archived branch leaves
                    // the initials bubble as it was.
                    holder.StatusIV.SetImageDrawable(null);
                    holder.EmployeeImageRL.Visibility = ViewStates.Visible;
                    holder.RequesterIV.Visibility = ViewStates.Gone;
                    SetEmployeeInitials(requester, holder.EmployeeImageRL);
                }


                var startTimeDate = schedule.StartTime.DateTime;
                var endTimeDate = schedule.EndTime.DateTime;
                var difference = endTimeDate.Subtract(startTimeDate);
                // '#.##' drops trailing zeros and a leading zero: 09:00 to 17:30 gives 8.5 and
                // shows '8.5', 20 minutes gives 0.333… and shows '.33', and equal start and end
                // show an empty string.
                holder.HoursValueTV.Text = difference.TotalHours.ToString("#.##");
            }
            // Runs for every bind, including schedules with no requests.
            _position++;

        }

        /// <summary>
        /// Rebuilds the bubble: clears the layout so repeated binds do not stack text views, sets
        /// the bubble background, and centers a TextView holding the first letters of the first and
        /// last names.
        /// </summary>
        private void SetEmployeeInitials(EmployeeDirectory item, RelativeLayout relativeLayout)
        {
            relativeLayout.RemoveAllViews();
            relativeLayout.Background = _context.GetDrawable(Resource.Drawable.empbubblemask);
            var firstNameArray = item.FirstName.ToCharArray();
            var lastNameArray = item.LastName.ToCharArray();
            var layoutParam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParam.AddRule(LayoutRules.CenterInParent);
            var initialsText = new TextView(_context) { LayoutParameters = layoutParam, TextSize = 21 };
            initialsText.SetTextColor(Color.ParseColor("#0288D2"));
            initialsText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            // The empty string turns the expression into string concatenation; two chars added
            // directly would sum as numbers. A first name starting with J and a last name starting
            // with K give 'JK'. An empty name makes the [0] index throw, and a null one throws at
            // ToCharArray.
            initialsText.Text = firstNameArray[0] + "" + lastNameArray[0];
            relativeLayout.AddView(initialsText);
        }
    }

    public class SvOpenShiftArchiveRequestsAdapterViewHolder : ListViewHolder
    {
        public View ColorSchedView { get; set; }
        public TextView ScheduleDateTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public LinearLayout EmployeesLL { get; set; }
        public ImageView RequesterIV { get; set; }
        public ImageView StatusIV { get; set; }
        public TimeClockSchedule Schedule { get; set; }
        public Button AdditionalEmpBubble { get; set; }
        public RelativeLayout EmployeeImageRL { get; set; }

        public SvOpenShiftArchiveRequestsAdapterViewHolder(View view) : base(view)
        {
            ColorSchedView = view.FindViewById<View>(Resource.Id.colorSched);
            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDate);
            StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTime);
            DashTV = view.FindViewById<TextView>(Resource.Id.dash);
            EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTime);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValue);
            HourTV = view.FindViewById<TextView>(Resource.Id.hourText);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.employeesLL);
            RequesterIV = view.FindViewById<ImageView>(Resource.Id.requester);
            AdditionalEmpBubble = view.FindViewById<Button>(Resource.Id.additionalEmpBubble);
            StatusIV = view.FindViewById<ImageView>(Resource.Id.statusIV);
            EmployeeImageRL = view.FindViewById<RelativeLayout>(Resource.Id.empInitialsForPic);

            // Typefaces are applied once per created row view, so binds only change text and
            // images.
            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }
    }
}
