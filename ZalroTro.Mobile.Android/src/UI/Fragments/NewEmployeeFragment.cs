/*
 * Shows the onboarding new-employee portal page with a Back button that returns the SvMainActivity
 * host to its team view. It goes back there by itself once a loading page reports activation.
 */
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    public class NewEmployeeFragment : GeneralWebViewFragment
    {
        public override ButtonType BackButtonType { get; } = ButtonType.Back;

        public override string HeaderText => "My Team Members";
        public override string ReturnUrl => "/ZalroTro/MVC/Onboarding/NewEmployee?FromMobileApp=1";

        /// <summary>
        /// Only an SvMainActivity host reacts; it is asked to show the "MY TEAM" view.
        /// </summary>
        public override void BackButtonAction()
        {
            (mActivity as SvMainActivity)?.DisplayView("MY TEAM", "");
        }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);

            // Any URL containing "?afterActivation=true", in any letter case, triggers the back
            // action as soon as it starts loading.
            if (Regex.IsMatch(url, @"\?afterActivation=true", RegexOptions.IgnoreCase))
            {
                BackButtonAction();
            }
        }
    }
}
