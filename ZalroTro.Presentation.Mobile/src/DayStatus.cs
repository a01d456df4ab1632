/*
 * Holds three per-day counts and round-trips them as XML. GetInstance parses a string with one
 * shared XmlSerializer, and Serialize writes the current values back, so Serialize output can be
 * passed to GetInstance to rebuild the same counts.
 */
using System.Xml.Serialization;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
	/// <summary>
	/// Only counts. An empty input string gives all three as zero.
	/// </summary>
	public class DayStatus
	{
		public int InCount { get; set; }
		public int OutCount { get; set; }
		public int AbsenceCount { get; set; }

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(DayStatus));


		public static DayStatus GetInstance (string dayStatusString)
		{
			if (string.IsNullOrEmpty (dayStatusString)) {
				return new DayStatus ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (dayStatusString);
				// Malformed XML throws from Deserialize rather than giving zero counts.
				return (DayStatus)_serializer.Deserialize (stringReader);
			}
		}

		public string Serialize ()
		{
			var stringWriter = new StringWriter ();
			_serializer.Serialize (stringWriter, this);
			return stringWriter.ToString ();
		}

	}
}
