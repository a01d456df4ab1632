/*
 * Reads live clock status from the server and keeps a one-hour local cache of whether an employee
 * is punched in. IsCurrentlyPunchedIn checks the stored punch-status record first. It calls
 * GetLiveStatusForEmloyeeDirectory only when that record is missing, stale, deleted by a forced
 * update or holds None, and it writes a usable server answer back as a new record. Both server
 * calls pass the selected division for supervisors and null for everyone else, and they log
 * failures through DataContext instead of throwing.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class LiveStatusTask
    {

        public static async Task<string> GetLiveStatusForEmloyeeDirectory(int employeeID)
        {
            try
            {
                var results = await new ApiProxy().LiveStatus_GetLiveStatusForEmloyeeDirectoryAsync(employeeID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException("LiveStatusTask.GetLiveStatusForEmloyeeDirectory", e);
            }

            // Null after a logged exception; IsCurrentlyPunchedIn treats that as None
            // and does not cache it.
            return null;
        }

        public static async Task<System.Collections.Generic.List<SwagProxy.LiveStatusEntry>> GetLiveStatus()
        {
            try
            {
                var results = await new ApiProxy().LiveStatus_GetAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException("LiveStatusTask.GetLiveStatus", e);
            }

            return null;
        }

        public static Task<PunchStatusEnum> IsCurrentlyPunchedIn(bool forceUpdateAttempt)
        {
            // Uses the employee currently selected in the presentation manager.
            return IsCurrentlyPunchedIn(GlobalContext.PresentationManager.SelectedEmployeeID, forceUpdateAttempt);
        }

        public static async Task<PunchStatusEnum> IsCurrentlyPunchedIn(int id, bool forceUpdateAttempt)
        {
            PunchStatusEnum punchStatus = PunchStatusEnum.None;

            try
            {
                if (forceUpdateAttempt)
                {
                    // Dropping the record first makes the cache lookup below come back empty, so
                    // the server is asked.
                    DataContext.DeletePunchStatusRecord();
                }

                var local = DataContext.GetPunchStatusRecord();

                var localTimeout = TimeSpan.FromHours(1);

                if (local != null)
                {
                    // Freshness is measured in UTC. A record entered at 10:15 is still used at
                    // 11:10, but at 11:20 the server is queried instead.
                    if (local.TimeEntered.Add(localTimeout) >= DateTime.UtcNow)
                    {
                        punchStatus = (PunchStatusEnum)local.PunchStatusEnum;
                    }
                }

                if (punchStatus == PunchStatusEnum.None)
                {
                    var results = await GetLiveStatusForEmloyeeDirectory(id).ConfigureAwait(false);

                    if (results != null && results != Constants.NotValidCredentials)
                    {
                        // Once null and the invalid-credentials reply are excluded, any reply
                        // other than the clocked-in constant counts as clocked out.
                        punchStatus = results == Constants.Clocked_In ? PunchStatusEnum.ClockedIn : PunchStatusEnum.ClockedOut;

                        DataContext.InsertPunchStatusRecord(new PunchStatusRecord()
                        {
                            TimeEntered = DateTime.UtcNow,
                            PunchStatusEnum = (int)punchStatus,
                            Source = $"{nameof(LiveStatusTask.IsCurrentlyPunchedIn)}.{forceUpdateAttempt}",
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // A failure keeps whatever status was reached, so the caller gets None or the
                // status already read.
                DataContext.SaveException(nameof(LiveStatusTask), e, new { id, forceUpdateAttempt });
            }

            return punchStatus;
        }

        
    }
}
