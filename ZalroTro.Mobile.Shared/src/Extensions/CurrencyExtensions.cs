using System.Globalization;

namespace ZalroTro.Mobile.Shared.Extensions
{
    public static class CurrencyExtensions
    {
        /// <summary>
        /// Amounts are shown in en-US currency format whatever the device culture, e.g. "$320.00".
        /// </summary>
        public static string ToDefaultCurrency(this decimal value)
        {
            return value.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
        }
    }
}
