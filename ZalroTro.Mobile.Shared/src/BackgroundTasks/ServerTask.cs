/*
 * Reads the server's clock and its list of system tasks, each through a new ApiProxy. On failure
 * the time methods fall back to the device's local clock: GetServerDateTime logs first, GetTime
 * does not. GetSystemTask logs and returns null.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ServerTask
    {
        public static async Task<DateTimeOffset> GetServerDateTime()
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.ServerDateTime_GetServerDateTimeAsync().ConfigureAwait(false);
                // The cast runs inside the try, so a result that cannot be converted also ends in
                // the local-time fallback.
                return (DateTimeOffset)result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>(nameof(ServerTask) + "." + nameof(GetServerDateTime), ex);
                return DateTimeOffset.Now;
            }
        }

        public static async Task<DateTime> GetTime()
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.ServerDateTime_GetTimeAsync().ConfigureAwait(false);
                return (DateTime)result;
            }
            catch (Exception _)
            {
                // Callers cannot tell this local time from a server answer.
                return DateTime.Now;
            }
        }

        public static async Task<System.Collections.Generic.List<SystemTaskTodo>> GetSystemTask()
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SystemTask_GetAsync().ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>(nameof(ServerTask) + "." + nameof(GetSystemTask), ex);
                // Returns null rather than an empty list, so callers must check for null.
                return null;
            }
        }
    }
}
