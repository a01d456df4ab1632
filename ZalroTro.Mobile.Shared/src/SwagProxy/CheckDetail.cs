namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckDetail 
    {
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }

        [Newtonsoft.Json.JsonProperty("recordID", Required = Newtonsoft.Json.Required.Always)]
        public int RecordID { get; set; }

        [Newtonsoft.Json.JsonProperty("description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("checkDetailRecordType", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDetailRecordType { get; set; }

        [Newtonsoft.Json.JsonProperty("checkDate", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime CheckDate { get; set; }

        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Hours { get; set; }

        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }

        [Newtonsoft.Json.JsonProperty("isMemo", Required = Newtonsoft.Json.Required.Always)]
        public bool IsMemo { get; set; }

        [Newtonsoft.Json.JsonProperty("displaySequence", Required = Newtonsoft.Json.Required.Always)]
        public int DisplaySequence { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static CheckDetail FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckDetail>(data);
        }

    }

}
