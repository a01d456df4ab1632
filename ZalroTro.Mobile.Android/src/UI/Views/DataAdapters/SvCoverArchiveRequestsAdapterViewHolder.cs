/*
 * Caches the views of one cover-request row, found by ID once when the holder is created, so the
 * adapter can fill them on every bind without searching the layout again. The adapter writes the
 * schedule colour, date, times, hours, requester photo, status icon, employee bubbles and "+N"
 * button into these fields, and stores the bound schedule in Schedule. Only the constructor sets
 * fonts, so the typeface stays the same however often the row is rebound.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using Fragment = Android.Support.V4.App.Fragment;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.JavaModels;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class SvCoverArchiveRequestsAdapterViewHolder : ListViewHolder
    {
        public View ColorSchedView { get; set; }
        public TextView ScheduleDateTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public ImageView StatusIV { get; set; }
        public LinearLayout EmployeesLL { get; set; }
        public ImageView RequesterIV { get; set; }
        public FrameLayout EmployeeImagesFL { get; set; }
        /// <summary>
        /// Set by the adapter on each bind to the schedule currently shown in this row.
        /// </summary>
        public TimeClockSchedule Schedule { get; set; }
        
        /// <summary>
        /// Hidden at the start of each bind and shown with a "+N" count only when there are more
        /// employees than bubbles.
        /// </summary>
        public Button AdditionalEmpBubble { get; set; }


        public SvCoverArchiveRequestsAdapterViewHolder(View view) : base(view)
        {
            // Every ID must exist in the inflated layout; a missing one leaves its property null,
            // and the typeface calls below would then fail.
            ColorSchedView = view.FindViewById<View>(Resource.Id.colorSchedView);
            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.scheduleDateTV);
            StartTimeTV = view.FindViewById<TextView>(Resource.Id.startTimeTV);
            DashTV = view.FindViewById<TextView>(Resource.Id.dashTV);
            EndTimeTV = view.FindViewById<TextView>(Resource.Id.endTimeTV);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.hoursValueTV);
            HourTV = view.FindViewById<TextView>(Resource.Id.hourTV);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.employeesLL);
            EmployeeImagesFL = view.FindViewById<FrameLayout>(Resource.Id.employeeImagesFL);
            RequesterIV = view.FindViewById<ImageView>(Resource.Id.requesterIV);
            AdditionalEmpBubble = view.FindViewById<Button>(Resource.Id.additionalEmpBubble);
            StatusIV = view.FindViewById<ImageView>(Resource.Id.statusIV);

            // All six text views get the same medium Cera typeface at normal style.
            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

        }
    }
}
