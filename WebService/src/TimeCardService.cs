using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WebService.ZalroTroMobileTimeCardService
{
    // SOAP proxy of TimeCardService.asmx: the operations the app calls, in the style of the generated code in Reference.cs.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name="TimeCardServiceSoap", Namespace="http://tempuri.org/")]
    public partial class TimeCardService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The address comes from the one server setting (see WebService.MyServices.ServerUrl).
        /// </summary>
        public TimeCardService()
        {
            this.Url = WebService.MyServices.ServerUrl + "TimeCardService.asmx";
        }

        [SoapDocumentMethod("http://tempuri.org/AddNewPayEntriesForEmployees", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string AddNewPayEntriesForEmployees(string userName, string password, string userType, int payrollID, int[] employees)
        {
            object[] results = this.Invoke("AddNewPayEntriesForEmployees", new object[] { userName, password, userType, payrollID, employees });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/CancelPayroll", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string CancelPayroll(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("CancelPayroll", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteAbsenceRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteAbsenceRequest(string userName, string password, string userType, int absenceRequestID)
        {
            object[] results = this.Invoke("DeleteAbsenceRequest", new object[] { userName, password, userType, absenceRequestID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteEmployeeContact", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteEmployeeContact(string userName, string password, string userType, int employeeContactID)
        {
            object[] results = this.Invoke("DeleteEmployeeContact", new object[] { userName, password, userType, employeeContactID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteEmployeeDependent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteEmployeeDependent(string userName, string password, string userType, int employeeDependentID)
        {
            object[] results = this.Invoke("DeleteEmployeeDependent", new object[] { userName, password, userType, employeeDependentID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteEmployeeDirectDeposit", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteEmployeeDirectDeposit(string userName, string password, string userType, int employeeDirectDepositID)
        {
            object[] results = this.Invoke("DeleteEmployeeDirectDeposit", new object[] { userName, password, userType, employeeDirectDepositID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteEmployeeExpense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteEmployeeExpense(string userName, string password, string userType, int employeeExpenseID)
        {
            object[] results = this.Invoke("DeleteEmployeeExpense", new object[] { userName, password, userType, employeeExpenseID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteGeneralRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeleteGeneralRequest(string userName, string password, string userType, int requestID)
        {
            object[] results = this.Invoke("DeleteGeneralRequest", new object[] { userName, password, userType, requestID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeletePayEntry", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DeletePayEntry(string userName, string password, string userType, int payrollID, int payEntryID)
        {
            object[] results = this.Invoke("DeletePayEntry", new object[] { userName, password, userType, payrollID, payEntryID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteUserImage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool DeleteUserImage(string userName, string password, string userType)
        {
            object[] results = this.Invoke("DeleteUserImage", new object[] { userName, password, userType });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DownloadEmployeeExpenseAttachments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string DownloadEmployeeExpenseAttachments(string userName, string password, string userType, System.Guid[] employeeExpenseIDs)
        {
            object[] results = this.Invoke("DownloadEmployeeExpenseAttachments", new object[] { userName, password, userType, employeeExpenseIDs });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetCompanyDirecotry", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetCompanyDirecotry(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetCompanyDirecotry", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetCurrentGeocoderType", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ZalroTro.Presentation.Mobile.GeocoderTypeModel GetCurrentGeocoderType()
        {
            object[] results = this.Invoke("GetCurrentGeocoderType", new object[0]);
            return ((ZalroTro.Presentation.Mobile.GeocoderTypeModel)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDayFull", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetDayFull(string userName, string password, string userType, System.DateTime date, int employeeID)
        {
            object[] results = this.Invoke("GetDayFull", new object[] { userName, password, userType, date, employeeID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDayStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetDayStatus(string userName, string password, string userType, System.DateTime date)
        {
            object[] results = this.Invoke("GetDayStatus", new object[] { userName, password, userType, date });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDayStatusFullV1", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetDayStatusFullV1(string userName, string password, string userType, System.DateTime date)
        {
            object[] results = this.Invoke("GetDayStatusFullV1", new object[] { userName, password, userType, date });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteAbsenceForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteAbsenceForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteAbsenceForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteDirectDepositsForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteDirectDepositsForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteDirectDepositsForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteEmployeeDependentsForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteEmployeeDependentsForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteEmployeeDependentsForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteEmployeesByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteEmployeesByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteEmployeesByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteExpensesForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteExpensesForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteExpensesForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeletePayHistoryChecksForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeletePayHistoryChecksForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeletePayHistoryChecksForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeletePayrollDeductionsByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeletePayrollDeductionsByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeletePayrollDeductionsByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeletePayrollEarningsByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeletePayrollEarningsByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeletePayrollEarningsByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeletePayrollsByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeletePayrollsByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeletePayrollsByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteReportsByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteReportsByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteReportsByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDeleteRequestForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetDeleteRequestForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetDeleteRequestForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmergencyContactRelationShips", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmergencyContactRelationShips(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetEmergencyContactRelationShips", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeAbsenceList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeAbsenceList(string userName, string password, string userType, int[] accrualIDs, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeAbsenceList", new object[] { userName, password, userType, accrualIDs, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeAccrualList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeAccrualList(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetEmployeeAccrualList", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeAnnualPayrollFormsList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeAnnualPayrollFormsList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeAnnualPayrollFormsList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeContactList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeContactList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeContactList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeDependentsList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeDependentsList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeDependentsList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeDirecotryImage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetEmployeeDirecotryImage(string userName, string password, string userType, int employeeID)
        {
            object[] results = this.Invoke("GetEmployeeDirecotryImage", new object[] { userName, password, userType, employeeID });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeDirectDepositList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeDirectDepositList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeDirectDepositList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeExpenseListWithoutAttachments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeExpenseListWithoutAttachments(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeExpenseListWithoutAttachments", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeInfo(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetEmployeeInfo", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeePayHistoryList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeePayHistoryList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> startDate, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> endDate, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeePayHistoryList", new object[] { userName, password, userType, startDate, endDate, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetEmployeeRequestList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetEmployeeRequestList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetEmployeeRequestList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetLastLogin", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElement(IsNullable=true)]
        public System.Nullable<System.DateTime> GetLastLogin(string userName, string password, string userType, out string status)
        {
            object[] results = this.Invoke("GetLastLogin", new object[] { userName, password, userType });
            status = ((string)(results[1]));
            return ((System.Nullable<System.DateTime>)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetLiveStausForEmloyeeDirectory", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetLiveStausForEmloyeeDirectory(string userName, string password, string userType, int employeeID)
        {
            object[] results = this.Invoke("GetLiveStausForEmloyeeDirectory", new object[] { userName, password, userType, employeeID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPaidHoursCurrentPay", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPaidHoursCurrentPay(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetPaidHoursCurrentPay", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayEntriesForPayroll", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPayEntriesForPayroll(string userName, string password, string userType, int payrollID, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetPayEntriesForPayroll", new object[] { userName, password, userType, payrollID, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayStub", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetPayStub(string userName, string password, string userType, int employeeID, System.DateTime checkDate, int checkHeaderID, out string fileName)
        {
            object[] results = this.Invoke("GetPayStub", new object[] { userName, password, userType, employeeID, checkDate, checkHeaderID });
            fileName = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayrolEarningsAndDeductionlList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPayrolEarningsAndDeductionlList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetPayrolEarningsAndDeductionlList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayroll", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPayroll(string userName, string password, string userType, int payrollID, int employeeID)
        {
            object[] results = this.Invoke("GetPayroll", new object[] { userName, password, userType, payrollID, employeeID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayrollForm", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetPayrollForm(string userName, string password, string userType, int employeeID, int payrollFormID, out string fileName)
        {
            object[] results = this.Invoke("GetPayrollForm", new object[] { userName, password, userType, employeeID, payrollFormID });
            fileName = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayrollFull", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPayrollFull(string userName, string password, string userType, int payrollID, int employeeID)
        {
            object[] results = this.Invoke("GetPayrollFull", new object[] { userName, password, userType, payrollID, employeeID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayrollList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPayrollList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetPayrollList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPayrollLookup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ZalroTro.Presentation.Mobile.LookupEntity[] GetPayrollLookup(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetPayrollLookup", new object[] { userName, password, userType });
            return ((ZalroTro.Presentation.Mobile.LookupEntity[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPreviewPayroll", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetPreviewPayroll(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("GetPreviewPayroll", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPreviewPayrollReport", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetPreviewPayrollReport(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("GetPreviewPayrollReport", new object[] { userName, password, userType, payrollID });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetPunchImage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetPunchImage(string userName, string password, string userType, System.Guid punchID)
        {
            object[] results = this.Invoke("GetPunchImage", new object[] { userName, password, userType, punchID });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetReportExport", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetReportExport(string userName, string password, string userType, System.DateTime startDate, System.DateTime endDate, int[] employeeIDs, int reportID, out string fileName)
        {
            object[] results = this.Invoke("GetReportExport", new object[] { userName, password, userType, startDate, endDate, employeeIDs, reportID });
            fileName = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetReportList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetReportList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetReportList", new object[] { userName, password, userType, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetScheduleDetailsFull", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetScheduleDetailsFull(string userName, string password, string userType, System.DateTime startDate, System.DateTime endDate, int employeeID)
        {
            object[] results = this.Invoke("GetScheduleDetailsFull", new object[] { userName, password, userType, startDate, endDate, employeeID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetServerDateTime", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public System.DateTime GetServerDateTime()
        {
            object[] results = this.Invoke("GetServerDateTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSupervisorEmployeeAbsenceList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetSupervisorEmployeeAbsenceList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> startDate, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> endDate, [XmlElement(IsNullable=true)] System.Nullable<int> status, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetSupervisorEmployeeAbsenceList", new object[] { userName, password, userType, startDate, endDate, status, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSupervisorEmployeeExpensesListWithoutAttachments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetSupervisorEmployeeExpensesListWithoutAttachments(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> startDate, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> endDate, [XmlElement(IsNullable=true)] System.Nullable<int> status, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetSupervisorEmployeeExpensesListWithoutAttachments", new object[] { userName, password, userType, startDate, endDate, status, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSupervisorEmployeeRequestList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetSupervisorEmployeeRequestList(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> startDate, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> endDate, [XmlElement(IsNullable=true)] System.Nullable<int> status, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetSupervisorEmployeeRequestList", new object[] { userName, password, userType, startDate, endDate, status, lastUpdated });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSupervisortDeleteAbsenceForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetSupervisortDeleteAbsenceForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetSupervisortDeleteAbsenceForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSupervisortDeleteRequestForEmplyeeByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int[] GetSupervisortDeleteRequestForEmplyeeByDate(string userName, string password, string userType, [XmlElement(IsNullable=true)] System.Nullable<System.DateTime> lastUpdated)
        {
            object[] results = this.Invoke("GetSupervisortDeleteRequestForEmplyeeByDate", new object[] { userName, password, userType, lastUpdated });
            return ((int[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetTotalPaidHoursByDate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetTotalPaidHoursByDate(string userName, string password, string userType, System.DateTime startDate, System.DateTime endDate, int payrollID)
        {
            object[] results = this.Invoke("GetTotalPaidHoursByDate", new object[] { userName, password, userType, startDate, endDate, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetUserImage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] GetUserImage(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetUserImage", new object[] { userName, password, userType });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ProcessPayroll", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string ProcessPayroll(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("ProcessPayroll", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/RegeneratePayrollEntries", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string RegeneratePayrollEntries(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("RegeneratePayrollEntries", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/RestartPayrollProcess", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string RestartPayrollProcess(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("RestartPayrollProcess", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SkipPayrollProcess", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string SkipPayrollProcess(string userName, string password, string userType, int payrollID)
        {
            object[] results = this.Invoke("SkipPayrollProcess", new object[] { userName, password, userType, payrollID });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorUpdateEmployeeExpense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string SupervisorUpdateEmployeeExpense(string userName, string password, string userType, string employeeExpense)
        {
            object[] results = this.Invoke("SupervisorUpdateEmployeeExpense", new object[] { userName, password, userType, employeeExpense });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorUpdateEmployeeRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string SupervisorUpdateEmployeeRequest(string userName, string password, string userType, string employeeRequest)
        {
            object[] results = this.Invoke("SupervisorUpdateEmployeeRequest", new object[] { userName, password, userType, employeeRequest });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorRecalculateTimeCard", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SupervisorRecalculateTimeCard(string userName, string password, string userType, System.DateTime startDate, System.DateTime endDate, int employeeID)
        {
            this.Invoke("SupervisorRecalculateTimeCard", new object[] { userName, password, userType, startDate, endDate, employeeID });
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorUpdateSchedule", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SupervisorUpdateSchedule(string userName, string password, string userType, int employeeID, string scheduleDetailObject)
        {
            this.Invoke("SupervisorUpdateSchedule", new object[] { userName, password, userType, employeeID, scheduleDetailObject });
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorUpdateTimeCardApproved", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SupervisorUpdateTimeCardApproved(string userName, string password, string userType, int payrollID, bool approved, int[] employeeIDs)
        {
            this.Invoke("SupervisorUpdateTimeCardApproved", new object[] { userName, password, userType, payrollID, approved, employeeIDs });
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorUpdateTimeCardDayFull", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void SupervisorUpdateTimeCardDayFull(string userName, string password, string userType, int employeeID, string dayObject)
        {
            this.Invoke("SupervisorUpdateTimeCardDayFull", new object[] { userName, password, userType, employeeID, dayObject });
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeContact", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdateEmployeeContact(string userName, string password, string userType, string employeeContact)
        {
            object[] results = this.Invoke("UpdateEmployeeContact", new object[] { userName, password, userType, employeeContact });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeDependent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdateEmployeeDependent(string userName, string password, string userType, string employeeDependent)
        {
            object[] results = this.Invoke("UpdateEmployeeDependent", new object[] { userName, password, userType, employeeDependent });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeDirectDeposits", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdateEmployeeDirectDeposits(string userName, string password, string userType, string employeeDirectDeposit)
        {
            object[] results = this.Invoke("UpdateEmployeeDirectDeposits", new object[] { userName, password, userType, employeeDirectDeposit });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeExpense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdateEmployeeExpense(string userName, string password, string userType, string employeeExpense)
        {
            object[] results = this.Invoke("UpdateEmployeeExpense", new object[] { userName, password, userType, employeeExpense });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool UpdateEmployeeInfo(string userName, string password, string userType, string employeeDirectory)
        {
            object[] results = this.Invoke("UpdateEmployeeInfo", new object[] { userName, password, userType, employeeDirectory });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateEmployeeRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdateEmployeeRequest(string userName, string password, string userType, string employeeRequest)
        {
            object[] results = this.Invoke("UpdateEmployeeRequest", new object[] { userName, password, userType, employeeRequest });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdatePayEntry", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdatePayEntry(string userName, string password, string userType, string payEntryHeader)
        {
            object[] results = this.Invoke("UpdatePayEntry", new object[] { userName, password, userType, payEntryHeader });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdatePayrollCalendar", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string UpdatePayrollCalendar(string userName, string password, string userType, string payrollObject)
        {
            object[] results = this.Invoke("UpdatePayrollCalendar", new object[] { userName, password, userType, payrollObject });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateTimeCardApproved", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void UpdateTimeCardApproved(string userName, string password, string userType, int payrollID, bool approved)
        {
            this.Invoke("UpdateTimeCardApproved", new object[] { userName, password, userType, payrollID, approved });
        }

        [SoapDocumentMethod("http://tempuri.org/UpdateTimeCardApprovedWithSignature", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void UpdateTimeCardApprovedWithSignature(string userName, string password, string userType, int payrollID, bool approved, string base64Signature)
        {
            this.Invoke("UpdateTimeCardApprovedWithSignature", new object[] { userName, password, userType, payrollID, approved, base64Signature });
        }

        [SoapDocumentMethod("http://tempuri.org/UploadUserImage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool UploadUserImage(string userName, string password, string userType, string base64Image)
        {
            object[] results = this.Invoke("UploadUserImage", new object[] { userName, password, userType, base64Image });
            return ((bool)(results[0]));
        }
    }
}
