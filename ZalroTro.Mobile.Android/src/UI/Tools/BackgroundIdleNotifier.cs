/*
 * Turns foreground and background signals into OnBackgroundStateChange events for one shared
 * Instance. CheckForBackground stores a fresh Guid token, waits five seconds and reports
 * Background only if no newer check or SetIsForeground replaced the token in the meantime. Gaining
 * window focus reports Foreground at once and again 2.5 s later. TryChangeModeTo raises ModeChange
 * when the mode differs from the last one and NoChange otherwise, then restarts a one-shot idle
 * timer whose expiry raises IdleElapsed. Fields are guarded by mylock, and handlers run while it
 * is held.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    /// <summary>
    /// Good for helping detect when the app goes into the background, so a service can start tracking location while the app
    /// is not displayed.
    /// </summary>
    public class BackgroundIdleNotifier
    {
        private static readonly CatchLogger log = new CatchLogger("BackgroundIdleNotifier");
        /// <summary>
        /// Guards every field below; C# locks are reentrant, so callers already holding it can
        /// still enter TryChangeModeTo.
        /// </summary>
        private static readonly object mylock = new object();
        public static BackgroundIdleNotifier Instance { get; } = new BackgroundIdleNotifier();

        // This is the amount of no events from the app that are necessary to determine that the device is no longer the foreground app.
        public static long MaxIdleTimeMs =>  (long)TimeSpan.FromMinutes(20).TotalMilliseconds;

        /// <summary>
        /// One-shot and initially disabled; TryChangeModeTo first starts it and restarts it on each
        /// later call, so it fires only after 20 minutes without a mode report.
        /// </summary>
        private readonly System.Timers.Timer idleTimer = new System.Timers.Timer(MaxIdleTimeMs) {AutoReset = false, Enabled = false};


        private Guid backgrounding = Guid.NewGuid();

        /// <summary>
        /// The default handler writes every raised event to the debug log.
        /// </summary>
        public event EventHandler<BackgroundIdleStateChangeEventArgs> OnBackgroundStateChange =
            (s, ea) =>
            {
                log.AddDebugRecord("BackgroundIdleNotifier", "OnBackgroundStateChange", new {s, ea});
            };

        private BackgroundIdleStateChangeEventArgs.EventTimes idleResetTime =
            BackgroundIdleStateChangeEventArgs.EventTimes.New();

        private BackgroundIdleStateChangeEventArgs.EventTimes previousChangeTime =
            BackgroundIdleStateChangeEventArgs.EventTimes.New();

        /// <summary>
        /// Null until the first report, which therefore always counts as ModeChange.
        /// </summary>
        private SingletonMode? previousEventMode;

        private BackgroundIdleNotifier()
        {
            idleTimer.Elapsed += IdleEvent;
        }

        public async Task<bool> CheckForBackground()
        {
            var key = Guid.NewGuid();

            lock (mylock)
            {
                backgrounding = key;
            }

            // Example: a check starts at t=0 and focus returns at t=2 s; SetIsForeground replaces
            // the token, so at t=5 s the keys differ and Foreground is reported with false. With
            // checks at t=0 and t=3 s, the first reports Foreground at t=5 s and the second
            // Background at t=8 s.
            await Task.Delay(5000).ConfigureAwait(false);

            lock (mylock)
            {
                var current = backgrounding;
                var result = current == key;
                var state = result ? SingletonMode.Background : SingletonMode.Foreground;
                TryChangeModeTo(state);
                return result;
            }
        }

        public void HandleWindowFocusChanged(Activity ctx, bool hasFocus)
        {
            
            if (hasFocus)
            {
                SetIsForeground();
                SingletonSelector.MaybeSetSingletonMode(ctx, SingletonMode.Foreground);

                // Wait a bit to see if the app stays in the foreground
                ThreadPool.QueueUserWorkItem(
                    async _ =>
                    {
                        // After 2.5 s, Foreground is reported again, which also overwrites the
                        // token of any background check started during the wait.
                        await Task.Delay(2500).ConfigureAwait(false);
                        SetIsForeground();

                        SingletonSelector.MaybeSetSingletonMode(ctx, SingletonMode.Foreground);
                    });
            }
            else
            {
                // Wait and check that the app is still in the background.
                ThreadPool.QueueUserWorkItem(
                    async (_) =>
                        await SingletonSelector.CheckIfAppWentToSleep(ctx).ConfigureAwait(false));
            }
        }

        private void IdleEvent(object sender, EventArgs ignore)
        {
            lock (mylock)
            {
                idleResetTime.Stopwatch.Stop();
                var e = new BackgroundIdleStateChangeEventArgs
                {
                    Type = BackgroundIdleStateChangeEventArgs.ChangeType.IdleElapsed,
                    PreviousTime = idleResetTime,
                    CurrentMode = previousEventMode ?? SingletonMode.Foreground
                };
                OnBackgroundStateChange?.Invoke(sender, e);
            }
        }

        private void SetIsForeground()
        {
            lock (mylock)
            {
                backgrounding = Guid.NewGuid();

                TryChangeModeTo(SingletonMode.Foreground);
            }
        }

        private void TryChangeModeTo(SingletonMode mode)
        {
            lock (mylock)
            {
                if (previousEventMode == null || previousEventMode != mode)
                {
                    // Stopped before being handed to handlers; a fresh instance then times the
                    // next mode.
                    previousChangeTime.Stopwatch.Stop();
                    var e = new BackgroundIdleStateChangeEventArgs
                    {
                        Type = BackgroundIdleStateChangeEventArgs.ChangeType.ModeChange,
                        CurrentMode = mode,
                        PreviousTime = previousChangeTime
                    };
                    OnBackgroundStateChange?.Invoke(null, e);
                    previousEventMode = mode;
                    previousChangeTime = BackgroundIdleStateChangeEventArgs.EventTimes.New();
                }
                else
                {
                    idleResetTime.Stopwatch.Stop();
                    var e = new BackgroundIdleStateChangeEventArgs
                    {
                        Type = BackgroundIdleStateChangeEventArgs.ChangeType.NoChange,
                        CurrentMode = previousEventMode.Value,
                        PreviousTime = idleResetTime
                    };

                    OnBackgroundStateChange?.Invoke(null, e);
                }

                idleResetTime = BackgroundIdleStateChangeEventArgs.EventTimes.New();
                // Stop then Start restarts the 20-minute countdown from this report.
                idleTimer.Stop();
                idleTimer.Start();
            }
        }
    }
}
