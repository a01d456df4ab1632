/*
 * Describes one stored payroll form for an employee: its form type, optional quarter and year,
 * file identity and name parts, description and last modification time.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
    public class YearEndPayrollForm
    {
        public int EmployeePayrollFormID { get; set; }

        public int EmployeeID { get; set; }

        public int FormType { get; set; }

        public int? Quarter { get; set; }

        public int? Year { get; set; }

        public string FileID { get; set; }

        public string FileName { get; set; }

        public string FileExtention { get; set; }

        public string Description { get; set; }

        public DateTime? ModifiedOn { get; set; }
    }
}
