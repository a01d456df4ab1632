/*
 * Lets the user pick either an agency type or a tax code from a list dialog, writes the choice as
 * text into an EditText and stores its id on a DivisionTaxNotice. The agency-type list is used
 * whenever agencyTypeList is non-null; otherwise taxCodeList is used. The constructor stores its
 * arguments and creates the view, then runs SetupLayoutAndFonts, SetupValues and SetupActions in
 * that order, each through CatchAndLog. The later two steps depend on the views the first one
 * looks up. A row tap updates the notice and cancels the dialog, while the cancel button only
 * invokes cancelEvent.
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
    public class AgencyTypeAndTaxCodesDialog
    {
        private static readonly CatchLogger logger = new CatchLogger(nameof(AgencyTypeAndTaxCodesDialog))
        {
            LogStart = false,
            LogFinish = false,
        };

        private Dialog dlgAlert;
        private Activity context;
        private List<LookupEntity> agencyTypeList;
        private List<TaxCode> taxCodeList;
        private EditText editText;
        private TextView titleTV;
        private Button cancelButton;
        private ListView listview;
        private View viewAD;
        private Action cancelEvent;
        private DivisionTaxNotice taxNotice;
        /// <summary>
        /// Taps on the cancel button go through this throttle, which is built with 450. Taps on
        /// list rows go through Helper.Debounce instead.
        /// </summary>
        private LeadingThrottle throttle = new LeadingThrottle(450);

        public AgencyTypeAndTaxCodesDialog(Activity context, EditText editText, DivisionTaxNotice taxNotice, Action cancelEvent, List<LookupEntity> agencyTypeList = null, List<TaxCode> taxCodeList = null)
        {
            logger.CatchAndLog(nameof(AgencyTypeAndTaxCodesDialog) + "." + nameof(AgencyTypeAndTaxCodesDialog), () =>
            {
                this.context = context;
                this.agencyTypeList = agencyTypeList;
                this.editText = editText;
                this.cancelEvent = cancelEvent;
                this.taxCodeList = taxCodeList;
                this.taxNotice = taxNotice;
                viewAD = context.LayoutInflater.Inflate(Resource.Layout.CustomAlertDialog, null);
                dlgAlert = new Dialog(context, Android.Resource.Style.ThemeTranslucentNoTitleBar);
            });

            logger.CatchAndLog(nameof(AgencyTypeAndTaxCodesDialog) + "." + nameof(AgencyTypeAndTaxCodesDialog.SetupLayoutAndFonts), SetupLayoutAndFonts);
            logger.CatchAndLog(nameof(AgencyTypeAndTaxCodesDialog) + "." + nameof(AgencyTypeAndTaxCodesDialog.SetupValues), SetupValues);
            logger.CatchAndLog(nameof(AgencyTypeAndTaxCodesDialog) + "." + nameof(AgencyTypeAndTaxCodesDialog.SetupActions), SetupActions);
        }

        private void SetupValues()
        {
            if (agencyTypeList != null)
            {
                // A placeholder row with Id -1 is inserted at index 0 of the caller's own list, so
                // the caller sees it too. Building a second dialog on the same list adds another
                // placeholder. Choosing this row clears TaxTypeID in listView_ItemClick.
                var newItem = new LookupEntity { Code = "(none)", Description = "", Id = -1 };
                agencyTypeList.Insert(0, newItem);
                titleTV.Text = "Select Agency Type";
            }
            else
            {
                // When there is no agency list, taxCodeList must be non-null. Its placeholder uses
                // TaxCodeID -1, which the click handler turns into a null TaxCodeID.
                var newItem = new TaxCode { TaxCode1 = "(none)", Description = "", TaxCodeID = -1, TaxTypeID = null };
                taxCodeList.Insert(0, newItem);
                titleTV.Text = "Select Tax Code";
            }

            var arrayAdapter = new AgencyTypeAndTaxCodesAdapter(context, editText, agencyTypeList, taxCodeList);
            listview.Adapter = arrayAdapter;

            dlgAlert.SetContentView(viewAD);
            dlgAlert.Window.DecorView.Top = 100;
        }

        private void SetupActions()
        {
            // This handler does not dismiss the dialog. Closing is left to whatever cancelEvent
            // does.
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
                if (agencyTypeList != null)
                {
                    // e.Position indexes this list directly because the adapter was built on the
                    // same list, placeholder included. For example, tapping row 0 shows "(none) -
                    // " and sets TaxTypeID to null, and a row with Id 7 sets TaxTypeID to 7. The
                    // agency-type choice is stored in TaxTypeID.
                    var parsedItem = agencyTypeList.ElementAt(e.Position);
                    editText.Text = parsedItem.Code + " - " + parsedItem.Description;
                    if (parsedItem.Id == null || Convert.ToInt32(parsedItem.Id) < 0) taxNotice.TaxTypeID = null;
                    else taxNotice.TaxTypeID = Convert.ToInt32(parsedItem.Id);
                }
                else
                {
                    var parsedItem = taxCodeList.ElementAt(e.Position);
                    editText.Text = parsedItem.TaxCode1 + " - " + parsedItem.Description;
                    // Any negative id, including the -1 placeholder, is stored as null, and any
                    // other id is copied as is.
                    if (parsedItem.TaxCodeID < 0) taxNotice.TaxCodeID = null;
                    else taxNotice.TaxCodeID = parsedItem.TaxCodeID;
                }

                dlgAlert.Cancel();
            });
        }

        public void Show()
        {
            if (!context.IsFinishing)
            {
                var window = dlgAlert.Window;
                // The values -1 and -2 are the platform's MATCH_PARENT and WRAP_CONTENT. The
                // window spans the full width, and its height follows the content.
                window.SetLayout(-1, -2); //Ugly but required, wrap_content depresses listview by 100px
                dlgAlert.Show();
            }
        }

        public void Close()
        {
            // Close dismisses through UITools.SafelyDismissDialog with the activity, whereas a row
            // tap calls Cancel on the dialog directly.
            UITools.SafelyDismissDialog(context, dlgAlert);
        }
    }
}
