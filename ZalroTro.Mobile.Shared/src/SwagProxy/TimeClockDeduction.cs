
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockDeduction 
    {
        [Newtonsoft.Json.JsonProperty("timeClockDeductionID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockDeductionID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("timeClockAttendanceID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockAttendanceID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("deductionType", Required = Newtonsoft.Json.Required.Always)]
        public int DeductionType { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("totalTime", Required = Newtonsoft.Json.Required.Always)]
        public int TotalTime { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("isDeleted", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDeleted { get; set; } = default!;

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TimeClockDeduction? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockDeduction>(data);
        }

    }
}
