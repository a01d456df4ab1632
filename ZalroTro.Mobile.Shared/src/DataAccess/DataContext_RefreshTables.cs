/*
 * Keeps the local SQLite tables in step with data fetched for each module. Most Refresh methods
 * follow the same steps. Each opens a new connection from DataContext, removes the local rows
 * whose keys appear in the incoming list, inserts that list, and then passes the caller's
 * timestamp to UpdateSystemModuleDataUpdated for the matching SystemModuleType. Overloads that
 * take the unqualified types convert them with a SwagToMobile helper and forward to the
 * mobile-typed overload, so each table's write logic sits in one place. Header/detail data
 * (checks, pay entries, payrolls) deletes detail rows before their header and inserts headers
 * before details. The file ends with a push-notification lookup and two dependent converters.
 */
using System;
using SQLite;
using System.Linq;
using System.Collections.Generic;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        /// <summary>
        /// Replaces absence rows matched on the key column "EmployeeAbsenceId" and then inserts the
        /// whole list. The second InsertAll argument is sqlite-net's runInTransaction, so the
        /// insert is batched in its own transaction, apart from the delete step before it. Pass
        /// useLastUpdate as false to store the rows without moving the Absence module's timestamp.
        /// </summary>
        public static void RefreshAbsenceTable(List<ZalroTro.Presentation.Mobile.EmployeeAbsence> absence, DateTime lastUpdate, bool useLastUpdate = true)
        {
            // The connection lives only for this using block and is disposed when it ends, even if
            // the delete or insert throws.
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeAbsence>(conn, absence, "EmployeeAbsenceId");
                conn.InsertAll(absence, true);

                if (useLastUpdate)
                {
                    // Reached only after the delete and insert have returned, so a throwing insert
                    // leaves the module's timestamp where it was.
                    UpdateSystemModuleDataUpdated(SystemModuleType.Absence, lastUpdate);
                }
            }
        }


        /// <summary>
        /// Converts the unqualified list with SwagToMobileEmployeeAbsenceList and forwards it,
        /// keeping the useLastUpdate choice.
        /// </summary>
        public static void RefreshAbsenceTable(List<EmployeeAbsence> absence, DateTime lastUpdate, bool useLastUpdate = true)
        {
            RefreshAbsenceTable(SwagToMobileEmployeeAbsenceList(absence), lastUpdate, useLastUpdate);
        }


        /// <summary>
        /// Full replace rather than a keyed one: an empty list leaves the accrual table empty, and
        /// the Accruals timestamp is still set.
        /// </summary>
        public static void RefreshAccrualsTable(List<ZalroTro.Presentation.Mobile.EmployeeAccrual> accruals, DateTime lastUpdate)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Delete all and add. For Accruals we do that.
                conn.DeleteAll<ZalroTro.Presentation.Mobile.EmployeeAccrual>();
                conn.InsertAll(accruals, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.Accruals, lastUpdate);
            }
        }


        /// <summary>
        /// Conversion overload; all writing happens in the mobile-typed version above.
        /// </summary>
        public static void RefreshAccrualsTable(List<EmployeeAccrual> accruals, DateTime lastUpdate)
        {
            RefreshAccrualsTable(SwagToMobileEmployeeAccrualList(accruals), lastUpdate);
        }


        /// <summary>
        /// checks must not be null, because Select on a null source throws ArgumentNullException.
        /// Example: incoming checks with CheckHeaderID 5 and 9 while only 5 is stored locally. The
        /// loop deletes the detail rows and the header for 5, then headers 5 and 9 and all their
        /// details are inserted.
        /// </summary>
        public static void RefreshCheckTable(List<ZalroTro.Presentation.Mobile.Check> checks, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Delete pay detail and pay header.
                var ids = checks.Select(a => a.CheckHeaderID);
                // ToList reads the matching headers into memory before the loop starts, so the
                // deletes below do not run while this query is still being read.
                var checksToBeDeleted = conn.Table<ZalroTro.Presentation.Mobile.Check>()
                                    .Where(e => ids.Contains(e.CheckHeaderID))
                                           .ToList();
                foreach (var ot in checksToBeDeleted)
                {
                    var delCheckHeaderId = ot.CheckHeaderID;
                    // Table and column names come from Constants and are quoted; the header id is
                    // bound through the ? parameter.
                    string cmdDetail = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.CheckDetail, Constants.CheckHeaderID);
                    string cmdHeader = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.Check, Constants.CheckHeaderID);

                    // Detail rows are removed by their header id first, then the header itself, so
                    // no detail rows are left for a header that is gone.
                    conn.Execute(cmdDetail, delCheckHeaderId);
                    conn.Execute(cmdHeader, delCheckHeaderId);
                }

                //Insert the pay entryies- header and details.
                conn.InsertAll(checks, true);
                // Detail rows are collected from each check's CheckDetails and inserted
                // separately; a check whose CheckDetails is null makes AddRange throw.
                var details = new List<ZalroTro.Presentation.Mobile.CheckDetail>();
                if (checks != null)
                {
                    foreach (var i in checks)
                    {
                        details.AddRange(i.CheckDetails);
                    }
                }
                // Details go in after their headers, in one batch.
                conn.InsertAll(details, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.Checks, lastUpdated);
            }
        }


        /// <summary>
        /// Conversion overload via SwagToMobileCheckList.
        /// </summary>
        public static void RefreshCheckTable(List<Check> checks, DateTime lastUpdated)
        {
            RefreshCheckTable(SwagToMobileCheckList(checks), lastUpdated);
        }


        /// <summary>
        /// Despite its name, the parameter is a single EmergencyContactRelationship object. After
        /// this call the table holds only that one row. No module timestamp is passed.
        /// </summary>
        public static void RefreshEmployeeContactsRelationshipsTable(EmergencyContactRelationship relationshipString)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<EmergencyContactRelationship>();
                conn.Insert(relationshipString);
            }
        }

        /// <summary>
        /// Each dependent is converted to EmployeeDependentModel before the connection opens. A
        /// null list gives an empty model list, so nothing is inserted but the EmployeeDependents
        /// timestamp is still passed.
        /// </summary>
        public static void RefreshEmployeeDependentsTable(List<ZalroTro.Presentation.Mobile.EmployeeDependent> dependentsList, DateTime lastUpdated)
        {
            List<EmployeeDependentModel> modelsList = new List<EmployeeDependentModel>();

            if (dependentsList != null)
            {
                foreach (var item in dependentsList)
                {
                    modelsList.Add(EmployeeDependentObjectToModel(item));
                }
            }
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // Models are matched on the column "EmployeeDependedID", spelled as the model
                // names it.
                DeleteHelper.DeleteTheseObjects<EmployeeDependentModel>(conn, modelsList, "EmployeeDependedID");
                conn.InsertAll(modelsList, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeDependents, lastUpdated);
            }
        }

        /// <summary>
        /// Keyed replace on "EmployeeAdvancePayID", then timestamp for EmployeeAdvancePay.
        /// </summary>
        public static void RefreshEmployeeAdvancePayTable(List<EmployeeAdvancePay> list, DateTime lastUpdate)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<EmployeeAdvancePay>(conn, list, "EmployeeAdvancePayID");
                conn.InsertAll(list, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeAdvancePay, lastUpdate);
            }
        }

        public static void RefreshEmployeeAdvancePayTransactionTable(List<EmployeeAdvancePayTransaction> list, DateTime lastUpdate)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // The generic type is inferred from list here; the key column is
                // "EmployeeAdvancePayTransactionID".
                DeleteHelper.DeleteTheseObjects(conn, list, "EmployeeAdvancePayTransactionID");
                conn.InsertAll(list, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeAdvancePayTransaction, lastUpdate);
            }
        }

        /// <summary>
        /// Keyed replace of directory rows on "EmployeeID".
        /// </summary>
        public static void RefreshEmployeeDirecotryTable(List<ZalroTro.Presentation.Mobile.EmployeeDirectory> employeeDirectory, DateTime lastUpdate)
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeDirectory>(conn, employeeDirectory, "EmployeeID");
                conn.InsertAll(employeeDirectory, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeDirecotry, lastUpdate);
            }
        }

        /// <summary>
        /// Converts Employee items to directory rows with SwagToMobileEmployeeDirectoryList and
        /// forwards to the overload above.
        /// </summary>
        public static void RefreshEmployeeDirecotryTable(List<Employee> employeeDirectory, DateTime lastUpdate)
        {
            RefreshEmployeeDirecotryTable(SwagToMobileEmployeeDirectoryList(employeeDirectory), lastUpdate);
        }


        /// <summary>
        /// Writes Presentation.Mobile.Employee rows, keyed on "EmployeeID", but records the same
        /// EmployeeDirecotry module timestamp as the directory overload.
        /// </summary>
        public static void RefreshEmployeeDirecotryTable(List<Presentation.Mobile.Employee> employeeDirectory, DateTime lastUpdate)
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.Employee>(conn, employeeDirectory, "EmployeeID");
                conn.InsertAll(employeeDirectory, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeDirecotry, lastUpdate);
            }
        }

        /// <summary>
        /// Keyed replace on "EmployeeDirectDepositID", then the DirectDeposit timestamp.
        /// </summary>
        public static void RefreshEmployeeDirectDepositTable(List<ZalroTro.Presentation.Mobile.EmployeeDirectDeposit> requests, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeDirectDeposit>(conn, requests, "EmployeeDirectDepositID");
                conn.InsertAll(requests, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.DirectDeposit, lastUpdated);
            }
        }

        /// <summary>
        /// Keyed replace on "EmployeeTaxID"; unlike RefreshSwagEmployeeTaxTable, the timestamp is
        /// always passed here.
        /// </summary>
        public static void RefreshEmployeeTaxTable(List<ZalroTro.Presentation.Mobile.EmployeeTax> requests, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeTax>(conn, requests, "EmployeeTaxID");
                conn.InsertAll(requests, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeTax, lastUpdated);
            }
        }

        /// <summary>
        /// Keyed replace on "EmployeeExpenseId"; useLastUpdate as false skips the EmployeeExpense
        /// timestamp.
        /// </summary>
        public static void RefreshExpensesTable(List<ZalroTro.Presentation.Mobile.EmployeeExpense> requests, DateTime lastUpdated, bool useLastUpdate = true)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeExpense>(conn, requests, "EmployeeExpenseId");
                conn.InsertAll(requests, true);

                if (useLastUpdate)
                {
                    UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeExpense, lastUpdated);
                }
            }
        }

        /// <summary>
        /// Each contact is turned into an EmployeeContactModel through ContactToModel. The table is
        /// then fully replaced, so a null or empty list clears every stored contact and still sets
        /// the timestamp.
        /// </summary>
        public static void RefreshEmployeeContactTable(List<ZalroTro.Presentation.Mobile.EmployeeContact> contacts, DateTime lastUpdated)
        {
            List<EmployeeContactModel> modelsList = new List<EmployeeContactModel>();

            if (contacts != null)
            {
                foreach (var item in contacts)
                {
                    var contactModel = ContactToModel(item);
                    modelsList.Add(contactModel);
                }
            }
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<EmployeeContactModel>();
                conn.InsertAll(modelsList, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeContact, lastUpdated);
            }
        }

        /// <summary>
        /// Conversion overload via SwagToMobileEmployeeExpenseList, keeping the useLastUpdate
        /// choice.
        /// </summary>
        public static void RefreshExpensesTable(List<EmployeeExpense> requests, DateTime lastUpdated, bool useLastUpdate = true)
        {
            RefreshExpensesTable(SwagToMobileEmployeeExpenseList(requests), lastUpdated, useLastUpdate);
        }


        /// <summary>
        /// Deletes by the pair (record type, CodeID) for each incoming item rather than by a single
        /// id. For example, an item with CodeID 12 removes every stored row that has its record
        /// type and CodeID 12, so several stored rows can give way to one incoming row. A null list
        /// throws at the foreach. No module timestamp is passed here.
        /// </summary>
        public static void RefreshPayCalendarsDetailTable(List<ZalroTro.Presentation.Mobile.PayCalendarDetail> payrollDetails, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                foreach (var item in payrollDetails)
                {
                    string cmd = string.Format("delete from \"{0}\" where \"{1}\" = ? and  \"{2}\" = ?", Constants.PayCalendarDetail, Constants.PayCalendarDetailRecordType, "CodeID");
                    // The record type is bound in its string form from Convert.ToString, next to
                    // the CodeID value.
                    conn.Execute(cmd, Convert.ToString(item.PayCalendarDetailRecordType), item.CodeID);
                }
                conn.InsertAll(payrollDetails, true);
            }
        }

        /// <summary>
        /// Conversion overload via SwagToMobilePayCalendarDetailList.
        /// </summary>
        public static void RefreshPayCalendarsDetailTable(List<PayCalendarDetail> payrollDetails, DateTime lastUpdated)
        {
            RefreshPayCalendarsDetailTable(SwagToMobilePayCalendarDetailList(payrollDetails), lastUpdated);
        }

        /// <summary>
        /// Writes only the PayCalendar header rows, keyed on "PayrollID". Detail rows are written
        /// by RefreshPayCalendarsDetailTable or RefreshPayroll.
        /// </summary>
        public static void RefreshPayCalendarsTable(List<ZalroTro.Presentation.Mobile.PayCalendar> payrolls, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.PayCalendar>(conn, payrolls, "PayrollID");
                conn.InsertAll(payrolls, true);
                UpdateSystemModuleDataUpdated(SystemModuleType.PayCalendar, lastUpdated);
            }
        }


        /// <summary>
        /// Conversion overload via SwagToMobilePayCalendarList.
        /// </summary>
        public static void RefreshPayCalendarsTable(List<PayCalendar> payrolls, DateTime lastUpdated)
        {
            RefreshPayCalendarsTable(SwagToMobilePayCalendarList(payrolls), lastUpdated);
        }

        /// <summary>
        /// Refreshes one pay entry without touching any module timestamp. The two deletes run
        /// whether or not the entry is stored, since a delete that matches nothing has no effect.
        /// </summary>
        public static void RefreshPayEntry(ZalroTro.Presentation.Mobile.PayEntryHeader payEntry)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Delete pay detail and pay header.
                var delPayEntryId = payEntry.PayEntryID;
                string cmdDetail = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayEntryDetail, Constants.PayEntryID);
                string cmdHeader = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayEntryHeader, Constants.PayEntryID);

                conn.Execute(cmdDetail, delPayEntryId);
                conn.Execute(cmdHeader, delPayEntryId);

                //Insert the pay entryies- header and details.
                conn.Insert(payEntry);
                var details = new List<ZalroTro.Presentation.Mobile.PayEntryDetail>();
                // PayEntryDetails must not be null, or AddRange throws after the header has
                // already been inserted.
                details.AddRange(payEntry.PayEntryDetails);
                conn.InsertAll(details, true);

            }
        }

        /// <summary>
        /// Same header/detail steps as RefreshCheckTable, keyed on PayEntryID. payEntries must not
        /// be null, because the Select before it would throw.
        /// </summary>
        public static void RefreshPayEntryTable(List<ZalroTro.Presentation.Mobile.PayEntryHeader> payEntries, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Delete pay detail and pay header.
                var ids = payEntries.Select(a => a.PayEntryID);
                // Only stored headers whose PayEntryID is in the incoming list are deleted, with
                // their details; other stored entries stay.
                var allPayEntriesToBeDeleted = conn.Table<ZalroTro.Presentation.Mobile.PayEntryHeader>()
                                    .Where(e => ids.Contains(e.PayEntryID))
                                           .ToList();
                foreach (var ot in allPayEntriesToBeDeleted)
                {
                    var delPayEntryId = ot.PayEntryID;
                    string cmdDetail = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayEntryDetail, Constants.PayEntryID);
                    string cmdHeader = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayEntryHeader, Constants.PayEntryID);

                    conn.Execute(cmdDetail, delPayEntryId);
                    conn.Execute(cmdHeader, delPayEntryId);
                }

                //Insert the pay entryies- header and details.
                conn.InsertAll(payEntries, true);
                var details = new List<ZalroTro.Presentation.Mobile.PayEntryDetail>();
                if (payEntries != null)
                {
                    foreach (var i in payEntries)
                    {
                        details.AddRange(i.PayEntryDetails);
                    }
                }
                // Each entry's PayEntryDetails is added to one list, and all of them are inserted
                // after the headers.
                conn.InsertAll(details, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.PayEntry, lastUpdated);
            }
        }

        /// <summary>
        /// Refreshes one payroll by PayrollID. Detail rows are removed by PayrollID here, while
        /// RefreshPayCalendarsDetailTable matches on record type and CodeID. Then the header is
        /// deleted, the header inserted, and its Details inserted. No timestamp is passed.
        /// </summary>
        public static void RefreshPayroll(ZalroTro.Presentation.Mobile.PayCalendar payroll)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Delete payroll detail and header.
                var delPayrollId = payroll.PayrollID;
                string cmdDetail = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayCalendarDetail, Constants.PayrollID);
                string cmdHeader = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.PayCalendar, Constants.PayrollID);

                conn.Execute(cmdDetail, delPayrollId);
                conn.Execute(cmdHeader, delPayrollId);

                //Insert the payrolls- header and details.
                conn.Insert(payroll);
                var details = new List<ZalroTro.Presentation.Mobile.PayCalendarDetail>();
                // payroll.Details must not be null, or AddRange throws after the header has been
                // inserted.
                details.AddRange(payroll.Details);
                conn.InsertAll(details, true);

            }
        }

        /// <summary>
        /// Keyed replace on "ReportID", then the Reports timestamp.
        /// </summary>
        public static void RefreshReportsTable(List<ZalroTro.Presentation.Mobile.Report> reports, DateTime lastUpdate)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.Report>(conn, reports, "ReportID");
                conn.InsertAll(reports, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.Reports, lastUpdate);
            }
        }

        /// <summary>
        /// Conversion overload via SwagToMobileReportList.
        /// </summary>
        public static void RefreshReportsTable(List<Report> reports, DateTime lastUpdate)
        {

            RefreshReportsTable(SwagToMobileReportList(reports), lastUpdate);
        }


        /// <summary>
        /// Keyed replace on "EmployeeRequestId", then the Request timestamp.
        /// </summary>
        public static void RefreshRequestsTable(List<ZalroTro.Presentation.Mobile.EmployeeRequest> requests, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseObjects<ZalroTro.Presentation.Mobile.EmployeeRequest>(conn, requests, "EmployeeRequestId");
                conn.InsertAll(requests, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.Request, lastUpdated);
            }
        }

        /// <summary>
        /// Conversion overload via SwagToMobileEmployeeRequestList.
        /// </summary>
        public static void RefreshRequestsTable(List<EmployeeRequest> requests, DateTime lastUpdated)
        {
            RefreshRequestsTable(SwagToMobileEmployeeRequestList(requests), lastUpdated);
        }


        /// <summary>
        /// Takes the unqualified EmployeeTax list. Ids are read from it before conversion, and it
        /// is converted only at insert time, so the EmployeeTaxID values must carry over unchanged
        /// for the deletes to match.
        /// </summary>
        public static void RefreshSwagEmployeeTaxTable(List<EmployeeTax> requests, DateTime serverTime)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                var ids = requests.Select(a => a.EmployeeTaxID);
                var all = conn.Table<ZalroTro.Presentation.Mobile.EmployeeTax>()
                                    .ToList();
                var allstring = JsonConvert.SerializeObject(all);
                // Stored tax rows whose EmployeeTaxID is among the incoming ids; each one is
                // deleted by its id in the loop.
                var allEmployeeTaxToBeDeleted = conn.Table<ZalroTro.Presentation.Mobile.EmployeeTax>()
                                                .Where(e => ids.Contains(e.EmployeeTaxID));
                
                foreach (var ot in allEmployeeTaxToBeDeleted)
                {
                    var delEmployeeTaxId = ot.EmployeeTaxID;
                    string cmdEmployeeTax = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.EmployeeTax, Constants.EmployeeTaxID);

                    conn.Execute(cmdEmployeeTax, delEmployeeTaxId);
                }
                // The rows are converted with SwagToMobileEmployeeTaxList and then inserted.
                conn.InsertAll(SwagToMobileEmployeeTaxList(requests), true);

                // This shouldn't be fired for supervisor base "edit" call back, other wise it will wrappper up and there will be double/repeatative call, which is not required.
                if (!GlobalContext.IsSupervisor)
                {
                    UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeTax, serverTime);
                }
            }
        }

        /// <summary>
        /// Despite its name, this writes EmployeeDirectDeposit rows and records the DirectDeposit
        /// module, like RefreshEmployeeDirectDepositTable. The difference is that it deletes
        /// through explicit SQL per matched id and skips the timestamp for supervisors.
        /// </summary>
        public static void RefreshSwagProxyEmployeeCompensationTable(List<ZalroTro.Presentation.Mobile.EmployeeDirectDeposit> requests, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                var ids = requests.Select(a => a.EmployeeDirectDepositID);

                var allEmployeeDirectDepositToBeDeleted = conn.Table<ZalroTro.Presentation.Mobile.EmployeeDirectDeposit>()
                                                .Where(e => ids.Contains(e.EmployeeDirectDepositID));

                foreach (var ot in allEmployeeDirectDepositToBeDeleted)
                {
                    var delEmployeeCompensationId = ot.EmployeeDirectDepositID;
                    string cmdDirectDeposit = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.EmployeeDirectDeposit, Constants.EmployeeDirectDepositID);

                    conn.Execute(cmdDirectDeposit, delEmployeeCompensationId);
                }
                conn.InsertAll(requests, true);

                // This shouldn't be fired for supervisor base "edit" call back, other wise it will wrappper up and there will be double/repeatative call, which is not required.
                if (!GlobalContext.IsSupervisor)
                {
                    UpdateSystemModuleDataUpdated(SystemModuleType.DirectDeposit, lastUpdated);
                }
            }
        }

        /// <summary>
        /// Dependents are converted with SwagToMobileEmployeeDependentModel. A null list gives an
        /// empty model list, so no rows are deleted or inserted.
        /// </summary>
        public static void RefreshSwagProxyEmployeeDependentsTable(List<EmployeeDependent> dependentsList, DateTime lastUpdated)
        {
            List<EmployeeDependentModel> modelsList = new List<EmployeeDependentModel>();

            if (dependentsList != null)
            {
                foreach (var item in dependentsList)
                {
                    modelsList.Add(SwagToMobileEmployeeDependentModel(item));
                }
            }
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                var ids = modelsList.Select(a => a.EmployeeDependedID);

                // Matches stored models on the converted ids, so the conversion must keep
                // EmployeeDependedID for stored rows to be replaced.
                var existingRecords = conn.Table<EmployeeDependentModel>()
                                                .Where(e => ids.Contains(e.EmployeeDependedID));

                foreach (var ot in existingRecords)
                {
                    var id = ot.EmployeeDependedID;
                    string commandText = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.EmployeeDependentModel, Constants.EmployeeDependedID);

                    conn.Execute(commandText, id);
                }

                conn.InsertAll(modelsList, true);

                // This shouldn't be fired for supervisor base "edit" call back, other wise it will wrappper up and there will be double/repeatative call, which is not required.
                if (!GlobalContext.IsSupervisor)
                {
                    UpdateSystemModuleDataUpdated(SystemModuleType.EmployeeDependents, lastUpdated);
                }
            }
        }

        /// <summary>
        /// yearEndForms must not be null, because Select would throw. Stored forms matching an
        /// incoming EmployeePayrollFormID are deleted one by one, then all incoming forms are
        /// inserted.
        /// </summary>
        public static void RefreshYearEndFormsTable(List<ZalroTro.Presentation.Mobile.YearEndPayrollForm> yearEndForms, DateTime lastUpdated)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                var ids = yearEndForms.Select(a => a.EmployeePayrollFormID);

                var all = conn.Table<ZalroTro.Presentation.Mobile.YearEndPayrollForm>()
                                                .Where(e => ids.Contains(e.EmployeePayrollFormID));
                foreach (var ot in all)
                {
                    var formID = ot.EmployeePayrollFormID;
                    string cmdDetail = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.YearEndPayrollForm, Constants.EmployeePayrollFormID);

                    conn.Execute(cmdDetail, formID);
                }

                conn.InsertAll(yearEndForms, true);

                UpdateSystemModuleDataUpdated(SystemModuleType.YearEndForms, lastUpdated);
            }
        }


        /// <summary>
        /// Conversion overload via SwagToMobileYearEndPayrollFormList.
        /// </summary>
        public static void RefreshYearEndFormsTable(List<YearEndPayrollForm> yearEndForms, DateTime lastUpdated)
        {
            RefreshYearEndFormsTable(SwagToMobileYearEndPayrollFormList(yearEndForms), lastUpdated);
        }

        /// <summary>
        /// Returns true only when a record exists for userName, and sets isEnabled from it. It
        /// returns false in two cases, each with its own formatted message: when no records exist
        /// at all, and when none belongs to this user. Both out values are set before any return.
        /// </summary>
        public static bool ShouldPromptForPushNotificationFeature(string userName, out string message, out bool isEnabled)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                PushNotificationRecord recordForUser = null;
                message = "";
                isEnabled = false;

                // An empty table means nothing is stored yet, so the PushNotificationRegister text
                // is formatted with userName.
                if (conn.Table<PushNotificationRecord>().Count() <= 0)
                {
                    message = string.Format(ZalroTro.Mobile.Shared.Resources.CommonStrings.PushNotificationRegister, userName);
                    return false;
                }
                //Check if supervisor is attached to environment.
                recordForUser = conn.Table<PushNotificationRecord>().FirstOrDefault(a => a.UserName.ToLower() == userName.ToLower());
                if (recordForUser == null)
                {
                    message = string.Format(ZalroTro.Mobile.Shared.Resources.CommonStrings.PushNotificationRegistered, userName);
                    return false;
                }
                // isEnabled is meaningful only when the method returns true; on the false paths it
                // stays false.
                isEnabled = recordForUser.Enabled;
                return true;
            }
        }

        /// <summary>
        /// Converts a local dependent to the server shape. MiddleInitial is a char locally and a
        /// string on the server, so it is turned into a one-character string, or left null (not
        /// sent) when no initial is set.
        /// </summary>
        public static EmployeeDependent MobileToSwagEmployeeDependent(Presentation.Mobile.EmployeeDependent presMobileDependent)
        {
            // Copies the fields one to one. SSN is sent as Ssn, and MiddleInitial is the only
            // field whose type changes.
            return new EmployeeDependent
            {
                EmployeeID = presMobileDependent.EmployeeID,
                EmployeeDependedID = presMobileDependent.EmployeeDependedID,
                FirstName = presMobileDependent.FirstName,
                MiddleInitial = presMobileDependent.MiddleInitial == '\0' ? null : presMobileDependent.MiddleInitial.ToString(),
                LastName = presMobileDependent.LastName,
                Email = presMobileDependent.Email,
                Address1 = presMobileDependent.Address1,
                Address2 = presMobileDependent.Address2,
                City = presMobileDependent.City,
                State = presMobileDependent.State,
                Zip = presMobileDependent.Zip,
                Phone = presMobileDependent.Phone,
                Ssn = presMobileDependent.SSN,
                ModifiedOn = presMobileDependent.ModifiedOn,
                TabacaUser = presMobileDependent.TabacaUser,
                IsDisabled = presMobileDependent.IsDisabled,
                Relationship = presMobileDependent.Relationship,
                Gender = presMobileDependent.Gender,
                DateOfBirth = presMobileDependent.DateOfBirth
            };
        }

        public static Presentation.Mobile.EmployeeDependent SwagToMobileEmployeeDependent(EmployeeDependent swagDep)
        {
            // Reverse of MobileToSwagEmployeeDependent. For MiddleInitial, null becomes an empty
            // string, giving an empty char array, so FirstOrDefault yields '\0'; "Q." gives 'Q'.
            // Sending '\0' back through MobileToSwagEmployeeDependent yields null again.
            // DateOfBirth keeps null when it has no value.
            return new Presentation.Mobile.EmployeeDependent()
            {
                EmployeeID = swagDep.EmployeeID,
                EmployeeDependedID = swagDep.EmployeeDependedID,
                FirstName = swagDep.FirstName,
                MiddleInitial = (swagDep.MiddleInitial ?? string.Empty).ToCharArray().FirstOrDefault(),
                LastName = swagDep.LastName,
                Email = swagDep.Email,
                Address1 = swagDep.Address1,
                Address2 = swagDep.Address2,
                City = swagDep.City,
                State = swagDep.State,
                Zip = swagDep.Zip,
                Phone = swagDep.Phone,
                SSN = swagDep.Ssn,
                ModifiedOn = swagDep.ModifiedOn,
                TabacaUser = swagDep.TabacaUser,
                IsDisabled = swagDep.IsDisabled,
                Relationship = swagDep.Relationship,
                Gender = swagDep.Gender,
                DateOfBirth = swagDep.DateOfBirth == null ? (DateTime?)null : swagDep.DateOfBirth.Value
            };
        }
    }
}
