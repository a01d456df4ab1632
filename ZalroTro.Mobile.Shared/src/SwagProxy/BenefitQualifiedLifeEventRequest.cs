namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BenefitQualifiedLifeEventRequest 
    {
        [Newtonsoft.Json.JsonProperty("qualifiedLifeEvent", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public BenefitQualifiedLifeEventPOCO QualifiedLifeEvent { get; set; }
    
        [Newtonsoft.Json.JsonProperty("files", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<QualifiedLifeEventFileRequest> Files { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static BenefitQualifiedLifeEventRequest FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<BenefitQualifiedLifeEventRequest>(data);
        }

    }

}
