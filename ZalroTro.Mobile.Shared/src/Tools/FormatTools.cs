/*
 * Formats numbers and dates with the culture built from Constants.en_US, so number output and date
 * parsing do not depend on the device culture. FormatDecimalNumeric always shows two decimal
 * places with group separators. The string overload of FormatISO8601 parses with that culture,
 * throws FormatException on unreadable text, and writes the offset with zzz, such as +02:00.
 */
using System;
using System.Globalization;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class FormatTools
    {
        public static string FormatDouble(double dec)
        {
            return dec.ToString(new CultureInfo(Constants.en_US));
        }
        public static string FormatDecimalCurrency(decimal dec)
        {
            return dec.ToString("C", new CultureInfo(Constants.en_US));
        }

        public static string FormatDecimal(decimal dec)
        {
            return dec.ToString(new CultureInfo(Constants.en_US));
        }

        public static string FormatDecimalNumeric(decimal dec)
        {
            return dec.ToString("N2", new CultureInfo(Constants.en_US));
        }

        public static string FormatISO8601(string str)
        {
            var dateTime = Convert.ToDateTime(str, new CultureInfo(Constants.en_US));

            return dateTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        public static string FormatISO8601(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }


    }
}
