/*
 * Runs steps 4 and 5 of a time-off request in one layout, with the _isStep4 flag switching between
 * them. Step 4 lets the user pick cost centers, job and task through a lookup screen and enter a
 * note. Step 5 shows the selected dates and a balance summary. Submit builds one request per
 * selected date and posts them off the UI thread. It reads shared static state from the earlier
 * wizard screen (TimeOffStep2and3Activity._selectedDates and _totalHoursTV,
 * TimeOffHoursAdapter.views), and it reads MenuEntityAdapter.ViewDictionary. Success and Fail
 * callbacks marshal back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;

using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;


namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "TimeOffStep4and5Activity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = global::Android.Views.SoftInput.StateHidden)]
    public class TimeOffStep4and5Activity : Activity
    {
        #region Private properties
        /// <summary>
        /// Start and finish entries are switched off, so CatchAndLog is used here only for its
        /// catching and logging of failures.
        /// </summary>
        static readonly CatchLogger _logger = new CatchLogger(nameof(TimeOffStep4and5Activity)) { LogStart = false, LogFinish = false };

        private ListView _costCenterLV, _datesLV;
        private LinearLayout _summaryLL, _costCenterLL;
        private TextView _noteTV, _txtMainHeaderTex, _noteStep5TV, _summaryTV, _summaryValueTV;
        private TextView _allocationTV, _optionalTV;
        private EditText _noteValueET;
        private Button _backButton, _continueButton, _cancelButton;
        private ImageView _absenceStep4And5IV;
        private MenuEntityAdapter _adapter;

        private CustomProgressDialog _progressDialog;

        /// <summary>
        /// Type and balance come from the launching intent; total hours is copied as display text
        /// from the previous step and parsed later in ChangeLayout.
        /// </summary>
        private string _absenceType, _absenceBalance, _totalHoursRequested;
        private List<AbsenceRequestEntity> _absences;
        /// <summary>
        /// True while step 4 (selections and note) is shown; the Back and Continue handlers branch
        /// on it.
        /// </summary>
        private bool _isStep4 = true;

        /// <summary>
        /// Null means nothing is selected. CostCenterSave fills these from lookup results, and
        /// every request built in CheckAndSetValues gets the same values.
        /// </summary>
        private int? _cc1, _cc2, _cc3, _cc4, _cc5, _jobId, _taskId;
        private int _policyId;
        #endregion
        /// <summary>
        /// Receives the pick from LookupEntityForm, which listView_ItemClick starts; requestCode is
        /// not checked, so any Ok result with a ParentPosition is handled as a lookup result.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (resultCode == Result.Ok)
                {
                    int extraPosition = data.GetIntExtra("ParentPosition", -1);
                    string topLabel = data.GetStringExtra("TopLable");
                    // GetIntExtra returns 0 when the ID extra is absent, and that 0 is stored in a
                    // nullable.
                    int? extraID = data.GetIntExtra("ID", 0);

                    if (extraPosition >= 0)
                    {
                        // Row views are looked up by the position that was sent to the lookup
                        // screen and echoed back, not through the ListView.
                        var v = MenuEntityAdapter.ViewDictionary[extraPosition];
                        TextView itemValueTV = v.FindViewById<TextView>(Resource.Id.listviewitemTxtCode);
                        // A zero ID becomes null, so picking nothing clears the saved selection
                        // for that label instead of storing 0.
                        extraID = extraID == 0 ? null : extraID;
                        CostCenterSave(topLabel, extraID);
                        // The "{none}" code restores the "Select" placeholder, which
                        // listView_ItemClick turns back into an empty selection when the lookup is
                        // reopened.
                        if (data.GetStringExtra("Code") == "{none}")
                        {
                            itemValueTV.Text = "Select";
                        }
                        else
                        {
                            itemValueTV.Text = data.GetStringExtra("Code");
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Setup is split into four separately logged steps tagged Step 1 to 4.
        /// SetupLayoutAndValues must run before SetupActions and SetupFonts, because those use the
        /// views it finds.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            _logger.CatchAndLog("TimeOffStep4and5Activity.OnCreate", new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 1 }, () =>
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.TimeOffStep4and5Activity);

                _absenceType = Intent.GetStringExtra("AbsenceTypeName");
                _absenceBalance = Intent.GetStringExtra("AbsenceBalance");
                _policyId = Intent.GetIntExtra("AbsencePolicyID", 0);
                // Reads a static TextView of the previous activity; its text is expected to end in
                // " Hours" (for example "7.5 Hours"), which ChangeLayout strips.
                _totalHoursRequested = TimeOffStep2and3Activity._totalHoursTV.Text;
            });
            _logger.CatchAndLog("TimeOffStep4and5Activity.SetupLayoutAndValues", new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 2 }, SetupLayoutAndValues);
            _logger.CatchAndLog("TimeOffStep4and5Activity.SetupActions", new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 3 }, SetupActions);
            _logger.CatchAndLog("TimeOffStep4and5Activity.SetupFonts", new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 4 }, SetupFonts);

        }
        #region Private methods
        /// <summary>
        /// Binds every view field and fills the cost center list from Helper.GetList.
        /// </summary>
        private void SetupLayoutAndValues()
        {
            _costCenterLV = FindViewById<ListView>(Resource.Id.timeOffStep4and5_costCenterLV);
            _datesLV = FindViewById<ListView>(Resource.Id.timeOffStep4and5_datesLV);
            _backButton = FindViewById<Button>(Resource.Id.timeOffStep4and5_backButton);
            _cancelButton = FindViewById<Button>(Resource.Id.timeOffStep4and5_cancelButton);
            _continueButton = FindViewById<Button>(Resource.Id.timeOffStep4and5_continueButton);
            _absenceStep4And5IV = FindViewById<ImageView>(Resource.Id.absenceStep4And5IV);

            _noteTV = FindViewById<TextView>(Resource.Id.timeOffStep4and5_noteTV);
            _noteValueET = FindViewById<EditText>(Resource.Id.timeOffStep4and5_noteValueET);

            _txtMainHeaderTex = FindViewById<TextView>(Resource.Id.txtMainHeader);
            _noteStep5TV = FindViewById<TextView>(Resource.Id.timeOffStep5_noteTV);

            _summaryLL = FindViewById<LinearLayout>(Resource.Id.timeOffStep5_summaryLL);
            _summaryTV = FindViewById<TextView>(Resource.Id.timeOffStep5_summaryTV);
            _summaryValueTV = FindViewById<TextView>(Resource.Id.timeOffStep5_summaryValueTV);

            _costCenterLL = FindViewById<LinearLayout>(Resource.Id.timeOffStep4and5_costCenterLL);

            _allocationTV = FindViewById<TextView>(Resource.Id.context_indicator_title1);
            _optionalTV = FindViewById<TextView>(Resource.Id.context_indicator_title2);

            List<MenuEntity> items = Helper.GetList(this);

            _adapter = new MenuEntityAdapter(this, items, "TimeOffStep4and5Activity");

            _costCenterLV.Adapter = _adapter;
            // Only row 0 is built and measured; 0, 0 are UNSPECIFIED measure specs, so the row
            // takes its natural height. That height, the item count and the divider height go to
            // the helper to fix the list height.
            int totalHeight = 0;
            var listItem = _adapter.GetView(0, null, _costCenterLV);
            if (listItem != null)
            {
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }
            _costCenterLV.LayoutParameters.Height = Helper.GetListHeightReMastered(items.Count(), 0, totalHeight, _costCenterLV.DividerHeight);
        }
        private void SetupActions()
        {
            // Returns to TimeOffAddActivity with ClearTop, which removes the wizard screens above
            // it; the static clear flag is set before the activity starts.
            _cancelButton.Click += (object sender, EventArgs e) => Helper.Debounce(() => {
                var intent = new Intent(this, typeof(TimeOffAddActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                TimeOffAddActivity.clear = "ClearActivity";
                StartActivity(intent);
            });
            // On step 4 Back closes this screen and returns to step 3; on step 5 it switches back
            // to step 4.
            _backButton.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    if (_isStep4)
                    {
                        Finish();
                    }
                    else
                    {
                        ChangeLayout();
                    }
                });
            };
            // The same button advances to step 5 and then submits; ChangeLayout relabels it
            // "Submit".
            _continueButton.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    if (_isStep4)
                    {
                        ChangeLayout();
                    }
                    else
                    {
                        Submit();
                    }
                });
            };
            // Clicks are debounced like the buttons so a double tap cannot open two lookup
            // screens.
            _costCenterLV.ItemClick += (o, e) => Helper.Debounce(() => listView_ItemClick(e));
        }
        /// <summary>
        /// Medium weight goes to buttons, labels and titles; the regular face goes to values and
        /// body text.
        /// </summary>
        private void SetupFonts()
        {
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _noteTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _noteValueET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _noteStep5TV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _summaryTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _summaryValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _allocationTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _optionalTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
        /// <summary>
        /// CheckAndSetValues runs on the UI thread before queueing, because it reads view text.
        /// ActionWrapper also receives a delegate that dismisses the progress dialog.
        /// </summary>
        private void Submit()
        {
            Helper.ActionWrapper(this, () =>
            {
                _progressDialog = new CustomProgressDialog(this, "Adding requests in progress...");
                _progressDialog.Show();
                CheckAndSetValues();
                // The async lambda continues with ConfigureAwait(false), so Success and Fail may
                // run off the UI thread; that is why both wrap their work in RunOnUiThread.
                ThreadPool.QueueUserWorkItem(async (_) =>
                {
                    await AbsenceRequestsTasks.EmployeePTOAccrualPost(_absences, Success, Fail)
                        .ConfigureAwait(false);
                });
            }, () => UITools.SafelyDismissDialog(this, _progressDialog));
        }

        /// <summary>
        /// Rebuilds _absences from scratch on every submit, one entity per selected date.
        /// currentItem pairs each date with the hours row at the same index in
        /// TimeOffHoursAdapter.views, so both lists must keep the same order.
        /// </summary>
        private void CheckAndSetValues()
        {
            _absences = new List<AbsenceRequestEntity>();
            int currentItem = 0;
            foreach (var item in TimeOffStep2and3Activity._selectedDates)
            {
                AbsenceRequestEntity absenceRequest = new AbsenceRequestEntity();
                absenceRequest.AbsencePolicyID = _policyId;
                absenceRequest.EmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
                absenceRequest.Date = item.Date;
                var holder = TimeOffHoursAdapter.views[currentItem];
                TextView startTimeValueTV = holder.StartTimeValueTV;
                TextView endTimeValueTV = holder.EndTimeValueTV;
                EditText hoursValueTV = holder.HoursValueTV;

                // With both times present, hours come from the span. Example: 09:00 to 13:30 gives
                // 270 minutes, and 270 / 60.0 is 4.5 hours. The int cast drops leftover seconds.
                if (!string.IsNullOrEmpty(startTimeValueTV.Text) && !string.IsNullOrEmpty(endTimeValueTV.Text))
                {
                    var startTime = Convert.ToDateTime(startTimeValueTV.Text);
                    var endTime = Convert.ToDateTime(endTimeValueTV.Text);
                    // An end time before the start time sends no times and zero hours for that
                    // date instead of a negative value.
                    if (endTime < startTime)
                    {
                        absenceRequest.StartTime = null;
                        absenceRequest.EndTime = null;
                        absenceRequest.Hours = 0;
                    }
                    else
                    {
                        absenceRequest.StartTime = startTime;
                        absenceRequest.EndTime = endTime;
                        var totalMinutes = (int)endTime.Subtract(startTime).TotalMinutes;
                        absenceRequest.Hours = Convert.ToDecimal(totalMinutes / 60.0);
                    }
                }
                else
                {
                    // Without times, hours are parsed from the hours field, and the format depends
                    // on the user's hour setting.
                    absenceRequest.StartTime = null;
                    absenceRequest.EndTime = null;
                    if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
                    {
                        // Minutes format is "h:mm". Example: "7:30" gives 7 * 60 + 30 = 450
                        // minutes, which is 7.5 hours. Padding "5" to "05" does not change the
                        // parsed number.
                        string[] tempSplit = hoursValueTV.Text.Split(":");
                        if (tempSplit[1].Length < 2)
                        {
                            tempSplit[1] = "0" + tempSplit[1];
                        }
                        //assign minutes (hour * 60 + minute)
                        int totalMinutes = (Convert.ToInt32(tempSplit[0])) * 60 + Convert.ToInt32(tempSplit[1]);
                        //divide minutes by 60 to get hours (decimal)
                        decimal hours = Convert.ToDecimal(totalMinutes / 60.0);
                        absenceRequest.Hours = hours;
                    }
                    else
                    {
                        // Decimal format parses the text directly, for example "7.5" gives 7.5.
                        absenceRequest.Hours = Convert.ToDecimal(hoursValueTV.Text);
                    }
                }

                absenceRequest.Status = 0;
                // The note and all cost center, job and task IDs are the same for every date in
                // the batch.
                absenceRequest.Note = _noteValueET.Text;
                absenceRequest.CostCenter1ID = _cc1;
                absenceRequest.CostCenter2ID = _cc2;
                absenceRequest.CostCenter3ID = _cc3;
                absenceRequest.CostCenter4ID = _cc4;
                absenceRequest.CostCenter5ID = _cc5;
                absenceRequest.JobID = _jobId;
                absenceRequest.TaskID = _taskId;
                _absences.Add(absenceRequest);
                currentItem++;
            }
        }

        /// <summary>
        /// Maps a lookup label to its field by checking the five configured cost center labels in
        /// order, then the literal "Job" and "Task". The first match wins, so if two labels are
        /// equal only the first field is set. A label that matches nothing changes no field.
        /// topLabel must not be null, or Equals throws.
        /// </summary>
        private void CostCenterSave(string topLabel, int? id)
        {
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable1))
            {
                _cc1 = id;
                return;
            }
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable2))
            {
                _cc2 = id;
                return;
            }
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable3))
            {
                _cc3 = id;
                return;
            }
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable4))
            {
                _cc4 = id;
                return;
            }
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable5))
            {
                _cc5 = id;
                return;
            }
            if (topLabel.Equals("Job"))
            {
                _jobId = id;
                return;
            }
            if (topLabel.Equals("Task"))
            {
                _taskId = id;
                return;
            }
        }

        /// <summary>
        /// Dismisses the progress dialog and offers a retry. Yes calls Submit again, which rebuilds
        /// the requests from the current view values and shows a new progress dialog.
        /// </summary>
        private void Fail()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, _progressDialog);
                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(
                    this,
                    "Error",
                    "Unfortunately there was a server communication " +
                    "error while adding your requests, would you like to try again?",
                    messageType: CustomMessageBox.MessageType.Error,
                    showCancelButton: true,
                    showOkButton: true,
                    showNeutralButton: false,
                    cancelButtonText: "No",
                    okButtonText: "Yes",
                    allowClose: false,
                    cancelEvent: () => overlay.Close(),         //action for negative button which is "No"
                    okEvent: () => { overlay.Close(); Submit(); }     //action for positive button which is "Yes"
                );
                overlay.Show();
            });
        }

        /// <summary>
        /// The only button is OK, which closes the box, sets Result.Ok and finishes this activity.
        /// </summary>
        private void Success()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, _progressDialog);
                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(
                    this,
                    "Success",
                    "Successfully added your requests.",
                    messageType: CustomMessageBox.MessageType.Success,
                    showCancelButton: false,
                    showOkButton: true,
                    showNeutralButton: false,
                    cancelButtonText: "",
                    okButtonText: "OK",
                    allowClose: false,
                    cancelEvent: () => overlay.Close(),               //action for cancel button because it is positive button
                    okEvent: () => { overlay.Close(); SetResult(Result.Ok); Finish(); },  //action for positive button
                    null,
                    false
                );
                overlay.Show();
            });
        }

        /// <summary>
        /// Toggles between the two steps by flipping _isStep4 and swapping which views are visible.
        /// </summary>
        private void ChangeLayout()
        {
            if (_isStep4)
            {
                // Failures are saved through DataContext.SaveException instead of being thrown.
                // _isStep4 is already false by then, so the screen stays in step-5 mode with
                // whichever views were updated before the exception.
                try
                {
                    _absenceStep4And5IV.SetImageResource(Resource.Drawable.leave_step_5);
                    _isStep4 = false;
                    _continueButton.Text = "Submit";
                    _costCenterLV.Visibility = ViewStates.Gone;
                    _noteTV.Visibility = ViewStates.Gone;
                    _noteValueET.Visibility = ViewStates.Gone;
                    _costCenterLL.Visibility = ViewStates.Gone;
                    _datesLV.Visibility = ViewStates.Visible;
                    _summaryLL.Visibility = ViewStates.Visible;


                    //Note
                    _noteStep5TV.Text = _noteValueET.Text;
                    // The read-only note is hidden when no note was typed.
                    _noteStep5TV.Visibility = string.IsNullOrEmpty(_noteValueET.Text) ? ViewStates.Gone : ViewStates.Visible;

                    //List
                    var adapter = new TimeOffStep5Adapter(this, TimeOffStep2and3Activity._selectedDates);
                    _datesLV.Adapter = adapter;
                    // Each dates row is given a fixed height of 110 dp when the list height is
                    // computed.
                    _datesLV.LayoutParameters.Height = Helper.GetListHeightReMastered(TimeOffStep2and3Activity._selectedDates.Count(), 0, Helper.ConvertDpToPixel(this, 110), _datesLV.DividerHeight);

                    //Summary
                    int numberOfDaysRequested = TimeOffStep2and3Activity._selectedDates.Count;
                    string startDayMonthAndWeekDay = TimeOffStep2and3Activity._selectedDates[0].Date.ToString("MMMM d, dddd");
                    string endDayMonthAndWeekDay = TimeOffStep2and3Activity._selectedDates[numberOfDaysRequested - 1].Date.Date.ToString("MMMM d, dddd");

                    //remove hours from string
                    _totalHoursRequested = _totalHoursRequested.Split(" Hours")[0];

                    string summaryText;
                    // Without a balance, only the hours and type are shown, and no remaining
                    // balance is computed.
                    if (string.IsNullOrEmpty(_absenceBalance))
                    {
                        //only type and hours requested will be available in text
                        summaryText = $"You're requesting {_totalHoursRequested} hours off for {_absenceType}.";
                    }
                    else
                    {
                        string balanceAfterRequest;
                        // In minutes format both values are "h:mm". Example: balance "40:00" and
                        // request "7:30" give 2400 - 450 = 1950 minutes, which is then formatted
                        // by GetHoursFromMinutes.
                        if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
                        {
                            // convert requested hours to minutes
                            var requestedSplitTime = _totalHoursRequested.Split(":");
                            int requestedTimeInMinutes =
                                Convert.ToInt32(requestedSplitTime[0]) * 60 + Convert.ToInt32(requestedSplitTime[1]);
                            //convert available balance to minutes
                            var balanceSplitTime = _absenceBalance.Split(":");
                            int balanceTimeInMinutes =
                                Convert.ToInt32(balanceSplitTime[0]) * 60 + Convert.ToInt32(balanceSplitTime[1]);
                            //calculate and convert back to string hours
                            balanceAfterRequest = TimeTools.GetHoursFromMinutes(balanceTimeInMinutes - requestedTimeInMinutes);
                        }
                        else
                        {
                            //calculate the final balance by subtracting requested hours
                            balanceAfterRequest = (Convert.ToDouble(_absenceBalance) - Convert.ToDouble(_totalHoursRequested)).ToString();
                        }
                        //all the data will show
                        summaryText = $@"You're requesting {numberOfDaysRequested.ToString()} days off ({_totalHoursRequested} hours). You'll have {balanceAfterRequest} hours left.";
                    }
                    _summaryValueTV.Text = summaryText;
                }
                catch (Exception e) { DataContext.SaveException(nameof(TimeOffStep4and5Activity) + ".ChangeLayout", e); }
            }
            else
            {
                // Returning to step 4 restores its views; the note EditText keeps the text typed
                // earlier.
                _absenceStep4And5IV.SetImageResource(Resource.Drawable.leave_step_4);
                _isStep4 = true;
                _continueButton.Text = "Continue";
                _noteStep5TV.Visibility = ViewStates.Gone;
                _datesLV.Visibility = ViewStates.Gone;
                _summaryLL.Visibility = ViewStates.Gone;
                _continueButton.Visibility = ViewStates.Visible;
                _costCenterLV.Visibility = ViewStates.Visible;
                _noteTV.Visibility = ViewStates.Visible;
                _noteValueET.Visibility = ViewStates.Visible;
                _costCenterLL.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Opens LookupEntityForm with the row position, its label and its current code, where
        /// "Select" is sent as an empty selection. OnActivityResult uses the position and label
        /// that come back.
        /// </summary>
        private void listView_ItemClick(AdapterView.ItemClickEventArgs e)
        {
            try
            {
                MenuEntity clickedItem = _adapter.GetItemAtPosition(e.Position);

                Intent intent = new Intent();
                intent.SetClass(this, typeof(LookupEntityForm));
                intent.PutExtra("ParentPosition", e.Position);
                intent.PutExtra("TopLable", clickedItem.Title);
                // GetChildAt counts from the first visible row, so it matches e.Position only
                // while row 0 is on screen.
                View v = _costCenterLV.GetChildAt(e.Position);
                TextView itemTV = (TextView)v.FindViewById(Resource.Id.listviewitemTxtCode);
                intent.PutExtra("Selected", itemTV.Text == "Select" ? "" : itemTV.Text);
                // Request code 0; OnActivityResult handles every Ok result the same way.
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex) { DataContext.SaveException(nameof(TimeOffStep4and5Activity) + ".listView_ItemClick", ex); }
        }
        #endregion
    }
}
