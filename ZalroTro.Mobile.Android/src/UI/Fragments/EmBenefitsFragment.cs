/*
 * Shows an employee's benefit plans and qualified life events in one screen with two tabs, plus a
 * drop-down that switches which set of plans is loaded. OnAttach stores the host activity, and
 * OnCreateView then inflates the layout, opens a progress dialog and builds an
 * EmBenefitsController with this fragment as its IPresenterView. SetupLayout must run before
 * SetupFonts and SetupActions, because those two use the views it finds. SetupValues fills the
 * summary, builds the grouped plan list and closes the dialog from OnCreateView. Life events are
 * fetched on a pool thread and cached in fields, and the static _forceSync flag decides whether a
 * later visit refetches them or reuses the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Telerik.Android.Common;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters.BenefitsAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Controllers.Benefits;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using System.Runtime.CompilerServices;
using static Android.Widget.AdapterView;
using static Android.Views.ViewTreeObserver;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.BackgroundTasks.Benefits;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    [Obsolete]
    public class EmBenefitsFragment : Fragment, IPresenterView
    {
        /// <summary>
        /// Logger whose CatchAndLog wraps the body of OnCreateView; the initializer turns LogStart
        /// and LogFinish off.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger("EmBenefitsFragment") { LogStart = false, LogFinish = false };

        private View _view;
        private View _popupView;
        /// <summary>
        /// Fragment found under the "BENEFITS" tag in OnCreateView; each QualifiedLifeEventsAdapter
        /// receives it.
        /// </summary>
        private Fragment _frag;

        private Activity _activity;
        private Context _context;

        // Header
        private Button _hamburgerMenuButton;
        private Button _myBenefitsButton;
        private Button _lifeEventsButton;

        private ImageButton _addIB;

        private TextView _title;
        private TextView _wegotyoucoveredTV;
        private TextView _totalCostTV;
        private TextView _totalCostValueTV;
        private TextView _employeeContributionTV;
        private TextView _employeeContributionValueTV;
        private TextView _companyContributionTV;
        private TextView _companyContributionValueTV;

        private TextView _emptyState1;
        private TextView _emptyState2;
        private TextView _benefitEmptyState1;
        private TextView _benefitEmptyState2;
        private TextView _emBenefitsTypeTV;

        private ListView _typeListView;
        private ListView _lifeEventsLV;
        private PopupWindow _popup;
        private LinearLayout _myBenefitsLL;
        private LinearLayout _emBenefitsLL;
        private LinearLayout _benefitsSummaryLL;
        private LinearLayout _emBenefitsTypeLL;

        private EmBenefitsController _benefits;
        private RelativeLayout _lifeEventEmptyStateRL;
        private RelativeLayout _benefitEmptyStateRL;
        private RelativeLayout _svBenefitsTypeRL;

        private RadListView _benefitsELV;
        private NestedScrollView _benefitsNSV;

        private CollapsibleGroupsBehavior _collapsibleGroupsBehavior;

        /// <summary>
        /// True after the My Benefits tab is tapped and false after the Life Events tab;
        /// ButtonBottomBorder reads it to decide which tab gets the underline.
        /// </summary>
        private bool _myBenefitsClicked = false;

        /// <summary>
        /// Rebuilt on every LoadBenefits call with data, and set to null in OnDestroy.
        /// </summary>
        public EmployeeBenefitsExpandableAdapter _adapter;
        private QualifiedLifeEventsAdapter _qLEAdapter;

        /// <summary>
        /// Replaced by each LoadLifeEvents call, so a dismiss always acts on the dialog opened most
        /// recently.
        /// </summary>
        private CustomProgressDialog _progressDialog;

        /// <summary>
        /// These four lists hold the last life-event fetch; the cached branch of LoadLifeEvents
        /// reuses them when no refetch is needed.
        /// </summary>
        private List<BenefitQualifiedLifeEventPOCO> _qleList;
        private List<EnumWithDescription> _qleTypes;
        private List<EnumWithDescription> _changesToMake;
        private List<EnumWithDescription> _qleRequestStatus;

        /// <summary>
        /// Static, so every instance of this fragment shares it. It is set true after
        /// LifeEventActivity returns Ok, and cleared after a fetch and in OnDestroy. While it is
        /// true, LoadLifeEvents refetches even if a cache exists.
        /// </summary>
        public static bool _forceSync;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // _activity is set in OnAttach, which Android calls before OnCreateView, so both
            // wrappers and the cast below can use it. The host must be an EmMainActivity for that
            // cast to work.
            Helper.ActionWrapper(_activity, () =>
            {
                _logger.CatchAndLog("EmBenefitsFragment.OnCreate", new { Bundle = savedInstanceState?.Serializable(), Version = 1 }, () =>
                {
                    // The layout is inflated without attaching to container; Android attaches the
                    // returned view itself.
                    _context = container.Context;
                    _view = inflater.Inflate(Resource.Layout.Fragment_Em_Benefits, container, false);

                    _frag = FragmentManager.FindFragmentByTag("BENEFITS");
                    
                    // If the side menu currently has another entry marked, its selection moves to
                    // "BENEFITS" so it matches this screen.
                    if (!((EmMainActivity)_activity).selectedFragment.Equals("BENEFITS")) 
                        Helper.ChangeLeftMenuSelection("BENEFITS", ((EmMainActivity)_activity).adapter.listViews);

                    // Stays on screen until SetupValues dismisses it after the plans are drawn.
                    _progressDialog = new CustomProgressDialog(_activity, Shared.Resources.Values.BenefitsStrings.Benefits_LoadingBenefits);
                    _progressDialog.Show();

                    // GetIntExtra returns -1 when the launching intent has no "EmployeeID" extra.
                    // The first load always requests BenefitPlansViewType.Current; the type
                    // drop-down later creates a new controller for another view type.
                    _benefits = new EmBenefitsController(this, GlobalContext.IsSupervisor, _activity.Intent.GetIntExtra("EmployeeID", -1), BenefitPlansViewType.Current);
                });
            });

            return _view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clears the shared flag so a later instance of this fragment does not start with a
            // forced refetch.
            _forceSync = false;
            // Drops the reference to the adapter once the fragment is destroyed.
            _adapter = null;
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Only an Ok result counts: 100 is the request code used by the add button's
            // StartActivityForResult. A canceled LifeEventActivity leaves the cached list as it
            // is.
            if (resultCode == Result.Ok)
            {
                if (requestCode == 100)
                {
                    // Forces LoadLifeEvents past its cache so the event just added is fetched.
                    _forceSync = true;
                    LoadLifeEvents();
                }
            }
        }

        public override void OnAttach(Activity context)
        {
            base.OnAttach(context);
            // This OnAttach overload takes an Activity, and the stored reference is what
            // OnCreateView and the UI-thread calls use.
            _activity = context;
        }

        #region Implement Interface IPresenterView

        public void SetupLayout()
        {
            // The hamburger and add buttons come from the shared header layout inside
            // Fragment_Em_Benefits. Every lookup here reads _view, so this method is valid only
            // after OnCreateView has inflated it.
            _hamburgerMenuButton = _view.FindViewById<Button>(Resource.Id.ZalroTro_Generic_Layout_Header_HamburgerMenuButton);

            _title = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_Title);
            _wegotyoucoveredTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_WeGotYouCoveredTV);
            _totalCostTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_TotalCostTV);
            _totalCostValueTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_TotalCostValueTV);
            _employeeContributionTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmployeeContributionTV);
            _employeeContributionValueTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmployeeContributionValueTV);
            _companyContributionTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_CompanyContributionTV);
            _companyContributionValueTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_CompanyContributionValueTV);

            // The Telerik RadListView that LoadBenefits fills with grouped, collapsible plans.
            _benefitsELV = _view.FindViewById<RadListView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitsELV);

            _myBenefitsButton = _view.FindViewById<Button>(Resource.Id.ZalroTro_Fragment_Em_Benefits_MyBenefitsButton);
            _lifeEventsButton = _view.FindViewById<Button>(Resource.Id.ZalroTro_Fragment_Em_Benefits_LifeEventsButton);
            // The underline for the My Benefits tab goes on this layout, not on the button, while
            // the Life Events underline goes on its button directly.
            _myBenefitsLL = _view.FindViewById<LinearLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_MyBenefitsLL);
            _benefitsNSV = _view.FindViewById<NestedScrollView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitsNSV);
            _lifeEventsLV = _view.FindViewById<ListView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_LifeEventsLV);
            _lifeEventEmptyStateRL = _view.FindViewById<RelativeLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_LifeEventEmptyStateRL);
            _emptyState1 = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmptyState1TV);
            _emptyState2 = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmptyState2TV);
            _addIB = _view.FindViewById<ImageButton>(Resource.Id.ZalroTro_Generic_Layout_Header_AddIB);
            _emBenefitsLL = _view.FindViewById<LinearLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmBenefitsLL);
            _benefitsSummaryLL = _view.FindViewById<LinearLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitsSummaryLL);
            _benefitEmptyState1 = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitEmptyState1TV);
            _benefitEmptyState2 = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitEmptyState2TV);
            _benefitEmptyStateRL = _view.FindViewById<RelativeLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitEmptyStateRL);
            _emBenefitsTypeLL = _view.FindViewById<LinearLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmBenefitsTypeLL);
            _emBenefitsTypeTV = _view.FindViewById<TextView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_EmBenefitsTypeTV);
            // Holds the plan-type selector; LoadBenefits hides it on every load.
            _svBenefitsTypeRL = _view.FindViewById<RelativeLayout>(Resource.Id.ZalroTro_Fragment_Em_Benefits_SVBenefitsTypeRL);
        }

        public void SetupFonts()
        {
            // Needs SetupLayout first: each field here is null until FindViewById has filled it.
            _title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _wegotyoucoveredTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _totalCostTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            _totalCostValueTV.SetTypeface(ZalroTroFonts.CeraProBold(), TypefaceStyle.Normal);
            _employeeContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _employeeContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            _companyContributionTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            _companyContributionValueTV.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);

            _myBenefitsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _lifeEventsButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyState1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emptyState2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _benefitEmptyState1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _benefitEmptyState2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _emBenefitsTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        public void SetupActions()
        {
            // Every handler wraps its work in Helper.Debounce so that rapid repeated taps run it
            // once.
            _hamburgerMenuButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((EmMainActivity)Activity).OpenSideMenu();
                });
            };

            _myBenefitsButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Set before ButtonBottomBorder, which reads it to move the underline to My
                    // Benefits.
                    _myBenefitsClicked = true;
                    ButtonBottomBorder();
                    _lifeEventEmptyStateRL.Visibility = ViewStates.Gone;
                    // Brings back the plan scroll view and hides the life-event empty state and
                    // add button that LoadLifeEvents showed.
                    _benefitsNSV.Visibility = ViewStates.Visible;
                    _addIB.Visibility = ViewStates.Gone;
                });
            };

            _lifeEventsButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Cleared before ButtonBottomBorder so the underline moves to Life Events;
                    // LoadLifeEvents then shows the add button and the list or its empty state.
                    _myBenefitsClicked = false;
                    ButtonBottomBorder();
                    LoadLifeEvents();
                });
            };

            _addIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {       
                    Intent intent = new Intent();
                    intent.PutExtra("TopTitle", Shared.Resources.Values.BenefitsStrings.BenefitsQLE_NewLifeEvent);
                    intent.SetClass(_activity, typeof(LifeEventActivity));
                    // Request code 100 is the value OnActivityResult checks before forcing a
                    // life-event refetch.
                    StartActivityForResult(intent, 100);
                });
            };

            _emBenefitsTypeLL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Tapping the selector toggles the popup: if it is open, the tap closes it and
                    // nothing else happens.
                    if (_popup != null && _popup.IsShowing)
                    {
                        _popup.Dismiss();
                    }
                    else
                    {
                        // The popup, its list and the item handler are built only on the first tap
                        // and reused afterwards, so ItemClick is subscribed once.
                        if (_popupView == null)
                        {
                            _popupView = ((Activity)_context).LayoutInflater.Inflate(Resource.Layout.Dialog_Benefits_ItemType, null);
                            // Width is a fixed 400 pixels and height wraps its content. Focusable
                            // together with OutsideTouchable lets a tap outside close it.
                            _popup = new PopupWindow(_popupView, 400, ViewGroup.LayoutParams.WrapContent, true)
                            {
                                Focusable = true,
                                OutsideTouchable = true
                            };

                            _typeListView = _popup.ContentView.FindViewById<ListView>(Resource.Id.ZalroTro_Dialog_SearchBy_TypeSearchBy);
                            _typeListView.Adapter = new BenefitTypeListAdapter((Activity)_context);
                            _typeListView.ItemsCanFocus = false;

                            _typeListView.ItemClick += (sender, e) =>
                            {
                                Helper.Debounce(() =>
                                {
                                    // Gets the list again through the popup content; it is the
                                    // same list as _typeListView.
                                    var viewList = _popup.ContentView.FindViewById<ListView>(Resource.Id.ZalroTro_Dialog_SearchBy_TypeSearchBy);
                                    var result = ((BenefitTypeListAdapter)viewList.Adapter).GetItemAtPosition(e.Position);

                                    // SearchByListAdapter.searchByDictionary is a static map from
                                    // row position to row view. Every mapped row is painted white,
                                    // then the tapped row gray, so exactly one row looks selected.
                                    // Indexing by e.Position expects an entry for the tapped row.
                                    if (SearchByListAdapter.searchByDictionary != null && SearchByListAdapter.searchByDictionary.Any())
                                    {
                                        foreach(var text in SearchByListAdapter.searchByDictionary)
                                        {
                                            // Each color resource is read as a string and parsed
                                            // by Color.ParseColor.
                                            text.Value.FindViewById<TextView>(Resource.Id.ZalroTro_SearchByItem_T).SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.ZalroTro_Mobile_White)));
                                        }

                                        var temp = SearchByListAdapter.searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.ZalroTro_SearchByItem_T);
                                        temp.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.ZalroTro_Mobile_Gray01)));
                                    }

                                    _emBenefitsTypeTV.Text = result;

                                    // The row position is cast straight to BenefitPlansViewType,
                                    // so the adapter's row order must match the enum's numeric
                                    // values: position 2 asks for (BenefitPlansViewType)2. The new
                                    // controller replaces _benefits and receives this fragment as
                                    // its view again.
                                    _benefits = new EmBenefitsController(this, GlobalContext.IsSupervisor, _activity.Intent.GetIntExtra("EmployeeID", -1), (BenefitPlansViewType)e.Position);

                                    _popup.Dismiss();
                                });
                            };
                        }
                        // ShowAsDropDown places the popup at the anchor's bottom-left plus the
                        // offsets. With a 48 px anchor, yoff is -(48 + 15) = -63, so the popup's
                        // top sits 15 px above the anchor's top, and 20 px right of its left edge.
                        _popup.ShowAsDropDown(_emBenefitsTypeLL, 20, -(_emBenefitsTypeLL.Height + 15));
                    }
                });
            };          
        }

        public void SetupValues<T>(T model) where T : class
        {
            // Everything runs through RunOnUiThread, so the method can be called from a background
            // thread.
            _activity.RunOnUiThread(() =>
            {
                // The model must be a BenefitsModel; with any other type the as cast gives null
                // and the property reads below throw.
                var benefitsModel = model as BenefitsModel;

                // Supervisors get the plain Benefits title and the employee-pays label; other
                // users get the dashboard title and your-cost label.
                _title.Text = GlobalContext.IsSupervisor ? Shared.Resources.Values.BenefitsStrings.Benefits : Shared.Resources.Values.BenefitsStrings.BenefitsDashboard;
                _wegotyoucoveredTV.Text = Shared.Resources.Values.BenefitsStrings.Benefits_WeGotYouCovered;
                _totalCostTV.Text = GlobalContext.IsSupervisor ? Shared.Resources.Values.BenefitsStrings.Benefits_EmployeePays : Shared.Resources.Values.BenefitsStrings.Benefits_YourCost;
                _employeeContributionTV.Text = Shared.Resources.Values.BenefitsStrings.Benefits_EmployerCost;
                _companyContributionTV.Text = Shared.Resources.Values.BenefitsStrings.Benefits_TotalCosts;
                _myBenefitsButton.Text = Shared.Resources.Values.BenefitsStrings.Benefits_MyBenefits;
                _lifeEventsButton.Text = Shared.Resources.Values.BenefitsStrings.Benefits_LifeEvents;
                _emptyState1.Text = Shared.Resources.Values.BenefitsStrings.BenefitsQLE_NoLifeEvents;
                _emptyState2.Text = Shared.Resources.Values.BenefitsStrings.BenefitsQLE_ToDisplayAtThisTime;
                _benefitEmptyState1.Text = Shared.Resources.Values.BenefitsStrings.Benefits_NoBenefits;
                _benefitEmptyState2.Text = Shared.Resources.Values.BenefitsStrings.Benefits_ToDisplayAtThisTime;

                // The view field names do not match what they show. _totalCostValueTV shows the
                // employee contribution with the per-month suffix, _employeeContributionValueTV
                // shows the company contribution under the employer-cost label, and
                // _companyContributionValueTV shows the total under the total-costs label.
                _totalCostValueTV.Text = benefitsModel.EmployeeContributionsValue + Shared.Resources.Values.BenefitsStrings.Benefits_Month;
                _employeeContributionValueTV.Text = benefitsModel.CompanyContributionsValue;
                _companyContributionValueTV.Text = benefitsModel.TotalCostValue;

                LoadBenefits(benefitsModel);
                // Closes the dialog opened in OnCreateView. This happens only after LoadBenefits
                // has run, so the list is in place when the dialog goes away.
                _progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// Maps a BenefitPlanTypeEnum value to its drawable id. Any value without a case returns 0,
        /// which is not a drawable resource.
        /// </summary>
        public static int GetBenefitPlantypeIcon(int planType)
        {
            int returnImg = 0;

            switch (planType)
            {
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Medical:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMedical;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Dental:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainDental;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Vision:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainVision;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.CriticalIllness:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainCriticalIllness;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.AccidentalDeath:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainAccidentalDeath;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.AD:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainAD;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.LTD:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainLTD;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Mileage:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMileage;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.MobilePhone:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMobilePhone;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.WellnessPrgm:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainWellness;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Life:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainLife;
                    break;
            }

            return returnImg;
        }

        private void LoadBenefits(BenefitsModel benefitsModel)
        {
            // Converts the proxy plan list into the Java-side objects the RadListView adapter
            // takes; an empty result chooses the empty-state branch.
            var temp = BenefitPlanEmployeeJavaObj.FromSwagToJavaObj(benefitsModel.BenefitPlanEmployee);
            _addIB.Visibility = ViewStates.Gone;
            // Both the add button and the plan-type selector are hidden on every load, whether or
            // not plans exist.
            _svBenefitsTypeRL.Visibility = ViewStates.Gone;

            // No benefits 
            if (!temp.Any())
            {
                _benefitEmptyStateRL.Visibility = ViewStates.Visible;
                _benefitsSummaryLL.Visibility = ViewStates.Gone;
                // Invisible rather than Gone, so the text keeps its space in the layout.
                _wegotyoucoveredTV.Visibility = ViewStates.Invisible;
                _benefitsELV.Visibility = ViewStates.Gone;
            }
            else
            {
                _benefitEmptyStateRL.Visibility = ViewStates.Gone;
                _benefitsSummaryLL.Visibility = ViewStates.Visible;
                _wegotyoucoveredTV.Visibility = ViewStates.Visible;

                _benefitsELV.Visibility = ViewStates.Visible;
                // A new adapter is built on each load, so switching plan type replaces the
                // previous groups entirely.
                _adapter = new EmployeeBenefitsExpandableAdapter(_activity, temp, benefitsModel.Logos);

                // remove groups
                _benefitsELV.ClearBehaviors();
                // Behaviors are cleared before the new adapter is set. Without this, each reload,
                // such as after a plan-type change, would stack another CollapsibleGroupsBehavior
                // on the list.
                _benefitsELV.RefreshDrawableState();
                _benefitsELV.SetAdapter(_adapter);

                // add groups
                var benefitsGroupDescriptor = new BenefitsGroupDescriptor();
                // The group descriptor is added before the sort descriptor, and both must be on
                // the adapter before the collapse behavior is attached.
                _adapter.AddGroupDescriptor(benefitsGroupDescriptor);

                // add sort
                var benefitsSort = new BenefitsSortGroupDescriptor();
                _adapter.AddSortDescriptor(benefitsSort);

                // collapse
                _collapsibleGroupsBehavior = new CollapsibleGroupsBehavior();
                _benefitsELV.AddBehavior(_collapsibleGroupsBehavior);

                // add listener
                var listener = new BenefitsCollapseListener(_adapter);
                // The listener gets the same adapter so it can act on the groups this behavior
                // collapses and expands.
                _collapsibleGroupsBehavior.AddListener(listener);
                
                // expand all
                _collapsibleGroupsBehavior.ExpandAll();

                // Removing before adding keeps at most one PreDraw handler attached, however many
                // times LoadBenefits runs.
                _benefitsELV.ViewTreeObserver.PreDraw -= Event_PreDraw;
                _benefitsELV.ViewTreeObserver.PreDraw += new EventHandler<PreDrawEventArgs>(Event_PreDraw);
            }
        }

        /// <summary>
        /// Runs at the next pre-draw pass after LoadBenefits. It collapses every group, then
        /// unsubscribes itself, so this happens once per load and not on every redraw.
        /// </summary>
        private void Event_PreDraw(object sender, PreDrawEventArgs e)
        {
            _collapsibleGroupsBehavior.CollapseAll();
            _benefitsELV.ViewTreeObserver.PreDraw -= Event_PreDraw;
        }

        /// <summary>
        /// errorTitle and errorMessage are not passed on. Helper.ServerErrorMessage receives only
        /// the activity and the retry action, and is run on the UI thread.
        /// </summary>
        public void DataFetchError(string errorTitle, string errorMessage, Action tryAgainAction)
        {
            _activity.RunOnUiThread(() =>
            {
                Helper.ServerErrorMessage(_activity, tryAgainAction);
            });
        }

        /// <summary>
        /// Chooses the same drawables as GetBenefitPlantypeIcon, but for Medical, Dental, Vision,
        /// WellnessPrgm and Life it also sets the icon size in dp; for example, Dental becomes 27
        /// by 36 dp. Other types keep the sizes from the item layout. The filled icon view is then
        /// appended to horizontalLinearLayout.
        /// </summary>
        public static void GetAndAddBenefitPlantypeIcon(Activity context, int planType, View iconView, LinearLayout horizontalLinearLayout)
        {
            var benefitPlanIV = iconView.FindViewById<ImageView>(Resource.Id.ZalroTro_Fragment_Em_Benefits_BenefitPlanIV);
            int returnImg = 0;
            // These layout params are changed in place and assigned back below so the new size
            // takes effect.
            var lp = benefitPlanIV.LayoutParameters;

            switch (planType)
            {
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Medical:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMedical;
                    lp.Width = Helper.ConvertDpToPixel(context, 36);
                    lp.Height = Helper.ConvertDpToPixel(context, 36);
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Dental:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainDental;
                    lp.Width = Helper.ConvertDpToPixel(context, 27);
                    lp.Height = Helper.ConvertDpToPixel(context, 36);
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Vision:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainVision;
                    lp.Width = Helper.ConvertDpToPixel(context, 36);
                    lp.Height = Helper.ConvertDpToPixel(context, 25);
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.CriticalIllness:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainCriticalIllness;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.AccidentalDeath:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainAccidentalDeath;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.AD:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainAD;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.LTD:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainLTD;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Mileage:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMileage;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.MobilePhone:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainMobilePhone;
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.WellnessPrgm:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainWellness;
                    lp.Width = Helper.ConvertDpToPixel(context, 36);
                    lp.Height = Helper.ConvertDpToPixel(context, 36);
                    break;
                case (int)Shared.SwagProxy.BenefitPlanTypeEnum.Life:
                    returnImg = Resource.Drawable.InsuranceBenefitsMainLife;
                    lp.Width = Helper.ConvertDpToPixel(context, 36);
                    lp.Height = Helper.ConvertDpToPixel(context, 30);
                    break;
            }

            // For a type with no case, returnImg stays 0, and SetBackgroundResource(0) removes the
            // background, so the view is added with no icon.
            benefitPlanIV.SetBackgroundResource(returnImg);
            benefitPlanIV.LayoutParameters = lp;

            // AddView throws if iconView already has a parent, so each call needs a fresh,
            // unattached view.
            horizontalLinearLayout.AddView(iconView);
        }

        #endregion

        /// <summary>
        /// Underlines the active tab and sets the other tab's background to white.
        /// </summary>
        private void ButtonBottomBorder()
        {
            // Reads the drawable id by reflection from the static field HomeMenuButtonBottomStroke
            // on Resource.Drawable; GetValue receives null because the field is static. If that
            // field is missing, GetField returns null and the GetValue call throws.
            var bottomStroke = (int)typeof(Resource.Drawable).GetField("HomeMenuButtonBottomStroke").GetValue(null);

            if (_myBenefitsClicked)
            {
                _myBenefitsLL.SetBackgroundResource(bottomStroke);
                _lifeEventsButton.SetBackgroundColor(Color.White);
            }
            else
            {
                _lifeEventsButton.SetBackgroundResource(bottomStroke);
                _myBenefitsLL.SetBackgroundColor(Color.White);
            }
        }

        private void LoadLifeEvents()
        {
            // A new dialog is created on each call and is dismissed on both branches below.
            _progressDialog = new CustomProgressDialog(_activity, Shared.Resources.Values.BenefitsStrings.BenefitsQLE_LoadingProgressDialogMessage);
            _progressDialog.Show();

            // Fetches when there is no cached adapter or list, or when _forceSync is set. For
            // example, on the first visit _qLEAdapter is null, so it fetches; on a later visit
            // with events and no flag, it uses the cache; after an Ok result from
            // LifeEventActivity it fetches again. If a fetch returns no events, no adapter is
            // built, so the next visit fetches again.
            if (!((_qLEAdapter != null) && (_qleList != null)) || _forceSync)
            {
                 // The fetch runs on a pool thread so the UI thread is not blocked.
                 ThreadPool.QueueUserWorkItem(async o =>
                 {
                     // The four requests run one after another. ConfigureAwait(false) lets their
                     // continuations stay on the pool thread, which is why the view updates below
                     // go through RunOnUiThread.
                     _qleList = await BenefitsLifeEventsTask.GetQualifiedLifeEvents().ConfigureAwait(false);

                     _qleTypes = await BenefitsLifeEventsTask.GetBenefitQLETypes().ConfigureAwait(false);

                     _qleRequestStatus = await BenefitsLifeEventsTask.GetBenefitQLERequestStatuses().ConfigureAwait(false);

                     _changesToMake = await BenefitsLifeEventsTask.GetBenefitQLEChangeTypes().ConfigureAwait(false);

                     _activity.RunOnUiThread(() =>
                     {
                         _addIB.Visibility = ViewStates.Visible;
                         _benefitsNSV.Visibility = ViewStates.Gone;

                         // A null list and an empty list both lead to the empty state.
                         if ((_qleList != null) && _qleList.Any())
                         {
                             // LoadLifeEvents is passed as a callback, so the adapter can trigger
                             // this method again.
                             _qLEAdapter = new QualifiedLifeEventsAdapter(_frag, _activity, _qleList, _qleTypes, _changesToMake, _qleRequestStatus, LoadLifeEvents);
                             _lifeEventsLV.SetAdapter(_qLEAdapter);
                             _lifeEventsLV.Visibility = ViewStates.Visible;
                             _lifeEventEmptyStateRL.Visibility = ViewStates.Gone;
                         }
                         else
                         {
                             _lifeEventsLV.Visibility = ViewStates.Gone;
                             _lifeEventEmptyStateRL.Visibility = ViewStates.Visible;
                         }

                         // Cleared only after a fetch has finished, so one forced request triggers
                         // exactly one refetch.
                         _forceSync = false;
                         _progressDialog.Dismiss();
                     });
                 });
            }
            else
            {
                // Cached branch: no network call. It rebuilds _qLEAdapter from the lists stored by
                // the last fetch and sets visibility the same way as the fetch branch.
                if ((_qleList != null) && _qleList.Any())
                {
                    _qLEAdapter = new QualifiedLifeEventsAdapter(_frag, _activity, _qleList, _qleTypes, _changesToMake, _qleRequestStatus, LoadLifeEvents);
                    _lifeEventEmptyStateRL.Visibility = ViewStates.Gone;
                    _benefitsNSV.Visibility = ViewStates.Gone;
                    _lifeEventsLV.Visibility = ViewStates.Visible;
                }
                else
                {
                    _lifeEventEmptyStateRL.Visibility = ViewStates.Visible;
                    _benefitsNSV.Visibility = ViewStates.Gone;
                    _lifeEventsLV.Visibility = ViewStates.Gone;
                }

                // As in the fetch branch, the add button shows on the Life Events tab whether or
                // not events exist, and the My Benefits handler hides it again.
                _addIB.Visibility = ViewStates.Visible;
                _progressDialog.Dismiss();
            }
        }
    }
}
