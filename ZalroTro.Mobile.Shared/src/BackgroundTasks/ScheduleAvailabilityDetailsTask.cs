/*
 * Reads and deletes an employee's schedule availability detail entries on the server. A failed
 * fetch is logged and gives null. The delete returns the server's flag, or false after a logged
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SD = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ScheduleAvailabilityDetailsTask
    {
        public static async Task<List<SD.EmployeeScheduleAvailabilityDetail>> GetScheduleAvailability(int employeeScheduleAvailabilityDetailID)
        {
            List<SD.EmployeeScheduleAvailabilityDetail> results = null;

            try
            {
                results = await new ApiProxy().ScheduleAvailabilityDetails_GetAsync(employeeScheduleAvailabilityDetailID).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException("ScheduleAvailabilityDetailsTask.GetScheduleAvailability", e);
            }

            return results;
        }

        public static async Task<bool> DeleteScheduleAvailabilityDetails(int employeeId, int employeeScheduleAvailabilityDetailID, Action success = null, Action failed = null)
        {
            var results = false;

            try
            {
                results = await new ApiProxy().ScheduleAvailabilityDetails_DeleteAsync(employeeId, employeeScheduleAvailabilityDetailID).ConfigureAwait(false);
                // success runs whenever the call completes without throwing, even if the returned
                // flag is false, so callers should check the result as well; failed runs only
                // after an exception.
                success?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException("ScheduleAvailabilityDetailsTask.DeleteScheduleAvailabilityDetails", e);
                failed?.Invoke();
            }

            return results;
        }
    }
}
