/*
 * Builds a fixed list of countries with their dial codes, optional display order and, for
 * countries sharing a dial code, their area codes, then maps a typed phone number back to one of
 * them. The constructor sorts the list once, and GetCountry relies on that order when it falls
 * back to the first country. GetCountry cleans the input, matches the longest dial code, and
 * breaks ties by area code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Shared
{
    /// <summary>
    /// The countries offered for a mobile phone number, with their dial codes. Countries sharing
    /// the dial code +1 are told apart by area code; the others have none.
    /// </summary>
    public class CountryCodes
    {
        /// <summary>
        /// No flag art is shipped, so every country shows the same blank image.
        /// </summary>
        private static readonly byte[] Flag = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

        /// <summary>
        /// Set only in the constructor and already materialized, so repeated enumeration never
        /// re-sorts.
        /// </summary>
        public IEnumerable<Country> AllCountries { get; }

        public CountryCodes()
        {
            // Order pins a country to the top of the list; a null area code list means the country
            // takes any area code under its dial code.
            var countries = new List<Country>
            {
                new Country("United States", "US", "1", 1, null, Flag),
                new Country("Canada", "CA", "1", 2, new List<string> { "204", "236", "249", "250", "263", "289", "306", "343", "354", "365", "367", "368", "382", "387", "403", "416", "418", "428", "431", "437", "438", "450", "468", "474", "506", "514", "519", "548", "579", "581", "584", "587", "604", "613", "639", "647", "672", "683", "705", "709", "742", "753", "778", "780", "782", "807", "819", "825", "867", "873", "879", "902", "905" }, Flag),
                new Country("Mexico", "MX", "52", 3, null, Flag),
                new Country("Puerto Rico", "PR", "1", null, new List<string> { "787", "939" }, Flag),
                new Country("Argentina", "AR", "54", null, null, Flag),
                new Country("Australia", "AU", "61", null, null, Flag),
                new Country("Brazil", "BR", "55", null, null, Flag),
                new Country("Chile", "CL", "56", null, null, Flag),
                new Country("China", "CN", "86", null, null, Flag),
                new Country("Colombia", "CO", "57", null, null, Flag),
                new Country("Dominican Republic", "DO", "1", null, new List<string> { "809", "829", "849" }, Flag),
                new Country("El Salvador", "SV", "503", null, null, Flag),
                new Country("France", "FR", "33", null, null, Flag),
                new Country("Germany", "DE", "49", null, null, Flag),
                new Country("Guatemala", "GT", "502", null, null, Flag),
                new Country("Honduras", "HN", "504", null, null, Flag),
                new Country("India", "IN", "91", null, null, Flag),
                new Country("Ireland", "IE", "353", null, null, Flag),
                new Country("Italy", "IT", "39", null, null, Flag),
                new Country("Jamaica", "JM", "1", null, new List<string> { "658", "876" }, Flag),
                new Country("Japan", "JP", "81", null, null, Flag),
                new Country("Nicaragua", "NI", "505", null, null, Flag),
                new Country("Peru", "PE", "51", null, null, Flag),
                new Country("Philippines", "PH", "63", null, null, Flag),
                new Country("Poland", "PL", "48", null, null, Flag),
                new Country("Spain", "ES", "34", null, null, Flag),
                new Country("United Kingdom", "GB", "44", null, null, Flag),
                new Country("Venezuela", "VE", "58", null, null, Flag),
                new Country("Vietnam", "VN", "84", null, null, Flag)
            };
            // Countries with an Order come first by that value (United States 1, Canada 2, Mexico
            // 3), then the rest alphabetically by name, so AllCountries.First() is United States.
            AllCountries = countries.Where(c => c.Order != null).OrderBy(c => c.Order)
                .Concat(countries.Where(c => c.Order == null).OrderBy(c => c.CountryName)).ToList();
        }

        /// <summary>
        /// The country whose dial code starts the phone number, the longest code first. Under +1
        /// the next three digits pick the country by area code; any other +1 number, and a number
        /// that matches no code, counts as the first country.
        /// </summary>
        public Country GetCountry(string phone)
        {
            // A null phone is treated as empty; only digits and '+' survive, so "(416) 555-0100"
            // becomes "4165550100".
            var number = new string((phone ?? "").Where(ch => char.IsDigit(ch) || ch == '+').ToArray());
            // An empty input ends up as just "+".
            if (!number.StartsWith("+"))
                number = "+" + number;

            // OrderByDescending is a stable sort, so countries with equally long codes keep their
            // AllCountries order.
            var matches = AllCountries.Where(c => number.StartsWith(c.InternationalDialCode))
                .OrderByDescending(c => c.InternationalDialCode.Length).ToList();
            // No dial code matched, so this falls back to the first country, United States.
            if (!matches.Any())
                return AllCountries.First();

            var dialCode = matches.First().InternationalDialCode;
            // Only codes identical to the longest match tie, such as all the countries under "1".
            var sameCode = matches.Where(c => c.InternationalDialCode == dialCode).ToList();
            if (sameCode.Count == 1)
                return sameCode[0];

            // The rest is whatever follows the matched code in the cleaned number.
            var rest = number.Substring(dialCode.Length);
            // If the rest is "4165550100", the area code is "416"; a shorter rest is used as it
            // stands.
            var areaCode = rest.Length >= 3 ? rest.Substring(0, 3) : rest;
            // Tie-break: first a country whose area code list holds the area code, then the first
            // one with no list (United States under "1"), and otherwise the first tied country.
            return sameCode.FirstOrDefault(c => c.AreaCode != null && c.AreaCode.Contains(areaCode))
                ?? sameCode.FirstOrDefault(c => c.AreaCode == null)
                ?? sameCode[0];
        }
    }
}
