/*
 * Loads the presentation manager from the server and picks the division argument from the user
 * type. Errors are logged through the AppCenter exception path and yield null.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class MobilePresentationManagerTask
    {
        public static async Task<SwagProxy.PresentationManager> GetMobilePresentationManager(string userType)
        {
            try
            {
                // Only an exact, case-sensitive match with the employee constant sends a null
                // division; any other type, including null or empty, takes the branch below.
                if (!string.IsNullOrEmpty(userType) && userType.Equals(Constants.Employee))
                {
                    var results = await new ApiProxy().PresMgr_GetAsync(null).ConfigureAwait(false);
                    return results;
                }
                else
                {
                    // A division ID of 0 is sent as null, while 12 is sent as 12.
                    var divID = GlobalContext.SelectedDivisionId == 0 ? (int?)null : GlobalContext.SelectedDivisionId;

                    var results = await new ApiProxy().PresMgr_GetAsync(divID).ConfigureAwait(false);
                    return results;
                }
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "MobilePresentationManagerTask.GetMobilePresentationManager");
            }

            return null;
        }
    }
}
