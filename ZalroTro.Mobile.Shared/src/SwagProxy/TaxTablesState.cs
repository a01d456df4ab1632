
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TaxTablesState 
    {
        [Newtonsoft.Json.JsonProperty("taxTableStateID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxTableStateID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("taxCodeID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxCodeID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Code { get; set; }
        [Newtonsoft.Json.JsonProperty("description", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Description { get; set; }
        [Newtonsoft.Json.JsonProperty("rate", Required = Newtonsoft.Json.Required.Always)]
        public decimal Rate { get; set; } = default!;

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TaxTablesState? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TaxTablesState>(data);
        }

    }
}
