/*
 * Keeps references to the views of one benefit plan row, looked up once when the row is created so
 * that EmployeeBenefitsExpandableAdapter can fill them on every bind without searching the layout
 * again. The adapter builds it from the child_item_benefits_employee layout in
 * OnCreateItemViewHolder and casts it back in OnBindItemViewHolder. ChildLL holds the plan details
 * and DeclinedCoverageRL holds the declined message, and for each plan the adapter shows one of
 * them and hides the other.
 */
using Android.Widget;
using Android.Views;
using Com.Telerik.Widget.List;
using Java.Lang;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
	public class BenefitDetailsViewHolder : ListViewHolder
	{
        public ImageView PlanLogoIV { get; set; }
        public TextView PlanNameTV { get; set; }
        public TextView YourCostTV { get; set; }
        public TextView FamilyCoverageTV { get; set; }
        public TextView YourCostValueTV { get; set; }
        public TextView MoTV { get; set; }
        public TextView EmployerCostTV { get; set; }
        public TextView EmployerCostValueTV { get; set; }
        public TextView EmployerCostMoTV { get; set; }
        public TextView TotalCostTV { get; set; }
        public TextView TotalCostValueTV { get; set; }
        public TextView TotalCostMoTV { get; set; }
        public TextView FamilyCoverageTitleTV { get; set; }
        public TextView CoveredTV { get; set; }
        public TextView MembershipNoTV { get; set; }
        /// <summary>
        /// Each bind gives this list its own BenefitsDependentsAdapter and sets a fixed height
        /// computed from the dependent count.
        /// </summary>
        public ListView DependentsLV { get; set; }
        public TextView GroupNumberTV { get; set; }
        public TextView GroupNumberValueTV { get; set; }
        public TextView EffectiveDateTV { get; set; }
        public TextView YouDeclinedAllTV { get; set; }
        public TextView PlanTypeTV { get; set; }

        public RelativeLayout ParentGroupRL { get; set; }
        public LinearLayout ChildLL { get; set; }
        /// <summary>
        /// This is found by the employer_cost_rl id, and the adapter shows or hides it together
        /// with EmployerCostTV according to the plan's HideEmployerCost flag.
        /// </summary>
        public LinearLayout EmployerCostValueLL { get; set; }
        public RelativeLayout DeclinedCoverageRL { get; set; }

        public int GroupPos { get; set; }
        public int ChildPos { get; set; }

		/// <summary>
		/// Each property receives the result of FindViewById on the inflated row, which is null
		/// when the layout has no view with that id.
		/// </summary>
		public BenefitDetailsViewHolder(View view) : base(view)
		{
            PlanLogoIV = view.FindViewById<ImageView>(Resource.Id.plan_IV);
            PlanNameTV = view.FindViewById<TextView>(Resource.Id.plan_TV);
            YourCostTV = view.FindViewById<TextView>(Resource.Id.your_cost_TV);
            FamilyCoverageTV = view.FindViewById<TextView>(Resource.Id.family_coverage_TV);
            YourCostValueTV = view.FindViewById<TextView>(Resource.Id.your_cost_value_TV);
            MoTV = view.FindViewById<TextView>(Resource.Id.mo_TV);
            EmployerCostTV = view.FindViewById<TextView>(Resource.Id.employer_cost_TV);
            EmployerCostValueTV = view.FindViewById<TextView>(Resource.Id.employer_cost_value_TV);
            EmployerCostMoTV = view.FindViewById<TextView>(Resource.Id.employer_cost_mo_TV);
            TotalCostTV = view.FindViewById<TextView>(Resource.Id.total_cost_TV);
            TotalCostValueTV = view.FindViewById<TextView>(Resource.Id.total_cost_value_TV);
            TotalCostMoTV = view.FindViewById<TextView>(Resource.Id.total_cost_mo_TV);
            FamilyCoverageTitleTV = view.FindViewById<TextView>(Resource.Id.family_coverage_title_TV);
            CoveredTV = view.FindViewById<TextView>(Resource.Id.covered_TV);
            MembershipNoTV = view.FindViewById<TextView>(Resource.Id.membership_no_TV);
            DependentsLV = view.FindViewById<ListView>(Resource.Id.dependents_LV);
            GroupNumberTV = view.FindViewById<TextView>(Resource.Id.group_number_TV);
            GroupNumberValueTV = view.FindViewById<TextView>(Resource.Id.group_number_value_TV);
            EffectiveDateTV = view.FindViewById<TextView>(Resource.Id.effective_date_TV);
            // The detail and declined containers are looked up here because each bind switches
            // their visibility to match the plan's status.
            ChildLL = view.FindViewById<LinearLayout>(Resource.Id.benefits_childLL);
            DeclinedCoverageRL = view.FindViewById<RelativeLayout>(Resource.Id.declinded_coverage_rl);
            YouDeclinedAllTV = view.FindViewById<TextView>(Resource.Id.you_declinded_all_TV);
            PlanTypeTV = view.FindViewById<TextView>(Resource.Id.plan_type_TV);
            EmployerCostValueLL = view.FindViewById<LinearLayout>(Resource.Id.employer_cost_rl);
        }
	}
}
