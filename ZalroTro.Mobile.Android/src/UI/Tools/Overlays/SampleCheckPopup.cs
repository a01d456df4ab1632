/*
 * Shows a small cancelable popup from a fixed layout whose only control is a close button. The
 * constructor builds the dialog and wires that button, Show displays it unless the activity is
 * finishing, and the button dismisses it through UITools.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class SampleCheckPopup
    {
        private Activity context;
        private Dialog dialog;

        public SampleCheckPopup(Activity context)
        {
            this.context = context;
            dialog = new Dialog(context, Resource.Style.DialogAnimation);
            // Cancelable, so the back key also closes it besides the button.
            dialog.SetCancelable(true);
            var view = context.LayoutInflater.Inflate(Resource.Layout.screen_sample_dialog, null);

            Button btnClose = view.FindViewById<Button>(Resource.Id.btnClose);
            btnClose.Click += (a, b) => Close();
            btnClose.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            dialog.SetContentView(view);
        }

        /// <summary>
        /// Private, so it can only be reached through the close button.
        /// </summary>
        private void Close()
        {
            UITools.SafelyDismissDialog(context, dialog);
        }

        public void Show()
        {
            // Nothing is shown once the activity is finishing.
            if (!context.IsFinishing)
            {
                dialog.Show();
            }
        }
    }
}
