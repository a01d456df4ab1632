/*
 * Debounces value changes. A caller takes a timestamp ticket, then asks to set a new value after a
 * delay, and the callback runs only if no later-ticketed run has been applied and the value
 * differs from the last applied one. PreviousRun and PreviousValue are the shared state, and the
 * final check and the update both happen inside the lock, so competing requests apply one at a
 * time.
 */
using ZalroTro.Mobile.Shared.Logging;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class PossibleDelayedStart<T>
    {
        private readonly Func<T, T, bool> equals;
        private readonly ThreadHelper threads;
        private readonly CatchLogger log = new CatchLogger("PossibleDelayedStart");
        private readonly SlimLock slim = new SlimLock();

        public DateTimeOffset PreviousRun { get; private set; } = DateTimeOffset.MinValue;
        public T PreviousValue { get; private set; }

        public PossibleDelayedStart(Func<T, T, bool> equals, ThreadHelper threads)
        {
            this.equals = equals;
            this.threads = threads;
        }

        /// <summary>
        /// Reading the clock under the lock orders tickets against runs in progress; pass the
        /// result to TryToSet as startTime.
        /// </summary>
        public DateTimeOffset GetTicket()
        {
            return slim.Lock(() =>
            {
                return DateTimeOffset.Now;
            });
        }

        /// <summary>
        /// Checks once before the delay to skip waiting cheaply, then again under the lock, because
        /// another call may have run meanwhile. For example, if the 10:00:01 request is applied
        /// first, the 10:00:00 request then sees startTime &lt; PreviousRun and returns LateEqual.
        /// </summary>
        public async Task<PossibleDelayedResult> TryToSet(DateTimeOffset startTime, T newValue, TimeSpan wait, Func<T, Task> ifChangedThenRun)
        {
            return await log.CatchAndLog("PossibleDelayedResult.TryToSet", new { startTime, newValue, wait}, async () =>
            {
                // request is outdated or already set before waiting
                if (IsOutdatedOrEqual(startTime, newValue))
                {
                    return PossibleDelayedResult.EarlyEqual;
                }

                // wait!
                await Task.Delay(wait).ConfigureAwait(false);

                return await slim.Lock(async () =>
                {
                    // request became outdated or already set while waiting
                    if (IsOutdatedOrEqual(startTime, newValue))
                    {
                        return PossibleDelayedResult.LateEqual;
                    }

                    // run the method
                    await ifChangedThenRun(newValue).ConfigureAwait(false);

                    // set past value.
                    PreviousValue = newValue;
                    // Reached only after the callback completes, so a throwing callback leaves the
                    // previous state in place.
                    PreviousRun = startTime;

                    return PossibleDelayedResult.SuccessfulChange;
                }).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// A ticket equal to PreviousRun is not outdated, so only the value comparison can stop it.
        /// </summary>
        private bool IsOutdatedOrEqual(DateTimeOffset startTime, T newValue)
        {
            if (startTime < PreviousRun)
            {
                return true;
            }

            if (equals(PreviousValue, newValue))
            {
                return true;
            }

            return false;
        }
    }
}
