namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckDirectDeposit 
    {
        [Newtonsoft.Json.JsonProperty("checkDirectDepositID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDirectDepositID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeDirectDepositID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EmployeeDirectDepositID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("eeBankRoutingNo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EeBankRoutingNo { get; set; }
    
        [Newtonsoft.Json.JsonProperty("eeBankAccountNo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EeBankAccountNo { get; set; }
    
        [Newtonsoft.Json.JsonProperty("accountTypeID", Required = Newtonsoft.Json.Required.Always)]
        public int AccountTypeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isAPrenote", Required = Newtonsoft.Json.Required.Always)]
        public bool IsAPrenote { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDetailSource", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDetailSource { get; set; }
    
        [Newtonsoft.Json.JsonProperty("nickName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NickName { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static CheckDirectDeposit FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckDirectDeposit>(data);
        }

    }

}
