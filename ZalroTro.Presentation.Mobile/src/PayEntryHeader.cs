/*
 * Holds one employee's pay entry for a payroll period and its detail lines, and converts it to and
 * from XML with a shared serializer. Two static helpers format decimal hours as "h:mm" text. The
 * detail list is left out of SQLite mapping but is still written to XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SQLite;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
    public class PayEntryHeader
    {
        /// <summary>
        /// Sets up an empty detail list, so new and default instances never hold null.
        /// </summary>
        public PayEntryHeader()
        {
            this.PayEntryDetails = new List<PayEntryDetail>();
        }
        public decimal? BaseRate { get; set; }

        public DateTime? CheckDate { get; set; }
        public int EmployeeID { get; set; }

        public bool IsAdd { get; set; }

        public bool IsDelete { get; set; }

        public bool IsEdit { get; set; }

        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Excluded from the SQLite table by Ignore, but included in the XML that Serialize writes.
        /// </summary>
        [Ignore]
        public List<PayEntryDetail> PayEntryDetails { get; set; }

        public int PayEntryID { get; set; }

        public int PayNumber { get; set; }

        public int PayrollID { get; set; }

        public DateTime? PeriodBegin { get; set; }

        public DateTime? PeriodEnd { get; set; }

        /// <summary>
        /// Converts the hours to minutes and rounds to the nearest whole minute. For example, 1.75
        /// hours is 105 minutes, which gives "1:45".
        /// </summary>
        public static string GetHoursAndMinutesFromDecimalHours(decimal hours)
        {
            return GetHoursFromMinutes(Convert.ToInt32((hours * 60)));

        }
        /// <summary>
        /// Integer division gives the whole hours and the remainder gives the minutes, padded to
        /// two digits. For example, 125 gives "2:05" and 60 gives "1:00".
        /// </summary>
        public static string GetHoursFromMinutes(int value)
        {
            int hour = value / 60;
            int minutes = value % 60;
            string hoursString = hour.ToString();
            string minutesString = minutes.ToString();
            return hoursString + ":" + minutesString.PadLeft(2, '0');
        }

        protected static readonly XmlSerializer _serializer =
           new XmlSerializer(typeof(PayEntryHeader));  // serializer instance

        /// <summary>
        /// Empty text gives a default header with no details. Otherwise the XML is parsed, and
        /// Deserialize throws if it is malformed.
        /// </summary>
        public static PayEntryHeader GetInstance(string payEntryString)
        {
            if (string.IsNullOrEmpty(payEntryString))
            {
                return new PayEntryHeader();
            }
            StringReader stringReader = null;
            stringReader = new StringReader(payEntryString);
            return (PayEntryHeader)_serializer.Deserialize(stringReader);
        }

        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }
}
