/*
 * Gathers one date's hour entries, punches and punch exceptions, formats the day's worked hours
 * for display, and sums hours per hour type plus a total. GetDateHourDisplay and
 * GetTotalHoursByType read only the Hours list, so an empty list yields zero totals. Punchs and
 * Exceptions are only carried along. The whole day round-trips through XML text with one shared
 * static XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using SQLite;

namespace ZalroTro.Presentation.Mobile {
    public class Day {
      public Day() {
		  this.Hours = new List<Hour>();
		  this.Punchs = new List<Punch>();
		  this.Exceptions = new List<PunchException>();
      }
      public DateTime Date { get; set; }

      [Ignore] //Ignore this property during DB intialization
      public List<Hour> Hours { get; set; }

	  [Ignore] //Ignore this property during DB intialization
	  public List<Punch> Punchs { get; set; }

	  [Ignore] //Ignore this property during DB intialization
	  public List<PunchException> Exceptions { get; set; }
		

	  public static string GetHoursAndMinutesFromDecimalHours(decimal hours)
	  {
			return GetHoursFromMinutes(Convert.ToInt32(hours * 60));
	  }

		public static string GetHoursFromMinutes(int value)
		{
			int hh = value / 60;
			int mm = value % 60;
			return hh.ToString() + ":" + mm.ToString().PadLeft(2, '0');
		}
			
		/// <summary>
		/// Sums every hour entry. In Minutes format it shows h:mm; any other format value shows the
		/// sum rounded to two places. E.g. 7.756 gives "Work 7:45" (465.36 minutes rounds to 465)
		/// or "Work 7.76".
		/// </summary>
		public string GetDateHourDisplay(int hourFormat) {
		
			decimal hours = Hours.Sum (x => x.Hours);
			string hoursString;
			if (hourFormat == (int)Enums.HourFormat.Minutes) {
				hoursString = GetHoursAndMinutesFromDecimalHours (hours);
			} else {
				hoursString = Math.Round(hours,2).ToString();
			}
				
			return "Work " + hoursString; 
		}

			


		/// <summary>
		/// Builds one SumHour per distinct HourType holding that type's summed hours, then appends
		/// a TotalNoCheckHours entry as the last item.
		/// </summary>
		public List<SumHour> GetTotalHoursByType()
		{
			List<SumHour> totalHoursList = new List<SumHour> ();

			var hoursQuery = from h in Hours
			                 group h by h.HourType into g
			                 select new SumHour ()  {
				HourType = g.Key,
				Hours = g.Sum(p => p.Hours)
			}; 

			decimal totalHoursWorked = new decimal ();

			foreach (var hh in hoursQuery) {
				// Check if exist the type already
				var sh = totalHoursList.SingleOrDefault (a => a.HourType == hh.HourType);
				if (sh == null) {
					totalHoursList.Add (new SumHour () { HourType = hh.HourType, Hours = hh.Hours });
				} else {
					sh.Hours += hh.Hours;
				}
			}
				
			// The total leaves out VirtualCheck entries and any entry flagged
			// ExcludeFromTotalHours. E.g. 8 Regular plus 2 VirtualCheck gives a total of 8, while
			// both types still get their own rows.
			totalHoursWorked = totalHoursWorked + Hours.Where (a => a.HourType != (int)Enums.HourType.VirtualCheck && a.ExcludeFromTotalHours == false).Sum (b => b.Hours);
			totalHoursList.Add (new SumHour () { HourType = (int)Enums.HourType.TotalNoCheckHours, Hours = totalHoursWorked });

			return totalHoursList;
		}
			
		protected static readonly XmlSerializer _serializer = new XmlSerializer (typeof(Day));
			
		/// <summary>
		/// Null or empty text gives a Day whose three lists are empty rather than null, so the sum
		/// methods can run on it.
		/// </summary>
		public static Day GetInstance (string dayString) {
			if (string.IsNullOrEmpty (dayString)) {
				return new Day ();
			} else {
				StringReader stringReader = null;
				stringReader = new StringReader (dayString);
				return (Day)_serializer.Deserialize (stringReader);
			}
		}

		public string Serialize()
		{
			var stringWriter = new StringWriter ();
			_serializer.Serialize(stringWriter, this);
			return stringWriter.ToString();
		}
	}
}
