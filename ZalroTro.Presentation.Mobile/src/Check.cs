/*
 * Holds one pay check's header totals and its detail lines, turns decimal hours into an h:mm
 * string, and round-trips the whole object through XML text. GetInstance and Serialize share one
 * static XmlSerializer. The SQLite Ignore attribute keeps CheckDetails out of table columns, but
 * the list still travels inside the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using SQLite;

namespace ZalroTro.Presentation.Mobile
{
	public class Check
	{
		public Check ()
		{
			CheckDetails = new List<CheckDetail> ();
		}

		public DateTime CheckDate{ get; set; }

		[Ignore] //Ignore this property during DB intialization
		public List<CheckDetail> CheckDetails  { get; set; }
		public int CheckHeaderID{ get; set; }
		public int EmployeeID{ get; set; }
		public decimal GrossPay{ get; set; }
		public DateTime LastModifiedDate{ get; set; }
		public decimal NetCheck{ get; set; }
		public decimal NetPay{ get; set; }
		public DateTime? PeriodBegin{ get; set; }
		public DateTime? PeriodEnd{ get; set; }
		public decimal TotalDeductions{ get; set; }
		public decimal TotalDirectDeposit{ get; set; }
		public decimal TotalEarnings{ get; set; }
		public decimal TotalEmployeeTaxes{ get; set; }
		public decimal TotalEmployerTaxes{ get; set; }
		public decimal TotalHours{ get; set; }

		/// <summary>
		/// Multiplies by 60 and rounds to whole minutes, with Convert.ToInt32 rounding halves to
		/// even; e.g. 7.75 hours gives 465 minutes, then "7:45".
		/// </summary>
		public static string GetHoursAndMinutesFromDecimalHours(decimal hours)
		{
			return GetHoursFromMinutes(Convert.ToInt32(hours * 60));
		}

		/// <summary>
		/// Splits whole minutes into hours and zero-padded minutes, e.g. 65 gives "1:05".
		/// </summary>
		public static string GetHoursFromMinutes(int value)
		{
			int hh = value / 60;
			int mm = value % 60;
			return hh.ToString() + ":" + mm.ToString().PadLeft(2, '0');
		}


		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(Check));

		/// <summary>
		/// Null or empty text gives a new Check with an empty detail list; any other text must be
		/// XML matching this type, or Deserialize throws.
		/// </summary>
		public static Check GetInstance (string checkString)
		{
			if (string.IsNullOrEmpty (checkString)) {
				return new Check ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (checkString);
				return (Check)_serializer.Deserialize (stringReader);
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
