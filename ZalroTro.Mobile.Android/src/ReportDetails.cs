/*
 * Lets the user pick a date range and, optionally, a set of employees, then downloads a report
 * export from the web service and opens it in another app. OnCreate reads the report ID, export
 * type and two visibility flags from the launching intent. It then binds the views in SetupLayout,
 * builds the employee list, wires handlers in SetupActions and fills startDate and endDate from
 * the report's default range. The payroll arrows change the shared GlobalContext current payroll
 * ID, and ResetPeriodText rereads the period from DroidGlobalContext.PayrollList. Submitting runs
 * RunReport on a thread-pool thread. RunReport sends startDate, endDate and GetSelectedEmployees
 * to the service, writes the returned bytes to app storage and starts a view intent whose type
 * comes from GetContentType.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Support.V4.Content.Res;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Java.IO;
using WebService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Portrait-only screen with no title bar; every setting it needs arrives as extras on the
    /// intent that starts it.
    /// </summary>
    [Activity (Label = "ReportDetails", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]			
    public class ReportDetails : Activity
    {
        /// <summary>
        /// Integer form of an ExportType value from the "ExportType" extra, or -1 when the extra is
        /// absent. It picks both the file extension in RunReport and the MIME type in
        /// GetContentType.
        /// </summary>
        int _exportType;
        /// <summary>
        /// Report ID taken from the "ParentPosition" extra. It keys the Report lookups in
        /// SetDefaultDateOptions and SetReportObject and is sent with every export request.
        /// </summary>
        int _reportID;
        bool _hideDateRow;
        bool _hideEmpSelector;
        Button btnBack;
        Button chkSelected;
        Button btnSearchBy;
        Button btnNext;
        Button btnPrevoius;
        /// <summary>
        /// Set by SetReportObject at the end of OnCreate. It is null before that or when no Report
        /// row matches, and ResetPeriodText then skips its single-day override.
        /// </summary>
        Report _selectedReport;
        /// <summary>
        /// Created on the first RunReport and reused by every later run from this screen.
        /// </summary>
        MyTimeCardService _timeCardService;

        ImageButton btnSearch;
        ImageButton btnSubmit;
        /// <summary>
        /// startDate and endDate are the range sent with each export. They hold DateTime.MinValue
        /// until some code assigns them, for example when the date row is hidden and
        /// SetDefaultDateOptions never runs.
        /// </summary>
        DateTime endDate;
        /// <summary>
        /// Kept in a field so a second tap on the search-by button can dismiss the open popup
        /// instead of opening another.
        /// </summary>
        PopupWindow popup;
        DateTime startDate;
        LinearLayout startDateLayout;
        LinearLayout endDateLayout;
        RelativeLayout dateSelectorParentRL;
        EditText txtSearch;
        TextView txtTopLable;
        TextView itemsSelectedTV;
        TextView beginDateLable;
        TextView dashLable;
        TextView endDateLable;
        /// <summary>
        /// Static, so one throttle with a one-second window is shared by every instance of this
        /// activity.
        /// </summary>
        static ZalroTro.Mobile.Shared.Tools.LeadingAndTrailingThrottle SearchThrottle = new ZalroTro.Mobile.Shared.Tools.LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));
        /// <summary>
        /// Its adapter stays null when the employee selector is hidden.
        /// </summary>
        ListView employeelistView;

        /// <summary>
        /// Gets the selected employees.
        /// </summary>
        /// <returns>The selected employees.</returns>
        public int[] GetSelectedEmployees()
        {
            // With no adapter set (selector hidden), no employees are selected. Otherwise the cast
            // throws for any adapter type other than EmployeeListAdapter.
            if (this.employeelistView.Adapter == null) return new int[0];
            // The IDs returned here are passed unchanged to GetReportExport as the employee list.
            return ((EmployeeListAdapter)this.employeelistView.Adapter).GetSelected();
        }

        /// <summary>
        /// Resets the beginning and ending dates.
        /// </summary>
        public void ResetPeriodText()
        {
            // SingleOrDefault returns null when no entry has the current payroll ID as its code
            // and throws when more than one does. When it is null the dates and labels keep their
            // old values.
            var payroll = DroidGlobalContext.PayrollList.SingleOrDefault (a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString ());
            if (payroll != null) {
                // Description holds the start text before the first hyphen and the end text after
                // it. Convert.ToDateTime parses each part with the current culture and throws on
                // text that is not a date.
                this.startDate = Convert.ToDateTime (payroll.Description.Split ('-') [0]);
                this.endDate = Convert.ToDateTime (payroll.Description.Split ('-') [1]);
                this.beginDateLable.Text = startDate.ToShortDateString ();
                this.endDateLable.Text = endDate.ToShortDateString ();
                if (this._selectedReport != null) {
                    // When the report's DataRangeDateDisplay is 1 and the payroll has an
                    // OtherValue, both ends become the date part of OtherValue. This replaces the
                    // period that was just set, so the range covers one day.
                    if (this._selectedReport.DataRangeDateDisplay == 1) {
                        if (!string.IsNullOrEmpty (payroll.OtherValue)) {
                            this.startDate = Convert.ToDateTime (payroll.OtherValue).Date;
                            this.endDate = Convert.ToDateTime (payroll.OtherValue).Date;
                            this.beginDateLable.Text = startDate.ToShortDateString ();
                            this.endDateLable.Text = endDate.ToShortDateString ();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Runs the report.
        /// </summary>
        public void RunReport( )
        {
            // Declared outside the lambdas so the success and failure callbacks dismiss the same
            // dialog. It is assigned on the UI thread, not here.
            CustomProgressDialog _progressDialog = null;
            // RunReport runs on a pool thread, so creating the dialog is posted to the UI thread.
            // Posts run in order, so every later post sees the dialog already assigned.
            RunOnUiThread (() => {
                _progressDialog = new CustomProgressDialog (this, "Loading Report In Progress...");
                _progressDialog.Show ();
            });

            try {
            // Reuses the service instance across runs and creates it only when none exists yet.
            if (_timeCardService == null) {
                _timeCardService = new MyTimeCardService ();
            }

            string filename = "";
            // A blocking call made on the pool thread. It returns the file bytes and gives the
            // base file name through the out parameter. GetSelectedEmployees reads the list
            // adapter from this thread.
            byte[] result = _timeCardService.GetReportExport (GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, startDate, endDate, GetSelectedEmployees (), _reportID, out filename);

            // Files go in the app-specific external folder on every version, not the storage
            // root; before API 29 apps with storage permission can still read it.
            var PdfPath = Application.Context.GetExternalFilesDir ("").AbsolutePath;
            // The enum member name becomes the file extension. For example, ExportType.PDF gives
            // "PDF" and a path ending in ".PDF". A value with no member gives null, and the name
            // then ends in a bare dot.
            string extension = Enum.GetName (typeof(ExportType), _exportType);
            var reportPath = filename + "." + extension;
            var localPath = System.IO.Path.Combine (PdfPath, reportPath);

            // WriteAllBytes overwrites any file of the same name, so running the same report again
            // replaces the earlier copy.
            System.IO.File.WriteAllBytes (localPath, result);

            // The viewer must be started from the UI thread. Helper.ActionWrapper wraps the file
            // check and the intent launch.
            RunOnUiThread (delegate {
                Helper.ActionWrapper (this, () => {

                    Java.IO.File file = new Java.IO.File (localPath);

                    // The dialog is dismissed and the viewer started only when the file just
                    // written is found on disk.
                    if (file.Exists ()) {

                        UITools.SafelyDismissDialog (this, _progressDialog);

                        Intent intent = null;
                        // The authority passed to GetUriForFile must equal the app's package name
                        // plus ".fileprovider", because that is the provider the Uri is built
                        // against.
                        if (DeviceHelper.API24andHigher()) {
                            // You must use .FileProvider to generate your Uri to share files in API24+

                            var fileUri = FileProvider.GetUriForFile (this, Application.Context.PackageName + ".fileprovider", file);

                            intent = new Intent (Intent.ActionView, fileUri);

                            // add in the flag so any application can see the file/directory as expected
                            intent.AddFlags (ActivityFlags.GrantReadUriPermission);

                            // finally you must set the data and it's type
                            intent.SetDataAndType (fileUri, GetContentType ());
                        } else {
                            /*
							 * Depecreated in API Level 24 but can be used if your target SDK < 24
							 */
                            global::Android.Net.Uri path = global::Android.Net.Uri.FromFile (file);
                            // Builds a plain file Uri for API levels below 24.
                            intent = new Intent (Intent.ActionView, path);
                            intent.SetDataAndType (global::Android.Net.Uri.FromFile (file), GetContentType ());
                        }
                        // Android throws ActivityNotFoundException here when no installed app
                        // handles the content type. The throw happens inside the surrounding
                        // ActionWrapper.
                        StartActivity (intent);

                    }
                }, null, null);

            });
            } catch {
                // The dismissal is posted too, so it runs after the posted creation and the dialog
                // is not left open when the download or the write fails. The rethrow reaches the
                // ActionWrapper around RunReport in btnSubmit_Click.
                RunOnUiThread (() => UITools.SafelyDismissDialog (this, _progressDialog));
                throw;
            }

        }

        /// <summary>
        /// Searches the employee.
        /// </summary>
        public void SearchEmployee()
        {
            var search = FindViewById<EditText>(Resource.Id.txtSearch);
            // Replaces the adapter with one filtered by the current search text and the saved
            // search-by setting. This is why the item-click handler rereads the adapter instead of
            // keeping the first one.
            employeelistView.Adapter = new EmployeeListAdapter (this, true, false, search.Text, Helper.RetrieveSettings (this, Constants.EmployeeListSearchBy));
        }

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            // The whole setup, including base.OnCreate, runs inside Helper.ActionWrapper.
            Helper.ActionWrapper(this, () => {

                base.OnCreate(bundle);
                // Create your application here 
                SetContentView(Resource.Layout.ReportPeriodDetails);

                // A missing extra gives -1 for the IDs and false for the hide flags, so both rows
                // show by default.
                _reportID = Intent.GetIntExtra("ParentPosition", -1);
                _exportType = Intent.GetIntExtra("ExportType", -1);
                _hideDateRow = Intent.GetBooleanExtra("HideDateRow", false);
                _hideEmpSelector = Intent.GetBooleanExtra("HideEmpSelector", false);

                // Must run before anything below, because every view field is null until
                // SetupLayout binds it.
                SetupLayout();

                txtTopLable.Text = Intent.GetStringExtra("TopLable");
                // With the selector hidden no adapter is set, so GetSelectedEmployees sends an
                // empty array.
                if (_hideEmpSelector)
                {
                    employeelistView.Visibility = ViewStates.Gone;
                }
                else
                {
                    var adapter = new EmployeeListAdapter(this, true, false, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy)  );

                    // The first label uses the number of entries in _selected against the
                    // adapter's item count, for example "3 of 10 selected".
                    itemsSelectedTV.Text = adapter._selected.Count.ToString() + " of " + adapter.Count.ToString() + " selected";

                    // Captured by the click handler, which overwrites it with the number of true
                    // entries after each toggle.
                    int count = adapter._selected.Count;

                    employeelistView.Adapter = adapter;

                    // Attached once to the list view, so the handler keeps working after the
                    // search or Select All swaps in a new adapter.
                    employeelistView.ItemClick += (object o, global::Android.Widget.AdapterView.ItemClickEventArgs e) => 
                    {
                        Helper.Debounce(() => {

                            // The adapter shown: Select All and the search put in new ones.
                            adapter = (EmployeeListAdapter)employeelistView.Adapter;
                            var checkBox = e.View.FindViewById<CheckBox> (Resource.Id.checkBox1);
                            var listItemRelativeLayout = e.View.FindViewById<RelativeLayout> (Resource.Id.rlMain);
                            // The checkbox tag holds the employee ID, which is used as the
                            // key into adapter._selected.
                            var index = (int)checkBox.GetTag (Resource.String.employee_list_check_tag);

                            // Toggles the tapped row's checkbox and tints the row. The active and
                            // inactive backgrounds are resource IDs read through GetColor.
                            if (!checkBox.Checked) {
                                checkBox.Checked = true;
                                listItemRelativeLayout.SetBackgroundColor (this.Resources.GetColor (Resource.Drawable.ChipActive));
                            } else {
                                checkBox.Checked = false;
                                listItemRelativeLayout.SetBackgroundColor (this.Resources.GetColor (Resource.Drawable.ChipInactive));
                            }
                            adapter._selected [index] = checkBox.Checked;

                            // Counts only the entries set to true. For example, ticking a fourth
                            // employee out of 10 shows "4 of 10 selected".
                            count = adapter._selected.Where (y => y.Value == true).Count ();
                            itemsSelectedTV.Text = count.ToString() + " of " + adapter.Count.ToString() + " selected";
                        }, 350);
                    };

                    // The keyboard stays hidden when the screen opens. The keyboard's action key
                    // is set to Search, and suggestions are turned off so they do not interfere
                    // with the name search.
                    employeelistView.FindFocus();
                    Window.SetSoftInputMode(SoftInput.StateHidden);
                    txtSearch.ImeOptions = ImeAction.Search;
                    txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
                    // The text of the last search that ran, shared by every call of the handler
                    // below.
                    var tempSearchBox = "";
                    txtSearch.TextChanged += delegate (object sender, global::Android.Text.TextChangedEventArgs e) {
                        // Each keystroke goes through the shared throttle. The search is posted to
                        // the UI thread because it reads the text box and replaces the list
                        // adapter.
                        SearchThrottle.Execute(() => RunOnUiThread(() => 
                        {
                            // Skips the rebuild when the text equals the last searched text, so a
                            // repeat call for the same text does not recreate the adapter.
                            if (!tempSearchBox.Equals(txtSearch.Text))
                            {
                                tempSearchBox = txtSearch.Text;
                                SearchEmployee();
                            }
                        }));

                    };

                }

                // Runs in both modes, so the search, Select All and date handlers are attached
                // even when the employee list is hidden.
                SetupActions();

                // With the date row hidden SetDefaultDateOptions is skipped, and startDate and
                // endDate keep their initial values.
                if (_hideDateRow)
                {
                    dateSelectorParentRL.Visibility = ViewStates.Gone;
                }
                else
                {
                    dateSelectorParentRL.Visibility = ViewStates.Visible;
                    SetDefaultDateOptions();
                }

    			// Get current report object to use throughout
    			SetReportObject();

                // Must follow SetupLayout, because it sets typefaces on the views bound there.
                SetupFonts();

            });

        }

        /// <summary>
        /// Nexts the click.
        /// </summary>
        void NextClick()
        {
            // Moves to the payroll returned by GetPreviusPayroll. A result of 0 shows the "1st
            // payroll" message and keeps the current ID.
            Helper.Debounce(() =>
            {
                if (Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
                {
                    CustomMessageBox messageBox = null;


                    // messageBox is declared before it is assigned so the Ok callback can capture
                    // it and close the box.
                    messageBox = new CustomMessageBox(this,
                            "Payroll Selection",
                            "This is the 1st payroll available!",
                            CustomMessageBox.MessageType.Error, false, true, false, null, "Ok", false, null, () =>
                            {
                                messageBox.Close();
                            });
                    messageBox.Show();
                }
                else
                {
                    // Writes the shared GlobalContext payroll ID, so any later reader of it sees
                    // the new payroll. ResetPeriodText then refreshes the dates and labels from
                    // it.
                    GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID);
                    ResetPeriodText();
                }
            },350);
         }

        /// <summary>
        /// Previouses the click.
        /// </summary>
        void PreviousClick()
        {
            // Moves to the payroll returned by GetNextPayroll. A result of 0 shows the "last
            // payroll" message and keeps the current ID.
            Helper.Debounce(() =>
            {

                if (Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
                {
                    CustomMessageBox messageBox = null;


                    messageBox = new CustomMessageBox(this,
                        "Payroll Selection",
                        "This is the last payroll available!",
                        CustomMessageBox.MessageType.Error, false, true, false, null, "Ok", false, null, () =>
                        {
                            messageBox.Close();
                        });
                    messageBox.Show();
                }
                else
                {
                    GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID);
                    ResetPeriodText();
                }
            },350);
        }

        /// <summary>
        /// Sets up actions
        /// </summary>
        void SetupActions()
        {
            // The layouts around the arrow buttons are wired to the same handlers below, so
            // tapping either the button or its area changes the payroll.
            var nextL = FindViewById<RelativeLayout>(Resource.Id.RelativeLayout4);
            var prevL = FindViewById<RelativeLayout>(Resource.Id.RelativeLayout2);

            btnBack.Click += (a, b) =>
             {
                Helper.Debounce(() =>
                {
                    Finish();
                },350);
            };

            btnSubmit.Click += (o, e) => {
                // Debounces the tap. The handler only queues RunReport on the thread pool, so the
                // UI thread is not blocked by the download.
                Helper.Debounce ((() => this.btnSubmit_Click (o, e)), 350);

            };

            // The button's label is the only state. "Select All" switches to selecting every
            // employee, and any other label switches back to selecting none.
            chkSelected.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    bool selectAll = false;
                    if (chkSelected.Text.Equals("Select All"))
                    {
                        chkSelected.Text = "Select None";
                        selectAll = true;

                    }
                    else
                    {
                        chkSelected.Text = "Select All";
                        selectAll = false;
                    }

                    var search = FindViewById<EditText>(Resource.Id.txtSearch);
                    // Rebuilds the list with selectAll passed for both flags, filtered by the
                    // current search text. The count below then reports how many entries the new
                    // adapter marks as selected.
                    var adapter = new EmployeeListAdapter(this, true, false, search.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), selectAll, selectAll);
                    employeelistView.Adapter = adapter;

                    var count = adapter._selected.Where(y => y.Value == true).Count();
                    itemsSelectedTV.Text = count.ToString() + " of " + adapter.Count.ToString() + " selected";
                },350);

            };

            // Both date areas open the same dialog, and the string argument tells it which field
            // to fill.
            startDateLayout.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateDialog("start");
                },350);

            };

            endDateLayout.Click += (a, b) =>
             {
                Helper.Debounce(() =>
                {
                    ShowDateDialog("end");
                },350);
            };

            // Runs a search only for the keyboard's Search action. Every editor action still hides
            // the keyboard and is marked handled.
            txtSearch.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e) {
                //Hide the keyboard, do a search etc..
                if (e.ActionId == ImeAction.Search)
                {
                    SearchEmployee();
                }

                var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(txtSearch.WindowToken, 0);

                e.Handled = true;
            };
           
            btnSearch.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    SearchEmployee();
                },350);
            };

            // Toggles the search-by popup: a tap while it is showing dismisses it, and otherwise a
            // new popup is built and shown.
            btnSearchBy.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(() =>
                {
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                    }
                    else
                    {
                        // The popup is 400 by 500 pixels. Being focusable and touchable outside
                        // lets a tap elsewhere dismiss it.
                        popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.searchbypopup, null), 400, 500, true);

                        // Closes the popup window when touch outside of it - when looses focus
                        popup.Focusable = true;
                        popup.OutsideTouchable = true;

                        // Removes default black background
                        popup.SetBackgroundDrawable(new ColorDrawable(Color.White));
                        var popListView = popup.ContentView.FindViewById<ListView>(Resource.Id.popuplist);
                        popListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy));
                        popListView.ItemsCanFocus = false;

                        popListView.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
                        {
                            Helper.Debounce(() =>
                            {
                                var list = popup.ContentView.FindViewById<ListView>(Resource.Id.popuplist);
                                var item = ((SearchByListAdapter)list.Adapter).GetItemAtPosition(e.Position);
                                // Saves the choice as the setting that SearchEmployee and every
                                // later adapter read, so it persists, then reruns the search with
                                // it.
                                Helper.SaveSetting(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy, item);
                                btnSearchBy.Text = item;
                                SearchEmployee();
                                popup.Dismiss();
                            }, 350);
                        };

                        // this is just dp to pixel convert so it works on all screens
                        int xOffset = Helper.ConvertDpToPixel(this, 10);
                        // The negative y offset lifts the popup by the search button's height plus
                        // 15 pixels. For example, a 120-pixel button lifts it 135 pixels.
                        popup.ShowAsDropDown(btnSearchBy, xOffset, -(btnSearch.Height + 15));
                    }
                },350);
            };

            prevL.Click += (a, b) => {
                PreviousClick();
            };

            btnPrevoius.Click += (a, b) => {
                PreviousClick();
            };

            nextL.Click += (a, b) => {
                NextClick();
            };

            btnNext.Click += (a, b) => {
                NextClick();
            };
        }

        /// <summary>
        /// Applies the app's regular typeface to the navigation and search views and the medium
        /// typeface to the date labels and selection buttons.
        /// </summary>
        void SetupFonts()
        {
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            itemsSelectedTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            beginDateLable.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            dashLable.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            endDateLable.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            chkSelected.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnSearchBy.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Binds every view field used elsewhere in this class and must run before SetupActions,
        /// SetupFonts and the date setup.
        /// </summary>
        void SetupLayout()
        {
            var topNav = this.FindViewById<RelativeLayout> (Resource.Id.topNav);
            btnBack = this.FindViewById<Button> (Resource.Id.btnBack);
            btnSubmit = this.FindViewById<ImageButton> (Resource.Id.btnSubmit);
            txtTopLable = this.FindViewById<TextView> (Resource.Id.txtTopLable);
            chkSelected = this.FindViewById<Button>(Resource.Id.chkSelected);
            txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            btnSearch = FindViewById<ImageButton>(Resource.Id.btnSearch);
            btnSearchBy = FindViewById<Button>(Resource.Id.btnSearchBy);
            btnNext = FindViewById<Button>(Resource.Id.btnNext);
            btnPrevoius = FindViewById<Button>(Resource.Id.btnPrevoius);
            itemsSelectedTV = FindViewById<TextView>(Resource.Id.itemsSelectedTV);
            beginDateLable = FindViewById<TextView>(Resource.Id.beginDateLable);
            dashLable = FindViewById<TextView>(Resource.Id.dashLable);
            endDateLable = FindViewById<TextView>(Resource.Id.endDateLable);
            startDateLayout = FindViewById<LinearLayout>(Resource.Id.startDateLayout);
            endDateLayout = FindViewById<LinearLayout>(Resource.Id.endDateLayout);
            employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
            dateSelectorParentRL = FindViewById<RelativeLayout>(Resource.Id.dateSelectorParentRL);

            Drawable arrows = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.blue_down_arrow_selector, null);
            // SetCompoundDrawables draws nothing without bounds, so they are set here at half the
            // intrinsic size. For example, a 48 by 48 arrow is drawn at 24 by 24.
            arrows.SetBounds(0, 0, (int)(arrows.IntrinsicWidth * .5), (int)(arrows.IntrinsicHeight * .5));
            this.btnSearchBy.SetCompoundDrawables(null, null, arrows, null);


            topNav.SetBackgroundResource(Resource.Drawable.ButtonBottomStroke);
        }

        /// <summary>
        /// Moves the export off the UI thread. Exceptions from RunReport, including its rethrow,
        /// are handled by Helper.ActionWrapper.
        /// </summary>
        void btnSubmit_Click (object sender, System.EventArgs e)
		{
            ThreadPool.QueueUserWorkItem(o => {
                Helper.ActionWrapper(this, () => {
                    RunReport();
                }, null, null);
            });
        }

		/// <summary>
		/// Maps the export type to the MIME type used in the viewer intent.
		/// </summary>
		string GetContentType(){
			switch ((ExportType)_exportType) {
			case ExportType.PDF:
				return "application/pdf";
			case ExportType.CSV:
				return "text/csv";
			case ExportType.Excel:              
				return "application/vnd.ms-excel";              
			case ExportType.TXT:
				return "text/plain";
			// Any other value, including -1 from a missing extra, is treated as PDF.
			default:
				return "application/pdf";
			}
		}

        /// <summary>
        /// Sets the initial range from the report's DefaultDateRangeSelection. Ranges based on
        /// today or the calendar also hide the payroll arrows, because those ranges do not follow
        /// the payroll.
        /// </summary>
        void SetDefaultDateOptions()
        {
            // Opens its own connection, which the using block disposes.
            using (var context = new DataContext().GetDataContextConnection ())
            {
                var report = context.Table<Report>().Where(a => a.ReportID == _reportID).FirstOrDefault();
                // When no report matches, it returns before the labels are set, so the dates and
                // labels are left as they were.
                if (report == null) return;

                var payroll = DroidGlobalContext.PayrollList.SingleOrDefault (a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString ());

                // A value with no case here leaves the dates unchanged, but the labels below still
                // show them.
                switch ((ReportDataRange)report.DefaultDateRangeSelection)
                {
                    // Uses the current payroll period. The DataRangeDateDisplay 1 and OtherValue
                    // override works as in ResetPeriodText.
                    case ReportDataRange.CurrentPayroll:
                        {
                            if (payroll != null)
                            {
                                if (report.DataRangeDateDisplay == 1)
                                {
                                    if (!string.IsNullOrEmpty(payroll.OtherValue))
                                    {
                                        this.startDate = Convert.ToDateTime(payroll.OtherValue).Date;
                                        this.endDate = Convert.ToDateTime(payroll.OtherValue).Date;
                                    }
                                    else
                                    {
                                        this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]);
                                        this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]);
                                    }
                                }
                                else
                                {
                                    this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]);
                                    this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]);
                                }
                            }
                        }
                        break;
                    case ReportDataRange.PreviousPayroll:
                        {
                            // This branch runs only when GetPreviusPayroll returns a payroll other
                            // than 0.
                            if (Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID) != 0)
                            {
                                payroll = DroidGlobalContext.PayrollList.SingleOrDefault(a => a.Code == Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID).ToString());

                                if (payroll != null)
                                {
                                    if (report.DataRangeDateDisplay == 1)
                                    {
                                        if (!string.IsNullOrEmpty(payroll.OtherValue))
                                        {
                                            this.startDate = Convert.ToDateTime(payroll.OtherValue).Date;
                                            this.endDate = Convert.ToDateTime(payroll.OtherValue).Date;
                                        }
                                        else
                                        {
                                            this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]);
                                            this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]);
                                        }
                                    }
                                    else
                                    {
                                        this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]);
                                        this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]);
                                    }
                                }
                            }
                        }
                        break;

                    case ReportDataRange.Last7Days:
                    case ReportDataRange.Last30Days:
                    case ReportDataRange.TodayYesterdayAndLast7Days:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        // The shared presentation helper computes both ends of these rolling
                        // ranges from today's date.
                        this.startDate = ZalroTro.Presentation.Mobile.Helper.GetStartDateForDefaultDataRange((ReportDataRange)report.DefaultDateRangeSelection, DateTime.Now.Date);
                        this.endDate = ZalroTro.Presentation.Mobile.Helper.GetEndDateForDefaultDataRange((ReportDataRange)report.DefaultDateRangeSelection, DateTime.Now.Date);
                        break;

                    case ReportDataRange.Today:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        this.startDate = DateTime.Now.Date;
                        this.endDate = DateTime.Now.Date;
                        break;

                    case ReportDataRange.Yesterday:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        this.startDate = DateTime.Now.Date.AddDays(-1);
                        this.endDate = DateTime.Now.Date.AddDays(-1);
                        break;

                    case ReportDataRange.LastMonth:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        // Steps back one month from now, then takes the first and last day of that
                        // month.
                        this.startDate = ZalroTro.Presentation.Mobile.Helper.GetFirstDayofMonth(DateTime.Now.AddMonths(-1).Date);
                        this.endDate = ZalroTro.Presentation.Mobile.Helper.GetLastDayofMonth(DateTime.Now.AddMonths(-1).Date);
                        break;

                    case ReportDataRange.CurrentYear:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        this.startDate = ZalroTro.Presentation.Mobile.Helper.GetFirstDayofYear(DateTime.Now.Date);
                        this.endDate = ZalroTro.Presentation.Mobile.Helper.GetLastDayofYear(DateTime.Now.Date);
                        break;

                    case ReportDataRange.PreviousYear:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        // Steps back one year from now, then takes the first and last day of that
                        // year.
                        this.startDate = ZalroTro.Presentation.Mobile.Helper.GetFirstDayofYear(DateTime.Now.AddYears(-1));
                        this.endDate = ZalroTro.Presentation.Mobile.Helper.GetLastDayofYear(DateTime.Now.AddYears(-1));
                        break;

                    case ReportDataRange.CurrentMonth:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        this.startDate = ZalroTro.Presentation.Mobile.Helper.GetFirstDayofMonth(DateTime.Now.Date);
                        this.endDate = ZalroTro.Presentation.Mobile.Helper.GetLastDayofMonth(DateTime.Now.Date);
                        break;

                    // Keeps the payroll start and pulls the end back seven days. For a 14-day
                    // period from day 1 to day 14, this gives days 1 to 7.
                    case ReportDataRange.LastSunThruSat:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        if (payroll != null)
                        {
                            this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]);
                            this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]).AddDays(-7);
                        }
                        break;

                    // Pushes the payroll start forward seven days and keeps the end. For a 14-day
                    // period from day 1 to day 14, this gives days 8 to 14.
                    case ReportDataRange.NextSunThruSat:
                        btnNext.Visibility = ViewStates.Gone;
                        btnPrevoius.Visibility = ViewStates.Gone;
                        if (payroll != null)
                        {
                            this.startDate = Convert.ToDateTime(payroll.Description.Split('-')[0]).AddDays(7);
                            this.endDate = Convert.ToDateTime(payroll.Description.Split('-')[1]);
                        }
                        break;
                }

                // Both labels are refreshed from the fields whichever case ran.
                beginDateLable.Text = startDate.ToShortDateString();
                endDateLable.Text = endDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Loads the report row into _selectedReport for ResetPeriodText to use. It leaves the
        /// field null when no row matches the ID.
        /// </summary>
        void SetReportObject()
        {
            using (var context = new DataContext().GetDataContextConnection())
            {
                _selectedReport = context.Table<Report>().Where(a => a.ReportID == _reportID).FirstOrDefault();
            }

        }

        /// <summary>
        /// Shows the date dialog.
        /// </summary>
        /// <param name="startOrEndingDate">Start or ending date.</param>
        void ShowDateDialog(string startOrEndingDate)
        {
            // Looks up the resource ID by field name through reflection. GetField returns null if
            // no field has that name, and GetValue then throws.
            var buttonBottomStroke = (int)typeof(Resource.Drawable).GetField("ButtonBottomStroke").GetValue(null);

            var now = DateTime.Now;
            var dialog = new Dialog(this);

            var view = this.LayoutInflater.Inflate(Resource.Layout.datetimedialog, null);
            var viewSwitcher = (ViewSwitcher)view.FindViewById(Resource.Id.viewSwitcher);

            // Two views are inflated from the same layout, and the picker read on submit is the
            // one inside timeAA.
            var timeAA = this.LayoutInflater.Inflate(Resource.Layout.timepicker, null);
            var dateAA = this.LayoutInflater.Inflate(Resource.Layout.timepicker, null);

            var btnTime = view.FindViewById<Button>(Resource.Id.btnTime);
            var btnDate = view.FindViewById<Button>(Resource.Id.btnDate);
            var btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);
            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            btnTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnSubmit.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            var datePicker = (DatePicker)timeAA.FindViewById(Resource.Id.datePicker);

            if (startOrEndingDate.Equals("start"))
            {
                // DatePicker months start at 0, so the current month is passed minus one. For
                // example, month 3 is passed as 2. Both modes start the picker on today's date.
                datePicker.UpdateDate(now.Year, now.Month - 1, now.Day);
                btnTime.Text = "Start Date";
                btnTime.Visibility = ViewStates.Visible;
                btnDate.Visibility = ViewStates.Gone;
            }
            else
            {
                datePicker.UpdateDate(now.Year, now.Month - 1, now.Day);

                btnDate.Text = "End Date";
                btnTime.Visibility = ViewStates.Gone;
                btnDate.Visibility = ViewStates.Visible;
            }

            btnSubmit.Click += (a, b) => {

                Helper.Debounce(() =>
                {
                    // Adds one back to the picker's month, so picker month 2 becomes month 3. The
                    // resulting DateTime has no time part.
                    var selectedDate = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth);

                    if (startOrEndingDate.Equals("start"))
                    {
                        // Only the field chosen when the dialog opened is changed, and its label
                        // is updated to match.
                        startDate = selectedDate;
                        RunOnUiThread(() => beginDateLable.Text = startDate.ToShortDateString());

                    }
                    else
                    {
                        endDate = selectedDate;
                        endDateLable.Text = endDate.ToShortDateString();
                    }

                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };

            btnCancel.Click += (a, b) => {

                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);

            };

            // btnTime shows the previous child in the switcher and btnDate shows the next one.
            // Each also moves the underline style to the tapped button.
            btnTime.Click += (a, b) => {

                Helper.Debounce(() =>
                {
                    viewSwitcher.ShowPrevious();
                    btnDate.SetBackgroundColor(Color.White);
                    btnTime.SetBackgroundResource(buttonBottomStroke);
                }, 350);
            };

            btnDate.Click += (a, b) => {

                Helper.Debounce(() =>
                {
                    viewSwitcher.ShowNext();
                    btnTime.SetBackgroundColor(Color.White);
                    btnDate.SetBackgroundResource(buttonBottomStroke);
                }, 350);
            };

            // The two views become the switcher's children at index 0 and 1, which ShowPrevious
            // and ShowNext step between.
            viewSwitcher.AddView(timeAA, 0);
            viewSwitcher.AddView(dateAA, 1);

            dialog.RequestWindowFeature(1);
            dialog.SetContentView(view);
            dialog.Show();

        }
    }
}
