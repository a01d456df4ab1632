/*
 * An Android activity that opens one payroll, picked by the "Id" intent extra, and lets the user
 * choose between a review-and-run path and a rapid-run path. OnCreate reads the extras and then
 * runs SetupLayout, LoadView, SetupFonts and SetupActions in that order. LoadView reads the
 * PayCalendar header and its detail rows from the local SQLite database on a worker thread, then
 * fills the dates and the grouped detail list on the UI thread. Date pickers and the
 * block-direct-deposit checkbox write into the shared _payroll object and flag it IsEdit. Save
 * uploads through PayCalendarUpdateSyncTask only when something is flagged, and otherwise opens
 * step 2; PostSave reloads and opens step 2.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Presentation.Mobile;
using SQLite;
using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locks the screen to portrait and hides the title bar.
    /// </summary>
    [Activity(Label = "RunPayroll_Step1", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class RunPayroll_Step1 : Activity, IRunPayroll_Step1
    {
        /// <summary>
        /// Start and finish entries are turned off, so only what CatchAndLog records for each
        /// wrapped phase is logged. The POINT value in each context object tells which setup phase
        /// a log entry came from.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("RunPayroll_Step1") { LogStart = false, LogFinish = false };

        /// <summary>
        /// Null until SetPayroll has run on the worker thread queued by LoadView; OnResume checks
        /// for null, and the other handlers expect it to be loaded.
        /// </summary>
        private PayCalendar _payroll;
        private int _payrollID;
        private TimeCardService _timeCardService;

        protected override void OnCreate(Bundle bundle)
        {
            _logger.CatchAndLog("RunPayroll_Step1.OnCreate", new { bundle = bundle?.Serializable(), POINT=1 }, () =>
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.RunPayroll_Step1);

                // Falls back to -1 when the caller gave no "Id" extra.
                PayrollID = Intent.GetIntExtra("Id", -1);
                int resumePayroll = Intent.GetIntExtra("ResumePayroll", -1);
                // Only the value 1 resumes; a missing extra (-1) or any other value starts on the
                // menu of the two run options.
                _resumePayroll = resumePayroll == 1 ? true : false;
                // Review-and-run is the default choice, so pressing Start without touching either
                // tile shows the regular form.
                _regularPayrollClicked = true;
            });

            // SetupLayout must run first because every later phase uses the views it binds.
            // LoadView returns as soon as its work is queued, so fonts and actions are set up
            // while the data is still loading.
            _logger.CatchAndLog("RunPayroll_Step1.SetupLayout", new { bundle = bundle?.Serializable(), POINT = 2 }, SetupLayout);
            _logger.CatchAndLog("RunPayroll_Step1.LoadView", new { bundle = bundle?.Serializable(), POINT = 3 }, LoadView);
            _logger.CatchAndLog("RunPayroll_Step1.SetupFonts", new { bundle = bundle?.Serializable(), POINT = 4 }, SetupFonts);
            _logger.CatchAndLog("RunPayroll_Step1.SetupActions", new { bundle = bundle?.Serializable(), POINT = 5 }, SetupActions);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // On first start _payroll is usually still null here because loading is asynchronous,
            // so the box starts unchecked; on return from a child screen it is synced with the
            // model again.
            _chkBlockAch.Checked = _payroll == null ? false : _payroll.BlockDirectDeposit;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled child, such as one left with the back button,
            // leaves this screen as it is.
            if (resultCode == Result.Ok)
            {
                // A result with no data counts as "not finished".
                var finish = data == null ? false : data.GetBooleanExtra("finishProcess", false);
                // Request code 100 comes only from RunInstantPayroll. An Ok result from the
                // rapid-run screen without finishProcess switches to the regular form and goes
                // straight to step 2. Any other Ok result, including step 2's request code 0, or a
                // finishProcess of true, closes this screen too.
                if (requestCode == 100 && !finish)
                { //Came back from OneClickPayroll_Summary
                    _runPayrollMenuRL.Visibility = ViewStates.Gone;
                    _regularPayrollLL.Visibility = ViewStates.Visible;
                    _btnSave.Visibility = ViewStates.Visible;

                    var intent = new Intent();
                    intent.SetClass(this, typeof(RunPayroll_Step2));
                    // Reads the backing field directly; it holds the same value as the PayrollID
                    // property.
                    intent.PutExtra("Id", _payrollID);
                    StartActivityForResult(intent, 0);
                }
                else
                {
                    Finish();
                }
            }
        }

        private void SetupActions()
        {
            // Every handler is wrapped in Helper.Debounce so that quick repeated taps are filtered
            // by that helper.
            _btnBack.Click += (a, b) => Helper.Debounce(() => Finish());

            _btnSave.Click += (a, b) => Helper.Debounce(() => 
            { 
                // When nothing is flagged as edited, no upload happens and step 2 opens at once.
                if (NeedsSave())
                {
                    // The service is created on the first save and reused for later saves.
                    if (_timeCardService == null) _timeCardService = new TimeCardService();
                    // The header is flagged before it goes to the sync task, even when only a
                    // detail row was changed.
                    _payroll.IsEdit = true;
                    var update = new PayCalendarUpdateSyncTask(this, _timeCardService, true, _payroll, this);
                    // Credentials come from GlobalContext and are passed as the task's execution
                    // arguments.
                    update.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                }
                else
                {
                    ShowStep2();
                }
            });

            // The two tiles act as a radio pair: each click sets its own flag, clears the other
            // and swaps the two backgrounds to show which is chosen.
            _reviewAndRunRL.Click += (a, b) => Helper.Debounce(() => {
                _rapidRunClicked = false;
                _regularPayrollClicked = true;

                _reviewAndRunRL.SetBackgroundResource(Resource.Drawable.MyPayrungBGClick);
                _rapidRunRL.SetBackgroundResource(Resource.Drawable.searchbg);
            });
            _rapidRunRL.Click += (a, b) => Helper.Debounce(() =>
            {
                _rapidRunClicked = true;
                _regularPayrollClicked = false;

                _reviewAndRunRL.SetBackgroundResource(Resource.Drawable.searchbg);
                _rapidRunRL.SetBackgroundResource(Resource.Drawable.MyPayrungBGClick);
            });
            // Start acts on the last chosen tile: regular hides the menu and shows the form with
            // Save, rapid-run hides Save and opens the rapid-run screen.
            _startButton.Click += (a, b) => Helper.Debounce(() =>
            {
                if (_regularPayrollClicked)
                {
                    _runPayrollMenuRL.Visibility = ViewStates.Gone;
                    _regularPayrollLL.Visibility = ViewStates.Visible;
                    _btnSave.Visibility = ViewStates.Visible;
                }
                else
                {
                    _btnSave.Visibility = ViewStates.Gone;
                    RunInstantPayroll();
                }
            });
        }

        /// <summary>
        /// Request code 100 is what routes this screen's result into the rapid-run branch of
        /// OnActivityResult.
        /// </summary>
        private void RunInstantPayroll()
        {
            var intent = new Intent();
            intent.SetClass(this, typeof(OneClickPayrollActivity));
            intent.PutExtra("Id", PayrollID);
            StartActivityForResult(intent, 100);
        }

        /// <summary>
        /// _checkDateValueTV and _txtCheckDate are bound to the same view, and likewise for period
        /// begin and end; the first of each pair gets its font and the second gets its text and
        /// click handling.
        /// </summary>
        private void SetupLayout()
        {
            _btnBack = FindViewById<Button>(Resource.Id.btnBack);
            _btnSave = FindViewById<Button>(Resource.Id.btnSave);

            _chkBlockAch = FindViewById<CheckBox>(Resource.Id.chkBlockAch);

            _reviewAndRunRL = FindViewById<RelativeLayout>(Resource.Id.RL4);
            _rapidRunRL = FindViewById<RelativeLayout>(Resource.Id.RL5);
            _runPayrollMenuRL = FindViewById<RelativeLayout>(Resource.Id.RL22);

            _headerTV = FindViewById<TextView>(Resource.Id.txtHeader);
            _detailsTV = FindViewById<TextView>(Resource.Id.txtDetails);
            _checkDateTitleTV = FindViewById<TextView>(Resource.Id.txtheaderCheckDate);
            _checkDateValueTV = FindViewById<TextView>(Resource.Id.txtCheckDate);
            _periodBeginTitleTV = FindViewById<TextView>(Resource.Id.txtheaderPeriodBegin);
            _periodBeginValueTV = FindViewById<TextView>(Resource.Id.txtPeriodBegin);
            _periodEndTitleTV = FindViewById<TextView>(Resource.Id.txtheaderPeriodEnd);
            _periodEndValueTV = FindViewById<TextView>(Resource.Id.txtPeriodEnd);
            _directDepositTitleTV = FindViewById<TextView>(Resource.Id.txtIndividualsInfo);
            _startButton = FindViewById<Button>(Resource.Id.btnStart);

            _regularPayrollLL = FindViewById<LinearLayout>(Resource.Id.parentLL);
            _regularPayrollTV = FindViewById<TextView>(Resource.Id.txtRPAY);
            _payrollDescriptionTV = FindViewById<TextView>(Resource.Id.txtToolbarText);
            _instantPayrollTV = FindViewById<TextView>(Resource.Id.txtInstantPay);
            _instantPayrollDescriptionTV = FindViewById<TextView>(Resource.Id.txtRapidRunDescription);

            _txtCheckDate = FindViewById<TextView>(Resource.Id.txtCheckDate);
            _rlCheckDate = FindViewById<RelativeLayout>(Resource.Id.rl1);
            _rlPreiodBegin = FindViewById<RelativeLayout>(Resource.Id.rl2);
            _txtPeriodBegin = FindViewById<TextView>(Resource.Id.txtPeriodBegin);
            _txtPeriodEnd = FindViewById<TextView>(Resource.Id.txtPeriodEnd);
            _rlPreiodEnd = FindViewById<RelativeLayout>(Resource.Id.rl3);
            _detailsListView = FindViewById<ExpandableListView>(Resource.Id.detailslist);

            // A resumed payroll skips the option menu and shows the same view state that Start
            // gives for the regular path.
            if (_resumePayroll)
            {
                _runPayrollMenuRL.Visibility = ViewStates.Gone;
                _regularPayrollLL.Visibility = ViewStates.Visible;
                _btnSave.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Runs on a ThreadPool thread; the connection is opened for this call and disposed when
        /// the using block ends.
        /// </summary>
        private void SetPayroll()
        {
            using (var db = new DataContext().GetDataContextConnection())
            {
                // FirstOrDefault yields null when no stored header has this PayrollID.
                _payroll = db.Table<PayCalendar>().Where(a => a.PayrollID == PayrollID).FirstOrDefault();

                var employees = db.Table<PayCalendarDetail>().Where(a => a.PayrollID == PayrollID).ToList();
                // Detail rows come from a separate query on the same PayrollID and are appended to
                // the header's Details list.
                _payroll.Details.AddRange(employees);
            }
        }

        /// <summary>
        /// Opens a dialog with a date picker, and on Select writes the chosen date both to the
        /// given text view and to the _payroll property named by propertyName.
        /// </summary>
        private void ShowDate(TextView textViewCalled, string propertyName)
        {
            DateTime initialDate = DateTime.Now;
            // An empty text starts the picker at today. TryParse also writes initialDate when
            // parsing fails, which leaves DateTime.MinValue in it.
            if (!string.IsNullOrEmpty(textViewCalled.Text))
            {
                DateTime.TryParse(textViewCalled.Text, out initialDate);
            }

            var dialog = new Dialog(this);
            View viewSlide = LayoutInflater.Inflate(Resource.Layout.CalendarAndTextLayout, null);
            ViewSwitcher vSwitcher = (ViewSwitcher)viewSlide.FindViewById(Resource.Id.viewSwitcher);
            View view = LayoutInflater.Inflate(Resource.Layout.CustomeDateSelectView, null);
            DatePicker datePicker = (DatePicker)view.FindViewById(Resource.Id.datePickerCustomerTimeOff);
            // DatePicker months count from zero, so month 3 is passed as 2; the +1 when reading
            // the picker back undoes this.
            datePicker.UpdateDate(initialDate.Year,
                                    initialDate.Month - 1,
                                    initialDate.Day);

            Button btnNextTextView = viewSlide.FindViewById<Button>(Resource.Id.btnNextTextView);
            Button btnPrevoiusTextView = viewSlide.FindViewById<Button>(Resource.Id.btnPrevoiusTextView);
            // The arrow buttons of the shared layout are hidden because the dialog holds a single
            // date view.
            btnNextTextView.Visibility = ViewStates.Invisible;
            btnPrevoiusTextView.Visibility = ViewStates.Invisible;
            Button btnSelect = viewSlide.FindViewById<Button>(Resource.Id.btnSelect);
            Button btnClose = viewSlide.FindViewById<Button>(Resource.Id.btnClose);
            btnSelect.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnClose.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            {
                btnSelect.Click += (a, b) => Helper.Debounce(() =>
                {
                    var selectedDate = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth);
                    // Shown as an abbreviated day name followed by month/day/four-digit year.
                    textViewCalled.Text = selectedDate.ToString("ddd, MM/dd/yyyy");

                    // propertyName has to name a public property of PayCalendar; the callers pass
                    // "CheckDate", "PeriodBegin" and "PeriodEnd". Storing selectedDate.Date keeps
                    // the time part at midnight.
                    Type MyType = _payroll.GetType();
                    System.Reflection.PropertyInfo prop = MyType.GetProperty(propertyName);
                    prop.SetValue(_payroll, selectedDate.Date, null);
                    // Flagging the header makes NeedsSave true, so the next Save uploads the
                    // change.
                    _payroll.IsEdit = true;

                    UITools.SafelyDismissDialog(this, dialog);
                });
                btnClose.Click += (a, b) => Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                });
            }


            // The picker view is inserted as the switcher's first child before the dialog is
            // shown.
            vSwitcher.AddView(view, 0);
            dialog.RequestWindowFeature(1);
            dialog.SetContentView(viewSlide);
            dialog.Show();

        }

        /// <summary>
        /// Uses request code 0, which OnActivityResult only acts on for an Ok result, by closing
        /// this screen.
        /// </summary>
        private void ShowStep2()
        {
            var intent = new Intent();
            intent.SetClass(this, typeof(RunPayroll_Step2));
            intent.PutExtra("Id", PayrollID);
            StartActivityForResult(intent, 0);
        }

        private void EditDetail(PayCalendarDetail detail)
        {
        }

        /// <summary>
        /// Groups details by PayCalendarDetailRecordType. Sorting puts equal types next to each
        /// other, and a new list is started whenever the type changes, so each key is added only
        /// once. For example, types 2, 1, 2 become {1: [first row], 2: [the other two]}; OrderBy is
        /// stable, so rows keep their input order within a group.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PayCalendarDetail>> GetSortedData(System.Collections.Generic.List<PayCalendarDetail> values)
        {
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PayCalendarDetail>> sortedDetails = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PayCalendarDetail>>();
            System.Collections.Generic.List<PayCalendarDetail> staffs = new System.Collections.Generic.List<PayCalendarDetail>();
            int lastKeySaved = -1;

            foreach (var item in values.OrderBy(a => a.PayCalendarDetailRecordType))
            {
                //First item of sorted. make list
                if (item.PayCalendarDetailRecordType != lastKeySaved)
                {
                    staffs = new System.Collections.Generic.List<PayCalendarDetail>();
                    lastKeySaved = item.PayCalendarDetailRecordType;
                    sortedDetails.Add(lastKeySaved, staffs);
                }
                staffs.Add(item);
            }
            return sortedDetails;
        }

        private void LoadView()
        {
            // The progress dialog is shown on the UI thread before the work is queued and is
            // dismissed at the end of the UI callback.
            var progressDialog = new CustomProgressDialog(this, "Loading Payroll In Progress...");
            progressDialog.Show();

            // The database read runs off the UI thread, and all view work goes back through
            // RunOnUiThread because Android views may only be touched from the UI thread.
            ThreadPool.QueueUserWorkItem(v =>
            {
                //1 - Retrieve data from DB
                SetPayroll();

                RunOnUiThread(() =>
                {
                    // 3 - Setup Page
                    SetupView();

                    // Details was filled by SetPayroll just before.
                    var values = _payroll.Details;

                    var sortedDetails = GetSortedData(values);
                    var adapter = CreateAdapter(sortedDetails);

                    // 7 - UI-ize and setup
                    _detailsListView.SetAdapter(adapter);

                    UITools.SafelyDismissDialog(this, progressDialog);
                });
            }
            );
        }

        /// <summary>
        /// True when the header or any of its detail rows carries IsEdit.
        /// </summary>
        private bool NeedsSave()
        {
            bool returnBool = false;
            if (_payroll.IsEdit) returnBool = true;
            if (_payroll.Details.FirstOrDefault(a => a.IsEdit) != null) returnBool = true;
            return returnBool;
        }

        private void SetupFonts()
        {
            _btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnSave.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _detailsTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _checkDateTitleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _checkDateValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _periodBeginTitleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _periodBeginValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _periodEndTitleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _periodEndValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _directDepositTitleTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _regularPayrollTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _payrollDescriptionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _instantPayrollTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _instantPayrollDescriptionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _startButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private PayCalendarDetailExpandableAdapter CreateAdapter(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PayCalendarDetail>> sortedObjects)
        {
            // Hands EditDetail to the adapter as its per-row callback.
            var adapter = new PayCalendarDetailExpandableAdapter(this, this, sortedObjects, EditDetail, false);

            return adapter;
        }

        /// <summary>
        /// Runs on every LoadView, including the reload in PostSave. The checkbox handler is
        /// detached before it is attached, so repeated loads leave it attached once.
        /// </summary>
        private void SetupView()
        {
            _rlCheckDate.Click += (a, b) => Helper.Debounce(() =>
            {
                ShowDate(_txtCheckDate, "CheckDate");
            });
            _rlPreiodBegin.Click += (a, b) => Helper.Debounce(() =>
            {
                ShowDate(_txtPeriodBegin, "PeriodBegin");
            });
            _rlPreiodEnd.Click += (a, b) => Helper.Debounce(() =>
            {
                ShowDate(_txtPeriodEnd, "PeriodEnd");
            });
            // Expects all three dates to be present; a null date makes .Value throw
            // InvalidOperationException.
            _txtCheckDate.Text = _payroll.CheckDate.Value.ToString("ddd, MM/dd/yyyy");
            _txtPeriodBegin.Text = _payroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy");
            _txtPeriodEnd.Text = _payroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");
            _chkBlockAch.Click -= Check_Event;
            _chkBlockAch.Click += Check_Event;

            // Setting Checked from code does not raise Click, so loading the value does not flag
            // the payroll as edited.
            _chkBlockAch.Checked = _payroll.BlockDirectDeposit;
        }

        /// <summary>
        /// Click fires after the box has toggled, so Checked already holds the user's new choice.
        /// </summary>
        private void Check_Event(object sender, EventArgs e)
        {
            _payroll.BlockDirectDeposit = _chkBlockAch.Checked;
            _payroll.IsEdit = true;
        }

        #region Fields

        private Button _btnBack;
        private Button _btnSave;
        private Button _startButton;
        private CheckBox _chkBlockAch;
        private RelativeLayout _reviewAndRunRL;
        private RelativeLayout _rapidRunRL;
        private RelativeLayout _runPayrollMenuRL;
        private RelativeLayout _rlCheckDate;
        private RelativeLayout _rlPreiodBegin;
        private RelativeLayout _rlPreiodEnd;
        private LinearLayout _regularPayrollLL;
        private ExpandableListView _detailsListView;

        private TextView _headerTV;
        private TextView _detailsTV;
        private TextView _checkDateTitleTV;
        private TextView _checkDateValueTV;
        private TextView _periodBeginTitleTV;
        private TextView _periodBeginValueTV;
        private TextView _periodEndTitleTV;
        private TextView _periodEndValueTV;
        private TextView _directDepositTitleTV;
        private TextView _regularPayrollTV;
        private TextView _payrollDescriptionTV;
        private TextView _instantPayrollTV;
        private TextView _instantPayrollDescriptionTV;
        private TextView _txtCheckDate;
        private TextView _txtPeriodBegin;
        private TextView _txtPeriodEnd;

        /// <summary>
        /// After any tile click exactly one of these two flags is true; _regularPayrollClicked
        /// starts true from OnCreate.
        /// </summary>
        private bool _rapidRunClicked;
        private bool _regularPayrollClicked;
        private bool _resumePayroll;
        #endregion

        #region Propierties

        /// <summary>
        /// Private wrapper around _payrollID, set once from the "Id" extra.
        /// </summary>
        int PayrollID
        {
            get { return _payrollID; }
            set { _payrollID = value; }
        }
        #endregion

        //it's called by interface..
        public void PostSave()
        {
            // LoadView re-reads the saved payroll from the database and replaces _payroll, while
            // ShowStep2 starts right away without waiting for that reload to finish.
            LoadView();
            ShowStep2();
        }

    }
}
