/*
 * Shows a portal page in a WebView after a token login, under a header with a menu or back button.
 * OnCreateView inflates the shared layout, shows a progress dialog and starts SetUrl without
 * awaiting it; a pull to refresh runs SetUrl again. SetUrl posts the stored credentials for a JWT
 * and builds a Login.aspx URL carrying the token and the encoded ReturnUrl. It then loads that URL
 * on the UI thread through a GeneralWebClient, which holds the progress dialog and a callback that
 * stops the refresh spinner. Subclasses supply HeaderText and ReturnUrl, and may change the button
 * type, its action and OnPageStarted.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    public abstract class GeneralWebViewFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// Set in both OnAttach overloads; used for the dialog, for UI-thread calls and for the
        /// side menu.
        /// </summary>
        protected Activity mActivity;
        // The web portal lives on the back end the one server setting names (by default the ZalroTro host).
        private static string Prefix => ApiProxy.ServerUrl.TrimEnd('/');
        private CustomProgressDialog progress;
        private SwipeRefreshLayout swipeRefreshLayout;
        private WebView webView;

        /// <summary>
        /// The name of a non-Toggle value becomes the button's text, so Back reads as "Back".
        /// </summary>
        public enum ButtonType
        {
            Toggle,
            Back
        }

        public abstract string HeaderText { get; }
        public abstract string ReturnUrl { get; }
        public virtual ButtonType BackButtonType { get; } = ButtonType.Toggle;

        /// <summary>
        /// By default the button opens the side menu when the host activity implements
        /// IOpenSideMenu, and does nothing otherwise.
        /// </summary>
        public virtual void BackButtonAction() => OpenSideMenu();

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            mActivity = (Activity)activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var inflatedView = inflater.Inflate(Resource.Layout.sv_empayondemand, container, false);

            webView = inflatedView.FindViewById<WebView>(Resource.Id.webView1);
            swipeRefreshLayout = inflatedView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container);

            // The dialog is shown before the page loads and is handed to the web client in SetUrl;
            // on failure the catch in SetUrl dismisses it.
            progress = new CustomProgressDialog(mActivity, "Loading content...");

            progress.Show();

            swipeRefreshLayout.SetOnRefreshListener(this);

            var btnToggle = inflatedView.FindViewById<Button>(Resource.Id.btnToggle);

            // A non-toggle button loses its background and becomes white text 130 px wide, since
            // layout widths are in pixels.
            if (BackButtonType != ButtonType.Toggle)
            {
                btnToggle.Background = null;
                btnToggle.Text = BackButtonType.ToString();
                btnToggle.SetTextColor(Color.ParseColor("#ffffff"));

                var myButtonParams = btnToggle.LayoutParameters;

                myButtonParams.Width = 130;
                btnToggle.LayoutParameters = myButtonParams;

                btnToggle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }

            // Clicks go through Helper.Debounce to BackButtonAction, so a subclass changes the
            // action by overriding that method.
            btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(BackButtonAction);
            };

            var header = inflatedView.FindViewById<TextView>(Resource.Id.textView2);
            header.Text = HeaderText;

            header.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // The task is not awaited, so the view is returned at once and the page arrives later.
            SetUrl().ConfigureAwait(false);

            return inflatedView;
        }

        /// <summary>
        /// Hook for page starts that does nothing here; subclasses override it.
        /// </summary>
        public virtual void OnPageStarted(global::Android.Webkit.WebView view, string url, Bitmap favicon)
        {
        }

        /// <summary>
        /// Each pull logs in again and reloads the page from scratch.
        /// </summary>
        public void OnRefresh()
        {
            SetUrl().ConfigureAwait(false);
        }

        protected void OpenSideMenu()
        {
            (mActivity as IOpenSideMenu)?.OpenSideMenu();
        }

        private async Task SetUrl()
        {
            try
            {
                var password = GlobalContext.Password;
                var username = GlobalContext.UserName;
                var userType = GlobalContext.UserType;

                var api = new ApiProxy();
                // Enum.Parse throws if the stored user type names no UserType member; that case,
                // like a failed request, ends in the catch below.
                var pl = await api.MobileAppJwt_PostLoginAsync(new JwtCredentials { UserName = username, UserType = (UserType)Enum.Parse(typeof(UserType), userType), Password = password }).ConfigureAwait(false);

                // ReturnUrl is URL-encoded so its slashes, ? and = stay inside the ReturnURL
                // parameter, e.g. "a/b?x=1" becomes "a%2Fb%3Fx%3D1"; Prefix drops a trailing slash
                // from the server URL so the slash before Login.aspx is not doubled.
                var finalURL = $"{Prefix}/Login.aspx?jwt={pl.JwtToken}{"&ReturnURL="}{WebUtility.UrlEncode(ReturnUrl)}";

                // After ConfigureAwait(false) this code may run off the UI thread, and a WebView
                // may be used only on the UI thread.
                mActivity.RunOnUiThread(() =>
                {
                    webView.Settings.JavaScriptEnabled = true;
                    webView.Settings.DomStorageEnabled = true;
                    webView.Settings.AllowFileAccessFromFileURLs = true;
                    webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;

                    // The callback is how the web client turns the refresh spinner off.
                    webView.SetWebViewClient(new GeneralWebClient(this, mActivity, progress, () => swipeRefreshLayout.Refreshing = false));

                    webView.LoadUrl(finalURL);
                });
            }
            catch (Exception)
            {
                // On any failure the spinner and dialog are cleared so the screen is not left
                // loading; the null check skips this when no activity was attached.
                mActivity?.RunOnUiThread(() =>
                {
                    swipeRefreshLayout.Refreshing = false;
                    progress.Dismiss();
                });
            }
        }
    }
}
