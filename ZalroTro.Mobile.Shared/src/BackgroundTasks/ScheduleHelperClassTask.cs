using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;
using System.Linq;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    /// <summary>
    /// Gathers schedule-request counts and the employees available to cover or trade a schedule.
    /// GetAvailableEmpsForCoverOrTrade pages through the server with a continuation ID until a page
    /// comes back empty and merges all pages into the first result. For cover requests it then
    /// drops employees who already have a pending cover request for that schedule. Every method
    /// logs failures through DataContext and returns null.
    /// </summary>
    public static class ScheduleHelperClassTask
    {
        public static async Task<SwagProxy.TupleOfFlexCountsAndFlexCounts> GetScheduleRequestsCount(int employeeId)
        {
            try
            {
                var results = await new ApiProxy().ScheduleRequestsCount_GetAsync(employeeId).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleHelperClassTask.GetScheduleRequestsCount", ex);
            }

            return null;
        }

        public static async Task<SwagProxy.FlexCounts> GetScheduleRequestsCountByDivision()
        {
            try
            {
                // Supervisors are counted for their selected division; other users send null.
                var results = await new ApiProxy().ScheduleRequestsCount_GetScheduleRequestCountByDivisionAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleHelperClassTask.GetScheduleRequestsCountByDivision", ex);
            }

            return null;
        }

        public static async Task<SwagProxy.ContinuerListOfInt32> GetAvailableEmpsForCoverOrTrade(SwagProxy.TimeClockScheduleRequestType requestType, int scheduleId, string contId)
        {
            try
            {
                SwagProxy.ContinuerListOfInt32 results = await new ApiProxy().ScheduleAvailableEmployees_GetAsync(requestType, scheduleId, contId).ConfigureAwait(false);
                contId = results.ContId;
                // All is the first page object itself, so its ContId stays the first page's while
                // its Items grow.
                SwagProxy.ContinuerListOfInt32 All = results;
                // Each call uses the ContId returned by the previous page. Pages of 3, 2 and 0
                // items take three calls and leave 5 items.
                while (results.Items.Count > 0)
                {
                    results = await new ApiProxy().ScheduleAvailableEmployees_GetAsync(requestType, scheduleId, contId).ConfigureAwait(false);
                    contId = results.ContId;
                    All.Items = All.Items.Concat(results.Items).ToList();
                }

                if (requestType == SwagProxy.TimeClockScheduleRequestType.Cover)
                {
                    // Pending requests are read for the employee selected in the presentation
                    // manager and then narrowed to this schedule.
                    var pendingCoverRequests = await ScheduleRequestCoverTask.FetchScheduleCoverRequests(GlobalContext.PresentationManager.SelectedEmployeeID).ConfigureAwait(false);
                    var pendingForThisSchedule = pendingCoverRequests.Items.Where(x => x.TimeClockScheduleID == scheduleId).ToList();

                    if (pendingForThisSchedule != null)
                    {
                        var idList = pendingForThisSchedule.Select(x => x.EmployeeID).ToList();

                        // Removes each candidate who already has a pending cover request for this
                        // schedule: available 4, 7 and 9 with a pending request from 7 leaves 4
                        // and 9.
                        All.Items = All.Items.Where(y => !idList.Contains(y)).ToList();
                    }
                }

                return All;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleHelperClassTask.GetAvailableEmpsForCoverOrTrade", ex);
                return null;
            }
        }
    }
}
