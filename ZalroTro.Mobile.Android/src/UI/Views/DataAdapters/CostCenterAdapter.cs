/*
 * Shows cost-center entries as a RecyclerView grid in which each row pairs a title with its
 * current value. When not in view mode, tapping a row opens LookupEntityForm for a result and
 * passes the row position and title along with the current value. Each bound holder is recorded by
 * position in the public views dictionary, which lets outside code reach a row's widgets after
 * binding.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Android.Tools;
using Android.Content;
using AuditApp.Android;
using Android.Support.V4.Widget;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    class CostCenterAdapter : RecyclerView.Adapter
    {
        List<MenuEntity> ccList;
        GridLayoutManager layoutManager;
        Activity mActivity;
        bool inAdapter;
        /// <summary>
        /// Maps an adapter position to the holder last bound there; a recycled holder that is bound
        /// to a new position also stays under its old key.
        /// </summary>
        public Dictionary<int, CostCenterAdapterViewHolder> views = new Dictionary<int, CostCenterAdapterViewHolder>();
        bool isViewMode;
        public CostCenterAdapter(Activity mActivity, List<MenuEntity> ccList, GridLayoutManager layoutManager, bool isViewMode = false, bool inAdapter = false)
            : base()
        {
            this.ccList = ccList;
            this.layoutManager = layoutManager;
            this.mActivity = mActivity;
            this.inAdapter = inAdapter;
            this.isViewMode = isViewMode;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated without a parent, so the layout parameters on the XML root are not applied
            // by this call.
            View itemView = mActivity.LayoutInflater.Inflate(Resource.Layout.CostCenterItemLayout, null);
            CostCenterAdapterViewHolder viewHolder = new CostCenterAdapterViewHolder(itemView);
            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            MenuEntity entity = this.ccList[position];
            CostCenterAdapterViewHolder holder = viewHolder as CostCenterAdapterViewHolder;
            holder.DepartmentNameTV.Text = entity.Title;
            holder.DepartmentValueET.Text = entity.Description;
            holder.DepartmentNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DepartmentValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            // When inAdapter is true, the row gets a white background and its arrow is hidden.
            if (inAdapter)
            {
                holder.LL.SetBackgroundColor(Color.White);
                holder.ArrowIV.Visibility = ViewStates.Gone;
            }

            // The handler is kept on the holder so it can be detached before rebinding; without
            // this, a recycled row would collect one handler per bind and start several intents
            // per tap.
            if (holder.ClickHandler != null)
                holder.LL.Click -= holder.ClickHandler;
            holder.ClickHandler = null;
            if (!isViewMode)
            {
                holder.ClickHandler = (sender, args) =>
                {
                    // The tap goes through Helper.Debounce with 350 as its second argument, and
                    // request code 0 is used for the result.
                    Helper.Debounce(() =>
                    {
                        var intent = new Intent();
                        intent.SetClass(mActivity, typeof(LookupEntityForm));
                        // Position and entity are captured when the row is bound, so a later tap
                        // sends the values from that bind.
                        intent.PutExtra("ParentPosition", position);
                        intent.PutExtra("TopLable", entity.Title);
                        intent.PutExtra("ComesFromClass", "CostCenterAdapter");
                        // The placeholder text "Select" is sent as an empty string, so the form
                        // receives no preselected value; any other text is passed unchanged.
                        intent.PutExtra("Selected", holder.DepartmentValueET.Text == "Select" ? "" : holder.DepartmentValueET.Text);
                        mActivity.StartActivityForResult(intent, 0);
                    }, 350);                    
                };
                holder.LL.Click += holder.ClickHandler;
            }
            this.views[position] = holder;
        }

        public override int ItemCount
        {
            get
            {
                return ccList.Count;
            }
        }
    }

    public class CostCenterAdapterViewHolder : RecyclerView.ViewHolder
    {

        public TextView DepartmentNameTV;
        public TextView DepartmentValueET;
        public LinearLayout LL;
        public ImageView ArrowIV;
        public EventHandler ClickHandler;
        /// <summary>
        /// Looks up the four child views once per inflated item so that later binds reuse them;
        /// ClickHandler stays null until the adapter assigns it.
        /// </summary>
        public CostCenterAdapterViewHolder(View itemView) : base(itemView)
        {
            LL = itemView.FindViewById<LinearLayout>(Resource.Id.mainLinearLayout);
            DepartmentNameTV = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            DepartmentValueET = itemView.FindViewById<TextView>(Resource.Id.valueEditText);
            ArrowIV = itemView.FindViewById<ImageView>(Resource.Id.arrowImageView);
           
        }
    }
}
