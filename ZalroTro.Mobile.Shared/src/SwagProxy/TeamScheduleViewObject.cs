
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TeamScheduleViewObject 
    {
        [Newtonsoft.Json.JsonProperty("allowScheduleView", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowScheduleView { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("allowAbsenceView", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowAbsenceView { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictJobView", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictJobView { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictTaskView", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictTaskView { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictCostCenter1View", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictCostCenter1View { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictCostCenter2View", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictCostCenter2View { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictCostCenter3View", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictCostCenter3View { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictCostCenter4View", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictCostCenter4View { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("restrictCostCenter5View", Required = Newtonsoft.Json.Required.Always)]
        public bool RestrictCostCenter5View { get; set; } = default!;

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TeamScheduleViewObject? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TeamScheduleViewObject>(data);
        }

    }
}
