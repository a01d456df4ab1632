/*
 * Summarizes a day with the AbsenceCount, InCount and OutCount figures plus one DayStatusDetail
 * per employee. It pulls employee lists out of those details, either all of them or those with a
 * given status. It round-trips through XML text with a shared static XmlSerializer. The counts are
 * stored values, not computed from Details.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using SQLite;


namespace ZalroTro.Presentation.Mobile
{
	public class DayStatusFull
	{
		public DayStatusFull ()
		{
			Details = new List<DayStatusDetail> ();
		}

		public int AbsenceCount { get; set; }

		[Ignore] //Ignore this property during DB intialization
		public List<DayStatusDetail> Details { get; set; }

		public int InCount { get; set; }

		public int OutCount { get; set; }

		/// <summary>
		/// Keeps the order of Details; a detail whose Employee is null contributes a null entry.
		/// </summary>
		public List<Employee> GetEmployeeList()
		{
			return Details.Select (h => h.Employee).ToList ();
		}

		/// <summary>
		/// Status matching is exact, case-sensitive string equality; no match gives an empty list.
		/// </summary>
		public List<Employee> GetEmployeeListByType(string type)
		{
			return Details.Where (h => h.Status == type).Select (h => h.Employee).ToList ();
		}

		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(DayStatusFull));

		/// <summary>
		/// Null or empty text gives an instance with an empty Details list and zero counts.
		/// </summary>
		public static DayStatusFull GetInstance (string dayStatusString)
		{
			if (string.IsNullOrEmpty (dayStatusString)) {
				return new DayStatusFull ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (dayStatusString);
				return (DayStatusFull)_serializer.Deserialize (stringReader);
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
