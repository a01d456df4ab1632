/*
 * Builds a full-screen dialog listing country codes through FlagCustomDialogAdapter. Tapping a row
 * writes that country's dial code and flag bitmap into the text and image views the caller passed
 * in, then cancels the dialog. The Cancel button only runs the caller's cancelEvent through a 450
 * ms LeadingThrottle and does not dismiss the dialog itself. Setup runs inside
 * Helper.ActionWrapper, and Show applies the full-screen size before showing.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.Tools;
using Android.Content;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class FlagCustomDialog
    {
        private Activity _context;
        private ZalroTro.Mobile.Shared.CountryCodes _sharedCountryCodes;
        private Dialog _dlgAlert;
        private TextView _countryCodeTV;
        private ImageView _flagIV;

        public static int viewBySelection;

        public FlagCustomDialog(Activity context, Action cancelEvent, ZalroTro.Mobile.Shared.CountryCodes sharedCountryCodes, ImageView flagIV, TextView countryCodeTV)
        {
            Android.Helper.ActionWrapper(context, () =>
            {
                _context = context;
                _flagIV = flagIV;
                _countryCodeTV = countryCodeTV;

                // One throttle is created per dialog and captured by the cancel handler, so
                // repeated taps on Cancel share it.
                LeadingThrottle throttle = new LeadingThrottle(450);

                View view = context.LayoutInflater.Inflate(Resource.Layout.FlagCustomDialog, null);
                _sharedCountryCodes = sharedCountryCodes;

                _dlgAlert = new Dialog(context, Resource.Style.AlertDialog);

                TextView descriptionTxt = view.FindViewById<TextView>(Resource.Id.txtDescription);
                ListView listView = view.FindViewById<ListView>(Resource.Id.countryCodeListView);
                Button cancelButton = view.FindViewById<Button>(Resource.Id.cancelFlagButton);

                descriptionTxt.Text = CommonStrings.CountryCode;

                descriptionTxt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                cancelButton.Click += (a, b) =>
                {
                    throttle.Execute(cancelEvent);
                };

                listView.ItemClick += (o, e) =>
                {
                    // Row taps are debounced by 350 ms before the selection is applied.
                    Helper.Debounce(() => listView_ItemClick(e), 350);
                };

                FlagCustomDialogAdapter adapter = new FlagCustomDialogAdapter(context, _sharedCountryCodes);
                listView.Adapter = adapter;
                _dlgAlert.SetContentView(view);

                // setting dialog top
                _dlgAlert.Window.DecorView.Top = 100;
            });
        }

        /// <summary>
        /// The row position indexes AllCountries through ElementAt, so the adapter must list
        /// countries in the same order as AllCountries. The country's stored image bytes are
        /// converted to a bitmap for the flag view.
        /// </summary>
        void listView_ItemClick(AdapterView.ItemClickEventArgs e)
        {
            Android.Helper.ActionWrapper(_context, () =>
            {
                Country selectedCountry = _sharedCountryCodes.AllCountries.ElementAt(e.Position);
                _countryCodeTV.Text = selectedCountry.InternationalDialCode;
                Bitmap image = ImageHelper.ByteArrayToBitmap(selectedCountry.Image);
                ImageHelper.SetImageBitmap(_context, image, _flagIV);
                _dlgAlert.Cancel();
            });
        }

        public void Close()
        {
            UITools.SafelyDismissDialog(_context, _dlgAlert);
        }

        /// <summary>
        /// Unlike the copy dialog, this one sets its layout to fill both dimensions before Show,
        /// and does nothing if the activity is finishing.
        /// </summary>
        public void Show()
        {
            if (!_context.IsFinishing)
            {
                var window = _dlgAlert.Window;
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.MatchParent);
                _dlgAlert.Show();
            }
        }
    }
}
