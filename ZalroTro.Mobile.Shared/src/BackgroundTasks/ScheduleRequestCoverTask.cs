/*
 * Wraps the cover-request endpoints of ApiProxy: one method gathers all pages of an employee's
 * cover requests, two add or delete requests in bulk, and one reads a single page for a schedule.
 * Unlike the open-shift calls, none of these send a division id. Every method catches all
 * exceptions and logs them with DataContext.SaveException, so callers see null or false instead of
 * an exception.
 */
using System;

using System.Linq;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.DataAccess;
using System.Threading.Tasks;

using System.Collections.Generic;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ScheduleRequestCoverTask
    {
        /// <summary>
        /// Requests pages until one comes back with zero items and merges them into the first
        /// response. For example, pages of 4 and 0 items give two requests and 4 Items.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleCoverRequest> FetchScheduleCoverRequests(
            int employeeId, string contID = null)
        {
            try
            {
                var proxy = new ApiProxy();
                var retval = await proxy.ScheduleCover_GetAsync(employeeId, contID).ConfigureAwait(false);
                contID = retval.ContId;
                var result = retval;
                // The empty final page still has its Scheds appended before the loop exits.
                while (result.Items.Count > 0)
                {
                    proxy = new ApiProxy();
                    result = await proxy.ScheduleCover_GetAsync(employeeId, contID).ConfigureAwait(false);
                    contID = result.ContId;
                    retval.Items = retval.Items.Concat(result.Items).ToList();
                    retval.Scheds = retval.Scheds.Concat(result.Scheds).ToList();
                }

                // Removes schedules repeated across pages, keeping the first per
                // TimeClockScheduleID.
                retval.Scheds = retval.Scheds.GroupBy(x => x.TimeClockScheduleID)
                    .Select(i => i.FirstOrDefault())
                    .ToList();

                return retval;
            }
            catch (Exception ex)
            {
                // Any exception, even after some pages were merged, makes the method return null.
                DataContext.SaveException(
                    nameof(ScheduleRequestCoverTask) + "." + nameof(FetchScheduleCoverRequests), ex);
            }

            return null!;
        }

        public static async Task<bool> AddScheduleCoverRequest(List<TimeClockScheduleCoverRequest> request,
            Action success = null, Action failed = null)
        {
            var result = false;
            try
            {
                var proxy = new ApiProxy();
                result = await proxy.ScheduleCover_PutAsync(request).ConfigureAwait(false);

                // Fires even when the server returns false; failed fires only when the call
                // throws.
                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleRequestCoverTask) + "." + nameof(AddScheduleCoverRequest), ex);
                failed?.Invoke();
            }

            return result;
        }

        public static async Task<bool> DeleteScheduleCoverRequest(List<int> coverRequestIDList, Action success = null,
            Action failed = null)
        {
            var result = false;
            try
            {
                var proxy = new ApiProxy();
                // The whole id list goes in one request; the bool reflects the server's answer, or
                // false if the call threw.
                result = await proxy.ScheduleCover_DeleteAsync(coverRequestIDList).ConfigureAwait(false);

                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleRequestCoverTask) + "." + nameof(DeleteScheduleCoverRequest),
                    ex);
                failed?.Invoke();
            }

            return result;
        }

        public static async Task<ContinuerListOfTimeClockScheduleCoverRequest> GetScheduleCoverRequestsForSchedule(
            int scheduleID, string contID)
        {
            ContinuerListOfTimeClockScheduleCoverRequest? result = null!;
            try
            {
                var proxy = new ApiProxy();
                // Returns just this page; the caller drives paging with the returned ContId. Null
                // on failure.
                result = await proxy.ScheduleCover_GetCoverRequestsForScheduleAsync(scheduleID, contID)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(
                    nameof(ScheduleRequestCoverTask) + "." + nameof(GetScheduleCoverRequestsForSchedule), ex);
            }

            return result;
        }
    }
}
