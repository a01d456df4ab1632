/*
 * A row within a PayCalendar's Details list. It carries the payroll id, a record id, a code id, a
 * record type, a scheduled flag, a display order and add, edit and delete flags.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class PayCalendarDetail
    {


        public int PayrollID { get; set; }

        public int RecordID { get; set; }
        public int CodeID { get; set; }
        public int PayCalendarDetailRecordType { get; set; }
        public bool ISScheduled { get; set; }
        public int DisplaySequence { get; set; }
        public bool IsAdd { get; set; }

        public bool IsEdit { get; set; }

        public bool IsDelete { get; set; }
    }
}
