/*
 * Posts a logout request to the API. The result is true on every path, so it cannot tell the
 * caller whether the server accepted the logout.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class LogoutSessionTask
    {
        public async static Task<bool> Logout()
        {
            try
            {

                var api = new ApiProxy();
                await api.Logout_PostAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                return true;
            }

            return true;
        }
    }
}
