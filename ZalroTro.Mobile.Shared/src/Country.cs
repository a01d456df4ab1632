/*
 * Holds one country's name, ISO code, dial code, optional order, area codes and image bytes; only
 * the constructor adds the plus sign to the dial code.
 */
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared
{
    public class Country
    {
        public string CountryName {get; set;}
        public string ISO2Code {get; set;}
        public string InternationalDialCode {get; set;}
        public int? Order {get; set;}
        public List<string> AreaCode { get; set;}
        public byte[] Image { get; set; }

        public Country(string countryName, string iSO2Code, string internationalDialCode, int? order = null,List<string> areaCode = null, byte[] img = null)
        {
            this.CountryName = countryName;
            this.ISO2Code = iSO2Code;
            // Prefixes unconditionally: "44" becomes "+44", and null becomes "+".
            this.InternationalDialCode = "+" + internationalDialCode;
            this.Order = order;
            this.AreaCode = areaCode;
            this.Image = img;
        }
    }
}
