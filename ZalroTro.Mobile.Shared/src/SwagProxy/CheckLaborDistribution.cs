/*
 * Maps one labor distribution line to and from JSON through Newtonsoft.Json. The line points to
 * its check header by CheckHeaderID. It can also point to an earning, a deduction or a tax line
 * through nullable IDs. It carries its own job and cost center IDs and a breakdown of wages, all
 * required. It holds no child lists, so ToJson and FromJson work on one flat object. It appears
 * nested inside both CheckHeader and CheckTax, and nothing here checks that its IDs match the
 * parent that holds it.
 */
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckLaborDistribution 
    {
        /// <summary>
        /// Both IDs are required, so a payload missing either one fails FromJson with a
        /// JsonSerializationException.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkLaborDistributionID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckLaborDistributionID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        /// <summary>
        /// The three links are independent nullable IDs. The code accepts none, one or several of
        /// them being set, and chooses between none of them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkEarningID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CheckEarningID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDeductionID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CheckDeductionID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkTaxesID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CheckTaxesID { get; set; }
    
        /// <summary>
        /// CodeType and CodeID are required raw ints. Whether the pair is a valid combination is
        /// not checked here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("codeType", Required = Newtonsoft.Json.Required.Always)]
        public int CodeType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("codeID", Required = Newtonsoft.Json.Required.Always)]
        public int CodeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("jobID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? JobID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("costCenter1ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter1ID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("costCenter2ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter2ID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("costCenter3ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter3ID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("costCenter4ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter4ID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("costCenter5ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter5ID { get; set; }
    
        /// <summary>
        /// Amount is carried as received. It is not computed from Rate and Hours, so a Rate of 20
        /// and Hours of 8 do not force an Amount of 160.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
    
        /// <summary>
        /// Follows the same date handling as the header's dates: a value ending in Z is read as
        /// Utc, and one with no zone as Unspecified.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("chargeDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? ChargeDate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("rateCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RateCodeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("rate", Required = Newtonsoft.Json.Required.Always)]
        public decimal Rate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionShiftCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionShiftCodeID { get; set; }
    
        /// <summary>
        /// Required, so the flag must always be present. It is carried as received and has no
        /// effect within this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("memoOnly", Required = Newtonsoft.Json.Required.Always)]
        public bool MemoOnly { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionTaxLocationId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionTaxLocationId { get; set; }
    
        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }
    
        [Newtonsoft.Json.JsonProperty("grossWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal GrossWages { get; set; }
    
        /// <summary>
        /// The wage fields are independent required decimals. For example, GrossWages of 1000 and
        /// ExemptWages of 200 do not make TaxableWages 800 here; each one holds only what was sent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("subjectWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal SubjectWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("exemptWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal ExemptWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxableWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal TaxableWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("uncollectedTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal UncollectedTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("overtimeWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal OvertimeWages { get; set; }
    
        [Newtonsoft.Json.JsonProperty("tipWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal TipWages { get; set; }
    
        /// <summary>
        /// Writes only this line's own properties and omits its null ones. It holds no nested
        /// objects that would be walked.
        /// </summary>
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        /// <summary>
        /// Returns a new instance, or null for the JSON literal null. It throws when any of the
        /// required wage, ID or flag keys is missing or null.
        /// </summary>
        public static CheckLaborDistribution FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckLaborDistribution>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
