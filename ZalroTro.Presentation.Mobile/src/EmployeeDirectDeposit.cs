/*
 * Holds one direct deposit entry and converts it to and from XML text: GetInstance parses a
 * string, or returns a default object for empty input, and Serialize writes it back, both through
 * one shared XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeDirectDeposit
	{
		public string NickName { get; set; }
		public int EmployeeID { get; set; }
		public int EmployeeDirectDepositID { get; set; }
		public string BankName { get; set; }
		public string RoutingNumber { get; set; }
		public string AccountNumber { get; set; }
		public int AccountType { get; set; }
		public int CalculationType { get; set; }
		public decimal Amount { get; set; }
		public int Sequence { get; set; }
		public DateTime ModifiedOn { get; set; }


		/// <summary>
		/// Built once and reused by every GetInstance and Serialize call.
		/// </summary>
		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeDirectDeposit));

		/// <summary>
		/// A null or empty string gives a default deposit with Amount 0, Sequence 0 and ModifiedOn
		/// set to DateTime.MinValue.
		/// </summary>
		public static EmployeeDirectDeposit GetInstance (string directDepositString)
		{
			if (string.IsNullOrEmpty (directDepositString)) {
				return new EmployeeDirectDeposit ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (directDepositString);
				// Malformed XML throws InvalidOperationException here rather than returning a
				// default object.
				return (EmployeeDirectDeposit)_serializer.Deserialize (stringReader);
			}
		}

		public string Serialize ()
		{
			// A StringWriter reports UTF-16, so the written XML declaration names utf-16.
			var stringWriter = new StringWriter ();
			_serializer.Serialize (stringWriter, this);
			return stringWriter.ToString ();
		}
	}
}
