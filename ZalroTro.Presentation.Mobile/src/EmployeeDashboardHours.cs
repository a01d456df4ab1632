/*
 * Carries a titled list of per-type hour sums, like those Day.GetTotalHoursByType builds, and
 * round-trips it through XML text with one static XmlSerializer shared by GetInstance and
 * Serialize. The SQLite Ignore attribute keeps Hours out of table columns but not out of the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeDashboardHours
	{
		public EmployeeDashboardHours ()
		{
			Hours = new List<SumHour> ();
		}	

		[Ignore] //Ignore this property during DB intialization
			public List<SumHour> Hours { get; set; }
	
		public string Title { get; set; }

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeDashboardHours));

		/// <summary>
		/// Null or empty text gives an empty Hours list and a null Title; other text must be XML of
		/// this type or Deserialize throws.
		/// </summary>
		public static EmployeeDashboardHours GetInstance (string employeeString)
		{
			if (string.IsNullOrEmpty (employeeString)) {
				return new EmployeeDashboardHours ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (employeeString);
				return (EmployeeDashboardHours)_serializer.Deserialize (stringReader);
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
