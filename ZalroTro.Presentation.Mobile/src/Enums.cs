/*
 * Groups the app's enumerations as types nested in one class, so each is written as Enums.Name.
 * Many members are aliases that reuse another member's number, so two names compare equal and
 * turning a value back into text may give either name. The types hold no state or methods, and
 * stored integers and callers depend only on these numbers.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
    /// <summary>
    /// Numbers are set explicitly, and any int field holding one of these values depends on them,
    /// so existing members must keep their numbers. Casting an unlisted int still succeeds and
    /// yields an unnamed value.
    /// </summary>
    public class Enums
    {

        public enum AbsenceRequestStatus
        {
            Pending = 0,
            Scheduled = 1,
            Used = 2,
            Decline = 3,
            /// <summary>
            /// Approved is the same value as Scheduled (1), so a switch with case labels for both
            /// does not compile, and code cannot tell an approved request from a scheduled one.
            /// </summary>
            Approved = Scheduled,
            /// <summary>
            /// Expired equals Used (2), so an expired request and a used one are one value.
            /// </summary>
            Expired = Used
        }

        public enum AcountType
        {
            Savings = 0,
            Checking = 1
        }

        public enum AdditionalTaxType
        {
            None = 0,
            Amount = 1,
            Percent = 2,
            /// <summary>
            /// These three aliases map one-to-one onto 0, 1 and 2, so NoAdditionalWithholding is
            /// also the default value.
            /// </summary>
            NoAdditionalWithholding = None,
            FlatAmount = Amount,
            Percentage = Percent
        }

        public enum CapturedPhotoVerificationLevelDisplay
        {
            /// <summary>
            /// Zero is Unkown, so a display level left at its default shows as unknown rather than
            /// as a result.
            /// </summary>
            Unkown = 0,
            Warning = 1,
            Error = 2,
            Verified = 3
        }
        public enum CapturedPhotoVerificationLevelType
        {
            /// <summary>
            /// Zero here is a confident match, so an int left at its default casts to
            /// MatchWithConfidence, not to an error.
            /// </summary>
            MatchWithConfidence = 0,
            NoMatchWithConfidence = 1,
            MatchWithMediumConfidence = 2,
            MatchWithLowConfidence = 3,
            InvalidS3Object = 4,
            NoFaceDetected = 5,
            GeneralError = 6,
            SourceImageNotExisit = 7,
            TargetImageNotExist = 8
        }
        public enum CheckDetailRecordType
        {
            Earnings = 0,
            Taxes = 1,
            Deductions = 2,
            DirectDeposits = 3,
            /// <summary>
            /// The singular names are aliases. EarningWithHours is also Earnings (0), so the record
            /// type alone cannot separate earnings with hours from plain earnings.
            /// </summary>
            DirectDeposit = DirectDeposits,
            Earning = Earnings,
            EarningWithHours = Earnings,
            Deduction = Deductions
        }


        public enum DDCalculationType
        {
            Flat = 0,
            Percent = 1,
            RemainOnCheck = 2
        }
        public enum DataRangeDateDisplay
        {
            PayPeriod = 0,
            CheckDate = 1
        }
        public enum DependentRelationShip
        {
            Spouse = 0,
            Child = 1,
            DomesticPartner = 2
        }

        public enum EmployeeRequestStatus
        {
            /// <summary>
            /// The numbers differ from AbsenceRequestStatus: Approved is 2 here but 1 there.
            /// Casting one status to the other by number turns an approved employee request into
            /// Used.
            /// </summary>
            Pending = 0,
            Scheduled = 1,
            Approved = 2,
            Decline = 3,
            Declined = Decline,
            Expired = 4
        }
        /// <summary>
        /// Unlike the two request status enums, zero here is Approved, so an int left at its
        /// default casts to Approved.
        /// </summary>
        public enum ExpenseRequestStatus
        {
            Approved = 0,
            Requested = 1,
            Declined = 2,
            Pending = Requested,
            Rejected = Declined
        }
        public enum ExportType
        {

            PDF = 0,
            XLS = 1,
            CSV = 2,
            TXT = 3,
            /// <summary>
            /// Excel is XLS (1), so the two names give the same export.
            /// </summary>
            Excel = XLS
        }
        public enum Gender
        {
            /// <summary>
            /// Male is 0, so an unset gender reads as Male rather than Not_Specified.
            /// </summary>
            Male = 0,
            Female = 1,
            Not_Specified = 2
        }
        /// <summary>
        /// Google is zero, so a default-initialised GeocoderType is Google. None is 1.
        /// </summary>
        public enum GeocoderType
        {
            Google = 0,
            None=1
        }
        public enum HourFormat
        {
            Minutes = 0,
            Decimal = 1
        }
        public enum HourType
        {
            Worked = 0,
            Overtime = 1,
            Holiday = 2,
            Absence = 3,
            TotalHours = 4,
            /// <summary>
            /// TotalPaidHours, TotalNoCheckHours, Normal and Total all equal TotalHours (4), so
            /// none of them can be told apart.
            /// </summary>
            TotalPaidHours = TotalHours,
            Premium = 5,
            Break = 6,
            Misc = 7,
            Meal = 8,
            CompTime = 9,
            VirtualCheck = 10,
            TotalNoCheckHours = TotalHours,
            /// <summary>
            /// None equals Worked (0), so a default HourType counts as worked hours.
            /// </summary>
            None = Worked,
            Normal = TotalHours,
            Total = TotalHours
        }
        public enum LookupType
        {
            CostCenter1 = 0,
            CostCenter2 = 1,
            CostCenter3 = 2,
            CostCenter4 = 3,
            CostCenter5 = 4,
            Job = 5,
            Task = 6,
            Payroll = 7,
            PTOPolicies = 8,
            AbsencePolicies = 9,
            SchedulePolicies = 10,
            RequestTypes = 11,
            Earnings = 12,
            Deductions = 13,
            ExpencePolicies = 14,
            ContactRelationShips = 15,
            /// <summary>
            /// Every name from here down reuses an earlier number. For example, CodeEntry and
            /// EarningTypes are both Earnings (12), and AjustmaentType is RequestTypes (11).
            /// </summary>
            LookupAbsencePolicy = AbsencePolicies,
            LookupExpensesPolicy = ExpencePolicies,
            Policy = PTOPolicies,
            AbsencePolicy = AbsencePolicies,
            AjustmaentType = RequestTypes,
            RequestType = RequestTypes,
            EarningTypes = Earnings,
            CodeEntry = Earnings,
            DeductionTypes = Deductions,
            Deduction = Deductions,
            DeductionCode = Deductions,
            ExpenseType = ExpencePolicies,
            ExpenseTypes = ExpencePolicies,
            Expenses = ExpencePolicies
        }
        public enum PayMethod
        {
            Check = 0,
            DirectDeposit = 1
        }
        /// <summary>
        /// Numeric order is not workflow order past 8. A range check such as status &gt;= Submitted
        /// also matches Aborted, Deleted, Void and Hold.
        /// </summary>
        public enum PayrollStatus
        {
            /// <summary>
            /// Scheduled is 0, so a default payroll status reads as Scheduled.
            /// </summary>
            Scheduled = 0,
            DataEntry = 1,
            QualityAssurance = 2,
            CustomerValidation = 3,
            SubmitReady = 4,
            Submitting = 5,
            Submitted = 6,
            Processing = 7,
            ProductionReady = 8,
            Aborted = 9,
            Producing = 10,
            Deleted = 11,
            Void = 12,
            Completed = 13,
            Hold = 14,
            /// <summary>
            /// Active is DataEntry (1), so an active payroll and one in data entry compare equal.
            /// </summary>
            Active = DataEntry

        }
        public enum PunchType
        {
            In = 0,
            Out = 1,
            Transfer = 2

        }
        public enum ReportCategory
        {
            Company = 0,
            Employee = 1,
            TimeCard = 2,
            Payroll = 3,
            Schedule = 4,
            Policies = 5,
            Attendance = 6,
            Favorites = 7,
            MyReports = 8,
            Audit = 9,
            EmployeeSelfService=10
        }

        /// <summary>
        /// Helper works out ranges only for ThisWeek, LastWeek and LastQuarter. Every other member,
        /// None included, returns the caller's date unchanged.
        /// </summary>
        public enum ReportDataRange
        {
            None = 0,
            CurrentPayrollCycle=1,
            LastPayrollCycle = 2,
            Today = 3,
            Yesterday = 4,
            ThisMonth = 5,
            LastMonth = 6,
            ThisYear = 7,
            LastYear = 8,
            ThisWeek = 9,
            LastWeek = 10,
            CurrentBiWeeklyPayrollWeek1=11,
            CurrentBiWeeklyPayrollWeek2=12,
            LastQuarter=13,
            CurrentPayroll = CurrentPayrollCycle,
            PreviousPayroll = LastPayrollCycle,
            CurrentYear = ThisYear,
            PreviousYear = LastYear,
            CurrentMonth = ThisMonth,
            /// <summary>
            /// LastSunThruSat is CurrentBiWeeklyPayrollWeek1 (11) and NextSunThruSat is
            /// CurrentBiWeeklyPayrollWeek2 (12), so those ranges share values with the bi-weekly
            /// ones.
            /// </summary>
            LastSunThruSat = CurrentBiWeeklyPayrollWeek1,
            NextSunThruSat = CurrentBiWeeklyPayrollWeek2,
            /// <summary>
            /// The numbering resumes after 13, with Last7Days at 14, 15 and 16, so these three have
            /// no aliases.
            /// </summary>
            Last7Days = 14,
            Last30Days = 15,
            TodayYesterdayAndLast7Days = 16
        }


        public enum ScheduleType
        {
            Work = 0,
            Absence = 1
        }


        public enum SystemMessageSeverity
        {
            none = 0,
            Information = 1,
            Warning = 2,
            Error = 3,
            FatalError = 4,
            /// <summary>
            /// Success equals none (0), so a default severity counts as success, and FatalError and
            /// Critical are both 4.
            /// </summary>
            Success = none,
            Info = Information,
            /// <summary>
            /// Alert takes 5, the only value above the aliases, so severities are not ordered by
            /// the alias names.
            /// </summary>
            Alert = 5,
            Critical = FatalError
        }

        public enum UserType
        {
            /// <summary>
            /// Administrator is 0, so an int left at its default casts to the highest role listed
            /// rather than to Employee.
            /// </summary>
            Administrator = 0,
            Supervisor = 1,
            Employee = 2
        }
       


    }
}
