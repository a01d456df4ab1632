/*
 * Converts benefit plan enrollment data between the shared service types and Java-backed objects
 * that Android list widgets can hold. FromSwagToJavaObj takes a list of service objects and builds
 * the Java-side list with a JSON round trip that matches properties by name. It then fills the two
 * beneficiary lists that name matching misses, pairing each result with its source by index.
 * FromJavaObjToSwag goes the other way for a single object, copying fields and nested lists by
 * hand into new service instances. The small classes at the end hold the nested rows that the JSON
 * step fills and the reverse copy reads.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets instances be handed to Java-side list code as items, and
    /// the grouping functions in BenefitsGroupDescriptor cast those items back to this type.
    /// Property names match the service type's names, including PremiumRaitingType and
    /// DependentPreimumMaxCount, and that match is what lets the JSON step in FromSwagToJavaObj
    /// fill them. Renaming one raises no error; the property just keeps its default value.
    /// </summary>
    public class BenefitPlanEmployeeJavaObj : Java.Lang.Object
    {
        public int EmployeeBenefitPlanID { get; set; }
        public int EmployeeID { get; set; }
        public int CoverageType { get; set; }
        public int PlanType { get; set; }
        public int DivisionBenefitPlanID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public int SystemBenefitCarrierID { get; set; }
        public string LogoFile { get; set; }
        public int DivisionBenefitClassCodeID { get; set; }
        /// <summary>
        /// The element type is the BenefitPlanDetailDisplay declared below, not the service class
        /// of the same name. A type declared in this namespace takes precedence over one imported
        /// by a using directive.
        /// </summary>
        public List<BenefitPlanDetailDisplay> BenefitDetails { get; set; }
        public decimal? CostPerPayPeriod { get; set; }
        public string GroupNumber { get; set; }
        public string MembershipNumber { get; set; }
        public decimal? EmployerCost { get; set; }
        /// <summary>
        /// The same name resolution applies here, so this is the local BenefitPlanCost class.
        /// </summary>
        public List<BenefitPlanCost> BenefitCost { get; set; }
        /// <summary>
        /// Filled by the JSON step in FromSwagToJavaObj; FromJavaObjToSwag has no assignment for
        /// it, so it does not travel back to the service object.
        /// </summary>
        public List<int> BenefitDependents { get; set; }
        public bool Selected { get; set; }
        public bool HasBenefitSummaryFile { get; set; }
        public int Status { get; set; }
        public List<TimeClockEmployeeDependent> BenefitDependentObjects { get; set; }
        public bool HideEmployerCost { get; set; }
        public int? DeclineReason { get; set; }
        /// <summary>
        /// The service type spells this list BenefitBeneficiries, so both conversion methods map it
        /// explicitly.
        /// </summary>
        public List<BenefitBeneficiary> BenefitBeneficiaries { get; set; }
        /// <summary>
        /// The service counterpart is BenefitBeneficiryObjects, and it is mapped explicitly in the
        /// same way as BenefitBeneficiaries.
        /// </summary>
        public List<TimeClockEmployeeBeneficiary> BenefitBeneficiaryObjects { get; set; }
        public List<BenefitDependendsMember> BenefitDependendsMembers { get; set; }
        public bool HasHSA { get; set; }
        public decimal EmployeeContributionAmount { get; set; }
        public int PremiumRaitingType { get; set; }
        public int? DependentPreimumMaxCount { get; set; }
        public DateTimeOffset? EmployeeDateOfBirth { get; set; }
        public bool? CurrentlyActive { get; set; }

        /// <summary>
        /// Returns null when the input is null, because the serializer writes null and reading it
        /// back gives a null list. Otherwise the result has one entry per input entry, in the same
        /// order, and the loop below relies on that. Service properties with no same-named property
        /// here are ignored, and properties here with no service counterpart keep their defaults.
        /// </summary>
        public static List<BenefitPlanEmployeeJavaObj> FromSwagToJavaObj(List<BenefitPlanEmployee> benefitPlanEmployee)
        {
            // Serializing the service list and reading it back as this type copies every property
            // whose name matches, including nested lists such as BenefitDetails and BenefitCost,
            // which land in the local row classes. When reading, Newtonsoft also accepts names
            // that differ only in case.
            var json = JsonConvert.SerializeObject(benefitPlanEmployee);
            var result = JsonConvert.DeserializeObject<List<BenefitPlanEmployeeJavaObj>>(json);
            // The beneficiary lists are spelled differently on the service type, so they are copied by hand.
            if (result != null)
            {
                // Index i in result matches index i in the input because the JSON array keeps both
                // order and length.
                for (int i = 0; i < result.Count; i++)
                {
                    var source = benefitPlanEmployee[i];
                    // A null input entry serializes as null and comes back as null, so both sides
                    // are checked and that entry is left unchanged.
                    if (result[i] == null || source == null)
                        continue;
                    // The JSON round trip turns service BenefitBeneficiry rows into local
                    // BenefitBeneficiary rows by property name. A null source list gives a null
                    // property here, not an empty list.
                    result[i].BenefitBeneficiaries = JsonConvert.DeserializeObject<List<BenefitBeneficiary>>(JsonConvert.SerializeObject(source.BenefitBeneficiries));
                    // The same round trip converts the beneficiary person records, and a null
                    // source list again yields null.
                    result[i].BenefitBeneficiaryObjects = JsonConvert.DeserializeObject<List<TimeClockEmployeeBeneficiary>>(JsonConvert.SerializeObject(source.BenefitBeneficiryObjects));
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a new service object from one Java-side object. The argument must not be null,
        /// because its fields are read directly before any null-conditional access. Unlike the
        /// other direction, every list on the result starts as a new empty list, so a null source
        /// list arrives as empty rather than null. Every element is a new service instance, so
        /// changing the result's lists or rows does not touch the source.
        /// </summary>
        public static BenefitPlanEmployee FromJavaObjToSwag(BenefitPlanEmployeeJavaObj benefitPlanEmployee)
        {
            var result = new BenefitPlanEmployee();
            // Scalar fields are copied one by one. A service property with no assignment here
            // keeps whatever value the new service object starts with.
            result.EmployeeBenefitPlanID = benefitPlanEmployee.EmployeeBenefitPlanID;
            result.EmployeeID = benefitPlanEmployee.EmployeeID;
            result.CoverageType = benefitPlanEmployee.CoverageType;
            result.PlanType = benefitPlanEmployee.PlanType;
            result.DivisionBenefitPlanID = benefitPlanEmployee.DivisionBenefitPlanID;
            result.Name = benefitPlanEmployee.Name;
            result.Description = benefitPlanEmployee.Description;
            result.StartDate = benefitPlanEmployee.StartDate;
            result.EndDate = benefitPlanEmployee.EndDate;
            result.SystemBenefitCarrierID = benefitPlanEmployee.SystemBenefitCarrierID;
            result.LogoFile = benefitPlanEmployee.LogoFile;
            result.DivisionBenefitClassCodeID = benefitPlanEmployee.DivisionBenefitClassCodeID;
            result.CostPerPayPeriod = benefitPlanEmployee.CostPerPayPeriod;
            result.GroupNumber = benefitPlanEmployee.GroupNumber;
            result.MembershipNumber = benefitPlanEmployee.MembershipNumber;
            result.EmployerCost = benefitPlanEmployee.EmployerCost;
            result.Selected = benefitPlanEmployee.Selected;
            result.HasBenefitSummaryFile = benefitPlanEmployee.HasBenefitSummaryFile;
            result.Status = benefitPlanEmployee.Status;
            result.HideEmployerCost = benefitPlanEmployee.HideEmployerCost;
            result.DeclineReason = benefitPlanEmployee.DeclineReason;
            result.HasHSA = benefitPlanEmployee.HasHSA;
            result.EmployeeContributionAmount = benefitPlanEmployee.EmployeeContributionAmount;
            result.PremiumRaitingType = benefitPlanEmployee.PremiumRaitingType;
            result.DependentPreimumMaxCount = benefitPlanEmployee.DependentPreimumMaxCount;
            result.EmployeeDateOfBirth = benefitPlanEmployee.EmployeeDateOfBirth;
            result.CurrentlyActive = benefitPlanEmployee.CurrentlyActive;
            // The local BenefitBeneficiaries list feeds the service's BenefitBeneficiries, and
            // only Designation, Id and Percent are carried for each row.
            result.BenefitBeneficiries = new List<ZalroTro.Mobile.Shared.SwagProxy.BenefitBeneficiry>();
            if (benefitPlanEmployee.BenefitBeneficiaries != null)
            {
                foreach (var bb in benefitPlanEmployee?.BenefitBeneficiaries)
                {
                    var bbresult = new ZalroTro.Mobile.Shared.SwagProxy.BenefitBeneficiry();
                    bbresult.Designation = bb.Designation;
                    bbresult.Id = bb.Id;
                    bbresult.Percent = bb.Percent;
                    result.BenefitBeneficiries.Add(bbresult);
                }
            }
            // Each dependent is rebuilt field by field, including its nested plan-dependent links,
            // so edits to the returned dependents do not reach the Java-side ones.
            result.BenefitDependentObjects = new List<ZalroTro.Mobile.Shared.SwagProxy.TimeClockEmployeeDependent>();
            if (benefitPlanEmployee.BenefitDependentObjects != null)
            {
                foreach (var bd in benefitPlanEmployee?.BenefitDependentObjects)
                {
                    var bdresult = new ZalroTro.Mobile.Shared.SwagProxy.TimeClockEmployeeDependent();
                    bdresult.TimeClockEmployeeDependentID = bd.TimeClockEmployeeDependentID;
                    bdresult.EmployeeID = bd.EmployeeID;
                    bdresult.Title = bd.Title;
                    bdresult.FirstName = bd.FirstName;
                    bdresult.MiddleInitial = bd.MiddleInitial;
                    bdresult.LastName = bd.LastName;
                    bdresult.Suffix = bd.Suffix;
                    bdresult.Email = bd.Email;
                    bdresult.Line1 = bd.Line1;
                    bdresult.Line2 = bd.Line2;
                    bdresult.City = bd.City;
                    bdresult.State = bd.State;
                    bdresult.ZipCode = bd.ZipCode;
                    bdresult.County = bd.County;
                    bdresult.Country = bd.Country;
                    bdresult.Ssn = bd.Ssn;
                    bdresult.DateOfBirth = bd.DateOfBirth;
                    bdresult.Gender = bd.Gender;
                    bdresult.DependedRelationshipID = bd.DependedRelationshipID;
                    bdresult.Phone = bd.Phone;
                    bdresult.ModifiedOn = bd.ModifiedOn;
                    bdresult.TabacoUser = bd.TabacoUser;
                    bdresult.IsDisabled = bd.IsDisabled;
                    // The nested list is created even when the dependent has no links, so the
                    // service object always gets a list here.
                    bdresult.EmployeeBenefitPlanDependents = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeBenefitPlanDependent>();
                    if (bd?.EmployeeBenefitPlanDependents != null)
                    {
                        foreach (var bdd in bd?.EmployeeBenefitPlanDependents)
                        {
                            var bddresult = new ZalroTro.Mobile.Shared.SwagProxy.EmployeeBenefitPlanDependent();
                            bddresult.EmployeeBenefitPlanDependentID = bdd.EmployeeBenefitPlanDependentID;
                            bddresult.EmployeeBenefitPlanID = bdd.EmployeeBenefitPlanID;
                            bddresult.TimeClockEmployeeDependentID = bdd.TimeClockEmployeeDependentID;
                            bddresult.StartDate = bdd.StartDate;
                            bddresult.EndDate = bdd.EndDate;
							bddresult.DependentMembershipNumber = bdd.DependentMembershipNumber;
                            bdresult.EmployeeBenefitPlanDependents.Add(bddresult);
                        }
                    }
                    result.BenefitDependentObjects.Add(bdresult);
                }
            }
            // Local BenefitPlanDetailDisplay rows are copied into the service type of the same
            // name. The target is written with its full namespace because the short name resolves
            // to the local class.
            result.BenefitDetails = new List<ZalroTro.Mobile.Shared.SwagProxy.BenefitPlanDetailDisplay>();
            if (benefitPlanEmployee?.BenefitDetails != null)
            {
                foreach (var bpd in benefitPlanEmployee?.BenefitDetails)
                {
                    var bpdresult = new ZalroTro.Mobile.Shared.SwagProxy.BenefitPlanDetailDisplay();
                    bpdresult.DivisionBenefitPlanDetailID = bpd.DivisionBenefitPlanDetailID;
                    bpdresult.DivisionBenefitPlanID = bpd.DivisionBenefitPlanID;
                    bpdresult.SystemBenefitDetailID = bpd.SystemBenefitDetailID;
                    bpdresult.PlanType = bpd.PlanType;
                    bpdresult.CategoryName = bpd.CategoryName;
                    bpdresult.SortIndex = bpd.SortIndex;
                    bpdresult.DetailName = bpd.DetailName;
                    bpdresult.ShowInSummary = bpd.ShowInSummary;
                    bpdresult.InNetworkValue = bpd.InNetworkValue;
                    bpdresult.OutNetworkValue = bpd.OutNetworkValue;
                    bpdresult.OtherValue = bpd.OtherValue;
                    bpdresult.DetailDescription = bpd.DetailDescription;
                    bpdresult.DetailSortIndex = bpd.DetailSortIndex;
                    result.BenefitDetails.Add(bpdresult);
                }
            }
            // Cost rows follow the same pattern: every monetary figure is copied along with the
            // row's UpToAge, Gender and Tabaco values.
            result.BenefitCost = new List<ZalroTro.Mobile.Shared.SwagProxy.BenefitPlanCost>();
            if (benefitPlanEmployee?.BenefitCost != null)
            {
                foreach (var bpc in benefitPlanEmployee?.BenefitCost)
                {
                    var bpcresult = new ZalroTro.Mobile.Shared.SwagProxy.BenefitPlanCost();
                    bpcresult.BenefitCoverageType = bpc.BenefitCoverageType;
                    bpcresult.CostPerMonth = bpc.CostPerMonth;
                    bpcresult.CostPerPeriod = bpc.CostPerPeriod;
                    bpcresult.EmployerCostPerPeriod = bpc.EmployerCostPerPeriod;
                    bpcresult.EmployerCostPerMonth = bpc.EmployerCostPerMonth;
                    bpcresult.EmployeeCostPerPeriod = bpc.EmployeeCostPerPeriod;
                    bpcresult.EmployeeCostPerMonth = bpc.EmployeeCostPerMonth;
                    bpcresult.MaxContribution = bpc.MaxContribution;
                    bpcresult.MinContribution = bpc.MinContribution;
                    bpcresult.AnnualMultiplier = bpc.AnnualMultiplier;
                    bpcresult.UpToAge = bpc.UpToAge;
                    bpcresult.Gender = bpc.Gender;
                    bpcresult.Tabaco = bpc.Tabaco;
                    result.BenefitCost.Add(bpcresult);
                }
            }
            // Each member row carries only its Id and MemberNumber.
            result.BenefitDependendsMembers = new List<ZalroTro.Mobile.Shared.SwagProxy.BenefitDependendsMember>();
            if (benefitPlanEmployee?.BenefitDependendsMembers != null)
            {
                foreach (var bdm in benefitPlanEmployee?.BenefitDependendsMembers)
                {
                    var bdmresult = new ZalroTro.Mobile.Shared.SwagProxy.BenefitDependendsMember();
                    bdmresult.Id = bdm.Id;
                    bdmresult.MemberNumber = bdm.MemberNumber;
                    result.BenefitDependendsMembers.Add(bdmresult);
                }
            }
            // Beneficiary person records go to the service's BenefitBeneficiryObjects, and their
            // nested plan links carry BeneficiaryDesignationType and Percentage for each plan.
            result.BenefitBeneficiryObjects = new List<ZalroTro.Mobile.Shared.SwagProxy.TimeClockEmployeeBeneficiary>();
            if (benefitPlanEmployee?.BenefitBeneficiaryObjects != null)
            {
                foreach (var bb in benefitPlanEmployee?.BenefitBeneficiaryObjects)
                {
                    var bbresult = new ZalroTro.Mobile.Shared.SwagProxy.TimeClockEmployeeBeneficiary();
                    bbresult.TimeClockEmployeeBeneficiaryID = bb.TimeClockEmployeeBeneficiaryID;
                    bbresult.EmployeeID = bb.EmployeeID;
                    bbresult.Title = bb.Title;
                    bbresult.FirstName = bb.FirstName;
                    bbresult.MiddleInitial = bb.MiddleInitial;
                    bbresult.LastName = bb.LastName;
                    bbresult.Suffix = bb.Suffix;
                    bbresult.Email = bb.Email;
                    bbresult.Line1 = bb.Line1;
                    bbresult.Line2 = bb.Line2;
                    bbresult.City = bb.City;
                    bbresult.State = bb.State;
                    bbresult.ZipCode = bb.ZipCode;
                    bbresult.County = bb.County;
                    bbresult.Country = bb.Country;
                    bbresult.Ssn = bb.Ssn;
                    bbresult.DateOfBirth = bb.DateOfBirth;
                    bbresult.Gender = bb.Gender;
                    bbresult.Relationship = bb.Relationship;
                    bbresult.Phone = bb.Phone;
                    bbresult.ModifiedOn = bb.ModifiedOn;
                    // This list is created empty when the beneficiary has no plan links, matching
                    // the dependents branch above.
                    bbresult.EmployeeBenefitPlanBeneficiaries = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeBenefitPlanBeneficiary>();
                    if (bb?.EmployeeBenefitPlanBeneficiaries != null)
                    {
                        foreach (var ebpb in bb?.EmployeeBenefitPlanBeneficiaries)
                        {
                            var ebpbresult = new ZalroTro.Mobile.Shared.SwagProxy.EmployeeBenefitPlanBeneficiary();
                            ebpbresult.EmployeeBenefitPlanBeneficiaryID = ebpb.EmployeeBenefitPlanBeneficiaryID;
                            ebpbresult.EmployeeBenefitPlanID = ebpb.EmployeeBenefitPlanID;
                            ebpbresult.TimeClockEmployeeBeneficiaryID = ebpb.TimeClockEmployeeBeneficiaryID;
                            ebpbresult.StartDate = ebpb.StartDate;
                            ebpbresult.EndDate = ebpb.EndDate;
                            ebpbresult.BeneficiaryDesignationType = ebpb.BeneficiaryDesignationType;
                            ebpbresult.Percentage = ebpb.Percentage;
                            bbresult.EmployeeBenefitPlanBeneficiaries.Add(ebpbresult);
                        }
                    }
                    result.BenefitBeneficiryObjects.Add(bbresult);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Row type for BenefitDependendsMembers. FromJavaObjToSwag copies its two properties into the
    /// service class of the same name.
    /// </summary>
    public class BenefitDependendsMember
    {
        public int Id { get; set; }
        public string MemberNumber { get; set; }
    }

    /// <summary>
    /// Target of the beneficiary JSON conversion in FromSwagToJavaObj and source of the per-row
    /// copy in FromJavaObjToSwag. The service counterpart is named BenefitBeneficiry.
    /// </summary>
    public class BenefitBeneficiary
    {
        public int Id { get; set; }
        public int Designation { get; set; }
        public decimal Percent { get; set; }

    }

    /// <summary>
    /// Local cost row that the JSON step fills by property name. FromJavaObjToSwag copies all
    /// thirteen properties back one for one, and UpToAge and Gender stay nullable on both sides.
    /// </summary>
    public class BenefitPlanCost
    {
        public int BenefitCoverageType { get; set; }
        public decimal CostPerMonth { get; set; }
        public decimal CostPerPeriod { get; set; }
        public decimal EmployerCostPerPeriod { get; set; }
        public decimal EmployerCostPerMonth { get; set; }
        public decimal EmployeeCostPerPeriod { get; set; }
        public decimal EmployeeCostPerMonth { get; set; }
        public decimal MaxContribution { get; set; }
        public decimal MinContribution { get; set; }
        public decimal AnnualMultiplier { get; set; }
        public int? UpToAge { get; set; }
        public int? Gender { get; set; }
        public bool Tabaco { get; set; }
    }

    /// <summary>
    /// Local plan detail row that the JSON step fills by property name. FromJavaObjToSwag copies
    /// all thirteen of its properties back into the service row.
    /// </summary>
    public class BenefitPlanDetailDisplay
    {
        public int DivisionBenefitPlanDetailID { get; set; }
        public int DivisionBenefitPlanID { get; set; }
        public int SystemBenefitDetailID { get; set; }
        public int PlanType { get; set; }
        public string CategoryName { get; set; }
        public int SortIndex { get; set; }
        public string DetailName { get; set; }
        public bool ShowInSummary { get; set; }
        public string InNetworkValue { get; set; }
        public string OutNetworkValue { get; set; }
        public string OtherValue { get; set; }
        public string DetailDescription { get; set; }
        public int DetailSortIndex { get; set; }
    }
}
