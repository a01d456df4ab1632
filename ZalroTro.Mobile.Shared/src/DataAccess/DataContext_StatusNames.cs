/*
 * Reads the app's local SQLite tables and converts between stored numeric codes, localised labels
 * and enum values. Each query method is static, opens its own connection through a new
 * DataContext, materialises its result with ToList, First or FirstOrDefault, and disposes the
 * connection before returning. No connection or deferred query leaves these methods. The
 * conversion methods come in pairs: the int overload turns a stored code into a resource string,
 * or an empty string for an unknown code, and the string overload turns a label back into an enum,
 * with a fixed fallback for anything it does not recognise. Labels are compared by exact,
 * case-sensitive string equality against the current resource values.
 */
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Check = ZalroTro.Presentation.Mobile.Check;
using CheckDetail = ZalroTro.Presentation.Mobile.CheckDetail;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;
using EmployeeDependent = ZalroTro.Presentation.Mobile.EmployeeDependent;
using EmployeeDirectDeposit = ZalroTro.Presentation.Mobile.EmployeeDirectDeposit;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;
using BenefitCoverageType = ZalroTro.Mobile.Shared.Enums.BenefitCoverageType;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        #region EmployeeAdvancePay

        /// <summary>
        /// ToList runs the query while the connection is still open, so the returned list no longer
        /// depends on it. The Select is an identity projection and changes nothing.
        /// </summary>
        public static List<EmployeeAdvancePay> GetEmployeeAdvancePayList()
        {
            using (SQLiteConnection connection = new DataContext().GetDataContextConnection())
            {
                // Newest applications come first.
                return connection.Table<EmployeeAdvancePay>().Select(a => a).OrderByDescending(x => x.DateApplied).ToList();
            }
        }

        #endregion EmployeeAdvancePay

        #region EmployeeAdvancePayTransaction

        /// <summary>
        /// Sorted by DateOfRequest, not DateApplied, so this list's order is independent of the
        /// advance pay list above.
        /// </summary>
        public static List<EmployeeAdvancePayTransaction> GetEmployeeAdvancePayTransactionList()
        {
            using (SQLiteConnection connection = new DataContext().GetDataContextConnection())
            {
                // Newest requests come first.
                return connection.Table<EmployeeAdvancePayTransaction>().Select(a => a).OrderByDescending(x => x.DateOfRequest).ToList();
            }
        }

        #endregion EmployeeAdvancePayTransaction

        #region EmployeeDirectDeposit

        /// <summary>
        /// Sequence sorts ascending, lowest first. Rows with equal Sequence come back in no defined
        /// order.
        /// </summary>
        public static List<EmployeeDirectDeposit> GetDirectDepositsList()
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Deposits are returned in their Sequence order.
                return dbConnection.Table<EmployeeDirectDeposit>().Select
                    (a => a).OrderBy(y => y.Sequence).ToList();
            }
        }

        #endregion EmployeeDirectDeposit

        /// <summary>
        /// Example: if a PTO policy entry has Id 12, passing 12 returns that entry's Description.
        /// If several PTO entries share the id, only the first is used.
        /// </summary>
        public static string GetAccrualDisplay(int divisionPTOAccrualID)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // The PTO policy lookup type restricts the search to accrual entries, so an id from
                // another lookup type will not match.
                LookupEntity item = dbConnection.Table<LookupEntity>()
                    .Where(l => l.LookupType == (int)LookupType.PTOPolicies && l.Id == divisionPTOAccrualID).FirstOrDefault();

                if (item != null)
                {
                    return item.Description;
                }
                else
                {
                    // A missing accrual gives the localised not-found text, never null.
                    return CommonStrings.NotFound;
                }
            }
        }

        /// <summary>
        /// Returns every alert for the user, newest first by TimeStamp. When nothing matches, the
        /// result is an empty list, not null.
        /// </summary>
        public static List<AlertRecord> GetAllAlerts(string userName)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Names are compared lower-cased on both sides so the match ignores case; a null
                // userName argument would throw when lowered.
                var data = dbConnection.Table<AlertRecord>()
                    .Where(l => l.UserName.ToLower() == userName.ToLower())
                    .OrderByDescending(a => a.TimeStamp).ToList();

                return data;
            }
        }

        #region check

        /// <summary>
        /// Looks up by CheckHeaderID, whereas GetCheckDetail below matches on RecordID.
        /// </summary>
        public static Check GetCheck(int id)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Returns null when no check has this header id.
                return dbConnection.Table<Check>().Where(a => a.CheckHeaderID == id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Matches a single detail row by RecordID alone, with no check header involved.
        /// </summary>
        public static CheckDetail GetCheckDetail(int id)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Returns null when no detail row has this record id.
                return dbConnection.Table<CheckDetail>().Where(a => a.RecordID == id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Loads every check in the table, with no filter by employee.
        /// </summary>
        public static List<Check> GetCheckList()
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Most recent checks come first.
                return dbConnection.Table<Check>().OrderByDescending(a => a.CheckDate).ToList();
            }
        }

        /// <summary>
        /// Status is a raw int, so callers pass the numeric enum value. Example: employeeids {4, 7}
        /// with status 0 counts absences of employees 4 and 7 whose Status is 0; rows of other
        /// employees are ignored.
        /// </summary>
        public static int GetCountByStatus(int status, int[] employeeids)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Counts absences whose employee id is in the given array with the given status;
                // an empty array always gives zero.
                int total = dbConnection.Table<EmployeeAbsence>().Where(a => employeeids.Contains(a.EmployeeId) && a.Status == status).Count();
                return total;
            }
        }

        /// <summary>
        /// Reads the stored dependent and returns a new proxy object built from it. Changes made to
        /// the result do not affect the table.
        /// </summary>
        public static EmployeeDependent GetDependantRecord(int dependentId)
        {
            // The stored model is copied field by field into the proxy type; a field added to both
            // types must also be added here or it is silently dropped.
            var dependentSWAG = new EmployeeDependent();
            // This instance is only a placeholder. It is replaced by the query result before any
            // of its fields is read.
            var dependentRecord = new EmployeeDependentModel();
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // First() throws when no dependent has this id; callers must pass an existing id
                // or handle the exception.
                dependentRecord = dbConnection.Table<EmployeeDependentModel>().Where(e => e.EmployeeDependedID == dependentId).First();
            }

            dependentSWAG.Address1 = dependentRecord.Address1;
            dependentSWAG.Address2 = dependentRecord.Address2;
            dependentSWAG.City = dependentRecord.City;
            dependentSWAG.DateOfBirth = dependentRecord.DateOfBirth;
            dependentSWAG.Email = dependentRecord.Email;
            dependentSWAG.EmployeeDependedID = dependentRecord.EmployeeDependedID;
            dependentSWAG.EmployeeID = dependentRecord.EmployeeID;
            dependentSWAG.FirstName = dependentRecord.FirstName;
            dependentSWAG.LastName = dependentRecord.LastName;
            // Only the first character of the stored middle initial is kept; null or empty becomes
            // a single space, never a null char.
            dependentSWAG.MiddleInitial = !string.IsNullOrEmpty(dependentRecord.MiddleInitial) ? dependentRecord.MiddleInitial.ToCharArray()[0] : ' ';
            dependentSWAG.ModifiedOn = dependentRecord.ModifiedOn;
            dependentSWAG.Phone = dependentRecord.Phone;
            dependentSWAG.Relationship = dependentRecord.Relationship;
            dependentSWAG.SSN = dependentRecord.SSN;
            dependentSWAG.State = dependentRecord.State;
            dependentSWAG.Zip = dependentRecord.Zip;
            dependentSWAG.Gender = dependentRecord.Gender;
            // The caller receives a new object holding every copied field, SSN included.
            return dependentSWAG;
        }

        /// <summary>
        /// The stored DeviceID is returned as it is, so it may itself be empty or null.
        /// GetPushNotificationRecordByUser returns the whole record instead.
        /// </summary>
        public static string GetDeviceTokenByUser(string userName)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Only the first record for the user is taken if several match,
                // case-insensitively.
                PushNotificationRecord record = dbConnection.Table<PushNotificationRecord>().FirstOrDefault(a => a.UserName.ToLower() == userName.ToLower());

                if (record != null)
                {
                    return record.DeviceID;
                }
                else
                {
                    // An empty string signals that no token is stored for this user.
                    return "";
                }
            }
        }

        /// <summary>
        /// Matches exactly as GetDeviceTokenByUser does, but returns the whole record.
        /// </summary>
        public static PushNotificationRecord GetPushNotificationRecordByUser(string userName)
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                // Returns null when the user has no stored record.
                return dbConnection.Table<PushNotificationRecord>().FirstOrDefault(a => a.UserName.ToLower() == userName.ToLower());
            }
        }

        /// <summary>
        /// Returns every relationship row with no filter or sort.
        /// </summary>
        public static List<EmergencyContactRelationship> GetEmergencyContactRelationshipsTable()
        {
            using (SQLiteConnection dbConnection = new DataContext().GetDataContextConnection())
            {
                return dbConnection.Table<EmergencyContactRelationship>().Select(a => a).ToList();
            }
        }

        /// <summary>
        /// Maps a stored pay-on-demand status code from 0 to 9 to its localised label. Example: 3
        /// gives the Approved label and 0 the Requested label. Any code outside 0 to 9 falls to the
        /// default.
        /// </summary>
        public static string GetAdvancePayTransactionStatus(int id)
        {
            // Codes are listed out of numeric order; each must stay paired with the label its
            // string overload checks, or a round trip changes the status.
            switch (id)
            {
                case 3:
                    return PayOnDemandStrings.Approved;

                case 8:
                    return PayOnDemandStrings.Drafted;

                case 4:
                    return PayOnDemandStrings.Declined;

                case 2:
                    return PayOnDemandStrings.Cancelled;

                case 7:
                    return PayOnDemandStrings.Funded;

                case 9:
                    return PayOnDemandStrings.Paid;

                case 6:
                    return PayOnDemandStrings.OnHold;

                case 5:
                    return PayOnDemandStrings.Processing;

                case 1:
                    return PayOnDemandStrings.Pending;

                case 0:
                    return PayOnDemandStrings.Requested;

                // Unknown codes yield an empty string instead of throwing, so callers can show a
                // blank label.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Example: the Amount label gives Amount and the Percent label gives Percent. The None
        /// label reaches None through the final branch, like any unmatched text.
        /// </summary>
        public static AdditionalTaxType GetAdditionalTaxType(string id)
        {
            if (id == CommonStrings.Amount)
            {
                return AdditionalTaxType.Amount;
            }
            else if (id == CommonStrings.Percent)
            {
                return AdditionalTaxType.Percent;
            }
            else
            {
                // Unmatched text gives None rather than an exception; the int overload returns an
                // empty string for unknown codes, which comes back here as None.
                return AdditionalTaxType.None;
            }
        }

        /// <summary>
        /// Code 0 is None, 1 Amount and 2 Percent; anything else gives an empty string.
        /// </summary>
        public static string GetAdditionalTaxType(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.Percent;

                case 1:
                    return CommonStrings.Amount;

                case 0:
                    return CommonStrings.None;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Nine labels are tested in turn. Requested has no branch of its own, so the Requested
        /// label reaches its value through the final else. A label that differs from its resource
        /// string only in letter case is treated as unmatched.
        /// </summary>
        public static AdvancePayTransactionStatus GetAdvancePayTransactionStatus(string id)
        {
            if (id == PayOnDemandStrings.Approved)
            {
                return AdvancePayTransactionStatus.Approved;
            }
            else if (id == PayOnDemandStrings.Cancelled)
            {
                return AdvancePayTransactionStatus.Cancelled;
            }
            else if (id == PayOnDemandStrings.Declined)
            {
                return AdvancePayTransactionStatus.Declined;
            }
            else if (id == PayOnDemandStrings.Drafted)
            {
                return AdvancePayTransactionStatus.Drafted;
            }
            else if (id == PayOnDemandStrings.Funded)
            {
                return AdvancePayTransactionStatus.Funded;
            }
            else if (id == PayOnDemandStrings.OnHold)
            {
                return AdvancePayTransactionStatus.OnHold;
            }
            else if (id == PayOnDemandStrings.Paid)
            {
                return AdvancePayTransactionStatus.Paid;
            }
            else if (id == PayOnDemandStrings.Pending)
            {
                return AdvancePayTransactionStatus.Pending;
            }
            else if (id == PayOnDemandStrings.Processing)
            {
                return AdvancePayTransactionStatus.Processing;
            }
            else
            {
                // Any text that matches no known status, including null or empty, maps to
                // Requested, so the int overload's empty string for unknown codes turns into
                // Requested on the way back.
                return AdvancePayTransactionStatus.Requested;
            }
        }

        /// <summary>
        /// Codes 0 to 3 map to the employee, employee-and-spouse, employee-with-children and family
        /// plan labels. The family plan label has no branch in the string overload and reaches
        /// Family through its fallback.
        /// </summary>
        public static string GetBenefitCoverageType(int id)
        {
            switch (id)
            {
                case 3:
                    return BenefitsStrings.Benefits_FamilyPlan;

                case 0:
                    return BenefitsStrings.Benefits_Employee;

                case 2:
                    return BenefitsStrings.Benefits_EmployeeWithChildren;

                case 1:
                    return BenefitsStrings.Benefits_EmployeeSpouse;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Example: code 2 gives the employee-with-children label, which maps back to
        /// EmployeeChildren. Code 1 gives the spouse label, which maps back to EmployeeSpouse.
        /// </summary>
        public static BenefitCoverageType GetBenefitCoverageType(string id)
        {
            if (id == BenefitsStrings.Benefits_Employee)
            {
                return BenefitCoverageType.Employee;
            }
            else if (id == BenefitsStrings.Benefits_EmployeeSpouse)
            {
                return BenefitCoverageType.EmployeeSpouse;
            }
            else if (id == BenefitsStrings.Benefits_EmployeeWithChildren)
            {
                return BenefitCoverageType.EmployeeChildren;
            }
            else
            {
                // Unmatched text falls to Family, so the family plan label and any unknown or
                // empty value give the same result.
                return BenefitCoverageType.Family;
            }
        }

        /// <summary>
        /// Example: 0 gives Started, 1 Enrolled and 2 Declined. The string overload maps each of
        /// these labels back to the status of the same name.
        /// </summary>
        public static string GetBenefitPlanStatus(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.Declined;

                case 1:
                    return CommonStrings.Enrolled;

                case 0:
                    return CommonStrings.Started;

                default:
                    return "";
            }
        }

        public static BenefitPlanStatus GetBenefitPlanStatus(string id)
        {
            if (id == CommonStrings.Enrolled)
            {
                return BenefitPlanStatus.Enrolled;
            }
            else if (id == CommonStrings.Declined)
            {
                return BenefitPlanStatus.Declined;
            }
            else
            {
                // Started is both the match for its own label and the fallback for anything
                // unrecognised.
                return BenefitPlanStatus.Started;
            }
        }

        /// <summary>
        /// Covers codes 0 to 10 with one label each. Code 0 is Medical, which is also what the
        /// string overload returns for unknown text, so an unknown code round-trips to Medical
        /// through its empty label.
        /// </summary>
        public static string GetBenefitType(int id)
        {
            switch (id)
            {
                case 3:
                    return CommonStrings.CommuterBenefits;

                case 10:
                    return CommonStrings.DependentCareFSA;

                case 1:
                    return CommonStrings.Dental;

                case 5:
                    return CommonStrings.DisabilityLongTerm;

                case 4:
                    return CommonStrings.DisabilityShortTerm;

                case 6:
                    return CommonStrings.GroupTermLife;

                case 9:
                    return CommonStrings.HealthCareFSA;

                case 8:
                    return CommonStrings.HealthSavingsAccount;

                case 7:
                    return CommonStrings.VoluntaryLife;

                case 2:
                    return CommonStrings.Vision;

                case 0:
                    return CommonStrings.Medical;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Ten labels are tested in turn. Medical has no branch of its own and is reached only
        /// through the final branch.
        /// </summary>
        public static BenefitType GetBenefitType(string id)
        {
            if (id == CommonStrings.CommuterBenefits)
            {
                return BenefitType.CommuterBenefits;
            }
            else if (id == CommonStrings.Dental)
            {
                return BenefitType.Dental;
            }
            else if (id == CommonStrings.DependentCareFSA)
            {
                return BenefitType.DependentCareFSA;
            }
            else if (id == CommonStrings.DisabilityLongTerm)
            {
                return BenefitType.DisabilityLongTerm;
            }
            else if (id == CommonStrings.DisabilityShortTerm)
            {
                return BenefitType.DisabilityShortTerm;
            }
            else if (id == CommonStrings.GroupTermLife)
            {
                return BenefitType.GroupTermLife;
            }
            else if (id == CommonStrings.HealthCareFSA)
            {
                return BenefitType.HealthCareFSA;
            }
            else if (id == CommonStrings.HealthSavingsAccount)
            {
                return BenefitType.HealthSavingsAccount;
            }
            else if (id == CommonStrings.VoluntaryLife)
            {
                return BenefitType.VoluntaryLife;
            }
            else if (id == CommonStrings.Vision)
            {
                return BenefitType.Vision;
            }
            else
            {
                // Medical is the fallback, so an unknown or empty benefit label reads back as
                // Medical.
                return BenefitType.Medical;
            }
        }

        /// <summary>
        /// Codes 0 to 3 map to Earnings, Taxes, Deductions and DirectDeposits. Only the
        /// DirectDeposits label lacks a branch of its own in the string overload.
        /// </summary>
        public static string GetCheckDetailRecordType(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.Deductions;

                case 1:
                    return CommonStrings.Taxes;

                case 3:
                    return CommonStrings.DirectDeposits;

                case 0:
                    return CommonStrings.Earnings;

                default:
                    return "";
            }
        }

        public static CheckDetailRecordType GetCheckDetailRecordType(string id)
        {
            if (id == CommonStrings.Deductions)
            {
                return CheckDetailRecordType.Deductions;
            }
            else if (id == CommonStrings.Taxes)
            {
                return CheckDetailRecordType.Taxes;
            }
            else if (id == CommonStrings.Earnings)
            {
                return CheckDetailRecordType.Earnings;
            }
            else
            {
                // DirectDeposit is reached by its own label and by any unmatched text.
                return CheckDetailRecordType.DirectDeposit;
            }
        }

        /// <summary>
        /// Codes: 0 Flat, 1 Percent, 2 RemainOnCheck. An unknown code gives an empty string, which
        /// the string overload reads back as Percent.
        /// </summary>
        public static string GetDDCalculationType(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.RemainOnCheck;

                case 0:
                    return CommonStrings.Flat;

                case 1:
                    return CommonStrings.Percent;

                default:
                    return "";
            }
        }

        public static Presentation.Mobile.Enums.DDCalculationType GetDDCalculationType(string id)
        {
            if (id == CommonStrings.Flat)
            {
                return Presentation.Mobile.Enums.DDCalculationType.Flat;
            }
            else if (id == CommonStrings.RemainOnCheck)
            {
                return Presentation.Mobile.Enums.DDCalculationType.RemainOnCheck;
            }
            else
            {
                // Percent is the fallback. The Percent label is shared with the additional tax
                // type lookup, so the same text maps to different enums depending on which
                // overload is called.
                return Presentation.Mobile.Enums.DDCalculationType.Percent;
            }
        }

        /// <summary>
        /// Codes: 0 Spouse, 1 Child, 2 DomesticPartner. An unknown code's empty label reads back as
        /// Spouse.
        /// </summary>
        public static string GetEmployeeRelationship(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.DomesticPartner;

                case 1:
                    return CommonStrings.Child;

                case 0:
                    return CommonStrings.Spouse;

                default:
                    return "";
            }
        }

        public static DependentRelationShip GetEmployeeRelationship(string id)
        {
            if (id == CommonStrings.DomesticPartner)
            {
                return DependentRelationShip.DomesticPartner;
            }
            else if (id == CommonStrings.Child)
            {
                return DependentRelationShip.Child;
            }
            else
            {
                // Spouse is the fallback for any unmatched relationship text.
                return DependentRelationShip.Spouse;
            }
        }

        /// <summary>
        /// Codes: 0 Pending, 1 Scheduled, 2 Approved, 3 Declined. Example: 3 gives the Declined
        /// label, which maps back to Declined, and 1 gives Scheduled, which has its own branch and
        /// so does not fall to Approved.
        /// </summary>
        public static string GetEmployeeRequestStatus(int id)
        {
            switch (id)
            {
                case 3:
                    return CommonStrings.Declined;

                case 1:
                    return CommonStrings.Scheduled;

                case 0:
                    return CommonStrings.Pending;

                case 2:
                    return CommonStrings.Approved;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Both the Decline and the Declined labels map to Declined, so text produced with either
        /// resource reads back the same.
        /// </summary>
        public static EmployeeRequestStatus GetEmployeeRequestStatus(string id)
        {
            if (id == CommonStrings.Pending)
            {
                return EmployeeRequestStatus.Pending;
            }
            else if (id == CommonStrings.Scheduled)
            {
                return EmployeeRequestStatus.Scheduled;
            }
            else if (id == CommonStrings.Decline)
            {
                return EmployeeRequestStatus.Declined;
            }
            else if (id == CommonStrings.Declined)
            {
                return EmployeeRequestStatus.Declined;
            }
            else
            {
                // Unmatched text, including the empty string returned for unknown codes, falls
                // through to Approved.
                return EmployeeRequestStatus.Approved;
            }
        }

        /// <summary>
        /// Codes: 0 Approved, 1 Requested, 2 Declined. This order differs from the employee request
        /// codes, where 0 is Pending and 2 is Approved.
        /// </summary>
        public static string GetExpenseRequestStatus(int id)
        {
            switch (id)
            {
                case 2:
                    return CommonStrings.Declined;

                case 1:
                    return CommonStrings.Requested;

                case 0:
                    return CommonStrings.Approved;

                default:
                    return "";
            }
        }

        /// <summary>
        /// As with employee requests, both the Declined and the Decline labels give Declined.
        /// </summary>
        public static ExpenseRequestStatus GetExpenseRequestStatus(string id)
        {
            if (id == CommonStrings.Requested)
            {
                return ExpenseRequestStatus.Requested;
            }
            else if (id == CommonStrings.Declined)
            {
                return ExpenseRequestStatus.Declined;
            }
            else if (id == CommonStrings.Decline)
            {
                return ExpenseRequestStatus.Declined;
            }
            else
            {
                // Approved is the fallback, so the Approved label, any unknown label and the empty
                // string from an unknown code all read back as Approved.
                return ExpenseRequestStatus.Approved;
            }
        }

        /// <summary>
        /// Codes 0 to 9 map to one label each. Code 4 takes its label from TimeCardStrings; all the
        /// others come from CommonStrings.
        /// </summary>
        public static string GetHourType(int id)
        {
            switch (id)
            {
                case 5:
                    return CommonStrings.Premium;

                case 4:
                    return TimeCardStrings.TotalPaidHours;

                case 0:
                    return CommonStrings.Worked;

                case 8:
                    return CommonStrings.Meal;

                case 7:
                    return CommonStrings.Misc;

                case 1:
                    return CommonStrings.Overtime;
                                    
                case 9:
                    return CommonStrings.CompTime;

                case 2:
                    return CommonStrings.Holiday;

                case 6:
                    return CommonStrings.Break;

                case 3:
                    return CommonStrings.Absence;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Nine labels are tested in turn, and the TotalPaidHours label reaches its value through
        /// the fallback. Example: code 2 gives the Holiday label, which maps back to Holiday, while
        /// code 4 gives the total paid hours label, which ends in the final branch.
        /// </summary>
        public static HourType GetHourType(string id)
        {
            if (id == CommonStrings.Absence)
            {
                return HourType.Absence;
            }
            else if (id == CommonStrings.Break)
            {
                return HourType.Break;
            }
            else if (id == CommonStrings.CompTime)
            {
                return HourType.CompTime;
            }
            else if (id == CommonStrings.Holiday)
            {
                return HourType.Holiday;
            }
            else if (id == CommonStrings.Meal)
            {
                return HourType.Meal;
            }
            else if (id == CommonStrings.Misc)
            {
                return HourType.Misc;
            }
            else if (id == CommonStrings.Overtime)
            {
                return HourType.Overtime;
            }
            else if (id == CommonStrings.Premium)
            {
                return HourType.Premium;
            }
            else if (id == CommonStrings.Worked)
            {
                return HourType.Worked;
            }
            else
            {
                // TotalPaidHours is the fallback; its display text comes from TimeCardStrings
                // rather than CommonStrings, so that text also lands here by default.
                return HourType.TotalPaidHours;
            }
        }

        #endregion check
    }
}
