/*
 * Loads a person's benefit plans, fetches their logos, totals monthly costs and hands the filled
 * BenefitsModel to an IPresenterView. The constructor runs the view's setup steps and then queues
 * a background fetch. The fetch stores plans in _benefitPlanEmployee and logos on _benefitsObject,
 * then AssignDataValues computes totals, groups plans by type and calls SetupValues. Static
 * helpers format per-plan figures for display: GetPlanCosts picks either one flat coverage-tier
 * cost or the age-based sum from CalculateMemberLevelRatingPlan. The logo methods share
 * _allEmployeeBenefitPlansLogos as a cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZalroTro.Mobile.Shared.BackgroundTasks.Benefits;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.Controllers.Benefits
{
    public class EmBenefitsController
    {
        /// <summary>
        /// Set by the background fetch and null until it completes, so AssignDataValues only runs
        /// after that fetch has assigned it.
        /// </summary>
        List<BenefitPlanEmployee> _benefitPlanEmployee;
        /// <summary>
        /// Logo cache shared by GetAllBenefitPlansLogos and GetBenefitPlanLogo; once it is
        /// non-null, GetBenefitPlanLogo does not fetch again.
        /// </summary>
        List<BenefitLogoFileResponse> _allEmployeeBenefitPlansLogos;
        IPresenterView _benefitsInterface;
        /// <summary>
        /// Created in the constructor, filled by the fetch and AssignDataValues, then passed whole
        /// to the view.
        /// </summary>
        BenefitsModel _benefitsObject;
        bool _isSupervisor;
        /// <summary>
        /// Defaults to -1 and is read only when _isSupervisor is true, to fetch that employee's
        /// plans instead of the current user's.
        /// </summary>
        int _selectedEmpId;

        /// <summary>
        /// Start and finish logging are turned off; each constructor step is passed through
        /// CatchAndLog with its own label.
        /// </summary>
        static readonly CatchLogger _logger = new("EmBenefitsController") { LogStart = false, LogFinish = false };

        // Used for debugging
        readonly string _logStringClass = "EmBenefitsController";

        /// <summary>
        /// Layout, fonts and actions are set up in that order before the fetch is queued, so the
        /// view is prepared before SetupValues or DataFetchError can reach it. The constructor
        /// returns before any data arrives.
        /// </summary>
        public EmBenefitsController(IPresenterView benefitsInterface, bool isSupervisor = false, int selectedEmployeeNumber = -1, BenefitPlansViewType type = BenefitPlansViewType.Current)
        {
            _benefitsInterface = benefitsInterface;
            _isSupervisor = isSupervisor;
            _selectedEmpId = selectedEmployeeNumber;
            _benefitsObject = new BenefitsModel();

            string stringClassOnly = _logStringClass + "IPresenterView - ";
            _logger.CatchAndLog(stringClassOnly + "SetupLayout", 1, () => _benefitsInterface?.SetupLayout());
            _logger.CatchAndLog(stringClassOnly + "SetupFonts", 2, () => _benefitsInterface?.SetupFonts());
            _logger.CatchAndLog(stringClassOnly + "SetupActions", 3, () => _benefitsInterface?.SetupActions());
            _logger.CatchAndLog(_logStringClass + "GetActiveBenefitPlansData", 4, () => GetActiveBenefitPlansData(type));
        }

        /// <summary>
        /// Unlisted plan types fall through to default and return an empty string, which callers
        /// get instead of an icon name.
        /// </summary>
        public string GetBenefitPlantypeIcon(int planType)
        {
            var planIconName = "";

            switch (planType)
            {
                case (int)BenefitPlanType.Medical:
                    {
                        planIconName = "MedicalBenefitIcon";
                        break;
                    }
                case (int)BenefitPlanType.Dental:
                    {
                        planIconName = "DentalBenefitIcon";
                        break;
                    }
                case (int)BenefitPlanType.Vision:
                    {
                        planIconName = "VisionBenefitIcon";
                        break;
                    }
                case (int)BenefitPlanType.Commuter:
                    {
                        planIconName = "CommuterBenefitsIcon";
                        break;
                    }
                case (int)BenefitPlanType.DisLongTerm:
                    {
                        planIconName = "DisabilityBenefitsLongTermIcon";
                        break;
                    }
                case (int)BenefitPlanType.DisShortTerm:
                    {
                        planIconName = "DisabilityBenefitsShortTermIcon";
                        break;
                    }
                case (int)BenefitPlanType.LifeAD:
                    {
                        planIconName = "GroupTermLifeBenefitsIcon";
                        break;
                    }
                case (int)BenefitPlanType.LifeVoluntary:
                    {
                        planIconName = "VoluntaryLifeIcon";
                        break;
                    }
                case (int)BenefitPlanType.HSA:
                    {
                        planIconName = "HSABenefitsIcon";
                        break;
                    }
                case (int)BenefitPlanType.FSAHealth:
                    {
                        planIconName = "HealthCareFSAIcon";
                        break;
                    }
                case (int)BenefitPlanType.FSADependency:
                    {
                        planIconName = "DependentCareFSAIcon";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return planIconName;
        }

        /// <summary>
        /// Every field starts at "$0" with the employee-only label, so a waived plan or one with no
        /// matching cost row still returns zeros plus a coverage label. Example: coverage
        /// EmployeeAndSpouse with a matching row of 120.50 employee cost gives EmployeeCostPerMonth
        /// "$120.5", since "0.##" drops trailing zeros.
        /// </summary>
        public static CostsPerMonth GetPlanCosts(BenefitPlanEmployee plan)
        {
            // Get correct BenefitPlanCost from the list
            List<BenefitPlanCost> planCost = new();
            if (plan.BenefitCost != null)
            {
                // Keeps only rows for the plan's own coverage tier; if several match, the first
                // one is used below.
                planCost = plan.BenefitCost.Where(x => x.BenefitCoverageType == plan.CoverageType).ToList();
            }
            CostsPerMonth toReturn = new();
            string coverageType = BenefitsStrings.Benefits_EmployeeOnly;
            toReturn.EmployeeCostPerMonth = "$0";
            toReturn.EmployerCostPerMonth = "$0";
            toReturn.CostPerMonth = "$0";
            switch (plan.CoverageType)
            {
                case (int)BenefitCoverageType.Employee:
                    {
                        break;
                    }
                case (int)BenefitCoverageType.EmployeeAndSpouse:
                    {
                        coverageType = BenefitsStrings.Benefits_SpouseCoverage;
                        break;
                    }
                case (int)BenefitCoverageType.EmployeeAndChildren:
                    {
                        coverageType = BenefitsStrings.Benefits_ChildrenCoverage;
                        break;
                    }
                case (int)BenefitCoverageType.EmployeeAndFamily:
                    {
                        coverageType = BenefitsStrings.Benefits_FamilyCoverage;
                        break;
                    }
                default:
                    break;
            }
            if (plan.Status != (int)BenefitStatusType.Waived)
            {
                if (plan.PremiumRaitingType == (int)BenefitPremiumRatingType.MemberLevel)
                {
                    // Member-level plans replace toReturn entirely with the age-based totals
                    // instead of using the coverage-tier row.
                    toReturn = CalculateMemberLevelRatingPlan(plan);
                }
                else if (planCost != null && planCost.Any())
                {
                    toReturn.EmployeeCostPerMonth = $"${planCost.ElementAt(0).EmployeeCostPerMonth:0.##}";
                    toReturn.EmployerCostPerMonth = $"${planCost.ElementAt(0).EmployerCostPerMonth:0.##}";
                    toReturn.CostPerMonth = $"${planCost.ElementAt(0).CostPerMonth:0.##}";
                }
            }
            // Assigned after the cost branch, so this tier label replaces the employee-only label
            // set by CalculateMemberLevelRatingPlan.
            toReturn.Coverage = coverageType;

            return toReturn;
        }

        public static string GetAnnualHSAFSA(BenefitPlanEmployee plan)
        {
            // Indexes BenefitCost by the CoverageType value as a list position rather than
            // filtering on BenefitCoverageType as GetPlanCosts does. Example: CostPerPeriod 50 and
            // AnnualMultiplier 26 give "$1300".
            return $"${(plan.BenefitCost[plan.CoverageType].CostPerPeriod * plan.BenefitCost[plan.CoverageType].AnnualMultiplier):0.##}";
        }

        public static string GetAnnualHSAMax(BenefitPlanEmployee plan)
        {
            // Uses the same positional lookup as GetAnnualHSAFSA.
            return $"${plan.BenefitCost[plan.CoverageType].MaxContribution:0.##}";
        }

        /// <summary>
        /// Calculate the costs per month if the plan is a member level rating plan
        /// </summary>
        /// <param name="plan">The benefit plan to calculate the costs of</param>
        /// <returns>A CostPerMonth object that represents all cost values for the plan</returns>
        static CostsPerMonth CalculateMemberLevelRatingPlan(BenefitPlanEmployee plan)
        {
            // Any exception, such as a missing employee birth date, is saved through
            // DataContext.SaveException and the method returns null.
            try
            {
                List<int> dependentAge = new();
                // A cap of zero or less becomes 99; dependents are taken in list order until the
                // loop reaches this cap or the end of the list.
                int? dependentNumber = plan.DependentPreimumMaxCount > 0 ? plan.DependentPreimumMaxCount : 99;

                // Calculate employee age and add it to front of List
                dependentAge.Add(DateTime.Now.Date.Year - plan.EmployeeDateOfBirth.Value.Date.Year);

                // Calculate dependent ages and add to end of List
                for (int i = 0; (i <= dependentNumber) && (i < plan.BenefitDependentObjects.Count()); i++)
                {
                    var dependent = plan.BenefitDependentObjects[i];

                    // Ages are plain year differences that ignore month and day, so someone born
                    // in December 2000 counts as 25 in January 2025. A dependent with no birth
                    // date is given age 99.
                    dependentAge.Add(dependent.DateOfBirth.HasValue ? DateTime.Now.Date.Year - dependent.DateOfBirth.Value.Date.Year : 99);
                }

                // Sort the employee and dependent ages to be most to least
                dependentAge.Sort((a, b) => a > b ? -1 : b > a ? 1 : 0);

                // Sort the plan costs to be by age ascending
                List<BenefitPlanCost> costs = plan.BenefitCost;
                // Sorts plan.BenefitCost itself, not a copy, so the plan's list stays in ascending
                // UpToAge order after this call. That order makes the first match below the lowest
                // age band that covers the person.
                costs.Sort((a, b) => a.UpToAge > b.UpToAge ? 1 : b.UpToAge > a.UpToAge ? -1 : 0);

                // Determine indivivual plan costs based on employee/dependent age
                List<AgeAndCost> costsAndAge = new();
                for (int i = 0; i < dependentAge.Count(); i++)
                {
                    AgeAndCost ageAndCost = new();
                    // Get planCost based on age
                    List<BenefitPlanCost> planCosts = costs != null ? costs.Where(x => x.UpToAge >= dependentAge.ElementAt(i) && x.UpToAge != null).ToList() : null;
                    ageAndCost.EmployeeCostPerMonth = planCosts.Any() ? planCosts[0].EmployeeCostPerMonth : 0;
                    ageAndCost.EmployerCostPerMonth = planCosts.Any() ? planCosts[0].EmployerCostPerMonth : 0;
                    ageAndCost.CostPerMonth = planCosts.Any() ? planCosts[0].CostPerMonth : 0;
                    costsAndAge.Add(ageAndCost);
                }

                // Calculate the total costs
                decimal totalEmployerAmount = 0;
                decimal totalEmployeeAmount = 0;
                decimal totalCostPerMonth = 0;
                // Each person's row is added to all three totals, so the result is the sum over
                // the employee and every counted dependent. The descending age sort does not
                // change these sums.
                for (int i = 0; i < costsAndAge.Count(); i++)
                {
                    totalEmployerAmount += costsAndAge[i].EmployerCostPerMonth;
                    totalEmployeeAmount += costsAndAge[i].EmployeeCostPerMonth;
                    totalCostPerMonth += costsAndAge[i].CostPerMonth;
                }

                // The Coverage label here is overwritten by GetPlanCosts after it calls this
                // method.
                return new CostsPerMonth()
                {
                    EmployerCostPerMonth = $"${totalEmployerAmount:0.##}",
                    EmployeeCostPerMonth = $"${totalEmployeeAmount:0.##}",
                    CostPerMonth = $"${totalCostPerMonth:0.##}",
                    Coverage = BenefitsStrings.Benefits_EmployeeOnly
                };
            }
            catch(Exception ex)
            {
                DataContext.SaveException(nameof(EmBenefitsController) + "." + nameof(CalculateMemberLevelRatingPlan), ex);
            }

            return null;

        }

        /// <summary>
        /// Collects each plan's LogoFile name, including nulls, and fetches all of them in one
        /// call. With an empty list no fetch happens and the cache is returned unchanged, which may
        /// be null.
        /// </summary>
        public async Task<List<BenefitLogoFileResponse>> GetAllBenefitPlansLogos(List<BenefitPlanEmployee> benefitPlanEmployees)
        {
            List<string> logos = new();

            foreach (BenefitPlanEmployee benefitPlanEmployee in benefitPlanEmployees)
            {
                logos.Add(benefitPlanEmployee.LogoFile);
            }
            if (logos.Any())
            {
                _allEmployeeBenefitPlansLogos = await BenefitsTask.GetLogoFiles(logos).ConfigureAwait(continueOnCapturedContext: false);
            }

            return _allEmployeeBenefitPlansLogos;
        }

        /// <summary>
        /// Fetches only when the cache is empty and then asks for this plan's logo alone.
        /// Afterwards it returns the Image of the first cached entry, whichever plan that entry
        /// came from.
        /// </summary>
        public async Task<byte[]> GetBenefitPlanLogo(BenefitPlanEmployee benefitPlanEmployee)
        {
            if (_allEmployeeBenefitPlansLogos == null)
            {
                _allEmployeeBenefitPlansLogos = await GetAllBenefitPlansLogos(new List<BenefitPlanEmployee>() { benefitPlanEmployee }).ConfigureAwait(continueOnCapturedContext: false);
            }
            return _allEmployeeBenefitPlansLogos.FirstOrDefault().Image;
        }

        /// <summary>
        /// The work runs in a local async void callback on a thread pool thread. Because it awaits
        /// with ConfigureAwait(false), SetupValues and DataFetchError are also called from thread
        /// pool threads. Its try/catch is the only handler for errors in that callback.
        /// </summary>
        void GetActiveBenefitPlansData(BenefitPlansViewType type)
        {
            async void FetchBenefitPlansData(object o)
            {
                try
                {
                    // Both branches pass the same view type; only the supervisor branch targets
                    // _selectedEmpId.
                    if (_isSupervisor)
                    {
                        _benefitPlanEmployee = await BenefitsTask.GetActiveBenefitPlansForEmployee(_selectedEmpId, type).ConfigureAwait(continueOnCapturedContext: false);
                    }
                    else
                    {
                        _benefitPlanEmployee = await BenefitsTask.GetActiveBenefitPlans(type).ConfigureAwait(continueOnCapturedContext: false);
                    }

                    List<string> logos = new();

                    foreach (BenefitPlanEmployee benefitPlanEmployee in _benefitPlanEmployee)
                    {
                        logos.Add(benefitPlanEmployee.LogoFile);
                    }
                    if (logos.Any())
                    {
                        // These logos go onto the model for the view, separate from the
                        // _allEmployeeBenefitPlansLogos cache.
                        _benefitsObject.Logos = await BenefitsTask.GetLogoFiles(logos).ConfigureAwait(continueOnCapturedContext: false);
                    }
                    AssignDataValues();
                }
                catch (Exception exc)
                {
                    DataContext.SaveException(_logStringClass, exc);
                    // The retry action passed to the view calls GetActiveBenefitPlansData again
                    // with the same type, which queues a new fetch.
                    _benefitsInterface?.DataFetchError(CommonStrings.Error, BenefitsStrings.Benefits_ErrorMessage, () => GetActiveBenefitPlansData(type));
                }
            }

            ThreadPool.QueueUserWorkItem(new WaitCallback(FetchBenefitPlansData));

        }

        /// <summary>
        /// Totals use only the first coverage-tier cost row of each non-waived plan, without the
        /// member-level age calculation. For member-level plans they can therefore differ from
        /// GetPlanCosts. Example: plans costing 50/150 and 20/80 (employee/employer) give
        /// TotalCostValue "$300", employee "$70" and company "$230".
        /// </summary>
        void AssignDataValues()
        {
            _benefitsObject.BenefitPlanEmployee = _benefitPlanEmployee.OrderBy(x => x.PlanType).ToList();

            decimal employee, employer;
            employee = employer = 0m;

            foreach (BenefitPlanEmployee plan in _benefitsObject.BenefitPlanEmployee)
            {
                // Get correct BenefitPlanCost from the list
                List<BenefitPlanCost> planCost = plan.BenefitCost.Where(x => x.BenefitCoverageType == plan.CoverageType).ToList();

                employee += plan.Status != (int)BenefitStatusType.Waived && planCost.Any() ? planCost[0].EmployeeCostPerMonth : 0;
                employer += plan.Status != (int)BenefitStatusType.Waived && planCost.Any() ? planCost[0].EmployerCostPerMonth : 0;
            }

            _benefitsObject.TotalCostValue = $"${(employee + employer):0.##}";
            _benefitsObject.EmployeeContributionsValue = $"${employee:0.##}";
            _benefitsObject.CompanyContributionsValue = $"${employer:0.##}";

            _benefitsObject.BenefitPlanEmployeeDic = GetSortedData(_benefitsObject.BenefitPlanEmployee);

            // The view is notified last, after every model field has been set.
            _benefitsInterface?.SetupValues(_benefitsObject);
        }

        /// <summary>
        /// Builds one list per plan type, keyed by PlanType. Because the input is ordered first,
        /// each type forms one contiguous run and is added to the dictionary once. Example: types
        /// 3, 1, 3 give {1: [p], 3: [p, p]}.
        /// </summary>
        Dictionary<int, List<BenefitPlanEmployee>> GetSortedData(List<BenefitPlanEmployee> values)
        {
            Dictionary<int, List<BenefitPlanEmployee>> sectioned = new();

            List<BenefitPlanEmployee> tmpInnerList = new();
            // Starts with -1 so the first item always opens a new section unless its PlanType is
            // -1.
            int lastType = -1;

            foreach (var item in values.OrderBy(a => a.PlanType))
            {
                if (item.PlanType != lastType)
                {
                    tmpInnerList = new List<BenefitPlanEmployee>();
                    lastType = item.PlanType;
                    sectioned.Add(lastType, tmpInnerList);
                }

                tmpInnerList.Add(item);
            }

            return sectioned;
        }
    }

    /// <summary>
    /// Per-person costs, kept as decimals so CalculateMemberLevelRatingPlan can sum them before
    /// formatting.
    /// </summary>
    public class AgeAndCost
    {
        public decimal EmployeeCostPerMonth { get; set; }
        public decimal EmployerCostPerMonth { get; set; }
        public decimal CostPerMonth { get; set; }
    }

    /// <summary>
    /// Costs already formatted as dollar strings for display, plus the coverage label.
    /// </summary>
    public class CostsPerMonth
    {
        public string EmployeeCostPerMonth { get; set; }
        public string EmployerCostPerMonth { get; set; }
        public string CostPerMonth { get; set; }
        public string Coverage { get; set; }
    }
}
