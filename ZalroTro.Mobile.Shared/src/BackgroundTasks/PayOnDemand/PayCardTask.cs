/*
 * Calls the pay-card endpoints and reports outcomes through optional callbacks as well as the
 * return value, returning null on every failure path. The service-option call quietly drops errors
 * whose message contains Constants.Num_400. The new-card request logs every error and pulls a
 * readable reason out of the exception text for its failed callback.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks.PayOnDemand
{
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.InternalApiProxy;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using System;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    public class PayCardTask
    {
        public static async Task<FileResponse> GetPayCardsServiceOption(Action success = null, Action failed = null)
        {
            try
            {
                var apiobj = new ApiProxy();

                var obj = await apiobj.PODRequestPayCard_GetPayCardsServiceOptionAsync().ConfigureAwait(false);
                success?.Invoke();
                return obj;
            }
            catch (Exception ex)
            {
                // Errors matching Constants.Num_400 return null with no logging and no failed
                // callback, so the caller only learns of them from the null result.
                if (ex.Message != null && ex.Message.Contains(Constants.Num_400))
                {
                    return null;
                }
                else
                {
                    DataContext.SaveAppCenterException(ex, "PayCardTask.GetPayCardsServiceOption", "");
                    failed?.Invoke();
                    return null;
                }
            }
        }

        public static async Task<FileResponse> PODRequestPayCard_RequestNewPayCardAsync(RequestPayCardParam param, Action success = null, Action<string> failed = null)
        {
            try
            {
                // These four fields are overwritten on the caller's own object before sending. Any
                // values the caller set for them are lost, and the change is still visible to the
                // caller afterwards.
                param.Amount = 0;
                param.CalculationType = (int)CalculationType.TotalPaycardBalance;
                param.IssueNewCard = true;
                param.UseNewAddress = false;
                var apiobj = new ApiProxy();
                var obj = await apiobj.PODRequestPayCard_RequestNewPayCardAsync(param).ConfigureAwait(false);
                success?.Invoke();
                return obj;
            }
            catch (Exception ex)
            {
                DataContext.SaveAppCenterException(ex, "PayCardTask.PODRequestPayCard_RequestNewPayCardAsync", "");
                // Finds Constants.Message in the error text and skips past it plus
                // Constants._Colon. For example, a remaining tail of ` "Card limit reached"}`
                // becomes `Card limit reached` once quotes, braces and colons are stripped and the
                // result is trimmed.
                int index = ex.Message.IndexOf(Constants.Message);
                if (index >= 0)
                {
                    var regexString = @"[""{}:]";
                    var responseData = ex.Message.Substring(index + (Constants.Message + Constants._Colon).Length);
                    responseData = Regex.Replace(responseData, regexString, "");
                    failed?.Invoke(responseData.Trim());
                }
                else
                {
                    // Used when the error text has no Constants.Message marker, so the callback
                    // still gets a message to show.
                    failed?.Invoke("Request was not successfully submitted. Do you want to try again?");
                }

                return null;
            }
        }
    }
}
