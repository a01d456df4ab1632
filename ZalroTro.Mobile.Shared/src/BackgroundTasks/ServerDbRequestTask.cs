/*
 * Polls the server every 5.5 minutes for a pending database pull request and answers each new
 * request id by uploading the databases through SendDBTask.Post. StartTask starts the endless loop
 * on the thread pool. The static last id keeps the same request from being uploaded twice while
 * the process runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Shared.Models;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ServerDbRequestTask
    {
        static readonly SlimLock slimLock = new SlimLock();
        /// <summary>
        /// volatile so the check in StartTask sees a value written by the thread-pool thread.
        /// </summary>
        static volatile bool isRunning = false;
        static Guid? last = null;

        public static void StartTask()
        {
            if (isRunning)
                return;

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                isRunning = true;
                await Forever().ConfigureAwait(false);
            });
        }

        static async Task Forever()
        {
            while (true)
            {
                try
                {
                    await slimLock.Lock(async () =>
                    {
                        var res = await new ApiProxy().MultipleDb_GetDbPullRequestAsync().ConfigureAwait(false);
                        // A null id means nothing is pending; an id equal to last was already
                        // handled.
                        if (res.DbRequestID != null && res.DbRequestID !=  last)
                        {
                            await SendDBTask.Post(res.DbRequestID).ConfigureAwait(false);
                            // last is set whatever Post returns, so each id is attempted once.
                            last = res.DbRequestID;
                        }
                    }, "").ConfigureAwait(false);

                }
                catch (Exception ex)
                {
                    DataContext.SaveException<Exception, Object>(nameof(ServerDbRequestTask), ex, new { last = last});
                }

                // The wait also runs after errors, so a failing server is tried again no sooner
                // than 5.5 minutes later.
                await Task.Delay(TimeSpan.FromMinutes(5.5)).ConfigureAwait(false);
            }
        }
    }
}
