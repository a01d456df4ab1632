namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ScheduleSettingsNotificationObject 
    {
        [Newtonsoft.Json.JsonProperty("send", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Send { get; set; }

        [Newtonsoft.Json.JsonProperty("minutes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Minutes { get; set; }

        [Newtonsoft.Json.JsonProperty("gracePeriod", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? GracePeriod { get; set; }

        [Newtonsoft.Json.JsonProperty("email", Required = Newtonsoft.Json.Required.Always)]
        public bool Email { get; set; }

        [Newtonsoft.Json.JsonProperty("sms", Required = Newtonsoft.Json.Required.Always)]
        public bool Sms { get; set; }

        [Newtonsoft.Json.JsonProperty("push", Required = Newtonsoft.Json.Required.Always)]
        public bool Push { get; set; }

        [Newtonsoft.Json.JsonProperty("additionalEmail", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AdditionalEmail { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("includeEmployee", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IncludeEmployee { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static ScheduleSettingsNotificationObject FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ScheduleSettingsNotificationObject>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
