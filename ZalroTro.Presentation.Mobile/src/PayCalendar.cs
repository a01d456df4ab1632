/*
 * Describes one payroll run: its period, check date, status and run number, plus a list of detail
 * rows. It converts to and from XML through a shared serializer. The detail list is excluded from
 * SQLite table mapping by [Ignore], but it is not excluded from XML, so Serialize writes the
 * calendar together with its details.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SQLite;
namespace ZalroTro.Presentation.Mobile
{
    public class PayCalendar
    {



        /// <summary>
        /// Starts with an empty detail list, so a new calendar, including the default one that
        /// GetInstance returns for empty text, never has a null Details.
        /// </summary>
        public PayCalendar()
        {
            this.Details = new List<PayCalendarDetail>();
        }
        public bool BlockDirectDeposit { get; set; }

        public DateTime? CheckDate { get; set; }

        /// <summary>
        /// SQLite's Ignore keeps this list out of the table columns. The details have to be stored
        /// and loaded separately.
        /// </summary>
        [Ignore]
        public List<PayCalendarDetail> Details { get; set; }

        public bool IsAdd { get; set; }

        public bool IsDelete { get; set; }

        public bool IsEdit { get; set; }

        public DateTime ModifiedOn { get; set; }

        public int PayrollID { get; set; }

        public int PayrollStatus { get; set; }

        public DateTime? PeriodBegin { get; set; }

        public DateTime? PeriodEnd { get; set; }

        public int RunNumber { get; set; }

        protected static readonly XmlSerializer _serializer =
             new XmlSerializer(typeof(PayCalendar));  // serializer instance

        /// <summary>
        /// Null or empty text gives a new calendar with an empty detail list. Malformed XML makes
        /// Deserialize throw.
        /// </summary>
        public static PayCalendar GetInstance(string payCalendarString)
        {
            if (string.IsNullOrEmpty(payCalendarString))
            {
                return new PayCalendar();
            }
            StringReader stringReader = null;
            stringReader = new StringReader(payCalendarString);
            return (PayCalendar)_serializer.Deserialize(stringReader);
        }

        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }


}
