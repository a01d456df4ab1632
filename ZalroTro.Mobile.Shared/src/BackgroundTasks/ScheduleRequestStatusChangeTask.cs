/*
 * Sends status updates for cover, trade and open-shift requests by id through ApiProxy, adding the
 * selected division only for supervisors. Each method returns the server's bool, or false after
 * logging any exception with DataContext.SaveException. The class is not static, but every member
 * is.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ScheduleRequestStatusChangeTask
    {
        public static async Task<bool> UpdateCoverRequestStatus(int id, int status, Action success = null,
            Action failed = null)
        {
            try
            {
                var proxy = new ApiProxy();
                var r = await proxy.ScheduleRequestsStatusChange_UpdateCoverRequestStatusAsync(id, status,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null).ConfigureAwait(false);
                // Runs after any non-throwing response, whatever r is, and before r is returned;
                // it may run off the caller's context because of ConfigureAwait(false).
                success?.Invoke();

                return r;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(ScheduleRequestStatusChangeTask) + "." + nameof(UpdateCoverRequestStatus),
                    ex);
                // Only an exception reaches here, and the method then returns false.
                failed?.Invoke();
            }

            return false;
        }

        public static async Task<bool> UpdateTradeRequestStatus(int id, int status, Action success = null,
            Action failed = null)
        {
            try
            {
                var proxy = new ApiProxy();
                var r = await proxy.ScheduleRequestsStatusChange_UpdateTradeRequestStatusAsync(id, status,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null).ConfigureAwait(false);
                // Runs after any non-throwing response, whatever r is, and before r is returned;
                // it may run off the caller's context because of ConfigureAwait(false).
                success?.Invoke();

                return r;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(
                    nameof(ScheduleRequestStatusChangeTask) + "." + nameof(UpdateTradeRequestStatus), ex);
                failed?.Invoke();
            }

            return false;
        }

        /// <summary>
        /// Unlike the other two methods, this one takes no callbacks; the caller learns the outcome
        /// only from the returned bool.
        /// </summary>
        public static async Task<bool> UpdateOpenShiftRequestStatus(int id, int status)
        {
            try
            {
                var proxy = new ApiProxy();
                var result = await proxy.ScheduleRequestsStatusChange_UpdateOpenShiftRequestStatusAsync(id,
                    status,
                    GlobalContext.IsSupervisor
                        ? (int?)GlobalContext.SelectedDivisionId
                        : null).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(
                    nameof(ScheduleRequestStatusChangeTask) + "." + nameof(UpdateOpenShiftRequestStatus), ex);
            }

            // Reached only after an exception was logged.
            return false;
        }
    }
}
