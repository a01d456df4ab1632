/*
 * Wraps the trade-request endpoints of ApiProxy: one method collects every page of an employee's
 * trade requests, two add or delete requests in bulk, and one reads a single page for a schedule.
 * No division id is sent on any of these calls. Exceptions are caught and logged with
 * DataContext.SaveException, so a fetch failure yields null and a write failure yields false.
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
    public static class ScheduleRequestTradeTask
    {
        /// <summary>
        /// Pages by continuation id until a page has no items, concatenating Items and Scheds into
        /// the first response. For example, pages of 2, 5 and 0 items take three requests and give
        /// 7 Items. Here contID has no default, so the caller must pass one, even null.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleTradeRequest> FetchScheduleTradeRequests(
            int employeeId, string contID)
        {
            try
            {
                var proxy = new ApiProxy();
                var retval = await proxy.ScheduleTrade_GetAsync(employeeId, contID).ConfigureAwait(false);
                contID = retval.ContId;
                var result = retval;
                // If the first page is empty, the loop body never runs and the first response is
                // returned as is.
                while (result.Items.Count > 0)
                {
                    proxy = new ApiProxy();
                    result = await proxy.ScheduleTrade_GetAsync(employeeId, contID).ConfigureAwait(false);
                    contID = result.ContId;
                    retval.Items = retval.Items.Concat(result.Items).ToList();
                    retval.Scheds = retval.Scheds.Concat(result.Scheds).ToList();
                }

                // The same schedule may appear on more than one page; only the first per
                // TimeClockScheduleID survives.
                retval.Scheds = retval.Scheds.GroupBy(x => x.TimeClockScheduleID)
                    .Select(i => i.FirstOrDefault())
                    .ToList();

                return retval;
            }
            catch (Exception ex)
            {
                // Any failure, including one mid-paging, logs the error and returns null.
                DataContext.SaveException(
                    nameof(ScheduleRequestTradeTask) + "." + nameof(FetchScheduleTradeRequests), ex);
            }

            return null!;
        }

        public static async Task<bool> AddScheduleTradeRequest(List<TimeClockScheduleTradeRequest> request,
            Action success = null, Action failed = null)
        {
            var result = false;
            try
            {
                var proxy = new ApiProxy();
                result = await proxy.ScheduleTrade_PutAsync(request).ConfigureAwait(false);

                // Runs even if the server returned false; failed runs only on an exception.
                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleRequestTradeTask) + "." + nameof(AddScheduleTradeRequest), ex);
                failed?.Invoke();
            }

            return result;
        }

        public static async Task<bool> DeleteScheduleTradeRequest(List<int> tradeRequestIDList, Action success = null,
            Action failed = null)
        {
            var result = false;
            try
            {
                var proxy = new ApiProxy();
                // The bool comes from the server, or stays false if the call threw.
                result = await proxy.ScheduleTrade_DeleteAsync(tradeRequestIDList).ConfigureAwait(false);

                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleRequestTradeTask) + "." + nameof(DeleteScheduleTradeRequest),
                    ex);
                failed?.Invoke();
            }

            return result;
        }

        public static async Task<ContinuerListOfTimeClockScheduleTradeRequest> GetScheduleTradeRequestsForSchedule(
            int scheduleID, string contID)
        {
            ContinuerListOfTimeClockScheduleTradeRequest? result = null!;
            try
            {
                var proxy = new ApiProxy();
                // Fetches a single page; the caller repeats the call with the returned ContId to
                // continue. Null on failure.
                result = await proxy.ScheduleTrade_GetTradeRequestsForScheduleAsync(scheduleID, contID)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(
                    nameof(ScheduleRequestTradeTask) + "." + nameof(GetScheduleTradeRequestsForSchedule), ex);
            }

            return result;
        }
    }
}
