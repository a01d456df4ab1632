/*
 * Carries one employee tax setup together with the labels, helper texts and Use flags that go with
 * its fields, and converts it to and from XML with a shared serializer. The three option lists
 * travel as single strings of "key|value" entries separated by commas. The Get…List methods split
 * those strings into dictionaries, and the Set…List methods build them. Because the strings are
 * plain properties, the encoded lists survive Serialize and GetInstance without any extra
 * handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeTax
    {

        /// <summary>
        /// One serializer for the type, built once and shared by GetInstance and Serialize.
        /// </summary>
        protected static readonly XmlSerializer _serializer =
       new XmlSerializer(typeof(EmployeeTax));
        public decimal AdditionalAmount { get; set; }
        public int AdditionalWitholdingType { get; set; }
        public bool AllowAdditional { get; set; }
        /// <summary>
        /// Encoded as "key|value" entries joined by commas, for example "1|A,2|B". The two lists
        /// after it use the same form. Keys and values must not contain ',' or '|', or the Get
        /// methods cannot split them back into the same entries.
        /// </summary>
        public string AvalibleFillingStatus { get; set; }
        public string AvaliblePSDCodes { get; set; }
        public string AvalibleStateTaxTables { get; set; }
        public decimal Deductions { get; set; }
        public string DeductionsDescriptionHelper { get; set; }
        public string DeductionsLable { get; set; }
        public decimal DependentCredit { get; set; }
        public string DependentCreditDescriptionHelper { get; set; }
        public string DependentCreditLable { get; set; }
        public int EmployeeID { get; set; }
        public int EmployeeTaxID { get; set; }
        public int Exemptions { get; set; }
        public string ExemptionsDescriptionHelper { get; set; }
        public string ExemptionsLable { get; set; }
        public int? FillingStatusID { get; set; }
        public DateTime ModifiedOn { get; set; }
        public bool MultipleJobs { get; set; }
        public string MultipleJobsDescriptionHelper { get; set; }
        public string MultipleJobsLable { get; set; }
        public decimal OtherIncome { get; set; }
        public string OtherIncomeDescriptionHelper { get; set; }
        public string OtherIncomeLable { get; set; }
        public string ResidentPSDCode { get; set; }
        public string ResidentPSDCodeDescriptionHelper { get; set; }
        public string ResidentPSDCodeLabel { get; set; }
        public int? SpecialExemptions { get; set; }
        public string SpecialExemptionsDescriptionHelper { get; set; }
        public string SpecialExemptionsLable { get; set; }
        public string StateTaxTableDescriptionHelper { get; set; }
        public int? StateTaxTableID { get; set; }
        public string StateTaxTableLable { get; set; }
        public string TaxCode { get; set; }
        public int TaxCodeID { get; set; }
        public bool UseDeductions { get; set; }
        public bool UseDependentCredit { get; set; }
        public bool UseExemtions { get; set; }
        public bool UseMultipleJobs { get; set; }
        public bool UseOtherIncome { get; set; }
        public bool UsePSDCode { get; set; }
        public bool UseSpecialExemtions { get; set; }
        public bool UseStateTaxTable { get; set; }

        /// <summary>
        /// Null or empty text yields a default tax record. Otherwise the XML is deserialized, and
        /// Deserialize throws on malformed input.
        /// </summary>
        public static EmployeeTax GetInstance(string taxString)
        {
            if (string.IsNullOrEmpty(taxString))
            {
                return new EmployeeTax();
            }
            StringReader stringReader = null;
            stringReader = new StringReader(taxString);
            return (EmployeeTax)_serializer.Deserialize(stringReader);
        }
        public string Serialize()
        {
            StringWriter writer = new StringWriter();
            _serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Splits AvalibleFillingStatus on ',' and each entry on '|', using the part before the bar
        /// as an int key. For example "1|A,2|B" gives {1: "A", 2: "B"}. A null or empty string
        /// returns an empty dictionary.
        /// </summary>
        public Dictionary<int, string> GetFillingStatusList()
        {
            Dictionary<int, string> items = new Dictionary<int, string>();
            if (!string.IsNullOrEmpty(this.AvalibleFillingStatus))
            {
                foreach (string myString in this.AvalibleFillingStatus.Split(','))
                {
                    // Any text after a second '|' is dropped. An entry without '|' makes the index
                    // [1] throw. A non-numeric key makes Convert.ToInt32 throw, and a repeated key
                    // makes Add throw.
                    items.Add(Convert.ToInt32(myString.Split('|')[0]), myString.Split('|')[1]);
                }
                return items;


            }
            return items;

        }
        /// <summary>
        /// Same parsing as GetFillingStatusList, but the keys stay strings, so no numeric
        /// conversion happens. Repeated keys still make Add throw.
        /// </summary>
        public Dictionary<string, string> GetPSDCodeList()
        {
            Dictionary<string, string> items = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(this.AvaliblePSDCodes))
            {
                foreach (string myString in this.AvaliblePSDCodes.Split(','))
                {
                    items.Add(myString.Split('|')[0], myString.Split('|')[1]);
                }
                return items;


            }
            return items;

        }
        /// <summary>
        /// Parses AvalibleStateTaxTables into int keys in the same way as the filing status list.
        /// </summary>
        public Dictionary<int, string> GetStateTaxTableList()
        {
            Dictionary<int, string> items = new Dictionary<int, string>();
            if (!string.IsNullOrEmpty(this.AvalibleStateTaxTables))
            {
                foreach (string myString in this.AvalibleStateTaxTables.Split(','))
                {
                    items.Add(Convert.ToInt32(myString.Split('|')[0]), myString.Split('|')[1]);
                }
                return items;


            }
            return items;
        }

        /// <summary>
        /// Appends each pair to AvalibleFillingStatus as "key|value", putting a comma in front only
        /// when the string is already non-empty. The method does not clear the string first, so for
        /// {1: "A"} on an empty string the result is "1|A", and a second call with {2: "B"} gives
        /// "1|A,2|B".
        /// </summary>
        public void SetFillingStatusList(Dictionary<int, string> values)
        {

            foreach (KeyValuePair<int, string> element in values)
            {
                if (!string.IsNullOrEmpty(this.AvalibleFillingStatus))
                {
                    this.AvalibleFillingStatus += ",";
                }
                this.AvalibleFillingStatus = this.AvalibleFillingStatus + element.Key + "|" + element.Value;
            }


        }
        /// <summary>
        /// Builds AvaliblePSDCodes the same way, also appending to any existing content.
        /// </summary>
        public void SetPSDCodeList(Dictionary<string, string> values)
        {

            foreach (KeyValuePair<string, string> element in values)
            {
                if (!string.IsNullOrEmpty(this.AvaliblePSDCodes))
                {
                    this.AvaliblePSDCodes += ",";
                }
                this.AvaliblePSDCodes = this.AvaliblePSDCodes + element.Key + "|" + element.Value;
            }



        }
        /// <summary>
        /// Appends entries to AvalibleStateTaxTables in the "key|value" form that
        /// GetStateTaxTableList reads.
        /// </summary>
        public void SetStateTaxTableList(Dictionary<int, string> values)
        {

            foreach (KeyValuePair<int, string> element in values)
            {
                if (!string.IsNullOrEmpty(this.AvalibleStateTaxTables))
                {
                    this.AvalibleStateTaxTables += ",";
                }
                this.AvalibleStateTaxTables = this.AvalibleStateTaxTables + element.Key + "|" + element.Value;
            }


        }
    }
}
