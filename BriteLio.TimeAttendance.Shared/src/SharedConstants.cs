/*
 * Gathers constants that name services, plus one integer report category and three setting names.
 * As const fields, the values are copied into calling assemblies at compile time, so a changed
 * value takes effect in a caller only after that caller is rebuilt.
 */
using System.Runtime.CompilerServices;

namespace BriteLio.TimeAttendance.Shared
{
    /// <summary>
    /// Values are literal service names, and several differ from their constant names;
    /// PayrollService, for example, holds "BriteLioService". Match on the value, not the constant
    /// name.
    /// </summary>
    public static class SharedConstants
    {
        /// <summary>
        /// Most values share one leading prefix, but several, such as PTOAccrualsService and the
        /// engine and payroll names, do not, so no single prefix covers every value.
        /// </summary>
        public const string NavigationService = "SYDEMEXNavigationService";
        public const string AuditTrailService = "SYDEMEXAuditTrailService";
        public const string DashboardService = "SYDEMEXDashboardService";
        public const string ScheduleService = "SYDEMEXScheduleService";
        public const string ClientAttachmentService = "SYDEMEXTimeAttendenceClientAttachmentService";
        public const string ScheduledJobService = "SYDEMEXScheduledJobService";
        public const string ClockOperationService = "SYDEMEXClockOperationService";
        public const string BillingService = "SYDEMEXBillingService";

        public const string NotificationService = "SYDEMEXNotificationService";
        public const string SelfServiceService = "SYDEMEXSelfServiceService";
        public const string PTOAccrualsService = "BDBPTOAccrualsService";

        public const string DivisionService = "SYDEMEXDivisionService";
        public const string EmployeeService = "SYDEMEXEmployeeService";

        public const string DivisionNavigationService = "SYDEMEXDivisionNavigationService";
        public const string EmployeeNavigationService = "SYDEMEXEmployeeNavigationService";
        public const string ReportNavigationService = "SYDEMEXReportNavigationService";
        public const string ReportService = "SYDEMEXReportService";
        public const string ReportDataSourcesService = "SYDEMEXReportDataSourcesService";

        public const string EmployeeValidationService = "SYDEMEXEmployeeValidationService";
        public const string DivisionValidationService = "SYDEMEXDivisionValidationService";
        public const string SecurityService = "SYDEMEXSecurityService";
        public const string TimeClockService = "SYDEMEXTimeClockServiceService";
        public const string TimeCardService = "SYDEMEXTimeCardService";
        public const string ApplicantTrackingService = "SYDEMEXApplicantTrackingService";
        public const string PayrollService = "BriteLioService";
        public const string ReportEngineService = "ReportEngine";

        public const string AutoSendToPayrollService = "AutoSendToPayrollService";


        /// <summary>
        /// The only int constant in the class; every other member is a string.
        /// </summary>
        public const int SalesReportsCategory = 100;


        public const string APIKey = "APIKEY"; 
        public const string ClientSecretKey = "ClientSecretKey";
        public const string APIAuthenticateAs = "AuthenticateAs";

        public const string PayrollEngineService = "BriteLioEngineService";
        public const string RawDataService = "SYDEMEXTimeClockRawDataService";
    }
}
