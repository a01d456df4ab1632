/*
 * One employee's time card summary: hours, an approval flag and an exception count.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class TimeCardList
    {
        public int EmployeeID { get; set; }

        public decimal? Hours { get; set; }

        public bool Approved { get; set; }

        public int ExceptionCount { get; set; }
    }
}
