/*
 * Builds what the chatbot screen needs: a display first name and a URL carrying an authenticated
 * token. The token is cached in the static CbToken and shared by every caller, so it is fetched
 * again only when missing or when it contains Constants.UserId. The URL base then depends on
 * whether ApiProxy's BaseUrl points at the dev environment.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ChatBotTask
    {
        public static ChatBotToken CbToken;
        /// <summary>
        /// Takes the first space-separated word of UserFullName, e.g. "Ana B" gives "Ana" and "Ana"
        /// stays "Ana"; if that yields nothing, the employee record's FirstName is used, and an
        /// empty string comes back when both fail.
        /// </summary>
        public static async Task<string> GetName()
        {
            string name = string.Empty;
            if (GlobalContext.PresentationManager != null && GlobalContext.PresentationManager.UserFullName != null)
            {
                var fullName = GlobalContext.PresentationManager.UserFullName;
                if (!string.IsNullOrWhiteSpace(fullName))
                {
                    var splits = fullName.Split(' ');
                    if (splits.Count() > 1)
                    {
                        name += splits[0]; //don't need last initial
                    }
                    else
                    {
                        name += fullName;
                    }
                }
            }
            
            if (string.IsNullOrWhiteSpace(name))
            {
                Employee emp = await EmployeeTask.GetEmployeeInfo().ConfigureAwait(false);
                if (emp != null)
                {
                    name = emp.FirstName;
                }
            }
            return name;
        }

        public static async Task<string> FetchChatbotURLToken()
        {
            string token = String.Empty;
            try
            {
                ApiProxy proxy = new ApiProxy();
                var divisionId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                token = await proxy.MobileParamStore_FetchChatbotURLTokenAsync(divisionId).ConfigureAwait(false);
            }
            catch (System.Exception)
            {
                // Any failure becomes an empty token string, which GetChatBotUrl still passes to
                // ChatbotTokenAuthentication.
                return "";
            }
            return token;
        }

        public static async Task<string> GetChatBotUrl()
        {
            if (CbToken == null || CbToken.Token == null || CbToken.Token.Contains(Constants.UserId))
            {
                var result = await FetchChatbotURLToken().ConfigureAwait(false);
                CbToken = await new ApiProxy().ChatbotTokenAuthentication(result).ConfigureAwait(false);
            }
            
            // Matched by substring on the base URL.
            if (new ApiProxy().BaseUrl.Contains(Constants.Env_app_dev))
            {
                return Constants.URL_Chatbot_Dev + CbToken.Token;
            }
            return Constants.URL_Chatbot + CbToken.Token;
        }
    }
}
