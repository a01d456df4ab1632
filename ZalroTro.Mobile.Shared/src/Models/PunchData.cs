/*
 * Plain carrier of string fields plus a success flag, with no behaviour or validation.
 */
namespace ZalroTro.Mobile.Shared.Models
{
    public class PunchData
    {
        public string CC1 { get; set; }
        public string CC2 { get; set; }
        public string CC3 { get; set; }
        public string CC4 { get; set; }
        public string CC5 { get; set; }
        public string Task { get; set; }
        public string Note { get; set; }
        public string PunchType { get; set; }
        public string Coordinates { get; set; }
        public string Job { get; set; }
        public string Details { get; set; }
        public string User { get; set; }
        /// <summary>
        /// Success is the only field that isn't a string, and it defaults to false.
        /// </summary>
        public bool Success { get; set; }
    }
}
