/*
 * Reads and updates the BioConsent flag on the server through ApiProxy, logging failures and
 * returning false for them.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class BioConsentTask
    {
        public static async Task<bool> GetBioConsent(Action didFail = null)
        {
            // A failed read returns false just like a stored false value, so didFail is the only
            // way for a caller to tell them apart.
            var result = false;

            try
            {
                return await new ApiProxy().BioConsent_GetAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(BioConsentTask) + "." + nameof(UpdateBioConsent), e);
                didFail?.Invoke();
            }
            return result;
        }

        public static async Task<bool> UpdateBioConsent(bool update)
        {
            try
            {
                return await new ApiProxy().BioConsent_PutAsync(update).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(BioConsentTask) + "." + nameof(UpdateBioConsent), e);
                // A logged failure returns false, the same as a false server reply.
                return false;
            }
        }
    }
}
