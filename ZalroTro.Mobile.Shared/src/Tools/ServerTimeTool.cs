using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Services;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ZalroTro.Mobile.Shared.Tools
{
    /// <summary>
    /// Thread-safe singleton that tracks the server's time.
    /// </summary>
    public class ServerTimeTool
    {
        private static readonly Lazy<ServerTimeTool> instance = new Lazy<ServerTimeTool>(()
            => new ServerTimeTool()
        );

        /// <summary>
        /// Instance to use.
        /// </summary>
        public static ServerTimeTool Instance
        {
            get { return instance.Value; }
        }

        private static readonly object locker = new object();

        private PointInTime LastSynchronizedTime;

        /// <summary>
        /// Gets the current date and time from the server's perspective.
        /// </summary>
        /// <returns></returns>
        public DateTimeOffset? GetCurrentServerTime()
        {
            PointInTime lst_copy;
            lock (locker)
            {
                if (LastSynchronizedTime == null)
                {
                    DataContext.AddDebugRecord("ServerTimeTool", "GetCurrentServerTime", new { Message = "Called too early? LST is null", LastSynchronizedTime }, false);
                    return default;
                }

                // so we dont sit in the lock.
                lst_copy = new PointInTime()
                {
                    LocalTimestamp = LastSynchronizedTime.LocalTimestamp,
                    EnvironmentMilliseconds = LastSynchronizedTime.EnvironmentMilliseconds,
                    ServerTimestamp = LastSynchronizedTime.ServerTimestamp,
                    Stopwatch = LastSynchronizedTime.Stopwatch
                };
            }

            // The estimate drifts from the server over time, so a sync older than 10 minutes gives
            // no answer rather than a stale one.
            if (lst_copy.Stopwatch.Elapsed > TimeSpan.FromMinutes(10))
            {
                DataContext.AddDebugRecord("ServerTimeTool", "GetCurrentServerTime", new { Message = "LST is too old to be trusted. Older than 10min", LastSynchronizedTime }, false);
                return null;
            }

            // Server time equals the Date header plus the time elapsed since it arrived; for
            // example a 12:00:00 header read 90 seconds later gives 12:01:30.
            return lst_copy.ServerTimestamp.Add(lst_copy.Stopwatch.Elapsed);
        }

        /// <summary>
        /// In the event that we cannot get the date.
        /// </summary>
        /// <returns></returns>
        public DateTimeOffset GetCurrentServerTimeOrFallback()
        {
            return GetCurrentServerTime() ?? DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// Process an HTTP request message.
        /// </summary>
        /// <param name="request"></param>
        public void ProcessRequest(HttpRequestMessage request)
        {
            // Each request is timed from send so the response round trip can be judged.
            requests[request] = Stopwatch.StartNew();
        }

        /// <summary>
        /// Locally-stored requests.
        /// </summary>
        private readonly ConcurrentDictionary<HttpRequestMessage, Stopwatch> requests = new ConcurrentDictionary<HttpRequestMessage, Stopwatch>();

        /// <summary>
        /// If we can get a list date time response from the serve... do so to aid in accurate server time.
        /// </summary>
        public void ProcessResponse(HttpResponseMessage response)
        {
            // get the stopwatch.
            var returning_request = response?.RequestMessage;
            // Only responses whose request passed through ProcessRequest are used; the entry is
            // removed so the dictionary does not grow.
            if (returning_request == null || !requests.TryRemove(returning_request, out Stopwatch sw))
            {
                return;
            }

            // stop the timer.
            sw.Stop();
            if (!response.IsSuccessStatusCode)
            {
                return;
            }

            if (response.Headers?.Date == null)
            {
                return;
            }

            // A slow round trip makes the Date header too far from the moment it is read, so only
            // replies within 15 seconds update the sync.
            if (sw.Elapsed < TimeSpan.FromSeconds(15))
            {
                lock (locker)
                {
                    LastSynchronizedTime = new PointInTime()
                    {
                        LocalTimestamp = DateTimeOffset.UtcNow,
                        EnvironmentMilliseconds = Environment.TickCount,
                        ServerTimestamp = response.Headers.Date.Value,
                        Stopwatch = Stopwatch.StartNew()
                    };
                }
            }
        }

        private ServerTimeTool()
        {
        }
    }
}
