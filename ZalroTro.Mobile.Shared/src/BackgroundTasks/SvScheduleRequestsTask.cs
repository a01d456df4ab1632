/*
 * Loads a supervisor's division-wide cover, trade and open-shift requests, either current or
 * archived, by paging through continuation tokens until an empty page arrives. Each method starts
 * with a null token and the division currently selected in GlobalContext. It threads each
 * response's ContId into the next call and appends every page's Items and Scheds onto the first
 * response object. Schedules are then reduced to one per TimeClockScheduleID, keeping the
 * earliest. A failure anywhere, including a missing Items list, is logged and yields null rather
 * than a partial list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using Console = System.Diagnostics.Debug;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class SvScheduleRequestsTask
    {
        public static async Task<ContinuerListOfTimeClockScheduleCoverRequest> FetchDivisionCoverRequests(bool fromArchive)
        {
            try
            {
                // A null token requests the first page. SelectedDivisionId is read again for every
                // page, so each page uses whatever division is selected at the moment it is
                // requested.
                var retval = await (new ApiProxy().SvScheduleRequests_GetCoverRequestsForDivisionAsync(null,
                    fromArchive, GlobalContext.SelectedDivisionId)).ConfigureAwait(false);
                var contID = retval.ContId;
                var mainCover = retval;
                // mainCover is the same object as the first response, so reassigning retval below
                // leaves it in place while its lists grow. With pages of 3, 2 and 0 items, three
                // requests are made and Items ends with 5 entries.
                while (retval.Items.Count > 0)
                {
                    retval = await new ApiProxy().SvScheduleRequests_GetCoverRequestsForDivisionAsync(
                        contID, fromArchive, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                    contID = retval.ContId;
                    mainCover.Items = mainCover.Items.Concat(retval.Items).ToList();
                    mainCover.Scheds = mainCover.Scheds.Concat(retval.Scheds).ToList();
                }
                // A schedule listed on several pages would otherwise appear several times;
                // grouping by TimeClockScheduleID and taking FirstOrDefault keeps one per ID, in
                // first-seen order.
                mainCover.Scheds = mainCover.Scheds.GroupBy(x => x.TimeClockScheduleID).Select(i => i.FirstOrDefault()).ToList();
                return mainCover;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("SvScheduleRequestsTask.FetchDivisionCoverRequests", ex);
                return null;
            }
        }
        /// <summary>
        /// Uses the same paging as FetchDivisionCoverRequests, for trade requests; fromArchive is
        /// passed unchanged on every page.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleTradeRequest> FetchDivisionTradeRequests(bool fromArchive)
        {
            try
            {
                var retval = await (new ApiProxy().SvScheduleRequests_GetTradeRequestsForDivisionAsync(null,
                    fromArchive, GlobalContext.SelectedDivisionId)).ConfigureAwait(false);
                var contID = retval.ContId;
                var maintrade = retval;
                while (retval.Items.Count > 0)
                {
                    retval = await new ApiProxy().SvScheduleRequests_GetTradeRequestsForDivisionAsync(
                        contID, fromArchive, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                    contID = retval.ContId;
                    maintrade.Items = maintrade.Items.Concat(retval.Items).ToList();
                    maintrade.Scheds = maintrade.Scheds.Concat(retval.Scheds).ToList();
                }
                maintrade.Scheds = maintrade.Scheds.GroupBy(x => x.TimeClockScheduleID).Select(i => i.FirstOrDefault()).ToList();
                return maintrade;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("SvScheduleRequestsTask.FetchDivisionTradeRequests", ex);
                return null;
            }    
        } 
        /// <summary>
        /// Uses the same pattern for open-shift requests. An empty first page is returned as it is
        /// after a single request.
        /// </summary>
        public static async Task<ContinuerListOfTimeClockScheduleOpenShiftRequest> FetchDivisionOpenShiftRequests(bool fromArchive)
        {
            try
            {
                var retval = await (new ApiProxy().SvScheduleRequests_GetOpenShiftRequestsForDivisionAsync(null,
                    fromArchive, GlobalContext.SelectedDivisionId)).ConfigureAwait(false);
                var contID = retval.ContId;
                var mainOpenShift = retval;
                while (retval.Items.Count > 0)
                {
                    retval = await new ApiProxy().SvScheduleRequests_GetOpenShiftRequestsForDivisionAsync(
                        contID, fromArchive, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                    contID = retval.ContId;
                    mainOpenShift.Items = mainOpenShift.Items.Concat(retval.Items).ToList();
                    mainOpenShift.Scheds = mainOpenShift.Scheds.Concat(retval.Scheds).ToList();
                }
                mainOpenShift.Scheds = mainOpenShift.Scheds.GroupBy(x => x.TimeClockScheduleID).Select(i => i.FirstOrDefault()).ToList();
                return mainOpenShift;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("SvScheduleRequestsTask.FetchDivisionOpenShiftRequests", ex);
                return null;
            } 
        }
    }
}
