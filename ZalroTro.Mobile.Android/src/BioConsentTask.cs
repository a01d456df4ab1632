/*
 * Wraps the bio consent read and write calls on ApiProxy so that callers never see an exception.
 * Failures are recorded with DataContext.SaveException, and the read also runs the caller's
 * didFail callback.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
namespace ZalroTro.Mobile.Android
{
    public class BioConsentTask
    {

        public static async Task<bool> GetBioConsent(Action didFail)
        {
            // Starts false, so a failed request reports the same value as a refused consent.
            bool consent = false;
            try
            {
                ApiProxy api = new ApiProxy();
                consent = await api.BioConsent_GetAsync().ConfigureAwait(false);
                return consent;
            }
            catch (Exception e)
            {
                // The callback runs before the exception is saved, so the caller reacts even if
                // saving fails.
                didFail();
                DataContext.SaveException("BioConsentTask.UpdateBioConsent", e);
                return consent;
            }
        }

        public static async Task UpdateBioConsent(bool update)
        {
            try
            {
                ApiProxy api = new ApiProxy();
                // ConfigureAwait(false) lets the code after the await continue off the UI thread.
                await api.BioConsent_PutAsync(update).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException("BioConsentTask.UpdateBioConsent", e);
            }
        }
    }
}
