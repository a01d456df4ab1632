
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockAttendence 
    {
        [Newtonsoft.Json.JsonProperty("timeClockAttendanceID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockAttendanceID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime Date { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("timeClockHisotryPunchInID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockHisotryPunchInID { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockHisotryPunchOutID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockHisotryPunchOutID { get; set; }
        [Newtonsoft.Json.JsonProperty("createdAutomaticOutPunch", Required = Newtonsoft.Json.Required.Always)]
        public bool CreatedAutomaticOutPunch { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("createdAutomaticInPunch", Required = Newtonsoft.Json.Required.Always)]
        public bool CreatedAutomaticInPunch { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("actualTimeClockIn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? ActualTimeClockIn { get; set; }
        [Newtonsoft.Json.JsonProperty("actualTimeClockOut", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? ActualTimeClockOut { get; set; }
        [Newtonsoft.Json.JsonProperty("roundedTimeClockIn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? RoundedTimeClockIn { get; set; }
        [Newtonsoft.Json.JsonProperty("roundedTimeClockOut", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? RoundedTimeClockOut { get; set; }
        [Newtonsoft.Json.JsonProperty("totalHours", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalHours { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("attendenceType", Required = Newtonsoft.Json.Required.Always)]
        public int AttendenceType { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("note", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Note { get; set; }
        [Newtonsoft.Json.JsonProperty("jobID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? JobID { get; set; }
        [Newtonsoft.Json.JsonProperty("divisionShiftCodeId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionShiftCodeId { get; set; }
        [Newtonsoft.Json.JsonProperty("costCenter1ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter1ID { get; set; }
        [Newtonsoft.Json.JsonProperty("costCenter2ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter2ID { get; set; }
        [Newtonsoft.Json.JsonProperty("costCenter3ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter3ID { get; set; }
        [Newtonsoft.Json.JsonProperty("costCenter4ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter4ID { get; set; }
        [Newtonsoft.Json.JsonProperty("costCenter5ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter5ID { get; set; }
        [Newtonsoft.Json.JsonProperty("totalTime", Required = Newtonsoft.Json.Required.Always)]
        public int TotalTime { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
        [Newtonsoft.Json.JsonProperty("isDeleted", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDeleted { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("payWithDivisionPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayWithDivisionPayrollID { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockScheduleID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockScheduleID { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockExceptions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockException>? TimeClockExceptions { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockPaidHours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockPaidHour>? TimeClockPaidHours { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockAttendenceTotals", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockAttendenceTotal>? TimeClockAttendenceTotals { get; set; }
        [Newtonsoft.Json.JsonProperty("timeClockDeductions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockDeduction>? TimeClockDeductions { get; set; }

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TimeClockAttendence? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockAttendence>(data);
        }

    }
}
