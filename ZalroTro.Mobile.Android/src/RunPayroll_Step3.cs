/*
 * Shows the third step of running a payroll: a summary of the previewed payroll's totals, a
 * searchable list of its checks, and buttons to preview the PDF, review validation messages and
 * submit the payroll for processing. OnCreate finds the views, then a thread-pool worker reads the
 * pay calendar row from the local database while the UI thread fills in the totals and the check
 * list. The preview object comes from the static PayrollObject string, and its validation messages
 * decide whether processing is blocked, only warned about, or confirmed plainly. A confirmed
 * submit goes through PayrollProcessSyncTask, and PostProcessPayroll then opens step four with the
 * payroll id and total cash.
 */
namespace ZalroTro.Mobile.Android
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Text;
    using global::Android.Views;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Tools;
    using ZalroTro.Mobile.Android.UI.Tools.Overlays;
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.Logging;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using ZalroTro.Mobile.Shared.Tools;
    using ZalroTro.Presentation.Mobile;
    using WebService.ZalroTroMobileTimeCardService;
    using Check = ZalroTro.Presentation.Mobile.Check;
    using PayCalendar = ZalroTro.Presentation.Mobile.PayCalendar;
    using PayrollPreview = ZalroTro.Presentation.Mobile.PayrollPreview;
    [Activity(Label = "RunPayroll_Step3", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RunPayroll_Step3 : Activity, IPayrollPreviewAsyncResponse
    {
        /// <summary>
        /// Read from the "Id" intent extra in OnCreate, falling back to -1 when the extra is
        /// absent; it keys the pay calendar lookup, the PDF download and the processing task.
        /// </summary>
        public int PayrollID { get; set; }

        /// <summary>
        /// Static, so it is set before this activity starts; OnCreate hands it to
        /// PayrollPreview.GetInstance to build the preview shown here.
        /// </summary>
        public static string PayrollObject;
        public CheckHeaderAdapter _adapter;
        private CustomMessageBox _overlay;

        /// <summary>
        /// Each OnCreate step is wrapped by this logger under its own name and step number, so a
        /// failure in one step is logged with the bundle that was passed in.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger(nameof(RunPayroll_Step3)) { LogStart = false, LogFinish = false };
        /// <summary>
        /// Limits how often search-box edits rebuild the check list to about once per second,
        /// running on both the first and the last edit of a burst.
        /// </summary>
        private LeadingAndTrailingThrottle _searchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        /// <summary>
        /// Pay calendar row for PayrollID, loaded on a worker thread by SetPayroll; its dates feed
        /// SetupValues and the PDF file name.
        /// </summary>
        private PayCalendar _payroll;
        private PayrollPreview _payrollPreview;
        /// <summary>
        /// Created only when a payroll is first submitted, then reused for later submissions from
        /// this activity.
        /// </summary>
        private TimeCardService _timeCardService;

        private Button _btnBack;
        private Button _pdfPreviewBtn;
        private Button _btnSave;
        private Button _btnSearchBy;
        private Button _btnEmployeeCount;
        private Button _btnCheckCount;
        private Button _btnDirectDepositCount;
        private ImageButton _btnSearch;
        private ListView _detailsListView;
        private ListView _searchByListView;
        private PopupWindow _popup;
        private EditText _txtSearch;
        private TextView _txtValidation;
        private TextView _txtLookupEntityMainHeaderTex;
        private TextView _txtPeriodTitle;
        private TextView _txtCheckDateTitle;
        private TextView _txtCheckDate;
        private TextView _txtPayPeriod;
        private TextView _txtTotalCash;
        private TextView _txtGrossPay;
        private TextView _txtTotalHours;
        private TextView _txtTotalDeductions;
        private TextView _txtTotalEmployeeTax;
        private TextView _txtTotalEmployerTax;
        private TextView _txtTotalNetPay;
        private TextView _frmSupervisorDayStatusInLbl;
        private TextView _frmSupervisorDayStatusOutLbl;
        private TextView _frmSupervisorDayStatusNoPunchLbl;
        private TextView _txtCashTitle;
        private TextView _txtTotalHoursTitle;
        private TextView _txtGrossPayTitle;
        private TextView _txtTotalDeductionsTitle;
        private TextView _txtTotalEmployeeTaxTitle;
        private TextView _txtTotalEmployerTaxTitle;
        private TextView _txtTotalNetPayTitle;
        private RelativeLayout _searchLayout;

        /// <summary>
        /// Gives us a void method to call asynchronously with a CustomProgressDialog , which we can pass in from the Parent.
        /// </summary>
        public void LoadPayrollAndSetupValues(PayrollPreview payrollPreviewObject)
        {
            var progressDialog = new CustomProgressDialog(this,
                      "Loading Checks In Progress...");

            progressDialog.Show();

            // The database read runs on a thread-pool thread so the progress dialog can draw; only
            // the view updates are marshalled back to the UI thread.
            ThreadPool.QueueUserWorkItem(state =>
            {
                // SetPayroll has to finish before SetupValues runs, because SetupValues reads the
                // check and period dates from _payroll.
                SetPayroll();
                _payrollPreview = payrollPreviewObject;

                // SetupValues and SearchEmployee touch views, so they must run on the UI thread;
                // the dialog is dismissed only after the list is built.
                RunOnUiThread(() =>
                {
                    SetupValues();
                    SearchEmployee();

                    UITools.SafelyDismissDialog(this, progressDialog);

                    // Any validation message at all, whatever its severity, reveals the validation
                    // banner and opens the message list straight away.
                    if (_payrollPreview.ValidationMessages.FirstOrDefault() != null)
                    {
                        var validationMessageLayout = FindViewById<RelativeLayout>(Resource.Id.validationMessageLayout);
                        validationMessageLayout.Visibility = ViewStates.Visible;

                        ShowValidationPopup();
                    }
                });
            });
        }

        /// <summary>
        /// Goes to the next view if the process was successful.
        /// </summary>
        /// <param name="totalCash"></param>
        public void PostProcessPayroll(string totalCash)
        {
            // Opens step four with the same payroll id and the total cash text, using request code
            // 0.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(RunPayroll_Step4));
            intent.PutExtra("Id", PayrollID);
            intent.PutExtra("TotalCash", totalCash.ToString());
            StartActivityForResult(intent, 0);
        }

        protected override void OnCreate(Bundle bundle)
        {
            // The steps run in a fixed order: the layout is inflated and PayrollID read first, the
            // views are found next, and only then can the load, the handlers and the fonts use
            // those view fields. Steps 4 and 5 run without waiting for the background load started
            // in step 3.
            Helper.ActionWrapper(this, () =>
            {
                _logger.CatchAndLog(nameof(RunPayroll_Step3) + "." + nameof(OnCreate), new { Bundle = bundle?.Serializable(), Step = 1 }, () =>
                {
                    base.OnCreate(bundle);

                    SetContentView(Resource.Layout.RunPayroll_Step3);

                    // -1 is the fallback when the launching intent carries no "Id".
                    PayrollID = Intent.GetIntExtra("Id", -1);
                });

                // Must come before every later step, since they all use the view fields assigned
                // here.
                _logger.CatchAndLog(nameof(RunPayroll_Step3) + "." + nameof(SetupLayout), new { Bundle = bundle?.Serializable(), Step = 2 }, SetupLayout);

                // Starts the background load and returns at once; the values and the list appear
                // when the worker posts back to the UI thread.
                _logger.CatchAndLog(nameof(RunPayroll_Step3) + "." + nameof(LoadPayrollAndSetupValues), new { Bundle = bundle?.Serializable(), Step = 3 }, ()
                    => LoadPayrollAndSetupValues(PayrollPreview.GetInstance(PayrollObject)));

                // Handlers are attached only after the views exist; a missing view would surface
                // here as a logged failure.
                _logger.CatchAndLog(nameof(RunPayroll_Step3) + "." + nameof(SetupActions), new { Bundle = bundle?.Serializable(), Step = 4 }, SetupActions);
                _logger.CatchAndLog(nameof(RunPayroll_Step3) + "." + nameof(FontSetup),    new { Bundle = bundle?.Serializable(), Step = 5 }, FontSetup);
            });
        }

        private List<InternalEmployee> GetEmployeeList()
        {
            // ToList materialises the whole employee table before the using block disposes the
            // connection, so no query runs against a closed connection.
            using (var employeeDatabaseConnection = new DataContext().GetDataContextConnection())
            {
                return employeeDatabaseConnection.Table<InternalEmployee>()
                    .Select((InternalEmployee a) => a).ToList();
            }
        }

        private List<Check> GetCheckList(List<InternalEmployee> employeeList)
        {
            using (var checkPreviewDatabaseConnection = new DataContext().GetDataContextConnection())
            {
                var checkList = checkPreviewDatabaseConnection.Table<ZalroTro.Presentation.Mobile.Check>()
                    .Select((Check a) => a).ToList();

                // An inner join on EmployeeID: a check whose employee is not in the employee table
                // is dropped, and an employee with two checks yields both. OrderBy is stable, so
                // checks with the same last name keep their table order.
                return checkList.Join(employeeList,
                                                 b => b.EmployeeID,
                                                 e => e.EmployeeID,
                                                 (b, e) => new { b, e })
                                .OrderBy(a => a.e.LastName)
                                .Select(a => a.b)
                                .ToList();
            }
        }

        private void SearchEmployee()
        {
            // Both lists are read again from the database on every search, so the search text and
            // the search-by setting always apply to current data.
            var employeeList = GetEmployeeList();
            var checkList = GetCheckList(employeeList);

            // The adapter receives the current search text and the saved search-by setting and
            // filters with them itself; the list is rebuilt rather than updated in place.
            _detailsListView.Adapter = new CheckHeaderAdapter(this,
                                                             false,
                                                             true,
                                                             _txtSearch.Text,
                                                             Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy),
                                                             employeeList,
                                                             checkList);

            int height = 0;

            // The first row is measured as a sample row height; with no employees the height stays
            // 0 and no row is inflated.
            if (employeeList.Count != 0)
            {
                View header = _detailsListView.Adapter.GetView(0, null, _detailsListView);
                if (header != null)
                {
                    // Measure(0, 0) passes unspecified measure specs, so the row reports its
                    // natural height without a parent constraint.
                    header.Measure(0, 0);
                    height += header.MeasuredHeight;
                }
            }
            // The list gets a fixed height from the helper, computed from the check count, the
            // sample row height and the divider height, and RequestLayout applies it.
            _detailsListView.LayoutParameters.Height = Helper.GetListHeightReMastered(checkList.Count, 0, height, _detailsListView.DividerHeight);
            _detailsListView.RequestLayout();
        }

        private void SetPayroll()
        {
            using (var payrollDatabaseConnection = new DataContext().GetDataContextConnection())
            {
                // Takes the first pay calendar row with this PayrollID, or null when none matches,
                // for example when PayrollID is the -1 fallback.
                _payroll = payrollDatabaseConnection.Table<PayCalendar>()
                    .Where(a => a.PayrollID == PayrollID).FirstOrDefault();
            }
        }

        private void FontSetup()
        {
            // Totals are set in bold and their titles in regular weight, apart from the cash
            // title; the period and check date titles and the search-by button use the medium
            // font.
            _btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtValidation.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtLookupEntityMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtPeriodTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtCheckDateTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _btnSearchBy.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtCheckDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtPayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtTotalCash.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtGrossPay.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalHours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalDeductions.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalEmployeeTax.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalEmployerTax.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalNetPay.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _btnEmployeeCount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnCheckCount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnDirectDepositCount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmSupervisorDayStatusInLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _frmSupervisorDayStatusOutLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _frmSupervisorDayStatusNoPunchLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtCashTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtTotalHoursTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtGrossPayTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtTotalDeductionsTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtTotalEmployeeTaxTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtTotalEmployerTaxTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtTotalNetPayTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The clicked position is resolved through the current adapter, so it matches whatever
            // filtered list is on screen.
            Check check = ((CheckHeaderAdapter)_detailsListView.Adapter).GetItemAtPosition(e.Position);

            Intent intent = new Intent();
            intent.SetClass(this, typeof(CheckHeaderDetail));
            intent.PutExtra("Id", check.CheckHeaderID);
            StartActivityForResult(intent, 0);
        }

        private void NoPDFAvailable()
        {
            // Posted to the UI thread because it is called both from the thread-pool worker and
            // from UI-thread code; either button only closes the box.
            RunOnUiThread(() => {
                _overlay = new CustomMessageBox(this, "No PDF Available", "Unfortunately there is no PDF preview available for this payroll.",
                                      CustomMessageBox.MessageType.Information, false, true, false, "", "OK", false, () => {
                                          _overlay.Close();
                                      }, () => {
                                          _overlay.Close();
                                      }, null, false);
                _overlay.Show();
            });
        }

        #region Setup Actions

        private void PdfPreviewBtn_Click(object sender, EventArgs e)
        {
            // Debouncing stops rapid taps from starting several downloads at once.
            Helper.Debounce(
                () => Helper.ActionWrapper(this, () =>
                {
                    CustomProgressDialog progressDialog = null;

                    // The dialog is created on the UI thread while the download is queued right
                    // after, so the worker does not wait for the dialog to appear.
                    RunOnUiThread(() =>
                    {
                        Helper.ActionWrapper(this, () =>
                        {
                            progressDialog = new CustomProgressDialog(this,
                                                                     "Loading Payroll Preview In Progress...");

                            progressDialog.Show();
                        });
                    });

                    // The download runs on a thread-pool thread; the async lambda resumes after
                    // the await on whatever thread the awaited task completes on.
                    ThreadPool.QueueUserWorkItem(async _ =>
                    {
                        // This callback runs on a download failure: it dismisses the progress
                        // dialog and asks the user whether to retry.
                        var pdfData = await PayrollTasks.GetPayrollPreview(PayrollID, () => RunOnUiThread(() => {
                            // we aren't checking return values to be successful or not for dismiss dialog
                            UITools.SafelyDismissDialog(this, progressDialog);

                            _overlay = new CustomMessageBox(this, "Payroll Preview Error", "Unfortunately there was a server communication error while downloading the PDF, would you like to try again?",
                                                  CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () => {
                                                      _overlay.Close();
                                                  }, () => {
                                                      _overlay.Close();

                                                      // Retrying calls the click handler again with the
                                                      // original sender and arguments, which starts a
                                                      // fresh dialog and download.
                                                      PdfPreviewBtn_Click(sender, e);
                                                  }, null, false);
                            _overlay.Show();
                        }));

                        // An empty byte array means there is nothing to show, so the user gets the
                        // no-PDF message instead of an empty file.
                        if (pdfData.Any())
                        {
                            // The app-specific external directory is used on every version, not the
                            // storage root; before API 29 apps with storage permission can still read it.
                            var path = global::Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath;

                            // "MMMM dd yyyy" gives the full month name, a two-digit day and a
                            // four-digit year, so each check date gets its own file name and a
                            // repeat download for the same date overwrites the earlier file.
                            var fileName = "Payroll Preview for " + _payroll.CheckDate.Value.ToString("MMMM dd yyyy") + ".pdf";
                            var localPath = System.IO.Path.Combine(path, fileName);

                            // WriteAllBytes creates the file or replaces an existing one with the
                            // same name.
                            System.IO.File.WriteAllBytes(localPath, pdfData);

                            RunOnUiThread(() =>
                            {
                                Helper.ActionWrapper(this, () =>
                                {
                                    var pdf = new Java.IO.File(localPath);

                                    // we aren't checking return values to be successful or not for dismiss dialog
                                    UITools.SafelyDismissDialog(this, progressDialog);

                                    // The file is checked again before it is opened, and if it is
                                    // missing the no-PDF message is shown instead.
                                    if (pdf.Exists())
                                    {
                                        Intent browserIntent = null;

                                        if (DeviceHelper.API24andHigher())
                                        {
                                            var pdfURI = global::Android.Support.V4.Content.FileProvider.GetUriForFile(this,
                                                                                           global::Android.App.Application.Context.PackageName + ".fileprovider",
                                                                                           pdf);

                                            browserIntent = new Intent(Intent.ActionView, pdfURI);
                                            browserIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                                            browserIntent.SetDataAndType(pdfURI, "application/pdf");
                                        }
                                        else
                                        {
                                            // Before API 24 a plain file URI can be passed
                                            // directly to the viewer.
                                            var pdfURI = global::Android.Net.Uri.FromFile(pdf);

                                            browserIntent = new Intent(Intent.ActionView, pdfURI);
                                            browserIntent.SetDataAndType(global::Android.Net.Uri.FromFile(pdf), "application/pdf");
                                        }

                                        StartActivity(browserIntent);
                                    }
                                    else
                                    {
                                        NoPDFAvailable();
                                    }
                                });
                            });
                        }
                        else
                        {
                            NoPDFAvailable();
                        }
                    });
                }));
        }

        private void SetupActions()
        {
            // Back just finishes this activity and returns to the previous step.
            _btnBack.Click += (a, b) => { Helper.Debounce(Finish); };
            _pdfPreviewBtn.Click += PdfPreviewBtn_Click;
            _btnSave.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        CustomMessageBox messageBox = null;

                        // Severity 4 messages block processing: the user can only acknowledge
                        // them, and no processing task is started.
                        if (_payrollPreview.ValidationMessages.FirstOrDefault(e => e.Severity == 4) != null)
                        {
                            messageBox = new CustomMessageBox(this,
                                                              "Payroll Validation Error",
                                                              "<b>An error has occurred while attempting to process this payroll. Please correct the errors listed and try again.<b>",
                                                              CustomMessageBox.MessageType.Error, // allow OK only
                                                              false,
                                                              true,
                                                              false,
                                                              "",
                                                              "OK",
                                                              false,
                                                              null,
                                                              () => {
                                                                  messageBox.Close();
                                                              },
                                                              null,
                                                              false);
                            messageBox.Show();
                        }
                        else 
                        {
                            string warningMessageText = "";            
                            CustomMessageBox.MessageType displayType = CustomMessageBox.MessageType.Information;
                        
                            // Lesser messages still allow processing, but they prefix a warning to
                            // the confirmation and switch the box to the warning style.
                            if (_payrollPreview.ValidationMessages.FirstOrDefault() != null)
                            {
                                warningMessageText = "<b>We detected issues while attempting to process this payroll. While you can proceed with this payroll, you may want to review the issues listed.<b><br><br>";                
                                displayType = CustomMessageBox.MessageType.Warning;
                            }
                                        
                            // The total cash required is formatted with "C", the current culture's
                            // currency format, for example 1234.5 becomes $1,234.50 in an en-US
                            // culture.
                            messageBox = new CustomMessageBox(this,
                                                                "Payroll Confirmation",
                                                                warningMessageText + "<b>Total cash required is " + _payrollPreview.TotalCaseRequired.ToString("C") + "<br><br>Are you sure you want to process the payroll? <br><br>Please note this process may take a few minutes.</b>",
                                                                displayType,
                                                                true,
                                                                true,
                                                                false,
                                                                "Cancel",
                                                                "Continue",
                                                                false,
                                                                () => {
                                                                    messageBox.Close();
                                                                },
                                                                () => {
                                                                    messageBox.Close();

                                                                    // The service is built once on the first confirmed
                                                                    // submit and reused for later ones.
                                                                    if (_timeCardService == null)
                                                                    {
                                                                        _timeCardService = new TimeCardService();
                                                                    }

                                                                    // Processing runs with the signed-in user's stored
                                                                    // credentials and user type against this payroll id.
                                                                    var task = new PayrollProcessSyncTask(this, _timeCardService, true, this);
                                                                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID);
                                                                },
                                                                null,
                                                                false);
                            messageBox.Show();
                        }
                    });
                });
            };

            // The removal matches only a handler added as the method group, and the lambda below
            // is what gets attached.
            _detailsListView.ItemClick -= HandleItemClick;
            _detailsListView.ItemClick += (o, e) => HandleItemClick(o, e);

            // Focus goes to the list and the soft keyboard stays hidden, so the search box does
            // not pop the keyboard when the screen opens.
            _detailsListView.FindFocus();
            Window.SetSoftInputMode(SoftInput.StateHidden);
            _txtSearch.ImeOptions = ImeAction.Search;
            _txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            string tempSearchBox = "";

            // tempSearchBox lives in this closure and holds the last text searched; an edit that
            // ends in the same text, such as typing then deleting a letter, does not reload the
            // list.
            _txtSearch.TextChanged += (sender, e) =>
            {
                _searchThrottle.Execute(() => RunOnUiThread(() => {
                    if (!tempSearchBox.Equals(_txtSearch.Text))
                    {
                        tempSearchBox = _txtSearch.Text;
                        SearchEmployee();
                    }
                }));
            };

            // The search button forces a reload even when the text has not changed.
            _btnSearch.Click += (a, b) => { Helper.Debounce(SearchEmployee); };
            _btnSearchBy.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The same button toggles the popup: a tap while it is showing closes it,
                    // otherwise it is opened.
                    if (_popup != null && _popup.IsShowing)
                    {
                        _popup.Dismiss();
                    }
                    else
                    {
                        if (_popup == null)
                        {
                            // The popup is inflated only once at 400 by 500 pixels and reused; its
                            // list starts from the saved search-by setting.
                            _popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.popup_search, null), 400, 500, true);
                            _popup.Focusable = true;
                            _popup.OutsideTouchable = true;
                            _popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                            _searchByListView = _popup.ContentView.FindViewById<ListView>(Resource.Id.popup_search_listview);
                            _searchByListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), true);
                            _searchByListView.ItemsCanFocus = false;
                        }

                        // A pick resets every row in the adapter's static view dictionary to the
                        // normal colour, highlights the chosen row, and shows the choice on the
                        // button.
                        _searchByListView.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var listView = _popup.ContentView.FindViewById<ListView>(Resource.Id.popup_search_listview);
                                var value = ((SearchByListAdapter)listView.Adapter).GetItemAtPosition(e.Position);

                                foreach (KeyValuePair<int, View> item in SearchByListAdapter.searchByDictionary)
                                {
                                    item.Value.FindViewById<TextView>(Resource.Id.departmentLbl).SetTextColor(Color.ParseColor("#373737"));
                                }

                                var _selectedDepartment = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.departmentLbl);

                                _selectedDepartment.SetTextColor(Color.ParseColor("#0288D2"));

                                _btnSearchBy.Text = value;

                                // The choice is saved before SearchEmployee runs, because
                                // SearchEmployee reads the search-by setting back from saved
                                // settings.
                                Helper.SaveSetting(this, Constants.EmployeeListSearchBy, value);
                                SearchEmployee();

                                _popup.Dismiss();
                            });
                        };

                        // The negative y offset lifts the popup over the button; with a search
                        // button 60 pixels high it moves up 75 pixels, and 20 pixels right.
                        _popup.ShowAsDropDown(_btnSearchBy, 20, -(_btnSearch.Height + 15));
                    }
                });
            };
            // Tapping the validation banner reopens the same message list shown after loading.
            _txtValidation.Click += (a, b) => { Helper.Debounce(ShowValidationPopup); };
        }

        private void SetupLayout()
        {
            _txtCheckDate = FindViewById<TextView>(Resource.Id.txtCheckDate);
            _txtPayPeriod = FindViewById<TextView>(Resource.Id.txtPayPeriod);
            _txtTotalCash = FindViewById<TextView>(Resource.Id.txtTotalCash);
            _txtGrossPay = FindViewById<TextView>(Resource.Id.txtGrossPay);
            _txtTotalHours = FindViewById<TextView>(Resource.Id.txtTotalHours);
            _txtTotalDeductions = FindViewById<TextView>(Resource.Id.txtTotalDeductions);
            _txtTotalEmployeeTax = FindViewById<TextView>(Resource.Id.txtTotalEmployeeTax);
            _txtTotalEmployerTax = FindViewById<TextView>(Resource.Id.txtTotalEmployerTax);
            _txtTotalNetPay = FindViewById<TextView>(Resource.Id.txtTotalNetPay);
            _frmSupervisorDayStatusInLbl = FindViewById<TextView>(Resource.Id.inTxt);
            _frmSupervisorDayStatusOutLbl = FindViewById<TextView>(Resource.Id.outTxt);
            _frmSupervisorDayStatusNoPunchLbl = FindViewById<TextView>(Resource.Id.noPunchTxt);
            _txtCashTitle = FindViewById<TextView>(Resource.Id.txtCashTitle);
            _txtTotalHoursTitle = FindViewById<TextView>(Resource.Id.txtTotalHoursTitle);
            _txtGrossPayTitle = FindViewById<TextView>(Resource.Id.txtGrossPayTitle);
            _txtTotalDeductionsTitle = FindViewById<TextView>(Resource.Id.txtTotalDeductionsTitle);
            _txtTotalEmployeeTaxTitle = FindViewById<TextView>(Resource.Id.txtTotalEmployeeTaxTitle);
            _txtTotalEmployerTaxTitle = FindViewById<TextView>(Resource.Id.txtTotalEmployerTaxTitle);
            _txtTotalNetPayTitle = FindViewById<TextView>(Resource.Id.txtTotalNetPayTitle);
            _btnEmployeeCount = FindViewById<Button>(Resource.Id.btnEmployeeCount);
            _btnCheckCount = FindViewById<Button>(Resource.Id.btnCheckCount);
            _btnDirectDepositCount = FindViewById<Button>(Resource.Id.btnDirectDepositCount);

            _btnBack = FindViewById<Button>(Resource.Id.btnBack);
            _pdfPreviewBtn = FindViewById<Button>(Resource.Id.pdfPreviewBtn);
            _btnSave = FindViewById<Button>(Resource.Id.btnSave);
            _btnSearch = FindViewById<ImageButton>(Resource.Id.btnSearch);
            _btnSearchBy = FindViewById<Button>(Resource.Id.btnSearchBy);
            _detailsListView = FindViewById<ListView>(Resource.Id.detailsListView);
            _txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            _txtValidation = FindViewById<TextView>(Resource.Id.txtValidation);
            _txtLookupEntityMainHeaderTex = FindViewById<TextView>(Resource.Id.txtLookupEntityMainHeaderTex);
            _searchLayout = FindViewById<RelativeLayout>(Resource.Id.searchLayout);
            _txtPeriodTitle = FindViewById<TextView>(Resource.Id.txtPeriodTitle);
            _txtCheckDateTitle = FindViewById<TextView>(Resource.Id.txtCheckDateTitle);

            // The colour is stored as a string resource, so it is parsed before it is applied as
            // the background.
            _searchLayout.SetBackgroundColor(Color.ParseColor(Resources.GetString(Resource.Color.custom_entry_context_menu_first_radio_button_color)));

            var drawable = global::Android.Support.V4.Content.Res.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.ic_search_arrow_down_icon, null);
            // SetCompoundDrawables uses the bounds set here rather than intrinsic ones, so the
            // arrow is drawn at half size; a 48 by 48 icon shows as 24 by 24, on the right of the
            // button.
            drawable.SetBounds(0, 0, (int)(drawable.IntrinsicWidth * 0.5), (int)(drawable.IntrinsicHeight * 0.5));
            _btnSearchBy.SetCompoundDrawables(null, null, drawable, null);
        }

        private void SetupValues()
        {
            // Dates are shown as a short weekday followed by MM/dd/yyyy; the period line joins the
            // begin and end dates with a dash.
            _txtCheckDate.Text = _payroll.CheckDate.Value.ToString("ddd, MM/dd/yyyy");
            _txtPayPeriod.Text = _payroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy") + " - " + _payroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");

            // Employees are counted as distinct EmployeeIDs among the calculated checks, so three
            // checks for two employees show 2.
            _btnEmployeeCount.Text = _payrollPreview.CalculateChecks.GroupBy(a => a.EmployeeID).Count().ToString();
            // Only checks with a positive net check amount count as paper checks, and only those
            // with a positive direct deposit total count as deposits; one check can count in both.
            _btnCheckCount.Text = _payrollPreview.CalculateChecks.Where(a => a.NetCheck > 0).Count().ToString();
            _btnDirectDepositCount.Text = _payrollPreview.CalculateChecks.Where(a => a.TotalDirectDeposit > 0).Count().ToString();
            _txtTotalCash.Text = _payrollPreview.TotalCaseRequired.ToString("C");
            _txtGrossPay.Text = _payrollPreview.CalculateChecks.Sum(a => a.GrossPay).ToString("C");
            // Total hours are rounded to two places and shown with two decimals after a leading
            // space, so 7.5 plus 8.25 shows " 15.75".
            _txtTotalHours.Text = " " + Math.Round(_payrollPreview.CalculateChecks.Sum(a => a.TotalHours), 2).ToString("0.00");
            _txtTotalDeductions.Text = _payrollPreview.CalculateChecks.Sum(a => a.TotalDeductions).ToString("C");
            _txtTotalEmployeeTax.Text = _payrollPreview.CalculateChecks.Sum(a => a.TotalEmployeeTaxes).ToString("C");
            _txtTotalEmployerTax.Text = _payrollPreview.CalculateChecks.Sum(a => a.TotalEmployerTaxes).ToString("C");
            _txtTotalNetPay.Text = _payrollPreview.CalculateChecks.Sum(a => a.NetPay).ToString("C");
        }

        private void ShowValidationPopup()
        {
            // The dialog uses the app theme, and SetCancelable(true) lets the back key close it as
            // well as the button.
            var dlgAlert = new Dialog(this, Resource.Style.AppTheme);
            dlgAlert.SetCancelable(true);

            View popupView = LayoutInflater.Inflate(Resource.Layout.payrollValidation, null);
            var popuphandler = popupView.FindViewById<TextView>(Resource.Id.popuphandler);
            var btnBack = popupView.FindViewById<Button>(Resource.Id.btnBack);
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            popuphandler.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            var figerCheckerListView = popupView.FindViewById<ListView>(Resource.Id.zalroTroerListView);
            // The list shows every validation message of the preview, of any severity.
            figerCheckerListView.Adapter = new PayrollValidationAdapter(this, _payrollPreview.ValidationMessages);

            popupView.FindViewById<Button>(Resource.Id.btnBack).Click += delegate
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dlgAlert);
                });
            };

            dlgAlert.SetContentView(popupView);
            dlgAlert.Window.DecorView.Top = 100;
            dlgAlert.Show();
            global::Android.Views.Window dlgWindow = dlgAlert.Window;
            // The size is set after Show, making the dialog as wide as the screen and only as tall
            // as its content.
            dlgWindow.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }
        #endregion

    }
}
