/*
 * Splits a qualified user name into user and company parts, and picks an environment-specific
 * consent URL based on the API base URL.
 */
using System;
using System.Linq;
using ZalroTro.Mobile.Shared.InternalApiProxy;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class UserHelper
    {
        public static Tuple<string, string> GetUserAndCompany()
        {
            return GetUserAndCompany(GlobalContext.UserName);
        }

        public static Tuple<string, string> GetUserAndCompany(string username)
        {
            // The company is the text after the last Constants._At, and the user is everything
            // before it. So "aXbXc" with separator X gives ("aXb", "c"). A name without the
            // separator makes Remove(-1) throw.
            string companyName =
                username.Split(new[] { Constants._At }, StringSplitOptions.None).Last();
            string cleanUsername = username.Remove(username.LastIndexOf(Constants._At));

            return new Tuple<string, string>(cleanUsername, companyName);
        }
        public static string GetEnvironmentW2ConsentLink()
        {
            string baseUrl = new ApiProxy().BaseUrl;

            string w2Url = "";
            // The checks run in order, and any base URL that matches neither marker falls back to
            // the production URL.
            if (baseUrl.Contains("app.dev"))
            {
                w2Url = Constants.URLDev_W2;
            }
            else if (baseUrl.Contains("appdev2"))
            {
                w2Url = Constants.URLAppdev2_W2;
            }
            else
            {
                w2Url = Constants.URLProd_W2;
            }
            return w2Url;
        }
    }
}
