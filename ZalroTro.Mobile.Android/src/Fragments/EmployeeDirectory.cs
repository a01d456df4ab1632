/*
 * Shows a searchable employee list read from the local SQLite table, which a background sync task
 * refreshes when the view is first built and again on each refresh tap. OnCreateView wires every
 * control once and caches the root view in mView. SearchEmployee is the single point that rebuilds
 * the list, and it rereads the search text, the saved search-by setting and the whole table each
 * time. The initial build, typing, the search button, a search-by choice and HideProgress all call
 * it. Tapping a row opens that employee's detail fragment on the back stack.
 */
#region --using--

using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Tools;
using AndroidOS = global::Android.OS;
using SQLite;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using WebService;
using ZalroTro.Mobile.Android.Models;
using Android.Runtime;
using ZalroTro.Mobile.Android.UI;
using Android.Graphics.Drawables;
using Java.Lang;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.Content.Res;
using presentationEmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

#endregion

namespace ZalroTro.Mobile.Android.Fragments
{
    /// <summary>
    /// Searchable employee directory list
    /// </summary>
    public class EmployeeDirectory : Fragment
    {
      
        /// <summary>
        /// Static, so one throttle with a one-second window is shared by every instance of this
        /// fragment; it limits how often typing triggers a search.
        /// </summary>
        private static LeadingAndTrailingThrottle SearchThrottle { get; } = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));
      

        private MyTimeCardService _timeCardService;
        Activity mActivity;
        View mView;
        View popupView;
        PopupWindow popup;
        ImageView refreshProgress;
        AnimationDrawable progressAnimationDrawable;
        Button btnRefresh;
        ListView searchByListView;
        public static List<presentationEmployeeDirectory> GetList()
        {
            // A new connection is opened per call; ToList runs the query before the using block
            // disposes the connection, since a deferred query enumerated later would hit a closed
            // connection.
            using (SQLiteConnection db = new DataContext().GetDataContextConnection())
            {
            
                return db.Table<presentationEmployeeDirectory>().OrderBy(a => a.LastName).ToList();
            }
        }

        /// <summary>
        /// Puts the refresh button back in place of the progress image and rebuilds the list from
        /// the table; it touches views, so it has to run on the UI thread.
        /// </summary>
        public void HideProgress()
        {
            btnRefresh.Visibility = ViewStates.Visible;
            refreshProgress.Visibility = ViewStates.Gone;
            SearchEmployee();
        }
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            this.mActivity = activity;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returning the cached view means the handlers, the first sync and the search-by reset
            // below run only once per fragment instance.
            if (this.mView != null) return this.mView;

            // wrap around custom exception handler
            Helper.ActionWrapper(mActivity, delegate
            {
                base.OnCreate(savedInstanceState);
                View view = base.OnCreateView(inflater, container, savedInstanceState);
                // set content
                mView = inflater.Inflate(Resource.Layout.EmployeeDirectory, container, false);
                // first time change main left menu selection

                if (GlobalContext.IsSupervisor)
                {
                    // The host activity is cast according to GlobalContext.IsSupervisor; if the
                    // host is the other type, the cast throws InvalidCastException.
                    Helper.ChangeLeftMenuSelection("MY TEAM", ((SvMainActivity)mActivity).adapter.listViews);
                }
                else
                {
                    Helper.ChangeLeftMenuSelection("MY TEAM", ((EmMainActivity)mActivity).adapter.listViews);
                }
                this.refreshProgress = mView.FindViewById<ImageView>(Resource.Id.refresh_progress);

                // set open side bar
                TextView txtHeader = mView.FindViewById<TextView>(Resource.Id.txtHeader);
                Button btnOpenSideMenu = mView.FindViewById<Button>(Resource.Id.btnOpenSideMenu);
                EditText txtSearch = mView.FindViewById<EditText>(Resource.Id.txtSearch);
                Button btnSearchBy = mView.FindViewById<Button>(Resource.Id.btnSearchBy);
                ImageButton btnSearch = mView.FindViewById<ImageButton>(Resource.Id.btnSearch);


                txtHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                btnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                btnOpenSideMenu.Click += delegate
                {
                    Helper.Debounce(delegate
                    {
                        (this.mActivity as IOpenSideMenu)?.OpenSideMenu();
                    });
                };

                if (_timeCardService == null)
                {
                    _timeCardService = new MyTimeCardService();
                    
                }


                // The first sync shows the progress image without loading or starting the
                // animation, unlike the refresh path; user name, password and user type are passed
                // as the task's arguments.
                DirectoryListSyncTask listSyncTask = new DirectoryListSyncTask(mActivity, _timeCardService);
                refreshProgress.Visibility = ViewStates.Visible;
                listSyncTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);

                btnRefresh = mView.FindViewById<Button>(Resource.Id.btnRefresh);
                btnRefresh.Click += delegate
                {
                    Helper.Debounce(delegate
                    {
                        DirectoryListSyncTask refreshSyncTask = new DirectoryListSyncTask(mActivity, _timeCardService);
                        // A fresh drawable is loaded on every tap; the cast needs the resource to
                        // be an AnimationDrawable, and Start is required for it to animate.
                        progressAnimationDrawable = (AnimationDrawable)(ContextCompat.GetDrawable(mActivity, Resource.Drawable.progress_dialog_animation));
                        btnRefresh.Visibility = ViewStates.Gone;
                        refreshProgress.SetImageDrawable(progressAnimationDrawable);
                        refreshProgress.Visibility = ViewStates.Visible;
                        progressAnimationDrawable.Start();
                        refreshSyncTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                    });
                };

                ImageButton btn_Plus = mView.FindViewById<ImageButton>(Resource.Id.btn_Plus); //nptton for add new employee
                btn_Plus.Click += (a, ea) => Helper.Debounce(() =>
                {
                    // Only the supervisor main activity opens the new-employee screen; under any
                    // other host the tap does nothing.
                    var activity = mActivity as SvMainActivity;
                    if (activity != null)
                    {
                        activity.FragmentManager.BeginTransaction()
                        .Replace(Resource.Id.fragment_container, new NewEmployeeFragment(), "New Employee")
                        .AddToBackStack("tag")
                        .Commit();
                    }
                });
                // Shown only when payroll is enabled and the host is the supervisor activity, the
                // same host check the click handler makes.
                btn_Plus.Visibility = (GlobalContext.PresentationManager.EnablePayroll && mActivity is SvMainActivity) ? ViewStates.Visible : ViewStates.Gone;
                ListView employeelistView = mView.FindViewById<ListView>(Resource.Id.employeelistView);

                // set initial search sorting
                Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, "All");

                // Employee item view click
                employeelistView.ItemClick -= employeelistView_ItemClick;
                // Removing the handler first leaves exactly one subscription of this method even
                // if this code runs again.
                employeelistView.ItemClick += employeelistView_ItemClick;

                employeelistView.FindFocus();

                // hide keyboard
                mActivity.Window.SetSoftInputMode(SoftInput.StateHidden);

                //enable search button of soft inputkeyboard
                txtSearch.ImeOptions = global::Android.Views.InputMethods.ImeAction.Search;
                txtSearch.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);

                string tempSearchBox = "";
                txtSearch.TextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) => {
                    SearchThrottle.Execute(() => mActivity.RunOnUiThread(() =>
                    {
                        // Runs on the UI thread because it reads the EditText and replaces the
                        // adapter; comparing with tempSearchBox skips a rebuild when the text
                        // equals the last searched text, e.g. a letter typed and deleted within
                        // the window.
                        if (!tempSearchBox.Equals(txtSearch.Text))
                        {
                            tempSearchBox = txtSearch.Text;                            
                            SearchEmployee();
                        }
                    }));
                
                };         

                // filter employee
                btnSearch.Click += delegate
                {
                    Helper.Debounce(SearchEmployee);
                };

                // search by
                btnSearchBy.Click += delegate
                {
                    Helper.Debounce(delegate
                    {
                        // The button toggles the dropdown: a tap while it is showing only closes
                        // it.
                        if (this.popup != null && this.popup.IsShowing)
                        {
                            this.popup.Dismiss();
                            return;
                        }

                        // Dropdown
                        if (this.popupView == null)
                        {
                            // The popup and its list are built on the first open and reused
                            // afterwards; the list adapter gets the search-by value saved at that
                            // moment.
                            this.popupView = mActivity.LayoutInflater.Inflate(Resource.Layout.SearchByMenu, null);
                            this.popup = new PopupWindow(popupView, 400, ViewGroup.LayoutParams.WrapContent, true);
                            this.popup.Focusable = true;
                            this.popup.OutsideTouchable = true;
                            this.popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                            this.searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView);
                            searchByListView.Adapter = new SearchByListAdapter(mActivity, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), true);
                            searchByListView.ItemsCanFocus = false;


                        }

                        this.searchByListView.ItemClick += (sender, e) =>
                        {
                            Helper.Debounce(delegate
                            {
                                ListView listView = this.popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView);
                                var item = ((SearchByListAdapter)listView.Adapter).GetItemAtPosition(e.Position).ToString();
                            
                                // make all background white.
                                foreach (var entry in SearchByListAdapter.searchByDictionary)
                                {                                  
                                    // Every row is reset through
                                    // SearchByListAdapter.searchByDictionary, the adapter's static
                                    // position-to-view map, and the clicked position's row is then
                                    // recoloured from the same map.
                                    entry.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                                }
                                // set the selected text to Blue
                                var selectedTextView = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.textview_title);
                                selectedTextView.SetTextColor(Color.ParseColor("#0288D2"));

                                btnSearchBy.Text = item;
                                // save this
                                Helper.SaveSetting(mActivity, Constants.EmployeeListSearchBy, item);
                                // The setting is saved first because the new adapter takes the
                                // search mode from settings, not from the button text.
                                SearchEmployee();
                                popup.Dismiss();
                            });
                        };


                        // Shifts the list 20 px right and up by the search button's height plus
                        // 15; with a 100 px button the vertical offset is -115.
                        popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));

                    });
                };             

                // add the drop down image icon
                global::Android.Graphics.Drawables.Drawable adddropdown_img1 = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.ic_dropdown, null);
                // Set the bounds of the drawable
                adddropdown_img1.SetBounds(0, 0, (int)(adddropdown_img1.IntrinsicWidth * 0.5),
                    (int)(adddropdown_img1.IntrinsicHeight * 0.5));
                // SetCompoundDrawables draws with the drawable's own bounds, so the half-size
                // bounds set above apply: a 48x48 icon shows as 24x24.
                Button btnDropDown = mView.FindViewById<Button>(Resource.Id.btnSearchBy);
                btnDropDown.SetCompoundDrawables(null, null, adddropdown_img1, null);


                // employee listview
                SearchEmployee();


            });

            return this.mView;
        }

        public void SearchEmployee()
        {
            EditText txtSearch = mView.FindViewById<EditText>(Resource.Id.txtSearch);
            ListView employeelistView = mView.FindViewById<ListView>(Resource.Id.employeelistView);
            // Each call builds a new adapter over the whole table from GetList, passing the
            // current search text and saved search-by mode for the adapter to apply; nothing is
            // filtered here.
            employeelistView.Adapter = new EmployeeDirectoryAdapter(mActivity, false, true, txtSearch.Text, Helper.RetrieveSettings(mActivity, Constants.EmployeeListSearchBy), EmployeeDirectory.GetList(), false);
        }

        private void employeelistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(delegate
            {
                ListView listView = mView.FindViewById<ListView>(Resource.Id.employeelistView);
                // The item is read from whichever adapter is current, since SearchEmployee
                // replaces it on every search.
                presentationEmployeeDirectory item = ((EmployeeDirectoryAdapter)listView.Adapter).GetItemAtPosition(e.Position);
                Fragment fragment = new EmployeeDirectoryDetail();
                Bundle bundle = new Bundle();
                // The detail fragment receives the employee id as a string under "ID"; replacing
                // the container and adding to the back stack lets back return to this list.
                bundle.PutString("InvokedFrom", "Activity");
                bundle.PutString("ID", item.EmployeeID.ToString());
                fragment.Arguments = bundle;

                FragmentManager.BeginTransaction()
                .Replace(Resource.Id.fragment_container, fragment, "Profile")
                .AddToBackStack("tag")
                .Commit();
            });
        }
    }
}
