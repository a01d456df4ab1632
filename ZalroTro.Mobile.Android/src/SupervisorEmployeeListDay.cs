/*
 * Shows a supervisor's day view of employee punch statuses, one calendar day at a time, with text
 * search, a saved search-by field, a punch-status toggle and a cost-center/job/task filter popup.
 * OnCreate wires every control and starts a SupervisorDayListTask for the current day; the Back
 * and Forward buttons move Date by one day and start the task again. Each filter control writes to
 * shared fields (the nullable IDs, _statusFilterOn, _filterBackground). One of the three Search
 * methods then rebuilds the list adapter from the name-sorted EmployeeList. The filter popup's
 * rows are read and written by position, in a fixed order: cost centers 1 to 5, then job, then
 * task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ZalroTro.Mobile.Shared;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Preferences;
using Android.Support.V7.App;
using ZalroTro.Presentation.Mobile;
using WebService;
using ZalroTroMobileTimeCardService = WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locked to portrait with no title bar, so the layout has only one orientation to handle.
    /// </summary>
    [Activity(Label = "SupervisorEmployeeListDay", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class SupervisorEmployeeListDay : Activity
    {
        /// <summary>
        /// Backing list behind EmployeeList; every search reads it through that property rather
        /// than directly.
        /// </summary>
        List<DayStatusDetail> _employeeList;
        private ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private DateTime Date { get; set; }
        /// <summary>
        /// Each read sorts a fresh copy by Employee.Name, so callers always get name order and
        /// changing the returned list leaves _employeeList untouched.
        /// </summary>
        private List<DayStatusDetail> EmployeeList
        {
            get { return _employeeList.OrderBy(a => a.Employee.Name).ToList(); }
            set { _employeeList = value; }
        }

        /// <summary>
        /// Active filter IDs, where null means no filter on that field. The filter popup's Apply
        /// handler sets them, and ResetFilter clears them all.
        /// </summary>
        int? costCenter1ID;
        int? costCenter2ID;
        int? costCenter3ID;
        int? costCenter4ID;
        int? costCenter5ID;
        bool createNewFilterPopup;
        /// <summary>
        /// Built on the first Filter button press and reused after that, so its rows and handlers
        /// are created only once.
        /// </summary>
        PopupWindow filterPopup;

        int? jobId;
        /// <summary>
        /// The search-by popup, kept so a second press of the Search By button can dismiss it
        /// instead of opening another.
        /// </summary>
        PopupWindow popup;

        int? taskID;

        /// <summary>
        /// "Filter" means no filter is applied and the Filter button opens the popup. Apply sets it
        /// to "Clear", and the next press of the button then clears the filter instead of opening
        /// the popup.
        /// </summary>
        string _filterBackground = "Filter";
        /// <summary>
        /// Current punch-status filter: "All", "In", "Out" or "No Punch". ResetDayStatusIcons sets
        /// it back to "All".
        /// </summary>
        string _statusFilterOn = "All";
        /// <summary>
        /// Receives the code chosen in LookupEntityForm and writes it into the matching row of the
        /// filter popup. The stored filter IDs change only when the user presses Apply.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled lookup leaves the row's text unchanged.
            if (resultCode == Result.Ok)
            {
                // ParentPosition is the row index that the filter list's ItemClick sent out, so
                // the reply lands in the row that started the lookup.
                var position = data.GetIntExtra("ParentPosition", -1);

                var filterByListView = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.FilterByListView);

                // GetChildAt indexes only child views that are laid out, which is why the popup's
                // height is set to fit every row.
                var parentView = filterByListView.GetChildAt(position);

                var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);

                // "{none}" from the lookup form becomes the "Select" placeholder, which Apply
                // reads as no filter for that row.
                if (data.GetStringExtra("Code") == "{none}")
                    valueView.Text = "Select";
                else
                    valueView.Text = data.GetStringExtra("Code");
            }
        }

        /// <summary>
        /// Builds the screen, starts the first load for today and attaches every handler. The
        /// handlers share state only through the activity's fields.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SUPE_EmployeeListDay);
            
            var btnBack = FindViewById<Button>(Resource.Id.btnBack);
            btnBack.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                Finish();
        }, 350);
    };

            // Date holds midnight of the shown day; the Back and Forward handlers move it one day
            // at a time.
            Date = DateTime.Now.Date;

            //Load data
            if (_timeCardService == null)
                _timeCardService = new ZalroTroMobileTimeCardService.TimeCardService();


            // The first load passes "All" with no further restrictions; narrowing by status or
            // filter happens later, in memory, in the Search methods.
            var task = new SupervisorDayListTask(this, _timeCardService, "All", null,  null);
            // The arguments go as an object array in this order: user name, password, user type
            // and the date text. Date.ToString() uses the current culture's format.
            task.Execute(new Java.Lang.Object[] { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString() });

            // Shows the starting date in the period label.
            ResetPeriodText();

            //Search
            var txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);

            var employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
            employeelistView.ItemClick += employeelistView_ItemClick;
            employeelistView.FindFocus();

            // Keeps the keyboard hidden when the screen opens, even though the search box is on
            // it.
            Window.SetSoftInputMode(SoftInput.StateHidden);

            txtSearch.ImeOptions = global::Android.Views.InputMethods.ImeAction.Search;
            txtSearch.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);
            // Only the keyboard's Search action runs the search and hides the keyboard.
            txtSearch.EditorAction += (sender, e) =>
            {
                if (e.ActionId == global::Android.Views.InputMethods.ImeAction.Search)
                    SearchEmployee();

            global::Android.Views.InputMethods.InputMethodManager imm = (global::Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(txtSearch.WindowToken, 0);

            // Set for every editor action, not only Search, so the default handling never runs for
            // this field.
            e.Handled = true;
            };

            var btnSearch = FindViewById<ImageButton>(Resource.Id.btnSearch);
            btnSearch.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    SearchEmployee();
            }, 350);
    };

            // Search by...
            var btnSearchBy = FindViewById<Button>(Resource.Id.btnSearchBy);
            // Toggles the search-by popup. Picking an entry saves it as the EmployeeListSearchBy
            // setting, which every adapter built later reads back.
            btnSearchBy.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // A second press while the popup is showing only closes it.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                              
                    }
                    else
                    {
                        // A new 400 by 500 popup is inflated on each open, so the list always
                        // reflects the setting saved now.
                        popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.SearchByPopUpList, null), 400, 500, true);
                        popup.Focusable = true;
                        popup.OutsideTouchable = true;

                        popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                        var searchByList = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByList);

                        // The adapter gets the saved search-by value so the current choice can be
                        // shown.
                        searchByList.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), true);
                        searchByList.ItemsCanFocus = false;
                        searchByList.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var searchBylistAdapter = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByList);
                                // Reads the popup field again rather than a captured view, so it
                                // works on the popup instance that is showing.
                                var selectedValue = ((SearchByListAdapter)searchBylistAdapter.Adapter).GetItemAtPosition(e.Position);

                                // Saved before SearchEmployee runs, so the new adapter searches by
                                // the newly chosen field.
                                Helper.SaveSetting(this, Constants.EmployeeListSearchBy, selectedValue);
                                SearchEmployee();
                                popup.Dismiss();
                            }, 350);


                        };
                        // Shown 20 pixels to the right of the Search By button and lifted by the
                        // search button's height plus 15, so it overlaps the search row.
                        popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));
                    }
                }, 350);
    };

            // Filter by...
            var btnFilterby = FindViewById<ImageButton>(Resource.Id.btnFilterBy);
            // Opens the filter popup when no filter is active. When a filter is active
            // (_filterBackground is "Clear"), the same press clears every filter and status
            // instead.
            btnFilterby.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // A second press while the popup is showing only closes it.
                    if (filterPopup != null && filterPopup.IsShowing)
                    {
                        filterPopup.Dismiss();
                        
                           
                    }
                    else
                    {
                        // Rows, sizes and handlers are set up once; after that the same popup is
                        // shown again with the values it last held.
                        if (filterPopup == null)
                        {
                            createNewFilterPopup = false;
                            var menuItems = Helper.GetList(this);

                            // Height grows by 60 per menu row on top of the detail list height,
                            // plus 300 for the buttons. Example: 7 rows gives the detail height
                            // plus 720 for the popup.
                            filterPopup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.FilterByPopUpList, null), WindowManager.DefaultDisplay.Width, Helper.GetDetailListHeight(this) + (menuItems.Count() * 60) + 300, true);
                            filterPopup.Focusable = true;
                            filterPopup.OutsideTouchable = true;

                            var filterByListView = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.FilterByListView);
                            var filterByLayout = filterPopup.ContentView.FindViewById<RelativeLayout>(Resource.Id.FilterByLayout);
                            // The list and its layout get the same height without the extra 300,
                            // so every row is laid out and the GetChildAt lookups by position can
                            // find it.
                            filterByListView.LayoutParameters.Height = Helper.GetDetailListHeight(this) + (menuItems.Count() * 60);
                            filterByLayout.LayoutParameters.Height = Helper.GetDetailListHeight(this) + (menuItems.Count() * 60);

                            var filterApply = filterPopup.ContentView.FindViewById<Button>(Resource.Id.filterApply);
                            var filterReset = filterPopup.ContentView.FindViewById<Button>(Resource.Id.filterReset);
                            // Reset clears the IDs and row texts, sets the status back to "All"
                            // and shows the unfiltered list.
                            filterReset.Click += (o, p) =>
                            {
                                ResetFilter();
                                ResetDayStatusIcons();
        
                                    SearchEmployee();
                                    filterPopup.Dismiss();

                            };
                            // Apply reads each row's displayed code and turns it back into an ID
                            // through the matching lookup. The text "Select" maps to null, meaning
                            // no filter.
                            filterApply.Click += (r, s) =>
                            {
                                createNewFilterPopup = false;
                                _filterBackground = "Clear";

                                // Row index advances only for rows that exist. Example: with only
                                // cost center labels 1 and 3 set and some jobs, cost center 1
                                // reads row 0, cost center 3 reads row 1 and job reads row 2.
                                var filterByListViewIndex = 0;

                                // A cost center row exists only when its label is non-empty, so an
                                // empty label skips both the read and the index step.
                                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var tv = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (tv.Text != "Select")
                                        costCenter1ID = GlobalContext.PresentationManager.CostCenter1Lookup.Where(d => d.Code == tv.Text).FirstOrDefault().Id;
                                    else
                                        costCenter1ID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var tv = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (tv.Text != "Select")
                                        costCenter2ID = GlobalContext.PresentationManager.CostCenter2Lookup.Where(e => e.Code == tv.Text).FirstOrDefault().Id;
                                    else
                                        costCenter2ID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var tv = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (tv.Text != "Select")
                                        costCenter3ID = GlobalContext.PresentationManager.CostCenter3Lookup.Where(f => f.Code == tv.Text).FirstOrDefault().Id;
                                    else
                                        costCenter3ID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var tv = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (tv.Text != "Select")
                                        costCenter4ID = GlobalContext.PresentationManager.CostCenter4Lookup.Where(h => h.Code == tv.Text).FirstOrDefault().Id;
                                    else
                                        costCenter4ID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var tv = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (tv.Text != "Select")
                                        costCenter5ID = GlobalContext.PresentationManager.CostCenter5Lookup.Where(i => i.Code == tv.Text).FirstOrDefault().Id;
                                    else
                                        costCenter5ID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                // Job and task rows exist only when their lookups have entries,
                                // which matches the checks in SetFilterByList.
                                if (GlobalContext.PresentationManager.JobLookup.Any())
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var jobViewText = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (jobViewText.Text != "Select")
                                        jobId = GlobalContext.PresentationManager.JobLookup.Where(l => l.Code == jobViewText.Text).FirstOrDefault().Id;
                                    else
                                        jobId = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                if (GlobalContext.PresentationManager.TaskLookup.Any())
                                {
                                    var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                                    var taskViewText = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // Special case - Selected "All" 
                                    if (taskViewText.Text != "Select")
                                        taskID = GlobalContext.PresentationManager.TaskLookup.Where(m => m.Code == taskViewText.Text).FirstOrDefault().Id;
                                    else
                                        taskID = null;
                                    filterByListViewIndex = filterByListViewIndex + 1;
                                }

                                // The popup closes before the search runs, and the filter button
                                // switches to its active drawable.
                                filterPopup.Dismiss();

                                // NO_filterdown marks a filter as applied; ResetFilter sets
                                // NO_filter back.
                                btnFilterby.SetBackgroundResource(Resource.Drawable.NO_filterdown);

                                // Uses the combined search, so a status chosen before Apply still
                                // applies alongside the new filter.
                                SearchEmployeeByTypeAndFilter();
                            };

                            // Fills the rows from Helper.GetList; their order has to match the
                            // positions that Apply and SetFilterByList walk.
                            filterByListView.Adapter = new MenuEntityAdapter(this, menuItems, null, 0);
                            filterByListView.ItemsCanFocus = false;
                            // Tapping a row opens LookupEntityForm with the row's title and
                            // current value; the reply comes back in OnActivityResult.
                            filterByListView.ItemClick += (sender, e) =>
                            {
                                Helper.Debounce(() =>
                                {
                                    var filterByListViewAdapter = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.FilterByListView);
                                    var tile = ((MenuEntityAdapter)filterByListViewAdapter.Adapter).GetItemAtPosition(e.Position);
                                    var intent = new Intent();
                                    intent.SetClass(this, typeof(LookupEntityForm));
                                    intent.PutExtra("ParentPosition", e.Position);
                                    intent.PutExtra("TopLable", tile.Title);
                                    // The row is read by its tap position, the same index that
                                    // ParentPosition sends back later.
                                    var parentView = filterByListViewAdapter.GetChildAt(e.Position);
                                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                                    // "Select" is sent as an empty string so the lookup form
                                    // starts with nothing chosen.
                                    intent.PutExtra("Selected", valueView.Text == "Select" ? "" : valueView.Text);
                                    StartActivityForResult(intent, 0);
                                }, 350);

                            };
                        }

                        // Only when no filter is active does the popup open, anchored below the
                        // Back button.
                        if (_filterBackground == "Filter")
                        {
                            filterPopup.ShowAsDropDown(btnBack);
                        }

                        else
                        {
                            // An active filter is cleared by this press: the IDs, row texts,
                            // status and list all go back to the unfiltered state.
                            ResetFilter();
                            ResetDayStatusIcons();
                            SearchEmployee();                          
                            filterPopup.Dismiss();
                        }
                    }
                }, 350);
    };

            //Punch status
            var btnInStatus = FindViewById<Button>(Resource.Id.btnInStatus);
            var btnOutStatus = FindViewById<Button>(Resource.Id.btnOutStatus);
            var btnNoPunchStatus = FindViewById<Button>(Resource.Id.btnNoPunchStatus);

            // The three status buttons work as a toggle group: pressing one marks it, clearing the
            // other two, and filters by that status, and pressing it again goes back to all.
            btnInStatus.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // ResetDayStatusIcons also sets _statusFilterOn to "All", so the new status
                    // has to be set after it.
                    if (_statusFilterOn != "In")
                    {
                    ResetDayStatusIcons();
                    btnInStatus.SetBackgroundResource(Resource.Drawable.Online);
                    _statusFilterOn = "In";
                    SearchEmployeeByType("In");
                    }
                    else
                    {
                    // SearchEmployee runs ResetDayStatusIcons again itself; both calls leave the
                    // same state.
                    ResetDayStatusIcons();
                    SearchEmployee();
                    }
                }, 350);
    };

            btnOutStatus.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    if (_statusFilterOn != "Out")
                    {
                    ResetDayStatusIcons();
                    btnOutStatus.SetBackgroundResource(Resource.Drawable.Online);
                    _statusFilterOn = "Out";
                    SearchEmployeeByType("Out");
                    }
                    else
                    {
                    ResetDayStatusIcons();
                    SearchEmployee();
                    }
                }, 350);
    };

            btnNoPunchStatus.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    if (_statusFilterOn != "No Punch")
                    {
                        ResetDayStatusIcons();
                        btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.Online);
                        _statusFilterOn = "No Punch";
                        SearchEmployeeByType("No Punch");
                    }
                    else
                    {
                        ResetDayStatusIcons();
                        SearchEmployee();
                    }
                }, 350);
    };

            //Date
            var btnForward = FindViewById<Button>(Resource.Id.btnForward);
            var btnBackward = FindViewById<Button>(Resource.Id.btnBackward);
            // Goes back one day, updates the label and reloads the data for the new date.
            btnBackward.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // AddDays on a midnight value stays at midnight, so Date stays a whole day.
                    Date = Date.AddDays(-1);
            ResetPeriodText();

            //Load data
            if (_timeCardService == null)
                _timeCardService = new ZalroTroMobileTimeCardService.TimeCardService();


                    // Each date change starts a new task with the same arguments as OnCreate,
                    // differing only in the date text.
                    var taskList = new SupervisorDayListTask(this, _timeCardService, "All", null,  null);
                    taskList.Execute(new Java.Lang.Object[] { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString() });

                    // Rebuilds the adapter from EmployeeList with no status or filter conditions,
                    // keeping the search text and search-by setting.
                    employeelistView.Adapter = new EmployeeDayListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), EmployeeList);

                }, 350);

    };

            btnForward.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    Date = Date.AddDays(1);
                ResetPeriodText();

                //Load data
                if (_timeCardService == null)
                    _timeCardService = new ZalroTroMobileTimeCardService.TimeCardService();


                    var taskList = new SupervisorDayListTask(this, _timeCardService, "All", null,  null);
                    taskList.Execute(new Java.Lang.Object[] { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString() });

                    employeelistView.Adapter = new EmployeeDayListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), EmployeeList);

                }, 350);
    };
        }

        /// <summary>
        /// Writes Date into the period label in bold, loading the font from the app's assets on
        /// each call.
        /// </summary>
        private void ResetPeriodText()
        {
            var datelbl = FindViewById<TextView>(Resource.Id.periodview);
            var fonts = Typeface.CreateFromAsset(this.Assets, "fonts/HelveticaNeue.otf");

            // The format gives the short weekday name followed by a two-digit month, a two-digit
            // day and a four-digit year, separated by slashes.
            datelbl.Text = Date.ToString("ddd MM/dd/yyyy");
            datelbl.SetTypeface(fonts, TypefaceStyle.Bold);
        }

        /// <summary>
        /// Shows every employee with a non-empty status that passes the stored filter IDs. The
        /// status filter is reset to "All" first.
        /// </summary>
        private void SearchEmployee()
        {
            ResetDayStatusIcons();

            // List
            var txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            var employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
            // Each null ID lets every row through for that field. The text search itself is passed
            // to the adapter rather than applied here.
            employeelistView.Adapter = new EmployeeDayListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), EmployeeList.Where(a => 
                a.Status != "" 
                    && (costCenter1ID == null ? true : a.CostCenter1ID == costCenter1ID)
                    && (costCenter2ID == null ? true : a.CostCenter2ID == costCenter2ID)
                    && (costCenter3ID == null ? true : a.CostCenter3ID == costCenter3ID)
                    && (costCenter4ID == null ? true : a.CostCenter4ID == costCenter4ID)
                    && (costCenter5ID == null ? true : a.CostCenter5ID == costCenter5ID)
                    && (jobId == null ? true : a.JobID == jobId)
                    && (taskID == null ? true : a.TaskID == taskID)).ToList());
        }

        /// <summary>
        /// Keeps only rows whose Status equals type exactly, for example "No Punch", plus the
        /// stored filter IDs. Callers set _statusFilterOn and the button icon.
        /// </summary>
        private void SearchEmployeeByType(string type)
        {
            // List
            var txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            var employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
            // Unlike SearchEmployee, this does not reset the status icons, so the button just
            // marked by the caller stays marked.
            employeelistView.Adapter = new EmployeeDayListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), EmployeeList.Where(a => a.Status == type
                    && (costCenter1ID == null ? true : a.CostCenter1ID == costCenter1ID)
                    && (costCenter2ID == null ? true : a.CostCenter2ID == costCenter2ID)
                    && (costCenter3ID == null ? true : a.CostCenter3ID == costCenter3ID)
                    && (costCenter4ID == null ? true : a.CostCenter4ID == costCenter4ID)
                    && (costCenter5ID == null ? true : a.CostCenter5ID == costCenter5ID)
                    && (jobId == null ? true : a.JobID == jobId)
                    && (taskID == null ? true : a.TaskID == taskID)).ToList());
        }

        /// <summary>
        /// Combines the current _statusFilterOn with the stored filter IDs; Apply in the filter
        /// popup calls it.
        /// </summary>
        private void SearchEmployeeByTypeAndFilter()
        {
            // List
            var txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            var employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
            // With "All" no status condition applies, so unlike SearchEmployee, rows with an empty
            // Status are kept here.
            employeelistView.Adapter = new EmployeeDayListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), EmployeeList.Where(a =>  (_statusFilterOn == "All" ? true : a.Status == _statusFilterOn)
                        && (costCenter1ID == null ? true : a.CostCenter1ID == costCenter1ID)
                        && (costCenter2ID == null ? true : a.CostCenter2ID == costCenter2ID)
                        && (costCenter3ID == null ? true : a.CostCenter3ID == costCenter3ID)
                        && (costCenter4ID == null ? true : a.CostCenter4ID == costCenter4ID)
                        && (costCenter5ID == null ? true : a.CostCenter5ID == costCenter5ID)
                        && (jobId == null ? true : a.JobID == jobId)
                        && (taskID == null ? true : a.TaskID == taskID)).ToList());
        }

        /// <summary>
        /// Opens the chosen employee's day timesheet for the shown date.
        /// </summary>
        private void employeelistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)

        {
            Helper.Debounce(() =>
            {
                var employeelistView = FindViewById<ListView>(Resource.Id.employeelistView);
                var tile = ((EmployeeDayListAdapter)employeelistView.Adapter).GetItemAtPosition(e.Position);

                // The employee is handed over through the shared PresentationManager rather than
                // through the intent.
                GlobalContext.PresentationManager.SelectedEmployeeID = tile.Employee.EmployeeID;

                var mainActivity = new Intent();
                mainActivity.SetClass(this, typeof(TimeSheetDay));
                // The date goes as a long date string, and DailyDetails as the string "true"
                // rather than a boolean.
                mainActivity.PutExtra("Date", Date.ToLongDateString());
                mainActivity.PutExtra("DailyDetails", "true");
                StartActivityForResult(mainActivity, 0);
            }, 350);



        }

        /// <summary>
        /// Clears the status filter and puts the three status buttons back to their default
        /// drawables.
        /// </summary>
        private void ResetDayStatusIcons()
        {
            // Set before any search reads it, so a following SearchEmployeeByTypeAndFilter ignores
            // status.
            _statusFilterOn = "All";

            //Punch status
            var btnInStatus = FindViewById<Button>(Resource.Id.btnInStatus);
            var btnOutStatus = FindViewById<Button>(Resource.Id.btnOutStatus);
            var btnNoPunchStatus = FindViewById<Button>(Resource.Id.btnNoPunchStatus);

            btnInStatus.SetBackgroundResource(Resource.Drawable.HR_IN);
            btnOutStatus.SetBackgroundResource(Resource.Drawable.HR_OUT);
            btnNoPunchStatus.SetBackgroundResource(Resource.Drawable.HR_NH);
        }

        /// <summary>
        /// Clears every filter ID, marks the filter as off and rewrites the popup rows. Callers
        /// need filterPopup to exist, which holds on both paths here: its Reset button and the
        /// Filter button after an Apply.
        /// </summary>
        private void ResetFilter()
        {
            var btnFilterby = FindViewById<ImageButton>(Resource.Id.btnFilterBy);
            btnFilterby.SetBackgroundResource(Resource.Drawable.NO_filter);

            _filterBackground = "Filter";
            createNewFilterPopup = true;
            costCenter1ID = null;
            costCenter2ID = null;
            costCenter3ID = null;
            costCenter4ID = null;
            costCenter5ID = null;
            jobId = null;
            taskID = null;

            // Rows are rewritten after the IDs are cleared, so each row that is laid out shows
            // "Select".
            SetFilterByList();
        }

        /// <summary>
        /// Writes each stored ID's code, or "Select" when it is null, back into the filter rows,
        /// walking them in the same order and with the same index steps as Apply.
        /// </summary>
        private void SetFilterByList()
        {
            var filterByListViewIndex = 0;

            // Needs filterPopup to exist; every shown caller reaches this through ResetFilter.
            var filterByListView = filterPopup.ContentView.FindViewById<ListView>(Resource.Id.FilterByListView);

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                // A row that is not laid out is skipped, but the index still advances so later
                // rows keep their positions.
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    // A non-null ID is turned back into its code through the same lookup that
                    // Apply searched by code.
                    valueView.Text = costCenter1ID != null ? GlobalContext.PresentationManager.CostCenter1Lookup.Where(a => a.Id == costCenter1ID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = costCenter2ID != null ? GlobalContext.PresentationManager.CostCenter2Lookup.Where(a => a.Id == costCenter2ID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = costCenter3ID != null ? GlobalContext.PresentationManager.CostCenter3Lookup.Where(a => a.Id == costCenter3ID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = costCenter4ID != null ? GlobalContext.PresentationManager.CostCenter4Lookup.Where(a => a.Id == costCenter4ID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = costCenter5ID != null ? GlobalContext.PresentationManager.CostCenter5Lookup.Where(a => a.Id == costCenter5ID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }

            // Same job and task conditions as Apply, so both walks count the same rows.
            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = jobId != null ? GlobalContext.PresentationManager.JobLookup.Where(a => a.Id == jobId).FirstOrDefault().Code : "Select";
                }

            filterByListViewIndex = filterByListViewIndex + 1;
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                var parentView = filterByListView.GetChildAt(filterByListViewIndex);
                if (parentView != null)
                { 
                    var valueView = (TextView)parentView.FindViewById(Resource.Id.valueView);
                    valueView.Text = taskID != null ? GlobalContext.PresentationManager.TaskLookup.Where(a => a.Id == taskID).FirstOrDefault().Code : "Select";
                }

                filterByListViewIndex = filterByListViewIndex + 1;
            }
        }
    }
}
