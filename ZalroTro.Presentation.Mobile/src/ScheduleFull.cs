/*
 * Wraps a list of ScheduleDetail entries and round-trips the whole set through XML with one shared
 * XmlSerializer; the output of Serialize is what GetInstance expects back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
    public class ScheduleFull
    {
        protected static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ScheduleFull));

        public ScheduleFull() 
        {
            // A freshly built instance has an empty list rather than null, so empty input to
            // GetInstance yields zero entries.
            ScheduleDetials = new List<ScheduleDetail>();
        }

        /// <summary>
        /// Ignore keeps SQLite from mapping the list to a table column, but the XML serializer
        /// still writes it.
        /// </summary>
        [Ignore]
        public List<ScheduleDetail> ScheduleDetials { get; set; }

        public static ScheduleFull GetInstance(string scheduleString)
        {
            if (String.IsNullOrEmpty(scheduleString))
            {
                return new ScheduleFull();
            }
            else
            {
                StringReader rdr = null;
                rdr = new StringReader(scheduleString);
                return (ScheduleFull)_serializer.Deserialize(rdr);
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
