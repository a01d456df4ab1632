/*
 * Binds benefit plans to a Telerik grouped list: the base ListViewDataSourceAdapter receives the
 * plan list, each group row is keyed by an int read as a BenefitType, and each item row shows one
 * plan. Group binding takes the header text from the enum member's Category attribute and sets a
 * type icon. It also records, per key, the first indicator and layout views bound, and reads their
 * Tag as a drawable id on later binds of that key. Item binding either fills costs, logo, coverage
 * and dependents for status 0 or 1, or shows the declined block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters.BenefitsAdapters;
using ZalroTro.Mobile.Shared.Controllers.Benefits;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class EmployeeBenefitsExpandableAdapter : ListViewDataSourceAdapter
    {
        private Activity _context;
        /// <summary>
        /// These dictionaries are keyed by the group key and keep the first view bound for each
        /// key. On later binds of that key, the stored view's Tag is cast to an int drawable id, so
        /// the Tag must hold one by then or the cast throws.
        /// </summary>
        public Dictionary<int, ImageView> _groupIndicator;
        public Dictionary<int, View> _dividerView;
        public Dictionary<int, RelativeLayout> _parentGroupRL;
        /// <summary>
        /// Every group bind appends its holder, so the same recycled holder can appear here more
        /// than once.
        /// </summary>
        public List<ListViewHolder> _groupView;
        private List<BenefitLogoFileResponse> _planLogos;

        public EmployeeBenefitsExpandableAdapter(Activity context, List<Tools.BenefitPlanEmployeeJavaObj> benefitsList, List<BenefitLogoFileResponse> planLogos) : base(benefitsList)
        {
            _context = context;
            _planLogos = planLogos;
            _groupIndicator = new Dictionary<int, ImageView>();
            _groupView = new List<ListViewHolder>();
            _dividerView = new Dictionary<int, View>();
            _parentGroupRL = new Dictionary<int, RelativeLayout>();
        }

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            var view = _context.LayoutInflater.Inflate(Resource.Layout.child_item_benefits_employee, null);
            var holder = new BenefitDetailsViewHolder(view);
            return holder;
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var plan = (Tools.BenefitPlanEmployeeJavaObj)entity;

            var holder = (BenefitDetailsViewHolder)viewHolder;

            // A status of 0 or 1 shows the full plan details. Any other status hides them and
            // shows the declined block with the plan type name.
            if (plan.Status == 0 || plan.Status == 1)
            {
                holder.ChildLL.Visibility = ViewStates.Visible;
                holder.DeclinedCoverageRL.Visibility = ViewStates.Gone;

                holder.YourCostTV.Text = BenefitsStrings.Benefits_YourCost;
                holder.MoTV.Text = BenefitsStrings.Benefits_Mo;
                holder.EmployerCostTV.Text = BenefitsStrings.Benefits_EmployerCost;
                holder.EmployerCostMoTV.Text = BenefitsStrings.Benefits_Mo;
                holder.TotalCostTV.Text = BenefitsStrings.Benefits_TotalCosts;
                holder.TotalCostMoTV.Text = BenefitsStrings.Benefits_Mo;
                holder.CoveredTV.Text = BenefitsStrings.Benefits_Covered;
                holder.MembershipNoTV.Text = BenefitsStrings.Benefits_MembershipNo;
                holder.GroupNumberTV.Text = BenefitsStrings.Benefits_GroupNumber;

                holder.PlanNameTV.Text = plan.Name;
                holder.GroupNumberValueTV.Text = plan.GroupNumber;
                // The date pattern gives the full month name, the day without a leading zero and a
                // four-digit year, formatted in the current culture.
                holder.EffectiveDateTV.Text = BenefitsStrings.Benefits_Effective + plan.StartDate.DateTime.ToString("MMMM d, yyyy");

                var origPlan = (Tools.BenefitPlanEmployeeJavaObj)entity;
                // The Java wrapper is converted back to the Swag type because GetPlanCosts works
                // on that type. Its returned strings go straight into the three cost views.
                var fromJavaObjToSwag = Tools.BenefitPlanEmployeeJavaObj.FromJavaObjToSwag(origPlan);

                var costs = EmBenefitsController.GetPlanCosts(fromJavaObjToSwag);

                holder.YourCostValueTV.Text = costs.EmployeeCostPerMonth;
                holder.EmployerCostValueTV.Text = costs.EmployerCostPerMonth;
                holder.TotalCostValueTV.Text = costs.CostPerMonth;

                // The title appends " coverage" to the coverage text, so a Coverage of "Family"
                // shows "Family coverage".
                holder.FamilyCoverageTitleTV.Text = costs.Coverage + " coverage";
                holder.FamilyCoverageTV.Text = costs.Coverage;

                // Both branches set visibility explicitly because holders are recycled: a holder
                // that hid the employer cost for one plan must show it again for the next plan.
                if (plan.HideEmployerCost)
                {
                    holder.EmployerCostTV.Visibility = ViewStates.Gone;
                    holder.EmployerCostValueLL.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.EmployerCostTV.Visibility = ViewStates.Visible;
                    holder.EmployerCostValueLL.Visibility = ViewStates.Visible;
                }

                // When no logo has a matching Id, or the match has no Image bytes, the image view
                // is left cleared.
                holder.PlanLogoIV.SetImageBitmap(null);
                if (_planLogos != null)
                {
                    // This takes the first logo whose Id equals the plan's LogoFile, or null when
                    // none matches. The null-conditional on the next line then leaves the image
                    // cleared.
                    var logo = _planLogos.Where((x => x.Id == plan.LogoFile)).FirstOrDefault();
                        
                    var bytes = logo?.Image;
                    if (bytes != null)
                    {
                        // DecodeByteArray returns null for bytes it cannot decode, and in that
                        // case the image stays empty.
                        Bitmap bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                        holder.PlanLogoIV.SetImageBitmap(bitmap);
                        holder.PlanLogoIV.SetScaleType(ImageView.ScaleType.FitXy);
                    }
                }

                // The plan's own list is changed, so the -1 entry persists across binds. The
                // Contains check stops a rebind from adding a second one, and Sort moves -1 ahead
                // of every larger id; for example, [7, 3] becomes [-1, 3, 7].
                if (plan.BenefitDependents == null)
                {
                    plan.BenefitDependents = new List<int>();
                }
                if (!plan.BenefitDependents.Contains(-1))
                {
                    plan.BenefitDependents.Add(-1);
                }
                plan.BenefitDependents.Sort();

                var dependentsAdapter = new BenefitsDependentsAdapter(_context, plan.BenefitDependents, plan.BenefitDependendsMembers, plan.BenefitDependentObjects, plan.MembershipNumber);
                holder.DependentsLV.Adapter = dependentsAdapter;
                // The height is based on the entry count, including the added -1, with a 30 dp row
                // height converted to pixels and the list's divider height.
                holder.DependentsLV.LayoutParameters.Height = Helper.GetListHeightReMastered(plan.BenefitDependents.Count,
                     0 , Helper.ConvertDpToPixel(_context, 30), holder.DependentsLV.DividerHeight);

                // Fonts are applied only in the detail branch. The declined branch sets its two
                // typefaces itself.
                SetupFonts(holder);
            }
            else
            {
                holder.ChildLL.Visibility = ViewStates.Gone;
                holder.DeclinedCoverageRL.Visibility = ViewStates.Visible;

                holder.YouDeclinedAllTV.Text = BenefitsStrings.Benefits_YouDeclinedAll;
                // The enum member name of PlanType is shown as it is, and Enum.GetName returns
                // null for a value that has no named member.
                holder.PlanTypeTV.Text = Enum.GetName(typeof(BenefitType), plan.PlanType);

                holder.YouDeclinedAllTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.PlanTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            }
        }

        public override ListViewHolder OnCreateGroupViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            // The view is inflated against the parent without being attached, so the parent's
            // layout parameters apply to the group row.
            View view = inflater.Inflate(Resource.Layout.benefits_group_item, parent, false);
            return new ListViewTextHolder(view);
        }

        public override void OnBindGroupViewHolder(ListViewHolder viewHolder, Java.Lang.Object groupKey)
        {
            int key = (int)groupKey;
            ImageView groupIndicator = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.groupIndicator);
            TextView mGroupName = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.benefitsGroupBenefitText);
            TextView mGroupDescription = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.benefitsGroupDescription);
            ImageView parentLeftIndicator = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.benefitTypeIcon);
            View dividerView = viewHolder.ItemView.FindViewById<View>(Resource.Id.divider);
            RelativeLayout parentGroupRL = viewHolder.ItemView.FindViewById<RelativeLayout>(Resource.Id.parentgroup_rl);

            _groupView.Add(viewHolder);

            
            mGroupDescription.Text = BenefitsStrings.Benefits_Details;

            // The first bind of a key only records the view. Later binds restore the icon from the
            // stored view's Tag.
            if (_groupIndicator != null && _groupIndicator.ContainsKey(key))
            {
                parentLeftIndicator.SetImageResource((int)_groupIndicator[key].Tag);
            }
            else
            {
                _groupIndicator[key] = parentLeftIndicator;
            }

            if (_parentGroupRL != null && _parentGroupRL.ContainsKey(key))
            {
                parentGroupRL.SetBackgroundResource((int)_parentGroupRL[key].Tag);
                // The divider is hidden exactly when the stored background id is
                // LastBenefitGroupSelector, and shown for every other background.
                dividerView.Visibility = (int)_parentGroupRL[key].Tag == Resource.Drawable.LastBenefitGroupSelector ? ViewStates.Gone : ViewStates.Visible ;
            }
            else
            {
                _parentGroupRL[key] = parentGroupRL;
            }

            // Every group key must be a named BenefitType member that carries a CategoryAttribute,
            // otherwise GetAttribute throws.
            mGroupName.Text = GetAttribute<System.ComponentModel.CategoryAttribute>((BenefitType)key).Category;
            groupIndicator.SetImageResource(EmBenefitsFragment.GetBenefitPlantypeIcon(key));

            mGroupName.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
            mGroupDescription.SetTypeface(ZalroTroFonts.CeraProRegular(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// This finds the enum member by its name and returns the first attribute of type T
        /// declared on it. It throws if the value has no name or the member has no such attribute.
        /// </summary>
        private T GetAttribute<T>(BenefitType e) where T : System.Attribute
        {
            return e.GetType()
                .GetMember(Enum.GetName(e.GetType(), e))[0]
                .GetCustomAttributes(typeof(T), false)[0] as T;
        }
        
        /// <summary>
        /// Sets the typeface of each detail text view. Labels and values get different weights of
        /// the same font family.
        /// </summary>
        private void SetupFonts(BenefitDetailsViewHolder holder)
        {
            holder.PlanNameTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.YourCostTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.FamilyCoverageTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.YourCostValueTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            holder.MoTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.EmployerCostTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.EmployerCostValueTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            holder.EmployerCostMoTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.TotalCostTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.TotalCostValueTV.SetTypeface(ZalroTroFonts.CeraProMedium(), TypefaceStyle.Normal);
            holder.TotalCostMoTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.FamilyCoverageTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.CoveredTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.MembershipNoTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.GroupNumberTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            holder.GroupNumberValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.EffectiveDateTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
    }
}
