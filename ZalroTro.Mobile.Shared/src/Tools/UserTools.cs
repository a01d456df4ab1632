/*
 * Reports whether the global user session values the app needs are filled in, and logs a snapshot
 * of them on each check.
 */
using ZalroTro.Mobile.Shared.Logging;
using System;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class UserTools
    {
        private static readonly FenceLogger fenceLogger = new FenceLogger("UserTools");

        public static bool UserGlobalVariablesAreSet()
        {
            try
            {
                // Only whether a password exists is logged, never the password itself.
                fenceLogger.AddDebugRecord(nameof(UserTools), nameof(UserGlobalVariablesAreSet), new { GlobalContext.UserName, HasPassword = !string.IsNullOrEmpty(GlobalContext.Password), GlobalContext.UserType, PresentationManagerIsNull = GlobalContext.PresentationManager == null });
                // True only when the user name, password and user type are non-empty and an
                // employee is selected (ID not 0). A null PresentationManager throws here, and the
                // catch turns that into false.
                return !string.IsNullOrEmpty(GlobalContext.UserName) && !string.IsNullOrEmpty(GlobalContext.Password)
                                                                          && !string.IsNullOrEmpty(GlobalContext.UserType)
                                                                          && GlobalContext.PresentationManager.SelectedEmployeeID != 0;
            }
            catch (Exception ex)
            {
                fenceLogger.SaveException(nameof(UserTools) + nameof(UserGlobalVariablesAreSet), ex, new { GlobalContext.UserName, HasPassword = !string.IsNullOrEmpty(GlobalContext.Password), GlobalContext.UserType, PresentationManagerIsNull = GlobalContext.PresentationManager == null });
                return false;
            }
        }
    }
}
