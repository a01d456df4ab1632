
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockAttendenceTotal 
    {
        [Newtonsoft.Json.JsonProperty("timeClockAttendenceTotalID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockAttendenceTotalID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime Date { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("timeClockAttendanceID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockAttendanceID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("totalTime", Required = Newtonsoft.Json.Required.Always)]
        public int TotalTime { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("attendanceType", Required = Newtonsoft.Json.Required.Always)]
        public int AttendanceType { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("totalHours", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalHours { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("isDeleted", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDeleted { get; set; } = default!;

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TimeClockAttendenceTotal? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockAttendenceTotal>(data);
        }

    }
}
