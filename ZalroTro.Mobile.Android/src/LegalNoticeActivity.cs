/*
 * Shows a portrait screen that lists three legal documents and opens the chosen one's web address
 * with an ACTION_VIEW intent. OnCreate inflates the layout, SetupLayoutAndFonts looks up the views
 * and fills the list, and then SetupActions attaches the handlers. The back button either brings
 * the list back when it is hidden and the web view is showing, or closes the activity.
 */
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools;
using System;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using Android.Graphics;
using Android.OS;
using Android.Content;
using Android.Support.V4.Widget;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "LegalNoticeActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class LegalNoticeActivity : Activity
    {
        /// <summary>
        /// These view fields are assigned in SetupLayoutAndFonts and stay null until it has run.
        /// </summary>
        Button backButton;
        ListView listView;
        WebView webView;
        SwipeRefreshLayout swipeLayout;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.legal_notice_activity);

            // This must run before SetupActions, which subscribes to events on backButton and
            // listView; swapping the order would throw a NullReferenceException.
            SetupLayoutAndFonts();
            SetupActions();
        }
        private void SetupActions()
        {
            backButton.Click += (object a, EventArgs b) => {
                Helper.Debounce(() =>
                {
                    // A hidden list means the web view is in front, so back returns to the list
                    // instead of leaving the screen.
                    if (listView.Visibility == ViewStates.Gone)
                    {
                        listView.Visibility = ViewStates.Visible;
                        webView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        Finish();
                    }
                }, 350d);
            };
            listView.ItemClick += ListItemClick_Event;
        }



        void ListItemClick_Event(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions follow the order of listViewText in SetupLayoutAndFonts: 0 is Privacy
            // Policy, 1 is Terms & Conditions and 2 is Security. Any other position does nothing.
            switch (e.Position)
            {
                case 0:
                    //Privacy Policy
                    Intent Intent0 = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://vendor.example/privacy-policy/"));
                    StartActivity(Intent0);
                    break;
                case 1:
                    //Terms and Conditions
                    Intent Intent1 = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://vendor.example/terms-of-use/"));
                    StartActivity(Intent1);
                    break;
                case 2:
                    //Security
                    Intent Intent2 = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://vendor.example/security/"));
                    StartActivity(Intent2);
                    break;

            }
        }

        private void SetupLayoutAndFonts()
        {
            var titleText = FindViewById<TextView>(Resource.Id.nav_title_text);
            backButton = FindViewById<Button>(Resource.Id.back_button);
            listView = FindViewById<ListView>(Resource.Id.lsv_legalNotices);
            webView = FindViewById<WebView>(Resource.Id.webView_legalNotices);
            swipeLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_Layout);

            titleText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // The order of these titles fixes the positions handled in ListItemClick_Event, so
            // reordering them means changing that switch too.
            var listViewText = new string[] { "Privacy Policy","Terms & Conditions","Security"};
            listView.Adapter = new LegalAdapter(this, listViewText);
        }
    }
}
