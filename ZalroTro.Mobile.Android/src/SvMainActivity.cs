/*
 * Hosts the main screen: a navigation drawer whose rows come from a string array of titles,
 * filtered by the user's role rights and the account's payroll setting, and a content frame that
 * shows one fragment at a time. OnCreate builds the filtered menu, routes row clicks through a
 * debounce to DrawerListOnItemClick and then DisplayView, checks the push-notification choice on a
 * background thread, and opens HOME. DisplayView maps a title to a fragment and tags the
 * transaction with that title, which OnBackPressed uses to find the home screen. Row click
 * positions index straight into navDrawerItems, so that list must match the adapter's rows.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android.UI.Fragments;
using Android.Text;
using Android.Text.Style;
using System.Threading;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared.Logging;

#endregion

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "SvMainActivity", Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SvMainActivity : Activity, IOpenSideMenu
    {
        #region Properties

        /// <summary>
        /// Public so OnActivityResult and the click handler can reach its header views, dialog and
        /// list views.
        /// </summary>
        public LeftMenuListAdapter adapter;

        /// <summary>
        /// Title of the screen last opened by DisplayView; only set for titles it recognises.
        /// </summary>
        public string selectedFragment;

        private DrawerLayout m_Drawer;

        private ListView m_DrawerList;

        /// <summary>
        /// Menu rows left after permission filtering, in display order; click positions and
        /// DisplayView's highlight index both read from this list.
        /// </summary>
        private List<LeftMenuItem> navDrawerItems;

        /// <summary>
        /// Icon resources parallel to navMenuTitles by original index; recycled at the end of
        /// OnCreate, so it cannot be read after that.
        /// </summary>
        private TypedArray navMenuIcons;

        private string[] navMenuTitles;

        #endregion

        #region Methods

        /// <summary>
        /// Titles are matched case-sensitively with ==, so a title must exactly match a string
        /// below; any other title leaves fragment null and only writes an error line to the
        /// console, with no navigation.
        /// </summary>
        public void DisplayView(string title, string argument = "")
        {
            Fragment fragment = null;
            if (title == "HOME")
            {
                this.selectedFragment = "HOME";
                fragment = new SvHomeFragment();

            }
            else if (title == "PUNCH")
            {
                this.selectedFragment = "PUNCH";
                fragment = new SvPunchFragment();
            }
            else if (title == "DAILY DETAILS")
            {
                this.selectedFragment = "DAILY DETAILS";
                fragment = new SvDailyFragment();
                // Any non-empty argument makes the daily screen open on yesterday's date instead
                // of the fragment's default, e.g. "Y" on the 10th gives the 9th.
                if (!String.IsNullOrEmpty(argument))
                {
                    ((SvDailyFragment)fragment).Date = DateTime.Now.AddDays(-1);
                }
            }
            else if (title == "REVIEW TIMESHEETS")
            {
                this.selectedFragment = "REVIEW TIMESHEETS";
                fragment = new SvReviewFragment();

            }
            else if (title == "APPROVE REQUESTS")
            {
                this.selectedFragment = "APPROVE REQUESTS";
                fragment = new SvApproveFragment();

            }
            else if (title == "SCHEDULE")
            {
                this.selectedFragment = "SCHEDULE";
                fragment = new SvScheduleFragment();

            }
            else if (title == "REPORTS")
            {
                this.selectedFragment = "REPORTS";
                fragment = new ReportListFragment();
            }
            else if (title == "RUN PAYROLL")
            {
                this.selectedFragment = "RUN PAYROLL";
                fragment = new SvPayCalendarFragment();
            }
            else if (title == "NOTICES")
            {
                this.selectedFragment = "NOTICES";
                fragment = new SvPayrollNoticesFragment();
            }
            else if (title == "PAY ON-DEMAND")
            {
                this.selectedFragment = "PAY ON-DEMAND";
                fragment = new SvPayOnDemandFragment();
            }
            else if (title == "MY TEAM")
            {
                this.selectedFragment = "MY TEAM";
                fragment = new EmployeeDirectory();
            }
            else if (title == "PREFERENCES")
            {
                this.selectedFragment = "PREFERENCES";
                fragment = new SvSettingsFragment();
            }
            else if (title == "ABOUT")
            {
                this.selectedFragment = "ABOUT";
                fragment = new AboutFragment();
            }
            else if (title == "NEW EMPLOYEE")
            {
                this.selectedFragment = title;
                fragment = new NewEmployeeFragment();
            }
            // Looked up in the filtered list, so the index matches the visible row even when
            // earlier items were removed; -1 when the title is not a menu row, for example NEW
            // EMPLOYEE.
            var i = this.navDrawerItems.FindIndex(x => x.getTitle() == title);
            if (fragment != null)
            {
                // The title doubles as the fragment tag, which is how OnBackPressed finds the home
                // fragment; every screen shares the back-stack name "tag".
                this.FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment, title).AddToBackStack("tag").Commit();
                if (title == "HOME")
                {
                    // HOME always highlights row 0 rather than using the looked-up index.
                    this.m_DrawerList.SetItemChecked(0, true);
                    this.m_DrawerList.SetSelection(0);
                }
                else if (i >= 0)
                {
                    this.m_DrawerList.SetItemChecked(i, true);
                    this.m_DrawerList.SetSelection(i);
                }
                this.Title = title;
                m_Drawer.CloseDrawer(m_DrawerList);
            }
            else
            {
                Console.WriteLine("Error in creating fragment");
            }
        }

        public override void OnBackPressed()
        {
            // Depends on DisplayView having committed the home fragment with the tag "HOME", which
            // OnCreate does on first start.
            if (FragmentManager.FindFragmentByTag("HOME").IsVisible)
            {
                // Handle back from home screen --> Show log off dialog box and log off if click Yes else close the dialog box 
                CustomMessageBox messagebox = null;
                // Declared before assignment so the cancel lambda can capture the variable and
                // close this same box.
                messagebox = new CustomMessageBox(this, "Confirmation", "You are about to be logged off. Do you want to continue?", messageType: CustomMessageBox.MessageType.Information, showCancelButton: true, showOkButton: true, cancelButtonText: "Cancel", okButtonText: "Log Off",
                                                  cancelEvent: () =>
                                                  {
                                                      messagebox.Close();
                                                  },
                                                  okEvent: () =>
                                                  {
                                                      // Confirming log off finishes this activity instead
                                                      // of popping the back stack.
                                                      Finish();
                                                  });
                messagebox.Show();
            }
            else
            {
                // Off the home screen, back pops the fragment back stack normally.
                base.OnBackPressed();
            }
        }

        readonly CatchLogger log = new CatchLogger("SvMainActivity");

        protected override void OnCreate(Bundle bundle)
        {
            // Records the incoming bundle and intent before anything else, so a restart taken
            // below is still logged.
            log.AddDebugRecord("SvMainActivity", "OnCreate", new { bundle = bundle?.Serializable(), intent = Intent?.Serializable() });
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.sv_activity_main);

            // A non-null bundle means the activity is being recreated from saved state; instead of
            // rebuilding, the app logs out and restarts, and the return skips all drawer setup.
            if (bundle != null)
            {
                MyApplication.LogoutAndRestartApp();
                return;
            }

            m_Drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            m_DrawerList = FindViewById<ListView>(Resource.Id.list_drawer);
            navMenuTitles = this.Resources.GetStringArray(Resource.Array.sv_nav_drawer_items);

            navMenuIcons = this.Resources.ObtainTypedArray(Resource.Array.sv_nav_drawer_icons);

            navDrawerItems = new List<LeftMenuItem>();

            // Walks the titles by their original index i so that the icon lookup below stays
            // aligned even when rows are skipped.
            for (int i = 0; i < navMenuTitles.Count(); i++)
            {
                string menuTitle = navMenuTitles[i];
                CellType type = CellType.TYPE_ITEM;
                // These two titles become separator cells rather than clickable items.
                if (menuTitle == "Action" || menuTitle == "Logo")
                {
                    type = CellType.TYPE_SEPARATOR;
                }

                //Remove Punch Menu for Employee View
                if (!Helper.IsAuthorizedWithAction("SupervisorEmployeeListPunch", "", GlobalContext.PresentationManager.RoleRights) && menuTitle.Equals("PUNCH", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Daily Details Menu for Employee View
                if (!Helper.IsAuthorizedWithAction("SupervisorEmployeeListDay", "", GlobalContext.PresentationManager.RoleRights) && menuTitle.Equals("DAILY DETAILS", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Review Timesheets Menu for Employee View
                if (!Helper.IsAuthorizedWithAction("SupervisorEmployeeListReview", "", GlobalContext.PresentationManager.RoleRights) && menuTitle.Equals("REVIEW TIMESHEETS", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Approve Reqeusts Menu for Employee View
                if (!Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeAbsenceRequestsAddress, "Edit", "AbsenceRequests", GlobalContext.PresentationManager.RoleRights) && !Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeRequestsAddress, "Edit", "Requests", GlobalContext.PresentationManager.RoleRights) && menuTitle.Equals("APPROVE REQUESTS", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Schedule Menu for Employee View
                if (!Helper.IsAuthorizedWithAction(Constants.MobileSchedule, "", GlobalContext.PresentationManager.RoleRights) && menuTitle.Equals("SCHEDULE", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Reports Menu based on User Permission
                if ((!Helper.IsAuthorizedWithControl("ReportsModual", GlobalContext.PresentationManager.RoleRights)) && menuTitle.Equals("REPORTS", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Run Payroll Menu based on User Permission and company account settings
                if ((!GlobalContext.PresentationManager.EnablePayroll | !Helper.IsAuthorizedWithControl("PayrollModual", GlobalContext.PresentationManager.RoleRights)) && menuTitle.Equals("RUN PAYROLL", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Notices Menu based on User Permission and company account settings
                if ((!GlobalContext.PresentationManager.EnablePayroll || !Helper.IsAuthorizedWithControl("PayrollForms", GlobalContext.PresentationManager.RoleRights)) && menuTitle.Equals("NOTICES", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove Pay On Demand Menu based on User Permission and company account settings
                if ((!Helper.IsAuthorizedWithControl("PayOnDemandModual", GlobalContext.PresentationManager.RoleRights) || !GlobalContext.PresentationManager.EnablePayroll) && menuTitle.Equals("PAY ON-DEMAND", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                //Remove My Team Menu based on User Permission
                if ((!Helper.IsAuthorizedWithControl("CompanyDirectory", GlobalContext.PresentationManager.RoleRights)) && menuTitle.Equals("MY TEAM", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Icon index i refers to the unfiltered array; -1 is returned when that entry has
                // no resource.
                navDrawerItems.Add(new LeftMenuItem(navMenuTitles[i], navMenuIcons
                    .GetResourceId(i, -1), (int)type));
            }

            // Called once the loop has read every icon, releasing the typed array.
            navMenuIcons.Recycle();
            // The adapter gets the filtered list plus the drawer and list, and the user's full
            // name for its header.
            adapter = new LeftMenuListAdapter(this, navDrawerItems, m_Drawer, m_DrawerList, GlobalContext.PresentationManager.UserFullName, true);
            m_DrawerList.Adapter = adapter;

            m_DrawerList.ItemClick += (object o, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
            {
                // Clicks within 350 ms are debounced into one run, so a quick double tap does not
                // open two screens.
                Helper.Debounce(() =>
                {
                    //Refresh Highlighted View Element
                    adapter.preferencesLinearLayout.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    adapter.preferencesImageView.Alpha = 0.5f;
                    adapter.preferencesArrow.Visibility = ViewStates.Gone;

                    adapter.profileLinearLayout.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    adapter.profileImageView.Alpha = 0.5f;
                    adapter.profileArrow.Visibility = ViewStates.Gone;
                    // An empty title clears the selection state across the adapter's list views.
                    Helper.ChangeLeftMenuSelection("", adapter.listViews);
                    DrawerListOnItemClick(e);
                }, 350);
            };

            // The push-notification check runs on a pool thread, off the UI thread.
            ThreadPool.QueueUserWorkItem(state =>
            {
                string message;
                // When the call returns false, the user is asked with the returned message;
                // otherwise the returned enableFeature value is registered directly.
                if (!DataContext.ShouldPromptForPushNotificationFeature(GlobalContext.UserName, out message, out var enableFeature))
                {
                    // Dialogs must be built on the UI thread, hence the marshal back from the pool
                    // thread.
                    RunOnUiThread(() =>
                    {
                        
                        // allowClose is false, so the user must answer Yes or No; each answer
                        // closes the box and registers the matching choice.
                        _overlay = new CustomMessageBox(this, "Push Notification", message, messageType: CustomMessageBox.MessageType.Question, showCancelButton: true, showOkButton: true,
                                                  cancelButtonText: "No", okButtonText: "Yes", allowClose: false,
                                                  okEvent: () =>
                                                  {
                                                      _overlay.Close();
                                                      RegisterPushNotification(true);
                                                  },
                                                  cancelEvent: () =>
                                                  {
                                                      _overlay.Close();
                                                      RegisterPushNotification(false);
                                                  });
                        _overlay.Show();
                    });
                }
                else
                {
                    // Runs on the pool thread, not the UI thread.
                    RegisterPushNotification(enableFeature);
                }

            });

            if (bundle == null)
            {
                // Always reached on a first start, because a restored bundle returned earlier;
                // opens the home screen and highlights row 0.
                DisplayView("HOME", "");
            }
        }

        /// <summary>
        /// Held in a field so the button lambdas can close the box they belong to.
        /// </summary>
        CustomMessageBox _overlay;

        protected override void OnNewIntent(Intent intent)
        {
            // Logs both the new intent and the one the activity was started with; the activity's
            // Intent is not replaced.
            log.AddDebugRecord("SvMainActivity", "OnNewIntent", new { newIntent = intent?.Serializable(), intent = Intent?.Serializable() });
            base.OnNewIntent(intent);
        }

        private void DrawerListOnItemClick(global::Android.Widget.AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            // A position at the list's Count, past the last row, does not open a screen.
            if (itemClickEventArgs.Position != m_DrawerList.Count)
            {
                // Relies on the adapter rows matching navDrawerItems one to one, so a position
                // selects the same item the user tapped.
                LeftMenuItem item = navDrawerItems.ElementAt(itemClickEventArgs.Position);

                // Highlights the tapped row itself: full-opacity icon, highlight background and
                // visible arrow, after the click handler has cleared the header highlights.
                ImageView leftIconImageView = itemClickEventArgs.View.FindViewById<ImageView>(Resource.Id.icon);
                RelativeLayout leftItemLayout = itemClickEventArgs.View.FindViewById<RelativeLayout>(Resource.Id.leftitem);
                ImageView arrowImageView = itemClickEventArgs.View.FindViewById<ImageView>(Resource.Id.arrow);

                leftIconImageView.Alpha = 1f;
                leftItemLayout.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#45C3F4"));
                arrowImageView.Visibility = ViewStates.Visible;

                DisplayView(item.getTitle(), "");
            }
        }

        /// <summary>
        /// Refreshes the adapter's supervisor requests row before the drawer slides open, so it
        /// reflects current data.
        /// </summary>
        public void OpenSideMenu()
        {
            ((LeftMenuListAdapter)(this.m_DrawerList.Adapter)).UpdateSupervisorRequestsMenuItem();
            m_Drawer.OpenDrawer(m_DrawerList);
        }


        /// <summary>
        /// Only successful results are handled; cancelled or failed ones are passed to the base
        /// class and otherwise ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                // A fresh employee-details cell is inflated without a parent to give the handler a
                // view holding the employeePic image view.
                var v = LayoutInflater.Inflate(Resource.Layout.sv_cell_employee_details, null, false);

                // setImageSetTrue flips the adapter's static isImageSet flag once an image is
                // applied; no setUserImage callback is supplied.
                var handler = new HomeFragmentResultHandler(this, v, setImageSetTrue: () => LeftMenuListAdapter.isImageSet = true, setUserImage: null,
                     profileImageId: Resource.Id.employeePic);

                // The static temp file name set by the adapter is handed over so the handler can
                // read that file.
                handler.HandleActivityResult(requestCode, data, LeftMenuListAdapter.tempFileName);
                // Closes the adapter's dialog only if one was opened.
                if (this.adapter.customDialog != null)
                {
                    this.adapter.customDialog.Close();
                }
            }
        }

        /// <summary>
        /// Called from the push prompt's buttons on the UI thread, and directly from the pool
        /// thread when no prompt is needed.
        /// </summary>
        public void RegisterPushNotification(bool enabled)
        {
            Helper.RegisterPushNotification(enabled, this);
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            log.AddDebugRecord("SvMainActivity", "OnTrimMemory", new { level = level });
            // When the system asks to trim memory, buffered logs are written to the database
            // before the base handling runs.
            DataContext.SaveLogsToDbPeriodically();
            base.OnTrimMemory(level);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // The null-conditional skips the call when no notifier instance exists.
            BackgroundIdleNotifier.Instance?.HandleWindowFocusChanged(this, hasFocus);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // The base restore runs inside CatchAndLog, with the saved bundle serialized into the
            // log record.
            log.CatchAndLog("SvMainActivity.OnRestoreInstanceState", new { classname = GetType().Name, intent = savedInstanceState?.Serializable() }, () => base.OnRestoreInstanceState(savedInstanceState));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The base save runs inside CatchAndLog in the same way, logging the outgoing bundle.
            log.CatchAndLog("SvMainActivity.OnSaveInstanceState", new { classname = GetType().Name, intent = outState?.Serializable() }, () => base.OnSaveInstanceState(outState));
        }

        #endregion
    }
}
