using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WebService.ZalroTroMobileService
{
    // SOAP proxy of ClockService.asmx: the operations the app calls, in the style of the generated code in Reference.cs.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name="ClockServiceSoap", Namespace="http://tempuri.org/")]
    public partial class ClockService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The address comes from the one server setting (see WebService.MyServices.ServerUrl).
        /// </summary>
        public ClockService()
        {
            this.Url = WebService.MyServices.ServerUrl + "ClockService.asmx";
        }

        [SoapDocumentMethod("http://tempuri.org/GetActiveEmployees", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetActiveEmployees(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetActiveEmployees", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetMobilePresentationManager", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string GetMobilePresentationManager(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetMobilePresentationManager", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetServerDateTime", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public System.DateTime GetServerDateTime()
        {
            object[] results = this.Invoke("GetServerDateTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetTime", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public System.DateTime GetTime(string userName, string password, string userType)
        {
            object[] results = this.Invoke("GetTime", new object[] { userName, password, userType });
            return ((System.DateTime)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Login", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool Login(string userName, string password, string userType)
        {
            object[] results = this.Invoke("Login", new object[] { userName, password, userType });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/LoginAdminSupervisor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ZalroTro.Presentation.Mobile.LoginResult LoginAdminSupervisor(string userName, string password)
        {
            object[] results = this.Invoke("LoginAdminSupervisor", new object[] { userName, password });
            return ((ZalroTro.Presentation.Mobile.LoginResult)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/PunchWithNote", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string PunchWithNote(string userName, string password, string userType, string clockSerialNumber, string userID, System.DateTime punchTime, int punchType, string costCenter1, string costCenter2, string costCenter3, string costCenter4, string costCenter5, string job, string task, string quantiy, int entryType, string details, string note)
        {
            object[] results = this.Invoke("PunchWithNote", new object[] { userName, password, userType, clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/PunchWithNoteAndCoordinates", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string PunchWithNoteAndCoordinates(string userName, string password, string userType, string clockSerialNumber, string userID, System.DateTime punchTime, int punchType, string costCenter1, string costCenter2, string costCenter3, string costCenter4, string costCenter5, string job, string task, string quantiy, int entryType, string details, string note, string coordinates)
        {
            object[] results = this.Invoke("PunchWithNoteAndCoordinates", new object[] { userName, password, userType, clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, coordinates });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/PunchWithNoteAndCoordinatesAndPhoto", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string PunchWithNoteAndCoordinatesAndPhoto(string userName, string password, string userType, string clockSerialNumber, string userID, System.DateTime punchTime, int punchType, string costCenter1, string costCenter2, string costCenter3, string costCenter4, string costCenter5, string job, string task, string quantiy, int entryType, string details, string note, string coordinates, string base64Photo)
        {
            object[] results = this.Invoke("PunchWithNoteAndCoordinatesAndPhoto", new object[] { userName, password, userType, clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, coordinates, base64Photo });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/PunchWithNoteAndPhoto", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string PunchWithNoteAndPhoto(string userName, string password, string userType, string clockSerialNumber, string userID, System.DateTime punchTime, int punchType, string costCenter1, string costCenter2, string costCenter3, string costCenter4, string costCenter5, string job, string task, string quantiy, int entryType, string details, string note, string base64Photo)
        {
            object[] results = this.Invoke("PunchWithNoteAndPhoto", new object[] { userName, password, userType, clockSerialNumber, userID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note, base64Photo });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/RegisterDeviceForUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool RegisterDeviceForUser(string userName, string password, string userType, string deviceID, int deviceType, string uniqueDeviceID, string deviceName)
        {
            object[] results = this.Invoke("RegisterDeviceForUser", new object[] { userName, password, userType, deviceID, deviceType, uniqueDeviceID, deviceName });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ResetPassword", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string ResetPassword(string userName, string companyCode)
        {
            object[] results = this.Invoke("ResetPassword", new object[] { userName, companyCode });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Send2FactorCode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string Send2FactorCode(string userName, string password, string userType)
        {
            object[] results = this.Invoke("Send2FactorCode", new object[] { userName, password, userType });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SupervisorPunchWithNote", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string SupervisorPunchWithNote(string userName, string password, string userType, string clockSerialNumber, int[] employeeID, System.DateTime punchTime, int punchType, string costCenter1, string costCenter2, string costCenter3, string costCenter4, string costCenter5, string job, string task, string quantiy, int entryType, string details, string note)
        {
            object[] results = this.Invoke("SupervisorPunchWithNote", new object[] { userName, password, userType, clockSerialNumber, employeeID, punchTime, punchType, costCenter1, costCenter2, costCenter3, costCenter4, costCenter5, job, task, quantiy, entryType, details, note });
            return ((string)(results[0]));
        }
    }
}
