using System;
using System.Diagnostics;

namespace ZalroTro.Mobile.Shared.Services
{
    /// <summary>
    /// One clock sync: the server's Date header, the local time and tick count when it arrived,
    /// and a stopwatch started at that moment.
    /// </summary>
    public class PointInTime
    {
        public DateTimeOffset LocalTimestamp { get; set; }
        public int EnvironmentMilliseconds { get; set; }
        public DateTimeOffset ServerTimestamp { get; set; }
        public Stopwatch Stopwatch { get; set; }
    }
}
