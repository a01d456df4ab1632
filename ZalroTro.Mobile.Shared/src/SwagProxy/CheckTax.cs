/*
 * Maps one tax line of a check to and from JSON through Newtonsoft.Json. The line is linked to its
 * header by CheckHeaderID and carries an optional list of labor distributions. The rate, wage and
 * amount fields are required decimals. The inputs that feed a tax calculation, such as exemptions
 * and credits, are mostly optional and are dropped from the output when null. ToJson and FromJson
 * convert the line together with its nested distributions in one call.
 */
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckTax 
    {
        /// <summary>
        /// A required key on this line. CheckLaborDistribution holds the same key as a nullable
        /// field, which lets a distribution refer back to a tax line.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkTaxesID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckTaxesID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        /// <summary>
        /// These links are nullable and independent, and any of them may be missing from a payload.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("taxCodeId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxCodeId { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeTaxCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EmployeeTaxCodeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payEntryTaxesID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayEntryTaxesID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxFilingStatusID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxFilingStatusID { get; set; }
    
        /// <summary>
        /// Exemptions and SpecialExemptions are required ints with no range check, so negatives
        /// deserialize without error.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("exemptions", Required = Newtonsoft.Json.Required.Always)]
        public int Exemptions { get; set; }
    
        /// <summary>
        /// AdditionalTaxType is a raw int code that is paired with AdditionalTaxAmount. Neither
        /// value is interpreted here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("additionalTaxType", Required = Newtonsoft.Json.Required.Always)]
        public int AdditionalTaxType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("additionalTaxAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal AdditionalTaxAmount { get; set; }
    
        /// <summary>
        /// TaxAmount is not derived from TaxRate. A TaxRate of 0.05 on TaxableWages of 1000 does
        /// not produce 50 here; the class only carries the values it receives.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("taxRate", Required = Newtonsoft.Json.Required.Always)]
        public decimal TaxRate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("grossWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal GrossWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("subjectWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal SubjectWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("exemptWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal ExemptWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxableWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal TaxableWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal TaxAmount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDetailSource", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDetailSource { get; set; }
    
        [Newtonsoft.Json.JsonProperty("uncollectedTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal UncollectedTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("specialExemptions", Required = Newtonsoft.Json.Required.Always)]
        public int SpecialExemptions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionWorkersCompCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionWorkersCompCodeID { get; set; }
    
        /// <summary>
        /// These nullable decimals keep null and 0 apart: null is omitted from the output, while 0
        /// is written as 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("workersCompHours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? WorkersCompHours { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxTableStateID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxTableStateID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dependentCredit", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DependentCredit { get; set; }
    
        [Newtonsoft.Json.JsonProperty("otherIncome", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? OtherIncome { get; set; }
    
        [Newtonsoft.Json.JsonProperty("deductions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Deductions { get; set; }
    
        /// <summary>
        /// Holds three states: true, false, or null, and null is left out of the output.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("multipleJobs", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? MultipleJobs { get; set; }
    
        /// <summary>
        /// Serialization does not preserve references by default. A distribution object placed both
        /// here and in CheckHeader.CheckLaborDistributions is written twice, and reading that JSON
        /// back gives two separate objects.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkLaborDistributions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckLaborDistribution> CheckLaborDistributions { get; set; }
    
        /// <summary>
        /// Writes this tax line and its nested distributions recursively, leaving out null
        /// properties and null lists.
        /// </summary>
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        /// <summary>
        /// Builds a new line, with its nested distributions, from data. A required key missing at
        /// any level throws a JsonSerializationException, and the JSON literal null returns null.
        /// </summary>
        public static CheckTax FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckTax>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
