/*
 * Wraps two Google sign-in calls on ApiProxy and saves any exception, together with the sign-in
 * arguments, through DataContext. SetupNewSignIn reports its outcome both through its return value
 * and through the success or failed callback. GoogleExistingSignIn returns the token result, or
 * null when the call throws.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Threading.Tasks;


namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class GoogleSignInTask
    {
        public static async Task<bool> SetupNewSignIn(SignInArg args, Action success, Action failed)
        {

            ApiProxy api = new ApiProxy();
            bool result = false;


            try
            {

                result = await api.GoogleSignIn_SetupNewSignInAsync(args).ConfigureAwait(false);

                // Because of ConfigureAwait(false), this callback is not marshalled back to the
                // caller's context and may run on a pool thread.
                success();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(SetupNewSignIn), e, new { args = args });
                // On failure the result stays false, so the return value and the callbacks agree.
                failed();
            }



            return result;
        }

        public static async Task<JwtResult> GoogleExistingSignIn(SignInArg args)
        {



            ApiProxy api = new ApiProxy();
            JwtResult result = null;


            try
            {    
                result = await api.GoogleSignIn_SignInExistingAsync(args).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(GoogleExistingSignIn), e, new { args = args });
            }



            return result;
        }
    }
}
