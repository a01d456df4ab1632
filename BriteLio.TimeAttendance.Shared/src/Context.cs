/*
 * Holds one user's session settings as a serializable bag: database connection values, user
 * identity, the selected division, display-format codes and feature flags. Every property is a
 * plain get/set over a private field with no validation, so callers fill it and read it back
 * unchanged. GetSelectedDivision is the only logic: it looks up the name of SelectedDivisionID in
 * DivisionList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriteLio.TimeAttendance.Shared
{
    /// <summary>
    /// Binary serialization covers every private field, so the database login fields and the
    /// division dictionary travel with a serialized copy.
    /// </summary>
    [Serializable]
    public class Context
    {
        private string _dbServer;
        private string _dbDatabase;
        private string _dbUserName;
        private string _dbPassword;

        private string _applicationUserName;
        private Guid _applicationUserID;
        /// <summary>
        /// Defaults to 0 until set; GetSelectedDivision uses it as the DivisionList key.
        /// </summary>
        private int _selectedDivisionID;
        private int _selectedUserDivisionID;
        private bool _isSBUser;
        /// <summary>
        /// Format codes are plain ints; HelperFunctions.GetDateTimeFormat turns DateFormatDisplay
        /// 0, 1 or 2 and TimeFormatDisplay 0 or 1 into format strings and has its own handling for
        /// other values.
        /// </summary>
        private int _timeFormatDisplay;
        private int _dateFormatDisplay;
        private int _hoursFormatDisplay;
        private bool _allowWebPunch;
        private string _timeZone;
        private int _sBUserType;
        private bool _enableHR;
        private bool _enableApplicantTraking;
        private bool _enablePayroll;

        private string _selectedSecurityCategory;
        private string _userType;

        private Dictionary<int, string> _divisionList;

        string _enteredUserName;
        /// <summary>
        /// Null means no employee is linked to this context; unlike the int fields, it has no zero
        /// default.
        /// </summary>
        int? _employeeID;
        
        public Context()
        {
            // Starts with an empty dictionary so GetSelectedDivision can run before any divisions
            // are loaded; the setter can still replace it.
            _divisionList = new Dictionary<int, string>();
        }

        public string DBServer
        {
            get { return _dbServer; }
            set { _dbServer = value; }
        }

        public string DBDatabase
        {
            get { return _dbDatabase; }
            set { _dbDatabase = value; }
        }

        public string DBUserName
        {
            get { return _dbUserName; }
            set { _dbUserName = value; }
        }

        public string DBPassword
        {
            get { return _dbPassword; }
            set { _dbPassword = value; }
        }

        public string ApplicationUserName
        {
            get { return _applicationUserName; }
            set { _applicationUserName = value; }
        }

        public Guid ApplicationUserID
        {
            get { return _applicationUserID; }
            set { _applicationUserID = value; }
        }

        public int SelectedDivisionID
        {
            get { return _selectedDivisionID; }
            set { _selectedDivisionID = value; }
        }

        public int SelectedUserDivisionID
        {
            get { return _selectedUserDivisionID; }
            set { _selectedUserDivisionID = value; }
        }

        public Dictionary<int, string> DivisionList
        {
            get { return _divisionList; }
            set { _divisionList = value; }
        }

        public string SelectedSecurityCategory
        {
            get { return _selectedSecurityCategory; }
            set { _selectedSecurityCategory = value; }
        }

        public string UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }

        public string EnteredUserName
        {
            get { return _enteredUserName; }
            set { _enteredUserName = value; }
        }

        public int? EmployeeID
        {
            get { return _employeeID; }
            set { _employeeID = value; }
        }

        public int TimeFormatDisplay 
        {
            get { return _timeFormatDisplay; }
            set { _timeFormatDisplay = value; }
        }


        public int DateFormatDisplay
        {
            get { return _dateFormatDisplay; }
            set { _dateFormatDisplay = value; }
        }

        public int HoursFormatDisplay
        {
            get { return _hoursFormatDisplay; }
            set { _hoursFormatDisplay = value; }
        }

        public bool IsSBUser
        {
            get { return _isSBUser; }
            set { _isSBUser = value; }
        }

        public bool AllowWebPunch
        {
            get { return _allowWebPunch; }
            set { _allowWebPunch = value; }
        }

        public string TimeZone
        {
            get { return _timeZone; }
            set { _timeZone = value; }
        }

        public int SBUserType
        {
            get { return _sBUserType; }
            set { _sBUserType = value; }
        }

        public bool EnableHR
        {
            get { return _enableHR; }
            set { _enableHR = value; }
        }

        public bool EnableApplicantTraking
        {
            get { return _enableApplicantTraking; }
            set { _enableApplicantTraking = value; }
        }

        public bool EnablePayroll
        {
            get { return _enablePayroll; }
            set { _enablePayroll = value; }
        }

        /// <summary>
        /// Filters the dictionary to the pair whose key equals SelectedDivisionID; keys are unique,
        /// so SingleOrDefault never throws for duplicates. With no match it gets the default pair,
        /// whose Value is null: for the list {3: "East"}, selected ID 5 returns null and selected
        /// ID 3 returns "East".
        /// </summary>
        public string GetSelectedDivision()
        {

          return  DivisionList.Where(o => o.Key == SelectedDivisionID).SingleOrDefault().Value;
        
        }
       
    }
}
