/*
 * Wraps a list of Employee records so the whole list can travel as one XML document through a
 * shared static XmlSerializer. The SQLite Ignore attribute keeps the list out of table columns but
 * not out of the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeCollection
	{
		public EmployeeCollection ()
		{
			Employees = new List<Employee> ();
		}	

		[Ignore] //Ignore this property during DB intialization
		public List<Employee> Employees { get; set; }

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeCollection));

		/// <summary>
		/// Null or empty text gives an empty collection rather than null, so Employees can be
		/// enumerated directly.
		/// </summary>
		public static EmployeeCollection GetInstance (string employeeString)
		{
			if (string.IsNullOrEmpty (employeeString)) {
				return new EmployeeCollection ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (employeeString);
				return (EmployeeCollection)_serializer.Deserialize (stringReader);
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
