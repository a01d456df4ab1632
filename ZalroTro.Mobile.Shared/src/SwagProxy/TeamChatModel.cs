
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TeamChatModel 
    {
        [Newtonsoft.Json.JsonProperty("divisionID", Required = Newtonsoft.Json.Required.Always)]
        public int DivisionID { get; set; } = default!;
        [Newtonsoft.Json.JsonProperty("redirectTo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? RedirectTo { get; set; }
        [Newtonsoft.Json.JsonProperty("appId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? AppId { get; set; }
        [Newtonsoft.Json.JsonProperty("userAuthToken", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? UserAuthToken { get; set; }

        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TeamChatModel? FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TeamChatModel>(data);
        }

    }
}
