/*
 * Lets shared code run work on a background or UI thread and await it. Subclasses do the actual
 * scheduling through RunOnBgImpl and RunOnUiImpl. Every public overload turns its delegate into a
 * Func<Task<T>> (the void forms use a dummy 0 result) and passes it to RunOn. RunOn gives the
 * runner a wrapper and returns a task that completes with the delegate's result or exception.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.Logging;

namespace ZalroTro.Mobile.Shared.Tools
{
    public abstract class ThreadHelper
    {
        readonly CatchLogger logger = new CatchLogger("ThreadHelper");

        protected ThreadHelper()
        {
        }

        public Task RunOnBg(Action action)
        {
            // The synchronous action runs inside the async wrapper before its first await, so it
            // runs on whatever thread the runner invokes the wrapper on.
            return RunOnBg(async () =>
            {
                action();
                await Task.FromResult(0).ConfigureAwait(false);
            });
        }

        public Task RunOnBg(Func<Task> func)
        {
            return RunOn(async () =>
            {
                await func().ConfigureAwait(false);
                return 0;
            }, RunOnBgImpl);
        }

        public Task<T> RunOnBg<T>(Func<T> func)
        {
            return RunOnBg(async () =>
            {
                await Task.CompletedTask.ConfigureAwait(false);
                return func();
            });
        }

        public Task<T> RunOnBg<T>(Func<Task<T>> func)
        {
            return RunOn(func, RunOnBgImpl);
        }

        public Task RunOnUi(Action action)
        {
            return RunOnUi(async () =>
            {
                action();
                await Task.FromResult(0).ConfigureAwait(false);
            });
        }

        public Task<T> RunOnUi<T>(Func<T> func)
        {
            return RunOnUi(async () =>
            {
                await Task.CompletedTask.ConfigureAwait(false);
                return func();
            });
        }

        public Task RunOnUi(Func<Task> func)
        {
            return RunOn(async () =>
            {
                await func().ConfigureAwait(false);
                return 0;
            }, RunOnUiImpl);
        }

        public Task<T> RunOnUi<T>(Func<Task<T>> func)
        {
            return RunOn(func, RunOnUiImpl);
        }

        /// <summary>
        /// The returned task completes only once the runner invokes the wrapper and func finishes.
        /// If the runner never calls it, the task never completes.
        /// </summary>
        protected Task<T> RunOn<T>(Func<Task<T>> func, Action<Func<Task>> runner)
        {
            return logger.CatchAndLog(nameof(RunOn), () => {
                var tcs = new TaskCompletionSource<T>();

                try
                {
                    runner(async () =>
                    {
                        try
                        {
                            var result = await func().ConfigureAwait(false);
                            // The TrySet methods cope with a runner that invokes the wrapper more
                            // than once: only the first outcome is kept.
                            tcs.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // If the runner throws while scheduling, the returned task faults instead of
                    // the exception reaching the caller.
                    tcs.TrySetException(ex);
                }
                return tcs.Task;
            });
        }

        protected abstract void RunOnBgImpl(Func<Task> func);

        protected abstract void RunOnUiImpl(Func<Task> func);
    }
}
