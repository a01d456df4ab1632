/*
 * Keeps the app's local SQLite data and its diagnostics. It replaces cached internal employees and
 * moves their sync watermark forward, copies employee tax data field by field between the
 * presentation model and the service proxy model, and turns lookup lists into picker strings.
 * Debug records are built by AddDebugRecord, stamped with a "now" time, echoed to App Center
 * analytics, and held in an in-memory backlog until SaveLogsToDbPeriodically drains them into
 * log.sqlite and trims old rows. Connections come from GetDataContextConnection and each caller
 * disposes its own, while whole-file reads and the log flush run inside DbLock.LockAndRun.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Services;
using ZalroTro.Mobile.Shared.SwagProxy;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        /// <summary>
        /// Replaces cached internal employees with the given list and moves the module's sync
        /// watermark forward. Rows whose EmployeeID appears in the list are deleted and then the
        /// whole list is inserted, so a resent employee ends up with one fresh row. The watermark
        /// stored through UpdateSystemModuleDataUpdated is the later of the previous watermark and
        /// the list's newest ModifiedOn. Returns true only when the list's newest ModifiedOn equals
        /// the previous watermark exactly.
        /// </summary>
        public static bool UpsertInternalEmployees(List<InternalEmployee> list)
        {
            using (var myConnection = new DataContext().GetDataContextConnection())
            {
                // Previous watermark, read before any rows change, so both the comparison and the
                // max below use the value from before this batch.
                var minDate = GetMaxModifiedOnForInternalEmployees();

                // An empty list yields one millisecond past DateTime.MinValue, which loses the max
                // below to any stored watermark at or past that point, so an empty batch keeps
                // such a watermark unchanged.
                var maxDate = list.Any() ? list.Max(ee => ee.ModifiedOn) : DateTime.MinValue.AddMilliseconds(1);
                AddDebugRecord(Constants.UpsertInternalEmployees, Constants.InternalEmployee, new { minDate, maxDate });

                var ids = list.Select(ee => ee.EmployeeID).ToList();
                // The EmployeeID values are joined with commas into the IN list; for IDs 4, 9 and
                // 12 the statement ends in "in ( 4,9,12 )".
                var sql = "DELETE FROM \"InternalEmployee\" WHERE EmployeeID in ( " + string.Join(",", ids) + " )";
                AddDebugRecord(Constants.UpsertInternalEmployees, Constants.InternalEmployee, new { sql });

                // The delete runs before InsertAll so that resent employees are not inserted
                // beside their old rows. InsertAll's true argument tells sqlite-net to wrap all
                // the inserts in one transaction.
                myConnection.Execute(sql);
                myConnection.InsertAll(list, true);

                // Both dates become millisecond offsets from DateTime.MinValue so Math.Max can
                // pick the later one. With the stored watermark 5,000 ms past MinValue and the
                // batch max 8,000 ms past it, newMinDate is 8,000 and ret below is MinValue plus
                // 8,000 ms.
                var newMinDate = Math.Max(maxDate.Subtract(DateTime.MinValue).TotalMilliseconds,minDate.Subtract(DateTime.MinValue).TotalMilliseconds);
                AddDebugRecord(Constants.UpsertInternalEmployees, Constants.InternalEmployee, new { newMinDate });

                var ret = DateTime.MinValue.AddMilliseconds(newMinDate);
                AddDebugRecord(Constants.UpsertInternalEmployees, Constants.InternalEmployee, new { ret });

                UpdateSystemModuleDataUpdated(SystemModuleType.InternalEmployee, ret);
                // Compares the batch max with the watermark read at the start, not with ret. An
                // empty batch returns true only if the stored watermark is exactly one millisecond
                // past MinValue.
                return maxDate == minDate;
            }
        }

        /// <summary>
        /// Each call returns a new DbLock on DatabasePath, typed as SQLiteConnection. The caller
        /// owns it and must dispose it, as the using blocks in this file do. The TimeSpan arguments
        /// are days, hours, minutes, seconds and milliseconds, so 30 seconds plus 30,000
        /// milliseconds gives a busy timeout of 60 seconds before a locked database is reported as
        /// an error.
        /// </summary>
        public SQLiteConnection GetDataContextConnection()
        {
            return new DbLock(DatabasePath, false)
            {
                BusyTimeout = new TimeSpan(0, 0, 0, 30, 30 * 1000)
            };
        }

        /// <summary>
        /// Builds the put payload from the presentation model by copying fields one at a time onto
        /// a new EmployeeTax. The argument must not be null, because its properties are read
        /// without a check. The StateTaxTable, SpecialExemptions and Exemptions description helpers
        /// are not copied, so they keep the defaults of a new EmployeeTax; MobileToSwagEmployeeTax
        /// does copy them.
        /// </summary>
        public static EmployeeTaxPutModel MobileToSwagEmployeeTaxPutModel(Presentation.Mobile.EmployeeTax employeeTax)
        {
            var model = new EmployeeTaxPutModel();
            model.EmployeeTax = new EmployeeTax();
            model.EmployeeTax.ModifiedOn = employeeTax.ModifiedOn;
            model.EmployeeTax.AdditionalAmount = employeeTax.AdditionalAmount;
            model.EmployeeTax.AdditionalWitholdingType = employeeTax.AdditionalWitholdingType;
            model.EmployeeTax.StateTaxTableLable = employeeTax.StateTaxTableLable;
            model.EmployeeTax.SpecialExemptionsLable = employeeTax.SpecialExemptionsLable;
            model.EmployeeTax.ExemptionsLable = employeeTax.ExemptionsLable;
            model.EmployeeTax.AllowAdditional = employeeTax.AllowAdditional;
            model.EmployeeTax.UseStateTaxTable = employeeTax.UseStateTaxTable;
            model.EmployeeTax.StateTaxTableID = employeeTax.StateTaxTableID;
            model.EmployeeTax.UseExemtions = employeeTax.UseExemtions;
            model.EmployeeTax.UseSpecialExemtions = employeeTax.UseSpecialExemtions;
            model.EmployeeTax.SpecialExemptions = employeeTax.SpecialExemptions;
            model.EmployeeTax.Exemptions = employeeTax.Exemptions;
            model.EmployeeTax.FillingStatusID = employeeTax.FillingStatusID;
            model.EmployeeTax.TaxCode = employeeTax.TaxCode;
            model.EmployeeTax.EmployeeTaxID = employeeTax.EmployeeTaxID;
            model.EmployeeTax.TaxCodeID = employeeTax.TaxCodeID;
            model.EmployeeTax.EmployeeID = employeeTax.EmployeeID;
            model.EmployeeTax.AvalibleFillingStatus = employeeTax.AvalibleFillingStatus;
            model.EmployeeTax.AvalibleStateTaxTables = employeeTax.AvalibleStateTaxTables;
            model.EmployeeTax.UseDependentCredit = employeeTax.UseDependentCredit;
            model.EmployeeTax.DependentCredit = employeeTax.DependentCredit;
            model.EmployeeTax.DependentCreditLable = employeeTax.DependentCreditLable;
            model.EmployeeTax.DependentCreditDescriptionHelper = employeeTax.DependentCreditDescriptionHelper;
            model.EmployeeTax.UseOtherIncome = employeeTax.UseOtherIncome;
            model.EmployeeTax.OtherIncome = employeeTax.OtherIncome;
            model.EmployeeTax.OtherIncomeLable = employeeTax.OtherIncomeLable;
            model.EmployeeTax.OtherIncomeDescriptionHelper = employeeTax.OtherIncomeDescriptionHelper;
            model.EmployeeTax.UseDeductions = employeeTax.UseDeductions;
            model.EmployeeTax.Deductions = employeeTax.Deductions;
            model.EmployeeTax.DeductionsLable = employeeTax.DeductionsLable;
            model.EmployeeTax.DeductionsDescriptionHelper = employeeTax.DeductionsDescriptionHelper;
            model.EmployeeTax.UseMultipleJobs = employeeTax.UseMultipleJobs;
            model.EmployeeTax.MultipleJobs = employeeTax.MultipleJobs;
            model.EmployeeTax.MultipleJobsLable = employeeTax.MultipleJobsLable;
            model.EmployeeTax.MultipleJobsDescriptionHelper = employeeTax.MultipleJobsDescriptionHelper;
            model.EmployeeTax.AvaliblePSDCodes = employeeTax.AvaliblePSDCodes;
            model.EmployeeTax.ResidentPSDCode = employeeTax.ResidentPSDCode;
            model.EmployeeTax.ResidentPSDCodeLabel = employeeTax.ResidentPSDCodeLabel;
            model.EmployeeTax.UsePSDCode = employeeTax.UsePSDCode;
            model.EmployeeTax.ResidentPSDCodeDescriptionHelper = employeeTax.ResidentPSDCodeDescriptionHelper;
            return model;
        }

        /// <summary>
        /// Makes the same copy as MobileToSwagEmployeeTaxPutModel, but from a proxy EmployeeTax. It
        /// wraps a new instance rather than the argument itself, so assigning to the argument's
        /// properties later does not change the payload's. The same three description helpers stay
        /// at their defaults, and a null argument throws.
        /// </summary>
        public static EmployeeTaxPutModel EmployeeTaxToPutModel(EmployeeTax employeeTax)
        {
            var model = new EmployeeTaxPutModel();
            model.EmployeeTax = new EmployeeTax();
            model.EmployeeTax.ModifiedOn = employeeTax.ModifiedOn;
            model.EmployeeTax.AdditionalAmount = employeeTax.AdditionalAmount;
            model.EmployeeTax.AdditionalWitholdingType = employeeTax.AdditionalWitholdingType;
            model.EmployeeTax.StateTaxTableLable = employeeTax.StateTaxTableLable;
            model.EmployeeTax.SpecialExemptionsLable = employeeTax.SpecialExemptionsLable;
            model.EmployeeTax.ExemptionsLable = employeeTax.ExemptionsLable;
            model.EmployeeTax.AllowAdditional = employeeTax.AllowAdditional;
            model.EmployeeTax.UseStateTaxTable = employeeTax.UseStateTaxTable;
            model.EmployeeTax.StateTaxTableID = employeeTax.StateTaxTableID;
            model.EmployeeTax.UseExemtions = employeeTax.UseExemtions;
            model.EmployeeTax.UseSpecialExemtions = employeeTax.UseSpecialExemtions;
            model.EmployeeTax.SpecialExemptions = employeeTax.SpecialExemptions;
            model.EmployeeTax.Exemptions = employeeTax.Exemptions;
            model.EmployeeTax.FillingStatusID = employeeTax.FillingStatusID;
            model.EmployeeTax.TaxCode = employeeTax.TaxCode;
            model.EmployeeTax.EmployeeTaxID = employeeTax.EmployeeTaxID;
            model.EmployeeTax.TaxCodeID = employeeTax.TaxCodeID;
            model.EmployeeTax.EmployeeID = employeeTax.EmployeeID;
            model.EmployeeTax.AvalibleFillingStatus = employeeTax.AvalibleFillingStatus;
            model.EmployeeTax.AvalibleStateTaxTables = employeeTax.AvalibleStateTaxTables;
            model.EmployeeTax.UseDependentCredit = employeeTax.UseDependentCredit;
            model.EmployeeTax.DependentCredit = employeeTax.DependentCredit;
            model.EmployeeTax.DependentCreditLable = employeeTax.DependentCreditLable;
            model.EmployeeTax.DependentCreditDescriptionHelper = employeeTax.DependentCreditDescriptionHelper;
            model.EmployeeTax.UseOtherIncome = employeeTax.UseOtherIncome;
            model.EmployeeTax.OtherIncome = employeeTax.OtherIncome;
            model.EmployeeTax.OtherIncomeLable = employeeTax.OtherIncomeLable;
            model.EmployeeTax.OtherIncomeDescriptionHelper = employeeTax.OtherIncomeDescriptionHelper;
            model.EmployeeTax.UseDeductions = employeeTax.UseDeductions;
            model.EmployeeTax.Deductions = employeeTax.Deductions;
            model.EmployeeTax.DeductionsLable = employeeTax.DeductionsLable;
            model.EmployeeTax.DeductionsDescriptionHelper = employeeTax.DeductionsDescriptionHelper;
            model.EmployeeTax.UseMultipleJobs = employeeTax.UseMultipleJobs;
            model.EmployeeTax.MultipleJobs = employeeTax.MultipleJobs;
            model.EmployeeTax.MultipleJobsLable = employeeTax.MultipleJobsLable;
            model.EmployeeTax.MultipleJobsDescriptionHelper = employeeTax.MultipleJobsDescriptionHelper;
            model.EmployeeTax.AvaliblePSDCodes = employeeTax.AvaliblePSDCodes;
            model.EmployeeTax.ResidentPSDCode = employeeTax.ResidentPSDCode;
            model.EmployeeTax.ResidentPSDCodeLabel = employeeTax.ResidentPSDCodeLabel;
            model.EmployeeTax.UsePSDCode = employeeTax.UsePSDCode;
            model.EmployeeTax.ResidentPSDCodeDescriptionHelper = employeeTax.ResidentPSDCodeDescriptionHelper;
            return model;
        }

        /// <summary>
        /// A null input gives an empty list rather than null, so callers can enumerate the result
        /// directly. A null element becomes a null entry, because SwagToMobileEmployeeTax returns
        /// null for it.
        /// </summary>
        public static List<Presentation.Mobile.EmployeeTax> SwagToMobileEmployeeTaxList(List<EmployeeTax> requests)
        {
            var list = new List<Presentation.Mobile.EmployeeTax>();
            if (requests != null)
                foreach (var request in requests)
                    list.Add(SwagToMobileEmployeeTax(request));

            return list;
        }

        public static List<EmployeeTax> MobileToSwagEmployeeTaxList(List<Presentation.Mobile.EmployeeTax> requests)
        {
            // Unlike SwagToMobileEmployeeTaxList, a null input returns null here, so callers must
            // check the result.
            if (requests == null) return null;
            var list = new List<EmployeeTax>();
            foreach (var request in requests)
                list.Add(MobileToSwagEmployeeTax(request));

            return list;
        }

        /// <summary>
        /// Maps one presentation tax record to the proxy type, including the three description
        /// helpers that the put-model builders skip. A null argument returns null instead of
        /// throwing.
        /// </summary>
        public static EmployeeTax MobileToSwagEmployeeTax(Presentation.Mobile.EmployeeTax tax)
        {
            if (tax == null) return null;
            return new EmployeeTax
            {
                ModifiedOn = tax.ModifiedOn,
                AdditionalAmount = tax.AdditionalAmount,
                AdditionalWitholdingType = tax.AdditionalWitholdingType,
                StateTaxTableLable = tax.StateTaxTableLable,
                SpecialExemptionsLable = tax.SpecialExemptionsLable,
                DeductionsLable = tax.DeductionsLable,
                DependentCreditLable = tax.DependentCreditLable,
                ExemptionsLable = tax.ExemptionsLable,
                MultipleJobsLable = tax.MultipleJobsLable,
                OtherIncomeLable = tax.OtherIncomeLable,
                ResidentPSDCodeLabel = tax.ResidentPSDCodeLabel,
                StateTaxTableDescriptionHelper = tax.StateTaxTableDescriptionHelper,
                SpecialExemptionsDescriptionHelper = tax.SpecialExemptionsDescriptionHelper,
                DeductionsDescriptionHelper = tax.DeductionsDescriptionHelper,
                DependentCreditDescriptionHelper = tax.DependentCreditDescriptionHelper,
                ExemptionsDescriptionHelper = tax.ExemptionsDescriptionHelper,
                MultipleJobsDescriptionHelper = tax.MultipleJobsDescriptionHelper,
                OtherIncomeDescriptionHelper = tax.OtherIncomeDescriptionHelper,
                ResidentPSDCodeDescriptionHelper = tax.ResidentPSDCodeDescriptionHelper,
                AllowAdditional = tax.AllowAdditional,
                UseStateTaxTable = tax.UseStateTaxTable,
                StateTaxTableID = tax.StateTaxTableID,
                UseExemtions = tax.UseExemtions,
                UseSpecialExemtions = tax.UseSpecialExemtions,
                SpecialExemptions = tax.SpecialExemptions,
                Exemptions = tax.Exemptions,
                FillingStatusID = tax.FillingStatusID,
                TaxCode = tax.TaxCode,
                EmployeeTaxID = tax.EmployeeTaxID,
                TaxCodeID = tax.TaxCodeID,
                EmployeeID = tax.EmployeeID,
                AvalibleFillingStatus = tax.AvalibleFillingStatus,
                AvalibleStateTaxTables = tax.AvalibleStateTaxTables,
                Deductions = tax.Deductions,
                UseDeductions = tax.UseDeductions,
                UseDependentCredit = tax.UseDependentCredit,
                UseMultipleJobs = tax.UseMultipleJobs,
                UseOtherIncome = tax.UseOtherIncome,
                DependentCredit = tax.DependentCredit,
                OtherIncome = tax.OtherIncome,
                MultipleJobs = tax.MultipleJobs,
                ResidentPSDCode = tax.ResidentPSDCode,
                AvaliblePSDCodes = tax.AvaliblePSDCodes,
                UsePSDCode = tax.UsePSDCode
            };
        }

        /// <summary>
        /// Reverse of MobileToSwagEmployeeTax, assigning the same set of properties in the other
        /// direction; null maps to null.
        /// </summary>
        public static Presentation.Mobile.EmployeeTax SwagToMobileEmployeeTax(EmployeeTax tax)
        {
            if (tax == null) return null;
            return new Presentation.Mobile.EmployeeTax
            {
                ModifiedOn = tax.ModifiedOn,
                AdditionalAmount = tax.AdditionalAmount,
                AdditionalWitholdingType = tax.AdditionalWitholdingType,
                StateTaxTableLable = tax.StateTaxTableLable,
                SpecialExemptionsLable = tax.SpecialExemptionsLable,
                DeductionsLable = tax.DeductionsLable,
                DependentCreditLable = tax.DependentCreditLable,
                ExemptionsLable = tax.ExemptionsLable,
                MultipleJobsLable = tax.MultipleJobsLable,
                OtherIncomeLable = tax.OtherIncomeLable,
                ResidentPSDCodeLabel = tax.ResidentPSDCodeLabel,
                StateTaxTableDescriptionHelper = tax.StateTaxTableDescriptionHelper,
                SpecialExemptionsDescriptionHelper = tax.SpecialExemptionsDescriptionHelper,
                DeductionsDescriptionHelper = tax.DeductionsDescriptionHelper,
                DependentCreditDescriptionHelper = tax.DependentCreditDescriptionHelper,
                ExemptionsDescriptionHelper = tax.ExemptionsDescriptionHelper,
                MultipleJobsDescriptionHelper = tax.MultipleJobsDescriptionHelper,
                OtherIncomeDescriptionHelper = tax.OtherIncomeDescriptionHelper,
                ResidentPSDCodeDescriptionHelper = tax.ResidentPSDCodeDescriptionHelper,
                AllowAdditional = tax.AllowAdditional,
                UseStateTaxTable = tax.UseStateTaxTable,
                StateTaxTableID = tax.StateTaxTableID,
                UseExemtions = tax.UseExemtions,
                UseSpecialExemtions = tax.UseSpecialExemtions,
                SpecialExemptions = tax.SpecialExemptions,
                Exemptions = tax.Exemptions,
                FillingStatusID = tax.FillingStatusID,
                TaxCode = tax.TaxCode,
                EmployeeTaxID = tax.EmployeeTaxID,
                TaxCodeID = tax.TaxCodeID,
                EmployeeID = tax.EmployeeID,
                AvalibleFillingStatus = tax.AvalibleFillingStatus,
                AvalibleStateTaxTables = tax.AvalibleStateTaxTables,
                Deductions = tax.Deductions,
                UseDeductions = tax.UseDeductions,
                UseDependentCredit = tax.UseDependentCredit,
                UseMultipleJobs = tax.UseMultipleJobs,
                UseOtherIncome = tax.UseOtherIncome,
                DependentCredit = tax.DependentCredit,
                OtherIncome = tax.OtherIncome,
                MultipleJobs = tax.MultipleJobs,
                ResidentPSDCode = tax.ResidentPSDCode,
                AvaliblePSDCodes = tax.AvaliblePSDCodes,
                UsePSDCode = tax.UsePSDCode
            };
        }

        /// <summary>
        /// Builds picker text from lookup entities, with a leading "none" choice. A null list
        /// yields an empty array. A list of n items yields n + 1 strings: index 0 holds
        /// Resources.CommonStrings.None and item k sits at index k + 1. For two entities the result
        /// is None, then the first description, then the second, so a selected index i above 0 maps
        /// back to list[i - 1].
        /// </summary>
        public static string[] LEListtoStringArray(List<Presentation.Mobile.LookupEntity> list)
        {
            var temp = new string[0];

            if (list != null)
            {
                temp = new string[list.Count + 1];
                temp[0] = Resources.CommonStrings.None;
                // i runs from 1 to Count inclusive to fill the slots after the None entry, and i -
                // 1 keeps the list index in range.
                for (var i = 1; i <= list.Count; i++)
                {
                    temp[i] = list[i - 1].Description;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same layout as the overload above, but for the proxy LookupEntity type. Keep the two in
        /// step: in both, index 0 holds the None entry and a picker index i above 0 refers to
        /// list[i - 1].
        /// </summary>
        public static string[] LEListtoStringArray(List<LookupEntity> list)
        {
            var temp = new string[0];

            if (list != null)
            {
                temp = new string[list.Count + 1];
                temp[0] = Resources.CommonStrings.None;
                for (var i = 1; i <= list.Count; i++)
                {
                    temp[i] = list[i - 1].Description;
                }
            }
            return temp;
        }
        /// <summary>
        /// Reads the rows of the listed tables on the given connection and discards them, so the
        /// method's only effects are the reads themselves. ToList forces each of those queries to
        /// run, and any exception a read raises reaches the caller uncaught.
        /// </summary>
        internal static void ListAllRecordsFromAllTables(SQLiteConnection myConnection){
            myConnection.Table<SystemRecord>().ToList();
            myConnection.Table<SystemModule>().ToList();
            myConnection.Table<PushNotificationRecord>().ToList();
            myConnection.Table<AlertRecord>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeAccrual>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeAbsence>().ToList();
            myConnection.Table<Presentation.Mobile.LookupEntity>().ToList();
            myConnection.Table<Presentation.Mobile.Report>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeDirectory>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeRequest>().ToList();
            myConnection.Table<Presentation.Mobile.CheckDetail>().ToList();
            myConnection.Table<Presentation.Mobile.Check>().ToList();
            myConnection.Table<Presentation.Mobile.PayCalendar>().ToList();
            myConnection.Table<Presentation.Mobile.PayCalendarDetail>().ToList();
            myConnection.Table<Presentation.Mobile.PayEntryDetail>().ToList();
            myConnection.Table<Presentation.Mobile.PayEntryHeader>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeExpense>().ToList();
            myConnection.Table<EmployeeContactModel>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeTax>().ToList();
            myConnection.Table<Presentation.Mobile.EmployeeDirectDeposit>().ToList();
            myConnection.Table<EmergencyContactRelationship>().ToList();
            myConnection.Table<Presentation.Mobile.YearEndPayrollForm>().ToList();
            myConnection.Table<EmployeeDependentModel>().ToList();
            myConnection.Table<JobLocationTrackingModel>().ToList();
            myConnection.Table<PunchStatusRecord>().ToList();
            myConnection.Table<AppProgressRecord>().ToList();
            myConnection.Table<Presentation.Mobile.Employee>().ToList();
            myConnection.Table<EmployeeAdvancePay>();
            myConnection.Table<EmployeeAdvancePayTransaction>();
            myConnection.Table<InternalEmployee>();
        }
        /// <summary>
        /// Opens its own connection and inserts one DatabaseStabilityCheckModel with IsStable set
        /// to true. The using declaration disposes the connection when the method returns.
        /// </summary>
        static void InsertDatabaseStabilityRecord()
        {
            using var myConnection = new DataContext().GetDataContextConnection();
            var m = new DatabaseStabilityCheckModel();
            m.IsStable = true;
            myConnection.Insert(m);
        }

        /// <summary>
        /// The log database sits in the same folder as the main database, under the name
        /// log.sqlite; the ! operator adds no runtime check on the folder name.
        /// </summary>
        private static string LogDbPath => Path.Combine(Path.GetDirectoryName(DatabasePath)!, "log.sqlite");

        /// <summary>
        /// Wraps any value in an envelope holding the category, the key, the value, the app start
        /// time and the current managed thread id. The envelope is serialized as single-line JSON
        /// with enums written as names and passed to the string overload. A string argument binds
        /// to the non-generic overload instead, because C# prefers it over the generic one, so
        /// plain strings are stored without the envelope.
        /// </summary>
        public static void AddDebugRecord<T>(string category, string key, T val, bool acLogged = false)
        {
            AddDebugRecord(category, key, JsonConvert.SerializeObject(new { category, key, val, meta = new { AppStartTime, ThreadId = Thread.CurrentThread.ManagedThreadId } }, Formatting.None, new StringEnumConverter()), acLogged);
        }
        public static void AddDebugRecord(string category, string key, string val = "", bool acLogged = false)
        {
            // A "now" field is added first when val is a JSON object, so the App Center event and
            // the stored record carry the same text.
            val = GetJsonWithTimestamp(val);
            // acLogged set to true skips the App Center event. The string overload of
            // TrackAppCenterEvent cuts the text to 125 characters, but the stored record keeps it
            // whole.
            if (!acLogged) TrackAppCenterEvent(category, key, val);
            var rec = new MyDebugInfo()
            {
                Created = DateTimeOffset.Now,
                Cat = category,
                Key = key,
                Val = val
            };
            // Records only enter the in-memory backlog here; nothing reaches log.sqlite until
            // SaveLogsToDbPeriodically drains the queue.
            backlog.Enqueue(rec);
        }

        /// <summary>
        /// Reads the whole main database file into memory inside DbLock.LockAndRun, the same
        /// wrapper the log flush uses; a missing file makes File.ReadAllBytes throw.
        /// </summary>
        public static byte[] GetDatabaseByteArray()
        {
            return DbLock.LockAndRun(() => File.ReadAllBytes(DatabasePath));
        }

        /// <summary>
        /// Does the same as GetDatabaseByteArray, but for log.sqlite. Unlike GetLogDbSize there is
        /// no existence check, so a log database that does not exist yet throws
        /// FileNotFoundException.
        /// </summary>
        public static byte[] GetLogDbBytes()
        {
            return DbLock.LockAndRun(() => File.ReadAllBytes(LogDbPath));
        }

        public static long GetLogDbSize()
        {
            return DbLock.LockAndRun(() =>
            {
                // A missing log file reports a size of 0 instead of throwing the way GetLogDbBytes
                // would.
                if (File.Exists(LogDbPath))
                {
                    return new FileInfo(LogDbPath).Length;
                }

                return 0L;
            });
        }
        /// <summary>
        /// Sends a handled exception to App Center Crashes, along with the user name and type from
        /// GlobalContext, the calling class and function, and the extra text. Unlike the event
        /// methods, none of these values is truncated here.
        /// </summary>
        public static void SaveAppCenterException(Exception exception, string classFunction, string extras = "")
        {
            var exceptionProperties = new Dictionary<string, string>
            {
                { Constants.UserName, GlobalContext.UserName },
                { Constants.UserType, GlobalContext.UserType },
                { Constants.ClassFucntion, classFunction },
                { Constants.Extras, extras },
            };
            Crashes.TrackError(exception, exceptionProperties);
        }
        /// <summary>
        /// Same as the string overload, except that extras of any other type are serialized to JSON
        /// first; a string argument binds to the string overload and is sent as is.
        /// </summary>
        public static void SaveAppCenterException(Exception exception, string classFunction, object extras)
        {
            var exceptionProperties = new Dictionary<string, string>
            {
                { Constants.UserName, GlobalContext.UserName },
                { Constants.UserType, GlobalContext.UserType },
                { Constants.ClassFucntion, classFunction },
                { Constants.Extras, JsonConvert.SerializeObject(extras) },
            };
            Crashes.TrackError(exception, exceptionProperties);
        }
        public static void TrackAppCenterEvent(string category, string key, object extras = null)
        {
            // A null extras becomes an empty string, so the string overload below never receives
            // null from this path.
            string extrasJson = extras != null ? JsonConvert.SerializeObject(extras) : string.Empty;
            TrackAppCenterEvent(category, key, extrasJson);
        }
        public static void TrackAppCenterEvent(string category, string key, string extras)
        {
            // Each of category, key and extras is cut to its first 125 characters on its own. A
            // 300-character JSON extras keeps only its first 125 characters, so the sent value may
            // no longer parse as JSON. The key becomes the single property name and extras its
            // value.
            const int max = 125;
            if (category.Length > max)
            {
                category = category.Substring(0, max);
            }
            if (key.Length > max)
            {
                key = key.Substring(0, max);
            }
            if (extras.Length > max)
            {
                extras = extras.Substring(0, max);
            }            
            Analytics.TrackEvent(category, new Dictionary<string, string> { { key, extras } });
        }
        public static void TrackAppCenterEvent(string category, string key, Dictionary<string, string> extras)
        {
            // Here category and key are joined with Constants._Dash_ into the event name, and only
            // that name is cut to 125 characters; the dictionary values are passed through uncut.
            var data = category + Constants._Dash_ + key;
            const int max = 125;
            if (data.Length > max)
            {
                data = data.Substring(0, max);
            }
            Analytics.TrackEvent(data, extras);
        }

        /// <summary>
        /// Logs an exception with an empty anonymous object as the extra data, through the overload
        /// with two type parameters.
        /// </summary>
        public static void SaveException<TEx>(string context, TEx ex) where TEx : Exception
        {
            SaveException(context, ex, new { });
        }

        public static void SaveException<TEx, S>(string context, TEx ex, S extra) where TEx : Exception
        {
            // Stored under the Constants.CaughtException category with the context as key. The
            // exception goes through GetSerialEx before it is placed in the envelope that
            // AddDebugRecord<T> serializes.
            AddDebugRecord(Constants.CaughtException, context, new { extra, ex = ex.GetSerialEx() });
        }

        /// <summary>
        /// Adds a "now" property holding DateTimeOffset.Now to a JSON object string, unless a key
        /// named now in any letter case is already there. For {"a":1} the result holds the current
        /// time under now, followed by "a":1, while {"Now":5} comes back unchanged. Text that does
        /// not start with { and end with } is returned as given. Any parse or serialize error is
        /// swallowed and the original text returned, and a null argument comes back null because
        /// its exception is caught.
        /// </summary>
        static string GetJsonWithTimestamp(string json)
        {
            try
            {
                if (json.StartsWith("{") && json.EndsWith("}"))
                {
                    var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                    if (!dict.Any(z => string.Equals(z.Key, "now", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Concat puts the new pair ahead of the original pairs before ToDictionary
                        // rebuilds the map. Because now was checked to be absent, ToDictionary
                        // meets no duplicate key.
                        json = JsonConvert.SerializeObject(new[] { new KeyValuePair<string, object>("now", DateTimeOffset.Now) }.Concat(dict).ToDictionary(key => key.Key, val => val.Value), Formatting.None, new StringEnumConverter());
                    }
                }
            }
            catch
            {
            }
            return json;
        }

        public static void SaveLogsToDbPeriodically()
        {
            // The emptiness check skips taking the lock and opening a transaction when nothing is
            // queued.
            if (!backlog.Any()) return;

            DbLock.LockAndRun(() =>
            {
                // Records are written through the log connection held in logCon, not through the
                // main database connection from GetDataContextConnection.
                var con = logCon.Value;
                con.BeginTransaction();
                try
                {
                    MyDebugInfo? last = null;
                    // Drains every queued record into the open transaction, one insert per record.
                    while (backlog.TryDequeue(out var cur))
                    {
                        con.Insert(cur);
                        // last is the most recently inserted record. It is the anchor the trim uses.
                        last = cur;
                        count++;
                    }
                    // Once 500 records have been counted, older rows are trimmed after each run's
                    // inserts.
                    if (count >= 500)
                    {
                        // With no record saved in this run, the method commits and returns
                        // without deleting or vacuuming.
                        if (last == null)
                        {
                            con.Commit();
                            return 0;
                        }
                        // Keeps the newest rows by id. With last.Id at 1,200 the delete removes
                        // ids up to 701, leaving 702 through 1,200, which is 499 rows when the ids
                        // are consecutive. This relies on Insert having filled in last.Id with the
                        // new row's key.
                        var maxId = last.Id - 499;
                        con.Execute("delete from MyDebugInfo where id <= ?", maxId);
                    }
                    con.Commit();
                }
                catch
                {
                    // A failed insert or delete rolls back the whole batch and the exception is
                    // rethrown to the caller; records already dequeued are not put back in the
                    // backlog.
                    con.Rollback();
                    throw;
                }
                // VACUUM runs after Commit because SQLite does not vacuum inside an open
                // transaction. It rebuilds the file so that space freed by the delete is given
                // back.
                con.Execute("vacuum");
                // The value-returning form of LockAndRun is used, so the lambda returns 0, which
                // this method discards.
                return 0;
            });
        }
    }
}
