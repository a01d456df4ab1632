namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class DeleteSchedulesParameter 
    {
        [Newtonsoft.Json.JsonProperty("employeeIDs", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<int> EmployeeIDs { get; set; }

        [Newtonsoft.Json.JsonProperty("onlyDeleteThisID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? OnlyDeleteThisID { get; set; }

        [Newtonsoft.Json.JsonProperty("overideDefaults", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool OverideDefaults { get; set; }

        [Newtonsoft.Json.JsonProperty("overrideStartDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? OverrideStartDate { get; set; }

        [Newtonsoft.Json.JsonProperty("overrideEndDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? OverrideEndDate { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static DeleteSchedulesParameter FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DeleteSchedulesParameter>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
