/*
 * Shows a list of employee dependents as swipeable rows, where the front shows name, relationship,
 * date of birth and a masked SSN, and the back shows a delete icon. OnCreateViewHolder inflates a
 * row, and the holder looks up its child views once. OnBindListViewHolder fills those views and
 * attaches a touch handler that opens DependentDetailActivity with the dependent as JSON.
 * OnBindSwipeContentHolder rebuilds the delete icon, passes the row position to the caller's
 * callback, then refreshes the list. Rows are looked up by position in the caller's own list
 * object, which is also given to the base constructor.
 */
#region --using--

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.Tools;
using Com.Telerik.Widget.List;
using Android.Support.V7.Widget;
using static ZalroTro.Presentation.Mobile.Enums;
using Android.Text;
using Newtonsoft.Json;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Android.UI.Activities;
using AndroidOS = global::Android.OS;

#endregion

namespace ZalroTro.Mobile.Android.DataAdapters
{
    /// <summary>
    /// Swipeable list of dependents; swiping a row reveals a delete icon that reports the row
    /// position to the caller's callback.
    /// </summary>
    public class DependentsListAdapter : ListViewAdapter
    {
        /// <summary>
        /// Used to inflate rows, start the detail activity and convert dp to pixels.
        /// </summary>
        private readonly Activity _activity;
        /// <summary>
        /// The same list object the caller passed in, so positions index into the caller's data.
        /// </summary>
        private readonly List<EmployeeDependent> _dependentsList;
        private Dictionary<int, View> views;

        /// <summary>
        /// Receives the bound row position when the delete icon is tapped; this adapter removes
        /// nothing itself.
        /// </summary>
        private Action<int> DependentsListView_BackViewClicked { get; }

        public DependentsListAdapter(Activity activity, List<EmployeeDependent> dependentsList, Action<int> dependentsListView_BackViewClicked) : base(dependentsList)
        {
            _activity = activity;

            _dependentsList = dependentsList;
            views = new Dictionary<int, View>();
            DependentsListView_BackViewClicked = dependentsListView_BackViewClicked;
        }

        /// <summary>
        /// The List indexer throws ArgumentOutOfRangeException for a position outside the list.
        /// </summary>
        public EmployeeDependent GetItemAtPosition(int position)
        {
            return _dependentsList[position];
        }

        public override long GetItemId(int position)
        {
            // The ID is the position, so IDs shift when a dependent is removed.
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = _activity.LayoutInflater.Inflate(Resource.Layout.DependentListItem, null);
            // The holder resolves its child views in its constructor, so later binds only set
            // their content.
            DependentItemViewHolder holder = new DependentItemViewHolder(itemView);
            return holder;
        }

        public override void OnBindListViewHolder(ListViewHolder viewHolder, int position)
        {
            // Holders come from OnCreateViewHolder, which creates only this type.
            DependentItemViewHolder item_viewHolder = viewHolder as DependentItemViewHolder;

            // Fonts are set on every bind as well as the text, because holders are reused across
            // rows.
            item_viewHolder.DependentName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            item_viewHolder.DependentRelationship.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            item_viewHolder.DependentDOB.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            item_viewHolder.DependentSSN.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


            // The label is bold HTML, and the names are added as they are; a null name adds
            // nothing to the string.
            item_viewHolder.DependentName.TextFormatted = Html.FromHtml("<b>Name:</b> " + _dependentsList[position].FirstName + " " + _dependentsList[position].LastName);
            // Each optional field sets its Visibility in both branches, because a reused holder
            // keeps the state left by its previous row.
            if (_dependentsList[position].Relationship.HasValue)
            {
                // Value 2 is shown as "Domestic Partner"; other values use their
                // DependentRelationShip name.
                var relationShip = _dependentsList[position].Relationship.HasValue ? _dependentsList[position].Relationship.Value == 2 ? "Domestic Partner" : ((DependentRelationShip)_dependentsList[position].Relationship.Value).ToString() : "";
               
                item_viewHolder.DependentRelationship.TextFormatted = Html.FromHtml(relationShip);
                item_viewHolder.DependentRelationship.Visibility = ViewStates.Visible;
            }
            else
            {
                item_viewHolder.DependentRelationship.Visibility = ViewStates.Gone;
            }

            //DOB
            if (_dependentsList[position].DateOfBirth.HasValue)
            {
                // ToShortDateString formats the date using the current culture.
                item_viewHolder.DependentDOB.TextFormatted = Html.FromHtml("<b>DOB:</b> " + _dependentsList[position].DateOfBirth.Value.ToShortDateString());
                item_viewHolder.DependentDOB.Visibility = ViewStates.Visible;
            }
            else
            {
                item_viewHolder.DependentDOB.Visibility = ViewStates.Gone;
            }

            //SSN
            if (!string.IsNullOrWhiteSpace(_dependentsList[position].SSN))
            {
                // Keeps the last four characters and stars the rest, then adds dashes, e.g.
                // 123456789 becomes *****6789, then ***-**6789, then ***-**-6789. Needs at least
                // four characters.
                var ssn = new string('*', _dependentsList[position].SSN.Length - 4) + _dependentsList[position].SSN.Substring(_dependentsList[position].SSN.Length - 4);

                // After masking, the string has at least four characters, so the first dash is
                // always added. A four-character SSN 1234 becomes 123-4, which has only five
                // characters, so no second dash is added.
                if (ssn.Length >= 3)
                {
                    ssn = ssn.Insert(3, "-");
                    if (ssn.Length >= 6)
                    {
                        ssn = ssn.Insert(6, "-");
                    }
                }


                item_viewHolder.DependentSSN.TextFormatted = Html.FromHtml("<b>SSN:</b> " + ssn);
                item_viewHolder.DependentSSN.Visibility = ViewStates.Visible;
            }
            else
            {
                item_viewHolder.DependentSSN.Visibility = ViewStates.Gone;
            }

            // Detaching the previous handler keeps one handler per holder; otherwise each rebind
            // would add another launch to a single press.
            if (item_viewHolder.EditTouchHandler != null)
                item_viewHolder.DependentEditView.Touch -= item_viewHolder.EditTouchHandler;
            item_viewHolder.EditTouchHandler = (o, e) =>
            {
                // Acting only on Down means one press opens the detail once. The dependent travels
                // as JSON with view type 2.
                if (e.Event.Action == MotionEventActions.Down)
                {
                    Helper.Debounce(delegate
                    {
                        Intent intent = new Intent();
                        intent.SetClass(_activity, typeof(DependentDetailActivity));
                        intent.PutExtra("EmployeeDependentViewType", 2);
                        // The dependent is serialized when the touch happens, using the position
                        // captured at bind time.
                        intent.PutExtra("EmployeeDependent", JsonConvert.SerializeObject(_dependentsList[position]));

                        _activity.StartActivity(intent);
                    });
                }
            };
            item_viewHolder.DependentEditView.Touch += item_viewHolder.EditTouchHandler;
        }

        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // The casts assume the row root is a RelativeLayout whose child at index 1 is a
            // LinearLayout.
            RelativeLayout view = (RelativeLayout)holder.ItemView;
            // The second child of the row is the back view revealed by swiping.
            LinearLayout linBack = (LinearLayout)view.GetChildAt(1);

            LinearLayout.LayoutParams lParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            ImageView imgDelete = new ImageView(view.Context);

            lParams.Gravity = GravityFlags.Center;
            // The 15 dp margin is converted to pixels for the screen density.
            lParams.RightMargin = Helper.ConvertDpToPixel(_activity, 15);

            imgDelete.LayoutParameters = lParams;
            imgDelete.SetImageResource(Resource.Drawable.ic_delete_dependent);
            // A new ImageView is made on each bind, so its click handler never builds up on a
            // reused view.
            imgDelete.Click += (object sender, EventArgs e) => Helper.Debounce(delegate
           {
               // remove from list
               DependentsListView_BackViewClicked(position);
               // Refreshes the list after the callback has dealt with the row at the position
               // bound here.
               NotifyDataSetChanged();
           });

            // Cleared first so a rebound holder does not gather several delete icons.
            linBack.RemoveAllViews();
            linBack.AddView(imgDelete);
        }

        /// <summary>
        /// Holds the views of one dependent row and the touch handler most recently attached to it.
        /// </summary>
        public class DependentItemViewHolder : ListViewHolder
        {
            public TextView DependentName { get; set; }
            public TextView DependentRelationship { get; set; }
            public TextView DependentDOB { get; set; }
            public TextView DependentSSN { get; set; }
            public RelativeLayout DependentEditView { get; set; }            
            public RelativeLayout FrontView { get; set; }
            /// <summary>
            /// Internal so the adapter can detach the old handler before attaching a new one.
            /// </summary>
            internal EventHandler<View.TouchEventArgs> EditTouchHandler { get; set; }

            public DependentItemViewHolder(View view) : base(view)
            {
                DependentName = view.FindViewById<TextView>(Resource.Id.dependentName);
                DependentRelationship = view.FindViewById<TextView>(Resource.Id.dependentRelationship);
                DependentDOB = view.FindViewById<TextView>(Resource.Id.dependentDob);
                DependentSSN = view.FindViewById<TextView>(Resource.Id.dependentSSN);
                // The edit target is the view with id frontView, while FrontView holds
                // rowFrontView; touches on frontView open the detail.
                DependentEditView = view.FindViewById<RelativeLayout>(Resource.Id.frontView);
                FrontView = view.FindViewById<RelativeLayout>(Resource.Id.rowFrontView);
            }
        }

    }
}
