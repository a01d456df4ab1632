/*
 * Finds the newest modification timestamp stored locally for a module. It maps the module type to
 * a table name and a date column, then runs a MAX query on the given SQLite connection. The date
 * comes back through the out parameter, and the return value says whether one was found.
 */
using SQLite;
using System;
using System.Linq;

using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class ModifiedOnHelper
    {
        /// <summary>
        /// Row shape for the MAX query. The query aliases its single column as LastModDate so the
        /// result maps onto this property, and it is nullable because MAX over an empty table
        /// yields NULL.
        /// </summary>
        public class HasLastMod
        {
            public DateTime? LastModDate { get; set; }
        }

        public static bool GetLastModDate
        (
            SQLiteConnection myConnection,
            SystemModuleType type,
            out DateTime? max
        )
        {
            // Assigned first so that every return path, including unmapped module types, leaves
            // max null unless the query yields a date.
            max = null;

            string ModelTypeName = "";
            string ModifiedField = "";

            // Two column conventions exist: the first five cases use LastModifiedDate and the rest
            // use ModifiedOn. A module type without a case leaves both strings empty.
            switch (type)
            {
                case SystemModuleType.Checks:
                    ModelTypeName = "Check";
                    ModifiedField = "LastModifiedDate";
                    break;
                case SystemModuleType.Absence:
                    ModelTypeName = "EmployeeAbsence";
                    ModifiedField = "LastModifiedDate";
                    break;
                case SystemModuleType.Accruals:
                    ModelTypeName = "EmployeeAccrual";
                    ModifiedField = "LastModifiedDate";
                    break;
                case SystemModuleType.Request:
                    ModelTypeName = "EmployeeRequest";
                    ModifiedField = "LastModifiedDate";
                    break;
                case SystemModuleType.EmployeeExpense:
                    ModelTypeName = "EmployeeExpense";
                    ModifiedField = "LastModifiedDate";
                    break;

                case SystemModuleType.EmployeeContact:
                    ModelTypeName = "EmployeeContactModel";
                    ModifiedField = "ModifiedOn";
                    break;
                case SystemModuleType.EmployeeTax:
                    ModelTypeName = "EmployeeTax";
                    ModifiedField = "ModifiedOn";
                    break;
                case SystemModuleType.DirectDeposit:
                    ModelTypeName = "EmployeeDirectDeposit";
                    ModifiedField = "ModifiedOn";
                    break;
                case SystemModuleType.YearEndForms:
                    ModelTypeName = "YearEndPayrollForm";
                    ModifiedField = "ModifiedOn";
                    break;

                case SystemModuleType.EmployeeDependents:
                    ModelTypeName = "EmployeeDependentModel";
                    ModifiedField = "ModifiedOn";
                    break;
                case SystemModuleType.InternalEmployee:
                    ModelTypeName = "InternalEmployee";
                    ModifiedField = "ModifiedOn";
                    break;
            }

            // An unmapped module type skips the query and returns false.
            if (!string.IsNullOrWhiteSpace(ModelTypeName))
            {
                // Only the fixed strings chosen above are spliced into the SQL, with the table
                // name in brackets; for Checks this gives SELECT MAX(LastModifiedDate) as
                // LastModDate FROM [Check].
                var qry = "SELECT MAX(" + ModifiedField + ") as LastModDate FROM [" 
                    + ModelTypeName + "] ";

                var query = myConnection.Query<HasLastMod>(qry);

                // An aggregate query yields one row; for an empty table that row's LastModDate is
                // null, so max stays null and the method returns false.
                max = query?.FirstOrDefault()?.LastModDate;

                return max.HasValue;
            }

            return false;
        }
    }
}
