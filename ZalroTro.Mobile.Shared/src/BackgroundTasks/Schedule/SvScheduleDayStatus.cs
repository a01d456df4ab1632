/*
 * Wraps three supervisor calls for one day's status and time card, each sent with the division in
 * GlobalContext.SelectedDivisionId. Every method builds a new ApiProxy and awaits without resuming
 * on the captured context. On any exception it logs through DataContext.SaveException and returns
 * a fallback value instead of rethrowing. The two callback methods run the success callback after
 * the call and the failure callback after logging.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Schedule
{
    public class SvScheduleDayStatus
    {
        public static async Task<string> GetDayStatus(DateTime dateTime)
        {
            // On failure an empty string is returned, not null.
            var results = "";
            try
            {
                results = await new ApiProxy().SupervisorAdminDailyDetails_GetDayStatusAsync(dateTime, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The exception is swallowed here, so callers cannot tell a failed call from one
                // that returned an empty status.
                DataContext.SaveException<Exception>("SvScheduleDayStatus.GetDayStatus", e);
            }

            return results;
        }

        public static async Task<DayStatusFull> GetDayStatusFullV1(DateTime dateTime, Action<DayStatusFull> success = null, Action failed = null)
        {
            try
            {
                // The date goes as a string in a fixed local format with no time zone part.
                var results = await new ApiProxy().StatusDetailFull_GetDayStatusFullV1ImprovedAsync(dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                // The callback runs inside the try, so if it throws, the catch also calls failed
                // and returns null even though the server call worked.
                success?.Invoke(results);
                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("SvScheduleDayStatus.GetDayStatusFullV1", e);
                failed?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// The dayObject string is passed through as is, and true means only that the call did not
        /// throw.
        /// </summary>
        public static async Task<bool> SupervisorUpdateTimeCardDayFull(int employeedID, string dayObject,
            Action success = null,
            Action failed = null)
        {
            try
            {
                await new ApiProxy().SupervisorAdminDailyDetails_SupervisorUpdateTimeCardDayFullAsync(employeedID, dayObject, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                
                // A throwing success callback leads to failed being invoked and false returned
                // after the update already reached the server.
                success?.Invoke();
                
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("SvScheduleDayStatus.SupervisorUpdateTimeCardDayFull", e);
                failed?.Invoke();
                return false;
            }
        }
    }
}
