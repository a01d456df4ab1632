using System;

namespace ZalroTro.Presentation.Mobile
{
        /// <summary>
        /// Pairs a live status text with the time of the last punch, which may be absent.
        /// </summary>
        public class LiveStatusResult
    {
        public string LiveStatus { get; set; }
        public DateTime? LastPunch { get; set; }
    }
}
