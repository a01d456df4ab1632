/*
 * Gathers a member's team trade and cover requests by paging through continuation-token responses
 * and merging them into the first page. Each method repeats the call with the newest ContId until
 * a page comes back with no Items. It concatenates Items and Scheds into that first response
 * object, then keeps one schedule per TimeClockScheduleID. Any exception, including one from a
 * null Items list, is logged and turns the result into null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using Console = System.Diagnostics.Debug;
namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ScheduleTeamRequestsTask
    {
        public static async Task<ContinuerListOfTimeClockScheduleTradeRequest> GetTeamRequestTrades(int employeeId, string contID)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTeamRequests_GetTradeAsync(employeeId, contID).ConfigureAwait(false);
                contID = retval.ContId;
                var maintrade = retval;
                // The loop ends only on an empty page, so a non-empty first page costs at least
                // two requests. The caller's contID is used only for the first call; later calls
                // use the ContId of the latest response.
                while (retval.Items.Count > 0)
                {
                    retval = await new ApiProxy().ScheduleTeamRequests_GetTradeAsync(employeeId, contID).ConfigureAwait(false);
                    contID = retval.ContId;
                    maintrade.Items = maintrade.Items.Concat(retval.Items).ToList();
                    maintrade.Scheds = maintrade.Scheds.Concat(retval.Scheds).ToList();
                }
                // Keeps the first schedule seen per ID, in page order: pages with schedules 5,7
                // and then 7,9 give 5,7,9.
                maintrade.Scheds = maintrade.Scheds.GroupBy(x => x.TimeClockScheduleID).Select(i => i.FirstOrDefault()).ToList();
                maintrade.ToJson();
                return maintrade;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetTeamRequestTrades", ex);
                return null;
            }
        }
        /// <summary>
        /// Uses the same paging, merging and de-duplication as GetTeamRequestTrades, against the
        /// covers endpoint.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleCoverRequest> GetTeamRequestCovers(int employeeId, string contID)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTeamRequests_GetAsync(employeeId, contID).ConfigureAwait(false);
                contID = retval.ContId;
                var mainCover = retval;
                while (retval.Items.Count > 0)
                {
                    retval = await new ApiProxy().ScheduleTeamRequests_GetAsync(employeeId, contID).ConfigureAwait(false);
                    contID = retval.ContId;
                    mainCover.Items = mainCover.Items.Concat(retval.Items).ToList();
                    mainCover.Scheds = mainCover.Scheds.Concat(retval.Scheds).ToList();
                }
                mainCover.Scheds = mainCover.Scheds.GroupBy(x => x.TimeClockScheduleID).Select(i => i.FirstOrDefault()).ToList();
                return mainCover;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetTeamRequestTrades", ex);
                return null;
            }
        }
    }
}
