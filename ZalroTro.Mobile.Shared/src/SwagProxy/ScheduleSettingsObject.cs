namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ScheduleSettingsObject 
    {
        [Newtonsoft.Json.JsonProperty("weekStarts", Required = Newtonsoft.Json.Required.Always)]
        public int WeekStarts { get; set; }

        [Newtonsoft.Json.JsonProperty("startHour", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StartHour { get; set; } = "09:00";

        [Newtonsoft.Json.JsonProperty("endHour", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EndHour { get; set; } = "17:00";

        [Newtonsoft.Json.JsonProperty("workingWeekDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<int> WorkingWeekDays { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("showNonBusinessHours", Required = Newtonsoft.Json.Required.Always)]
        public bool ShowNonBusinessHours { get; set; }

        [Newtonsoft.Json.JsonProperty("sendNotificationOnSchedulePublish", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject SendNotificationOnSchedulePublish { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("sendNotificationOnOpenShiftPublish", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject SendNotificationOnOpenShiftPublish { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("scheduleStartTimeNotification", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject ScheduleStartTimeNotification { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("scheduleEndTImeNotification", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject ScheduleEndTImeNotification { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("scheduleClockNotification", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject ScheduleClockNotification { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("shiftAcknowledgeAcceptNotification", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject ShiftAcknowledgeAcceptNotification { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("shiftAcknowledgeDeclineNotification", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleSettingsNotificationObject ShiftAcknowledgeDeclineNotification { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("scheduleLimitations", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleConflictObject ScheduleLimitations { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("scheduleStyles", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ScheduleStyleObject ScheduleStyles { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("title", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Title { get; set; } = "None";

        [Newtonsoft.Json.JsonProperty("teamScheduleView", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TeamScheduleViewObject TeamScheduleView { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("allowUserToTradeShifts", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowUserToTradeShifts { get; set; }

        [Newtonsoft.Json.JsonProperty("allowUserToCoverShifts", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowUserToCoverShifts { get; set; }

        [Newtonsoft.Json.JsonProperty("allowUserToTakeOpenShifts", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowUserToTakeOpenShifts { get; set; }

        [Newtonsoft.Json.JsonProperty("tradeRequestMinutesBefore", Required = Newtonsoft.Json.Required.Always)]
        public int TradeRequestMinutesBefore { get; set; }

        [Newtonsoft.Json.JsonProperty("coverRequestMinutesBefore", Required = Newtonsoft.Json.Required.Always)]
        public int CoverRequestMinutesBefore { get; set; }

        [Newtonsoft.Json.JsonProperty("tradeShitsWithOtherShiftsHours", Required = Newtonsoft.Json.Required.Always)]
        public int TradeShitsWithOtherShiftsHours { get; set; }

        [Newtonsoft.Json.JsonProperty("maxShiftMinutesPerDay", Required = Newtonsoft.Json.Required.Always)]
        public int MaxShiftMinutesPerDay { get; set; }

        [Newtonsoft.Json.JsonProperty("nullAsAvailable", Required = Newtonsoft.Json.Required.Always)]
        public bool NullAsAvailable { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllCC1", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllCC1 { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllCC2", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllCC2 { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllCC3", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllCC3 { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllCC4", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllCC4 { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllCC5", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllCC5 { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllJobs", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllJobs { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAllTasks", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAllTasks { get; set; }

        [Newtonsoft.Json.JsonProperty("allowAvailabilityPositions", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAvailabilityPositions { get; set; }

        [Newtonsoft.Json.JsonProperty("hideProfilePhoto", Required = Newtonsoft.Json.Required.Always)]
        public bool HideProfilePhoto { get; set; }

        [Newtonsoft.Json.JsonProperty("showShiftTaskProgress", Required = Newtonsoft.Json.Required.Always)]
        public bool ShowShiftTaskProgress { get; set; } = true;

        [Newtonsoft.Json.JsonProperty("calendarSubscribeEndDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CalendarSubscribeEndDays { get; set; }

        [Newtonsoft.Json.JsonProperty("allowEmployeeShiftNotes", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowEmployeeShiftNotes { get; set; }

        [Newtonsoft.Json.JsonProperty("requireEmployeeShiftAcknowledge", Required = Newtonsoft.Json.Required.Always)]
        public bool RequireEmployeeShiftAcknowledge { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static ScheduleSettingsObject FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ScheduleSettingsObject>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
