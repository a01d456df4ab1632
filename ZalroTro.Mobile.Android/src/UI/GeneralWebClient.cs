/*
 * A WebViewClient tied to a GeneralWebViewFragment. It tells the fragment when a page starts. When
 * a page finishes, it dismisses the progress dialog and runs the finish callback on the UI thread.
 * Navigation requests are loaded back into the same view.
 */
using Android.App;
using Android.Graphics;
using Android.Webkit;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using System;

namespace ZalroTro.Mobile.Android.UI
{
    public class GeneralWebClient : WebViewClient
    {
        /// <summary>
        /// Receives every OnPageStarted, so it must not be null.
        /// </summary>
        readonly GeneralWebViewFragment fragment;

        readonly Activity mActivity;
        readonly Action onPageFinished;
        readonly CustomProgressDialog progress;

        public GeneralWebClient(GeneralWebViewFragment fragment,Activity mActivity, CustomProgressDialog progress, Action onPageFinished)
        {
            this.mActivity = mActivity;
            this.progress = progress;
            this.onPageFinished = onPageFinished;

            this.fragment = fragment;
        }
        /// <summary>
        /// The finish callback runs only when a progress dialog was given; with a null progress,
        /// onPageFinished is never invoked.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            if (progress != null)
            {
                mActivity.RunOnUiThread(() =>
                {
                    progress.Dismiss();

                    onPageFinished?.Invoke();
                });
            }
            base.OnPageFinished(view, url);
        }
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);

            fragment.OnPageStarted(view, url, favicon);
        }

        /// <summary>
        /// Loads the requested URL into the same view; returning false also lets the WebView
        /// proceed with it.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            view.LoadUrl(request.Url.ToString());

            return false;
        }
    }
}
