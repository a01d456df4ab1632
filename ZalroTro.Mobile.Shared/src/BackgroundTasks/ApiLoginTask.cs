/*
 * Wraps the account calls on ApiProxy: JWT login, last-login lookup, admin/supervisor login,
 * logout and password reset. Each method builds its own ApiProxy, and most turn server failures
 * into sentinel results (a Constants token, null, false or an empty string) rather than throwing,
 * though which exceptions they catch differs; the second ResetPassword overload catches nothing.
 * Logging goes through SaveAppCenterException, except for 404s in GetLastLogin and any Logout
 * failure, which are not logged.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using UserType = ZalroTro.Mobile.Shared.SwagProxy.UserType;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ApiLoginTask
    {
        /// <summary>
        /// Callers must compare the returned JwtToken with Constants.IncorrectCredentials and
        /// Constants.Error before treating it as a real token.
        /// </summary>
        public static async Task<JwtResult> DoApiLogin(string userName, string password, string userType)
        {
            JwtResult result;
            try
            {
                var proxy = new ApiProxy();
                // userType is trimmed and parsed case-insensitively, so padded or differently
                // cased names still map to a UserType member; a parse failure or a null userType
                // is not a SwaggerException and reaches the caller.
                result = await proxy.MobileAppJwt_PostLoginAsync(

                    new JwtCredentials()
                    {
                        UserName = userName,
                        Password = password,
                        UserType = (ZalroTro.Mobile.Shared.SwagProxy.UserType)Enum.Parse(typeof(ZalroTro.Mobile.Shared.SwagProxy.UserType), userType.Trim(), true)
                    }).ConfigureAwait(false);
            }
            catch (ZalroTro.Mobile.Shared.SwagProxy.SwaggerException swaggerEx)
            {
                // Any 4xx reply, e.g. 401 or 403, is reported as wrong credentials without
                // logging; 5xx and other codes are logged and reported as Error.
                if (swaggerEx.StatusCode >= 400 && swaggerEx.StatusCode < 500)
                {
                    result = new JwtResult() { JwtToken = Constants.IncorrectCredentials };
                }
                else
                {
                    DataContext.SaveAppCenterException(swaggerEx, "ApiLoginTask.DoApiLogin", "");
                    result = new JwtResult() { JwtToken = Constants.Error };
                }
            }
            return result;
        }
        public static async Task<TupleOfNullableOfDateTimeAndString> GetLastLogin()
        {
            TupleOfNullableOfDateTimeAndString result;
            try
            {
                var proxy = new ApiProxy();
                result = await proxy.LoginInfo_GetLastLoginAsync().ConfigureAwait(false);
            }
            catch (ZalroTro.Mobile.Shared.SwagProxy.SwaggerException swaggerEx)
            {
                //just a api exception, don't need to log this
                if (swaggerEx.StatusCode != 404)
                {
                    DataContext.SaveAppCenterException(swaggerEx, "ApiLoginTask.GetLastLogin", "");
                }
                // Null tells the caller there is no last-login result; only SwaggerException is
                // caught here.
                result = null;
            }
            return result;
        }

        public static async Task<LoginResult> LoginAdminSV(string username, string password)
        {
            LoginResult result;
            try
            {
                var proxy = new ApiProxy();
                result = await proxy.LoginInfo_LoginAdminSupervisorAsync(username, password).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveAppCenterException(e, "ApiLoginTask.LoginAdminSV", "");
                result = null;
            }
            return result;
        }

        public static async Task<bool> Logout(bool trustedDevice, bool isUserSwitch)
        {
            try
            {
                // Stored 2FA codes are kept when switching user; otherwise they are cleared, with
                // trustedDevice passed through.
                if (!isUserSwitch)
                    UserTask.Clear2FACodes(trustedDevice);
                
                var proxy = new ApiProxy();
                return await proxy.Logout_PostAsync().ConfigureAwait(false);
            }
            catch
            {
                // Any failure, including one thrown while clearing the codes, yields false and is
                // not logged.
                return false;
            }
        }

        public static async Task<string> ResetPassword(ResetPasswordModel pwm)
        {
            string results;
            var proxy = new ApiProxy();
            try
            {
                results = await proxy.ResetPassword_PostAsync(pwm).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveAppCenterException(e, "ApiLoginTask.ResetPassword", "");
                // An empty string signals the failure to the caller.
                results = "";
            }
            return results;
        }

        public static async Task<string> ResetPassword(string user, string company)
        {
            string results;
            var proxy = new ApiProxy();

            // Unlike the overload above, exceptions from the proxy reach the caller.
            results = await proxy.ResetPassword_PostAsync(new ResetPasswordModel() { UserName = user, CompanyCode = company }).ConfigureAwait(false);

            return results;
        }
    }
}
