/*
 * Builds the About screen fragment. OnAttach stores the host activity, and OnCreateView then
 * inflates the layout, marks the ABOUT left-menu entry, applies a custom font and wires the click
 * handlers. Tapping the logo seven times opens a version box whose "Send DB" button posts the
 * local database through a ten-second leading throttle while a progress dialog is shown. A list
 * menu offers a store rating link and a device ID dialog, and the inquiry and support labels open
 * a mail chooser; the employee and name they use are looked up once and then cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using SQLite;
using Uri = Android.Net.Uri;

namespace ZalroTro.Mobile.Android
{
    public class AboutFragment : Fragment
    {
        /// <summary>
        /// Set in OnAttach and used by every handler, so OnAttach has to run before OnCreateView,
        /// which the fragment lifecycle provides.
        /// </summary>
        Activity mActivity;
        View mView;
        TextView txtCopyRight;
        ImageView zalrotroLogoIV;

        /// <summary>
        /// Filled on the first inquiry or support click. If no employee record matches, this stays
        /// null, so the lookup runs again on each later click.
        /// </summary>
        EmployeeDirectory employee;
        string name;

        public static string GetCopyright(Activity mActivity)
        {
            // Gives the current year, then the app name and a "V"-prefixed version number from
            // Helper.
            return string.Format("{0} Zalrotro © V{1}", DateTime.Now.Year, Helper.GetVersionNumber(mActivity));
        }

        /// <summary>
        /// The awaits use ConfigureAwait(false), so the continuation may run off the UI thread;
        /// that is why both Show and Hide go through RunOnUiThread.
        /// </summary>
        public static async Task SendDB(Activity mActivity)
        {
            var dialog = new CustomProgressDialog(mActivity, "Sending DB. Please wait...");
            mActivity.RunOnUiThread(() =>
            {
                dialog.Show();
            });
            // The finally block hides the dialog even when Post throws, and the exception still
            // reaches the caller.
            try
            {
                await SendDBTask.Post().ConfigureAwait(false);
            }
            finally
            {
                mActivity.RunOnUiThread(() =>
                {
                    dialog.Hide();
                });
            }
        }

        public static void SetupCopyrightVersionButton(ImageView logo, TextView txtCopyRight, Activity mActivity)
        {
            // Uses HTML-style bold and line-break tags. It is built once at setup, so later
            // changes to Version.Current are not shown.
            var message = "";
            message = message + "<b>Active Branch:</b> "+ Version.Current.ActiveBranch + " <br>\n";
            message = message + "<b>Git Hash:</b> " + Version.Current.GitHash+ " <br>\n";
            message = message + "<b>BuildDateTime:</b> " + Version.Current.BuildDateTime.ToString() + " \n";

            // The click handler and both dialog callbacks capture and share this counter.
            int counter = 0;
            txtCopyRight.Text = GetCopyright(mActivity);
            logo.Click  += (a,b) =>
            {
                // The first six taps raise the counter from 0 to 6 and return; the seventh tap
                // finds 6, resets it and opens the box.
                if (counter < 6)
                {
                    counter += 1;
                    return;
                }
                counter = 0;

                // Declared before it is assigned so the button lambdas can refer to it; the ?.
                // guards cover the time before assignment.
                CustomMessageBox _overlay = null;

                // A new throttle is made each time the box opens, so it only limits repeated "Send
                // DB" presses within one box, over a 10,000 ms window.
                var td = new LeadingThrottle(TimeSpan.FromSeconds(10).TotalMilliseconds);

                _overlay = new CustomMessageBox(
                    mActivity, "Version Details", message,
                    CustomMessageBox.MessageType.Information,
                    true, true, false,
                    "Send DB", "OK", false,
                    async () => {
                        await td.Execute(async () =>
                        {
                            try
                            {
                                counter = 0;
                                await SendDB(mActivity).ConfigureAwait(false);
                            }
                            catch (Exception ex)
                            {
                                // Failures are logged and not rethrown, so the box below is still
                                // closed after an error.
                                DataContext.SaveException<Exception, object>(nameof(AboutFragment) + "." + "txtCopyRight.Click", ex, null);
                            }
                            // Marshalled to the UI thread because the awaited send may have
                            // resumed on a pool thread.
                            mActivity.RunOnUiThread(() => _overlay?.Close());
                        }).ConfigureAwait(false);
                    },
                    () => {
                        counter = 0;
                        _overlay?.Close();
                    });
                _overlay.Show();
            };
        }

        private List<SupervisorItemMenu> Get1stMenuList()
        {
            // Each entry's action runs later through listView_ItemClick, which picks the entry by
            // its list position.
            var dataItems = new List<SupervisorItemMenu>
            {
                new SupervisorItemMenu(null, "Rate us in Google Play", ()=>{
                    // The market: scheme opens the store app. If no app handles it,
                    // ActivityNotFoundException falls through to the web URL below.
                    Uri uri = Uri.Parse("market://details?id=" + mActivity.PackageName);
                    var goToMarket = new Intent(Intent.ActionView, uri);
                    try
                    {
                        //StartActivity to call another app (in this case gogle play store)
                        StartActivity(goToMarket);
                    }
                    catch (ActivityNotFoundException)
                    {
                        StartActivity(new Intent(Intent.ActionView,
                            Uri.Parse("http://play.google.com/store/apps/details?id=" + mActivity.PackageName)));
                    }
                }),
                new SupervisorItemMenu(null, "Show Device ID", ()=>{
                    CustomMessageBox messageBox = null;
                    // The first callback only closes the box. The second opens the mail chooser
                    // with the ID in the subject and leaves the box open.
                    messageBox = new CustomMessageBox(
                    mActivity, "Device ID",
                        "Your Device ID: " + GetAndroidDeviceID(),
                        CustomMessageBox.MessageType.Information,
                        true, true, false,
                        "Cancel", "Send", false,
                        () => {
                            messageBox.Close();
                        },
                        () => {
                            OpenEmail("My Android Deivce ID  " + GetAndroidDeviceID());
                        });
                    messageBox.Show();
                }),
            };
            return dataItems;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            this.mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                //Inflate the layout for this fragment    
                base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.AboutFragment, container, false);

                // The cast follows the user's role, so supervisors need an SvMainActivity host and
                // others an EmMainActivity, or the cast throws.
                if (GlobalContext.IsSupervisor)
                    Helper.ChangeLeftMenuSelection("ABOUT", ((SvMainActivity)mActivity).adapter.listViews);
                else
                    Helper.ChangeLeftMenuSelection("ABOUT", ((EmMainActivity)mActivity).adapter.listViews);

                zalrotroLogoIV = mView.FindViewById<ImageView>(Resource.Id.zalrotroLogoIV);
                txtCopyRight = mView.FindViewById<TextView>(Resource.Id.txtCopyRight);

                SetupCopyrightVersionButton(zalrotroLogoIV, txtCopyRight, mActivity);

                Button btnSideMenu = mView.FindViewById<Button>(Resource.Id.btnAppInfoSideMenu);
                btnSideMenu.Click += (object sender, EventArgs e) => {
                    Helper.Debounce(() => {
                        if (GlobalContext.IsSupervisor)
                            ((SvMainActivity)mActivity).OpenSideMenu();
                        else
                            ((EmMainActivity)mActivity).OpenSideMenu();
                    });
                };

                // Depends on mView and txtCopyRight being set, so it has to stay after the lookups
                // above.
                FontSetup();

                var first_menu_list = Get1stMenuList();

                var menu1_listview = mView.FindViewById<ListView>(Resource.Id.menu1_listview);
                var displayMetrics = Resources.DisplayMetrics;
                // Adds one density-scaled pixel per menu entry to the helper's base height. For
                // example, density 2.0 and two entries add 4 pixels.
                menu1_listview.LayoutParameters.Height = (Helper.GetDetailListHeight(mActivity, 170) + (first_menu_list.Count * Convert.ToInt32((1.0f * displayMetrics.Density))));

                menu1_listview.Adapter = new SupervisorMenuAdpater(mActivity, first_menu_list, true);
                menu1_listview.ItemClick += listView_ItemClick;
            });
            return mView;
        }

        private void FontSetup()
        {
            Typeface typeface = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Cera.otf");

            TextView copyright_popupmenu_title_tv = mView.FindViewById<TextView>(Resource.Id.copyright_popupmenu_title);
            TextView textview_text_rate_us = (TextView)mView.FindViewById(Resource.Id.textview_text_rate_us);
            TextView txvName = (TextView)mView.FindViewById(Resource.Id.txvName);
            TextView txvEmail = (TextView)mView.FindViewById(Resource.Id.txvEmail);
            TextView textview_context_contact = (TextView)mView.FindViewById(Resource.Id.textview_context_contact);
            TextView txvPhone = (TextView)mView.FindViewById(Resource.Id.txvPhone);
            TextView txvAddress = (TextView)mView.FindViewById(Resource.Id.txvAddress);
            TextView version_title_copyright = mView.FindViewById<TextView>(Resource.Id.version_title_copyright);
            TextView textview_text_feedback = mView.FindViewById<TextView>(Resource.Id.textview_text_feedback);
            TextView textview_text_company = (TextView)mView.FindViewById(Resource.Id.textview_text_company);
            TextView textview_text_productinquiry = (TextView)mView.FindViewById(Resource.Id.textview_text_productinquiry);
            TextView textview_title_productinquiry = (TextView)mView.FindViewById(Resource.Id.textview_title_productinquiry);
            TextView textview_text_support = (TextView)mView.FindViewById(Resource.Id.textview_text_support);

            textview_text_rate_us.SetTypeface(typeface, TypefaceStyle.Normal);
            txvName.SetTypeface(typeface, TypefaceStyle.Normal);
            txvEmail.SetTypeface(typeface, TypefaceStyle.Normal);
            copyright_popupmenu_title_tv.SetTypeface(typeface, TypefaceStyle.Normal);
            version_title_copyright.SetTypeface(typeface, TypefaceStyle.Normal);
            textview_text_feedback.SetTypeface(typeface, TypefaceStyle.Normal);

            txtCopyRight.SetTypeface(typeface, TypefaceStyle.Normal);
            textview_context_contact.SetTypeface(typeface, TypefaceStyle.Bold);
            txvPhone.SetTypeface(typeface, TypefaceStyle.Normal);
            txvAddress.SetTypeface(typeface, TypefaceStyle.Normal);
            textview_text_company.SetTypeface(typeface, TypefaceStyle.Bold);
            textview_text_productinquiry.SetTypeface(typeface, TypefaceStyle.Normal);
            textview_title_productinquiry.SetTypeface(typeface, TypefaceStyle.Bold);
            textview_text_support.SetTypeface(typeface, TypefaceStyle.Normal);

            textview_text_productinquiry.Click += (object sender, EventArgs e) => {
                Helper.Debounce(() => {
                    if (employee == null)
                    {
                        employee = GetEmployee();
                        var user_fullname = employee?.Name;
                        // Prefers the presentation manager's full name and falls back to the
                        // cached employee's Name, which may itself be null.
                        name = string.IsNullOrEmpty(GlobalContext.PresentationManager.UserFullName) ? user_fullname : GlobalContext.PresentationManager.UserFullName;
                    }
                    var product_inquiry = "Product Inquiry from " + name + " - " + GlobalContext.UserName.Split("@")[1];
                    OpenEmail(product_inquiry);
                });
            };

            textview_text_support.Click += (object sender, EventArgs e) => {
                Helper.Debounce(() => {
                    if (employee == null)
                    {
                        employee = GetEmployee();
                        var user_fullname = employee?.Name;
                        name = string.IsNullOrEmpty(GlobalContext.PresentationManager.UserFullName) ? user_fullname : GlobalContext.PresentationManager.UserFullName;
                    }

                    // Builds the subject the same way as the inquiry label, including the same "@"
                    // split.
                    var tecnical_support = "Technical Support required for " + name + " - " + GlobalContext.UserName.Split("@")[1];
                    OpenEmail(tecnical_support);
                });
            };
        }

        private string GetAndroidDeviceID()
        {
            // Reads ANDROID_ID from secure settings through the application context, not the
            // fragment's activity.
            string deviceId = Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
            return deviceId;
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() => {
                // Finds the list again and maps the clicked position to its menu entry, whose
                // Event is the action defined in Get1stMenuList.
                ListView lv = mView.FindViewById<ListView>(Resource.Id.menu1_listview);
                var item = ((SupervisorMenuAdpater)lv.Adapter).GetItemAtPosition(e.Position);
                item.Event.Invoke();
            });
        }

        private void OpenEmail(string message)
        {
            // Sends only a subject line, with a text/csv type. The chooser lets the user pick the
            // app that handles it.
            Intent i = new Intent(Intent.ActionSend);
            i.SetType("text/csv");
            i.PutExtra(Intent.ExtraSubject, message);
            StartActivity(Intent.CreateChooser(i, "Send mail..."));
        }

        private EmployeeDirectory GetEmployee()
        {
            // The using block closes the connection after the query. FirstOrDefault returns null
            // when no employee matches the selected ID.
            using (var connection = new DataContext().GetDataContextConnection())
            {
                var employee = connection.Table<EmployeeDirectory>().Where(
                     p => p.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).FirstOrDefault();
                return employee;
            }
        }
    }
}
