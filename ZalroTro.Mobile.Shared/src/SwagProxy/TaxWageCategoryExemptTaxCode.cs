
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TaxWageCategoryExemptTaxCode 
    {
        [Newtonsoft.Json.JsonProperty("taxWageCategoryExemptTaxCodeID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxWageCategoryExemptTaxCodeID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("taxWageCategoryID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxWageCategoryID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("taxCodeID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxCodeID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("startDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? StartDate { get; set; }
        [Newtonsoft.Json.JsonProperty("endDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? EndDate { get; set; }

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TaxWageCategoryExemptTaxCode? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TaxWageCategoryExemptTaxCode>(data);
        }

    }
}
