/*
 * Holds one schedule entry and converts it to and from an XML string through one XmlSerializer
 * shared by every instance. GetInstance parses the string that Serialize produces, so the two form
 * a round trip; empty input gives a fresh default entry instead of a parse.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{
    public class ScheduleDetail
    {
        /// <summary>
        /// Built once for the type and reused, since constructing an XmlSerializer is costly.
        /// </summary>
        protected static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ScheduleDetail));

        public int TimeClockScheduleID { get; set; }

        public int EmployeeID { get; set; }

        public DateTime? Date { get; set; }

        public int ScheudleType { get; set; }

        public DateTime? TimeIn { get; set; }

        public DateTime? TimeOut { get; set; }

        public int? CostCenter1ID { get; set; }

        public int? CostCenter2ID { get; set; }

        public int? CostCenter3ID { get; set; }

        public int? CostCenter4ID { get; set; }

        public int? CostCenter5ID { get; set; }

        public int? JobID { get; set; }

        public int? TaskID { get; set; }

        public string Note { get; set; }

        public bool IsStrictIn { get; set; }

        public bool IsStrictOut { get; set; }

        /// <summary>
        /// IsEdit, IsDelete and IsAdd are independent flags; nothing here stops more than one being
        /// set.
        /// </summary>
        public bool IsEdit { get; set; }

        public bool IsDelete { get; set; }

        public bool IsAdd { get; set; }

        public int? TimeClockProfileID { get; set; }

        public int? TimeClockSchedulePolicyID { get; set; }

        public int? TimeClockAbsenceID { get; set; }

        public static ScheduleDetail GetInstance(string scheudleString)
        {
            // Null or empty input returns a new entry with nullable fields null, ints zero and
            // flags false.
            if (string.IsNullOrEmpty(scheudleString))
            {
                return new ScheduleDetail();
            }
            else
            {
                StringReader rdr = null;
                rdr = new StringReader(scheudleString);
                // Malformed XML makes Deserialize throw InvalidOperationException rather than
                // return null.
                return (ScheduleDetail)_serializer.Deserialize(rdr);
            }
        }

        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }
}
