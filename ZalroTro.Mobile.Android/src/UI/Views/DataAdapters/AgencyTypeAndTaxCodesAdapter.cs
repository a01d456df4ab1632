/*
 * Feeds a list widget from one of two sources: agency-type lookups when that list is present,
 * otherwise tax codes. Every member makes the same null check on agencyTypeList, so the two lists
 * are never mixed and the tax-code list is read only when agencyTypeList is null. Each row shows
 * the code with a trailing dash on one line and the description on the next, both in the Cera
 * font.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Android.Tools;
using Android.Views;
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class AgencyTypeAndTaxCodesAdapter : BaseAdapter
    {
        private List<LookupEntity> agencyTypeList;
        private List<TaxCode> taxCodeList;
        private Activity context;
        private EditText editText;
        public AgencyTypeAndTaxCodesAdapter(Activity context, EditText editText, List<LookupEntity> agencyTypeList, List<TaxCode> taxCodeList)
        {
            this.context = context;
            this.editText = editText;
            this.agencyTypeList = agencyTypeList;
            this.taxCodeList = taxCodeList;
        }
        public override int Count
        {
            get
            {
                // With agencyTypeList null and three tax codes, Count is 3; if both lists are null
                // the tax-code branch throws.
                return agencyTypeList != null ? agencyTypeList.Count() : taxCodeList.Count();
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return agencyTypeList != null ? agencyTypeList.ElementAt(position).Id : taxCodeList.ElementAt(position).TaxCodeID;
        }
        public override long GetItemId(int position)
        {
            // The same Id or TaxCodeID is passed through Convert.ToInt32 and then widened to long,
            // so an id that cannot convert to an int throws here.
            return Convert.ToInt32(agencyTypeList != null ? agencyTypeList.ElementAt(position).Id : taxCodeList.ElementAt(position).TaxCodeID);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            view = context.LayoutInflater.Inflate(Resource.Layout.AgencyTypeAndTaxCodesListItem, null);
            TextView firstLineTV = view.FindViewById<TextView>(Resource.Id.firstLineTextView);
            TextView secondLineTV = view.FindViewById<TextView>(Resource.Id.secondLineTextView);
            // For a code of "AB" the first line reads "AB - ", and the description follows on the
            // second line.
            firstLineTV.Text = (agencyTypeList != null ? agencyTypeList.ElementAt(position).Code : taxCodeList.ElementAt(position).TaxCode1) + " - ";
            secondLineTV.Text = agencyTypeList != null ? agencyTypeList.ElementAt(position).Description : taxCodeList.ElementAt(position).Description;
            firstLineTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            secondLineTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            return view;
        }
    }
}
