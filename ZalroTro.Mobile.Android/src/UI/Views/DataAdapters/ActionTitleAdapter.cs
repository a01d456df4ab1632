/*
 * Feeds a list with one bold row per ActionTitle, showing its Title and running its Action when
 * the row's text is tapped. Rows come from CustomDialogTextViewLayout and are inflated anew on
 * each GetView call.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using System.Collections.Generic;
    using System.Linq;

    using global::Android.App;
    using global::Android.Graphics;
    using global::Android.Views;
    using global::Android.Widget;

    using ZalroTro.Mobile.Android.Tools;

    public class ActionTitleAdapter : BaseAdapter
    {
        private Activity context;
        private List<ActionTitle> actionTitles;

        public ActionTitleAdapter(List<ActionTitle> actionTitles, Activity context)
        {
            this.actionTitles = actionTitles;
            this.context = context;
        }

        public override int Count => actionTitles.Count;

        /// <summary>
        /// Hands back the entry's Title string, which converts to a Java object for the list;
        /// ElementAt throws for a position outside the list.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return actionTitles.ElementAt(position).Title;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            view = context.LayoutInflater.Inflate(Resource.Layout.CustomDialogTextViewLayout, null);
            TextView textView = view.FindViewById<TextView>(Resource.Id.CustomDialogTextView);
            // The handler reads actionTitles at tap time using the captured position, so tapping
            // row 2 runs whatever entry sits at index 2 at that moment.
            textView.Click += (a, b) =>
            {
                actionTitles.ElementAt(position).Action();
            };
            textView.Text = actionTitles.ElementAt(position).Title;
            textView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            return view;
        }
    }
}
