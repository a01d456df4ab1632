
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeCardList 
    {
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Hours { get; set; }
        [Newtonsoft.Json.JsonProperty("approved", Required = Newtonsoft.Json.Required.Always)]
        public bool Approved { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("exceptionCount", Required = Newtonsoft.Json.Required.Always)]
        public int ExceptionCount { get; set; } = default!;

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TimeCardList? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeCardList>(data);
        }

    }
}
