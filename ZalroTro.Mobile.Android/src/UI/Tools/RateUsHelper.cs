/*
 * Shows a dialog in myBackgroundStyle with a header and three buttons from the RateUsDialog
 * layout. Each button reports its index, 0, 1 or 2, to selectedCallback and then dismisses the
 * dialog.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    class RateUsHelper
    {
        public static void Show(Activity activity, string title, string[] buttons, Action<int> selectedCallback)
        {
            Dialog dlgAlert = new Dialog(activity, Resource.Style.myBackgroundStyle);

            View content = activity.LayoutInflater.Inflate(Resource.Layout.RateUsDialog, null);

            var tvHeader = content.FindViewById<TextView>(Resource.Id.tvHeader);
            var button1 = content.FindViewById<Button>(Resource.Id.button1);
            var button2 = content.FindViewById<Button>(Resource.Id.button2);
            var button3 = content.FindViewById<Button>(Resource.Id.button3);

            tvHeader.Text = title;
            // buttons needs at least three entries; fewer throw before the dialog is shown, and
            // any extra entries are ignored.
            button1.Text = buttons[0];
            button2.Text = buttons[1];
            button3.Text = buttons[2];

            tvHeader.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            button1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            button2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            button3.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            button1.Click += (a, b) =>
            {
                // The callback runs before Dismiss, so an exception from it leaves the dialog
                // open.
                selectedCallback(0);
                dlgAlert.Dismiss();
            };
            button2.Click += (a, b) =>
            {
                selectedCallback(1);
                dlgAlert.Dismiss();
            };
            button3.Click += (a, b) =>
            {
                selectedCallback(2);
                dlgAlert.Dismiss();
            };
            dlgAlert.SetContentView(content);
            // Sets the decor view's top edge to 100 pixels before showing.
            dlgAlert.Window.DecorView.Top = 100;
            dlgAlert.Show();
        }
    }
}
