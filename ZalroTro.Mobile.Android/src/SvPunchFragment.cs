/*
 * Supervisor punch screen: shows a searchable, multi-select employee list and records an In, Out
 * or Transfer punch for every checked employee at once. Each punch button opens
 * SupervisorEmployeePunchDetail for a result. When that returns Result.Ok, its extras go to Punch,
 * which sends the selected IDs to ClockService on a thread-pool thread and shows the server's
 * reply. Typing, the search button, the search-by popup and the select-all toggle all end in
 * SearchEmployee, which replaces the list adapter. The search-by choice is shared through the
 * EmployeeListSearchBy setting, and the select-all mode through the selectAll field.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content.Res;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Tools;
using WebService.ZalroTroMobileService;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
    public class SvPunchFragment : Fragment
    {
        //*** GENERAL
        Activity mActivity;
        /// <summary>
        /// Root view inflated in OnCreateView; SearchEmployee looks the search box up through it.
        /// </summary>
        View mView;
        /// <summary>
        /// Search-by popup content and window, created on the first open and reused afterwards.
        /// </summary>
        View popupView;
        PopupWindow popup;

        Button btnSearchBy;
        Button btnIn;
        Button btnout;
        Button btnTasnfer;
        Button btnToggle;
        Button selectAllNoneButton;
        ListView employeelistView;

        ImageButton btnSearch;
        EditText txtSearch;
        CustomMessageBox messageBox;
        private EmployeeListAdapter adapter;
        private TextView txtTimeSheetHeaderDayText;
        private ListView searchByListView;
        /// <summary>
        /// Select-all mode handed to every new EmployeeListAdapter; it starts false and changes
        /// only through the select-all button.
        /// </summary>
        bool selectAll;

        /// <summary>
        /// Throttles search-box typing with a one-second window so each keystroke does not rebuild
        /// the list.
        /// </summary>
        private LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        /// <summary>
        /// Reads the checked employees from whatever adapter the list holds now, which is the one
        /// built by the latest SearchEmployee call.
        /// </summary>
        int[] GetSelectedEmployees()
        {
            return ((EmployeeListAdapter)employeelistView.Adapter).GetSelected();
        }

        /// <summary>
        /// The request code is not checked because all three punch buttons start the detail screen
        /// with code 0; the punch kind comes back in the PunchType extra. Any result other than Ok
        /// does nothing, and "Supervisor" is always sent as the details argument.
        /// </summary>
        public override void OnActivityResult(int requestCode, [global::Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                Punch(data.GetStringExtra("DateTime"), data.GetStringExtra("CostCenter1"), data.GetStringExtra("CostCenter2"),
                    data.GetStringExtra("CostCenter3"), data.GetStringExtra("CostCenter4"), data.GetStringExtra("CostCenter5"),
                    data.GetStringExtra("Job"), data.GetStringExtra("Task"), data.GetStringExtra("PunchType"), "Supervisor",
                    data.GetStringExtra("Note"));
            }
        }

        /// <summary>
        /// Keeps the host activity, which OnCreateView and every handler use; the casts to
        /// SvMainActivity below require that this is the host.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.sv_timesheet, container, false);
                // Updates the side menu highlight only when the host has not already marked PUNCH
                // as selected.
                if (!((SvMainActivity)mActivity).selectedFragment.Equals("PUNCH"))
                    Helper.ChangeLeftMenuSelection("PUNCH", ((SvMainActivity)mActivity).adapter.listViews);

                txtSearch = mView.FindViewById<EditText>(Resource.Id.timesheet_edittext);
                // Search-by is reset to All each time the view is created, before the first
                // adapter reads the setting.
                Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, "All");
                employeelistView = mView.FindViewById<ListView>(Resource.Id.timesheet_employeeList);
                // selectAll is passed for both flags, so the first list follows whatever the field
                // holds at this point.
                adapter = new EmployeeListAdapter(mActivity, true, false, txtSearch.Text,
                    Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy),selectAll,selectAll); ;

                employeelistView.Adapter = adapter;
                employeelistView.FindFocus();

                //to hide the keyboard appearing at the activity start  
                mActivity.Window.SetSoftInputMode(SoftInput.StateHidden);
                txtSearch.ImeOptions = global::Android.Views.InputMethods.ImeAction.Search;
                txtSearch.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);
                // Holds the text of the last search, so a throttled call that sees the same text
                // does nothing.
                string tempSearchBox = "";
                txtSearch.TextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
                {
                    // The throttled work is posted to the UI thread because it reads txtSearch and
                    // replaces the adapter.
                    SearchThrottle.Execute(() =>
                         mActivity.RunOnUiThread(() =>
                         {
                             if (!tempSearchBox.Equals(txtSearch.Text))
                             {
                                 tempSearchBox = txtSearch.Text;
                                 SearchEmployee(selectAll);
                             }
                         })
                    );
                };
                // SetupActions must run before SetupFonts, which uses the buttons SetupActions
                // looks up; in the other order those fields would still be null.
                SetupActions();
                SetupFonts();
            });
            return mView;
        }
        private void SetupFonts()
        {

            txtTimeSheetHeaderDayText = mView.FindViewById<TextView>(Resource.Id.timesheet_header_date_text);
            txtTimeSheetHeaderDayText.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnIn.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnout.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnTasnfer.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnSearchBy.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            selectAllNoneButton.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            /* Setting up the actions of buttons and list items and handle their events */
            btnToggle = mView.FindViewById<Button>(Resource.Id.toggle_burger_button);
            btnSearch = mView.FindViewById<ImageButton>(Resource.Id.timesheet_search_button);
            btnSearchBy = mView.FindViewById<Button>(Resource.Id.timesheet_searchBy_button);
            btnIn = mView.FindViewById<Button>(Resource.Id.btnIn);
            btnout = mView.FindViewById<Button>(Resource.Id.btnOut);
            btnTasnfer = mView.FindViewById<Button>(Resource.Id.btnTransfer);
            selectAllNoneButton = mView.FindViewById<Button>(Resource.Id.timesheet_selectall_button);

            Drawable arrowDropdown = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.arrow_dropdownn, null);
            // Scales the dropdown arrow to half its intrinsic size; SetCompoundDrawables draws
            // with the bounds set here.
            arrowDropdown.SetBounds(0, 0, (int)(arrowDropdown.IntrinsicWidth * 0.5), (int)(arrowDropdown.IntrinsicHeight * 0.5));
            btnSearchBy.SetCompoundDrawables(null, null, arrowDropdown, null);

            selectAllNoneButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The button label is the state: "Select All" means this click selects
                    // everyone. Either way the list is rebuilt through SearchEmployee, which drops
                    // individual checks made in the old adapter.
                    if (selectAllNoneButton.Text.Equals("Select All"))
                    {
                        selectAll = true;
                        selectAllNoneButton.Text = "Select None";
                        SearchEmployee(selectAll);
                    }
                    else
                    {
                        selectAll = false;
                        selectAllNoneButton.Text = "Select All";
                        SearchEmployee(selectAll);
                    }
                }, 350);
            };

            btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((SvMainActivity)mActivity).OpenSideMenu();
                }, 350);
            };

            btnSearch.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    SearchEmployee(selectAll);
                }, 350);
            };

            btnSearchBy.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // A click while the popup is showing closes it instead of opening it again.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                    }
                    else
                    {
                        if (popupView == null)
                        {
                            popupView = mActivity.LayoutInflater.Inflate(Resource.Layout.dropdown_searchby_listview, null);
                            // Fixed 400 by 500 pixel popup on a white background; focusable and
                            // outside-touchable so a tap elsewhere closes it.
                            popup = new PopupWindow(popupView, 400, 500, true);
                            popup.Focusable = true;
                            popup.OutsideTouchable = true;
                            popup.SetBackgroundDrawable(new ColorDrawable(Color.White));
                            searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.searchby_listview);

                            // The adapter is built once, with the search-by value saved at that
                            // moment.
                            searchByListView.Adapter = new SearchByListAdapter(mActivity,
                                Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), true);
                            searchByListView.ItemsCanFocus = false;
                        }
                        searchByListView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                ListView temp = popup.ContentView.FindViewById<ListView>(Resource.Id.searchby_listview);
                                string selected = ((SearchByListAdapter)temp.Adapter).GetItemAtPosition(e.Position);
                                // Resets every cached row in the static searchByDictionary to
                                // grey, then the row at the tapped position is highlighted in
                                // blue.
                                foreach (var item in SearchByListAdapter.searchByDictionary)
                                {
                                    item.Value.FindViewById<TextView>(Resource.Id.searchby_listitem_textview).SetTextColor(Color.ParseColor("#373737"));
                                }
                                var selectedItem = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.searchby_listitem_textview);

                                selectedItem.SetTextColor(Color.ParseColor("#0288D2"));
                                btnSearchBy.Text = selected;
                                // The choice is saved before SearchEmployee because SearchEmployee
                                // reads search-by back from settings; swapping the lines would
                                // search with the old choice.
                                Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, selected);
                                SearchEmployee(selectAll);
                                popup.Dismiss();
                            }, 350);
                        };
          
                        // The negative vertical offset lifts the popup by the search button height
                        // plus 15 pixels from its default spot below btnSearchBy.
                        popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));
                    }
                }, 350);
            };

            btnIn.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // A punch needs at least one checked employee; with none, an error box is
                    // shown and no screen opens.
                    if (!GetSelectedEmployees().Any())
                    {
                        messageBox = new CustomMessageBox(mActivity, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Error, false, true, false, "", "Ok", false, null, () =>
                        {
                            messageBox.Close();
                        });
                        messageBox.Show();
                        return;
                    }
                    else
                    {
                        Intent intent = new Intent();
                        intent.SetClass(mActivity, typeof(SupervisorEmployeePunchDetail));
                        // TopLable tells the detail screen which punch is being made; request code
                        // 0 is shared by the In, Out and Transfer buttons.
                        intent.PutExtra("TopLable", "In");
                        StartActivityForResult(intent, 0);
                    }
                }, 350);
            };

            btnout.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!GetSelectedEmployees().Any())
                    {
                        messageBox = new CustomMessageBox(mActivity, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Error, false, true, false, "", "Ok", false, null, () =>
                        {
                            messageBox.Close();
                        });
                        messageBox.Show();
                        return;
                    }
                    else
                    {
                        Intent intent = new Intent();
                        intent.SetClass(mActivity, typeof(SupervisorEmployeePunchDetail));
                        intent.PutExtra("TopLable", "Out");
                        StartActivityForResult(intent, 0);
                    }  
                }, 350);
            };



            btnTasnfer.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!GetSelectedEmployees().Any())
                    {
                        // Declared before construction so the close callback can refer to the box
                        // being built; unlike In and Out, this uses a local rather than the
                        // messageBox field.
                        CustomMessageBox messagebox = null;
                        messagebox = new CustomMessageBox(mActivity, "Employee Selection", "Please Select an Employee.", CustomMessageBox.MessageType.Information, false, true, false, null, "OK", true, null, () =>
                        {
                            messagebox.Close();
                        });
                        messagebox.Show();
                        return;
                    }
                    else
                    {
                        Intent intent = new Intent();
                        intent.SetClass(mActivity, typeof(SupervisorEmployeePunchDetail));
                        intent.PutExtra("TopLable", "Transfer");
                        StartActivityForResult(intent, 0);
                    }
                }, 350);
            };

            // Event handling for employee list item click which makes a checkmark
            employeelistView.ItemClick += (object o, AdapterView.ItemClickEventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    var checkbox = e.View.FindViewById<CheckBox>(Resource.Id.checkBox1);
                    var employeeNameLabel = e.View.FindViewById<RelativeLayout>(Resource.Id.rlMain);

                    // The employee ID comes from the checkbox tag, not from e.Position.
                    int position = (int)checkbox.GetTag(Resource.String.employee_list_check_tag);

                    // Toggles the row: checking paints the selected background, unchecking
                    // restores the normal one.
                    if (!checkbox.Checked)
                    {
                        checkbox.Checked = true;
                        employeeNameLabel.SetBackgroundColor(mActivity.Resources.GetColor(ZalroTro.Mobile.Android.Resource.Color.employee_list_selected_background));
                    }
                    else
                    {
                        checkbox.Checked = false;
                        employeeNameLabel.SetBackgroundColor(mActivity.Resources.GetColor(ZalroTro.Mobile.Android.Resource.Color.employeelist_background));
                    }
                    // The tag value, not the list position, is used as the key into the adapter's
                    // _selected store.
                    adapter._selected[position] = checkbox.Checked;//To keep the sselected items in the Employeelist adapter
                }, 350);
            };
        }
     
        /// <summary>
        /// Captures the selection on the calling thread, shows a progress dialog, then runs the
        /// blocking ClockService call on the thread pool. The reply text is shown in a success box
        /// on the UI thread. dateTime must be parseable by DateTime.Parse, and punchType is mapped
        /// by GetPunchType.
        /// </summary>
        public void Punch(string dateTime, string costCenter1, string costCenter2, string Costcenter3, string costCenter4, string costCenter5, string job, string task, string punchType, string details, string note)
        {
            int[] selected = GetSelectedEmployees();
            var _progressDialog = new CustomProgressDialog(mActivity, "Posting Data to Server");
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(o =>
            {
                Helper.ActionWrapper(mActivity, () =>
                {
                    ClockService clockService = new ClockService();
                    var message = clockService.SupervisorPunchWithNote(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, "0", selected, DateTime.Parse(dateTime), GetPunchType(punchType), costCenter1, costCenter2, Costcenter3, costCenter4, costCenter5, job, task, "0", 5, details, note);
                    mActivity.RunOnUiThread(() =>
                    {
                        Helper.ActionWrapper(mActivity, () =>
                        {
                            CustomMessageBox messagebox = null;
                            messagebox = new CustomMessageBox(mActivity, "Punch Confirmation", message, CustomMessageBox.MessageType.Success, false, true, false, null, "Ok", false, null, () =>
                            {
                                messagebox.Close();
                            });
                            messagebox.Show();
                            _progressDialog.Dismiss();
                        });
                    });
                }, () =>
                {
                    mActivity.RunOnUiThread(() =>
                    {
                        _progressDialog.Dismiss();
                    });
                });
            });
        }

        /// <summary>
        /// Builds a fresh adapter from the current search text, the saved search-by value and the
        /// select-all flag. The adapter field is updated too, so later item clicks write into the
        /// new adapter and earlier checks are gone.
        /// </summary>
        public void SearchEmployee(bool selectAll)
        {
            EditText _txtSearch = mView.FindViewById<EditText>(Resource.Id.timesheet_edittext);//Employee search EditText. It is referenced here also cause it may have been changed.

            adapter = new EmployeeListAdapter(mActivity, true, false, _txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy),selectAll,selectAll);
            employeelistView.Adapter = adapter;
        }

        /// <summary>
        /// Maps the PunchType extra to the enum value; any other string, null included, falls back
        /// to In.
        /// </summary>
        int GetPunchType(string Type)
        {
            switch (Type)
            {
                case "In":
                    return (int)PunchType.In;

                case "Out":
                    return (int)PunchType.Out;

                case "Transfer":
                    return (int)PunchType.Transfer;

                default:
                    return (int)PunchType.In;
            }
        }
    }
}
