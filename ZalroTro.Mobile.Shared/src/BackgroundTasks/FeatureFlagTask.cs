/*
 * Fetches the feature flag settings, scoped to the selected division for supervisors, and returns
 * null after logging any exception.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class FeatureFlagTask
    {
        public static async Task<FeatureFlagObject> GetFeatureFlags()
        {
            // result is returned only when the call throws, so that path always yields null.
            FeatureFlagObject result = null;
            try
            {
                return await new ApiProxy().Division_GetFeatureFlagsSettingsAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(FeatureFlagTask) + "." + nameof(GetFeatureFlags), ex);
            }
            return result;
        }
    }
}
