/*
 * Lists the strings of an array as bold rows from CustomDialogTextViewLayout and copies a string
 * into the given EditText as a side effect of lookups. Both GetItem and GetItemId write the string
 * at the requested position into relationshipEditText, so any caller asking for an item or its id,
 * such as a click listener, fills that field.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using System.Linq;
    using global::Android.App;
    using global::Android.Graphics;
    using global::Android.Views;
    using global::Android.Widget;

    using ZalroTro.Mobile.Android.Tools;

    public class CustomDialogAdapter : BaseAdapter
    {
        private string[] emergencyContactEditActivity;
        private Activity context;
        private EditText relationshipEditText;

        public CustomDialogAdapter(Activity context, string[] emergencyContactEditActivity, EditText relationshipEditText)
        {
            this.emergencyContactEditActivity = emergencyContactEditActivity;
            this.context = context;
            this.relationshipEditText = relationshipEditText;
        }

        /// <summary>
        /// LINQ Count on the array gives its length, so an empty array shows no rows.
        /// </summary>
        public override int Count => emergencyContactEditActivity.Count();

        public override Java.Lang.Object GetItem(int position)
        {
            relationshipEditText.Text = emergencyContactEditActivity[position];
            return emergencyContactEditActivity[position];
        }

        public override long GetItemId(int position)
        {
            relationshipEditText.Text = emergencyContactEditActivity[position];
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A new row is inflated on every call, so its text and font are set fresh each time.
            view = context.LayoutInflater.Inflate(Resource.Layout.CustomDialogTextViewLayout, null);
            TextView textView = view.FindViewById<TextView>(Resource.Id.CustomDialogTextView);
            textView.Text = emergencyContactEditActivity[position];
            textView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            return view;
        }
    }
}
