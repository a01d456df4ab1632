/*
 * Shows one pay check: the check header id comes from the launching intent, the check and its
 * employee are read from the local database, and the check's non-memo detail rows are grouped by
 * record type into a sectioned list. A pay stub PDF can also be fetched from the time card web
 * service on a worker thread, written to the app's external files directory and handed to a PDF
 * viewer. The AsyncTask classes wrap payroll web calls that cancel, update a pay entry, update a
 * pay calendar, process, or preview. In each one, OnPreExecute shows a progress dialog,
 * DoInBackground calls the service with the Execute arguments and turns any exception into
 * "Error", and OnPostExecute either notifies a callback or offers a retry dialog that runs a fresh
 * task with the same arguments. Three of them also write the server reply into local tables before
 * returning.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using ZalroTro.Mobile.Shared.DataAccess;
using System.Linq;
using System;
using System.Threading;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Android.Tools;
using Android.Content;
using Android.Graphics;
using Android.Content.PM;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Classes;
using Check = ZalroTro.Presentation.Mobile.Check;
using CheckDetail = ZalroTro.Presentation.Mobile.CheckDetail;
using PayCalendar = ZalroTro.Presentation.Mobile.PayCalendar;
using PayEntryHeader = ZalroTro.Presentation.Mobile.PayEntryHeader;
using PayrollPreview = ZalroTro.Presentation.Mobile.PayrollPreview;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locked to portrait and opened with the keyboard hidden; the launching intent is expected to
    /// carry an int extra named "Id", which CheckHeaderID reads.
    /// </summary>
    [Activity(Label = "CheckHeaderDetail", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class CheckHeaderDetail : MainActivity
    {
        /// <summary>
        /// Header row matching CheckHeaderID, set by SetCheck; it stays null when no row matches,
        /// and SetupView checks for that before formatting net pay.
        /// </summary>
        Check _check;
        /// <summary>
        /// Set by SetEmployee from _check.EmployeeID; SetupView reads its Name, so it must be
        /// loaded before LoadView's UI callback runs.
        /// </summary>
        InternalEmployee _employeeRecord;

        Button btnBack;
        TextView txtNetPay, txtEmployee, txtNetPayTitle;

        /// <summary>
        /// Created on the first pay stub request and reused by later requests from the same
        /// activity.
        /// </summary>
        WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;

        protected override void OnCreate(Bundle bundle)
        {

            // The whole setup runs inside Helper.ActionWrapper with both extra arguments null.
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.CheckHeaderDetailView);

                btnBack = FindViewById<Button>(Resource.Id.btnTopNavigationBack);
                txtNetPay = FindViewById<TextView>(Resource.Id.txtNetPayValue);
                txtEmployee = FindViewById<TextView>(Resource.Id.txtEmployee);
                txtNetPayTitle = FindViewById<TextView>(Resource.Id.txtNetPay);

                btnBack.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        Finish();
                    }, 350);
                };

                // Order matters: SetEmployee reads _check.EmployeeID, so SetCheck must run first,
                // and SwitchView starts the list load that reads both fields through SetupView.
                SetCheck();
                SetEmployee();
                SwitchView();
                SetupFonts();

            }, null, null);
        }

        /// <summary>
        /// All four views use the Cera typeface; only the net pay title is bold.
        /// </summary>
        void SetupFonts()
        {
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtNetPay.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEmployee.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtNetPayTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
        }

        /// <summary>
        /// Builds one item adapter per record type group and keys it by the CheckDetailRecordType
        /// member name of the group key. For example, keys 3 and 1 produce sections for the names
        /// of types 1 and 3, in that order. A key with no matching enum member gives a null name,
        /// which Dictionary.Add rejects with an exception.
        /// </summary>
        PayHistoryDetailAdapter CreateAdapter(Dictionary<int, List<CheckDetail>> sortedObjects)
        {
            Dictionary<string, IAdapter> adapter = new Dictionary<string, IAdapter>();
            // Sorting by key fixes section order by numeric record type rather than by dictionary
            // enumeration order.
            foreach (var item in sortedObjects.OrderBy(de => de.Key))
            {
                string groupName = Enum.GetName(typeof(CheckDetailRecordType), item.Key);
                List<CheckDetail> values = item.Value;
                adapter.Add(groupName, new PayHistoryDetailItemAdapter(this, item.Value, false));
            }

            return new PayHistoryDetailAdapter(this, adapter, false);
        }

        /// <summary>
        /// Queues RunPrintStub on the thread pool because it makes a blocking web call and file
        /// write.
        /// </summary>
        void frmPrintStub_Click(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                Helper.ActionWrapper(this, () => {
                    RunPrintStub();
                }, null, null);

            });
        }

        /// <summary>
        /// Runs on a worker thread. The progress dialog is created and shown by a posted UI action,
        /// and the stub bytes are fetched and written here. On failure the dismiss is posted and
        /// the exception rethrown. On success the viewer is launched from another posted UI action.
        /// </summary>
        void RunPrintStub()
        {
            // Captured by the posted lambdas; it is assigned on the UI thread, not on this worker
            // thread.
            CustomProgressDialog _progressDialog = null;
            RunOnUiThread(() => {
                Helper.ActionWrapper(this, () =>
                {
                    _progressDialog = new CustomProgressDialog(this, "Loading Pay Stub In Progress...");
                    _progressDialog.Show();
                }, null, null);

            });

            string localPath;
            try
            {
            // Created here and stored, so every later stub request on this activity reuses the
            // same service object.
            if (_timeCardService == null) _timeCardService = new WebService.MyTimeCardService();

            string employeeName = "";
            // Sends the global credentials and user type, the selected employee, and the check's
            // date and header id; the PDF comes back as bytes and the employee name arrives
            // through the out parameter.
            byte[] data = _timeCardService.GetPayStub(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.SelectedEmployeeID, _check.CheckDate, _check.CheckHeaderID, out employeeName);

            // The file goes to the app's own external files directory on every version, not to
            // the storage root; before API 29 apps with storage permission can still read it.
            string path = Application.Context.GetExternalFilesDir("").AbsolutePath;

            // The file is named after the employee, so WriteAllBytes replaces an earlier stub
            // saved for the same name.
            var fileName = employeeName + ".pdf";
            localPath = System.IO.Path.Combine(path, fileName);

            System.IO.File.WriteAllBytes(localPath, data);
            }
            catch
            {
                RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
                    }, null, null);
                });
                // A bare throw keeps the original stack trace; the dismiss was only queued, so it
                // may run after the exception has left this method.
                throw;
            }

            // The dialog is dismissed and the viewer started only when the written file is found
            // on disk.
            RunOnUiThread(() =>
            {

                Helper.ActionWrapper(this, () =>
                {
                    Java.IO.File file = new Java.IO.File(localPath);
                    if (file.Exists())
                    {
                        UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
                        global::Android.Net.Uri path2 = global::Android.Net.Uri.FromFile(file);
                        Intent pdfOpenintent = new Intent(Intent.ActionView, path2);
                        // SetDataAndType replaces the URI set by the constructor and adds the PDF
                        // MIME type that viewer apps match on.
                        pdfOpenintent.SetDataAndType(global::Android.Net.Uri.FromFile(file), "application/pdf");
                        StartActivity(pdfOpenintent);
                    }
                }, null, null);
            });
        }

        /// <summary>
        /// Read from the intent on every access; when the "Id" extra is absent it yields 0, which
        /// matches only rows whose header id is 0.
        /// </summary>
        public int CheckHeaderID
        {
            get { return Intent.GetIntExtra("Id", 0); }
        }

        /// <summary>
        /// Excludes memo lines. ToList runs inside the using block, so the rows are read before the
        /// connection is disposed.
        /// </summary>
        public List<CheckDetail> GetCheckDetailList()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                return conn.Table<CheckDetail>().Where(a => a.CheckHeaderID == CheckHeaderID && !a.IsMemo).ToList();
            }
        }

        /// <summary>
        /// Sorts by record type, then opens a new list each time the type changes, so each key is
        /// added once. For example, types 2, 1, 2, 1 become {1: [first 1, second 1], 2: [first 2,
        /// second 2]}, and the stable sort keeps the original order inside a group. Empty input
        /// gives an empty dictionary. The -1 start value assumes no record type is -1, because such
        /// items would go into the first list, which is never stored.
        /// </summary>
        public Dictionary<int, List<CheckDetail>> GetSortedData(List<CheckDetail> values)
        {
            Dictionary<int, List<CheckDetail>> keyValues = new Dictionary<int, List<CheckDetail>>();
            List<CheckDetail> lstItem = new List<CheckDetail>();
            int lastCheckDetailRecordType = -1;
            foreach (var item in values.OrderBy(a => a.CheckDetailRecordType))
            {
                if (item.CheckDetailRecordType != lastCheckDetailRecordType)
                {
                    lstItem = new List<CheckDetail>();
                    lastCheckDetailRecordType = item.CheckDetailRecordType;
                    keyValues.Add(lastCheckDetailRecordType, lstItem);
                }

                lstItem.Add(item);
            }

            return keyValues;
        }

        /// <summary>
        /// The dialog is shown at once on the calling thread. The queued work item only posts back
        /// to the UI thread, so the database reads and view binding still run on the UI thread,
        /// just after OnCreate has returned.
        /// </summary>
        public void LoadView()
        {
            CustomProgressDialog _progressDialog = new CustomProgressDialog(this, "Loading Check In Progress...");
            _progressDialog.Show();

            ThreadPool.QueueUserWorkItem(new WaitCallback(v =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    RunOnUiThread(() =>
                    {
                        Helper.ActionWrapper(this, () =>
                        {

                            // Fills the header text before the list binding; it reads
                            // _employeeRecord, which SetEmployee set during OnCreate.
                            SetupView();
                            ListView listView = FindViewById<ListView>(Resource.Id.listPayDetailHistory);

                            // fill adapter (grouped listview)
                            List<CheckDetail> data = GetCheckDetailList();
                            Dictionary<int, List<CheckDetail>> sortedList = GetSortedData(data);
                            PayHistoryDetailAdapter adapter = CreateAdapter(sortedList);

                            listView.Adapter = adapter;

                            // Dismissed only after the adapter is attached. If anything above
                            // throws, this line is not reached.
                            UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
                        }, null, null);
                    });
                
                }, null, null);

            }));
        }

        /// <summary>
        /// FirstOrDefault leaves _check null when no header matches, instead of throwing.
        /// </summary>
        public void SetCheck()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                _check = conn.Table<Check>().Where(a => a.CheckHeaderID == CheckHeaderID).FirstOrDefault();
            }
        }

        /// <summary>
        /// The "C" format follows the current culture; for example, 1234.5 shows as "$1,234.50"
        /// under en-US.
        /// </summary>
        public void SetupView()
        {
            if (_check != null)
            {
                txtNetPay.Text = _check.NetPay.ToString("C");
            }

            txtEmployee.Text = _employeeRecord.Name;
        }

        /// <summary>
        /// First throws InvalidOperationException when no employee matches. The lookup also
        /// dereferences _check, so it needs a check row to have been found.
        /// </summary>
        void SetEmployee()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                _employeeRecord = conn.Table<InternalEmployee>().Where(a => a.EmployeeID == _check.EmployeeID).First();
            }
        }

        void SwitchView()
        {
            LoadView();
        }
    }

    /// <summary>
    /// Cancels a payroll through the web service. Execute needs at least four arguments: three
    /// passed through ToString and a fourth converted with Convert.ToInt32, all in the order
    /// CancelPayroll takes them. Besides the callback interface, it can run optional succeed and
    /// fail actions chosen by the reply text.
    /// </summary>
    public class CancelPayrollProcessSyncTask : AsyncTask
    {
        private global::Android.App.Activity _context;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        /// <summary>
        /// Kept so the retry dialog can execute a new task with the same arguments.
        /// </summary>
        private Java.Lang.Object[] paramters;
        private CustomProgressDialog _progressDialog;
        private CustomMessageBox messageBox;
        /// <summary>
        /// Gates the dismiss and callback branches in OnPostExecute; OnPreExecute sets it to true.
        /// </summary>
        private bool ShowProgress = false;

        private IFinishPayrollAsyncResponse _responseIF;
        private Action didSucceedAction;
        private Action didFailAction;

        /// <summary>
        /// Public so the fail action can read the reply; it is set just before didFailAction runs.
        /// </summary>
        public string failResponse = "";

        public CancelPayrollProcessSyncTask(global::Android.App.Activity context,  WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, bool showProgress, IFinishPayrollAsyncResponse callbackIF = null, Action _didSucceedAction = null, Action _didFailAction = null)
        {
            _context = context;
            _timeCardService = timeCardService;

            _responseIF = callbackIF;

            ShowProgress = showProgress;

            didSucceedAction = _didSucceedAction;
            didFailAction = _didFailAction;
        }

        /// <summary>
        /// Runs off the UI thread. The returned string is converted implicitly to a Java object,
        /// and any exception becomes the plain marker "Error".
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                string serializedResult = _timeCardService.CancelPayroll(@params[0].ToString(), @params[1].ToString(),@params[2].ToString(),Convert.ToInt32(@params[3]));

                return serializedResult;
            }
            catch (Exception ex)
            {
                return "Error";
            }

        }

        /// <summary>
        /// Runs on the UI thread with two independent checks. The "Success" prefix picks the
        /// succeed or fail action, and the "Error" prefix picks the normal or retry path. A reply
        /// such as "Failed: X" sets failResponse, runs the fail action, then dismisses the dialog
        /// and passes "Failed: X" to PostCancelPayroll. A reply of "Error" runs the fail action and
        /// then shows the retry box.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (result.ToString().StartsWith("Success")) {
                didSucceedAction?.Invoke();
            } else {
                if (didFailAction != null) {
                    failResponse = result.ToString();
                    didFailAction.Invoke();
                }
            }

            if (!result.ToString().StartsWith("Error")) {
                if(ShowProgress)
                {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                    if (_responseIF != null) {
                        _responseIF.PostCancelPayroll(result.ToString());
                    }
                }
            } else {
                if (ShowProgress)
                {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                // The box cannot be closed without a choice. Cancel finishes the owning activity,
                // and Try Again starts over with a fresh service object.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false,
                    cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false,
                    cancelEvent: new Action(() =>
                    {
                        _context.Finish();

                    }), okEvent: new Action(() =>
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                        _timeCardService = new WebService.MyTimeCardService();

                        // The new task gets only the callback interface, so after a retry the
                        // succeed and fail actions are not invoked.
                        CancelPayrollProcessSyncTask _task = new CancelPayrollProcessSyncTask(_context, _timeCardService, ShowProgress, _responseIF);
                        // An AsyncTask instance can be executed only once, which is why a new task
                        // is built for each retry.
                        _task.Execute(paramters);

                    }));

                messageBox.Show();

            }
        
        }


        /// <summary>
        /// Runs on the UI thread before DoInBackground. It sets ShowProgress to true whatever the
        /// constructor received, so every started task shows the dialog and reaches the dismiss and
        /// callback paths.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            ShowProgress = true;
            _progressDialog = new CustomProgressDialog(_context, "Cancel Payroll in Progress...");
            _progressDialog.Show();
        }
    }

    /// <summary>
    /// Sends the serialized _entryToUpdate along with the first three Execute arguments, stores the
    /// server's reply locally, and then reports PostSave with the caller tag it was given.
    /// </summary>
    public class PayEntryUpdateSyncTask : AsyncTask
    {
        private global::Android.App.Activity _context;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private Java.Lang.Object[] paramters;
        private PayEntryHeader _entryToUpdate;
        private CustomProgressDialog _progressDialog;
        private CustomMessageBox messageBox;
        /// <summary>
        /// Passed unchanged to PostSave, and carried into any retry task.
        /// </summary>
        private CalledFrom _calledFrom;
        private bool ShowProgress = false;

        private IPayEntryDetail _responseIF;

        public PayEntryUpdateSyncTask(global::Android.App.Activity context, 
                                        WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, 
                                        bool showProgress, 
                                        PayEntryHeader entryToUpdate,
                                        CalledFrom calledFrom,
                                        IPayEntryDetail callbackIF = null)
        {
            _context = context;
            _timeCardService = timeCardService;

            _responseIF = callbackIF;

            ShowProgress = showProgress;

            _entryToUpdate = entryToUpdate;
            _calledFrom = calledFrom;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                // Serialize is called on each run, so a retry sends the entry's state at that
                // moment.
                string serializedResult = _timeCardService.UpdatePayEntry(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), _entryToUpdate.Serialize());
                
                // update pay entry in database
                DataContext.RefreshPayEntry(PayEntryHeader.GetInstance(serializedResult));

                // An empty string marks success, because OnPostExecute only tests for the "Error"
                // prefix. The database refresh above has already run on this thread before
                // PostSave is called. A failure while parsing or refreshing also returns "Error",
                // even after the server call has returned.
                return "";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        
        }

        /// <summary>
        /// Same flow as the other tasks: on success, dismiss and call PostSave; otherwise show the
        /// retry box.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error")) {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                    if (_responseIF != null) {
                        _responseIF.PostSave(_calledFrom);
                    }
                }
            } else {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false,
                    cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false,
                    cancelEvent: new Action(() =>
                    {
                        _context.Finish();

                    }), okEvent: new Action(() =>
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                        _timeCardService = new WebService.MyTimeCardService();

                        // The retry reuses the same entry object and caller tag.
                        PayEntryUpdateSyncTask _task = new PayEntryUpdateSyncTask(_context, _timeCardService, ShowProgress, _entryToUpdate, _calledFrom, _responseIF);
                        _task.Execute(paramters);

                    }));

                messageBox.Show();
            }
        
        }


        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            ShowProgress = true;
            _progressDialog = new CustomProgressDialog(_context, "Save Data In Progress...");
            _progressDialog.Show();
        }
    }

    /// <summary>
    /// Sends the serialized _payrollToUpdate with three string arguments, writes the returned
    /// calendar to the local database, and then calls PostSave on the callback.
    /// </summary>
    public class PayCalendarUpdateSyncTask : AsyncTask
    {
        private global::Android.App.Activity _context;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private Java.Lang.Object[] paramters;
        private PayCalendar _payrollToUpdate;
        private CustomProgressDialog _progressDialog;
        private CustomMessageBox messageBox;
        private bool ShowProgress = false;

        private IRunPayroll_Step1 _responseIF;

        public PayCalendarUpdateSyncTask(global::Android.App.Activity context, WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, bool showProgress, PayCalendar payrollToUpdate,  IRunPayroll_Step1 callbackIF = null)
        {
            _context = context;
            _timeCardService = timeCardService;

            _responseIF = callbackIF;

            ShowProgress = showProgress;

            _payrollToUpdate = payrollToUpdate;
        }

        /// <summary>
        /// Success returns an empty string after the local refresh. An exception in the call, the
        /// parse or the refresh returns "Error".
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                string serializedResult = _timeCardService.UpdatePayrollCalendar(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), _payrollToUpdate.Serialize());

                var result = Newtonsoft.Json.JsonConvert.SerializeObject(serializedResult);

                // update pay calendar in database
                DataContext.RefreshPayroll(PayCalendar.GetInstance(serializedResult));

                return "";
            }
            catch (Exception ex)
            {
                return "Error";
            }

        }

        /// <summary>
        /// Only an "Error" result leads to the retry box; any other result counts as saved.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error")) {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                    if (_responseIF != null) {
                        _responseIF.PostSave();
                    }
                }
            } else {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false,
                    cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false,
                    cancelEvent: new Action(() =>
                    {
                        _context.Finish();

                    }), okEvent: new Action(() =>
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                        _timeCardService = new WebService.MyTimeCardService();

                        // A retry re-serializes the same calendar object and keeps the callback.
                        PayCalendarUpdateSyncTask _task = new PayCalendarUpdateSyncTask(_context, _timeCardService, ShowProgress, _payrollToUpdate, _responseIF);
                        _task.Execute(paramters);

                    }));

                messageBox.Show();
            }

        }


        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            ShowProgress = true;
            _progressDialog = new CustomProgressDialog(_context, "Save Data In Progress...");
            _progressDialog.Show();
        }
    }

    /// <summary>
    /// Processes a payroll with four Execute arguments, the last converted to int, and passes the
    /// raw reply string to PostProcessPayroll. A reply that itself starts with "Error" is handled
    /// the same way as an exception.
    /// </summary>
    public class PayrollProcessSyncTask : AsyncTask
    {
        private global::Android.App.Activity _context;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private Java.Lang.Object[] paramters;
        private CustomProgressDialog _progressDialog;
        private CustomMessageBox messageBox;
        private bool ShowProgress = false;

        private IPayrollPreviewAsyncResponse _responseIF;

        public PayrollProcessSyncTask(global::Android.App.Activity context,  WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, bool showProgress, IPayrollPreviewAsyncResponse callbackIF = null)
        {
            _context = context;
            _timeCardService = timeCardService;

            _responseIF = callbackIF;

            ShowProgress = showProgress;
        }

        /// <summary>
        /// Nothing is written locally here; the reply goes straight back to OnPostExecute.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                string serializedResult = _timeCardService.ProcessPayroll(@params[0].ToString(), @params[1].ToString(),@params[2].ToString(),Convert.ToInt32(@params[3]));

                return serializedResult;
            }
            catch (Exception ex)
            {
                return "Error";
            }

        }


        /// <summary>
        /// On the normal path the callback receives the reply text unchanged.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error")) {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                    if (_responseIF != null) {
                        _responseIF.PostProcessPayroll(result.ToString());
                    }
                }
            } else {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false,
                    cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false,
                    cancelEvent: new Action(() =>
                    {
                        _context.Finish();

                    }), okEvent: new Action(() =>
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                        _timeCardService = new WebService.MyTimeCardService();

                        PayrollProcessSyncTask _task = new PayrollProcessSyncTask(_context, _timeCardService, ShowProgress, _responseIF);
                        _task.Execute(paramters);

                    }));

                messageBox.Show();

            }
        
        }


        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            ShowProgress = true;
            _progressDialog = new CustomProgressDialog(_context, "Process Payroll in Progress...");
            _progressDialog.Show();
        }
    }

    /// <summary>
    /// Fetches a payroll preview with four Execute arguments. It parses the reply, replaces the
    /// local check header records with the preview's calculated checks, and then passes the raw
    /// reply to PreviewPayroll.
    /// </summary>
    public class PayrollPreviewSyncTask : AsyncTask
    {
        private global::Android.App.Activity _context;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private Java.Lang.Object[] paramters;
        private CustomProgressDialog _progressDialog;
        private CustomMessageBox messageBox;
        private bool ShowProgress = false;

        private IPayrollEntryAsyncResponse _responseIF;

        public PayrollPreviewSyncTask(global::Android.App.Activity context,  WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, bool showProgress, IPayrollEntryAsyncResponse callbackIF = null)
        {
            _context = context;
            _timeCardService = timeCardService;

            _responseIF = callbackIF;

            ShowProgress = showProgress;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                string serializedResult = _timeCardService.GetPreviewPayroll(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), Convert.ToInt32(@params[3]));

                // Parsing happens before the clear, so a reply that fails to parse leaves the
                // existing records in place.
                var payrollPreview = PayrollPreview.GetInstance(serializedResult);

                // clear and save check headers and check details to database
                DataContext.ClearCheckHeaderRedords();

                // Stamps the refreshed rows with local DateTime.Now. If this call throws after the
                // clear above, the old records are already gone and the task reports "Error".
                DataContext.RefreshCheckTable(payrollPreview.CalculateChecks, DateTime.Now);

                // The raw reply is returned, rather than the parsed object, so the callback gets
                // the text.
                return serializedResult;
            }
            catch (Exception ex)
            {
                return "Error";
            }

        }


        /// <summary>
        /// On success, dismiss the dialog and pass the reply to PreviewPayroll; on "Error", show
        /// the retry box.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error")) {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                    if (_responseIF != null) {
                        _responseIF.PreviewPayroll(result.ToString());
                    }
                }
            } else {
                if (ShowProgress) {
                    UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false,
                    cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false,
                    cancelEvent: new Action(() =>
                    {
                        _context.Finish();

                    }), okEvent: new Action(() =>
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);

                        _timeCardService = new WebService.MyTimeCardService();

                        PayrollPreviewSyncTask _task = new PayrollPreviewSyncTask(_context, _timeCardService, ShowProgress, _responseIF);
                        _task.Execute(paramters);

                    }));

                messageBox.Show();

            }
        
        }


        /// <summary>
        /// Shows the calculating dialog that OnPostExecute dismisses on either path.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            ShowProgress = true;
            _progressDialog = new CustomProgressDialog(_context, "Calculating Payroll in Progress...");
            _progressDialog.Show();
        }
    }
}
