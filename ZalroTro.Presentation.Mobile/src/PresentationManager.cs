/*
 * PresentationManager holds the mobile client's session and company settings: the signed-in user,
 * the selected company, employee and division, feature switches, punch and timesheet approval
 * rules, cost center labels and lookup lists. The whole object is kept as one XML string.
 * GetInstance returns an all-default instance for a null or empty string and deserializes anything
 * else, and Serialize produces that string again. GetOtherLoginText builds a switch-login label
 * from OtherLoginUserType.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
    public class PresentationManager
    {
        /// <summary>
        /// One serializer for the type, shared by GetInstance and Serialize.
        /// </summary>
        protected static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(PresentationManager));

        public PresentationManager()
        {
        }

        public bool AllowMobilePunch { get; set; }

        public string APIToken { get; set; }


        /// <summary>
        /// The five labels are numbered 1 to 5, like the CostCenter1Lookup to CostCenter5Lookup
        /// lists below.
        /// </summary>
        public string CostCenterLable1 { get; set; }

        public string CostCenterLable2 { get; set; }

        public string CostCenterLable3 { get; set; }

        public string CostCenterLable4 { get; set; }

        public string CostCenterLable5 { get; set; }

        public int CurrentPayrollID { get; set; }

        public bool DoNotRequireGPSOnMobile { get; set; }

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        public bool EnableHR { get; set; }

        public bool EnableJobFencing { get; set; }

        public bool EnableLocationTracking { get; set; }

        public bool EnablePayroll { get; set; }

        public int? PlanType { get; set; }

        public bool Require2Factor { get; set; }

        public bool RequireJobOnPunch { get; set; }


      
        public string SelectedCompanyName { get; set; }

        public int SelectedEmployeeID { get; set; }

        public bool TakePhotoOnPunch { get; set; }

        public bool TimeSheetEmployeeNeedApproval { get; set; }

        public bool TimeSheetEmployeeNeedSignature { get; set; }

        public bool TimeSheetSupervisorNeedApproval { get; set; }

        public string TimeZone { get; set; }

        public string UniqueMobileID { get; set; }

        public string UserFullName { get; set; }

        public Guid ApplicationUserID { get; set; }

        public int SelectedDivisionID { get; set; }
        /// <summary>
        /// Unlike the lookup lists below, this list has no SQLite.Ignore attribute. It is also not
        /// created in the constructor, so it stays null until assigned or deserialized.
        /// </summary>
        public List<KeyValuePair<int, string>> DivisionList { get; set; }

        /// <summary>
        /// When this is null, GetOtherLoginText returns an empty string.
        /// </summary>
        public int? OtherLoginUserType { get; set; }


        public bool UseNewSchedule { get; set; }

        public bool UseBenefits { get; set; }

        public bool UseChatBotIntents { get; set; }

        public bool UseMobileTranslation { get; set; }

        public bool? ShowPayStubPriorCheckDate { get; set; }

        public bool AuthenticatedMidSession { get; set; }

        /// <summary>
        /// This list and the ones after it are left out of the SQLite mapping but included in the
        /// XML. None are created in the constructor, so each is null until deserialized or
        /// assigned.
        /// </summary>
        [SQLite.Ignore]
        public List<LookupEntity> JobLookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> TaskLookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> CostCenter1Lookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> CostCenter2Lookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> CostCenter3Lookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> CostCenter4Lookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> CostCenter5Lookup { get; set; }

        [SQLite.Ignore]
        public List<LookupEntity> OtherLookups { get; set; }

        [SQLite.Ignore]
        public List<RoleRight> RoleRights { get; set; }

        public static PresentationManager GetInstance(string metaData)
        {
            StringReader sreader = null;

            // A null or empty string gives an instance with every flag false, IDs 0 and strings
            // and lists null.
            if (String.IsNullOrEmpty(metaData))
            {
                return new PresentationManager();
            }
            else
            {
                sreader = new StringReader(metaData);
                return (PresentationManager)_serializer.Deserialize(sreader);
            }
        }

        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            _serializer.Serialize(sw, this);
            return sw.ToString();
        }

        public string GetOtherLoginText()
        {
            if (OtherLoginUserType.HasValue)
            {
                // Enum.GetName returns the member name, so a value named Admin would give "Switch
                // to Admin". For a value with no UserType member it returns null, and the result
                // is just "Switch to ".
                return "Switch to " + Enum.GetName(typeof(Enums.UserType), OtherLoginUserType.Value);
            }
            else
            {
                return "";
            }
        }

    }
}
