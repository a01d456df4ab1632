namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ScheduleStyleObject 
    {
        [Newtonsoft.Json.JsonProperty("defaultScheduleColor", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DefaultScheduleColor { get; set; } = null!;

        [Newtonsoft.Json.JsonProperty("allocationType", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ScheduleStyleType AllocationType { get; set; }

        [Newtonsoft.Json.JsonProperty("allocationColorMapping", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.Dictionary<string, string> AllocationColorMapping { get; set; } = null!;


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static ScheduleStyleObject FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ScheduleStyleObject>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
