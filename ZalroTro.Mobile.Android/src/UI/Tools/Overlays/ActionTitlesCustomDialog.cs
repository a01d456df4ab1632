/*
 * Shows a list of ActionTitle entries in a translucent dialog with no title bar, under a heading
 * the caller supplies, with a cancel button. The constructor builds the whole view, binds the list
 * through ActionTitleAdapter and wires the cancel button to Close, so callers only need to call
 * Show and, when done, Close.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class ActionTitlesCustomDialog
    {
        /// <summary>
        /// The list goes to the adapter unchanged. The dialog adds no placeholder row and does not
        /// handle row taps itself.
        /// </summary>
        private readonly List<ActionTitle> actionTitles;
        private readonly Activity context;
        private Dialog dlgAlert;

        public ActionTitlesCustomDialog(Activity context, List<ActionTitle> actionTitles, string title)
        {
            this.context = context;
            this.actionTitles = actionTitles;
            View viewAD = context.LayoutInflater.Inflate(Resource.Layout.ListViewLongClickPopup, null);
            dlgAlert = new Dialog(context, Android.Resource.Style.ThemeTranslucentNoTitleBar);
            ListView listview = viewAD.FindViewById<ListView>(Resource.Id.listView);
            ActionTitleAdapter arrayAdapter = new ActionTitleAdapter(actionTitles, context);
            listview.Adapter = arrayAdapter;
            // The list height is set in code from Helper.GetDetailListHeight, which is passed 170,
            // rather than coming from the layout.
            listview.LayoutParameters.Height = Helper.GetDetailListHeight(context, 170);

            dlgAlert.SetContentView(viewAD);
            dlgAlert.Window.DecorView.Top = 100;


            Button cancelButton = viewAD.FindViewById<Button>(Resource.Id.cancelButton);
            TextView titleTV = viewAD.FindViewById<TextView>(Resource.Id.textViewTitle);
            titleTV.Text = title;
            titleTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Bold);
            cancelButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            cancelButton.Click += (a, b) => Helper.Debounce(() => Close());
        }

        public void Close()
        {
            UITools.SafelyDismissDialog(context, dlgAlert);
        }

        public void Show()
        {
            // Showing is skipped when the activity is already finishing, because the dialog's
            // window belongs to that activity.
            if (!context.IsFinishing)
            {
                dlgAlert.Show();
            }
        }

    }
}
