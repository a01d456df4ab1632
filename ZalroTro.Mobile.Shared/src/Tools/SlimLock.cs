/*
 * Serializes access to a critical section with a SemaphoreSlim of count one, for both synchronous
 * and asynchronous callers. The Action and Func<Task> overloads wrap their delegate so it returns
 * a dummy 0 and pass it to the generic overloads. Those wait for the semaphore, run the delegate,
 * and release in a finally block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class SlimLock : IDisposable
    {
        /// <summary>
        /// Not reentrant: calling Lock on the same instance from inside the protected delegate
        /// waits forever.
        /// </summary>
        private readonly SemaphoreSlim slimLock = new SemaphoreSlim(1, 1);

        public void Dispose()
        {
            slimLock?.Dispose();
        }

        public Task Lock(Func<Task> func, string extraInfo = "")
        {
            return Lock(async () =>
            {
                await func().ConfigureAwait(false);

                return 0;
            }, extraInfo);
        }

        public void Lock(Action action, string extraInfo = "")
        {
            Lock(() =>
            {
                action();
                return 0;
            }, extraInfo);
        }

        public async Task<T> Lock<T>(Func<Task<T>> func, string extraInfo = "")
        {
            // If the 60-second first wait times out, an unbounded wait follows, so callers keep
            // waiting instead of giving up.
            if (!await slimLock.WaitAsync(60 * 1000).ConfigureAwait(false))
                await slimLock.WaitAsync().ConfigureAwait(false);

            var mres = new ManualResetEventSlim();

            try
            {
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await Task.Delay(60 * 1000).ConfigureAwait(false);

                    if (!mres.IsSet)
                    {
                        extraInfo += "_22";

                        mres = mres; // just added this to break here
                    }
                });

                return await func().ConfigureAwait(false);
            }
            finally
            {
                mres.Set();
                // Released even when func throws, so a failing delegate does not block later
                // callers.
                slimLock.Release();
            }
        }

        public T Lock<T>(Func<T> func, string extraInfo = "")
        {
            if (!slimLock.Wait(60 * 1000))
                slimLock.Wait();

            var mres = new ManualResetEventSlim();

            try
            {
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await Task.Delay(60 * 1000).ConfigureAwait(false);

                    if (!mres.IsSet)
                    {
                        extraInfo += "_33";

                        mres = mres; // just added this to break here
                    }
                });

                return func();
            }
            finally
            {
                mres.Set();
                slimLock.Release();
            }
        }
    }
}
