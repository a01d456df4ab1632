/*
 * Supplies the rows of a country list from a CountryCodes instance, and each row shows a country
 * name, its international dial code and its flag. The constructor decodes every country's image
 * bytes into a bitmap once, in AllCountries enumeration order. GetView can then pick each row's
 * bitmap by position instead of decoding it again. This pairing holds only while AllCountries
 * yields the same countries in the same order on every enumeration. GetItem and GetItemId both
 * return the row position itself, not a country.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class FlagCustomDialogAdapter : BaseAdapter
    {
        private Activity _context;
        private CountryCodes _sharedCountryCodes;
        /// <summary>
        /// Decoded flags, index-aligned with AllCountries: entry i belongs to the i-th country.
        /// </summary>
        private List<Bitmap> _flagBitmaps;
        public FlagCustomDialogAdapter(Activity context, CountryCodes sharedCountryCodes)
        {
            _context = context;
            _sharedCountryCodes = sharedCountryCodes;
            _flagBitmaps = new List<Bitmap>();

            foreach (var a in _sharedCountryCodes.AllCountries)
            {
                var imageBitmap = ImageHelper.ByteArrayToBitmap(a.Image);
                _flagBitmaps.Add(imageBitmap);
            }
        }

        public override int Count
        {
            get
            {
                // Both branches return the same count, so an empty AllCountries simply gives zero
                // rows.
                if (_sharedCountryCodes.AllCountries.Count() == 0)
                    return 0;
                else
                    return _sharedCountryCodes.AllCountries.Count();
            }
        }

        /// <summary>
        /// Returns the boxed position, so callers must look the country up in AllCountries
        /// themselves.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A new row is inflated on every call, and the convertView value assigned just above
            // is overwritten.
            view = _context.LayoutInflater.Inflate(Resource.Layout.CountryFlagListViewCell, null);

            // The three ElementAt calls at the same position read the name, dial code and image of
            // one country.
            var countryFlag = _sharedCountryCodes.AllCountries.ElementAt(position).Image;
            var country = _sharedCountryCodes.AllCountries.ElementAt(position).CountryName;
            var code = _sharedCountryCodes.AllCountries.ElementAt(position).InternationalDialCode;
            var countryTV = view.FindViewById<TextView>(Resource.Id.countryTV);
            var codeTV = view.FindViewById<TextView>(Resource.Id.codeTV);
            var flagIV = view.FindViewById<ImageView>(Resource.Id.flagIV);

            countryTV.Text = country;
            codeTV.Text = code;

            // Uses the bitmap cached by the constructor at the same index, so the image bytes are
            // not decoded per row.
            flagIV.SetImageBitmap(_flagBitmaps.ElementAt(position));
            countryTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            codeTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            return view;
        }
    }
}
