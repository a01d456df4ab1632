/*
 * Adapts a list of year-end payroll forms for an Android list widget, turning each entry into a
 * row that shows its file name, description and year in the app's fonts. A row is built the first
 * time its position is asked for and then kept in a dictionary, so later requests for that
 * position return the same view object.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.DataAdapters
{
    public class YearEndFormsDataAdapter : BaseAdapter<YearEndPayrollForm>
    {
        private readonly Activity _activity;
        private readonly List<YearEndPayrollForm> _yearEndFormsList;

        /// <summary>
        /// Holds one inflated row per position for the adapter's lifetime; entries are never
        /// removed, so a list of 30 forms ends up holding 30 views.
        /// </summary>
        private Dictionary<int, View> views;

        public YearEndFormsDataAdapter(Activity activity, List<YearEndPayrollForm> yearEndFormsList)
        {
            _activity = activity;
            _yearEndFormsList = yearEndFormsList;
            views = new Dictionary<int, View>();
        }

        public override int Count
        {
            get
            {
                return _yearEndFormsList.Count;
            }
        }

        public override YearEndPayrollForm this[int position]
        {
            get
            {
                return _yearEndFormsList[position];
            }
        }

        public YearEndPayrollForm GetItemAtPosition(int position)
        {
            return _yearEndFormsList[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The recycled convertView is not used: a position missing from the cache is inflated
            // and filled once, and later calls return the cached view showing the values read at
            // that first call.
            if (!views.ContainsKey(position))
            {
                View view = this._activity.LayoutInflater.Inflate(Resource.Layout.YearEndPayrollFormsItem, null);
                TextView fileName = view.FindViewById<TextView>(Resource.Id.txtFileName);
                TextView description = view.FindViewById<TextView>(Resource.Id.txtDescription);
                TextView year = view.FindViewById<TextView>(Resource.Id.txtYear);

                fileName.Text = _yearEndFormsList[position].FileName;
                description.Text = _yearEndFormsList[position].Description;
                // Year is read with a null-conditional, so a missing year gives null text instead
                // of throwing.
                year.Text = _yearEndFormsList[position].Year?.ToString();

                fileName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                year.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                views[position] = view;
            }

            return views[position];
        }


    }
}
