/*
 * Feeds a swipeable Telerik list of employee requests in which position 0 is a header and the
 * later positions are requests. Binding picks the group or child section of each row by its
 * adapter position, and the child section shows the request date and the display name of its
 * request type. Swiping a non-header row puts one delete icon in its back view. Tapping that icon
 * reports the row position to the callback from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using static Android.Views.View;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    class DeletableRequestsDataSourceAdapter : ListViewDataSourceAdapter
    {
        Activity activity;
        List<EmployeeRequest> requestsList;
        Action<int> DeletableRequest_BackViewClicked;
        /// <summary>
        /// Uses only the first list in the dictionary; the base adapter receives a ToList copy
        /// while requestsList keeps the dictionary's own list.
        /// </summary>
        public DeletableRequestsDataSourceAdapter(Activity mActivity, Dictionary<int, List<EmployeeRequest>> deletableDataset, Action<int> deletableRequest_BackViewClicked) 
            : base (deletableDataset.Values.ElementAt(0).ToList())
        {
            activity = mActivity;
            requestsList = deletableDataset.Values.ElementAt(0);
            DeletableRequest_BackViewClicked = deletableRequest_BackViewClicked;
        }
        public override Com.Telerik.Widget.List.ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);
            View view = inflater.Inflate(Resource.Layout.ApprovalPendingHistoryListItem, parent, false);
            return new RequestRowViewHolder(view);
        }

        public EmployeeRequest GetItemByPosition(int position)
        {
            return requestsList[position];
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            // The entry is read before the header check, so even position 0 needs an entry in
            // requestsList; for the header row it is fetched but not shown.
            EmployeeRequest entityObj = requestsList.ElementAt(viewHolder.AdapterPosition);
            RequestRowViewHolder holder = viewHolder as RequestRowViewHolder;
            if (viewHolder.AdapterPosition == 0)
            {
                holder.GroupRL.Visibility = ViewStates.Visible;
                holder.ChildRL.Visibility = ViewStates.Gone;
                holder.AbsenceListtxtLeftLable.Text = "Pending";
                // Counts every entry except the one at position 0, so five entries give "4
                // Receipts".
                holder.AbsenceListtxRightLable.Text = (requestsList.Count - 1).ToString() + " Receipts";
                holder.AbsenceListtxtLeftLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.AbsenceListtxRightLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            }
            else
            {
                holder.GroupRL.Visibility = ViewStates.Gone;
                holder.ChildRL.Visibility = ViewStates.Visible;
                // ToLongDateString uses the current culture's long date pattern.
                holder.TxtBottomLable.Text = entityObj.Date.ToLongDateString();
                holder.TxtAbsencePolicyName.Text = DataContext.GetRequestDisplay(entityObj.RequestTypeId);
                holder.TxtAbsencePolicyName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.TxtBottomLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
        }

        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // Position 0 is the header and gets no delete icon.
            if (position != 0)
            {
                RelativeLayout mainView = (RelativeLayout)holder.ItemView;
                
                // The casts require the item root to be a RelativeLayout with a LinearLayout as
                // its second child; other layouts make them throw.
                LinearLayout layoutDelete = (LinearLayout)mainView.GetChildAt(1);

                LinearLayout.LayoutParams deleteBtnLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                ImageView deleteButton = new ImageView(mainView.Context);
                deleteBtnLayoutParams.Gravity = GravityFlags.Center;
                deleteBtnLayoutParams.SetMargins(Helper.ConvertDpToPixel(activity, 15f), 0, Helper.ConvertDpToPixel(activity, 15f), 0);
                deleteButton.LayoutParameters = deleteBtnLayoutParams;
                deleteButton.SetImageResource(Resource.Drawable.error);
                // The position captured at bind time is passed on. Unlike the absence adapter, no
                // NotifyDataSetChanged follows, so any refresh is left to the callback.
                deleteButton.Click += (sender, args) =>
                {
                    Helper.Debounce(() =>
                    {
                        DeletableRequest_BackViewClicked.Invoke(position);   
                    }, 350);                     
                };
                // Removing the old children first leaves exactly one delete icon after repeated
                // swipes.
                layoutDelete.RemoveAllViews();
                layoutDelete.AddView(deleteButton);
            }
        }

        public class RequestRowViewHolder : ListViewHolder
        {
            public TextView TxtBottomLable { get; set; }
            public TextView TxtAbsencePolicyName { get; set; }
            public TextView AbsenceListtxtLeftLable { get; set; }
            public TextView AbsenceListtxRightLable { get; set; }
            public RelativeLayout GroupRL { get; set; }
            public RelativeLayout ChildRL { get; set; }
            /// <summary>
            /// Finds the header and row widgets once per inflated view so that later binds reuse
            /// them.
            /// </summary>
            public RequestRowViewHolder(View view) : base(view)
            {
                TxtBottomLable = view.FindViewById<TextView>(Resource.Id.bottomLabel);
                TxtAbsencePolicyName = view.FindViewById<TextView>(Resource.Id.entity_name);
                AbsenceListtxtLeftLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxtLeftLabel);
                AbsenceListtxRightLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxtRightLabel);
                ChildRL = view.FindViewById<RelativeLayout>(Resource.Id.childRL);
                GroupRL = view.FindViewById<RelativeLayout>(Resource.Id.dateLayout);
            }
        }
    }

}
