/*
 * Shows a modal busy indicator: a looping frame animation with an optional title that the user
 * cannot dismiss. The constructor builds the view and starts the animation. Show sizes the window
 * and displays it inside Helper.ActionWrapper, and SetTitle can change the text at any time.
 * Dismiss cancels the dialog and then sets the window to full size, while Hide only hides it.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class CustomProgressDialog
    {
        private Dialog progressDialog;
        private AnimationDrawable progressAnimationDrawable;
        private ImageView progressImageView;
        private TextView titleTextView;
        private Activity context;

        public CustomProgressDialog(Activity context, String title)
        {
            this.context = context;
            progressDialog = new Dialog(context, 2131689746);
            // Not cancelable, so back presses do not close it; only Dismiss or Hide do.
            progressDialog.SetCancelable(false);
            View view = context.LayoutInflater.Inflate(Resource.Layout.screen_custom_progress, null);
            progressImageView = view.FindViewById<ImageView>(Resource.Id.ProgressImage);
            titleTextView = view.FindViewById<TextView>(Resource.Id.title);
            if (!string.IsNullOrEmpty(title))
            {
                titleTextView.Text = title;
            }
            titleTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // The cast throws an InvalidCastException if anim_syncing is not an AnimationDrawable.
            progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(context, Resource.Drawable.anim_syncing);
            progressImageView.SetImageDrawable(progressAnimationDrawable);
            progressDialog.SetContentView(view);
            progressDialog.Window.DecorView.Top = 100;

            // Started once here and never stopped by any method below.
            progressAnimationDrawable.Start();

        }

        public void Show()
        {
            Helper.ActionWrapper(context, () =>
            {
                Window window = progressDialog.Window;
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                progressDialog.Show();
            });
        }
        public void Dismiss()
        {
            // After cancelling, the window is set to fill both ways; Show sets the height back to
            // content before the next display.
            progressDialog.Cancel();
            Window window = progressDialog.Window;
            window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.MatchParent);
        }
        public void Hide()
        {
            // Hides without cancelling, so the same dialog can be shown again with Show.
            progressDialog.Hide();
        }

        public void SetTitle(string title)
        {
            titleTextView.Text = title;
        }
    }
}
