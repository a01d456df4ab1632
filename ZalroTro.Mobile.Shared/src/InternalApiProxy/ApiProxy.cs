using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.InternalApiProxy
{
    /// <summary>
    /// The REST client the app creates with new ApiProxy(): a Client whose base URL is the one
    /// server setting, over one shared HttpClient whose JwtHandler sends the kept JWT. A sign-in
    /// keeps the token it returns, since the callers drop it; logging out forgets it.
    /// </summary>
    public class ApiProxy : Client
    {
        /// <summary>
        /// The environment variable that names the back end, a base URL ending in '/'.
        /// </summary>
        public const string ServerSetting = "ZALROTRO_SERVER";

        public const string DefaultServer = "https://webservice.timekeeping.example/ZalroTro/";

        private static readonly HttpClient SharedHttpClient = new HttpClient(new JwtHandler(new HttpClientHandler()));

        public ApiProxy() : base(ServerUrl, SharedHttpClient)
        {
        }

        /// <summary>
        /// The value of ZALROTRO_SERVER, or the default host when it is unset or blank.
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                var server = Environment.GetEnvironmentVariable(ServerSetting);
                return string.IsNullOrWhiteSpace(server) ? DefaultServer : server.Trim();
            }
        }

        public override async Task<JwtResult> MobileAppJwt_PostLoginAsync(JwtCredentials creds, CancellationToken cancellationToken)
        {
            // A new login does not carry the previous session's token.
            JwtHandler.JwtToken = null;
            var result = await base.MobileAppJwt_PostLoginAsync(creds, cancellationToken).ConfigureAwait(false);
            JwtHandler.JwtToken = result?.JwtToken;
            return result;
        }

        public override async Task<JwtResult> GoogleSignIn_SignInExistingAsync(SignInArg arg, CancellationToken cancellationToken)
        {
            JwtHandler.JwtToken = null;
            var result = await base.GoogleSignIn_SignInExistingAsync(arg, cancellationToken).ConfigureAwait(false);
            JwtHandler.JwtToken = result?.JwtToken;
            return result;
        }

        // The app's older screens call these operations in the earlier API shape: without the
        // trailing divisionID (the server then uses the signed-in user's own division) and with
        // DateTimeOffset dates.

        public Task<AccrualBalance> EmployeePTOAccrual_GetBalanceForEmployeeAsync(int employeeID, int absencePolicyID) => EmployeePTOAccrual_GetBalanceForEmployeeAsync(employeeID, absencePolicyID, null);

        public Task<List<LiveStatusEntry>> LiveStatus_GetAsync() => LiveStatus_GetAsync((int?)null);

        public Task<EmployeePunchImageResponse> EmployeePunchImage_GetAsync(Guid id) => EmployeePunchImage_GetAsync(id, null);

        public Task<EmployeePayHistoryGetResponse> EmployeePayHistory_GetAsync(int? employeeID, DateTimeOffset? startDate, DateTimeOffset? endDate, DateTimeOffset? lastUpdated) => EmployeePayHistory_GetAsync(employeeID, startDate?.UtcDateTime, endDate?.UtcDateTime, lastUpdated?.UtcDateTime, null);

        public Task<EmployeeDependentGetResponse> EmployeeDependent_GetAsync(int? employeeID, DateTimeOffset? lastUpdated) => EmployeeDependent_GetAsync(employeeID, lastUpdated?.UtcDateTime, CancellationToken.None);

        public Task<EmployeeCompensationGetResponse> EmployeeCompensation_GetAsync(int? employeeID, DateTimeOffset? lastUpdated) => EmployeeCompensation_GetAsync(employeeID, lastUpdated?.UtcDateTime, CancellationToken.None);

        public Task<EmployeeTaxGetResponse> EmployeeTax_GetAsync(int? employeeID, DateTimeOffset? lastUpdated) => EmployeeTax_GetAsync(employeeID, lastUpdated?.UtcDateTime, null);

        public Task<UserTask> UserTasks_GetAsync(int userTaskID) => UserTasks_GetAsync(userTaskID, null);

        public Task<bool> UserTasks_DeleteAsync(int userTaskID) => UserTasks_DeleteAsync(userTaskID, null);

        public Task<UserTask> UserTasks_PutAsync(UserTask userTask) => UserTasks_PutAsync(userTask, null);

        public Task<int> UserTasks_TaskCountAsync() => UserTasks_TaskCountAsync((int?)null);

        public Task<List<LookupEntity>> DashboardAnnouncement_GetAsync() => DashboardAnnouncement_GetAsync((int?)null);

        public Task<int> DashboardAnnouncement_AnnouncementCountAsync() => DashboardAnnouncement_AnnouncementCountAsync((int?)null);

        public Task<EmployeeEmergencyContactGetResponse> EmployeeEmergencyContact_GetAsync(int? employeeID, DateTimeOffset? lastUpdated) => EmployeeEmergencyContact_GetAsync(employeeID, lastUpdated?.UtcDateTime, null);

        public Task<EmployeeContact> EmployeeEmergencyContact_PutAsync(EmployeeContact emergencyContact, int? employeeID) => EmployeeEmergencyContact_PutAsync(emergencyContact, employeeID, null);

        public override async Task<bool> Logout_PostAsync(CancellationToken cancellationToken)
        {
            try
            {
                return await base.Logout_PostAsync(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                JwtHandler.JwtToken = null;
            }
        }
    }
}
