/*
 * Shows a menu of strings in a dialog sized to fill the whole screen, with a title and a cancel
 * button. The constructor does all of its setup inside Helper.ActionWrapper. It binds
 * arrayMenuOptions and the target EditText to CustomDialogAdapter, hides the divider, and wires
 * the buttons. A row tap only cancels the dialog, and the cancel button only invokes cancelEvent.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Tools;
using System;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class TallScreenOverlay
    {
        private Activity context;
        private Dialog dlgAlert;
        
        public TallScreenOverlay(Activity context, Action cancelEvent, string[] arrayMenuOptions, EditText editText, string title)
        {
            Helper.ActionWrapper(context, () =>
            {
                // The throttle is a local that lives on in the cancel handler's closure, giving
                // one throttle per overlay.
                var throttle = new LeadingThrottle(450);
                this.context = context;
                View viewAD = context.LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
                dlgAlert = new Dialog(context, Android.Resource.Style.ThemeTranslucentNoTitleBar);
                TextView titleTV = viewAD.FindViewById<TextView>(Resource.Id.textViewTitle);
                ListView listview = viewAD.FindViewById<ListView>(Resource.Id.listView);
                Button cancelButton = viewAD.FindViewById<Button>(Resource.Id.cancelButton);
                View divider = viewAD.FindViewById<View>(Resource.Id.divider);
                
                divider.Visibility = ViewStates.Gone;
                titleTV.Text = title;

                titleTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Bold);
                cancelButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

                var arrayAdapter = new CustomDialogAdapter(context, arrayMenuOptions, editText);
                listview.Adapter = arrayAdapter;

                cancelButton.Click += (a, b) => throttle.Execute(() =>
                {
                    cancelEvent();
                });

                // The tap handler ignores which row was chosen; here it only closes the dialog.
                listview.ItemClick += (o, e) => Helper.Debounce(() =>
                {
                    dlgAlert.Cancel();
                });

                dlgAlert.SetContentView(viewAD);
                dlgAlert.Window.DecorView.Top = 100;
            });

        }

        public void Close()
        {
            UITools.SafelyDismissDialog(context, dlgAlert);
        }

        public void Show()
        {
            if (!context.IsFinishing)
            {
                var window = dlgAlert.Window;
                // Both dimensions are -1, MATCH_PARENT, so the window covers the full screen in
                // width and height. The other list dialogs match only the width and wrap the
                // height.
                window.SetLayout(-1, -1);
                dlgAlert.Show();
            }
        }
    }
}
