/*
 * Shows a read-only detail dialog for one schedule entry, with its date, start and end time,
 * hours, a colour strip, cost centers and notes. Each of the five constructors stores exactly one
 * data source, along with the display strings and a colour code, and then builds the dialog. The
 * source is a trade, cover, team-cover or open-shift row holder, or a bare schedule with an hours
 * string. SetupLayout chooses the hours text and the schedule from whichever source is set and
 * hands the schedule to SetupCCAndNote, which fills a two-column cost-center grid and the notes.
 * Show displays the built dialog, and the close button dismisses it.
 */
namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    using global::Android.App;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Widget;
    using global::Android.Support.V7.Widget;
    using ZalroTro.Mobile.Android.UI.Views;
    using System.Collections.Generic;
    using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using global::Android.Support.V4.Widget;
    using global::Android.Graphics;

    /// <summary>
    /// A popup window used for showing Schedule Requests.
    /// </summary>
    public class ScheduleRequestPopup
    {
        private Activity _context;
        private Dialog _dialog;
        private global::Android.Views.View _colorPopupSchedView;
        private TextView _scheduleDatePopupTV;
        private TextView _startTimePopupTV;
        private TextView _dashPopupTV;
        private TextView _endTimePopup;
        private TextView _hourPopupTV;
        private TextView _hoursValuePopupTV;
        private TextView _quickViewNotesTV;
        private Button _closePopupButton;

        /// <summary>
        /// Only one of these four holders, or _schedule, is set per instance; SetupLayout tests
        /// them for null to decide where the hours text and schedule come from.
        /// </summary>
        private CoverTradeOpenShiftRequestsAdapterViewHolder _coverHolder;
        private TeamRequestsCoverAdapterViewHolder _teamCoverHolder;
        private EmployeeViewTradeRequestAdapterViewHolder _tradeHolder;
        private OpenShiftsAdapterViewHolder _openShiftHolder;
        private string _scheduleColor;
        private string _startTime;
        private string _endTime;
        private string _date;
        /// <summary>
        /// _hoursValue is filled only by the constructor that takes a bare schedule.
        /// </summary>
        private string _hoursValue;

        private LinearLayout _ccAndNoteLL;
        private LinearLayout _employeeCoverDetailsLL;
        private RecyclerView _costCenterRV;
        private TimeClockSchedule _schedule;
        private NestedScrollView _notesNestedSV;

        /// <summary>
        /// The trade constructor is the only one whose colour comes from a parameter rather than
        /// being read from a schedule.
        /// </summary>
        public ScheduleRequestPopup(Activity context, EmployeeViewTradeRequestAdapterViewHolder tradeHolder, string scheduleColor, string startTime, string endTime, string date)
        {
            _context = context;
            _tradeHolder = tradeHolder;
            _startTime = startTime;
            _endTime = endTime;
            _date = date;
            _scheduleColor = scheduleColor;
            CreatePopup();
        }

        public ScheduleRequestPopup(Activity context, CoverTradeOpenShiftRequestsAdapterViewHolder coverHolder, string startTime, string endTime, string date)
        {
            _context = context;
            _coverHolder = coverHolder;
            _startTime = startTime;
            _endTime = endTime;
            _date = date;
            // Reading ColorCode here means coverHolder and its Schedule must be non-null at
            // construction.
            _scheduleColor = coverHolder.Schedule.ColorCode;
            CreatePopup();
        }

        public ScheduleRequestPopup(Activity context, TeamRequestsCoverAdapterViewHolder teamCoverHolder, string startTime, string endTime, string date)
        {
            _context = context;
            _teamCoverHolder = teamCoverHolder;
            _startTime = startTime;
            _endTime = endTime;
            _date = date;
            _scheduleColor = teamCoverHolder.Schedule.ColorCode;
            CreatePopup();
        }

        /// <summary>
        /// Used where no row holder exists: the hours arrive as a string and the schedule directly,
        /// and both are read in SetupLayout's last branch.
        /// </summary>
        public ScheduleRequestPopup(Activity context, string hoursValue, string startTime, string endTime, string date, TimeClockSchedule schedule)
        {
            _context = context;
            _hoursValue = hoursValue;
            _startTime = startTime;
            _endTime = endTime;
            _date = date;
            _schedule = schedule;
            _scheduleColor = schedule.ColorCode;
            CreatePopup();
        }

        public ScheduleRequestPopup(Activity context, OpenShiftsAdapterViewHolder openShiftHolder, string startTime, string endTime)
        {
            _context = context;
            _openShiftHolder = openShiftHolder;
            _startTime = startTime;
            _endTime = endTime;
            // The date is built from the schedule's start as weekday name, month name, two-digit
            // day and four-digit year, using the current culture's names.
            _date = openShiftHolder?.Schedule.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
            _scheduleColor = openShiftHolder.Schedule.ColorCode;
            CreatePopup();
        }

        private void CreatePopup()
        {
            // The whole build, dialog creation included, is passed as one action to
            // Helper.ActionWrapper together with the activity.
            Helper.ActionWrapper(_context, () =>
            {
                _dialog = new Dialog(_context, Resource.Style.AlertDialogCustom);

                global::Android.Views.View view = _context.LayoutInflater.Inflate(Resource.Layout.CcRequestPopup, null);
                // Layout comes first, since SetupActions needs the close button and SetupFonts
                // needs the text views that SetupLayout finds.
                SetupLayout(view);
                SetupActions();
                SetupFonts();
            });
        }

        private void SetupLayout(global::Android.Views.View view)
        {
            _scheduleDatePopupTV = view.FindViewById<TextView>(Resource.Id.schedule_date_popup_tv);
            _startTimePopupTV = view.FindViewById<TextView>(Resource.Id.start_time_popup_tv);
            _dashPopupTV = view.FindViewById<TextView>(Resource.Id.dash_popup_tv);
            _endTimePopup = view.FindViewById<TextView>(Resource.Id.end_time_popup_tv);
            _hourPopupTV = view.FindViewById<TextView>(Resource.Id.hour_popup_tv);
            _hoursValuePopupTV = view.FindViewById<TextView>(Resource.Id.hours_value_popup_tv);
            _colorPopupSchedView = view.FindViewById<global::Android.Views.View>(Resource.Id.color_sched_view);
            _closePopupButton = view.FindViewById<Button>(Resource.Id.close_popup_btn);
            _ccAndNoteLL = view.FindViewById<LinearLayout>(Resource.Id.cc_and_note_ll);
            _employeeCoverDetailsLL = view.FindViewById<LinearLayout>(Resource.Id.employee_cover_details_ll);

            _scheduleDatePopupTV.Text = _date;
            _startTimePopupTV.Text = _startTime;
            _endTimePopup.Text = _endTime;

            // Branch order sets the priority: cover or open shift, then trade, then team cover,
            // otherwise the bare schedule. Because every constructor fills just one source,
            // exactly one branch applies to each instance.
            if (_coverHolder != null || _openShiftHolder != null)
            {
                // The hours text is copied from the row's own HoursValueTV, so the popup shows
                // whatever the list row is displaying at that moment.
                _hoursValuePopupTV.Text = (_coverHolder == null) ? _openShiftHolder.HoursValueTV.Text : _coverHolder.HoursValueTV.Text;
                TimeClockSchedule timeClockSchedule = (_coverHolder == null) ? _openShiftHolder?.Schedule : _coverHolder?.Schedule;
                SetupCCAndNote(view, timeClockSchedule);
            }
            else if (_tradeHolder != null)
            {
                _hoursValuePopupTV.Text = _tradeHolder.HoursValueTV.Text;
                TimeClockSchedule timeClockSchedule = _tradeHolder?.Schedule;
                SetupCCAndNote(view, timeClockSchedule);
            }
            else if (_teamCoverHolder != null)
            {
                _hoursValuePopupTV.Text = _teamCoverHolder.HoursValueTV.Text;
                SetupCCAndNote(view, _teamCoverHolder.Schedule);
            }
            else
            {
                // Reached only through the bare-schedule constructor, where _schedule must be
                // non-null because SetupCCAndNote reads its Notes.
                _hoursValuePopupTV.Text = _hoursValue;
                SetupCCAndNote(view, _schedule);
            }

            // The cast requires the colour view's background to be a GradientDrawable; SetColor
            // then changes its fill.
            GradientDrawable strokeColor = (GradientDrawable)_colorPopupSchedView.Background;
            // Null or empty codes fall back to the default, and '#' is prepended so ParseColor
            // receives a hex form; for example, "1A2B3C" becomes "#1A2B3C". A code that ParseColor
            // cannot read makes it throw.
            _scheduleColor = string.IsNullOrEmpty(_scheduleColor) ? "0288D2" : _scheduleColor;
            strokeColor.SetColor(global::Android.Graphics.Color.ParseColor("#" + _scheduleColor));

            // The view becomes the dialog content only after every field is filled.
            _dialog.SetContentView(view);
        }

        /// <summary>
        /// Switches the popup into its cost-center-and-note mode by showing that section and hiding
        /// the employee cover details, then fills it from the schedule, which must be non-null.
        /// </summary>
        private void SetupCCAndNote(global::Android.Views.View view, TimeClockSchedule schedule)
        {
            _costCenterRV = view.FindViewById<RecyclerView>(Resource.Id.cost_centers_for_request_popup_rv);
            _quickViewNotesTV = view.FindViewById<TextView>(Resource.Id.quick_view_notes_tv);
            _notesNestedSV = view.FindViewById<NestedScrollView>(Resource.Id.quick_view_request_notes_sv);
            _ccAndNoteLL.Visibility = global::Android.Views.ViewStates.Visible;
            _employeeCoverDetailsLL.Visibility = global::Android.Views.ViewStates.Gone;

            // Two columns; the same layout manager is given to the adapter as well as to the
            // RecyclerView.
            var gridLayout = new GridLayoutManager(_context, 2);
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false,false));
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            _costCenterRV.SetLayoutManager(gridLayout);
            // The cost-center entries are derived from the schedule by Helper.GetEntityList and
            // become the adapter's data.
            List<MenuEntity> costCenters = Helper.GetEntityList(schedule); ;
            _quickViewNotesTV.Text = schedule.Notes;
            // The notes scroll container is hidden when the notes are null or empty and shown
            // otherwise, so an empty text view takes no space.
            _notesNestedSV.Visibility = string.IsNullOrEmpty(schedule.Notes) ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
            var adapter = new CostCenterAdapter(_context, costCenters, gridLayout, true, true);
            _costCenterRV.SetAdapter(adapter);
        }



        /// <summary>
        /// Runs after SetupLayout; the null-conditional calls skip any view the layout did not
        /// provide. The notes use a different face from the labels and the button.
        /// </summary>
        private void SetupFonts()
        {
            _scheduleDatePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _startTimePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dashPopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endTimePopup?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hourPopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hoursValuePopupTV?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _closePopupButton?.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _quickViewNotesTV?.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            // The only action: the close button, routed through Helper.Debounce, dismisses the
            // dialog.
            _closePopupButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Close();
                });
            };
        }

        public virtual void Close()
        {
            UITools.SafelyDismissDialog(_context, _dialog);
        }

        /// <summary>
        /// Shows the dialog built in the constructor; the dialog is not rebuilt on later calls.
        /// </summary>
        public void Show()
        {
            _dialog.Show();
        }
    }
}
