/*
 * Holds one employee request and converts it to and from XML text. One shared XmlSerializer does
 * both directions. GetInstance turns null or empty input into a default request instead of parsing
 * it.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{
	
	public class EmployeeRequest
    {


        /// <summary>
        /// Created once per type and reused, so each call avoids rebuilding the serializer.
        /// </summary>
        protected static readonly XmlSerializer _serializer =
       new XmlSerializer(typeof(EmployeeRequest));
        public int EmployeeRequestId { get; set; }
        public int EmployeeId { get; set; }
        public int RequestTypeId { get; set; }
        public DateTime Date { get; set; }
        public int Status { get; set; }

        public string Reason { get; set; }

        public DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// Empty input gives a default request. Text that is not valid XML for this type makes
        /// Deserialize throw.
        /// </summary>
        public static EmployeeRequest GetInstance(string requestString)
        {
            if (string.IsNullOrEmpty(requestString))
            {
                return new EmployeeRequest();
            }
            StringReader stringReader = null;
            stringReader = new StringReader(requestString);
            return (EmployeeRequest)_serializer.Deserialize(stringReader);
        }
        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }

    }
}
