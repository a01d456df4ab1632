namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ScheduleOverrides 
    {
        [Newtonsoft.Json.JsonProperty("colorCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ColorCode { get; set; } = null!;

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

        [Newtonsoft.Json.JsonProperty("endTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? EndTime { get; set; }

        [Newtonsoft.Json.JsonProperty("isStrictScheduleEarly", Required = Newtonsoft.Json.Required.Always)]
        public bool IsStrictScheduleEarly { get; set; }

        [Newtonsoft.Json.JsonProperty("isStrictScheduleLate", Required = Newtonsoft.Json.Required.Always)]
        public bool IsStrictScheduleLate { get; set; }

        [Newtonsoft.Json.JsonProperty("jobID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? JobID { get; set; }

        [Newtonsoft.Json.JsonProperty("notes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Notes { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("startTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? StartTime { get; set; }

        [Newtonsoft.Json.JsonProperty("strictInOnClock", Required = Newtonsoft.Json.Required.Always)]
        public bool StrictInOnClock { get; set; }

        [Newtonsoft.Json.JsonProperty("taskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaskID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockAbsencePolicyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockAbsencePolicyID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockProfileID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockProfileID { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockSchedulePolicyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockSchedulePolicyID { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static ScheduleOverrides FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ScheduleOverrides>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
