/*
 * Reads, adds and deletes an employee's schedule availability entries on the server.
 * GetScheduleAvailability starts from null and keeps it if the call throws. The add and delete
 * methods start from false and return the server's flag. They invoke the success callback after
 * any call that did not throw, or the failed callback after a logged exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ScheduleAvailabilityTask
    {
        public static async Task<List<SwagProxy.EmployeeScheduleAvailability>> GetScheduleAvailability(int employeeId)
        {
            List<SwagProxy.EmployeeScheduleAvailability> results = null;

            try
            {
                results = await new ApiProxy().ScheduleAvailability_GetAsync(employeeId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException("ScheduleAvailabilityTask.GetScheduleAvailability", e);
            }

            return results;
        }

        public static async Task<bool> AddScheduleAvailability(SwagProxy.EmployeeScheduleAvailability scheduleAvailability,
                                                   Action success = null,
                                                   Action failed = null)
        {
            var results = false;

            try
            {
                // The add goes through the proxy's PUT call, and the server's flag is returned as
                // is.
                results = await new ApiProxy().ScheduleAvailability_PutAsync(scheduleAvailability).ConfigureAwait(false);
                success?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException("ScheduleAvailabilityTask.AddScheduleAvailability", e);
                failed?.Invoke();
            }

            return results;
        }

        public static async Task<bool> DeleteScheduleAvailability(int employeeId, int employeeScheduleAvailabilityID, Action success = null, Action failed = null)
        {
            var results = false;

            try
            {
                results = await new ApiProxy().ScheduleAvailability_DeleteAsync(employeeId, employeeScheduleAvailabilityID).ConfigureAwait(false);
                // A false flag from the server still runs success, so only the return value tells
                // it apart from true.
                success?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException("ScheduleAvailabilityTask.DeleteScheduleAvailability", e);
                failed?.Invoke();
            }

            return results;
        }
    }
}
