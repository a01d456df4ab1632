using System.Collections.Generic;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// What the benefits screen shows: the plans, grouped by plan type, their logos and the
    /// monthly cost totals as display text.
    /// </summary>
    public class BenefitsModel
    {
        public List<BenefitPlanEmployee> BenefitPlanEmployee { get; set; }
        public Dictionary<int, List<BenefitPlanEmployee>> BenefitPlanEmployeeDic { get; set; }
        public List<BenefitLogoFileResponse> Logos { get; set; }
        public string TotalCostValue { get; set; }
        public string EmployeeContributionsValue { get; set; }
        public string CompanyContributionsValue { get; set; }
    }
}
