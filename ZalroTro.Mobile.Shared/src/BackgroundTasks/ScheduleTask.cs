/*
 * Wraps schedule and schedule-task calls on the API proxy in static methods that turn any
 * exception into a logged fallback value: null for objects and lists, false for booleans. Each
 * method builds a fresh ApiProxy and awaits one call with ConfigureAwait(false). Where callbacks
 * are offered, it invokes the success callback with the result before returning it, or the failure
 * callback after logging. The calls other than GetDayFull and GetScheduleDetailsFull read
 * GlobalContext at call time. They send SelectedDivisionId only when IsSupervisor is true and null
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ScheduleTask
    {
        /// <summary>
        /// Returns the day from the API, or null after logging if the request or the success
        /// callback throws. Because the callback runs inside the try, an exception from it also
        /// triggers failed, so a caller can see both callbacks fire for one call.
        /// </summary>
        public static async Task<Day> GetDayFull(DateTime date, int employeeId, Action<Day> success = null, Action failed = null)
        {
            try
            {
                var retval = await new ApiProxy().DaySchedule_GetDayFullAsync(date, employeeId).ConfigureAwait(false);
                // Because of ConfigureAwait(false) above, this callback may run on a thread-pool
                // thread rather than on the caller's context.
                success?.Invoke(retval);
                return retval;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.GetDayFull", "");
                failed?.Invoke();
                return null;
            }
        }  

        /// <summary>
        /// Takes no callbacks; callers can tell a failure only from the null result, since the
        /// exception is logged and swallowed here.
        /// </summary>
        public static async Task<ScheduleFull> GetScheduleDetailsFull(DateTime startDate, DateTime endDate, int employeeID)
        {
            try
            {
                return await new ApiProxy().Schedule_GetScheduleDetailsFullAsync(startDate, endDate, employeeID).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.GetScheduleDetailsFull", "");
                return null;
            }
        }

        public static async Task<bool> SupervisorUpdateSchedule(int employeedID, string scheduleDetialObject)
        {
            try
            {
                // GlobalContext is read when the call is made: a supervisor sends the currently
                // selected division and anyone else sends null. A false result covers both a false
                // reply and any exception.
                return await new ApiProxy().Schedule_SupervisorUpdateScheduleAsync(employeedID, scheduleDetialObject, (GlobalContext.IsSupervisor 
                    ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.SupervisorUpdateSchedule", "");
                return false;
            }
        }

        /// <summary>
        /// Returns the employee IDs from the availability call. Null signals an exception, so
        /// callers should not treat it as an empty result.
        /// </summary>
        public static async Task<List<int>> GetAvailableEmployeesByShift(TimeClockSchedule schedule)
        {
            try
            {
                schedule.ToJson();
                return await new ApiProxy().ScheduleShiftAvailability_GetAvailableEmployeesByShiftAsync(schedule,
                (GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.GetAvailableEmployeesByShift", "");
                return null;
            }
        }

        public static async Task<List<TimeClockScheduleTaskObject>> GetScheduleTasks(int scheduleID, Action<List<TimeClockScheduleTaskObject>> success = null, Action fail = null)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTask_GetAsync(scheduleID,
                    (GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
                success?.Invoke(retval);
                return retval;
            }
            catch (Exception ex)
            {
                // This file has no Console alias, so the message goes to System.Console, unlike
                // the other two files, which alias Console to Debug.
                Console.WriteLine(ex.Message);
                DataContext.SaveAppCenterException(ex, "ScheduleTask.GetScheduleTasks", "");
                fail?.Invoke();
                return null;
            }
        }

        public static async Task<bool> PutScheduleTasks(ScheduleTaskCompleteRequest stcr, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTask_PutAsync(stcr,
                    (GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
                // didSucceed fires whenever the call completes without throwing, even when retval
                // is false. Only an exception, including one thrown by didSucceed itself, leads to
                // didFail and a false result.
                didSucceed?.Invoke();
                return retval;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.PutScheduleTasks", "");
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Follows the same callback rule as PutScheduleTasks: success means the call did not
        /// throw, not that it returned true.
        /// </summary>
        public static async Task<bool> DeleteScheduleTasks(int scheduleID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTask_DeleteAsync(scheduleID,
                    (GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
                didSucceed?.Invoke();
                return retval;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.DeleteScheduleTasks", "");
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Passes the downloaded TupleOfByteOfAndString to didSucceed and returns it. On any
        /// exception, including one from didSucceed, it logs, calls didFail and returns null.
        /// </summary>
        public static async Task<TupleOfByteOfAndString> DownloadScheduleTaskFile(int scheduleID, Action<TupleOfByteOfAndString> didSucceed = null, Action didFail = null)
        {
            try
            {
                var retval = await new ApiProxy().ScheduleTask_DownloadScheduleTaskFileAsync(scheduleID,
                    (GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null)).ConfigureAwait(false);
                didSucceed?.Invoke(retval);
                return retval;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "ScheduleTask.DownloadScheduleTaskFile", "");
                didFail?.Invoke();
                return null;
            }
        }
    }
}
