/*
 * Gathers the app's fixed strings as public static fields read through the type name: punctuation
 * and markup fragments, key names, display labels, MIME types, HTTP header parts, URL prefixes,
 * contact details and locale tags. Every field except SupervisorSearchEmployeeNumber is static
 * readonly, so callers read its value from this assembly at run time; that one is a const and is
 * copied into each caller when it compiles. Nothing here computes or checks anything, so a value
 * matters only through code that compares, joins or looks up with it, and editing one changes what
 * that code matches. Equality with == is ordinal and case-sensitive, so fields whose values differ
 * only in case are distinct keys.
 */
using System;
namespace ZalroTro.Mobile.Shared
{
	/// <summary>
	/// Not declared static, so it can be instantiated, but every member is static, so an instance
	/// gives no access to any of them.
	/// </summary>
	public class Constants
	{
        /// <summary>
        /// Names that start with an underscore hold punctuation or short fragments for building
        /// text; this one is a single space, so "A" + _ + "B" yields "A B".
        /// </summary>
        public static readonly string _ = " ";
        public static readonly string _Asterisk = "*";
        public static readonly string _At = "@";
        /// <summary>
        /// Opening and closing HTML bold tags; text placed between them, as _BoldOpenTag + s +
        /// _BoldClosTag, renders bold only where the receiving view interprets HTML.
        /// </summary>
        public static readonly string _BoldOpenTag = "<b>";
        public static readonly string _BoldClosTag = "</b>";
        /// <summary>
        /// Literal braces; in an interpolated or composite format string a brace must be doubled,
        /// so inserting these as argument values avoids that escaping.
        /// </summary>
        public static readonly string _CBOpen = "{";
        public static readonly string _CBClos = "}";
        /// <summary>
        /// A single non-ASCII character, so the source file has to be saved in an encoding that
        /// keeps it, and its UTF-8 form is three bytes long.
        /// </summary>
        public static readonly string _Checkmark = "✔";
        public static readonly string _Colon = ":";
        /// <summary>
        /// Carries a space on each side, unlike _Minus, so "9:00" + _Dash_ + "5:00" gives "9:00 -
        /// 5:00".
        /// </summary>
        public static readonly string _Dash_ = " - ";
        public static readonly string _Dollar = "$"; 
        public static readonly string _Exclamation = "!";
        /// <summary>
        /// Starts with a dot so it is appended straight onto another name with no separator added.
        /// </summary>
        public static readonly string _Fileprovider = ".fileprovider";
        public static readonly string _Minus = "-"; 
        /// <summary>
        /// _None is lower case inside braces and None is capitalised with no braces, so neither
        /// value equals the other.
        /// </summary>
        public static readonly string _None = "{none}";
        public static readonly string None = "None";
        /// <summary>
        /// A bare line feed, not Environment.NewLine, which on Windows is a carriage return plus
        /// line feed.
        /// </summary>
        public static readonly string _NewLine = "\n";
        public static readonly string _ParenOpen = "(";
        public static readonly string _ParenClos = ")"; 
        public static readonly string _Pound = "#";
        /// <summary>
        /// Extensions include their leading dot: "report" + _PDF gives "report.pdf"; adding another
        /// dot yourself produces "report..pdf".
        /// </summary>
        public static readonly string _PDF = ".pdf";
        public static readonly string _Percent = "%";
        public static readonly string _Plus = "+";
        public static readonly string _PNG = ".png";
        /// <summary>
        /// Capital letter X as a one-character string, not a char.
        /// </summary>
        public static readonly string _X = "X"; 

        /// <summary>
        /// From here the names run mostly in alphabetical order and most values repeat the field
        /// name; where a value differs, as with EmployeeTimeSheet, the value is what comparisons
        /// and lookups see.
        /// </summary>
        public static readonly string About = "About";
        public static readonly string AbsenceBalance = "AbsenceBalance";
        public static readonly string AbsencePolicyID = "AbsencePolicyID";
        public static readonly string AbsenceRequests = "AbsenceRequests";
        public static readonly string AbsenceTypeName = "AbsenceTypeName";
        /// <summary>
        /// Lower case, unlike most keys in this class; several others, such as Content, Data, File
        /// and Tag, are also lower case and must be matched in that exact form.
        /// </summary>
        public static readonly string Accept = "accept";
        public static readonly string ActivePayrollObject = "ActivePayrollObject";
        public static readonly string Activity = "Activity";
        public static readonly string Administrator = "Administrator";
        /// <summary>
        /// Postal address kept as two display lines, first then second, rather than one string with
        /// an embedded line break.
        /// </summary>
        public static readonly string Address_L1 = "100 Example Street, Suite 1";
        public static readonly string Address_L2 = "Springfield, ST 00000";
        public static readonly string All = "All";
        public static readonly string AppCenter_Android = "<APPCENTER_ANDROID_APP_SECRET>";
        /// <summary>
        /// MIME types in type/subtype form, as used in Content-Type and Accept headers;
        /// application/geo+json is the registered GeoJSON type, and the msword and vnd.ms-excel
        /// types name the older binary Office formats.
        /// </summary>
        public static readonly string Application_Geo_JSON = "application/geo+json";
        public static readonly string Application_JSON = "application/json";
        public static readonly string Application_PDF = "application/pdf";
        public static readonly string Application_MSWord = "application/msword";
        public static readonly string Application_VND_Excel = "application/vnd.ms-excel";
        public static readonly string ApproveAbsenceRequest = "ApproveAbsenceRequest";
        public static readonly string Approve = "Approve";
        /// <summary>
        /// Holds the same text as EmployeeExpenseControl; the two are separate fields, so changing
        /// one leaves the other as it is.
        /// </summary>
        public static readonly string ApproveEmployeeExpense = "ApproveEmployeeExepense";
        public static readonly string approvebuttonbottomstroke = "approvebuttonbottomstroke";
        public static readonly string AvailabilityToEdit = "AvailabilityToEdit";
        /// <summary>
        /// Authorization scheme name with no trailing space; a header value is built as Bearer + _
        /// + token, since the scheme and token must be separated by one space.
        /// </summary>
        public static readonly string Bearer = "Bearer";
        public static readonly string Benefits = "Benefits";
        public static readonly string blueactivebubble = "blueactivebubble";
        public static readonly string bluebuttonbottomstroke = "bluebuttonbottomstroke";
        public static readonly string buttonbottomstroke = "buttonbottomstroke";
        /// <summary>
        /// HTTP header name, paired with NoCache as its value; header names are matched
        /// case-insensitively in HTTP, so the lower-case form is accepted.
        /// </summary>
        public static readonly string CacheControl = "cache-control";
        public static readonly string CalendarIconClicked = "CalendarIconClicked";
        /// <summary>
        /// Full dotted key rather than a short name; an extras lookup matches only on this exact
        /// string.
        /// </summary>
        public static readonly string CAMERA_FACING = "android.intent.extras.CAMERA_FACING";
        public static readonly string CapturedPhoto = "CapturedPhoto";
        public static readonly string CapturedPhotoBitmap = "CapturedPhotoBitmap";
        public static readonly string CaughtException = "CaughtException";
        /// <summary>
        /// Short keys CC1 to CC5 sit alongside CostCenter1 to CostCenter5 further down; the two
        /// sets hold different text and are not interchangeable.
        /// </summary>
        public static readonly string CC1 = "CC1";
        public static readonly string CC2 = "CC2";
        public static readonly string CC3 = "CC3";
        public static readonly string CC4 = "CC4";
        public static readonly string CC5 = "CC5";
        public static readonly string Check = "Check";
        public static readonly string CheckDate = "CheckDate";
        public static readonly string CheckDetail = "CheckDetail";
        public static readonly string CheckHeaderID = "CheckHeaderID";
        public static readonly string CheckUserSession = "CheckUserSession";
        public static readonly string Child = "Child";
        public static readonly string ClassFucntion = "ClassFucntion";
        public static readonly string ClearActivity = "ClearActivity";
        public static readonly string Clocked_In = "Clocked In";
        public static readonly string Code = "Code";
        public static readonly string Color = "Color";
        public static readonly string ComesFromClass = "ComesFromClass";
        public static readonly string Company = "Company";
        public static readonly string CompanyDirectory = "CompanyDirectory";
        public static readonly string Confirmation = "Confirmation";
        public static readonly string Coordinates = "Coordinates";
        public static readonly string CopyOption = "CopyOption";
        public static readonly string CostCenter1 = "CostCenter1";
        public static readonly string CostCenter2 = "CostCenter2";
        public static readonly string CostCenter3 = "CostCenter3";
        public static readonly string CostCenter4 = "CostCenter4";
        public static readonly string CostCenter5 = "CostCenter5";
        public static readonly string Content = "content";
        public static readonly string CountryCode = "CountryCode";
        public static readonly string CurrentServerTime = "CurrentServerTime";
        public static readonly string CurrentScreen = "CurrentScreen";
        public static readonly string CurrentTime = "CurrentTime";
        public static readonly string DailyDetails = "DailyDetails";
        public static readonly string Data = "data";
        public static readonly string Date = "Date";
        public static readonly string DateTime = "DateTime";
        public static readonly string DayCopy = "DayCopy";
        public static readonly string Decline = "Decline";
        public static readonly string Default = "Default";
        public static readonly string DependentRecordId = "DependentRecordId";
        public static readonly string Description = "Description";
        public static readonly string DeviceLanguage = "DeviceLanguage";
        public static readonly string DisplayPayroll = "DisplayPayroll";
        /// <summary>
        /// Fixed mask of four asterisks after the dollar sign, so 12.50 and 1234.00 both show as
        /// "$****" whatever number of digits the amount has.
        /// </summary>
        public static readonly string DollarAmountMasked = "$****";
        public static readonly string DomesticPartner = "DomesticPartner";
        public static readonly string Edit = "Edit";
        public static readonly string EditMobileSchedule = "EditMobileSchedule";
        /// <summary>
        /// Two contact addresses, one general and one for support; both are plain text with no
        /// mailto scheme.
        /// </summary>
        public static readonly string Email_Info = "info@timeclock.example";
        public static readonly string Email_Support = "support@timeclock.example";
        public static readonly string EmergencyContact = "EmergencyContact";
        public static readonly string EmergencyContactViewType = "EmergencyContactViewType";
        public static readonly string Employee = "Employee";
        /// <summary>
        /// Value differs from the field name and ends in View, as do EmployeeExpenseAddress and
        /// EmployeeRequestsAddress; the matching Control fields hold Approve-prefixed names
        /// instead.
        /// </summary>
        public static readonly string EmployeeAbsenceRequestsAddress = "ITImeClockAbsenceRequestsView";
        public static readonly string EmployeeContacts = "EmployeeContacts";
        public static readonly string EmployeeDependedID = "EmployeeDependedID";
        public static readonly string EmployeeDependent = "EmployeeDependent";
        public static readonly string EmployeeDependentModel = "EmployeeDependentModel";
        public static readonly string EmployeeDependents = "EmployeeDependents";
        public static readonly string EmployeeDependentViewType = "EmployeeDependentViewType";
        public static readonly string EmployeeDirectDeposit = "EmployeeDirectDeposit";
        public static readonly string EmployeeDirectDepositID = "EmployeeDirectDepositID";
        public static readonly string EmployeeDirectDepositView = "EmployeeDirectDepositView";
        public static readonly string EmployeeExpense = "EmployeeExpense";
        public static readonly string EmployeeExpenseAddress = "ITImeClockExpenseRequestsView";
        public static readonly string EmployeeExpenseControl = "ApproveEmployeeExepense";
        public static readonly string EmployeeExpenseId = "EmployeeExpenseId";
        public static readonly string EmployeeFilter = "EmployeeFilter";
        public static readonly string EmployeeID = "EmployeeID";
        public static readonly string EmployeeList = "EmployeeList";
        public static readonly string EmployeeListAdd = "EmployeeListAdd";
        public static readonly string EmployeeListSearchBy = "EmployeeListSearchBy";
        public static readonly string EmployeeName = "EmployeeName";
        public static readonly string EmployeePayHistory = "EmployeePayHistory";
        public static readonly string EmployeePayrollFormID = "EmployeePayrollFormID";
        public static readonly string EmployeeRequestsAddress = "IEmployeeRequestsView";
        public static readonly string EmployeeRequestsControl = "ApproveEmployeeRequest";
        /// <summary>
        /// Value is MobileTimeSheet, not the field name; SupervisorTimeSheet likewise holds
        /// TimeSheetDay.
        /// </summary>
        public static readonly string EmployeeTimeSheet = "MobileTimeSheet";
        public static readonly string EmployeeTax = "EmployeeTax";
        public static readonly string EmployeeTaxCodes = "EmployeeTaxCodes";
        /// <summary>
        /// EmployeeTaxId and EmployeeTaxID differ only in the case of the last letter, and each
        /// value keeps its own casing, so they are two distinct keys.
        /// </summary>
        public static readonly string EmployeeTaxId = "EmployeeTaxId";
        public static readonly string EmployeeTaxID = "EmployeeTaxID";
        /// <summary>
        /// Key names ending in JsonList; the fields name a key and carry no JSON themselves.
        /// </summary>
        public static readonly string EmployeesRequestedForCoverJsonList = "EmployeesRequestedForCoverJsonList";
        public static readonly string EmployeesRequestedForTradeJsonList = "EmployeesRequestedForTradeJsonList";
        public static readonly string EndDate = "EndDate";
        public static readonly string EndTime = "EndTime";
        public static readonly string Enrollment = "Enrollment";
        /// <summary>
        /// Host fragments for the two environments whose W2 addresses appear below; the same
        /// fragments open the hosts in URLDev_W2 and URLAppdev2_W2, so renaming an environment
        /// means editing both places.
        /// </summary>
        public static readonly string Env_app_dev = "app.dev";
        public static readonly string Env_appdev2 = "appdev2";
        public static readonly string EnumConfirmation = "EnumConfirmation";
        public static readonly string EnumWithDescriptionList = "EnumWithDescriptionList";
        public static readonly string Error = "Error";
        public static readonly string ExistingDependent = "ExistingDependent";
        public static readonly string ExistingExpense = "ExistingExpense";
        public static readonly string ExpenseRequests = "ExpenseRequests";
        public static readonly string Expenses = "Expenses";
        public static readonly string ExportType = "ExportType";
        public static readonly string Extras = "Extras";
        public static readonly string False = "False";
        public static readonly string Federal_Withholding = "Federal Withholding";
        public static readonly string File = "file";
        /// <summary>
        /// Zalrotrophoto and ZalroTroSettings sit out of alphabetical order. The ZalroTroSettings
        /// value has no trailing "s", unlike its field name.
        /// </summary>
        public static readonly string Zalrotrophoto = "zalrotrophoto";
        public static readonly string ZalroTroSettings = "ZalroTroSetting";
        public static readonly string FingerprintUser = "FingerprintUser";
        public static readonly string FinishProcess = "FinishProcess";
        public static readonly string FirstTime = "FirstTime";
        public static readonly string ForcePaycard = "ForcePaycard";
        public static readonly string Fragment = "Fragment";
        public static readonly string From = "From";
        public static readonly string FromClass = "FromClass";
        public static readonly string GeneralRequests = "GeneralRequests";
        /// <summary>
        /// HTTP method names; methods are case-sensitive in HTTP, so these must stay upper case.
        /// </summary>
        public static readonly string GET = "GET";
        public static readonly string GoogleSignInUser = "GoogleSignInUser";
        /// <summary>
        /// Lower-case value, as are Network and Passive further down; a location provider name
        /// compared against these must use that exact casing.
        /// </summary>
        public static readonly string GPS = "gps";
        public static readonly string GroupSelected = "GroupSelected";
        public static readonly string HideDateRow = "HideDateRow";
        public static readonly string HideEmpSelector = "HideEmpSelector";
        public static readonly string HOME = "HOME";
        public static readonly string homemenubuttonbottomstroke = "homemenubuttonbottomstroke";
        public static readonly string Hourly = "Hourly";
        public static readonly string Hours = "Hours";
		public static readonly string ID = "ID";
        public static readonly string Image = "Image";
        /// <summary>
        /// Wildcard MIME type matching any image subtype, such as image/png or image/jpeg.
        /// </summary>
        public static readonly string Image_SA = "image/*";
        public static readonly string ImageString = "ImageString";
        public static readonly string In = "In";
        public static readonly string inactivegraybubble = "inactivegraybubble";
        /// <summary>
        /// Message text rather than a key; code that matches server or error text against these
        /// fields needs the exact wording, spacing and casing.
        /// </summary>
        public static readonly string IncorrectCredentials = "Incorrect Credentials";
        public static readonly string InternalEmployee = "InternalEmployee";
        public static readonly string IReportListView = "IReportListView";
        public static readonly string ISelfServiceTaxWithholding = "ISelfServiceTaxWithholding";
        public static readonly string IsAdd = "IsAdd";
        public static readonly string IsAvailabilityAdd = "IsAvailabilityAdd";
        public static readonly string IsCopy = "IsCopy";
        public static readonly string IsEdit = "IsEdit";
        public static readonly string IsOldAvailability = "IsOldAvailability";
        public static readonly string IsView = "IsView";
        public static readonly string ItemData = "ItemData";
        public static readonly string ItemID = "ItemID";
        /// <summary>
        /// Out of alphabetical order among the Is keys; search the whole class for a value before
        /// adding a field that may already exist.
        /// </summary>
        public static readonly string SaveEmployeeDirectDeposits = "SaveEmployeeDirectDeposits";
        public static readonly string InvalidSession = "Invalid session";
        public static readonly string InvokedFrom = "InvokedFrom";
        public static readonly string IsSupervisor = "IsSupervisor";
        public static readonly string Job = "Job";
        public static readonly string Label = "Label";
        public static readonly string Language = "Language";
        public static readonly string Location = "Location";
        public static readonly string LoggedBefore = "LoggedBefore";
        public static readonly string Logs = "Logs";
        public static readonly string Menu = "Menu";
        public static readonly string Message = "Message";
        public static readonly string MobileSchedule = "MobileSchedule";
        public static readonly string Mobile = "Mobile";
        public static readonly string Month = "Month";
        public static readonly string MonthCopy = "MonthCopy";
        public static readonly string MultiFactorTrustDevice = "MultiFactorTrustDevice";
        public static readonly string MyOpenShiftJson = "MyOpenShiftJson";
        public static readonly string MyApplication = "MyApplication";
        public static readonly string MySchedule = "MySchedule";
        public static readonly string My_Team = "My Team";
        public static readonly string MFACode = "MFACode";
        public static readonly string Name = "Name";
        /// <summary>
        /// Same text as the name of WebExceptionStatus.NameResolutionFailure, so that enum value's
        /// ToString() result equals this string.
        /// </summary>
        public static readonly string NameResolutionFailure = "NameResolutionFailure";
        public static readonly string Network = "network";
        public static readonly string NewAddProcess = "NewAddProcess";
        public static readonly string NoCache = "no-cache";
        /// <summary>
        /// Field names with an underscore between words, as here and in My_Team and Time_Off, hold
        /// a space at that point; the joined twin NoPunch holds NoPunch with no space.
        /// </summary>
        public static readonly string No_Punch = "No Punch";
        public static readonly string NoPunch = "NoPunch";
        public static readonly string No_Group = "No Group";
        /// <summary>
        /// This value and NotValidCredentials on the next line differ by one letter, so text equal
        /// to one never matches the other.
        /// </summary>
        public static readonly string NotValidCredntials = "Not Valid Credntials";
        public static readonly string NotValidCredentials = "Not Valid Credentials";
        public static readonly string Note = "Note";
        /// <summary>
        /// Numbers held as strings, not integers: Num_25 + Num_5 concatenates to "255", and
        /// arithmetic needs int.Parse first, e.g. int.Parse(Num_24) gives 24.
        /// </summary>
        public static readonly string Num_0 = "0";
        public static readonly string Num_1 = "1";
        public static readonly string Num_5 = "5";
        public static readonly string Num_10 = "10";
        public static readonly string Num_12 = "12";
        public static readonly string Num_20 = "20";
        public static readonly string Num_24 = "24";
        public static readonly string Num_25 = "25";
        public static readonly string Num_50 = "50";
        public static readonly string Num_100 = "100";
        public static readonly string Num_200 = "200";
        public static readonly string Num_400 = "400";
        public static readonly string Out = "Out";
        public static readonly string ParentPosition = "ParentPosition";
        public static readonly string Passive = "passive";
        public static readonly string Password = "Password";
        public static readonly string PayCalendar = "PayCalendar";
        public static readonly string PayCalendarDetail = "PayCalendarDetail";
        public static readonly string PayCalendarDetailRecordType = "PayCalendarDetailRecordType";
        public static readonly string PayEntryDetail = "PayEntryDetail";
        public static readonly string PayEntryHeader = "PayEntryHeader";
        public static readonly string PayEntryID = "PayEntryID";
		/// <summary>
		/// Display label with a space, distinct from keys like EmployeePayHistory.
		/// </summary>
		public static readonly string Pay_History = "Pay History";
		public static readonly string PayOnDemand = "Pay On-Demand";
        public static readonly string PayrollID = "PayrollID";
        public static readonly string PayOnDemandModual = "PayOnDemandModual";
        public static readonly string PayrollForms = "PayrollForms";
        public static readonly string PayrollList = "PayrollList";
        public static readonly string PayrollModual = "PayrollModual";
        /// <summary>
        /// Request status words Pending, Denied and Approved are capitalised; Denied and Approved
        /// sit near the end of the class, out of order.
        /// </summary>
        public static readonly string Pending = "Pending";
        public static readonly string PeriodBegin = "PeriodBegin";
        public static readonly string PeriodEnd = "PeriodEnd";
        /// <summary>
        /// Phone numbers stored as dash-separated display text, not digits only.
        /// </summary>
        public static readonly string Phone_Fax = "1-888-555-0101";
        public static readonly string Phone_TollFree = "1-800-555-0100";
        public static readonly string PhoneNumber = "PhoneNumber";
        public static readonly string PhotoPreviewAction = "PhotoPreviewAction";
        public static readonly string PhotoToDelete = "PhotoToDelete";
        public static readonly string PODModel = "PODModel";
        public static readonly string POST = "POST";
        public static readonly string Preferences = "Preferences";
        public static readonly string PresentationManger = "PresentationManger";
        public static readonly string Profile = "Profile";
        public static readonly string Punch = "Punch";
        public static readonly string PunchID = "PunchID";
        public static readonly string PunchObject = "PunchObject";
        public static readonly string PunchType = "PunchType";
        public static readonly string Q1 = "Q1";
        public static readonly string Q2 = "Q2";
        public static readonly string Q3 = "Q3";
        public static readonly string Q4 = "Q4";
        public static readonly string QLEToEdit = "QLEToEdit";
        /// <summary>
        /// Remember and RememberMe, near the end of the class, are separate keys with different
        /// values.
        /// </summary>
        public static readonly string Remember = "Remember";
        public static readonly string ReportsModual = "ReportsModual";
        public static readonly string RequestCode = "RequestCode";
        public static readonly string Requests = "Requests";
        public static readonly string RequestStatus = "RequestStatus";
        public static readonly string ResumePayroll = "ResumePayroll";
        public static readonly string Result = "Result";
        public static readonly string SchedColor = "SchedColor";
        public static readonly string Schedule = "Schedule";
        public static readonly string ScheduleColor = "ScheduleColor";
        public static readonly string ScheduleCostCenters = "ScheduleCostCenters";
        public static readonly string ScheduleCoverRequest = "ScheduleCoverRequest";
        public static readonly string Scheduled = "Scheduled";
        public static readonly string ScheduleID = "ScheduleID";
        public static readonly string ScheduleModel = "ScheduleModel";
        public static readonly string ScheduleObj = "ScheduleObj";
        public static readonly string ScheduleTradeRequest = "ScheduleTradeRequest";
        public static readonly string Selected = "Selected";
        public static readonly string SelectedCompany = "SelectedCompany";
        public static readonly string SelectedDate = "SelectedDate";
        public static readonly string SelectedEmployeeID = "SelectedEmployeeID";
        public static readonly string SelectedEmps = "SelectedEmps";
        /// <summary>
        /// Settings keys; the value of SettingclockTerminal keeps its lower-case c, so it must be
        /// written exactly that way.
        /// </summary>
        public static readonly string SettingclockTerminal = "SettingclockTerminal";
        public static readonly string SettingHourFormat = "SettingHourFormat";
        public static readonly string SettingMinutesFormat = "SettingMinutesFormat";
        public static readonly string SettingQuickPunch = "SettingQuickPunch";
        public static readonly string ShiftCount = "ShiftCount";
        public static readonly string Signature64 = "Signature64";
        public static readonly string SignedInCompany = "SignedInCompany";
        public static readonly string Spouse = "Spouse";
        public static readonly string StartDate = "StartDate";
        public static readonly string StartTime = "StartTime";
        public static readonly string SuccessfulPunch = "Successful punch";
        public static readonly string Supervisor = "Supervisor";
        /// <summary>
        /// The Supervisor screen fields from here hold values unlike their names: SupervisorApprove
        /// holds SupervisorTimeCardApprove, and the Daily, Punch and Review fields share the
        /// SupervisorEmployeeList prefix.
        /// </summary>
        public static readonly string SupervisorApprove = "SupervisorTimeCardApprove";
        public static readonly string SupervisorDaily = "SupervisorEmployeeListDay";
        public static readonly string SupervisorPunch = "SupervisorEmployeeListPunch";
        public static readonly string SupervisorReview = "SupervisorEmployeeListReview";
        public static readonly string SupervisorSchedule = "SupervisorSchedule";
        /// <summary>
        /// The only const in the class: its value is compiled into every caller, so changing it
        /// needs those callers rebuilt, and unlike the static readonly fields it can be used in
        /// switch case labels and attribute arguments.
        /// </summary>
        public const string SupervisorSearchEmployeeNumber = "Employee #";
        public static readonly string SupervisorTimeSheet = "TimeSheetDay";
        public static readonly string SwaggerAvailabilityJson = "SwaggerAvailabilityJson";
        public static readonly string Tag = "tag";
        public static readonly string Task = "Task";
        public static readonly string Tax = "Tax";
        public static readonly string Tax_Forms = "Tax Forms";
        public static readonly string TaxRateList = "TaxRateList";
        /// <summary>
        /// Plain-text MIME types; text/csv for comma-separated files and text/plain for unformatted
        /// text.
        /// </summary>
        public static readonly string Text_CSV = "text/csv";
        public static readonly string Text_Plain = "text/plain";
        public static readonly string TheirSchedule = "TheirSchedule";
        public static readonly string Time_Card = "Time Card";
        public static readonly string TimeClockSchedule = "TimeClockSchedule";
        public static readonly string TimeInLayout = "TimeInLayout";
        public static readonly string TimeOff = "TimeOff";
        public static readonly string Time_Off = "Time Off";
        public static readonly string TimeOutLayout = "TimeOutLayout";
        public static readonly string TopLable = "TopLable";
        public static readonly string TopTitle = "TopTitle";
        public static readonly string TotalCash = "TotalCash";
        public static readonly string TotalHours = "TotalHours";
        public static readonly string TouchIDLogin = "TouchIDLogin";
        public static readonly string TouchIDUser = "TouchIDUser";
        public static readonly string TradeWithScheds = "TradeWithScheds";
        public static readonly string Transfer = "Transfer";
        /// <summary>
        /// Lower case, while False above is capitalised: true.ToString() returns "True", which does
        /// not equal this under ==, although bool.Parse accepts both casings.
        /// </summary>
        public static readonly string True = "true";
        public static readonly string Type = "Type";
        public static readonly string TypeToChange = "TypeToChange";
        public static readonly string UpdatedEmergencyContactRecord = "UpdatedEmergencyContactRecord";
        public static readonly string UpsertInternalEmployees = "UpsertInternalEmployees";
        /// <summary>
        /// Ends with an open query parameter, so input is appended directly; it needs escaping
        /// first, for example with Uri.EscapeDataString, because a space or &amp; would otherwise
        /// split the query.
        /// </summary>
        public static readonly string URL_AutocompleteGoogle = "https://maps.googleapis.com/maps/api/place/autocomplete/json?input=";
        /// <summary>
        /// Development and production prefixes that differ only in host, both ending in an open
        /// token parameter that the caller completes.
        /// </summary>
        public static readonly string URL_Chatbot_Dev = "https://chatbot.dev.timeclock.example?token=";
        public static readonly string URL_Chatbot = "https://chatbot.timeclock.example?token=";
        /// <summary>
        /// Has no query string, unlike the autocomplete prefix, so parameters added to it start
        /// with ?.
        /// </summary>
        public static readonly string URL_Geocoding = "https://maps.googleapis.com/maps/api/geocode/json";
        public static readonly string URL_Help = "https://help.timeclock.example/en/collections/mobile";
        /// <summary>
        /// A bare host with no scheme, unlike the other URL fields, so it is not an absolute URI by
        /// itself.
        /// </summary>
        public static readonly string URL_Main = "www.timeclock.example";
        /// <summary>
        /// Ends in ?id= like URL_PlayStoreApp; one uses a custom market scheme and the other https,
        /// and both expect an application id appended.
        /// </summary>
        public static readonly string URL_Market = "market://details?id=";
        public static readonly string URL_ProductUpdates = "https://productupdates.timeclock.example";
        public static readonly string URL_PlayStoreApp = "https://play.google.com/store/apps/details?id=";
        public static readonly string URL_PrivacyPolicy = "https://timeclock.example/privacy-policy/";
        public static readonly string URL_Pricing = "https://timeclock.example/pricing/";
        public static readonly string URL_Security = "https://timeclock.example/security/";
        public static readonly string URL_Signup = "http://www.timeclock.example/signup";
        public static readonly string URL_TermsOfUse = "https://timeclock.example/terms-of-use/";
        /// <summary>
        /// Ends with a slash so the next path segment is appended directly, with no separator
        /// added.
        /// </summary>
        public static readonly string URL_Weather = "https://api.weather.gov/points/";
        public static readonly string URL_W4 = "https://www.irs.gov/pub/irs-pdf/fw4.pdf";
        /// <summary>
        /// The three W2 addresses differ only in host, dev, appdev2 and production; each already
        /// carries a query parameter, so any further parameter is joined with &amp;.
        /// </summary>
        public static readonly string URLDev_W2 = "https://app.dev.timeclock.example/Portal/SelfService/Account/SelfServiceTaxCodes.aspx?ShowDigitalW2=true";
        public static readonly string URLAppdev2_W2 = "https://appdev2.timeclock.example/Portal/SelfService/Account/SelfServiceTaxCodes.aspx?ShowDigitalW2=true";
        public static readonly string URLProd_W2 = "https://app.timeclock.example/Portal/SelfService/Account/SelfServiceTaxCodes.aspx?ShowDigitalW2=true";
        public static readonly string UserAgent = "User-Agent";
        /// <summary>
        /// Camel-case value, unlike UserName and Username just below, which also differ from each
        /// other only in the case of the n.
        /// </summary>
        public static readonly string UserId = "userId";
        public static readonly string UserName = "UserName";
        public static readonly string Username = "Username";
        public static readonly string UserTaskID = "UserTaskID";
        public static readonly string UserType = "UserType";
        public static readonly string View = "View";
        public static readonly string WebSettings = "WebSettings";
        public static readonly string WithCheckBox = "WithCheckBox";
        public static readonly string YearEndPayrollForm = "YearEndPayrollForm";
        public static readonly string YouClockedOutside = "You clocked outside";
        /// <summary>
        /// From here to the end the fields do not keep alphabetical order.
        /// </summary>
        public static readonly string SavedPunchData = "SavedPunchData";
        public static readonly string GetDivisionPayrollsWithCheckDateLookup = "GetDivisionPayrollsWithCheckDateLookup";
        public static readonly string W2 = "W2";
        public static readonly string WeekCopy = "WeekCopy";
        public static readonly string Work = "Work";
        public static readonly string Denied = "Denied";
        public static readonly string Approved = "Approved";
        /// <summary>
        /// Display labels with spaces, grouped here rather than in the alphabetical block.
        /// </summary>
        public static readonly string OtherIncome = "Other Income";
        public static readonly string DependentCredit = "Dependent Credit";
        public static readonly string Deductions = "Deductions";
        public static readonly string Earnings = "Earnings";
        public static readonly string MultipleJobs = "Multiple Jobs";
        public static readonly string First = "First";
        public static readonly string Last = "Last";
        public static readonly string Salary = "Salary";
        public static readonly string Policy = "Policy";


        /// <summary>
        /// A region-specific culture tag and its language-only parent, both in the form CultureInfo
        /// and BCP 47 accept.
        /// </summary>
        public static readonly string en_US = "en-US";
        public static readonly string en = "en";

    	/// <summary>
    	/// Display labels; CurrentPlans contains a space while History equals its field name.
    	/// </summary>
    	public static readonly string CurrentPlans = "Current Plans";
    	public static readonly string History = "History";
        public static readonly string RememberMe = "RememberMe";
        public static readonly string Yesterday = "Yesterday";



        /// <summary>
        /// Equal to its field name; Selected, near the middle of the class, is a different value.
        /// </summary>
        public static readonly string Select = "Select";
        

		/// <summary>
		/// Reverse-domain style identifier in lower camel case; anything posting or observing by
		/// this name must use the identical string.
		/// </summary>
		public static readonly string chatBadgeNotificationCenter = "com.zalrotro.app.chatBadge";




    }
}
