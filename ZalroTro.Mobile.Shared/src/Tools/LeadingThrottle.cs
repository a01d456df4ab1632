using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class LeadingThrottle
    {
        protected SlimLock slimLock = new SlimLock();
        public LeadingThrottle(double delayInMilliseconds = 450)
            : this(TimeSpan.FromMilliseconds(delayInMilliseconds))
        {
        }

        public LeadingThrottle(TimeSpan delay)
        {
            this.delay = delay;
        }

        public void Execute(Action action)
        {            
            Execute(() =>
            {
                action();
                return Task.FromResult(0);
            });
        }

        /// <summary>
        /// Calls within the delay after an accepted call are dropped, not queued.
        /// </summary>
        public async Task Execute(Func<Task> func)
        {
            // just checking wether we should execute it. Anyway threadsafe state is handled inside shouldExecute
            if (ShouldExecute())
            {
                // original threadsafe behavior for calling func
                await ExecuteFunc(func).ConfigureAwait(false);
            }
        }

        protected virtual Task ExecuteFunc(Func<Task> func)
        {
            return func();
        }

        protected TimeSpan delay;

        private Stopwatch lastRun;

        // checks wether we can execute after initial argument check.
        // the returning function decided wether to implement threadsaftey.
        // the caller implements threadsaftey.
        protected bool LeadingThrottleCheck()
        {
            return slimLock.Lock(() =>
            {
                // The first call always passes; a call passes again only when more than delay has
                // passed since the last accepted call.
                if (lastRun == null || lastRun.Elapsed > delay)
                {
                    lastRun = System.Diagnostics.Stopwatch.StartNew();
                    return true;
                }

                return false;
            }, "");
        }

        protected virtual bool ShouldExecute()
        {
            return LeadingThrottleCheck();
        }
    }
}
