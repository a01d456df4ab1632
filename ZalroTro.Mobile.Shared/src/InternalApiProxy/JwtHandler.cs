using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Shared.InternalApiProxy
{
    /// <summary>
    /// Sits under ApiProxy's HttpClient: sends the kept JWT as "Authorization: Bearer" and the
    /// app's user agent, lets ServerTimeTool read the server's Date header, and raises
    /// HandleForceLogout when the server answers 401 to a call that carried the token.
    /// </summary>
    public class JwtHandler : DelegatingHandler
    {
        /// <summary>
        /// The token of the current session, or null when nobody is signed in.
        /// </summary>
        public static string JwtToken
        {
            get { return jwtToken; }
            set { jwtToken = value; }
        }

        private static string jwtToken;

        /// <summary>
        /// Set by the login screen; run once when the server ends the session.
        /// </summary>
        public static Func<Task> HandleForceLogout { get; set; }

        public JwtHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var token = JwtToken;
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue(Constants.Bearer, token);
            }

            if (!string.IsNullOrEmpty(GlobalContext.UserAgent))
            {
                request.Headers.TryAddWithoutValidation(Constants.UserAgent, GlobalContext.UserAgent);
            }

            ServerTimeTool.Instance.ProcessRequest(request);
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            ServerTimeTool.Instance.ProcessResponse(response);

            // The first 401 of a session forgets its token and ends it once; a token that a later
            // login has already replaced is left alone. A 401 from a two-factor code check answers
            // the code (ValidateUserErrorResponse), not the session.
            if (response.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(token)
                && !IsCodeCheck(request.RequestUri)
                && Interlocked.CompareExchange(ref jwtToken, null, token) == token)
            {
                var handler = HandleForceLogout;
                if (handler != null)
                {
                    await handler().ConfigureAwait(false);
                }
            }

            return response;
        }

        private static readonly string[] CodeChecks = { "/SendMultiFactorCode", "/ValidateMultiFactorCode", "/ValidateMidSessionMultiFactorCode" };

        private static bool IsCodeCheck(Uri uri)
        {
            var path = uri?.AbsolutePath ?? "";
            foreach (var check in CodeChecks)
            {
                if (path.EndsWith(check, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
