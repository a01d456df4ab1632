
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockHistory 
    {
        [Newtonsoft.Json.JsonProperty("timeClockHisotryID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockHisotryID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Date { get; set; }
    
        [Newtonsoft.Json.JsonProperty("clockPunch", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ClockPunch { get; set; }
    
        [Newtonsoft.Json.JsonProperty("roundedPunch", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime RoundedPunch { get; set; }
    
        [Newtonsoft.Json.JsonProperty("punchType", Required = Newtonsoft.Json.Required.Always)]
        public int PunchType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("note", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
        public string Note { get; set; }
    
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
    
        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendanceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockAttendanceID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isExplicit", Required = Newtonsoft.Json.Required.Always)]
        public bool IsExplicit { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isManualEntry", Required = Newtonsoft.Json.Required.Always)]
        public bool IsManualEntry { get; set; }
    
        [Newtonsoft.Json.JsonProperty("disableRounding", Required = Newtonsoft.Json.Required.Always)]
        public bool DisableRounding { get; set; }
    
        [Newtonsoft.Json.JsonProperty("entryType", Required = Newtonsoft.Json.Required.Always)]
        public int EntryType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("entryDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EntryDetails { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isEdited", Required = Newtonsoft.Json.Required.Always)]
        public bool IsEdited { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockHistoryGuid", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid TimeClockHistoryGuid { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isTransfer", Required = Newtonsoft.Json.Required.Always)]
        public bool IsTransfer { get; set; }
    
        [Newtonsoft.Json.JsonProperty("capturedPhoto", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Guid? CapturedPhoto { get; set; }
    
        [Newtonsoft.Json.JsonProperty("capturedPhotoVerificationLevel", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CapturedPhotoVerificationLevel { get; set; }
    
        [Newtonsoft.Json.JsonProperty("mask", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Mask { get; set; }
    
        [Newtonsoft.Json.JsonProperty("temperature", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Temperature { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payWithDivisionPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayWithDivisionPayrollID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendences", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockAttendence> TimeClockAttendences { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendences1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockAttendence> TimeClockAttendences1 { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
    
        public static TimeClockHistory FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockHistory>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockHistory2 
    {
        [Newtonsoft.Json.JsonProperty("timeClockHisotryID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockHisotryID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Date { get; set; }
    
        [Newtonsoft.Json.JsonProperty("clockPunch", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ClockPunch { get; set; }
    
        [Newtonsoft.Json.JsonProperty("roundedPunch", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime RoundedPunch { get; set; }
    
        [Newtonsoft.Json.JsonProperty("punchType", Required = Newtonsoft.Json.Required.Always)]
        public int PunchType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("note", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore )]
        public string Note { get; set; }
    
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
    
        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendanceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockAttendanceID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isExplicit", Required = Newtonsoft.Json.Required.Always)]
        public bool IsExplicit { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isManualEntry", Required = Newtonsoft.Json.Required.Always)]
        public bool IsManualEntry { get; set; }
    
        [Newtonsoft.Json.JsonProperty("disableRounding", Required = Newtonsoft.Json.Required.Always)]
        public bool DisableRounding { get; set; }
    
        [Newtonsoft.Json.JsonProperty("entryType", Required = Newtonsoft.Json.Required.Always)]
        public int EntryType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("entryDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EntryDetails { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isEdited", Required = Newtonsoft.Json.Required.Always)]
        public bool IsEdited { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendences", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockAttendence2> TimeClockAttendences { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockAttendences1", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockAttendence2> TimeClockAttendences1 { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
    
        public static TimeClockHistory2 FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockHistory2>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockPaidHour 
    {
        [Newtonsoft.Json.JsonProperty("timeClockPaidHourID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockPaidHourID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dateWorked", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime DateWorked { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionPayrollID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionEarningID", Required = Newtonsoft.Json.Required.Always)]
        public int DivisionEarningID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockEarningConfigurationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockEarningConfigurationID { get; set; }

        [Newtonsoft.Json.JsonProperty("week", Required = Newtonsoft.Json.Required.Always)]
        public int Week { get; set; }
    
        [Newtonsoft.Json.JsonProperty("month", Required = Newtonsoft.Json.Required.Always)]
        public int Month { get; set; }
    
        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }
    
        [Newtonsoft.Json.JsonProperty("minutes", Required = Newtonsoft.Json.Required.Always)]
        public int Minutes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Always)]
        public int Type { get; set; }
    
        [Newtonsoft.Json.JsonProperty("sourceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SourceID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockAttendenceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockAttendenceID { get; set; }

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

        [Newtonsoft.Json.JsonProperty("tempRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TempRate { get; set; }

        [Newtonsoft.Json.JsonProperty("tempRateCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TempRateCodeID { get; set; }

        [Newtonsoft.Json.JsonProperty("processedPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ProcessedPayrollID { get; set; }

        [Newtonsoft.Json.JsonProperty("processedPayEntryID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ProcessedPayEntryID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }

        [Newtonsoft.Json.JsonProperty("isEdited", Required = Newtonsoft.Json.Required.Always)]
        public bool IsEdited { get; set; }

        [Newtonsoft.Json.JsonProperty("isDeleted", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDeleted { get; set; }

        [Newtonsoft.Json.JsonProperty("payWithDivisionPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayWithDivisionPayrollID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockEmployeeAbsences", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockEmployeeAbsence> TimeClockEmployeeAbsences { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
    
        public static TimeClockPaidHour FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockPaidHour>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TimeClockPaidHour2
    {
        [Newtonsoft.Json.JsonProperty("timeClockPaidHourID", Required = Newtonsoft.Json.Required.Always)]
        public int TimeClockPaidHourID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dateWorked", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime DateWorked { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionPayrollID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionEarningID", Required = Newtonsoft.Json.Required.Always)]
        public int DivisionEarningID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockEarningConfigurationID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockEarningConfigurationID { get; set; }

        [Newtonsoft.Json.JsonProperty("week", Required = Newtonsoft.Json.Required.Always)]
        public int Week { get; set; }
    
        [Newtonsoft.Json.JsonProperty("month", Required = Newtonsoft.Json.Required.Always)]
        public int Month { get; set; }
    
        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }
    
        [Newtonsoft.Json.JsonProperty("minutes", Required = Newtonsoft.Json.Required.Always)]
        public int Minutes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Always)]
        public int Type { get; set; }
    
        [Newtonsoft.Json.JsonProperty("sourceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SourceID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockAttendenceID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockAttendenceID { get; set; }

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

        [Newtonsoft.Json.JsonProperty("tempRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TempRate { get; set; }

        [Newtonsoft.Json.JsonProperty("tempRateCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TempRateCodeID { get; set; }

        [Newtonsoft.Json.JsonProperty("processedPayrollID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ProcessedPayrollID { get; set; }

        [Newtonsoft.Json.JsonProperty("processedPayEntryID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ProcessedPayEntryID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }

        [Newtonsoft.Json.JsonProperty("isEdited", Required = Newtonsoft.Json.Required.Always)]
        public bool IsEdited { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockEmployeeAbsences", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<TimeClockEmployeeAbsence2> TimeClockEmployeeAbsences { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
    
        public static TimeClockPaidHour2 FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TimeClockPaidHour2>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
