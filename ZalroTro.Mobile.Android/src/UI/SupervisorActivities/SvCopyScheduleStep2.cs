/*
 * Drives the second step of copying supervisor schedules: it reads the chosen employees, copy
 * option and selected date from the launching intent, then works out the source date range and
 * shows a summary of the shifts, employees and hours that fall in it. With the override switch
 * off, the create button builds a plain copy request from that range and the selected employees.
 * With it on, the request also carries new start and end times, strict flags, notes, a color and
 * cost-center choices. Both requests go to ScheduleSyncTask.CopySchedule on a worker thread, whose
 * Success or Failed callbacks return to the UI thread to dismiss the progress dialog and report.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Exception = System.Exception;
using Math = System.Math;
using Object = Java.Lang.Object;
using Thread = System.Threading.Thread;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities {

    [Activity(Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.StateHidden)]
    public class SvCopyScheduleStep2 : Activity {

        #region Private Types

        /// <summary>
        /// Shared by every instance; start and finish logging are turned off, so each wrapped step
        /// is logged only through its name and step number.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("SvCopyScheduleStep2") { LogStart = false, LogFinish = false };

        #endregion Private Types

        #region Private Fields

        /// <summary>
        /// Filled by SetupLayout; every later setup step and handler reads these, so they are null
        /// until it has run.
        /// </summary>
        private TextView txtMainHeaderTex, copyScheduleTV, copyScheduleValueTV, overrideValuesTV, createSchedMessageTV,
            selectTypeTV, scheduleProfileTV, startTimeTV, endTimeTV, advancedFieldsTV, colorTV,
            strictInScheduleTV, strictOutScheduleTV, strictInOutScheduleTV, notesTV, copyScheduleOverrideTV, copyScheduleOverrideValueTV;

        private Button backButton, lowerBackButton, createScheduleButton;
        private ImageButton startDatePickerIB, endDatePickerIB;
        private ImageView advancedFieldsArrowIV;
        private EditText schedulePolicyValueET, scheduleProfileValueET, startDateValueET, endDateET, notesValueET;
        private RecyclerView costCenterRV;
        private LinearLayout schedulePolicyRL, scheduleProfileRL, advancedFieldsLL;
        private SwitchCompat overrideValuesSwitch;

        #region Private Variables

        /// <summary>
        /// Schedules fetched for the source range in SetupValues, replaced on each fetch.
        /// </summary>
        private List<TimeClockSchedule> schedules;
        /// <summary>
        /// Cached after the first profile lookup so later taps on the profile field reuse it
        /// instead of fetching again.
        /// </summary>
        private List<LookupEntity> scheduleProfiles;
        /// <summary>
        /// Keys are employee IDs held as strings and converted with Convert.ToInt32 wherever a
        /// number is needed; the values are not read in this class.
        /// </summary>
        private Dictionary<string, object> selectedEmps;
        private CustomProgressDialog progressDialog;
        /// <summary>
        /// Plain copy request, rebuilt by CopySchedule on each create tap when overrides are off.
        /// </summary>
        private ScheduleCopierParameter schedulesToCopy;
        /// <summary>
        /// Request used when overrides are on; it exists only while the override switch is
        /// selected, and color taps and cost-center results write into its ScheduleOverrides.
        /// </summary>
        private ScheduleCopierParameter scheduleOverride;
        /// <summary>
        /// Twelve color swatches, matched by index to colorArray in SetupLayout.
        /// </summary>
        private View view1, view2, view3, view4, view5, view6, view7, view8, view9, view10, view11, view12;
        private View viewUnderRV;
        private SwitchCompat strictInScheduleSwitch, strictOutScheduleSwitch, strictInOutScheduleSwitch;
        private List<View> viewList;
        private string[] colorArray;

        // Cost Center RecyclerView things
        private Views.DataAdapters.CostCenterAdapter adapter;

        private GridLayoutManager layoutManager;

        private LinearLayout scheduleFieldsLL, topCalendarLL;
        private RelativeLayout topCalendarOverrideRL;

        /// <summary>
        /// Source range of the copy, set by CopyScheduleOfSetup from the copy option and the
        /// selected date.
        /// </summary>
        private DateTimeOffset copyToStartDate;
        private DateTimeOffset copyToEndDate;

        private string copyOptionSelected;
        private string weekAdapterSelectedDate;
        /// <summary>
        /// Length of the source block in days: 1 for a day copy, 7 for a week, the month's day
        /// count for a month; it stays 0 when the option matches none of these.
        /// </summary>
        private int byDatePart;

        #endregion Private Variables

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Runs setup as separately wrapped steps in a fixed order: intent values first, then view
        /// lookup, since actions, fonts and values all use the fields SetupLayout fills, and
        /// SetupValues needs the copy option and selected date read in the first step.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) {
            logger.CatchAndLog("SvCopyScheduleStep2.OnCreate", new { SavedState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 1 }, () => {
                base.OnCreate(savedInstanceState);
                selectedEmps = IntentHelper.Serializable(Intent.GetBundleExtra("SelectedEmps"));
                SetContentView(Resource.Layout.el_f_sv_copy_schedule2);
                copyOptionSelected = Intent.GetStringExtra("copyOption");
                weekAdapterSelectedDate = Intent.GetStringExtra("SelectedDate");
            });
            logger.CatchAndLog("SvCopyScheduleStep2.SetupLayout", new { Step = 2 }, SetupLayout);
            logger.CatchAndLog("SvCopyScheduleStep2.SetupActions", new { Step = 3 }, SetupActions);
            logger.CatchAndLog("SvCopyScheduleStep2.SetupFonts", new { Step = 4 }, SetupFonts);
            logger.CatchAndLog("SvCopyScheduleStep2.SetupValues", new { Step = 5 }, SetupValues);
        }

        /// <summary>
        /// The request code is not checked; a result is told apart by its ComesFromClass extra, and
        /// any result other than Ok is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok) {
                var code = data.GetStringExtra("Code");
                var desc = data.GetStringExtra("Description");
                var topLabel = data.GetStringExtra("TopLable");
                var comesFromClass = data.GetStringExtra("ComesFromClass");
                // A result from the cost-center adapter names the row it came from; -1 means the
                // extra was missing and the result is dropped.
                if (!string.IsNullOrEmpty(comesFromClass) && comesFromClass.Equals("CostCenterAdapter")) {
                    var parentPosition = data.GetIntExtra("ParentPosition", -1);
                    if (parentPosition >= 0) {
                        // Shows the chosen description in that row and then records the ID on the
                        // override request.
                        var views = adapter.views[parentPosition];
                        views.DepartmentValueET.Text = desc;
                        var id = data.GetIntExtra("ID", 0);
                        CostCenterSave(topLabel, id);
                    }
                }
                else
                    switch (topLabel) {
                        case "Policy":
                            schedulePolicyValueET.Text = code + " - " + desc;
                            break;
                    }
            }
        }

        /// <summary>
        /// Matches the returned label against the five configured cost-center labels, then "Job"
        /// and "Task", in that order, and stores the ID in the first field that matches; an
        /// unmatched label changes nothing. It needs scheduleOverride and its ScheduleOverrides to
        /// exist, which only happens while the override switch is selected.
        /// </summary>
        private void CostCenterSave(string topLabel, int id) {
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable1)) {
                scheduleOverride.ScheduleOverrides.CostCenter1ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable2)) {
                scheduleOverride.ScheduleOverrides.CostCenter2ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable3)) {
                scheduleOverride.ScheduleOverrides.CostCenter3ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable4)) {
                scheduleOverride.ScheduleOverrides.CostCenter4ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable5)) {
                scheduleOverride.ScheduleOverrides.CostCenter5ID = id;
            }
            else if (topLabel.Equals("Job")) {
                scheduleOverride.ScheduleOverrides.JobID = id;
            }
            else if (topLabel.Equals("Task")) {
                scheduleOverride.ScheduleOverrides.TaskID = id;
            }
        }

        private void SetupValues() {
            strictInScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb);
            strictInScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_track);
            strictOutScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb);
            strictOutScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_track);
            strictInOutScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb);
            strictInOutScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_track);

            // Override fields start hidden and are shown only when the override switch is turned
            // on.
            scheduleFieldsLL.Visibility = ViewStates.Gone;

            layoutManager = new GridLayoutManager(this, 2); //2 columns per row

            costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenterRV.SetLayoutManager(layoutManager);
            // The adapter is built with this same layout manager so the rows it lays out match the
            // two-column grid.
            var list = Helper.GetList(this);
            adapter = new Views.DataAdapters.CostCenterAdapter(this, list, layoutManager, false, false);
            costCenterRV.SetAdapter(adapter);

            // Fills the time fields with default start and end texts; these are later read back
            // with DateTime.Parse when an override is created.
            startDateValueET.Text = (DateTime.Now.ToString("9:00")) + "AM";
            endDateET.Text = (DateTime.Now.ToString("6:00")) + "PM";

            // Must run before the fetch below, because it sets copyToStartDate and copyToEndDate,
            // which bound the query.
            CopyScheduleOfSetup();
            Helper.ActionWrapper(this, () => {
                // Fetches the source range off the UI thread, counts what the selected employees
                // would copy, then builds the summary on the UI thread.
                ThreadPool.QueueUserWorkItem(async delegate
                {
                    schedules = (await ScheduleSyncTask.GetSchedule(copyToStartDate.Date, copyToEndDate.Date, null))?.Item1;
                    // Groups the fetched schedules by employee, so each group stands for one
                    // employee with at least one schedule in the range.
                    var totalEmpsWithScheds = schedules.GroupBy(x => new { x.EmployeeID }).Where(x => x.Distinct().Any());

                    var schedulesGrouped = schedules.OrderBy(x => x.EmployeeID).ToList();
                    var scheduleCountToCopy = 0;
                    // Counts shifts only for selected employees. For example, with employees "5"
                    // and "9" selected, two shifts for 5, none for 9 and one for unselected 12,
                    // the count is 2.
                    foreach (var item in selectedEmps.Keys) {
                        scheduleCountToCopy += schedulesGrouped.Where(x => x.EmployeeID == Convert.ToInt32(item)).Count();
                    }

                    var totalEmpsSelectedWithSchedsCount = 0;
                    // Counts the employees with schedules who are also selected; in the example
                    // above only employee 5 qualifies, giving 1.
                    for (var i = 0; i < totalEmpsWithScheds.Count(); i++) {
                        var empId = totalEmpsWithScheds.ElementAt(i).Key.EmployeeID;
                        if (selectedEmps.ContainsKey(empId.ToString()))
                            totalEmpsSelectedWithSchedsCount += 1;
                    }
                    RunOnUiThread(() => {
                        var schedulesSelected = scheduleCountToCopy.ToString() + " shifts ";
                        var employeesSelected = totalEmpsSelectedWithSchedsCount.ToString() + " employees ";
                        double totalHours = 0;
                        // Sums shift lengths in hours for selected employees only; two 8-hour
                        // shifts give 16, shown as "16.00" by the N2 format.
                        foreach (var item in selectedEmps.Keys) {
                            var employeeSchedules = schedulesGrouped.Where(x => x.EmployeeID == Convert.ToInt32(item)).ToList();
                            foreach (var item2 in employeeSchedules) {
                                totalHours += item2.EndTime.Subtract(item2.StartTime).TotalHours;
                            }
                        }
                        var totalHoursSelected = totalHours.ToString("N2") + " hours ";

                        // Joins plain text with the three counts, each tinted by its own span that
                        // covers its whole string.
                        var message = new SpannableStringBuilder();
                        var s = new SpannableString(schedulesSelected);
                        s.SetSpan(new ForegroundColorSpan(Color.ParseColor("#0288D2")), 0, schedulesSelected.Length, 0);
                        var s2 = new SpannableString(employeesSelected);
                        s2.SetSpan(new ForegroundColorSpan(Color.ParseColor("#0288D2")), 0, employeesSelected.Length, 0);
                        var s3 = new SpannableString(totalHoursSelected);
                        s3.SetSpan(new ForegroundColorSpan(Color.ParseColor("#0288D2")), 0, totalHoursSelected.Length, 0);
                        message.Append("You will create ");
                        message.Append(s);
                        message.Append("for ");
                        message.Append(s2);
                        message.Append("in total of ");
                        message.Append(s3);
                        message.Append("for everyday selected.");

                        createSchedMessageTV.SetText(message, TextView.BufferType.Spannable);
                        // An empty range disables the create button and dims it, then warns the
                        // user to pick another date.
                        if (!schedules.Any()) {
                            createScheduleButton.Clickable = false;
                            createScheduleButton.Alpha = 0.2f;
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(this, "Warning", "Unfortunately there are no schedules to copy. Please go back to calendar and select a different date.", Classes.CustomMessageBox.MessageType.Warning, false, true, false, "", "OK", false, null, () => {
                                messageBox.Close();
                            });
                            messageBox.Show();
                        }
                    } );
                });
            });
        }

        /// <summary>
        /// Sets the source range and byDatePart from the copy option and writes the range text into
        /// whichever label is visible, the override label when the switch is selected, the plain
        /// one otherwise. It is called again on each switch toggle so the newly shown label gets
        /// filled.
        /// </summary>
        private void CopyScheduleOfSetup() {
            switch (copyOptionSelected) {
                case "DayCopy":
                    if (overrideValuesSwitch.Selected) {
                        copyScheduleOverrideValueTV.Text = Convert.ToDateTime(weekAdapterSelectedDate).ToString("d MMMM, yyyy");
                    }
                    else {
                        copyScheduleValueTV.Text = Convert.ToDateTime(weekAdapterSelectedDate).ToString("d MMMM, yyyy");
                    }
                    copyToStartDate = Convert.ToDateTime(weekAdapterSelectedDate);
                    copyToEndDate = copyToStartDate;
                    byDatePart = 1;
                    break;

                case "WeekCopy":
                    // The week starts at the day returned by
                    // SvCopyScheduleActivity.StartingWeekDay and ends six days later, a 7-day
                    // span.
                    var startingWeekDay = SvCopyScheduleActivity.StartingWeekDay(Convert.ToDateTime(weekAdapterSelectedDate));
                    var endingWeekDay = startingWeekDay.AddDays(6);

                    if (overrideValuesSwitch.Selected) {
                        copyScheduleOverrideValueTV.Text = startingWeekDay.ToString("d MMMM, yyyy") + " - " + endingWeekDay.ToString("d MMMM, yyyy");
                    }
                    else {
                        copyScheduleValueTV.Text = startingWeekDay.ToString("d MMMM, yyyy") + " - " + endingWeekDay.ToString("d MMMM, yyyy");
                    }
                    copyToStartDate = startingWeekDay;
                    copyToEndDate = endingWeekDay;
                    byDatePart = 7;
                    break;

                case "MonthCopy":
                    var date = Convert.ToDateTime(weekAdapterSelectedDate);
                    // For a 30-day month byDatePart is 30, the start is day 1 and the end is day 1
                    // plus 29 days, day 30.
                    byDatePart = DateTime.DaysInMonth(date.Year, date.Month);
                    copyToStartDate = new DateTime(date.Year, date.Month, 1);
                    copyToEndDate = copyToStartDate.AddDays(byDatePart - 1);

                    if (overrideValuesSwitch.Selected) {
                        copyScheduleOverrideValueTV.Text = date.ToString("MMMM, yyyy");
                    }
                    else {
                        copyScheduleValueTV.Text = date.ToString("MMMM, yyyy");
                    }
                    break;

                default:
                    // No schedules selected for copy
                    break;
            }
        }

        /// <summary>
        /// Builds the plain copy request: the source start, the block length, the destination days
        /// picked on the previous screen and the selected employee IDs, with no overrides.
        /// </summary>
        private void CopySchedule(DateTimeOffset originalStartDate) {
            schedulesToCopy = new ScheduleCopierParameter();
            var count = SvCopyScheduleActivity.SelectedDates.Count();
            schedulesToCopy.ByDatePart = byDatePart;
            schedulesToCopy.CopyStart = originalStartDate; //start of copy from
            schedulesToCopy.DestinationDays = SvCopyScheduleActivity.SelectedDates;  //schedules have been pre-selected by the user
            schedulesToCopy.FieldType = ScheduleSearchFieldType.EmployeeID;
            schedulesToCopy.ScheduleOverrides = null;
            List<int> fieldValues = new List<int>();
            // Converts each string key to an int; the request searches by employee ID, as
            // FieldType states.
            foreach (var item in selectedEmps) {
                fieldValues.Add(Convert.ToInt32(item.Key));
            }
            schedulesToCopy.FieldVals = fieldValues;
        }

        /// <summary>
        /// 	− FindViewById
        /// </summary>
        private void SetupLayout() {
            txtMainHeaderTex = FindViewById<TextView>(Resource.Id.txtMainHeaderText);
            copyScheduleTV = FindViewById<TextView>(Resource.Id.copyScheduleTextView);
            copyScheduleValueTV = FindViewById<TextView>(Resource.Id.copyScheduleValueTV);
            overrideValuesTV = FindViewById<TextView>(Resource.Id.overrideValuesTextView);
            createSchedMessageTV = FindViewById<TextView>(Resource.Id.createSchedMessageTV);
            selectTypeTV = FindViewById<TextView>(Resource.Id.selectTypeTextView);
            scheduleProfileTV = FindViewById<TextView>(Resource.Id.scheduleProfileTextView);
            startTimeTV = FindViewById<TextView>(Resource.Id.startTimeTextView);
            endTimeTV = FindViewById<TextView>(Resource.Id.endTimeTextview);
            advancedFieldsTV = FindViewById<TextView>(Resource.Id.advancedFieldsTextView);
            colorTV = FindViewById<TextView>(Resource.Id.colorTextView);
            strictInScheduleTV = FindViewById<TextView>(Resource.Id.strictInScheduleTextView);
            strictOutScheduleTV = FindViewById<TextView>(Resource.Id.strictOutScheduleTextView);
            strictInOutScheduleTV = FindViewById<TextView>(Resource.Id.strictInAndOutScheduleTextView);
            notesTV = FindViewById<TextView>(Resource.Id.notesTextView);
            copyScheduleOverrideTV = FindViewById<TextView>(Resource.Id.copyScheduleOverrideTV);
            copyScheduleOverrideValueTV = FindViewById<TextView>(Resource.Id.copyScheduleOverrideValueTV);

            backButton = FindViewById<Button>(Resource.Id.backButton);
            lowerBackButton = FindViewById<Button>(Resource.Id.lowerBackButton);
            createScheduleButton = FindViewById<Button>(Resource.Id.createScheduleButton);
            overrideValuesSwitch = FindViewById<SwitchCompat>(Resource.Id.overrideValuesToggle);
            advancedFieldsArrowIV = FindViewById<ImageView>(Resource.Id.advancedFieldsArrowImageView);
            overrideValuesSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb);
            overrideValuesSwitch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_track);

            startDatePickerIB = FindViewById<ImageButton>(Resource.Id.startDatePickerImageButton);
            endDatePickerIB = FindViewById<ImageButton>(Resource.Id.endDatePickerImageButton);
            schedulePolicyValueET = FindViewById<EditText>(Resource.Id.schedulePolicyValueEditText);
            scheduleProfileValueET = FindViewById<EditText>(Resource.Id.scheduleProfileValueEditText);
            startDateValueET = FindViewById<EditText>(Resource.Id.startDateValueEditText);
            endDateET = FindViewById<EditText>(Resource.Id.endDateEditText);
            notesValueET = FindViewById<EditText>(Resource.Id.notesValueEditText);
            costCenterRV = FindViewById<RecyclerView>(Resource.Id.costCenterRecyclerView);
            schedulePolicyRL = FindViewById<LinearLayout>(Resource.Id.schedulePolicyLayout);
            scheduleProfileRL = FindViewById<LinearLayout>(Resource.Id.scheduleProfileLayout);
            advancedFieldsLL = FindViewById<LinearLayout>(Resource.Id.advancedFieldsLayout);
            viewUnderRV = FindViewById<View>(Resource.Id.viewUnderRV);
            scheduleFieldsLL = FindViewById<LinearLayout>(Resource.Id.scheduleFieldsLL);
            topCalendarLL = FindViewById<LinearLayout>(Resource.Id.topCalendarLL);
            topCalendarOverrideRL = FindViewById<RelativeLayout>(Resource.Id.topCalendarOverrideRL);

            strictInScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictInScheduleToggle);
            strictOutScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictOutScheduleToggle);
            strictInOutScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictInoutScheduleToggle);

            view1 = FindViewById<View>(Resource.Id.view1);
            view2 = FindViewById<View>(Resource.Id.view2);
            view3 = FindViewById<View>(Resource.Id.view3);
            view4 = FindViewById<View>(Resource.Id.view4);
            view5 = FindViewById<View>(Resource.Id.view5);
            view6 = FindViewById<View>(Resource.Id.view6);
            view7 = FindViewById<View>(Resource.Id.view7);
            view8 = FindViewById<View>(Resource.Id.view8);
            view9 = FindViewById<View>(Resource.Id.view9);
            view10 = FindViewById<View>(Resource.Id.view10);
            view11 = FindViewById<View>(Resource.Id.view11);
            view12 = FindViewById<View>(Resource.Id.view12);
            var viewArray = new View[] { view1, view2, view3, view4, view5, view6, view7, view8, view9, view10, view11, view12 };

            viewList = viewArray.ToList();
            colorArray = new string[] {
                "#0288D2", "#01AEF0", "#9DC867", "#2CA14C", "#840F9C", "#F07E00", "#DE2424", "#363636", "#7C878E", "#FFB415",
                "#F279C7", "#80502B"
            };

            for (var i = 0; i < colorArray.Length; i++) {
                try {
                    // The cast assumes each swatch background is a GradientDrawable; if it is not,
                    // the exception is saved and that swatch is left unwired.
                    var bgShape = (GradientDrawable)viewList.ElementAt(i).Background;
                    bgShape.SetColor(Color.ParseColor(colorArray[i]));
                    if (i == 0) {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20f), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                    }
                    else {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20f), ColorStateList.ValueOf(Color.ParseColor("#CCCCCC")));
                    }

                    // The tag is keyed by the swatch's own ID, so the click handler reads it back
                    // with view.GetTag(view.Id).
                    viewList.ElementAt(i).SetTag(viewArray[i].Id, (Java.Lang.Object)colorArray[i]);
                    // bgShape is declared inside the loop body, so each handler captures its own
                    // swatch's drawable. A click first resets all strokes to light, then marks
                    // this one dark.
                    viewList.ElementAt(i).Click += (sender, e) => {
                        for (var color1Counter = 0; color1Counter < colorArray.Length; color1Counter++) {
                            var bgShape2 = (GradientDrawable)viewList.ElementAt(color1Counter).Background;
                            bgShape2.SetStroke(Helper.ConvertPixelsToDp(this, 20f), ColorStateList.ValueOf(Color.ParseColor("#CCCCCC")));
                        }
                        var view = (View)sender;
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20f), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                        // Stores the color without "#", so "#0288D2" becomes "0288D2". This needs
                        // scheduleOverride and its ScheduleOverrides to exist.
                        scheduleOverride.ScheduleOverrides.ColorCode = view.GetTag(view.Id).ToString().Replace("#", "");
                    };
                }
                catch (Exception ex) {
                    DataContext.SaveException("SvCopyScheduleStep2.SetupLayout", ex);
                }
            }
        }

        /// <summary>
        /// Wires every click handler. Most are debounced by 350 so a quick second tap does not act
        /// twice, and the label and field taps forward to the picker or field they sit beside.
        /// </summary>
        private void SetupActions() {
            backButton.Click += delegate {
                Helper.Debounce(Finish, 350);
            };

            lowerBackButton.Click += delegate {
                Helper.Debounce(Finish, 350);
            };

            // Selection is flipped by hand and read as the override state, separate from the
            // switch's checked state. Turning it on creates a fresh request with empty overrides,
            // which drops any earlier color or cost-center choice; turning it off clears the
            // request.
            overrideValuesSwitch.Click += delegate {
                overrideValuesSwitch.Selected = !overrideValuesSwitch.Selected;
                topCalendarLL.Visibility = overrideValuesSwitch.Selected ? ViewStates.Gone : ViewStates.Visible;
                topCalendarOverrideRL.Visibility = overrideValuesSwitch.Selected ? ViewStates.Visible : ViewStates.Gone;
                // The override fields follow the override header, so both show or hide together.
                scheduleFieldsLL.Visibility = topCalendarOverrideRL.Visibility;
                scheduleOverride = overrideValuesSwitch.Selected ? new ScheduleCopierParameter() : null;
                if (scheduleOverride != null) {
                    scheduleOverride.ScheduleOverrides = overrideValuesSwitch.Selected ? new ScheduleOverrides() : null;
                }
                CopyScheduleOfSetup();
            };

            createScheduleButton.Click += delegate {
                Helper.Debounce(() => {
                    // The override path fills the request before the times are checked, then
                    // parses both time fields again and refuses to send when the end is before the
                    // start.
                    if (overrideValuesSwitch.Selected) {
                        OverrideSchedule();
                        var startTime = DateTime.Parse(startDateValueET.Text);
                        var endTime = DateTime.Parse(endDateET.Text);
                        if (endTime < startTime) {
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(this, "Error", "Please make sure the End Time is after the Start Time selected.",
                           Classes.CustomMessageBox.MessageType.Error, false, true, false, null, "OK", false, null, () => {
                               messageBox.Close();
                           });

                            messageBox.Show();
                        }
                        else {
                            CreateSChedule(scheduleOverride);
                        }

                    }
                    else {
                        // The plain path rebuilds its request from the current range on every tap
                        // before sending it.
                        CopySchedule(copyToStartDate);
                        CreateSChedule(schedulesToCopy);
                    }
                }, 350);
            };

            // Toggles the cost-center list and swaps the arrow icon; the divider under the list
            // follows its visibility.
            advancedFieldsLL.Click += delegate {
                if (costCenterRV.Visibility == ViewStates.Visible) {
                    costCenterRV.Visibility = ViewStates.Gone;
                    advancedFieldsArrowIV.SetImageResource(Resource.Drawable.ic_arrow_forward);
                }
                else {
                    costCenterRV.Visibility = ViewStates.Visible;
                    advancedFieldsArrowIV.SetImageResource(Resource.Drawable.ic_arrow_down);
                }
                viewUnderRV.Visibility = costCenterRV.Visibility;
            };

            startDatePickerIB.Click += delegate {
                Helper.Debounce(() => {
                    ShowDateTime(startDateValueET);
                }, 350);
            };
            startDateValueET.Click += delegate {
                Helper.Debounce(() => {
                    startDatePickerIB.PerformClick();
                }, 350);
            };
            endDatePickerIB.Click += delegate {
                Helper.Debounce(() => {
                    ShowDateTime(endDateET);
                }, 350);
            };
            endDateET.Click += delegate {
                Helper.Debounce(() => {
                    endDatePickerIB.PerformClick();
                }, 350);
            };

            // Opens the lookup form for a policy; its result comes back in OnActivityResult under
            // the Policy label.
            schedulePolicyValueET.Click += delegate {
                Helper.Debounce(() => {
                    var intent = new Intent();
                    intent.SetClass(this, typeof(LookupEntityForm));
                    intent.PutExtra("TopLable", "Policy");
                    StartActivityForResult(intent, 0);
                }, 350);
            };

            scheduleProfileValueET.Click += delegate {
                Helper.Debounce(() => {
                    // Profiles are loaded lazily off the UI thread on the first tap and cached;
                    // the dialog is always built on the UI thread.
                    ThreadPool.QueueUserWorkItem(async delegate
                    {
                        if (scheduleProfiles == null) {
                            await LoadScheduleProfiles();
                        }
                        RunOnUiThread(() => {
                            var values = new List<string>();
                            foreach (var item in scheduleProfiles) {
                                values.Add(item.Code + " - " + item.Description);
                            }

                            CustomDialog dialog = null;
                            // The dialog is given the profile field, so a chosen entry is shown
                            // there.
                            dialog = new CustomDialog(this, () => {
                                dialog.Close();
                            }, values.ToArray(), scheduleProfileValueET, null, null, null, "Schedule Profiles");
                            dialog.Show();
                        });
                    });
                }, 350);
            };
            schedulePolicyRL.Click += delegate {
                Helper.Debounce(() => {
                    schedulePolicyValueET.PerformClick();
                }, 350);
            };

            scheduleProfileRL.Click += delegate {
                Helper.Debounce(() => {
                    scheduleProfileValueET.PerformClick();
                }, 350);
            };

            // Like the override switch, these flip their selected state by hand, while
            // OverrideSchedule reads their checked state.
            strictInScheduleSwitch.Click += delegate {
                strictInScheduleSwitch.Selected = !strictInScheduleSwitch.Selected;
            };

            strictOutScheduleSwitch.Click += delegate {
                strictOutScheduleSwitch.Selected = !strictOutScheduleSwitch.Selected;
            };

            strictInOutScheduleSwitch.Click += delegate {
                strictInOutScheduleSwitch.Selected = !strictInOutScheduleSwitch.Selected;
            };
        }

        /// <summary>
        /// Fills the override request from the screen. Here ByDatePart is the number of selected
        /// destination days, not byDatePart. It needs scheduleOverride and its ScheduleOverrides,
        /// created by the override switch.
        /// </summary>
        private void OverrideSchedule() {
            scheduleOverride.ByDatePart = SvCopyScheduleActivity.SelectedDates.Count();
            scheduleOverride.CopyStart = copyToStartDate;
            scheduleOverride.DestinationDays = SvCopyScheduleActivity.SelectedDates;

            // Times come from parsing the field texts, so their format must be one
            // DateTimeOffset.Parse accepts.
            scheduleOverride.ScheduleOverrides.StartTime = DateTimeOffset.Parse(startDateValueET.Text).DateTime;
            scheduleOverride.ScheduleOverrides.EndTime = DateTimeOffset.Parse(endDateET.Text).DateTime;
            scheduleOverride.ScheduleOverrides.IsStrictScheduleEarly = strictInScheduleSwitch.Checked;
            scheduleOverride.ScheduleOverrides.IsStrictScheduleLate = strictOutScheduleSwitch.Checked;
            scheduleOverride.ScheduleOverrides.StrictInOnClock = strictInOutScheduleSwitch.Checked;
            scheduleOverride.ScheduleOverrides.Notes = notesValueET.Text;

            scheduleOverride.FieldType = ScheduleSearchFieldType.EmployeeID;

            var fieldValues = new List<int>();
            foreach (var item in selectedEmps) {
                fieldValues.Add(Convert.ToInt32(item.Key));
            }
            scheduleOverride.FieldVals = fieldValues;
        }

        /// <summary>
        /// Shows a progress dialog and starts the copy on a worker thread; Success or Failed
        /// dismisses the dialog on the UI thread, so it stays up until one of them runs.
        /// </summary>
        private void CreateSChedule(ScheduleCopierParameter scheduleCopy) {
            progressDialog = new CustomProgressDialog(this, "Copying schedule in progress...");
            progressDialog.Show();
            Helper.ActionWrapper(this, () => {
                ThreadPool.QueueUserWorkItem(async delegate
                {
                    var copySchedules = await ScheduleSyncTask.CopySchedule(scheduleCopy, Success, Failed);
                });
            });
        }

        /// <summary>
        /// Stores the fetched list in the cache field and returns it in the same step.
        /// </summary>
        private async Task<List<LookupEntity>> LoadScheduleProfiles() {
            var scheduleProfileList = await ScheduleSyncTask.GetScheduleProfileList();
            return scheduleProfiles = scheduleProfileList;
        }

        private void SetupFonts() {
            txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            copyScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyScheduleValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            overrideValuesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            createSchedMessageTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lowerBackButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            createScheduleButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            selectTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            scheduleProfileTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            startTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            endTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            advancedFieldsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            colorTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            strictInScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            strictOutScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            strictInOutScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            notesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            schedulePolicyValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            scheduleProfileValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            startDateValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            endDateET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            notesValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyScheduleOverrideTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            copyScheduleOverrideValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Shows a picker dialog, starting from the hour and minute parsed from the given field,
        /// and on OK writes the chosen time back into that field. The date part always comes from
        /// today, since the date picker is set to now and its button is hidden.
        /// </summary>
        private void ShowDateTime(EditText timeET) {
            var time = Convert.ToDateTime(timeET.Text);
            var dialog = new global::Android.App.Dialog(this);
            var d = LayoutInflater.Inflate(Resource.Layout.el_pu_select_datetime, null);
            var viewSwitcher = (ViewSwitcher)d.FindViewById(Resource.Id.viewSwitcher);
            var dateView = LayoutInflater.Inflate(Resource.Layout.el_pu_select_datetime_datepicker, null);
            var timeView = LayoutInflater.Inflate(Resource.Layout.el_pu_select_datetime_timepicker, null);
            var datePicker = (DatePicker)dateView.FindViewById(Resource.Id.datePicker);
            var timePicker = (TimePicker)timeView.FindViewById(Resource.Id.timePicker);
            // 24-hour mode follows the saved hour-format setting, which also formats the result on
            // OK.
            timePicker.SetIs24HourView((Java.Lang.Boolean)TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
            timePicker.CurrentHour = (Java.Lang.Integer)time.Hour;
            timePicker.CurrentMinute = (Java.Lang.Integer)time.Minute;
            // Android date pickers count months from 0, hence the minus one here and the plus one
            // on OK.
            datePicker.UpdateDate(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day);

            var btnTime = d.FindViewById<Button>(Resource.Id.btnTime);
            var btnDate = d.FindViewById<Button>(Resource.Id.btnDate);
            btnDate.Visibility = ViewStates.Invisible;

            var okBtn = d.FindViewById<Button>(Resource.Id.okBtn);
            var backBtn = d.FindViewById<Button>(Resource.Id.backBtn);

            btnTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDate.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            okBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            okBtn.Click += delegate {
                Helper.Debounce(() => {
                    // Builds the time from the pickers with seconds set to 0, then formats it by
                    // the saved hour-format setting.
                    var newTime = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth,
                        (Int32)timePicker.CurrentHour, (Int32)timePicker.CurrentMinute, 0);
                    var formattedTime = TimeTools.GetTimeFormat(newTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
                    timeET.Text = formattedTime;
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };

            backBtn.Click += delegate {
                Helper.Debounce(() => {
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };

            btnTime.Click += delegate {
                Helper.Debounce(() => {
                    // The date button is made invisible above, so this check blocks switching back
                    // while only the time view is offered.
                    if (btnDate.Visibility != ViewStates.Invisible) {
                        viewSwitcher.ShowPrevious();
                        UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
                    }
                }, 350);
            };

            btnDate.Click += delegate {
                Helper.Debounce(() => {
                    viewSwitcher.ShowNext();
                    UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
                }, 350);
            };
            // The date view sits at index 0 and the time view at index 1; ShowNext moves to the
            // time view so it shows first.
            viewSwitcher.AddView(dateView, 0);
            viewSwitcher.AddView(timeView, 1);
            viewSwitcher.ShowNext();

            dialog.RequestWindowFeature(1);
            dialog.SetContentView(d);
            dialog.Show();
        }

        /// <summary>
        /// Runs on the UI thread: it dismisses the progress dialog and reports the failure. Both
        /// Cancel and OK only close the message, and the screen stays open.
        /// </summary>
        private void Failed() {
            RunOnUiThread(() => {
                UITools.SafelyDismissDialog(this, progressDialog);
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, "Error", "Unfortunately the schedule did not copy successfully. Would you like to try again?",
                Classes.CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "OK", false, () => {
                    // Cancel is clicked
                    messageBox.Close();
                }, () => {
                    // OK is clicked
                    messageBox.Close();
                });

                messageBox.Show();
            });
        }

        /// <summary>
        /// Runs on the UI thread: it dismisses the progress dialog, and after OK returns Result.Ok
        /// to the caller and closes this screen.
        /// </summary>
        private void Success() {
            RunOnUiThread(() => {
                UITools.SafelyDismissDialog(this, progressDialog);
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, "Success", "Schedule copied successfully!",
                Classes.CustomMessageBox.MessageType.Success, false, true, false, null, "OK", false, null, () => {
                    messageBox.Close();
                    SetResult(Result.Ok);
                    Finish();
                });

                messageBox.Show();
            });
        }
        #endregion Private Methods
    }
}
