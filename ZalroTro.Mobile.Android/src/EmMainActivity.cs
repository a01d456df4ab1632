/*
 * Runs the employee-side navigation shell: a drawer menu whose entries are filtered by role rights
 * and feature flags, and a content frame whose fragment DisplayView swaps by title. OnCreate
 * builds the menu from two parallel resource arrays and routes drawer clicks into
 * DrawerListOnItemClick. It also settles push notifications on a worker thread, then opens either
 * the punch screen or home. Fragments are committed with their title as tag, and OnBackPressed
 * later looks these tags up to decide whether to confirm logout or cancel pending work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Shared.DataAccess;
using static ZalroTro.Mobile.Shared.GlobalContext;
using Android.Support.V4.Widget;
using Android.Util;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Logging;
using Java.Lang;
using Console = System.Console;
using Exception = System.Exception;
using Helper = ZalroTro.Mobile.Android.Helper;
using Object = System.Object;
using ThreadPool = System.Threading.ThreadPool;


namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Setting every bit of ConfigChanges tells Android the activity handles all configuration
    /// changes itself. Such events then reach OnConfigurationChanged instead of destroying and
    /// recreating the activity.
    /// </summary>
    [Activity(Label = "EmMainActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
        Theme = "@android:style/Theme.NoTitleBar", ConfigurationChanges = (global::Android.Content.PM.ConfigChanges)int.MaxValue)]
    public class EmMainActivity : Activity, IOpenSideMenu
    {
        private readonly CatchLogger log = new CatchLogger(nameof(EmMainActivity));
        private string _drawerTitle;
        private CustomMessageBox _overlay;
        private string _title;
        /// <summary>
        /// Holds the title last accepted by DisplayView; it stays empty until the first navigation.
        /// </summary>
        public string selectedFragment = "";

        DrawerLayout m_Drawer;
        ListView m_DrawerList;
        /// <summary>
        /// Kept drawer entries in display order. DrawerListOnItemClick indexes this list by the
        /// clicked row position, and DisplayView searches it to find the row to highlight.
        /// </summary>
        List<LeftMenuItem> navDrawerItems;
        /// <summary>
        /// Icon ids parallel to navMenuTitles, read by position; OnCreate releases it once the menu
        /// items hold the resolved ids.
        /// </summary>
        TypedArray navMenuIcons;
        string[] navMenuTitles;

        public LeftMenuListAdapter adapter;

        /// <summary>
        /// Maps a menu title to a new fragment instance, shows it in content_frame and syncs the
        /// drawer highlight and activity title. Titles must match the uppercase strings exactly.
        /// Any other value throws ArgumentOutOfRangeException before the fragment manager is
        /// touched.
        /// </summary>
        public void DisplayView(string title)
        {
            Fragment fragment = null;

            if (title == "HOME")
            {
                selectedFragment = "HOME";
                fragment = new EmHomeFragment();
            }
            else if (title == "PUNCH")
            {
                selectedFragment = "PUNCH";
                fragment = new EmPunchFragment();
            }
            else if (title == "TIME CARD")
            {
                selectedFragment = "TIME CARD";
                fragment = new EmTimeCardFragment();
            }
            else if (title == "TIME OFF")
            {
                selectedFragment = "TIME OFF";
                fragment = new TimeOffFragment();
            }
            else if (title == "SCHEDULE")
            {
                selectedFragment = "SCHEDULE";
                fragment = new EmScheduleFragment();
            }
            else if (title == "PROFILE")
            {
                selectedFragment = "PROFILE";
                // The profile screen reuses the directory detail fragment, which receives
                // InvokedFrom "Menu" and PresentationManager.SelectedEmployeeID as string
                // arguments.
                fragment = new EmployeeDirectoryDetail();
                var bundle = new Bundle();
                bundle.PutString("InvokedFrom", "Menu");
                bundle.PutString("ID",
                    PresentationManager.SelectedEmployeeID.ToString());
                fragment.Arguments = bundle;
            }
            else if (title == "PREFERENCES")
            {
                selectedFragment = "PREFERENCES";
                fragment = new EmSettingsFragment();
            }
            else if (title == "ABOUT")
            {
                selectedFragment = "ABOUT";
                fragment = new AboutFragment();
            }
            else if (title == "MY TEAM")
            {
                selectedFragment = "MY TEAM";
                fragment = new Fragments.EmployeeDirectory();
            }
            else if (title == "REQUESTS")
            {
                selectedFragment = "REQUESTS";
                fragment = new GeneralRequestsFragment();
            }
            else if (title == "EXPENSES")
            {
                selectedFragment = "EXPENSES";
                fragment = new EmExpensesFragment();
            }
            else if (title == "PAY HISTORY")
            {
                selectedFragment = "PAY HISTORY";
                fragment = new EmPayHistoryFragment();
            }
            else if (title == "PAY ON-DEMAND")
            {
                selectedFragment = "PAY ON-DEMAND";
                fragment = new EmPayOnDemandFragment();
            }
            else if (title == "BENEFITS")
            {
                selectedFragment = "BENEFITS";
                fragment = new EmBenefitsFragment();
            }
            else if (title == "TAX FORMS")
            {
                selectedFragment = "TAX FORMS";
                fragment = new YearEndFormsFragment();
            }
            else
            {
                throw new System.ArgumentOutOfRangeException(nameof(title), title, @"Unexpected title");
            }

            // FindIndex returns -1 when the title is not among the kept drawer items, for example
            // one removed by the role filter in OnCreate, so no row gets checked.
            var menuIndex = navDrawerItems.FindIndex(i => i.getTitle() == title);
            // update the main content by replacing fragments
            if (fragment != null)
            {
                // The title doubles as the fragment tag, which is how OnBackPressed finds HOME,
                // PUNCH and TIME OFF later. Every navigation also pushes a back stack entry, so
                // Back first pops to the previous screen.
                FragmentManager.BeginTransaction()

                    .Replace(Resource.Id.content_frame, fragment, title)
                    .AddToBackStack("tag")
                    .Commit();

                //for highlighting left menu
                if (title == "HOME")
                {
                    m_DrawerList.SetItemChecked(0, true);
                    m_DrawerList.SetSelection(0);
                }
                else if (menuIndex >= 0)
                {
                    m_DrawerList.SetItemChecked(menuIndex, true);
                    m_DrawerList.SetSelection(menuIndex);
                }

                // Title follows the shown screen. The drawer is closed even when navigation came
                // from OnCreate rather than a drawer click.
                Title = title;
                m_Drawer.CloseDrawer(m_DrawerList);
            }
            else
            {
                // error in creating fragment
                Console.WriteLine("Error in creating fragment");
            }
        }

        /// <summary>
        /// Intercepts Back in three cases before default handling. On a visible HOME it asks to log
        /// off. On a visible PUNCH with quick punch on and at most one back stack entry it asks the
        /// same. On a visible TIME OFF it cancels that fragment's accrual task, then lets Back
        /// proceed.
        /// </summary>
        public override void OnBackPressed()
        {
            if (FragmentManager != null)
            {
                if (FragmentManager.FindFragmentByTag("HOME") != null)
                {
                    var messsageForLogout = "You are about to be logged off. Do you want to continue?";

                    // The tag lookup alone is not enough, because a replaced fragment kept on the
                    // back stack stays registered under its tag. Only the visible case means home
                    // is on screen.
                    if (FragmentManager.FindFragmentByTag("HOME").IsVisible)
                    {
                        // The variable is declared before construction so the cancel lambda can
                        // capture it and close the same box. Log Off runs Finish, and the return
                        // skips base.OnBackPressed.
                        var messageBox = default(CustomMessageBox);
                        messageBox = new CustomMessageBox(
                            this,
                            "Confirmation",
                            messsageForLogout,
                            CustomMessageBox.MessageType.Error,
                            true,
                            true,
                            false,
                            "Cancel",
                            "Log Off",
                            true,
                            cancelEvent: () => { messageBox.Close(); },
                            okEvent: Finish);
                        messageBox.Show();
                        return;
                    }
                }

                if (PresentationManager.AllowMobilePunch)
                {
                    // The setting is stored as text, and an empty value means not set.
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException on other text.
                    if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.SettingQuickPunch)))
                    {
                        if (Convert.ToBoolean(Helper.RetrieveSettings(this, Constants.SettingQuickPunch)))
                        {
                            if (FragmentManager != null)
                            {
                                if (FragmentManager.FindFragmentByTag("PUNCH") != null)
                                {
                                    // With quick punch, the punch screen can be the first fragment
                                    // committed. A back stack count of 0 or 1 then means popping
                                    // would leave the content frame empty; deeper stacks fall
                                    // through to a normal pop.
                                    if (FragmentManager.FindFragmentByTag("PUNCH").IsVisible &&
                                        FragmentManager.BackStackEntryCount <= 1)
                                    {
                                        var messageBox = default(CustomMessageBox);
                                        messageBox = new CustomMessageBox(
                                            this,
                                            "Confirmation",
                                            "You are about to be logged off. Do you want to continue?",
                                            CustomMessageBox.MessageType.Error,
                                            true,
                                            true,
                                            false,
                                            "Cancel",
                                            "Log Off",
                                            true,
                                            cancelEvent: () => { messageBox.Close(); },
                                            okEvent: () => { Finish(); });
                                        messageBox.Show();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                if (FragmentManager != null)
                {
                    if (FragmentManager.FindFragmentByTag("TIME OFF") != null)
                    {
                        if (FragmentManager.FindFragmentByTag("TIME OFF") is TimeOffFragment fragment)
                        {
                            if (fragment.IsVisible)
                            {
                                // Cancellation happens only while TIME OFF is the visible screen.
                                // Back then continues to base.OnBackPressed as usual.
                                fragment.accrualTask.Cancel(true);
                            }
                        }
                    }
                }
            }

            base.OnBackPressed();
        }

        /// <summary>
        /// Each trim notice is logged with its level, then DataContext.SaveLogsToDbPeriodically
        /// runs before the base handling.
        /// </summary>
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            log.AddDebugRecord(nameof(EmMainActivity), nameof(OnTrimMemory), new { level });
            DataContext.SaveLogsToDbPeriodically();
            base.OnTrimMemory(level);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            // The null-conditional call makes focus changes a no-op when no BackgroundIdleNotifier
            // instance exists.
            BackgroundIdleNotifier.Instance?.HandleWindowFocusChanged(this, hasFocus);
        }

        /// <summary>
        /// Lets holders of IOpenSideMenu open the drawer. m_Drawer and m_DrawerList are only set in
        /// OnCreate, so this depends on OnCreate having run.
        /// </summary>
        public void OpenSideMenu()
        {
            m_Drawer.OpenDrawer(m_DrawerList);
        }

        private void RegisterPushNotification(bool enabled)
        {
            Helper.RegisterPushNotification(enabled, this);
        }

        /// <summary>
        /// With the all-bits ConfigurationChanges value, configuration changes land here instead of
        /// recreating the activity; each one is logged before base handling.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            DataContext.AddDebugRecord(nameof(EmMainActivity), nameof(OnConfigurationChanged), new { newConfig });

            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Runs entirely inside Helper.ActionWrapper, and order matters. Layout and drawer views
        /// must exist before the menu is built, and the adapter must exist before the click handler
        /// reads it. DisplayView runs last because it needs navDrawerItems and m_DrawerList.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(bundle);

                log.AddDebugRecord(nameof(EmMainActivity), nameof(OnCreate),
                    new
                    {
                        bundle = (bundle != null ? bundle.Serializable() : null),
                        intent = (Intent != null ? Intent.Serializable() : null)
                    });

                // A non-null bundle means Android is rebuilding the activity from saved state.
                // Instead of restoring it, the app logs out and restarts, and Finish plus return
                // stop the rest of setup.
                if (bundle != null)
                {
                    MyApplication.LogoutAndRestartApp();
                    Finish();
                    return; // this is a recreated activity, don't restore previous fragment
                }

                SetContentView(Resource.Layout.em_activity_main);

                // _title and _drawerTitle both start as the activity label in uppercase.
                _title = _drawerTitle = Title.ToUpper();

                m_Drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                m_DrawerList = FindViewById<ListView>(Resource.Id.left_drawer);

                // load slide menu items
                navMenuTitles = Resources.GetStringArray(Resource.Array.em_nav_drawer_items);
                navMenuIcons = Resources.ObtainTypedArray(Resource.Array.em_nav_drawer_icons);
                navDrawerItems = new List<LeftMenuItem>();

                //check for different roles
                for (var titleIndex = 0; titleIndex < navMenuTitles.Count(); titleIndex++)
                {
                    var title = navMenuTitles[titleIndex];

                    var celltype = CellType.TYPE_ITEM;
                    if (title == "Action" || title == "Logo")
                    {
                        celltype = CellType.TYPE_SEPARATOR;
                    }

                    if (!PresentationManager.AllowMobilePunch && title == "PUNCH")
                    {
                        continue;
                    }

                    if (!Helper.IsAuthorizedWithAction(Constants.EmployeeTimeSheet, "",
                        PresentationManager.RoleRights) && title == "TIME CARD")
                    {
                        continue;
                    }

                    if (!Helper.IsAuthorizedWithActionAndControl(Constants.TimeOff, "", "Mobile",
                        PresentationManager.RoleRights) &&
                        title == "TIME OFF")
                    {
                        continue;
                    }

                    if (!PresentationManager.UseBenefits && title == "BENEFITS")
                    {
                        continue;
                    }

                    if (!Helper.IsAuthorizedWithActionAndControl(Constants.MobileSchedule, "", "Mobile",
                        PresentationManager.RoleRights) && title == "SCHEDULE")
                    {
                        continue;
                    }

                    if (!Helper.IsAuthorizedWithAction(Constants.GeneralRequests, "",
                        PresentationManager.RoleRights) &&
                        title == "REQUESTS")
                    {
                        continue;
                    }

                    if (!Helper.IsAuthorizedWithControl("CompanyDirectory", PresentationManager.RoleRights) &&
                        title == "MY TEAM")
                    {
                        continue;
                    }

                    if (!PresentationManager.EnablePayroll && title == "TAX FORMS")
                    {
                        continue;
                    }

                    // Pay history and pay on-demand each need both their control right and payroll
                    // enabled; if either is missing, the entry is dropped.
                    if ((!Helper.IsAuthorizedWithControl("EmployeePayHistory", PresentationManager.RoleRights) || !PresentationManager.EnablePayroll) &&
                        title == "PAY HISTORY")
                    {
                        continue;
                    }

                    // disable pay on-demand menu if module not available

                    if ((!Helper.IsAuthorizedWithControl("PayOnDemandModual", PresentationManager.RoleRights) || !PresentationManager.EnablePayroll) &&
                        title == "PAY ON-DEMAND")
                    {
                        continue;
                    }
                
                    // The expense entry needs the View action together with the ExpenseRequests
                    // control on the expense address.
                    if (!Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeExpenseAddress, "View", "ExpenseRequests",
                        PresentationManager.RoleRights) &&
                        title == "EXPENSES") continue;
                    // titleIndex indexes the unfiltered arrays, so each kept title keeps its own icon
                    // even after earlier titles were skipped. GetResourceId returns -1 when no
                    // icon resource is at that position.
                    navDrawerItems.Add(new LeftMenuItem(navMenuTitles[titleIndex], navMenuIcons.GetResourceId(titleIndex, -1),
                        (int) celltype));
                }

                // The TypedArray is returned to the system after all icon ids were copied into
                // LeftMenuItem objects, so it must not be read afterwards.
                navMenuIcons.Recycle();

                // The adapter shares navDrawerItems, the drawer and the ListView with this
                // activity, and also gets the user's full name.
                adapter = new LeftMenuListAdapter(this, navDrawerItems, m_Drawer, m_DrawerList,
                    PresentationManager.UserFullName, false);
                m_DrawerList.Adapter = adapter;

                // Clicks are passed through Helper.Debounce with 350. Inside, the adapter's
                // preferences and profile rows are set transparent, half-faded and arrowless.
                // ChangeLeftMenuSelection then runs with an empty title over adapter.listViews
                // before DrawerListOnItemClick.
                m_DrawerList.ItemClick += (o, e) => { Helper.Debounce(() =>
                {
                    // The reset only runs when both the preferences and profile layouts exist on
                    // the adapter.
                    if (adapter.preferencesLinearLayout != null && adapter.profileLinearLayout != null)
                    {
                        adapter.preferencesLinearLayout.SetBackgroundColor(Color.Transparent);
                        adapter.preferencesImageView.Alpha = 0.5f;
                        adapter.preferencesArrow.Visibility = ViewStates.Gone;
                        adapter.profileLinearLayout.SetBackgroundColor(Color.Transparent);
                        adapter.profileImageView.Alpha = 0.5f;
                        adapter.profileArrow.Visibility = ViewStates.Gone;
                    }

                    Helper.ChangeLeftMenuSelection("", adapter.listViews);
                    DrawerListOnItemClick(e);
                }, 350); };

                // The push notification decision is made on a pool thread. Any dialog is built on
                // the UI thread through RunOnUiThread, while a direct registration runs on the
                // worker thread itself.
                ThreadPool.QueueUserWorkItem(v =>
                {
                    // When this call returns false, the user is asked, using the returned message.
                    // Otherwise the returned isEnabled value is registered without a prompt.
                    if (!DataContext.ShouldPromptForPushNotificationFeature(UserName,
                        out var message, out var isEnabled))
                    {
                        RunOnUiThread(() =>
                        {
                            // _overlay keeps the box so both callbacks can close it; No registers
                            // with false and Yes with true.
                            _overlay = new CustomMessageBox(this, "Push Notification", message,
                                CustomMessageBox.MessageType.Question, true, true, false, "No",
                                "Yes", false, cancelEvent: () =>
                                {
                                    _overlay.Close();
                                    RegisterPushNotification(false);
                                }, okEvent: () =>
                                {
                                    _overlay.Close();
                                    RegisterPushNotification(true);
                                });
                            _overlay.Show();
                        });
                    }
                    else
                    {
                        RegisterPushNotification(isEnabled);
                    }
                });

                // open punch fragment if quick punch is enabled
                var isPopUpOpenedForQuickPunch = false;

                // A set quick punch value wins: "True" opens PUNCH, while "False" falls through to
                // HOME without reading the clock terminal setting. The clock terminal value is
                // consulted only when quick punch is empty.
                if (PresentationManager.AllowMobilePunch)
                {
                    if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.SettingQuickPunch)))
                    {
                        if (Convert.ToBoolean(Helper.RetrieveSettings(this, Constants.SettingQuickPunch)))
                        {
                            isPopUpOpenedForQuickPunch = true;
                            DisplayView("PUNCH");
                        }
                    }
                    else if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.SettingclockTerminal)))
                    {
                        if (Convert.ToBoolean(Helper.RetrieveSettings(this, Constants.SettingclockTerminal)))
                        {
                            isPopUpOpenedForQuickPunch = true;
                            DisplayView("PUNCH");
                        }
                    }
                }

                // HOME is the fallback whenever neither setting opened PUNCH, including when
                // mobile punch is not allowed.
                if (!isPopUpOpenedForQuickPunch)
                {
                    DisplayView("HOME");
                }
            });
        }

        /// <summary>
        /// Only logs the incoming and current intents. Intent is not replaced, so later reads of
        /// Intent still see the launch intent.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            log.AddDebugRecord(nameof(EmMainActivity), nameof(OnNewIntent),
                new
                {
                    intent = (intent != null ? intent.Serializable() : null),
                    currentIntent = (Intent != null ? Intent.Serializable() : null)
                });
        }

        /// <summary>
        /// The base restore call runs inside CatchAndLog, together with the type name and a
        /// serialized copy of the bundle.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            log.CatchAndLog($"{nameof(EmMainActivity)}.{nameof(OnRestoreInstanceState)}",
                new
                {
                    GetType().Name,
                    savedInstanceState = savedInstanceState?.Serializable()
                },
                () => base.OnRestoreInstanceState(savedInstanceState));
        }

        /// <summary>
        /// The base save call is wrapped the same way, logging the outgoing bundle.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            log.CatchAndLog($"{nameof(EmMainActivity)}.{nameof(OnSaveInstanceState)}",
                new { GetType().Name, outState = outState?.Serializable() }, () => base.OnSaveInstanceState(outState));
        }

        /// <summary>
        /// Maps a drawer row click to navigation. A position equal to the ListView's Count is
        /// treated as the logout row and restarts the app. Any other position indexes
        /// navDrawerItems directly.
        /// </summary>
        private void DrawerListOnItemClick(AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            if (itemClickEventArgs.Position == m_DrawerList.Count)
            {
                MyApplication.LogoutAndRestartApp();
            }
            else
            {
                var clickedItem = navDrawerItems[itemClickEventArgs.Position];

                var imageView = itemClickEventArgs.View.FindViewById<ImageView>(Resource.Id.leftMenuIcon);
                // Only rows whose view contains leftMenuIcon are highlighted and navigated.
                // Highlighting sets full alpha, the highlight background and a visible arrow, then
                // DisplayView opens the screen.
                if (imageView != null)
                {
                    var layout = itemClickEventArgs.View.FindViewById<RelativeLayout>(Resource.Id.leftmenuLinearLayout);
                    var arrow = itemClickEventArgs.View.FindViewById<ImageView>(Resource.Id.leftMenuArrow);
                    
                    imageView.Alpha = 1f;
                    layout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
                    arrow.Visibility = ViewStates.Visible;
                    DisplayView(clickedItem.getTitle());
                }
            }
        }

    }
}
