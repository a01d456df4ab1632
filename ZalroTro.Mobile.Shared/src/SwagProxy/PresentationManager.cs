namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PresentationManager 
    {
        [Newtonsoft.Json.JsonProperty("allowMobilePunch", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool AllowMobilePunch { get; set; }

        [Newtonsoft.Json.JsonProperty("apiToken", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ApiToken { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenterLable1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CostCenterLable1 { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenterLable2", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CostCenterLable2 { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenterLable3", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CostCenterLable3 { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenterLable4", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CostCenterLable4 { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenterLable5", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CostCenterLable5 { get; set; }

        [Newtonsoft.Json.JsonProperty("currentPayrollID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentPayrollID { get; set; }

        [Newtonsoft.Json.JsonProperty("doNotRequireGPSOnMobile", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool DoNotRequireGPSOnMobile { get; set; }

        [Newtonsoft.Json.JsonProperty("email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty("mobilePhone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MobilePhone { get; set; }

        [Newtonsoft.Json.JsonProperty("enableHR", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool EnableHR { get; set; }

        [Newtonsoft.Json.JsonProperty("enableJobFencing", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool EnableJobFencing { get; set; }

        [Newtonsoft.Json.JsonProperty("enableLocationTracking", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool EnableLocationTracking { get; set; }

        [Newtonsoft.Json.JsonProperty("enablePayroll", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool EnablePayroll { get; set; }

        [Newtonsoft.Json.JsonProperty("planType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PlanType { get; set; }

        [Newtonsoft.Json.JsonProperty("require2Factor", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Require2Factor { get; set; }

        [Newtonsoft.Json.JsonProperty("requireJobOnPunch", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool RequireJobOnPunch { get; set; }

        [Newtonsoft.Json.JsonProperty("selectedCompanyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SelectedCompanyName { get; set; }

        [Newtonsoft.Json.JsonProperty("selectedEmployeeID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SelectedEmployeeID { get; set; }

        [Newtonsoft.Json.JsonProperty("takePhotoOnPunch", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool TakePhotoOnPunch { get; set; }

        [Newtonsoft.Json.JsonProperty("timeSheetEmployeeNeedApproval", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool TimeSheetEmployeeNeedApproval { get; set; }

        [Newtonsoft.Json.JsonProperty("timeSheetEmployeeNeedSignature", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool TimeSheetEmployeeNeedSignature { get; set; }

        [Newtonsoft.Json.JsonProperty("timeSheetSupervisorNeedApproval", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool TimeSheetSupervisorNeedApproval { get; set; }

        [Newtonsoft.Json.JsonProperty("timeZone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TimeZone { get; set; }

        [Newtonsoft.Json.JsonProperty("uniqueMobileID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UniqueMobileID { get; set; }

        [Newtonsoft.Json.JsonProperty("userFullName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserFullName { get; set; }

        [Newtonsoft.Json.JsonProperty("applicationUserID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Guid ApplicationUserID { get; set; }

        [Newtonsoft.Json.JsonProperty("selectedDivisionID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SelectedDivisionID { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionList", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<KeyValuePairOfInt32AndString> DivisionList { get; set; }

        [Newtonsoft.Json.JsonProperty("otherLoginUserType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? OtherLoginUserType { get; set; }

        [Newtonsoft.Json.JsonProperty("useNewSchedule", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseNewSchedule { get; set; }

        [Newtonsoft.Json.JsonProperty("useBenefits", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseBenefits { get; set; }

        [Newtonsoft.Json.JsonProperty("useChatBotIntents", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseChatBotIntents { get; set; }

        [Newtonsoft.Json.JsonProperty("useMobileTranslation", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseMobileTranslation { get; set; }

        [Newtonsoft.Json.JsonProperty("showPayStubPriorCheckDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? ShowPayStubPriorCheckDate { get; set; }

        [Newtonsoft.Json.JsonProperty("authenticatedMidSession", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool AuthenticatedMidSession { get; set; }

        [Newtonsoft.Json.JsonProperty("jobLookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> JobLookup { get; set; }

        [Newtonsoft.Json.JsonProperty("taskLookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> TaskLookup { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenter1Lookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> CostCenter1Lookup { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenter2Lookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> CostCenter2Lookup { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenter3Lookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> CostCenter3Lookup { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenter4Lookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> CostCenter4Lookup { get; set; }

        [Newtonsoft.Json.JsonProperty("costCenter5Lookup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> CostCenter5Lookup { get; set; }

        [Newtonsoft.Json.JsonProperty("otherLookups", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<LookupEntity2> OtherLookups { get; set; }

        [Newtonsoft.Json.JsonProperty("roleRights", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<RoleRight> RoleRights { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static PresentationManager FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PresentationManager>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
