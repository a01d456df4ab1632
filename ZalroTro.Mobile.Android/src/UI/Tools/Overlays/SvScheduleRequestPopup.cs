/*
 * Shows the same schedule detail layout for three other kinds of request row: cover, trade and
 * open shift. Each constructor stores one holder, the display strings and the schedule's colour
 * code (with a default when the code is null), then builds the dialog. SetupLayout reads the
 * schedule and hours text from whichever holder is set. It converts the schedule from its Java
 * model type to the TimeClockSchedule type through SvRequestAdapterHelper.TCSSJavaToSwagger and
 * hands it to SetupCCAndNote for the cost-center grid and notes. Show displays the dialog, and the
 * close button dismisses it.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.UI.Views;
using System.Collections.Generic;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using Android.Graphics;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    /// <summary>
    /// A popup window used for showing Schedule Requests.
    /// </summary>
    public class SvScheduleRequestPopup
    {
        private Activity context;
        private Dialog dialog;
        private global::Android.Views.View colorPopupSchedView;
        private TextView scheduleDatePopupTV;
        private TextView startTimePopupTV;
        private TextView dashPopupTV;
        private TextView endTimePopup;
        private TextView hourPopupTV;
        private TextView hoursValuePopupTV;
        private TextView requestedCoverPopupTV;
        private TextView requestDatePopupTV;
        private TextView employeeNamePopupTV;
        private TextView notePopupTV;
        private TextView quickViewNotesTV;
        private Button closePopupButton;

        /// <summary>
        /// Each constructor sets exactly one of these holders; SetupLayout tests them in order to
        /// pick the source row.
        /// </summary>
        private SvTradeRequestsAdapterViewHolder tradeHolder;
        private SvCoverRequestsAdapterViewHolder coverHolder;
        private SvOpenShiftRequestsAdapterViewHolder openShiftHolder;
        private string scheduleColor;
        private string startTime;
        private string endTime;
        /// <summary>
        /// The display strings arrive already formatted from the caller and are written to the
        /// views as given.
        /// </summary>
        private string date;

        private LinearLayout ccAndNoteLL;
        private LinearLayout employeeCoverDetailsLL;
        private RecyclerView costCenterRV;

        public SvScheduleRequestPopup(Activity context, SvCoverRequestsAdapterViewHolder coverHolder, string startTime, string endTime, string date)
        {
            this.context = context;
            this.coverHolder = coverHolder;
            this.startTime = startTime;
            this.endTime = endTime;
            this.date = date;
            // Only a null code is replaced by the default; an empty string is kept and reaches the
            // colour parse as just '#'. The holder and its Schedule must be non-null here.
            this.scheduleColor = coverHolder.Schedule.ColorCode ?? "0288D2";
            CreatePopup();
        }

        public SvScheduleRequestPopup(Activity context, SvTradeRequestsAdapterViewHolder tradeHolder, string startTime, string endTime, string date)
        {
            this.context = context;
            this.tradeHolder = tradeHolder;
            this.startTime = startTime;
            this.endTime = endTime;
            this.date = date;
            this.scheduleColor = tradeHolder.Schedule.ColorCode ?? "0288D2";
            CreatePopup();
        }

        public SvScheduleRequestPopup(Activity context, SvOpenShiftRequestsAdapterViewHolder openShiftHolder, string startTime, string endTime, string date)
        {
            this.context = context;
            this.openShiftHolder = openShiftHolder;
            this.startTime = startTime;
            this.endTime = endTime;
            this.date = date;
            this.scheduleColor = openShiftHolder.Schedule.ColorCode ?? "0288D2";
            CreatePopup();
        }

        private void CreatePopup()
        {
            // Dialog creation and all setup run as a single action handed to Helper.ActionWrapper
            // along with the activity.
            Helper.ActionWrapper(context, () =>
            {
                dialog = new Dialog(context, Resource.Style.AlertDialogCustom);

                global::Android.Views.View view = context.LayoutInflater.Inflate(Resource.Layout.CcRequestPopup, null);
                // SetupLayout runs first because SetupActions and SetupFonts use the views it
                // looks up.
                SetupLayout(view);
                SetupActions();
                SetupFonts();
            });
        }

        private void SetupLayout(global::Android.Views.View view)
        {
            scheduleDatePopupTV = view.FindViewById<TextView>(Resource.Id.schedule_date_popup_tv);
            startTimePopupTV = view.FindViewById<TextView>(Resource.Id.start_time_popup_tv);
            dashPopupTV = view.FindViewById<TextView>(Resource.Id.dash_popup_tv);
            endTimePopup = view.FindViewById<TextView>(Resource.Id.end_time_popup_tv);
            hourPopupTV = view.FindViewById<TextView>(Resource.Id.hour_popup_tv);
            hoursValuePopupTV = view.FindViewById<TextView>(Resource.Id.hours_value_popup_tv);
            colorPopupSchedView = view.FindViewById<global::Android.Views.View>(Resource.Id.color_sched_view);
            closePopupButton = view.FindViewById<Button>(Resource.Id.close_popup_btn);
            ccAndNoteLL = view.FindViewById<LinearLayout>(Resource.Id.cc_and_note_ll);
            employeeCoverDetailsLL = view.FindViewById<LinearLayout>(Resource.Id.employee_cover_details_ll);

            scheduleDatePopupTV.Text = date;
            startTimePopupTV.Text = startTime;
            endTimePopup.Text = endTime;

            // The schedule here is the Java model type, which is distinct from the
            // TimeClockSchedule that SetupCCAndNote accepts.
            ZalroTro.Mobile.Android.UI.JavaModels.TimeClockSchedule schedule = null;

            // Priority is cover, then trade; the else branch assumes the open-shift holder, so an
            // instance with no holder would fail on reading its Schedule.
            if (coverHolder != null)
            {
                schedule = coverHolder.Schedule;
                // The hours are copied from the text the row's HoursValueTV is currently
                // displaying.
                hoursValuePopupTV.Text = coverHolder.HoursValueTV.Text;
            }
            else if (tradeHolder != null)
            {
                schedule = tradeHolder.Schedule;
                hoursValuePopupTV.Text = tradeHolder.HoursValueTV.Text;
            }
            else
            {
                schedule = openShiftHolder.Schedule;
                hoursValuePopupTV.Text = openShiftHolder.HoursValueTV.Text;
            }

            // Converted so that the cost-center helper and the notes logic receive the
            // TimeClockSchedule type they take; the result must be non-null because its Notes are
            // read.
            var swaggerSchedule = SvRequestAdapterHelper.TCSSJavaToSwagger(schedule);

            SetupCCAndNote(view, swaggerSchedule);

            // The colour view's background must be a GradientDrawable; its fill is set from '#'
            // plus the stored code, so "1A2B3C" becomes "#1A2B3C".
            GradientDrawable strokeColor = (GradientDrawable)colorPopupSchedView.Background;
            strokeColor.SetColor(global::Android.Graphics.Color.ParseColor("#" + scheduleColor));

            dialog.SetContentView(view);
        }

        /// <summary>
        /// Shows the cost-center-and-note section, hides the employee cover details, and binds the
        /// cost centers in a two-column grid.
        /// </summary>
        private void SetupCCAndNote(global::Android.Views.View view, TimeClockSchedule schedule)
        {
            costCenterRV = view.FindViewById<RecyclerView>(Resource.Id.cost_centers_for_request_popup_rv);
            quickViewNotesTV = view.FindViewById<TextView>(Resource.Id.quick_view_notes_tv);
            ccAndNoteLL.Visibility = global::Android.Views.ViewStates.Visible;
            employeeCoverDetailsLL.Visibility = global::Android.Views.ViewStates.Gone;

            var gridLayout = new GridLayoutManager(context, 2);
            costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenterRV.SetLayoutManager(gridLayout);
            List<MenuEntity> costCenters = Helper.GetEntityList(schedule); ;
            // The notes text view itself is hidden when the notes are null or empty; otherwise it
            // receives the notes text.
            if (string.IsNullOrEmpty(schedule.Notes))
            {
                quickViewNotesTV.Visibility = global::Android.Views.ViewStates.Gone;
            }
            else
                quickViewNotesTV.Text = schedule.Notes;
            // The grid manager is shared between the RecyclerView and the adapter.
            var adapter = new CostCenterAdapter(context, costCenters, gridLayout, true, true);
            costCenterRV.SetAdapter(adapter);
        }

        private void SetupFonts()
        {
            // Null-conditional calls skip any view that was never looked up or not found, so only
            // assigned views get a typeface.
            scheduleDatePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            startTimePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            dashPopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            endTimePopup?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            hourPopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            hoursValuePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            requestedCoverPopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            requestDatePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            employeeNamePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            notePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            closePopupButton?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            quickViewNotesTV?.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            // The close button is the only wired action; its tap passes through Helper.Debounce
            // before dismissing.
            closePopupButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Close();
                });
            };
        }

        /// <summary>
        /// Virtual, so a subclass can replace dismissal; by default the activity and dialog go to
        /// UITools.SafelyDismissDialog.
        /// </summary>
        public virtual void Close()
        {
            UITools.SafelyDismissDialog(context, dialog);
        }

        /// <summary>
        /// Displays the dialog built during construction.
        /// </summary>
        public void Show()
        {
            dialog.Show();
        }
    }
}
