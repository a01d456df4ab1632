/*
 * PunchException is a plain record of one punch exception: its date, code, exception text,
 * message, a string severity and a reviewed flag. It has no behaviour of its own.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
    public class PunchException
    {
        public DateTime Date { get; set; }

        public string Code { get; set; }
        public string Exception { get; set; }

        public string Message { get; set; }

        public string Severity { get; set; }

        public bool Reviewed { get; set; }
    }
}
