/*
 * Lets a supervisor pick employees for a schedule and passes the picks on, in one of three modes
 * set by intent extras: copy, edit or add. SetupLayout builds an EmployeeListAdapter whose
 * _selected map (employee ID to checked flag) holds the selection, and every search, search-by
 * change and select-all toggle replaces that adapter through SearchEmployee. Row taps update
 * _selected directly and refresh the static "x of y selected" label. Continue packs the true
 * entries of _selected into a bundle and either returns it (edit) or starts the copy or add step
 * for a result, which OnActivityResult then forwards to this activity's caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Android.Content.Res;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget.Helper;
using Android.Graphics.Drawables.Shapes;
using Android.Support.V7.Widget.Util;
using ZalroTro.Mobile.Android.Tools;

using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    /// <summary>
    /// Portrait only; AdjustPan pans the window when the soft keyboard opens instead of resizing
    /// the layout.
    /// </summary>
    [Activity(Label = "SvScheduleEmployeeSelection", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SvScheduleEmployeeSelectionActivity : Activity
    {
        private static readonly CatchLogger logger = new CatchLogger("SvScheduleEmployeeSelectionActivity")
        {
            LogStart = false,
            LogFinish = false
        };

        /// <summary>
        /// Limits how often typing in the search box rebuilds the list; it is built with a
        /// one-second span.
        /// </summary>
        private readonly ZalroTro.Mobile.Shared.Tools.LeadingAndTrailingThrottle SearchThrottle =
            new ZalroTro.Mobile.Shared.Tools.LeadingAndTrailingThrottle(System.TimeSpan.FromSeconds(1));

        #region global variables

        private Button topBarCancelButton, cancelButton, continueButton, selectNoneAllButton, searchByButton;
        TextView headerTitle;
        EditText employeeSearchET;
        private EditText txtSearch;
        private ImageButton imageButtonSearch;
        ListView employeeListView;
        private PopupWindow popup;
        View popupView;
        private ListView searchByListView;
        EmployeeListAdapter adapter;
        bool allSelected;
        /// <summary>
        /// Static, so the value outlives this instance; OnDestroy resets it to 0.
        /// </summary>
        public static int selectedCount = 0;
        bool isCopy, isEdit;
        string copyOptionSelected;
        string weekAdapterSelectedDate;
        private LinearLayout listViewLL;
        /// <summary>
        /// The two request codes let OnActivityResult tell the copy step apart from the add step.
        /// </summary>
        private const int CopyRequestCode = 100;
        private const int AddRequestCode = 101;
        private RelativeLayout scheduleAddRL;
        /// <summary>
        /// Static like selectedCount; OnDestroy sets it to null so no destroyed activity's view
        /// stays referenced.
        /// </summary>
        public static TextView itemsSelectedTV;
        #endregion

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only Result.Ok is handled; any other result leaves this screen open with its
            // selection. Any request code other than CopyRequestCode, in practice the add step,
            // gets the selection plus the times and color the child returned.
            if (resultCode == Result.Ok && requestCode != CopyRequestCode)
            {
                Intent retIntent = new Intent();
                Bundle bundle = new Bundle();

                // Only checked entries are written, keyed by the employee ID as a string, e.g. {5:
                // true, 9: false} becomes a bundle holding just "5" set to true.
                foreach (KeyValuePair<int, bool> item in adapter._selected)
                    if (item.Value)
                        bundle.PutBoolean(item.Key.ToString(), item.Value);

                retIntent.PutExtra("SelectedEmps", bundle);
                // The times and color are copied from the add step's result unchanged, so the
                // caller receives one intent with both the employees and the schedule details.
                retIntent.PutExtra("StartTime", data.GetStringExtra("StartTime"));
                retIntent.PutExtra("EndTime", data.GetStringExtra("EndTime"));
                retIntent.PutExtra("ScheduleColor", data.GetStringExtra("ScheduleColor"));
                SetResult(Result.Ok, retIntent);
                Finish();
            }
            else if (resultCode == Result.Ok && requestCode == CopyRequestCode)
            {
                // After a successful copy step only the Ok code is passed back, with no data.
                SetResult(Result.Ok);
                Finish();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Extras must be read here before SetupLayout runs, because SetupLayout reads isCopy
            // and isEdit to pick the initial selection and the choice mode.
            logger.CatchAndLog("SvScheduleEmployeeSelectionActivity.OnCreate",
                new
                {
                    savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState),
                    step = 1
                }, () =>
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.sv_schedule_employee_selection_activity);

                isCopy = Intent.GetBooleanExtra("isCopy", false);
                isEdit = Intent.GetBooleanExtra("isEdit", false);
                copyOptionSelected = Intent.GetStringExtra("copyOption");
                weekAdapterSelectedDate = Intent.GetStringExtra("SelectedDate");
                // Resetting the search-by setting to "All" before the adapter is built means each
                // opening starts with that choice, whatever was picked last time.
                Helper.SaveSetting(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy, "All");
            });

            // Order matters: SetupActions and SetupFonts use the views that SetupLayout finds, and
            // each step is handed to the logger separately with its own step number.
            logger.CatchAndLog("SvScheduleEmployeeSelectionActivity.SetupLayout", new { step = 2 }, SetupLayout);
            logger.CatchAndLog("SvScheduleEmployeeSelectionActivity.SetupActions", new { step = 3 }, SetupActions);
            logger.CatchAndLog("SvScheduleEmployeeSelectionActivity.SetupFonts", new { step = 4 }, SetupFonts);

            //bandaid to fix an issue with adapter not updating the isSelected view
            employeeListView.SetSelection(adapter.Count - 1);
            employeeListView.SetSelection(0);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Static fields are shared by every instance, so they are cleared here and the next
            // opening starts counting from zero.
            selectedCount = 0;
            itemsSelectedTV = null;
        }

        private void SetupActions()
        {
            // setup cancel button action
            topBarCancelButton.Click += (a, b) =>
            {
                // Finishing without SetResult hands the caller a canceled result.
                Helper.Debounce(() =>
                {
                    Finish();
                });
            };

            // setup cancel button action
            cancelButton.Click += (a, b) =>
            {
                // Delegates to the top bar button so both cancel controls share the same debounced
                // finish.
                topBarCancelButton.PerformClick();
            };

            // setup continue button action
            continueButton.Click += (a, b) =>
            {
                // The selection is read from whichever adapter is current at the time of the
                // click, which may be one rebuilt by a search or select-all.
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    Bundle bundle = new Bundle();

                    foreach (KeyValuePair<int, bool> item in adapter._selected)
                        if (item.Value)
                            bundle.PutBoolean(item.Key.ToString(), item.Value);

                    intent.PutExtra("SelectedEmps", bundle);

                    // Copy and add open a further step for a result and this activity finishes
                    // only when OnActivityResult receives Ok; edit returns the selection at once
                    // with isEdit set.
                    if (isCopy)
                    {
                        intent.SetClass(this, typeof(SvCopyScheduleStep2));
                        intent.PutExtra("copyOption", copyOptionSelected);
                        intent.PutExtra("SelectedDate", weekAdapterSelectedDate);
                        StartActivityForResult(intent, CopyRequestCode);
                    }
                    else if (isEdit)
                    {
                        intent.PutExtra("isEdit", isEdit);
                        SetResult(Result.Ok, intent);
                        Finish();
                    }
                    else
                    {
                        intent.SetClass(this, typeof(SvAddScheduleActivity));
                        intent.PutExtra("isAdd", true);
                        intent.PutExtra("SelectedDate", weekAdapterSelectedDate);
                        StartActivityForResult(intent, AddRequestCode);
                    }
                });
            };

            // setup search by button action
            searchByButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The button toggles the popup: a second press while it is showing closes it.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                    }
                    else
                    {
                        // The popup view, window and list adapter are created on the first press
                        // only and reused afterwards.
                        if (popupView == null)
                        {
                            // inflate the popup window with the search by filter content
                            popupView = LayoutInflater.Inflate(Resource.Layout.sv_list_popup_layout, null);

                            // create the pop up window
                            popup = new PopupWindow(popupView, 400, 500, true);
                            // Focusable and outside-touchable with a background drawable, so a tap
                            // outside the 400 by 500 pixel window dismisses it.
                            popup.Focusable = true;
                            popup.OutsideTouchable = true;
                            popup.SetBackgroundDrawable(new ColorDrawable(Color.White));
                            // get the listview within the pop up window
                            searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.SpinnerListView);
                            searchByListView.Adapter = new SearchByListAdapter(this, (Helper.RetrieveSettings(this,
                                ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy)), true);
                            searchByListView.ItemsCanFocus = false;
                        }

                        searchByListView.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                // Every row in the shared searchByDictionary is reset to the grey
                                // text color and only the tapped position is drawn in blue, so
                                // exactly one option looks chosen.
                                ListView view = popup.ContentView.FindViewById<ListView>(Resource.Id.SpinnerListView);
                                string selectedString = ((SearchByListAdapter)view.Adapter).GetItemAtPosition(e.Position);

                                foreach (KeyValuePair<int,View> it in SearchByListAdapter.searchByDictionary)
                                {
                                    it.Value.FindViewById<TextView>(Resource.Id.SpinnerListViewItemTV).SetTextColor(Color.ParseColor("#373737"));
                                }

                                TextView setSearchByTV = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.SpinnerListViewItemTV);
                                setSearchByTV.SetTextColor(Color.ParseColor("#0288D2"));
                                searchByButton.Text = selectedString;
                                // The choice is saved as a setting because SearchEmployee reads it
                                // back from settings rather than from the button.
                                Helper.SaveSetting(this, ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy, selectedString);
                                SearchEmployee(allSelected);
                                popup.Dismiss();
                            });
                        };
                        // Shifts the popup 20 pixels right and up by the search icon's height plus
                        // 15, e.g. a 48-pixel icon gives a vertical offset of -63.
                        popup.ShowAsDropDown(searchByButton, 20, -(imageButtonSearch.Height + 15));
                    }
                });
            };

            // search bar key listener to search employees based on text in search bar
            txtSearch.ImeOptions = ImeAction.Search;
            // Turning off suggestions keeps the keyboard from offering completions while names are
            // typed.
            txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            // Captured by the handler below to remember the last text that triggered a search.
            string tempSearchBox = "";
            txtSearch.TextChanged += (sender, e) =>
            {
                // The throttled action is posted to the UI thread because it reads the EditText
                // and replaces the list adapter. The comparison skips a rebuild when the text
                // equals the last searched text, e.g. when "a" is typed and deleted and the action
                // then runs with the same text as before.
                SearchThrottle.Execute(() => RunOnUiThread(() => {
                    if (tempSearchBox != txtSearch.Text)
                    {
                        tempSearchBox = txtSearch.Text;
                        logger.CatchAndLog("SvScheduleEmployeeSelectionActivity.SearchEmployee", new { step = 5 }, () =>
                        {
                            SearchEmployee(allSelected);
                        });
                    }
                }));
            };

            // employee list view item click to call method to update selected employee checkbox value 
            employeeListView.ItemClick += (o, e) =>
            {
                // The employee ID comes from a tag stored on each row's checkbox.
                Helper.Debounce(() =>
                {
                    selectedCount = 0;
                    CheckBox employeeCheckBox = e.View.FindViewById<CheckBox>(Resource.Id.checkBox1);
                    RelativeLayout employeeViewCell = e.View.FindViewById<RelativeLayout>(Resource.Id.rlMain);

                    int empIDTag = (int)employeeCheckBox.GetTag(Resource.String.employee_list_check_tag);
                    // Single choice is set only in edit mode. The adapter keeps the previous row's
                    // checkbox, layout and ID; the first tap just records them (an ID the adapter
                    // already holds is kept, 0 meaning none), and every later tap unchecks and
                    // whitens the previous row and clears its _selected entry before remembering
                    // the new row.
                    if (employeeListView.ChoiceMode == ChoiceMode.Single)
                    {
                        if (adapter.prevCheckbox == null)
                        {
                            adapter.prevCheckbox = employeeCheckBox;
                            adapter.prevLayout = employeeViewCell;
                            if (adapter.prevEmpID == 0)
                            {
                                adapter.prevEmpID = empIDTag;
                            }

                        }
                        else
                        {
                            adapter.prevLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.white));
                            adapter.prevCheckbox.Checked = false;
                            adapter._selected[adapter.prevEmpID] = adapter.prevCheckbox.Checked;
                            adapter.prevCheckbox = employeeCheckBox;
                            adapter.prevLayout = employeeViewCell;
                            adapter.prevEmpID = empIDTag;
                        }
                        
                    }
                    // Toggles the tapped row. In single mode, tapping the row that is already
                    // chosen first clears it as the previous row and then checks it again here, so
                    // that row stays selected.
                    if (!employeeCheckBox.Checked)
                    {
                        employeeCheckBox.Checked = true;
                        employeeViewCell.SetBackgroundColor(Resources.GetColor(Resource.Color.listViewCellSelectedColor));

                    }
                    else
                    {
                        employeeCheckBox.Checked = false;
                        employeeViewCell.SetBackgroundColor(Resources.GetColor(Resource.Color.white));
                    }
                    // Writing to _selected keeps the selection that Continue and OnActivityResult
                    // read in step with the checkbox.
                    adapter._selected[empIDTag] = employeeCheckBox.Checked;
                    if (itemsSelectedTV != null)
                    {
                        // Counts the true entries of _selected against the adapter's item count,
                        // e.g. 3 checked out of 12 gives "3 of 12 selected".
                        selectedCount = adapter._selected.Where(
                            (y) => y.Value == true).Count();
                        itemsSelectedTV.Text = selectedCount.ToString() + " of " + adapter.itemCount.ToString() + " selected";
                    }
                });
            };

            selectNoneAllButton.Click += (a,b) =>
            {
                Helper.Debounce(() =>
                {
                    // The label names the action the next press will take, so "Select None" means
                    // everything is currently selected.
                    if (selectNoneAllButton.Text.Equals("Select None"))
                    {
                        allSelected = false;
                        selectNoneAllButton.Text = "Select All";
                        // The adapter is rebuilt from allSelected, then the count is recomputed
                        // from the new adapter's _selected map.
                        SearchEmployee(allSelected);
                        if (itemsSelectedTV != null)
                        {
                            selectedCount = adapter._selected.Where(
                                (y) => y.Value == true).Count();
                            itemsSelectedTV.Text = selectedCount.ToString() + " of " + adapter.itemCount.ToString() + " selected";
                        }
                    }
                    else
                    {
                        allSelected = true;
                        selectNoneAllButton.Text = "Select None";
                        SearchEmployee(allSelected);
                        if (itemsSelectedTV != null)
                        {
                            selectedCount = adapter._selected.Where(
                                (y) => y.Value == true).Count();
                            itemsSelectedTV.Text = selectedCount.ToString() + " of " + adapter.itemCount.ToString() + " selected";
                        }
                    }
                });
            };
        }

        private void SearchEmployee(bool allEmployeesSelected)
        {
            // Reads the search text fresh from the view and the search-by field from settings,
            // then replaces both the adapter field and the list's adapter, so later reads of
            // _selected see the new adapter. allEmployeesSelected is passed for both of the
            // constructor's selection flags.
            var searchET = FindViewById<EditText>(Resource.Id.EmployeeSearch);
            adapter = new EmployeeListAdapter(this, true, false, searchET.Text, Helper.RetrieveSettings(this,
                ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy), allEmployeesSelected, allEmployeesSelected, isEdit);
            employeeListView.Adapter = adapter;
        }

        /// <summary>
        /// setup the layout of the activity
        /// </summary>
        private void SetupLayout()
        {
            // find all the components
            topBarCancelButton = FindViewById<Button>(Resource.Id.topBarActionButton);
            cancelButton = FindViewById<Button>(Resource.Id.CancelButton);
            continueButton = FindViewById<Button>(Resource.Id.ContinueButton);
            selectNoneAllButton = FindViewById<Button>(Resource.Id.SelectNoneAllButton);
            searchByButton = FindViewById<Button>(Resource.Id.SearchByButton);
            headerTitle = FindViewById<TextView>(Resource.Id.HeaderTitle);
            itemsSelectedTV = FindViewById<TextView>(Resource.Id.ItemsSelectedTextView);
            employeeSearchET = FindViewById<EditText>(Resource.Id.EmployeeSearch);
            imageButtonSearch = FindViewById<ImageButton>(Resource.Id.ImageButtonSearch);
            // txtSearch and employeeSearchET are found by the same id, so both refer to one
            // EditText.
            txtSearch = FindViewById<EditText>(Resource.Id.EmployeeSearch);
            employeeListView = FindViewById<ListView>(Resource.Id.EmployeeListView);
            listViewLL = FindViewById<LinearLayout>(Resource.Id.ListViewLL);
            scheduleAddRL = FindViewById<RelativeLayout>(Resource.Id.ScheduleAddRL);

            // setup the employee list adapter and view
            allSelected = isCopy ? true: false;
            // Copy mode starts with every employee selected through allSelected; add and edit
            // start from false.
            adapter = new EmployeeListAdapter(this, true, false, txtSearch.Text, Helper.RetrieveSettings(this,
                ZalroTro.Mobile.Shared.Constants.EmployeeListSearchBy), allSelected, allSelected, isEdit);
            employeeListView.Adapter = adapter;
            selectedCount = adapter._selected.Where(
                (y) => y.Value == true).Count();
            // The label shows the checked count over the adapter's item count, e.g. "0 of 12
            // selected" when nothing is preselected.
            itemsSelectedTV.Text = selectedCount.ToString()+ " of " + adapter.itemCount.ToString() +  " selected";
            scheduleAddRL.Visibility = ViewStates.Visible;

            // Edit mode allows one employee, so the select all/none button is hidden; the other
            // modes allow several.
            if (isEdit)
            {
                employeeListView.ChoiceMode = ChoiceMode.Single;
                selectNoneAllButton.Visibility = ViewStates.Gone;
            }
            else
            {
                employeeListView.ChoiceMode = ChoiceMode.Multiple;
                selectNoneAllButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// setup the fonts for the various textviews and buttons
        /// </summary>
        private void SetupFonts()
        {
            // The regular Cera face is used for the cancel buttons and the count label, the medium
            // weight for the other buttons, the header and the search box.
            topBarCancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            selectNoneAllButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            searchByButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            headerTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            itemsSelectedTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            employeeSearchET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }
    }
}
