namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended." when a dto is derived from another dto.
    #pragma warning restore 108



    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class BenefitPlanDetailDisplay 
    {
        [Newtonsoft.Json.JsonProperty("divisionBenefitPlanDetailID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int DivisionBenefitPlanDetailID { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionBenefitPlanID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int DivisionBenefitPlanID { get; set; }

        [Newtonsoft.Json.JsonProperty("systemBenefitDetailID", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SystemBenefitDetailID { get; set; }

        [Newtonsoft.Json.JsonProperty("planType", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PlanType { get; set; }

        [Newtonsoft.Json.JsonProperty("categoryName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CategoryName { get; set; }

        [Newtonsoft.Json.JsonProperty("sortIndex", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SortIndex { get; set; }

        [Newtonsoft.Json.JsonProperty("detailName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DetailName { get; set; }

        [Newtonsoft.Json.JsonProperty("showInSummary", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool ShowInSummary { get; set; }

        [Newtonsoft.Json.JsonProperty("inNetworkValue", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InNetworkValue { get; set; }

        [Newtonsoft.Json.JsonProperty("outNetworkValue", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OutNetworkValue { get; set; }

        [Newtonsoft.Json.JsonProperty("otherValue", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OtherValue { get; set; }

        [Newtonsoft.Json.JsonProperty("detailDescription", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DetailDescription { get; set; }

        [Newtonsoft.Json.JsonProperty("detailSortIndex", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int DetailSortIndex { get; set; }


        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static BenefitPlanDetailDisplay FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<BenefitPlanDetailDisplay>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
