/*
 * A line within a PayEntryHeader's PayEntryDetails list. It holds a code with its rate, hours and
 * amount, a memo flag and a display order, plus add, edit and delete flags. PayEntryID has the
 * same name as the header's own id field.
 */
using SQLite;
using System;

namespace ZalroTro.Presentation.Mobile
{
    public class PayEntryDetail
    {
        public int PayEntryID { get; set; }

        public int RecordID { get; set; }
        public int CodeID { get; set; }

        public int PayEntryDetailRecordType { get; set; }
        public DateTime? CheckDate { get; set; }
        public decimal? Rate { get; set; }

        public decimal? Hours { get; set; }


        public decimal Amount { get; set; }

        public bool IsMemo { get; set; }


        public int DisplaySequence { get; set; }

        public bool IsAdd { get; set; }

        public bool IsEdit { get; set; }

        public bool IsDelete { get; set; }
    }
}
