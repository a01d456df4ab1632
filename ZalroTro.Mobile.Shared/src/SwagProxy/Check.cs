namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Check 
    {
        [Newtonsoft.Json.JsonProperty("checkDate", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime CheckDate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckDetail> CheckDetails { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("grossPay", Required = Newtonsoft.Json.Required.Always)]
        public decimal GrossPay { get; set; }
    
        [Newtonsoft.Json.JsonProperty("lastModifiedDate", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime LastModifiedDate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("netCheck", Required = Newtonsoft.Json.Required.Always)]
        public decimal NetCheck { get; set; }
    
        [Newtonsoft.Json.JsonProperty("netPay", Required = Newtonsoft.Json.Required.Always)]
        public decimal NetPay { get; set; }
    
        [Newtonsoft.Json.JsonProperty("periodBegin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodBegin { get; set; }
    
        [Newtonsoft.Json.JsonProperty("periodEnd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodEnd { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalDeductions", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalDeductions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalDirectDeposit", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalDirectDeposit { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEarnings", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEarnings { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEmployeeTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEmployeeTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEmployerTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEmployerTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalHours", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalHours { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static Check FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Check>(data);
        }

    }

}
