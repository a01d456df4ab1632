/*
 * Loads the internal employee list into the local store in batches and tells subscribers as it
 * goes. StartTask runs the load on the thread pool and returns a task that completes when the load
 * ends or is canceled after 90 seconds, whichever comes first. CatchAndRefresh clears the local
 * records, then calls RefreshOne repeatedly, each time asking the server for rows after the newest
 * stored ModifiedOn, until a batch signals completion. DataIsReady and the subscriber bag are
 * static state shared by all callers.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class InternalEmployeeTask
    {
        public static bool DataIsReady = false;
        private static readonly SlimLock _slimLock = new SlimLock();

        /// <summary>
        /// The two work items race to complete tcs, and TrySetCanceled and TrySetResult each
        /// succeed only for the first caller. A load that is still running after 90 seconds
        /// therefore yields a canceled task while the load itself keeps running. Because
        /// CatchAndRefresh swallows its exceptions, a failed load still completes the task with
        /// true.
        /// </summary>
        public static Task StartTask()
        {
            var tcs = new TaskCompletionSource<bool>();
            // a bunch of fire-and-forget
            _ = ThreadPool.QueueUserWorkItem(async _ =>
            {
                await Task.Delay(TimeSpan.FromSeconds(90)).ConfigureAwait(false);
                tcs.TrySetCanceled();
            });
            _ = ThreadPool.QueueUserWorkItem(async _ =>
            {
                // starting the locked section
                await _slimLock.Lock(CatchAndRefresh).ConfigureAwait(false);
                tcs.TrySetResult(true);
            });
            return tcs.Task;
        }

        private static ConcurrentBag<IEmployeeDataReady> subscribers = new ConcurrentBag<IEmployeeDataReady>();
        /// <summary>
        /// DataIsReady is set before NotifyDataIsReady runs, so a subscriber added after that point
        /// is notified by this check rather than by the loop.
        /// </summary>
        public static void Subscribe(IEmployeeDataReady subscriber)
        {
            subscribers.Add(subscriber);
            if (DataIsReady)
            {
                subscriber.OnDataReady();
            }
        }

        private static async Task CatchAndRefresh()
        {
            // iteration is declared outside the try block so it can be logged with the exception.
            var iteration = 0;
            try
            {
                // Clearing first means the first RefreshOne reads its cursor from an empty table,
                // and the list is rebuilt from the server.
                DataContext.ClearInternalEmployeeRecords();
                do
                {
                    iteration++;
                    var done = await RefreshOne().ConfigureAwait(false);
                    DataContext.AddDebugRecord(nameof(DataContext.ClearInternalEmployeeRecords) + ".After." + nameof(RefreshOne), Constants.InternalEmployee, new { done }, false);
                    NotifyDataUpdateIteration();
                    // For example, if each upsert returns false, three non-empty batches followed
                    // by an empty one end the loop at iteration 4.
                    if (done)
                    {
                        DataIsReady = true;
                        NotifyDataIsReady();
                        return;
                    }
                } while (iteration < 100);
                // Reaching 100 batches without completion counts as an error. The error is caught
                // below, so DataIsReady stays false and subscribers get no ready call.
                throw new Exception("Unusually high number of iterations");
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(InternalEmployeeTask) + "." + nameof(CatchAndRefresh), ex, new { iteration });
            }
        }

        private static void NotifyDataUpdateIteration()
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.OnDataUpdate();
            }
        }

        private static void NotifyDataIsReady()
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.OnDataReady();
            }
        }

        private static async Task<bool> RefreshOne()
        {
            var modified = DataContext.GetMaxModifiedOnForInternalEmployees();

            var response = await new ApiProxy().InternalEmployeeList_GetAsync(modified, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            // An empty batch ends the load. Otherwise, the upsert's return value decides whether
            // the loop stops.
            if (!response.InternalEmployeesList.Any())
            {
                return true;
            }
            return DataContext.UpsertInternalEmployees(response.InternalEmployeesList);
        }
    }
}
