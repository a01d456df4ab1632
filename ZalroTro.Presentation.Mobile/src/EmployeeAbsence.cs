/*
 * Records one absence for an employee, linked to absence and accrual policy IDs. It holds a date,
 * optional end date and times, hours, a status code and a reason. GetInstance and Serialize turn
 * it into XML text and back through one static XmlSerializer shared by every call.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeAbsence
	{		
		public int EmployeeAbsenceId { get; set; }
		public int EmployeeId{ get; set; }
		public int AbsencePolicyId{ get; set; }
		public int AccrualPolicyID{ get; set; }
		public DateTime Date { get; set; }
		public DateTime? EndDate { get; set; }	
		public DateTime? StartTime { get; set; }
		public DateTime? EndTime { get; set; }
		public decimal Hours { get; set; }
		public int Status { get; set; }		
		public string Reason { get; set; }		
		public DateTime? LastModifiedDate { get; set; }

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(EmployeeAbsence));

		/// <summary>
		/// Null or empty text gives a default absence with zero IDs and hours; otherwise
		/// Deserialize throws InvalidOperationException on XML that does not match this type.
		/// </summary>
		public static EmployeeAbsence GetInstance (string absenceString)
		{
			if (string.IsNullOrEmpty (absenceString)) {
				return new EmployeeAbsence ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (absenceString);
				return (EmployeeAbsence)_serializer.Deserialize (stringReader);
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
