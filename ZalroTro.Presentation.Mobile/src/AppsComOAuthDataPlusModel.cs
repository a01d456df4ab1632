/*
 * Extends AppsComOAuthDataModel with a company ID, access token, access secret and OpenID string.
 */
namespace ZalroTro.Presentation.Mobile {
    public class AppsComOAuthDataPlusModel : AppsComOAuthDataModel
    {
        public string CompanyId { get; set; }

        public string AccessToken { get; set; }

        public string AccessSecret { get; set; }

        public string OpenID { get; set; }
    }
}
