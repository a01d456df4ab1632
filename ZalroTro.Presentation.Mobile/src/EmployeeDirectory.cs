/*
 * Holds one employee's contact, job and pay fields and converts them to and from XML text through
 * one serializer shared by all instances, so text written by Serialize can be read back by
 * GetInstance.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
	/// <summary>
	/// One entry of the company directory (EmployeeDirectoryCollection) and the employee's own
	/// profile. Stored as a table by DataContext; the picture travels as base64 in the XML.
	/// </summary>
	public class EmployeeDirectory
	{
		public int EmployeeID { get; set; }
		public string Name { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string EmployeeNumber { get; set; }
		public string ClokNumber { get; set; }
		public string ClockStatus { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Zip { get; set; }
		public string Phone { get; set; }
		public string WorkPhone { get; set; }
		public string WorkPhoneExt { get; set; }
		public string MobilePhone { get; set; }
		public string WorkEmail { get; set; }
		public string PersonalEmail { get; set; }
		public string Gender { get; set; }
		public string Job { get; set; }
		public string JobTitle { get; set; }
		public string CostCenter1 { get; set; }
		public string PayType { get; set; }
		public string PayMethod { get; set; }
		public string EETaxType { get; set; }
		public string TaxLocation { get; set; }
		public bool UseNewW4 { get; set; }
		public byte[] Image { get; set; }

		/// <summary>
		/// Built once when the type is first used, then shared by GetInstance and Serialize.
		/// </summary>
		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeDirectory));

		public static EmployeeDirectory GetInstance (string employeeString)
		{
			// Null or empty text gives a blank record with EmployeeID 0, UseNewW4 false and every
			// string and Image null, never a null result.
			if (string.IsNullOrEmpty (employeeString)) {
				return new EmployeeDirectory ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (employeeString);
				// Text that is not valid XML for this type makes Deserialize throw
				// InvalidOperationException.
				return (EmployeeDirectory)_serializer.Deserialize (stringReader);
			}
		}

		public string Serialize ()
		{
			var stringWriter = new StringWriter ();
			// StringWriter reports UTF-16, so the XML declaration names utf-16, and GetInstance
			// reads that string back unchanged.
			_serializer.Serialize (stringWriter, this);
			return stringWriter.ToString ();
		}
	}
}
