using System;

namespace ZalroTro.Presentation.Mobile
{
    /// <summary>
    /// One entry of a number of hours on a date, with a type code and a flag for leaving it out of
    /// totals.
    /// </summary>
    public class Hour
    {
        public DateTime Date { get; set; }

        public int HourType { get; set; }

        public decimal Hours { get; set; }

        public bool ExcludeFromTotalHours { get; set; }
    }
}
