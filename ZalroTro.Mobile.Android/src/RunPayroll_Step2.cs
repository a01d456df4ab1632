/*
 * Android activity that shows the pay entries of one payroll, taken from the "Id" intent extra,
 * and lets the user search them, add an employee, delete an entry, regenerate the payroll and move
 * on to a preview. OnCreate must run its stages in order: SetupLayout fills the view fields that
 * SetupFonts and SetupActions use, and SetPayroll loads the local PayCalendar row that SetupView
 * then reads. Web-service calls run on a thread-pool thread behind a progress dialog. The result
 * then returns through RunOnUiThread, which dismisses the dialog and starts a PayEntrySyncTask.
 * The list shown always comes from local SQLite PayEntryHeader rows joined with the employee list
 * and sorted by last name.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Text;
using System.Linq;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Android.UI.Tools;
using System.Threading;
using System.Collections.Generic;
using ZalroTro.Mobile.Android.Classes;
using SQLite;
using Android.Support.V4.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Tools;
using WebService.ZalroTroMobileTimeCardService;
using PayCalendar = ZalroTro.Presentation.Mobile.PayCalendar;
using PayEntryHeader = ZalroTro.Presentation.Mobile.PayEntryHeader;

namespace ZalroTro.Mobile.Android
{
    [Activity(Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Label = "RunPayroll_Step2")]
    public class RunPayroll_Step2 : Activity, IPayrollEntryAsyncResponse
    {
        /// <summary>
        /// Request code for the employee lookup; OnActivityResult only calls the add-entries
        /// service when the returning request carries this code.
        /// </summary>
        public const int SelecteEmployee = 803;
        public PayEntryAdapter _adapter;
        /// <summary>
        /// Search-box edits go through this throttle, which is set to a one-second window, rather
        /// than rebuilding the adapter on every keystroke.
        /// </summary>
        private LeadingAndTrailingThrottle _searchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        /// <summary>
        /// Logger used by OnCreate to wrap each setup stage; the start and finish entries are
        /// turned off, so only what CatchAndLog reports for a stage is written.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("RunPayroll_Step2") { LogStart = false, LogFinish = false };
        /// <summary>
        /// Set from the "Id" intent extra in OnCreate, or -1 when the extra is absent; it is sent
        /// with every service call and used to find the local PayCalendar row.
        /// </summary>
        public int PayrollID { get; set; }

        /// <summary>
        /// Filled by SetPayroll via FirstOrDefault, so it is null when no local row matches
        /// PayrollID; SetupView dereferences it without a check.
        /// </summary>
        private PayCalendar _payroll;

        /// <summary>
        /// Created lazily by whichever path first needs it, including code on thread-pool threads,
        /// and then reused for every later call.
        /// </summary>
        private TimeCardService _timeCardService;

        /// <summary>
        /// Built on the first search-by click and kept, so later clicks only show or dismiss the
        /// same window.
        /// </summary>
        private PopupWindow _popup;
        private RelativeLayout _searchLayout;

        private ListView _searchByListView;
        private EditText _txtSearch;
        private ListView _detialsListView;
        private Button _btnSave;
        private Button _btnSearchBy;
        private Button _btnBack;
        private ImageButton _btnAddEmployee;
        private ImageButton _btnRefresh;
        private ImageButton _btnSearch;

        private TextView _txtLookupEntityMainHeaderTex;
        private TextView _txtPeriodTitle;
        private TextView _txtCheckDateTitle;
        private TextView _txtPayPeriod;
        private TextView _txtCheckDate;


        /// <summary>
        /// Reads every local PayEntryHeader row into memory, then inner-joins it on EmployeeID with
        /// the given employees. Entries whose employee is missing from the list are dropped, and an
        /// employee listed twice would duplicate its entries. The result is ordered by the
        /// employee's LastName, so entries for Smith and Adams come out as Adams, Smith. OrderBy is
        /// stable, so entries that share a last name keep their table order. ToList runs before the
        /// connection is disposed, so the returned list is fully built.
        /// </summary>
        List<PayEntryHeader> GetPayEntryList(List<InternalEmployee> employeeList)
        {
            using (var sqliteConnection = new DataContext().GetDataContextConnection())
            {
                var dbPayEntryList = sqliteConnection.Table<PayEntryHeader>().Select(l => l).ToList();

                return dbPayEntryList
                    .Join(employeeList,
                    b => b.EmployeeID,
                    e => e.EmployeeID,
                    (b, e) => new { b, e }).OrderBy(a=>a.e.LastName).Select(a=>a.b).ToList();
            }
        }

        /// <summary>
        /// Public and not called inside this class. It reloads _payroll from SQLite on a pool
        /// thread, then rebuilds the adapter and dismisses the dialog on the UI thread, because
        /// SearchEmployee touches views.
        /// </summary>
        public void LoadView()
        {
            var _progressDialog = new CustomProgressDialog(this, "Loading Pay Entries In Progress...");
            _progressDialog.Show();

            ThreadPool.QueueUserWorkItem((v) =>
            {
                SetPayroll();
                RunOnUiThread(() =>
                {
                    SearchEmployee();
                    UITools.SafelyDismissDialog(this, _progressDialog);
                });
            });
        }

        /// <summary>
        /// Public and not called inside this class. It hands the preview text to RunPayroll_Step3
        /// through a static property rather than an intent extra. The property must be set before
        /// StartActivityForResult so the next activity finds it. Request code 0 means that on
        /// return OnActivityResult only refills the list.
        /// </summary>
        public void PreviewPayroll(string payrollObject)
        {
            Helper.ActionWrapper(this, () =>
            {
                var intentHotspot = new Intent();
                intentHotspot.SetClass(this, typeof(RunPayroll_Step3));
                intentHotspot.PutExtra("Id", PayrollID);

                RunPayroll_Step3.PayrollObject = payrollObject;

                StartActivityForResult(intentHotspot, 0);
            });
        }

        /// <summary>
        /// Every return from a child activity ends by refilling the current adapter from local
        /// data. A server call happens only for an Ok result with the SelecteEmployee code. For
        /// example, coming back from PayEntryDetailView with code 0 just refills. After an employee
        /// is added, the list refills at once from the old local rows, and RefreshPayEntryList
        /// updates it again once the service call returns.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            if (resultCode == Result.Ok)
            {
                if (requestCode == SelecteEmployee)
                {
                    // Falls back to 0 when the lookup returns no ID, and that value is still sent
                    // to the service.
                    var employeeID = data.GetIntExtra("SelectedEmployeeID", 0);

                    var _progressDialog = new CustomProgressDialog(this, "Adding Pay Entries In Progress");
                    _progressDialog.Show();

                    ThreadPool.QueueUserWorkItem((v) =>
                    {

                        if (_timeCardService == null)
                        {
                            _timeCardService = new TimeCardService();
                        }

                        // A blocking network call, which is why it runs on the pool thread; the
                        // dialog stays up until it returns.
                        _timeCardService.AddNewPayEntriesForEmployees(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID, new int[] { employeeID });

                        RunOnUiThread(() =>
                        {
                            UITools.SafelyDismissDialog(this, _progressDialog);

                            RefreshPayEntryList();
                        });
                    });
                }
            }

            var employeeList = DataContext.GetEmployeeList();
            // The cast assumes the list already holds a PayEntryAdapter, which SearchEmployee
            // sets.
            var listView = FindViewById<ListView>(Resource.Id.payEntryList);
            ((PayEntryAdapter)listView.Adapter).RefillList(GetPayEntryList(employeeList));

        }

        /// <summary>
        /// Each stage is wrapped on its own and tagged with a line value from 1 to 7, so a log
        /// entry names the stage it came from. SetPayroll runs here on the UI thread, unlike in
        /// LoadView, because SetupView needs _payroll right after it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            Helper.ActionWrapper(this, () =>
            {
                _logger.CatchAndLog("RunPayroll_Step2.OnCreate", new
                {
                    bundle = bundle?.Serializable(),
                    line = 1
                }, () =>
                {
                    base.OnCreate(bundle);
                    SetContentView(Resource.Layout.RunPayroll_Step2_Activity);
                    // base.OnCreate and SetContentView must come first, because every later stage
                    // looks up views in this layout.
                    this.PayrollID = Intent.GetIntExtra("Id", -1);
                });

                _logger.CatchAndLog("RunPayroll_Step2.SetupLayout", new
                {
                    bundle = bundle?.Serializable(),
                    line = 2
                }, SetupLayout);

                _logger.CatchAndLog("RunPayroll_Step2.SetupFonts", new
                {
                    bundle = bundle?.Serializable(),
                    line = 3
                }, SetupFonts);

                _logger.CatchAndLog("RunPayroll_Step2.SetupActions", new
                {
                    bundle = bundle?.Serializable(),
                    line = 4
                }, SetupActions);

                _logger.CatchAndLog("RunPayroll_Step2.SetPayroll", new
                {
                    bundle = bundle?.Serializable(),
                    line = 5
                }, SetPayroll);

                _logger.CatchAndLog("RunPayroll_Step2.SetupView", new
                {
                    bundle = bundle?.Serializable(),
                    line = 6
                }, SetupView);

                _logger.CatchAndLog("RunPayroll_Step2.RefreshPayEntryList", new
                {
                    bundle = bundle?.Serializable(),
                    line = 7
                }, RefreshPayEntryList);
            });
        }

        /// <summary>
        /// Every button and list handler here goes through Helper.Debounce with 350 ms, so a quick
        /// double tap does not start the same action twice.
        /// </summary>
        private void SetupActions()
        {
            _btnBack.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(() =>
                {
                    Finish();
                }, 350);
            };

            _btnSave.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        // The activity is passed both as the task's context and as its
                        // IPayrollEntryAsyncResponse callback; the service field may still be null
                        // if no other path has created it yet.
                        var t = new PayrollPreviewSyncTask(this, _timeCardService, true, this);
                        t.Execute(new Java.Lang.Object[] { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID });
                    });
                }, 350);
            };

            _detialsListView.ItemClick -= HandleItemClick;
            // Clicks are debounced before HandleItemClick opens the detail screen for the tapped
            // entry.
            _detialsListView.ItemClick += (object o, AdapterView.ItemClickEventArgs e) =>
            {
              Helper.Debounce(()=>{
                HandleItemClick(o,e);
              },350);
            };

            // Removing before adding keeps a single long-click subscription even if SetupActions
            // runs more than once.
            _detialsListView.ItemLongClick -= detialsListView_ItemLongClick;
            _detialsListView.ItemLongClick += detialsListView_ItemLongClick;

            _detialsListView.FindFocus();
            // Keeps the soft keyboard hidden when the screen opens; the search field shows a
            // search action key and no suggestions.
            this.Window.SetSoftInputMode(SoftInput.StateHidden);
            _txtSearch.ImeOptions = ImeAction.Search;
            _txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);

            // Captured by the TextChanged lambda to remember the last text searched. When the
            // throttled callback fires with the same text, it skips the rebuild: if "Sm" becomes
            // "Smi" and goes back to "Sm", no new search runs.
            string tempSearchBox = "";
            _txtSearch.TextChanged += (sender, e) =>
            {
                // Wrapped in RunOnUiThread because the callback reads _txtSearch and replaces the
                // list adapter.
                _searchThrottle.Execute(()=> RunOnUiThread(() =>
                {
                    if (!tempSearchBox.Equals(_txtSearch.Text))
                    {
                        tempSearchBox = _txtSearch.Text;
                        SearchEmployee();
                    }
                }));
            };

            _btnAddEmployee.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(()=>{
                  // Opens the employee lookup with SelecteEmployee as the request code; the chosen
                  // ID comes back through OnActivityResult.
                  var intenEvent = new Intent();
                  intenEvent.SetClass(this, typeof(EmployeeListLookup));
                  StartActivityForResult(intenEvent, SelecteEmployee);
                },350);
            };

            _btnRefresh.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(()=>{
                  // Declared null first so the button lambdas, which are created before the
                  // constructor returns, can capture it and close the box. Cancel only closes it.
                  // Continue closes it, regenerates the payroll on the server from a pool thread,
                  // then refreshes the list.
                  CustomMessageBox messageBox = null;
                  messageBox = new CustomMessageBox(this, "Regenerate Data Confirmation", "<b>Regenerating the payroll will reimport all your data. All modifications from the payroll module will be deleted and any modifications to punches and salary will be updated.<br><br> Would you like to continue?</b>", CustomMessageBox.MessageType.Question, true, true, false, "Cancel", "Continue", false, () =>
                  {
                    messageBox.Close();
                  }, () =>
                  {
                    messageBox.Close();

                    var progressDialog = new CustomProgressDialog(this, "Reloading Time Card Data Progress...");
                    progressDialog.Show();

                    ThreadPool.QueueUserWorkItem((v) =>
                    {
                        if (_timeCardService == null)
                        {
                            _timeCardService = new TimeCardService();
                        }

                        _timeCardService.RegeneratePayrollEntries(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID);

                        RunOnUiThread(() =>
                        {
                            UITools.SafelyDismissDialog(this, progressDialog);
                            RefreshPayEntryList();
                        });
                    });

                  }, null);

                  messageBox.Show();
                },350);
            };

            _btnSearch.Click += (object a, EventArgs b) =>
            {
              Helper.Debounce(SearchEmployee,350);
            };

            _btnSearchBy.Click += (object a, EventArgs b) =>
            {
              Helper.Debounce(()=>{
                if (_popup != null && _popup.IsShowing)
                {
                    _popup.Dismiss();
                }
                else
                {
                    // The popup is 400 by 500 pixels and focusable with outside touches enabled,
                    // so tapping elsewhere dismisses it. Its list adapter is built once from the
                    // saved search-by setting.
                    if (_popup == null)
                    {
                        _popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.SearchBy_ListView, null), 400, 500, true);
                        _popup.Focusable = true;
                        _popup.OutsideTouchable = true;
                        _popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                        _searchByListView = _popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView);
                        _searchByListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), true);
                        _searchByListView.ItemsCanFocus = false;
                    }

                    _searchByListView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
                    {
                      Helper.Debounce(()=>{
                        // Resets every cached row view in the static
                        // SearchByListAdapter.searchByDictionary to the default grey, then colors
                        // the tapped position with the overlay color, so only one choice looks
                        // selected. The choice is saved before SearchEmployee runs, because
                        // SearchEmployee reads the setting back through RetrieveSettings.
                        var _searchByListView = _popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView);
                        var _searchByValue = ((SearchByListAdapter)_searchByListView.Adapter).GetItemAtPosition(e.Position);

                        foreach (KeyValuePair<int, View> searchByItem in SearchByListAdapter.searchByDictionary)
                        {
                            searchByItem.Value.FindViewById<TextView>(Resource.Id.text1).SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
                        }

                        var textview = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.text1);
                        textview.SetTextColor(global::Android.Graphics.Color.ParseColor(this.Resources.GetString(Resource.Color.barcode_overlay_color)));

                        _btnSearchBy.Text = _searchByValue;

                        Helper.SaveSetting(this, Constants.EmployeeListSearchBy, _searchByValue);
                        SearchEmployee();

                        _popup.Dismiss();
                      },350);
                    };

                    // Anchors the popup 20 pixels to the right of the search-by button and raises
                    // it by the search button's height plus 15 pixels.
                    _popup.ShowAsDropDown(_btnSearchBy, 20, -(_btnSearch.Height + 15));
                }
              },350);
            };
        }

        /// <summary>
        /// Depends on SetupLayout having filled every field used here; the search-by button uses
        /// the medium weight and the two date titles use bold.
        /// </summary>
        private void SetupFonts()
        {
            _btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtLookupEntityMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtPeriodTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtPayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtCheckDateTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            _txtCheckDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnSave.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnSearchBy.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupLayout()
        {
            _txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            _detialsListView = FindViewById<ListView>(Resource.Id.payEntryList);
            _btnBack = FindViewById<Button>(Resource.Id.backButton);
            _btnSave = FindViewById<Button>(Resource.Id.btnSave);
            _btnAddEmployee = FindViewById<ImageButton>(Resource.Id.addButton);
            _btnRefresh = FindViewById<ImageButton>(Resource.Id.refreshButton);
            _btnSearch = FindViewById<ImageButton>(Resource.Id.btnSearch);
            _btnSearchBy = FindViewById<Button>(Resource.Id.btnSearchBy);
            _txtLookupEntityMainHeaderTex = FindViewById<TextView>(Resource.Id.txtLookupEntityMainHeaderText);
            _txtPeriodTitle = FindViewById<TextView>(Resource.Id.txtPeriodTitle);
            _txtCheckDateTitle = FindViewById<TextView>(Resource.Id.txtCheckDateTitle);
            _searchLayout = FindViewById<RelativeLayout>(Resource.Id.searchLayout);
            _txtCheckDate = FindViewById<TextView>(Resource.Id.txtCheckDate);
            _txtPayPeriod = FindViewById<TextView>(Resource.Id.txtPayPeriod);

            _searchLayout.SetBackgroundColor(Color.ParseColor(this.Resources.GetString(Resource.Color.barcode_overlay_color)));

            Drawable drawableListStyle = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.list_style, null);
            // Scales the list-style icon to half its intrinsic size (for example, 48 by 48 becomes
            // 24 by 24). The bounds must be set because SetCompoundDrawables draws with them as
            // given.
            drawableListStyle.SetBounds(0, 0, (int)(drawableListStyle.IntrinsicWidth * 0.5), (int)(drawableListStyle.IntrinsicHeight * 0.5));
            _btnSearchBy.SetCompoundDrawables(null, null, drawableListStyle, null);
        }

        /// <summary>
        /// Sends the credentials and PayrollID to a PayEntrySyncTask, with this activity as both
        /// context and callback. It returns as soon as the task is started.
        /// </summary>
        private void RefreshPayEntryList()
        {
            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }

            PayEntrySyncTask t = new PayEntrySyncTask(this, _timeCardService, true, this);
            t.Execute(new Java.Lang.Object[] { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID });
        }

        /// <summary>
        /// Builds a new adapter on each call and hands it the current search text, the saved
        /// search-by field, the employee list and the joined, sorted pay entries.
        /// </summary>
        private void SearchEmployee()
        {
            
            var employeeList = DataContext.GetEmployeeList();
            _detialsListView.Adapter = new PayEntryAdapter(this, false, true, _txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), employeeList, GetPayEntryList(employeeList));
        }

        /// <summary>
        /// Opens a short-lived SQLite connection, takes the first PayCalendar row for PayrollID,
        /// and leaves _payroll null when there is none.
        /// </summary>
        private void SetPayroll()
        {
            using (var sqliteConnection = new DataContext().GetDataContextConnection())
            {
                _payroll = sqliteConnection.Table<PayCalendar>().Where(a => a.PayrollID == PayrollID).FirstOrDefault();
            }
        }

        private void detialsListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The entry is looked up by position in the current adapter, and its employee is
            // looked up by ID. The confirmation text reads selectedEmployee's names with no null
            // check.
            var selectedPayEntry = ((PayEntryAdapter)_detialsListView.Adapter).GetItemAtPosition(e.Position);
            var selectedEmployee = DataContext.GetEmployeeList().FirstOrDefault(a => a.EmployeeID == selectedPayEntry.EmployeeID);

            CustomMessageBox messageBox = null;
            messageBox = new CustomMessageBox(this, "Delete Check", "<b>Are you sure you want to delete Pay # " + selectedPayEntry.PayNumber.ToString() + " for " + selectedEmployee.FirstName + " , " + selectedEmployee.LastName + "?</b>", CustomMessageBox.MessageType.Question, true, true, false, "Cancel", "Continue", false, () =>
            {
                messageBox.Close();
            }, () =>
            {
                messageBox.Close();

                // On Continue, the delete runs on a pool thread for the captured PayEntryID, then
                // the list refreshes from the server on the UI thread.
                var _progressDialog = new CustomProgressDialog(this, "Deleteing Pay Entries In Progress...");

                _progressDialog.Show();

                ThreadPool.QueueUserWorkItem((v) =>
                {
                    if (_timeCardService == null)
                    {
                        _timeCardService = new TimeCardService();
                    }

                    _timeCardService.DeletePayEntry(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, PayrollID, selectedPayEntry.PayEntryID);

                    RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        RefreshPayEntryList();
                    });
                });
            }, null);

            messageBox.Show();
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Opens PayEntryDetailView with the entry's PayEntryID under "Id" and request code 0,
            // so on return OnActivityResult only refills the list.
            var selectedPayEntry = ((PayEntryAdapter)_detialsListView.Adapter).GetItemAtPosition(e.Position);

            var OpenPunchDetailView_Intent = new Intent();
            OpenPunchDetailView_Intent.SetClass(this, typeof(PayEntryDetailView));
            OpenPunchDetailView_Intent.PutExtra("Id", selectedPayEntry.PayEntryID);
            StartActivityForResult(OpenPunchDetailView_Intent, 0);
        }

        private void SetupView()
        {
            // Each date shows as an abbreviated weekday and month/day/year. Value is read from
            // CheckDate, PeriodBegin and PeriodEnd without a check, so all three must be set.
            _txtCheckDate.Text = _payroll.CheckDate.Value.ToString("ddd, MM/dd/yyyy");
            _txtPayPeriod.Text = _payroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy") + " - " + _payroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");
        }
    }
}
