/*
 * Holds one dependent of an employee: name, address, phone, SSN, the TabacaUser and IsDisabled
 * flags, and optional relationship, gender and birth date values. It round-trips through XML text
 * with one static XmlSerializer shared by GetInstance and Serialize.
 */
using System;
using System.Xml.Serialization;
using System.IO;


namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeDependent
	{
		public int EmployeeID { get; set; }
		public int EmployeeDependedID { get; set; }
		public string FirstName { get; set; }
		/// <summary>
		/// Being a char, this defaults to '\0' and is written by XmlSerializer as its numeric code
		/// rather than as a letter.
		/// </summary>
		public char MiddleInitial { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Zip { get; set; }
		public string Phone { get; set; }
		public string SSN { get; set; }
		public DateTime ModifiedOn { get; set; }
		public bool TabacaUser { get; set; }
		public bool IsDisabled { get; set; }
		public int? Relationship { get; set; }
		public int? Gender { get; set; }
		public DateTime? DateOfBirth { get; set; }


		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeDependent));

		/// <summary>
		/// Null or empty text gives a default dependent with zero IDs and null optional fields;
		/// other text must be XML of this type, or Deserialize throws InvalidOperationException.
		/// </summary>
		public static EmployeeDependent GetInstance (string dependentString)
		{
			if (string.IsNullOrEmpty (dependentString)) {
				return new EmployeeDependent ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (dependentString);
				return (EmployeeDependent)_serializer.Deserialize (stringReader);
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
