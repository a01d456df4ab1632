namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class EmployeeTax 
    {
        [Newtonsoft.Json.JsonProperty("additionalAmount", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal AdditionalAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("additionalWitholdingType", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int AdditionalWitholdingType { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAdditional", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool AllowAdditional { get; set; }

        [Newtonsoft.Json.JsonProperty("avalibleFillingStatus", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AvalibleFillingStatus { get; set; }

        [Newtonsoft.Json.JsonProperty("avaliblePSDCodes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AvaliblePSDCodes { get; set; }

        [Newtonsoft.Json.JsonProperty("avalibleStateTaxTables", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AvalibleStateTaxTables { get; set; }

        [Newtonsoft.Json.JsonProperty("deductions", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal Deductions { get; set; }

        [Newtonsoft.Json.JsonProperty("deductionsDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeductionsDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("deductionsLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeductionsLable { get; set; }

        [Newtonsoft.Json.JsonProperty("dependentCredit", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal DependentCredit { get; set; }

        [Newtonsoft.Json.JsonProperty("dependentCreditDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DependentCreditDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("dependentCreditLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DependentCreditLable { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int EmployeeID { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeTaxID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int EmployeeTaxID { get; set; }

        [Newtonsoft.Json.JsonProperty("exemptions", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Exemptions { get; set; }

        [Newtonsoft.Json.JsonProperty("exemptionsDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ExemptionsDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("exemptionsLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ExemptionsLable { get; set; }

        [Newtonsoft.Json.JsonProperty("fillingStatusID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? FillingStatusID { get; set; }

        [Newtonsoft.Json.JsonProperty("modifiedOn", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime ModifiedOn { get; set; }

        [Newtonsoft.Json.JsonProperty("multipleJobs", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool MultipleJobs { get; set; }

        [Newtonsoft.Json.JsonProperty("multipleJobsDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MultipleJobsDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("multipleJobsLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MultipleJobsLable { get; set; }

        [Newtonsoft.Json.JsonProperty("otherIncome", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal OtherIncome { get; set; }

        [Newtonsoft.Json.JsonProperty("otherIncomeDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OtherIncomeDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("otherIncomeLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OtherIncomeLable { get; set; }

        [Newtonsoft.Json.JsonProperty("residentPSDCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ResidentPSDCode { get; set; }

        [Newtonsoft.Json.JsonProperty("residentPSDCodeDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ResidentPSDCodeDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("residentPSDCodeLabel", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ResidentPSDCodeLabel { get; set; }

        [Newtonsoft.Json.JsonProperty("specialExemptions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SpecialExemptions { get; set; }

        [Newtonsoft.Json.JsonProperty("specialExemptionsDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SpecialExemptionsDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("specialExemptionsLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SpecialExemptionsLable { get; set; }

        [Newtonsoft.Json.JsonProperty("stateTaxTableDescriptionHelper", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StateTaxTableDescriptionHelper { get; set; }

        [Newtonsoft.Json.JsonProperty("stateTaxTableID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? StateTaxTableID { get; set; }

        [Newtonsoft.Json.JsonProperty("stateTaxTableLable", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StateTaxTableLable { get; set; }

        [Newtonsoft.Json.JsonProperty("taxCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TaxCode { get; set; }

        [Newtonsoft.Json.JsonProperty("taxCodeID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TaxCodeID { get; set; }

        [Newtonsoft.Json.JsonProperty("useDeductions", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseDeductions { get; set; }

        [Newtonsoft.Json.JsonProperty("useDependentCredit", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseDependentCredit { get; set; }

        [Newtonsoft.Json.JsonProperty("useExemtions", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseExemtions { get; set; }

        [Newtonsoft.Json.JsonProperty("useMultipleJobs", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseMultipleJobs { get; set; }

        [Newtonsoft.Json.JsonProperty("useOtherIncome", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseOtherIncome { get; set; }

        [Newtonsoft.Json.JsonProperty("usePSDCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UsePSDCode { get; set; }

        [Newtonsoft.Json.JsonProperty("useSpecialExemtions", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseSpecialExemtions { get; set; }

        [Newtonsoft.Json.JsonProperty("useStateTaxTable", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UseStateTaxTable { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static EmployeeTax FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<EmployeeTax>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
