/*
 * Builds a two-column grid of report category tiles, one per value of the category enum, and
 * rebuilds it whenever the search text changes. Opening the view also starts a background sync of
 * the report list using the stored user name, password and user type. Tapping a tile starts the
 * category screen with the category's numeric value and a title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Shared;
using WebService;
using Category = ZalroTro.Presentation.Mobile.Enums.ReportCategory;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The supervisor's REPORTS screen: one tile per report category, filtered by the search
    /// text. A tile opens ReportCategory with the category number as "ParentPosition". The
    /// report list is brought up to date from the server when the screen opens.
    /// </summary>
    public class ReportListFragment : global::Android.App.Fragment
    {
        private Activity mActivity;
        private View mView;
        private RecyclerView reportsRecyclerView;
        private EditText txtSearch;
        private GridLayoutManager layoutManager;

        /// <summary>
        /// The activity is stored for OnCreateView and the callbacks, which all use it. The toggle
        /// handler casts it to IOpenSideMenu, so the host activity must implement that interface.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.ReportListFragment, container, false);

                var btnToggle = mView.FindViewById<Button>(Resource.Id.btnToggle);
                txtSearch = mView.FindViewById<EditText>(Resource.Id.txtSearch);
                reportsRecyclerView = mView.FindViewById<RecyclerView>(Resource.Id.reportsRecyclerView);

                // Two columns. ShowCategories passes this same manager to every new adapter it
                // builds.
                layoutManager = new GridLayoutManager(mActivity, 2);
                reportsRecyclerView.SetLayoutManager(layoutManager);
                ShowCategories();

                btnToggle.Click += (a, b) => Helper.Debounce(() => ((IOpenSideMenu)mActivity).OpenSideMenu());
                // Each keystroke replaces the adapter with a new one built from the whole enum and
                // the current text, so no filtered state carries over between changes.
                txtSearch.TextChanged += (a, b) => ShowCategories();

                new ReportsListSyncTask(mActivity, new MyTimeCardService()).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            });

            return mView;
        }

        private void ShowCategories()
        {
            // Each tile's callback captures its own category from the lambda parameter, so tapping
            // a tile opens that tile's category.
            var items = Enum.GetValues(typeof(Category)).Cast<Category>()
                .Select(category => new SupervisorItemMenu(null, category.ToString(), () => OpenCategory(category), false))
                .ToList();
            reportsRecyclerView.SetAdapter(new ReportsAdapter(mActivity, items, layoutManager, txtSearch.Text));
        }

        private void OpenCategory(Category category)
        {
            var intent = new global::Android.Content.Intent();
            intent.SetClass(mActivity, typeof(ReportCategory));
            intent.PutExtra("ParentPosition", (int)category);
            // Only MyReports and EmployeeSelfService get a spaced title. Every other category's
            // title is its enum name exactly as written.
            intent.PutExtra("TopLable", category == Category.MyReports ? "My Reports"
                : category == Category.EmployeeSelfService ? "Employee Self-Service" : category.ToString());
            StartActivity(intent);
        }
    }
}
