/*
 * Plain data holder describing one report: its identity, text, numeric settings and flags for
 * hiding parts of a selection screen, with no logic or validation.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class Report
    {
        public int ReportID { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string LongDescription { get; set; }

        /// <summary>
        /// Category, DefaultDateRangeSelection, ExportType and DataRangeDateDisplay are plain ints,
        /// and nothing here limits their range.
        /// </summary>
        public int Category { get; set; }

        public bool IsSystem { get; set; }

        public int DefaultDateRangeSelection { get; set; }

        public int ExportType { get; set; }

        public int DataRangeDateDisplay { get; set; }

        public bool HideDateRow { get; set; }

        public bool HideStartEndDates { get; set; }

        public bool HidePayrollSelection { get; set; }

        public bool HideEmployeeSelecter { get; set; }        
    }
}
