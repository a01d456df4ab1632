/*
 * Lets the user pick a notice type from a list of Enumish items, writes its Category into a
 * TextView and stores its IntValue as NoticeType on a DivisionTaxNotice. The constructor keeps its
 * arguments and creates the view, then runs SetupLayoutAndFonts, SetupValues and SetupActions in
 * that order through CatchAndLog. The later steps use the views the first one finds. A row tap
 * updates the notice and cancels the dialog, while the cancel button only invokes cancelEvent.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class NoticeTypeCustomDialog
    {
        private static readonly CatchLogger logger = new CatchLogger(nameof(NoticeTypeCustomDialog))
        {
            LogStart = false,
            LogFinish = false,
        };

        private Dialog dlgAlert;
        private Activity context;
        private List<Enumish> list;
        private TextView editText;
        private TextView titleTV;
        private Button cancelButton;
        private ListView listview;
        private View viewAD;
        private View divider;
        private Action cancelEvent;
        private DivisionTaxNotice taxNoticeItem;
        private LeadingThrottle throttle = new LeadingThrottle(450);

        public NoticeTypeCustomDialog(Activity context, List<Enumish> list, TextView editText, DivisionTaxNotice taxNoticeItem, Action cancelEvent)
        {
            logger.CatchAndLog(nameof(NoticeTypeCustomDialog) + "." + nameof(NoticeTypeCustomDialog), () =>
            {
                this.context = context;
                this.list = list;
                this.editText = editText;
                this.cancelEvent = cancelEvent;
                this.taxNoticeItem = taxNoticeItem;
                viewAD = context.LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
                dlgAlert = new Dialog(context, Android.Resource.Style.ThemeTranslucentNoTitleBar);
            });

            logger.CatchAndLog(nameof(NoticeTypeCustomDialog) + "." + nameof(NoticeTypeCustomDialog.SetupLayoutAndFonts), SetupLayoutAndFonts);
            logger.CatchAndLog(nameof(NoticeTypeCustomDialog) + "." + nameof(NoticeTypeCustomDialog.SetupValues), SetupValues);
            logger.CatchAndLog(nameof(NoticeTypeCustomDialog) + "." + nameof(NoticeTypeCustomDialog.SetupActions), SetupActions);
        }

        private void SetupValues()
        {
            titleTV.Text = "Select Notice Type";
            // A "(Don't Know)" row with IntValue -1 is inserted at index 0 of the caller's list,
            // so the caller sees it too. Reusing that list for another dialog adds a second such
            // row.
            var dontKnowitem = new Enumish {Category = "(Don't Know)", IntValue = -1, TextValue = "" };
            list.Insert(0, dontKnowitem);
            var arrayAdapter = new NoticeTypeCustomDialogAdapter(context, list, editText);
            listview.Adapter = arrayAdapter;
            
            dlgAlert.SetContentView(viewAD);
            dlgAlert.Window.DecorView.Top = 100;
        }

        private void SetupActions()
        {
            // The cancel tap is throttled by a LeadingThrottle built with 450. The handler leaves
            // closing the dialog to cancelEvent.
            cancelButton.Click += (a, b) => throttle.Execute(() =>
            {
                cancelEvent();
            });

            listview.ItemClick += (o, e) => Helper.Debounce(() => listView_ItemClick(o, e));
        }

        private void SetupLayoutAndFonts()
        {
            titleTV = viewAD.FindViewById<TextView>(Resource.Id.textViewTitle);
            cancelButton = viewAD.FindViewById<Button>(Resource.Id.cancelButton);
            listview = viewAD.FindViewById<ListView>(Resource.Id.listView);

            cancelButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            editText.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Bold);
            titleTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Bold);
        }

        private void listView_ItemClick(object o, AdapterView.ItemClickEventArgs e)
        {
            Helper.ActionWrapper(context, () =>
            {
                // e.Position indexes the same list the adapter shows, placeholder included. For
                // example, row 0 shows "(Don't Know)" and sets NoticeType to null, and a row with
                // IntValue 3 sets NoticeType to 3. Only -1 maps to null; any other negative value
                // is stored as is.
                var parsedItem = list.ElementAt(e.Position);
                editText.Text = parsedItem.Category;
                if (parsedItem.IntValue == -1)taxNoticeItem.NoticeType = null;
                else taxNoticeItem.NoticeType = parsedItem.IntValue;

                dlgAlert.Cancel();
            });
        }

        public void Show()
        {
            if (!context.IsFinishing)
            {
                var window = dlgAlert.Window;
                // The values -1 and -2 are MATCH_PARENT and WRAP_CONTENT, so the window takes the
                // full width and its height wraps the content.
                window.SetLayout(-1, -2); //Ugly but required, wrap_content depresses listview by 100px
                dlgAlert.Show();
            }
        }

        public void Close()
        {
            // Dismissal goes through UITools.SafelyDismissDialog with the activity, whereas a row
            // tap calls Cancel directly.
            UITools.SafelyDismissDialog(context, dlgAlert);
        }
    }
}
