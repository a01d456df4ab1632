/*
 * Calls func repeatedly on a one-shot timer that is rearmed only after each run finishes. Runs
 * therefore never overlap, and each gap is at least minimumInterval. A failing run is written to
 * the console and, when extraSleepOnException is set, followed by that extra wait. Cancellation is
 * checked after each run; once it is requested, the timer is disposed and no further runs occur.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{  
    public class IntervalTask
    {
        public IntervalTask(Func<Task> func, TimeSpan minimumInterval, TimeSpan extraSleepOnException = default, CancellationToken cancellationToken = default)
        {
            Timer timer = null;
            // Created with an infinite due time so that the callback cannot fire before timer is
            // assigned.
            timer = new System.Threading.Timer(async obj =>
            {
                if (timer == null)
                    return;

                bool caughtException = false;

                try
                {
                    await func().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    caughtException = true;
                }

                if (caughtException)
                {
                    if (extraSleepOnException != default)
                        await Task.Delay(extraSleepOnException).ConfigureAwait(false);
                }

                if (!cancellationToken.IsCancellationRequested)
                    timer.Change(minimumInterval, TimeSpan.FromMilliseconds(-1));
                else
                {
                    timer.Dispose();
                    timer = null;
                }
            },
                state: null,
                dueTime: Timeout.InfiniteTimeSpan,
                period: TimeSpan.FromMilliseconds(-1));
            // Started once timer is set: a first run that saw it null would end the loop.
            timer.Change(TimeSpan.Zero, TimeSpan.FromMilliseconds(-1));
        }
    }
}
