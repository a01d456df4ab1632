using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// One HTTP request or response as written to the debug log.
    /// </summary>
    public class ReqResModel
    {
        public bool isRequest { get; set; }
        public string method { get; set; }
        public string url { get; set; }
        public string path { get; set; }
        public Dictionary<string, object> query { get; set; }
        public Dictionary<string, object> headers { get; set; }
        public int? statusCode { get; set; }
    }
}
