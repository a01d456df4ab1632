/*
 * Shows an employee's benefits: cost and contribution totals plus a grouped, collapsible list of
 * benefit plans, with a separate layout for supervisors. OnCreate inflates the layout, shows a
 * loading dialog and builds an EmBenefitsController, passing this activity as its IPresenterView.
 * SetupLayout must run before SetupFonts, SetupActions and SetupValues, because those methods use
 * the views it looks up. SetupValues copies a BenefitsModel into the text views and hands it to
 * LoadBenefits, which shows either the plan list or an empty state. Picking a plan type in the
 * popup builds a new controller for that type, and the same view then shows the new data.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Controllers.Benefits;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.SwagProxy;
using Com.Telerik.Widget.List;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// Fixed to portrait with no title bar; the layout supplies its own title and buttons.
    /// </summary>
    [Activity(Label = "SvBenefitsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SvBenefitsActivity : Activity, IPresenterView
    {
        /// <summary>
        /// One logger is shared by every instance; start and finish entries are turned off, so it
        /// records only what CatchAndLog reports.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger(nameof(SvBenefitsActivity)) { LogStart = false, LogFinish = false };

        private Button _backButton;
        private Button _hamburgerMenuButton;

        private TextView _title;
        /// <summary>
        /// These views belong to the employee summary; the _sv fields below are their counterparts
        /// in the supervisor summary.
        /// </summary>
        private TextView _wegotyoucoveredTV, _totalCostTV, _totalCostValueTV;
        private TextView _employeeContributionTV, _employeeContributionValueTV, _companyContributionTV, _companyContributionValueTV;
        private TextView _emptyState1, _emptyState2;
        private TextView _benefitEmptyState1, _benefitEmptyState2;

        private TextView _svEmployeeContributionTV;
        private TextView _svEmployeeContributionValueTV;
        private TextView _svCompanyContributionTV;
        private TextView _svCompanyContributionValueTV;

        private TextView _svTotalCostTV;
        private TextView _svTotalCostValueTV;

        private TextView _svBenefitsTypeTV;
        private LinearLayout _myBenefitsLL, _emBenefitsLL, _svbenefitsLL;
        private LinearLayout _tabLL;

        /// <summary>
        /// A new controller replaces this one each time a plan type is picked from the popup; this
        /// class does nothing else with the old one.
        /// </summary>
        private EmBenefitsController _benefits;

        private RelativeLayout _benefitEmptyStateRL;
        private RelativeLayout _svBenefitsTypeRL;

        private RadListView _benefitsELV;

        private ListView _typeListView;

        private NestedScrollView _benefitsNSV;
        private CustomProgressDialog _progressDialog;

        /// <summary>
        /// The popup and its view are built on the first tap of the type selector and then reused;
        /// _popupView being null means they have not been built yet.
        /// </summary>
        private PopupWindow _popup;
        private View _popupView;

        /// <summary>
        /// Kept across loads so that LoadBenefits can set the existing adapter again instead of
        /// building a new one.
        /// </summary>
        public EmployeeBenefitsExpandableAdapter _adapter;

        /// <summary>
        /// Built together with the adapter and used by Event_PreDraw to collapse the groups.
        /// </summary>
        private CollapsibleGroupsBehavior _collapsibleGroupsBehavior;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                // The log context holds the serialized saved-instance bundle, or null on a first
                // launch, and a step marker for this stage of creation.
                _logger.CatchAndLog(nameof(SvBenefitsActivity) + ".OnCreate", new { Bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 1 }, () =>
                {
                    base.OnCreate(savedInstanceState);
                    SetContentView(Resource.Layout.BenefitsLayout);

                    // The dialog stays up until SetupValues hides it after the data has been
                    // bound.
                    _progressDialog = new CustomProgressDialog(this, BenefitsStrings.Benefits_LoadingBenefits);
                    _progressDialog.Show();

                    // The EmployeeID intent extra reads as -1 when it is missing. The first load
                    // always asks for the Current plan type.
                    _benefits = new EmBenefitsController(
                        (IPresenterView)this,
                        GlobalContext.IsSupervisor,
                        Intent.GetIntExtra("EmployeeID", -1), BenefitPlansViewType.Current);
                });
            });
        }

        public void SetupLayout()
        {
            _hamburgerMenuButton = FindViewById<Button>(Resource.Id.hamburgerMenu);
            _title = FindViewById<TextView>(Resource.Id.title);
            _wegotyoucoveredTV = FindViewById<TextView>(Resource.Id.wegotyoucovered);
            _totalCostTV = FindViewById<TextView>(Resource.Id.totalcost);
            _totalCostValueTV = FindViewById<TextView>(Resource.Id.total_cost);
            _employeeContributionTV = FindViewById<TextView>(Resource.Id.empcontribution);
            _employeeContributionValueTV = FindViewById<TextView>(Resource.Id.emp_contribution);
            _companyContributionTV = FindViewById<TextView>(Resource.Id.compcontribution);
            _companyContributionValueTV = FindViewById<TextView>(Resource.Id.comp_contribution);
            _benefitsELV = FindViewById<RadListView>(Resource.Id.benefits_listview);
            _myBenefitsLL = FindViewById<LinearLayout>(Resource.Id.mybenefits);
            _benefitsNSV = FindViewById<NestedScrollView>(Resource.Id.nsv_benefits);
            _emptyState1 = FindViewById<TextView>(Resource.Id.empty_state1);
            _emptyState2 = FindViewById<TextView>(Resource.Id.empty_state2);
            _emBenefitsLL = FindViewById<LinearLayout>(Resource.Id.empbenefits);
            _benefitEmptyState1 = FindViewById<TextView>(Resource.Id.benefitemptystate1);
            _benefitEmptyState2 = FindViewById<TextView>(Resource.Id.benefitemptystate2);
            _benefitEmptyStateRL = FindViewById<RelativeLayout>(Resource.Id.benefitemptystate);
            _backButton = FindViewById<Button>(Resource.Id.btn_back);
            _tabLL = FindViewById<LinearLayout>(Resource.Id.tabLL);
            _svbenefitsLL = FindViewById<LinearLayout>(Resource.Id.supervisorBenefits);
            _svEmployeeContributionTV = FindViewById<TextView>(Resource.Id.tv_supervisor_emp_contribution_desc);
            _svEmployeeContributionValueTV = FindViewById<TextView>(Resource.Id.tv_supervisor_emp_contribution_value);
            _svCompanyContributionTV = FindViewById<TextView>(Resource.Id.tv_supervisor_comp_contribution_desc);
            _svCompanyContributionValueTV = FindViewById<TextView>(Resource.Id.tv_supervisor_comp_contribution_value);
            _svTotalCostTV = FindViewById<TextView>(Resource.Id.tv_supervisor_total_cost_desc);
            _svTotalCostValueTV = FindViewById<TextView>(Resource.Id.tv_supervisor_total_cost_value);
            _svBenefitsTypeTV = FindViewById<TextView>(Resource.Id.tv_supervisor_benefits_type);
            _svBenefitsTypeRL = FindViewById<RelativeLayout>(Resource.Id.sv_benefit_type_rl);

            // For supervisors, this hides the hamburger menu, the employee summary and the tab
            // bar, and shows a back button and the supervisor summary. For everyone else the
            // layout's own visibilities stay as they are.
            if (GlobalContext.IsSupervisor)
            {
                _hamburgerMenuButton.Visibility = ViewStates.Gone;
                _emBenefitsLL.Visibility = ViewStates.Gone;
                _tabLL.Visibility = ViewStates.Gone;
                _backButton.Visibility = ViewStates.Visible;
                _svbenefitsLL.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Every view used here is looked up in SetupLayout, so calling this before SetupLayout
        /// would fail with a null reference.
        /// </summary>
        public void SetupFonts()
        {
            _title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _wegotyoucoveredTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _totalCostTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            _totalCostValueTV.SetTypeface(ZalroTroFonts.CeraProBold(), TypefaceStyle.Normal);
            _employeeContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _employeeContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            _companyContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _companyContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            _emptyState1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyState2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _benefitEmptyState1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _benefitEmptyState2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _svEmployeeContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _svEmployeeContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            _svCompanyContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _svCompanyContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            _svTotalCostTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            _svTotalCostValueTV.SetTypeface(ZalroTroFonts.CeraProBold(), TypefaceStyle.Normal);
            _svBenefitsTypeTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        public void SetupActions()
        {
            // Debounced by 350 ms so that quick repeated taps end in a single Finish.
            _backButton.Click += (a, b) => Helper.Debounce(() => Finish(), 350);

            // A tap on the type selector toggles the popup: it hides the popup if it is showing,
            // otherwise it builds the popup if needed and then shows it.
            _svBenefitsTypeRL.Click += (a, b) => Helper.Debounce(() =>
            {
                if (this._popup != null && this._popup.IsShowing)
                {
                    this._popup.Dismiss();
                }
                else
                {
                    // The popup, its adapter and its item-click handler are set up only once.
                    // Because of this, later taps add no second handler.
                    if (this._popupView == null)
                    {
                        _popupView = LayoutInflater.Inflate(Resource.Layout.BenefitTypeOverlay, null);
                        // The focusable flag together with OutsideTouchable lets a touch outside
                        // the popup dismiss it.
                        _popup = new PopupWindow(_popupView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent, true);
                        _popup.Focusable = true;
                        _popup.OutsideTouchable = true;
                        _typeListView = _popup.ContentView.FindViewById<ListView>(Resource.Id.elv_benefit_types);
                        _typeListView.Adapter = new BenefitTypeListAdapter(this);
                        _typeListView.ItemsCanFocus = false;
                    _typeListView.ItemClick += (sender, e) => Helper.Debounce(() =>
                    {
                        // The list is looked up again through the popup's content view, which is
                        // the same view stored in _typeListView.
                        var lv = this._popup.ContentView.FindViewById<ListView>(Resource.Id.elv_benefit_types);
                        var selectedType = ((BenefitTypeListAdapter)lv.Adapter).GetItemAtPosition(e.Position);

                        // SearchByListAdapter.searchByDictionary is a static map from row position
                        // to row view. Every row is reset to silver and then the picked row is set
                        // to black. The map must hold an entry for e.Position, or the indexer
                        // throws.
                        if (SearchByListAdapter.searchByDictionary != null && SearchByListAdapter.searchByDictionary.Any())
                        {
                            foreach (var item in SearchByListAdapter.searchByDictionary)
                            {
                                item.Value.FindViewById<TextView>(Resource.Id.benefittype).SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.icon_dark_silver)));
                            }
                            var searchByTV = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.benefittype);
                            searchByTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.font_black)));
                        }
                        _svBenefitsTypeTV.Text = selectedType;
                        // The row position is cast straight to BenefitPlansViewType, so the order
                        // of the list must match the enum's numeric values. For example, tapping
                        // row 0 asks for the enum member whose value is 0.
                        _benefits = new EmBenefitsController(
                            (IPresenterView)this, 
                            GlobalContext.IsSupervisor,
                            Intent.GetIntExtra("EmployeeID", -1), 
                            (BenefitPlansViewType)e.Position);
                        _popup.Dismiss();
                    }, 350);
                    }
                    // ShowAsDropDown places the popup at the anchor's bottom-left corner plus
                    // these offsets. With an anchor 60 px tall, the y offset is -75, so the
                    // popup's top sits 15 px above the anchor's top and the popup covers the
                    // selector, shifted 20 px to the right.
                    _popup.ShowAsDropDown(_svBenefitsTypeRL, 20, -(_svBenefitsTypeRL.Height + 15));
                }
            }, 350);
        }

        /// <summary>
        /// The model is cast with "as", so any type other than BenefitsModel gives null, and the
        /// first read of bm throws. The work is posted to the UI thread so that this method can be
        /// called from any thread.
        /// </summary>
        public void SetupValues<T>(T model) where T : class
        {
            RunOnUiThread(() =>
            {
                var bm = model as BenefitsModel;
                _title.Text = BenefitsStrings.Benefits;
                _wegotyoucoveredTV.Text = BenefitsStrings.Benefits_WeGotYouCovered;
                _totalCostTV.Text = BenefitsStrings.Benefits_YourCost;
                _svEmployeeContributionTV.Text = BenefitsStrings.Benefits_EmployeeContributions;
                _svCompanyContributionTV.Text = BenefitsStrings.Benefits_CompanyContributions;
                _employeeContributionTV.Text = BenefitsStrings.Benefits_EmployeeContributions;
                _companyContributionTV.Text = BenefitsStrings.Benefits_CompanyContributions;
                _emptyState1.Text = BenefitsStrings.BenefitsQLE_NoLifeEvents;
                _emptyState2.Text = BenefitsStrings.BenefitsQLE_ToDisplayAtThisTime;
                _benefitEmptyState1.Text = BenefitsStrings.Benefits_NoBenefits;
                _benefitEmptyState2.Text = BenefitsStrings.Benefits_ToDisplayAtThisTime;
                _svTotalCostTV.Text = BenefitsStrings.BenefitsQLE_TotalMonthlyCost;
                
                _totalCostValueTV.Text = bm.TotalCostValue;
                _employeeContributionValueTV.Text = bm.EmployeeContributionsValue;
                _companyContributionValueTV.Text = bm.CompanyContributionsValue;

                // The supervisor label already reads as a monthly total, so the "/month" suffix is
                // removed; for example, "$120.00/month" becomes "$120.00".
                _svTotalCostValueTV.Text = bm.TotalCostValue.Replace("/month", "");
                _svEmployeeContributionValueTV.Text = bm.EmployeeContributionsValue;
                _svCompanyContributionValueTV.Text = bm.CompanyContributionsValue;

                // The list is filled before the dialog is hidden, so the loading indicator covers
                // the adapter setup.
                LoadBenefits(bm);

                this._progressDialog.Hide();
            });
        }

        private void LoadBenefits(BenefitsModel benefitsModel)
        {
            // The plan list is converted to Java objects for the list view's adapter; the
            // emptiness check below works on this converted list.
            var benefitsList = BenefitPlanEmployeeJavaObj.FromSwagToJavaObj(benefitsModel.BenefitPlanEmployee);

            // The type selector is shown on every load, even one with no plans, so that a
            // supervisor can still change the type.
            _svBenefitsTypeRL.Visibility = ViewStates.Visible;

            // With no plans, the list is hidden, the empty-state block is shown, and only the
            // summary that matches the current role is hidden.
            if (!benefitsList.Any())
            {
                _benefitsELV.RefreshDrawableState();
                _benefitsELV.Visibility = ViewStates.Gone;
                _benefitEmptyStateRL.Visibility = ViewStates.Visible;
                if (GlobalContext.IsSupervisor)
                {
                    _svbenefitsLL.Visibility = ViewStates.Gone;
                }
                else
                {
                    _emBenefitsLL.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                _benefitEmptyStateRL.Visibility = ViewStates.Gone;
                _benefitsELV.Visibility = ViewStates.Visible;

                if (GlobalContext.IsSupervisor)
                {
                    _svbenefitsLL.Visibility = ViewStates.Visible;
                }
                else
                {
                    _emBenefitsLL.Visibility = ViewStates.Visible;
                }
                
                // A new adapter is built only when none exists or the current one has no items.
                // Group, sort and collapse setup happens only on this path. Otherwise the existing
                // adapter is set on the list again.
                if(_adapter == null || _adapter.ItemCount == 0)
                {
                    _adapter = new EmployeeBenefitsExpandableAdapter(this, benefitsList, benefitsModel.Logos);

                    var groupDescriptor = new BenefitsGroupDescriptor();
                    _adapter.AddGroupDescriptor(groupDescriptor);

                    var sortDescriptor = new BenefitsSortGroupDescriptor();
                    _adapter.AddSortDescriptor(sortDescriptor);

                    _collapsibleGroupsBehavior = new CollapsibleGroupsBehavior();
                    _benefitsELV.AddBehavior(_collapsibleGroupsBehavior);
                    // The listener is given the adapter so it can respond when groups collapse or
                    // expand.
                    var expListener = new BenefitsCollapseListener(_adapter);
                    _collapsibleGroupsBehavior.AddListener(expListener);

                    _benefitsELV.SetAdapter(_adapter);
                }
                else
                {
                    _benefitsELV.SetAdapter(_adapter);
                }
                // Removing the handler before adding it keeps a single subscription when loads
                // come one after another.
                _benefitsELV.ViewTreeObserver.PreDraw -= Event_PreDraw;
                _benefitsELV.ViewTreeObserver.PreDraw += Event_PreDraw;
            }
        }

        /// <summary>
        /// Runs once, just before the next draw after a load, and collapses every group so the list
        /// starts folded. It then unsubscribes, so that later draws keep any groups the user has
        /// opened.
        /// </summary>
        private void Event_PreDraw(object sender, ViewTreeObserver.PreDrawEventArgs e)
        {
            _collapsibleGroupsBehavior.CollapseAll();
            _benefitsELV.ViewTreeObserver.PreDraw -= Event_PreDraw;
        }

        /// <summary>
        /// The title and message are ignored; the shared server-error prompt is shown, and
        /// tryAgainAction is passed on as its retry action.
        /// </summary>
        public void DataFetchError(string errorTitle, string errorMessage, Action tryAgainAction)
        {
            Helper.ServerErrorMessage(this, tryAgainAction);
        }
    }
}
