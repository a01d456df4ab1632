/*
 * Pairs an integer hour type with a decimal hour total.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class SumHour
    {
        public int HourType { get; set; }

        public decimal Hours { get; set; }
    }
}
