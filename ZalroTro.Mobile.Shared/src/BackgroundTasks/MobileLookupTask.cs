/*
 * Fetches lookup entries for the selected division from the server, always asking for the
 * payroll-with-check-date lookup named by a constant. Failures are logged through the AppCenter
 * exception path and come back as null, so callers must handle a null list.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class MobileLookupTask
    {
        public static async Task<System.Collections.Generic.List<SwagProxy.LookupEntity>> MobileGetDataSourceFieldLookup()
        {
            try
            {
                var results = await new ApiProxy().MobileLookup_MobileGetDataSourceFieldLookupValueAsync(GlobalContext.SelectedDivisionId, Constants.GetDivisionPayrollsWithCheckDateLookup).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "MobileLookupTask.MobileGetDataSourceFieldLookup");
                return null;
            }
        }
    }
}
