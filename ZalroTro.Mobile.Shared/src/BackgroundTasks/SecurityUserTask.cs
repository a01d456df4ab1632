/*
 * Wraps server calls for the signed-in user's mobile phone and decides whether sign-in still needs
 * a multi-factor code. The phone methods send a division id only for supervisors, and on any
 * exception they log it and return null or false. ValidateIfWeRequireTwoFA first checks any stored
 * MFA code with the server. Only if a code is still required does it ask the server to send a new
 * one, keeping the obscured address it returns in the static EmailString. LoginErrorMsg turns the
 * error types reported on the lockout paths into user-facing text.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Resources;
using System.Diagnostics.CodeAnalysis;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class SecurityUserTask
    {
        /// <summary>
        /// Shared by all callers. Each code request in ValidateIfWeRequireTwoFA overwrites it, and
        /// it becomes null when that response is null.
        /// </summary>
        public static string EmailString { get; set; }

        public static async Task<string> GetMobilePhone()
        {
            try
            {
                var api = new ApiProxy();
                // Only supervisors send a division id, the one currently selected; everyone else
                // sends null.
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                return await api.SecurityUser_GetMobilePhoneAsync(divId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>(nameof(SecurityUserTask) + "." + nameof(GetMobilePhone), ex);
                // After logging, a failed call returns null, so callers must handle null.
                return null;
            }
        }

        public static async Task<bool> UpdateMobilePhone(string mobilePhone, Action success = null, Action failed = null)
        {
            try
            {
                var api = new ApiProxy();
                var divId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                var results = await api.SecurityUser_UpdateMobilePhoneAsync(mobilePhone, divId).ConfigureAwait(false);
                // success runs whenever the call completes without throwing, even when the server
                // returns false; failed runs only on an exception.
                success?.Invoke();
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>(nameof(SecurityUserTask) + "." + nameof(UpdateMobilePhone), ex);
                failed?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Returns a pair. Item1 says whether the user must still enter a code. Item2 is true on
        /// the paths that end the check early: a lockout, an invalid-credentials answer, or a code
        /// request that is neither 200 nor 201. Example: a trusted device with a saved code and a
        /// 200 reply gives (false, false) with no code request. A 403 reply instead leads to
        /// MultiFactorGetCode, where a 200 gives (true, false) and a 201 gives (false, false).
        /// lockedOut receives true and the error type only on lockout.
        /// </summary>
        public static async Task<Tuple<bool, bool>> ValidateIfWeRequireTwoFA(LoginCredentials creds, MFAValidation mfaValidation, bool require2fa, bool trustDevice, Action<bool, ValidateUserErrorType?> lockedOut = null)
        {
            try
            {
                //login with trusted device?
                if (trustDevice && !string.IsNullOrEmpty(mfaValidation.Code))
                {
                    var response = await UserTask.MFAValidateCode(mfaValidation).ConfigureAwait(false);
                    // Any status other than 200 means the stored code did not pass, so a new code
                    // is needed unless a 401 below ends the check.
                    require2fa = response.StatusCode != 200;
                    if (response.StatusCode == 403)
                        require2fa = true;

                    // On lockout require2fa is cleared so no code prompt follows, and the caller
                    // hears about it through lockedOut before returning.
                    if (response.StatusCode == 401 && (response?.ValidateUserError?.ErrorType == ValidateUserErrorType.UserLockedOut || response?.ValidateUserError?.ErrorType == ValidateUserErrorType.CompanyLockedOut))
                    {
                        require2fa = false;
                        lockedOut?.Invoke(true, response?.ValidateUserError?.ErrorType);
                        return new Tuple<bool, bool>(require2fa, true);
                    }
                    else if (response.StatusCode == 401 && response?.ValidateUserError?.ErrorType == ValidateUserErrorType.InvalidCredentials)
                    {
                        require2fa = false;
                        return new Tuple<bool, bool>(require2fa, true);
                    }
                }
                else
                {
                    // Reached when the device is not trusted or no code is stored; with no code
                    // there is nothing to validate, so a fresh code is required.
                    if (string.IsNullOrEmpty(mfaValidation.Code))
                    {
                        require2fa = true;
                    }
                    else//re-check force 2fa resets
                    {
                        if (!string.IsNullOrEmpty(mfaValidation.Code))
                        {
                            //incase the sever forces 2fa
                            var response = await UserTask.MFAValidateCode(mfaValidation).ConfigureAwait(false);
                            var status = response.StatusCode;
                            require2fa = status != 200;
                            if (status == 403)
                                require2fa = true;

                            if (status == 401 && (response?.ValidateUserError?.ErrorType == ValidateUserErrorType.UserLockedOut || response?.ValidateUserError?.ErrorType == ValidateUserErrorType.CompanyLockedOut))
                            {
                                require2fa = false;
                                lockedOut?.Invoke(true, response?.ValidateUserError?.ErrorType);
                                return new Tuple<bool, bool>(require2fa, true);
                            }
                            else if (status == 401 && response?.ValidateUserError?.ErrorType == ValidateUserErrorType.InvalidCredentials)
                            {
                                require2fa = false;
                                return new Tuple<bool, bool>(require2fa, true);
                            }
                        }
                        else
                            require2fa = false;
                    }
                }

                if (require2fa)
                {
                    // Requests a new code for creds and lets the status decide the outcome. A null
                    // response matches none of the statuses, so it falls to the final else and
                    // ends the check with (false, true).
                    var response = await UserTask.MultiFactorGetCode(creds).ConfigureAwait(false);
                    EmailString = response?.ObscureEmail;
                    if (response?.StatusCode == 201)
                        require2fa = false;
                    else if (response?.StatusCode == 200)
                        require2fa = true;
                    else if (response?.StatusCode == 401 && (response?.ValidateUserError?.ErrorType == ValidateUserErrorType.UserLockedOut || response?.ValidateUserError?.ErrorType == ValidateUserErrorType.CompanyLockedOut))
                    {
                        // Like the earlier lockout checks this one stops sign-in.
                        require2fa = false;
                        lockedOut?.Invoke(true, response?.ValidateUserError?.ErrorType);
                        return new Tuple<bool, bool>(require2fa, true);
                    }
                    else
                    {
                        require2fa = false;
                        return new Tuple<bool, bool>(require2fa, true);
                    }
                }

                // Reached only when no early return happened, so Item2 is false here.
                return new Tuple<bool, bool>(require2fa, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string LoginErrorMsg(ValidateUserErrorType vuet)
        {
            // Any other type, including InvalidCredentials, falls through to the generic login
            // message.
            if (vuet == ValidateUserErrorType.UserLockedOut)
                return CommonStrings.LoginErrorLockedMsg;

            if (vuet == ValidateUserErrorType.CompanyLockedOut)
                return CommonStrings.LoginErrorLockedCompanyMsg;

            return CommonStrings.LoginErrorMsg;
        }
    }
}
