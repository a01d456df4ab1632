namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class BenefitPlanEmployee 
    {
        [Newtonsoft.Json.JsonProperty("employeeBenefitPlanID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int EmployeeBenefitPlanID { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int EmployeeID { get; set; }

        [Newtonsoft.Json.JsonProperty("coverageType", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CoverageType { get; set; }

        [Newtonsoft.Json.JsonProperty("planType", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PlanType { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionBenefitPlanID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int DivisionBenefitPlanID { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("startDate", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset StartDate { get; set; }

        [Newtonsoft.Json.JsonProperty("endDate", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset EndDate { get; set; }

        [Newtonsoft.Json.JsonProperty("systemBenefitCarrierID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SystemBenefitCarrierID { get; set; }

        [Newtonsoft.Json.JsonProperty("logoFile", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LogoFile { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionBenefitClassCodeID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int DivisionBenefitClassCodeID { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<BenefitPlanDetailDisplay> BenefitDetails { get; set; }

        [Newtonsoft.Json.JsonProperty("costPerPayPeriod", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? CostPerPayPeriod { get; set; }

        [Newtonsoft.Json.JsonProperty("groupNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GroupNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("membershipNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MembershipNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("employerCost", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? EmployerCost { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitCost", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<BenefitPlanCost> BenefitCost { get; set; }

        [Newtonsoft.Json.JsonProperty("selected", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Selected { get; set; }

        [Newtonsoft.Json.JsonProperty("hasBenefitSummaryFile", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasBenefitSummaryFile { get; set; }

        [Newtonsoft.Json.JsonProperty("status", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitDependentObjects", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockEmployeeDependent> BenefitDependentObjects { get; set; }

        [Newtonsoft.Json.JsonProperty("hideEmployerCost", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HideEmployerCost { get; set; }

        [Newtonsoft.Json.JsonProperty("declineReason", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DeclineReason { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitBeneficiries", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<BenefitBeneficiry> BenefitBeneficiries { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitBeneficiryObjects", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockEmployeeBeneficiary> BenefitBeneficiryObjects { get; set; }

        [Newtonsoft.Json.JsonProperty("benefitDependendsMembers", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<BenefitDependendsMember> BenefitDependendsMembers { get; set; }

        [Newtonsoft.Json.JsonProperty("hasHSA", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasHSA { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeContributionAmount", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal EmployeeContributionAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("premiumRaitingType", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PremiumRaitingType { get; set; }

        [Newtonsoft.Json.JsonProperty("dependentPreimumMaxCount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DependentPreimumMaxCount { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeDateOfBirth", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? EmployeeDateOfBirth { get; set; }

        [Newtonsoft.Json.JsonProperty("currentlyActive", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? CurrentlyActive { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static BenefitPlanEmployee FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<BenefitPlanEmployee>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
