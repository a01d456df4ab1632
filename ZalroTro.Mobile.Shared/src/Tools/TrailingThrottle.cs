/*
 * Waits out the delay before running each accepted call, and refuses new calls while one is
 * waiting or running. ShouldExecute claims a running flag under the inherited slimLock.
 * ExecuteFunc clears the flag after the delayed func finishes, even if it throws.
 */
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class TrailingThrottle : LeadingThrottle
    {
        bool isRunning;

        public TrailingThrottle(double delayInMilliseconds = 450) : base(delayInMilliseconds)
        {
        }

        public TrailingThrottle(TimeSpan delay) : base(delay)
        {
        }

        protected override async Task ExecuteFunc(Func<Task> func)
        {
            await Task.Delay(delay).ConfigureAwait(false);

            try
            {
                await func().ConfigureAwait(false);
            }
            finally
            {
                slimLock.Lock(() => isRunning = false);
            }
        }

        protected override bool ShouldExecute()
        {
            return TrailingThrottleCheck();
        }

        protected bool TrailingThrottleCheck()
        {
            return slimLock.Lock(() =>
            {
                // The test and the set happen in one locked step, so among concurrent callers only
                // one sees false and goes ahead.
                var isRunningTemp = isRunning;

                if (!isRunningTemp)
                    isRunning = true;

                return !isRunningTemp;
            });
        }
    }
}
