/*
 * Collects ScheduleStatusDetail rows and converts the whole collection to and from XML through one
 * shared XmlSerializer, in the same way as ScheduleFull.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
    public class ScheduleStatusFull
    {
        protected static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ScheduleStatusFull));

        public ScheduleStatusFull() 
        {
            Details = new List<ScheduleStatusDetail>();
        }

        /// <summary>
        /// Excluded from SQLite table mapping by Ignore, yet still included in the XML.
        /// </summary>
        [Ignore]
        public List<ScheduleStatusDetail> Details { get; set; }

        public static ScheduleStatusFull GetInstance(string scheduleStatusString)
        {
            // Null or empty input gives an instance whose Details list is empty.
            if (String.IsNullOrEmpty(scheduleStatusString))
            {
                return new ScheduleStatusFull();
            }
            else
            {
                StringReader rdr = null;
                rdr = new StringReader(scheduleStatusString);
                return (ScheduleStatusFull)_serializer.Deserialize(rdr);
            }
        }

        public string Serialize()
        {
            // StringWriter reports UTF-16 as its encoding, so the XML declaration written here
            // says utf-16.
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }
    }
}
