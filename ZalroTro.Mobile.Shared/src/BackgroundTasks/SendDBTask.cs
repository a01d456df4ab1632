/*
 * Uploads the device's main database and log database together in one request, optionally tagged
 * with a server-issued request id, and returns the server's answer, or false after logging any
 * failure.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class SendDBTask
    {
        /// <summary>
        /// requestID stays null for uploads not tied to a server pull request; ServerDbRequestTask
        /// passes the id it received.
        /// </summary>
        public static async Task<bool> Post(Guid? requestID = null)
        {
            try
            {
                var api = new ApiProxy();
                // Both files are read as whole byte arrays before the request is built, so the
                // upload carries the data as it stood at this point.
                var fileData = DataContext.GetDatabaseByteArray();
                var logData = DataContext.GetLogDbBytes();
                var response = await api.MultipleDb_PostAsync(new MultipleDbRequest()
                {
                    Files = new System.Collections.Generic.List<DbFile>()
                    {
                        new DbFile()
                        {
                            Name = Constants.Data,
                            Bites = fileData
                        },
                        new DbFile()
                        {
                            Name = Constants.Logs,
                            Bites = logData
                        }
                    },
                    DbRequestID = requestID
                }
                ).ConfigureAwait(false);
                return response;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception, object>(nameof(SendDBTask), ex, new { });
                return false;
            }
        }
    }
}
