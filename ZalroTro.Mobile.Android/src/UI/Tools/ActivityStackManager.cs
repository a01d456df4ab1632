/*
 * Tracks the app's activities in a stack by implementing the Android activity lifecycle callbacks.
 * Each callback logs the event together with a snapshot of the stack and then calls CleanOutDead,
 * which drops entries that report finishing or destroyed. Only OnActivityCreated adds entries, so
 * the top of the stack is the most recently created activity that is still alive. EmptyStack
 * finishes every tracked activity except Login and SplashActivity, and those two stay tracked in
 * their original order. Callers reach the manager through Instance, which holds whichever object
 * was constructed last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class ActivityStackManager : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        private readonly CatchLogger log = new CatchLogger($"{nameof(ActivityStackManager)}");
        /// <summary>
        /// Activities in creation order, with the newest on top; any entry may go stale until the
        /// next CleanOutDead call.
        /// </summary>
        private readonly Stack<Activity> stack = new Stack<Activity>();

        public ActivityStackManager()
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"Constructor");
            // A later construction overwrites Instance, so only the most recently built manager is
            // reachable statically.
            Instance = this;
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java object; it also claims
        /// Instance.
        /// </summary>
        protected ActivityStackManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"Constructor (protected)", new { javaReference, transfer });
            Instance = this;
        }

        public static ActivityStackManager Instance { get; private set; }
        /// <summary>
        /// Count() is checked first so Peek is never called on an empty stack, where it would
        /// throw.
        /// </summary>
        public bool IsOnlySplash => stack.Count() == 1 && stack.Peek() is SplashActivity;

        /// <summary>
        /// Pops every entry. It drops finishing or destroyed ones, keeps Login and SplashActivity,
        /// and calls Finish on the rest. Pops come out newest first, so the kept list is reversed
        /// before pushing back to restore the original order. Example: bottom-to-top [Splash,
        /// Login, Main] pops Main (finished), then Login and Splash are kept as [Login, Splash].
        /// Reversed to [Splash, Login] and pushed, Login is on top again.
        /// </summary>
        public void EmptyStack()
        {
            var allowed = new List<Activity>();
            while (stack.TryPop(out var activity))
            {
                if (activity.IsFinishing || activity.IsDestroyed) continue;
                if (activity is Login || activity is SplashActivity)
                {
                    allowed.Add(activity);
                    continue;
                }
                activity.Finish();
            }

            if (allowed.Any())
            {
                allowed.Reverse();
                allowed.ToList().ForEach(re => stack.Push(re));
            }
            else
                allowed.Clear();
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityCreated", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                SavedInstanceState = savedInstanceState?.ObjectExtras(),
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            // The push happens before the cleanup, so the new activity ends on top and is kept
            // while it is alive.
            stack.Push(activity);
            CleanOutDead();
        }

        public void OnActivityDestroyed(Activity activity)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityDestroyed", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        public void OnActivityPaused(Activity activity)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityPaused", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        public void OnActivityResumed(Activity activity)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityResumed", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivitySaveInstanceState", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                SavedInstanceState = outState?.ObjectExtras(),
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        public void OnActivityStarted(Activity activity)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityStarted", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        public void OnActivityStopped(Activity activity)
        {
            log.AddDebugRecord(nameof(ActivityStackManager), @"OnActivityStopped", new
            {
                Activity = activity?.GetType().Name,
                IsFinishing = activity?.IsFinishing,
                IsDestroyed = activity?.IsDestroyed,
                Intent = activity?.Intent?.ObjectExtras(),
                State = State().ToList()
            });
            CleanOutDead();
        }

        /// <summary>
        /// Enumerates lazily from the top of the stack down. The log calls materialise it with
        /// ToList so that each record captures the stack as it was at that moment.
        /// </summary>
        public IEnumerable<object> State()
        {
            foreach (var activity in stack)
                yield return new
                {
                    Activity = activity.GetType().Name,
                    activity.IsFinishing,
                    activity.IsDestroyed
                };
        }

        /// <summary>
        /// Rebuilds the stack with only live entries and keeps their relative order. Example:
        /// bottom-to-top [A, B finishing, C] enumerates as C, B, A, which gives [C, A]. Reversed to
        /// [A, C] and pushed, C ends on top. If no entry is live, the stack is simply cleared.
        /// </summary>
        private void CleanOutDead()
        {
            var allowed = new List<Activity>();
            foreach (var activity in stack)
                if (!(activity.IsFinishing || activity.IsDestroyed))
                    allowed.Add(activity);

            if (allowed.Any())
            {
                stack.Clear();
                allowed.Reverse();
                allowed.ToList().ForEach(sv => stack.Push(sv));
            }
            else
                stack.Clear();
        }
    }
}
