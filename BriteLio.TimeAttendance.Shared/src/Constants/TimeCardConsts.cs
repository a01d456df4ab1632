/*
 * String names for the tables and columns of a time-card DataSet, used in place of literals.
 */
using System;

namespace BriteLio.TimeAttendance.Shared.Constants
{
    public class TimeCardConsts
    {
        public const string DataTable = "Data";
        public const string ColumnTable = "Columns";
        public const string TotalsTable = "Totals";
        public const string CaptionColumn = "Caption";
        /// <summary>
        /// Holds the same text as DataTable; one is a table name, the other a column name.
        /// </summary>
        public const string DataColumn = "Data";
        public const string IDColumn = "ID";
        public const string RecordTypeColumn = "RecordType";
        public const string TypeColumn = "Type";
        public const string PaidHoursPeriodTotalsTable = "PaidHoursPeriodTotals";
    }
}
