/*
 * Payroll holds one pay period, with its dates, approval flags and neighbouring payroll IDs, plus
 * the Day records inside it, and converts to and from XML through a single shared XmlSerializer.
 * GetInstance builds a Payroll from an XML string, and Serialize writes the current object back
 * out. GetDayByDate finds a day by calendar date. GetTotalHoursByType adds up hours per HourType
 * across all days, then appends one extra entry with the counted hours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ZalroTro.Presentation.Mobile
{
    public class Payroll
    {
        public int CurrentPayrollID { get; set; }

        public bool IsAdminApproved { get; set; }
        public bool ISEmployeeApproved { get; set; }
        public bool IsLocaked { get; set; }
        public bool IsSupervisorApproved { get; set; }
        public int NextPayrollID { get; set; }
        public int PreviousPayrollID { get; set; }
        public DateTime CheckDate { get; set; }
        public DateTime PeriodBegin { get; set; }
        public DateTime PeriodEnd { get; set; }

        /// <summary>
        /// Kept out of the SQLite table mapping, but XmlSerializer still writes and reads it.
        /// </summary>
        [SQLite.Ignore]
        public List<Day>  Days { get; set; }

        public Payroll()
        {
            // A new instance starts with an empty list, so the lookups below see zero days rather
            // than a null list.
            this.Days = new List<Day>();
        }

        /// <summary>
        /// Created once for the type and reused by GetInstance and Serialize on every instance.
        /// </summary>
        protected static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(Payroll));


        public Day GetDayByDate(DateTime date)
        {
            // Only the date part is compared, so the time of day is ignored. This returns null
            // when no day matches and throws InvalidOperationException if two days fall on the
            // same date.
            return Days.SingleOrDefault(a => (a.Date.Date == date.Date));
        }


        public List<SumHour> GetTotalHoursByType()
        {
            var sumHours = new List<SumHour>();
            var noCheckHours = 0m;
            foreach(var day in Days)
            {
                // Each day's hours are grouped by type first, then merged into the running list.
                // For example, day one with type 1 at 4h and 2h gives 6, and day two with type 1
                // at 3h raises the total to 9.
                foreach (var summary in day.Hours.GroupBy(p => p.HourType).Select(g => new SumHour
                {
                    HourType = g.Key,
                    Hours = g.Sum(p => p.Hours)
                }))
                {
                    // The list keeps at most one entry per type, so this finds the existing total,
                    // if there is one.
                    var hour = sumHours.SingleOrDefault(a => a.HourType == summary.HourType);
                    if (hour == null)
                    {
                        sumHours.Add(new SumHour {HourType = summary.HourType, Hours = summary.Hours});
                    }
                    else
                    {
                        hour.Hours += summary.Hours;
                    }

                }

                // Counts every hour whose type is not VirtualCheck and that is not marked
                // ExcludeFromTotalHours. For example, 8 regular hours plus 2 VirtualCheck hours
                // adds 8.
                noCheckHours += day.Hours.Where(a => a.HourType != (int) Enums.HourType.VirtualCheck && a.ExcludeFromTotalHours==false).Sum(p => p.Hours);
            }

            // Added after the per-type entries and always present, with 0 hours when Days is
            // empty.
            sumHours.Add(new SumHour { HourType = (int)Enums.HourType.TotalNoCheckHours, Hours = noCheckHours });

            return sumHours;
        }


        public static Payroll GetInstance(string payrollString)
        {
            StringReader sreader = null;

            if (String.IsNullOrEmpty(payrollString))
            {
                return new Payroll();
            }
            else
            {
                sreader = new StringReader(payrollString);
                // XML that does not match this type makes Deserialize throw
                // InvalidOperationException.
                return (Payroll)_serializer.Deserialize(sreader);
            }
        }

        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            _serializer.Serialize(sw, this);
            return sw.ToString();
        }
    }
}
