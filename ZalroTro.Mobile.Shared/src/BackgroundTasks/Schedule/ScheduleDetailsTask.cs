/*
 * Fetches schedule data through the API proxy. Unlike the other background tasks, both methods log
 * a failure with DataContext.SaveException and then rethrow it, so callers must handle the
 * exception.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using ScheduleFull = ZalroTro.Presentation.Mobile.ScheduleFull;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Schedule
{
    public class ScheduleDetailsTask
    {
        public static async Task<ScheduleFull> GetScheduleDetailsFull(DateTime startDate, DateTime endDate, int employeeID)
        {
            try
            {
                var api = new ApiProxy();
                var results = await api.Schedule_GetScheduleDetailsFullAsync(startDate, endDate, employeeID).ConfigureAwait(false);
                // The proxy result is converted to the mobile ScheduleFull by a JSON round trip,
                // which copies properties whose names match and drops the rest.
                var mobile = JsonConvert.DeserializeObject<ScheduleFull>(JsonConvert.SerializeObject(results));
                return mobile;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("ScheduleDetailsTask.GetScheduleDetailsFull", e);
                throw;
            }
        }

        public static async Task<TimeClockSchedule> GetTimeClockScheduleDetailByDate(DateTime startDate, Action<TimeClockSchedule> success = null)
        {
            try
            {
                // Division is sent only for supervisors. The success callback gets the same object
                // that is returned, and is skipped when the call throws.
                var results = await new ApiProxy().ScheduleDetailPunch_GetTimeClockScheduleDetailByDateAsync(startDate, divisionID: GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                success?.Invoke(results);

                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("ScheduleDetailsTask.GetTimeClockScheduleDetailByDate", e);
                throw;
            }
        }
    }
}
