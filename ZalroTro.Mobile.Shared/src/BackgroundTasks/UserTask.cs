/*
 * Drives the user-side login and device calls: multi-factor code sending and validation,
 * mid-session verification, device registration and profile image upload, each through a new API
 * proxy. MultiFactorGetCode stores the masked address it receives in the static Email property,
 * and Clear2FACodes resets the codes held in GlobalContext. The multi-factor methods turn a
 * SwaggerException into a FileResponseOverride carrying the server status code, and
 * ValidateMidSessionFactorCode maps one to false; other exceptions reach the caller there. The
 * device, image and mid-session send methods instead log any exception and return false or null.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{

    public class UserTask
    {
        /// <summary>
        /// Holds the masked address from the most recent successful MultiFactorGetCode; a failed
        /// call leaves the previous value in place.
        /// </summary>
        public static string Email { get; set; }

        /// <summary>
        /// A trusted device keeps GlobalContext.MFACode; the mid-session code is emptied in both
        /// cases.
        /// </summary>
        public static void Clear2FACodes(bool deviceTrusted)
        {
            if (!deviceTrusted)
            {
                GlobalContext.MFACode = "";
            }

            GlobalContext.MidSessionCode = "";
        }

        public static async Task<bool> RegisterDeviceForUser(string deviceID, int deviceType, string uniqueDeviceID, string deviceName)
        {
            try
            {
                var api = new ApiProxy();
                return await api.User_RegisterDeviceForUserAsync(deviceID, deviceType, uniqueDeviceID, deviceName).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTask.RegisterDeviceForUser", e);
                return false;
            }
        }

        public static async Task<bool> UploadUserImage(string base64Image)
        {
            try
            {
                var api = new ApiProxy();
                return await api.User_UploadUserImageAsync(base64Image).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("UserTask.UploadUserImage", e);
                return false;
            }
        }

        public static async Task<FileResponseOverride> MultiFactorGetCode(LoginCredentials jwtCredentials)
        {
            try
            {
                var api = new ApiProxy();
                var obscureEmail = await api.MultiFactor_SendMultiFactorCodeAsync(jwtCredentials).ConfigureAwait(false);
                // Any double-quote characters are stripped from the returned text, and only this
                // stripped form is stored in Email and returned with status 200.
                var response = new FileResponseOverride { ObscureEmail = obscureEmail.Replace("\"", ""), StatusCode = 200 };
                Email = response.ObscureEmail;
                return response;
            }
            catch (SwaggerException e)
            {
                // ValidateUserError is filled only when the exception is the typed
                // SwaggerException<ValidateUserErrorResponse>; otherwise it is null, and
                // ObscureEmail is set to empty.
                return new FileResponseOverride { StatusCode = e.StatusCode, ObscureEmail = "", Message = e.Message, ValidateUserError = (e as SwaggerException<ValidateUserErrorResponse>)?.Result };
            }
        }

        public static async Task<FileResponseOverride> MultiFactorValidateCode(MFAValidation validate2Factor)
        {
            try
            {
                var api = new ApiProxy();
                await api.MultiFactor_ValidateMultiFactorCodeAsync(validate2Factor).ConfigureAwait(false);
                var response = new FileResponseOverride { StatusCode = 200 };
                return response;
            }
            catch (SwaggerException ex)
            {
                // A JsonException from reading the response body is swallowed so the method still
                // returns a status result. Unlike MFAValidateCode, ValidateUserError is left
                // unset.
                try
                {
                    JsonConvert.DeserializeObject<ValidateUserErrorResponse>(ex.Response);
                }
                catch (JsonException)
                {
                }

                //if no errors found in 2nd attempt to deserialize, simply return the status code and message
                return new FileResponseOverride { StatusCode = ex.StatusCode, Message = ex.Message };
            }
        }

        /// <summary>
        /// Updated to return different response to that of "MultiFactorValidateCode"
        /// </summary>
        public static async Task<FileResponseOverride> MFAValidateCode(MFAValidation validate2Factor)
        {
            try
            {
                var api = new ApiProxy();
                await api.MultiFactor_ValidateMultiFactorCodeAsync(validate2Factor).ConfigureAwait(false);
                var response = new FileResponseOverride { StatusCode = 200 };
                return response;
            }
            catch (SwaggerException ex)
            {
                // Same call as MultiFactorValidateCode, but on failure it also passes the typed
                // error body when the exception carries one.
                return new FileResponseOverride { StatusCode = ex.StatusCode, Message = ex.Message, ValidateUserError = (ex as SwaggerException<ValidateUserErrorResponse>)?.Result };
            }
        }

        public static async Task<string> SendMidSession2FactorCodeAsync()
        {
            try
            {
                var api = new ApiProxy();
                return await api.User_SendMidSessionMultiFactorCodeAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Logged through SaveAppCenterException rather than SaveException; null tells the
                // caller no code was sent.
                DataContext.SaveAppCenterException(e, "UserTask.SendMidSession2FactorCodeAsync", "");
                return null;
            }
        }

        public static async Task<bool> ValidateMidSessionFactorCode(MFAValidation mfaValidation)
        {
            try
            {
                var api = new ApiProxy();
                await api.User_ValidateMidSessionMultiFactorCodeAsync(mfaValidation).ConfigureAwait(false);
                return true;
            }
            catch (SwaggerException)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Result carrier for the multi-factor calls: StatusCode is 200 on success, or the server
    /// status taken from the exception on failure.
    /// </summary>
    public class FileResponseOverride
    {
        public int StatusCode { get; set; }
        public string ObscureEmail { get; set; }
        public string Message { get; set; }
        public ValidateUserErrorResponse ValidateUserError { get; set; }
    }
}
