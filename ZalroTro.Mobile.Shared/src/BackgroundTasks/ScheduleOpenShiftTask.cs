/*
 * Wraps the open-shift endpoints of ApiProxy: one method fetches every page of an employee's
 * open-shift requests, two add or delete requests, and one reads a single page of requests for a
 * schedule. Each method builds its own ApiProxy and sends the selected division only when
 * GlobalContext reports a supervisor. Exceptions are not thrown to the caller. They are logged
 * through DataContext.SaveException under a "Class.Method" label, so a failed fetch returns null
 * and a failed write returns false.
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
    public static class ScheduleOpenShiftTask
    {
        /// <summary>
        /// Follows the continuation id until the server returns a page with no items, then merges
        /// all pages. For example, pages of 3, 2 and 0 items take three requests and yield 5 Items.
        /// If the first page is empty, no further request is made.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleOpenShiftRequest> GetScheduleOpenShifts(int employeeId, string contID = null)
        {
            ContinuerListOfTimeClockScheduleOpenShiftRequest? results = null;
            try
            {
                var proxy = new ApiProxy();
                // Supervisors pass SelectedDivisionId; everyone else passes null.
                var retval = await proxy.ScheduleOpenShifts_GetAsync(employeeId, contID,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null)
                    .ConfigureAwait(false);
                contID = retval.ContId;
                var result = retval;
                // The loop stops on the first empty page, but that empty page's Scheds are still
                // appended below.
                while (result.Items.Count > 0)
                {
                    proxy = new ApiProxy();
                    result = await proxy.ScheduleOpenShifts_GetAsync(employeeId, contID,
                        GlobalContext.IsSupervisor
                            ? (int?)GlobalContext.SelectedDivisionId
                            : null)
                        .ConfigureAwait(false);
                    contID = result.ContId;
                    // Later pages are appended to the first response, so retval keeps the first
                    // response's ContId and any other fields.
                    retval.Items = retval.Items.Concat(result.Items).ToList();
                    retval.Scheds = retval.Scheds.Concat(result.Scheds).ToList();
                }

                // The same schedule can come back on several pages, so schedules are grouped by
                // TimeClockScheduleID and only the first of each group is kept.
                retval.Scheds = retval.Scheds.GroupBy(x => x.TimeClockScheduleID)
                    .Select(i => i.FirstOrDefault())
                    .ToList();

                results = retval;
            }
            catch (Exception ex)
            {
                // A failure partway through paging discards the pages already read and leaves
                // results null.
                DataContext.SaveException(nameof(ScheduleOpenShiftTask) + "." + nameof(GetScheduleOpenShifts), ex);
            }

            return results!;
        }

        public static async Task<bool> DeleteScheduleOpenShifts(List<int> openShiftRequestIdList, Action success = null,
            Action failed = null)
        {
            var results = false;

            try
            {
                var proxy = new ApiProxy();
                results = await proxy.ScheduleOpenShifts_DeleteAsync(openShiftRequestIdList,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null).ConfigureAwait(false);

                // success runs whenever the call returns without throwing, even if the server
                // answers false; failed runs only on an exception. After ConfigureAwait(false),
                // either callback may run off the caller's synchronization context.
                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleOpenShiftTask) + "." + nameof(DeleteScheduleOpenShifts), ex);
                failed?.Invoke();
            }

            return results;
        }

        public static async Task<bool> AddScheduleOpenShiftRequest(TimeClockScheduleOpenShiftRequest openShiftRequest,
            Action success = null, Action failed = null)
        {
            var results = false;
            try
            {
                var proxy = new ApiProxy();
                results = await proxy.ScheduleOpenShifts_PutAsync(openShiftRequest,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null).ConfigureAwait(false);

                success?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleOpenShiftTask) + "." + nameof(AddScheduleOpenShiftRequest),
                    ex);
                failed?.Invoke();
            }

            return results;
        }

        public static async Task<ContinuerListOfTimeClockScheduleOpenShiftRequest> GetOpenShiftRequests(int scheduleID,
            string contID)
        {
            ContinuerListOfTimeClockScheduleOpenShiftRequest? results = null!;
            try
            {
                var proxy = new ApiProxy();
                // Reads one page only, with no division argument; to page further, the caller
                // passes the returned ContId back in.
                results = await proxy.ScheduleOpenShifts_GetOpenShiftRequestsForScheduleAsync(scheduleID, contID)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleOpenShiftTask) + "." + nameof(GetOpenShiftRequests), ex);
            }

            return results;
        }
    }
}
