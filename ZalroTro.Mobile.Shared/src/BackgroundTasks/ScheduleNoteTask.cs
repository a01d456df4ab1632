/*
 * Saves an employee's note on a schedule through the server, passing the selected division only
 * for supervisors. The server's flag is returned after didSucceed runs. An exception is logged
 * through the AppCenter path, runs didFail and gives false.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ScheduleNoteTask
    {
        public static async Task<bool> PutScheduleEmployeeNote(int scheduleId, string note, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var results = await new ApiProxy().ScheduleEmployeeNote_PutAsync(scheduleId, note, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                didSucceed?.Invoke();
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleNoteTask.PutScheduleEmployeeNote");
                didFail?.Invoke();
            }

            return false;
        }
    }
}
