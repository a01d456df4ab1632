/*
 * Chooses whether LocationListenerSingleton runs in background or foreground mode, and whether
 * location updates run at all. CheckIfAppWentToSleep and ForceSetSingletonMode both end in
 * MaybeSetSingletonMode, which hops to the main looper to get the singleton and then to a thread
 * pool worker to apply the mode. ForceSetSingletonMode also stamps the lock-guarded
 * recentPunchTime; for the next two minutes that stamp makes later calls from most screens keep
 * background mode.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    public static class SingletonSelector
    {
        static readonly CatchLogger catchAndThrow = new CatchLogger(nameof(SingletonSelector)) {IgnoreEx = false};
        static readonly object mylock = new object();
        /// <summary>
        /// MinValue means there has been no recent forced background switch: now minus MinValue is
        /// far above the two-minute threshold.
        /// </summary>
        static DateTimeOffset _recentPunchTime = DateTimeOffset.MinValue;
        static DateTimeOffset recentPunchTime
        {
            get {
                // The lock keeps reads and writes of this value consistent between the main thread
                // and thread pool workers.
                lock (mylock) {
                    return _recentPunchTime;
                }
            }
            set {
                lock (mylock) {
                    _recentPunchTime = value;
                }
            }
        }

        /// <summary>
        /// This function will stop location updates until the user is back to ZalroTroSuite or a CheckPoint recordAttempt is entered (singletonModeBackground) OR User is punching out or using the app in any other way (singletonModeForeground)
        /// </summary>
        /// <param name="context">Can be any activity context</param>
        public static async Task CheckIfAppWentToSleep(Context context) {
            var isBackground = await BackgroundIdleNotifier.Instance.CheckForBackground().ConfigureAwait(false);
            if (isBackground) {
                MaybeSetSingletonMode(context, SingletonMode.Background);
            }
            else {
                MaybeSetSingletonMode(context, SingletonMode.Foreground);
            }
        }

        public static void ForceSetSingletonMode(Context context, SingletonMode mode) {
            var _origVal_recentPunchTime = recentPunchTime;

            // setting recentPunchTime ensures at least 2 minutes of checkpoints
            var isBackground = mode == SingletonMode.Background;
            // Background stamps the current time, so calls in the next two minutes stay in
            // background; Foreground clears the stamp, so no override applies.
            if (isBackground) {
                recentPunchTime = DateTimeOffset.Now;
            } else {
                recentPunchTime = DateTimeOffset.MinValue;
            }
            DataContext.AddDebugRecord(
                nameof(SingletonSelector),
                nameof(ForceSetSingletonMode),
                new {
                    context = context?.GetType()?.Name,
                    mode,
                    _origVal_recentPunchTime,
                    recentPunchTime
            });

            MaybeSetSingletonMode(context, mode);
        }

        public static void MaybeSetSingletonMode(Context context, SingletonMode mode) {
            // The singleton is fetched on the main thread, then the mode change runs on a thread
            // pool worker, which disposes this handler once it finishes.
            var h = new Handler(Looper.MainLooper);
            h.Post(() => {
                var inst = LocationListenerSingleton.GetInstance();
                ThreadPool.QueueUserWorkItem(
                    x => catchAndThrow.CatchAndLog(
                    nameof(SingletonSelector) + ".MaybeSetSingletonMode.Quwi.class="
                      + context.GetType().Name
                    , new {
                        context= context.GetType().Name
                        ,mode
                    }
                    , () => {
                        var origMode = mode;

                        LocationListenerSingleton.AddListener(context);
                        var ts = DateTimeOffset.Now - recentPunchTime;
                        
                        var recentPunchThreshold = TimeSpan.FromMinutes(2);
                        var belowThreshold = ts < recentPunchThreshold;
                        
                        // && binds tighter than ||, so SplashActivity always forces Background,
                        // while other non-Login screens force it only within two minutes of a
                        // forced Background. For example, 90 seconds after
                        // ForceSetSingletonMode(Background), a Foreground request from any screen
                        // except Login becomes Background.
                        var needIgnorePunchoutActTransition = belowThreshold && !(context is Login) || context is SplashActivity;
                        if (needIgnorePunchoutActTransition)
                        {
                            mode = SingletonMode.Background;
                        }

                        // Supervisors, and accounts whose presentation manager sets
                        // DoNotRequireGPSOnMobile, get locations disabled and no mode set; a null
                        // presentation manager counts as not set.
                        var shouldSkipStartingLocationUpdatesForSupervisors = 
                            GlobalContext.IsSupervisor 
                            || GlobalContext.PresentationManager?.DoNotRequireGPSOnMobile == true;

                        if (!shouldSkipStartingLocationUpdatesForSupervisors)
                        {
                            inst.EnableLocations();
                            inst.SetMode(mode);
                        } else
                        {
                            inst.DisableLocations();
                        }
                        h.Dispose();
                    }
                ));
            });
        }
    }
}
