/*
 * Wraps a list of EmployeeDirectory records so the whole list travels as one XML document through
 * a shared static XmlSerializer. The SQLite Ignore attribute keeps the list out of table columns
 * but not out of the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeDirectoryCollection
	{
		public EmployeeDirectoryCollection ()
		{
			Employees = new List<EmployeeDirectory> ();
		}	

		[Ignore] //Ignore this property during DB intialization
			public List<EmployeeDirectory> Employees { get; set; }

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeDirectoryCollection));

		/// <summary>
		/// Null or empty text gives an empty collection rather than null, so Employees can be
		/// enumerated at once.
		/// </summary>
		public static EmployeeDirectoryCollection GetInstance (string employeeString)
		{
			if (string.IsNullOrEmpty (employeeString)) {
				return new EmployeeDirectoryCollection ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (employeeString);
				return (EmployeeDirectoryCollection)_serializer.Deserialize (stringReader);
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
