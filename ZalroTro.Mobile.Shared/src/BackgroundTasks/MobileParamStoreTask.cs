/*
 * Asks the server for force-update information. A failed call is only written to the console, not
 * saved through DataContext, and the caller receives null.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class MobileParamStoreTask
    {
        public static async Task<SwagProxy.ForceAppUpdateModel> FetchForceUpdateInfo()
        {
            try
            {
                var results = await new ApiProxy().MobileParamStore_FetchForceUpdateInfoAsync().ConfigureAwait(false);
                return results;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return null;
        }
    }
}
