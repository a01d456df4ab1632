namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckDeduction 
    {
        [Newtonsoft.Json.JsonProperty("checkDeductionID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDeductionID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionDeductionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionDeductionID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payEntryDeductionsID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayEntryDeductionsID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeScheduledDeductionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EmployeeScheduledDeductionID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionPayeeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionPayeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payeeReference", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PayeeReference { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionOtherCheckID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionOtherCheckID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDetailSource", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDetailSource { get; set; }
    
        [Newtonsoft.Json.JsonProperty("arrearsAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal ArrearsAmount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("memoOnly", Required = Newtonsoft.Json.Required.Always)]
        public bool MemoOnly { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkLaborDistributions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckLaborDistribution> CheckLaborDistributions { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static CheckDeduction FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckDeduction>(data);
        }

    }

}
