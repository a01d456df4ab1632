/*
 * Maps one check header, with its child records, to and from JSON through Newtonsoft.Json. The
 * attributes tie each camelCase JSON key to a property. ToJson writes the whole object tree, and
 * FromJson builds a new tree from a string. The tree covers the pay entries, earnings, deductions,
 * direct deposits, taxes, labor distributions, validation messages and further CheckHeader
 * instances. Each non-nullable property is marked Required.Always, so a payload that lacks even
 * one of them fails as a whole. The nullable properties and the lists may be absent; they are then
 * left null, and while null they are left out of the output.
 */
namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckHeader 
    {
        /// <summary>
        /// With Required.Always, FromJson throws a JsonSerializationException when this key is
        /// absent or holds null, instead of quietly leaving 0. For example, a payload such as
        /// {"checkHeaderID":1} alone fails on employeeID. No range is checked on any number, so 0
        /// and negatives pass through.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionPayrollID", Required = Newtonsoft.Json.Required.Always)]
        public int DivisionPayrollID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payNumber", Required = Newtonsoft.Json.Required.Always)]
        public int PayNumber { get; set; }
    
        /// <summary>
        /// Required.Default together with NullValueHandling.Ignore means the key may be missing or
        /// null, and the property then stays null. While it is null, ToJson omits the key rather
        /// than writing null. The same pair of settings recurs on every nullable property and list
        /// below.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("netCheckBankAccountID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? NetCheckBankAccountID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("directDepositBankAccountID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DirectDepositBankAccountID { get; set; }
    
        /// <summary>
        /// Because this is required, every producer must send checkNumber. A received 0 is
        /// therefore a value that was sent, not a default that filled a gap.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkNumber", Required = Newtonsoft.Json.Required.Always)]
        public int CheckNumber { get; set; }
    
        /// <summary>
        /// Under the serializer's default date handling, a string with no zone suffix is read with
        /// DateTime.Kind Unspecified, and one ending in Z is read as Utc.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? CheckDate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("taxFrequencyID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxFrequencyID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkTypeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CheckTypeID { get; set; }
    
        /// <summary>
        /// Nothing here checks that PeriodBegin is on or before PeriodEnd. Either one may be null
        /// on its own.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("periodBegin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodBegin { get; set; }
    
        [Newtonsoft.Json.JsonProperty("periodEnd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodEnd { get; set; }
    
        /// <summary>
        /// Only null is dropped on output. An empty string is kept and written back as "".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stubMessage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StubMessage { get; set; }
    
        /// <summary>
        /// The totals are decimal, so a JSON number such as 12.345 is read exactly as written. None
        /// of the totals is derived from the child lists; TotalEarnings is whatever the sender put,
        /// even if CheckEarnings adds up to something else.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("totalHours", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalHours { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEarnings", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEarnings { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalDeductions", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalDeductions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("grossAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal GrossAmount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("netCheckAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal NetCheckAmount { get; set; }
    
        [Newtonsoft.Json.JsonProperty("directDepositAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal DirectDepositAmount { get; set; }
    
        /// <summary>
        /// EntryType, PayMethod and EeTaxType are plain ints, not enums. Any integer therefore
        /// deserializes, and callers must interpret the codes themselves.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("entryType", Required = Newtonsoft.Json.Required.Always)]
        public int EntryType { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payMethod", Required = Newtonsoft.Json.Required.Always)]
        public int PayMethod { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalTaxes { get; set; }
    
        /// <summary>
        /// No relation among NetPay, NetCheckAmount, DirectDepositAmount and the tax totals is
        /// enforced. Each one is carried exactly as received.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("netPay", Required = Newtonsoft.Json.Required.Always)]
        public decimal NetPay { get; set; }
    
        [Newtonsoft.Json.JsonProperty("eeTaxType", Required = Newtonsoft.Json.Required.Always)]
        public int EeTaxType { get; set; }
    
        /// <summary>
        /// Every Block and DoNot flag is required, so a missing flag is an error rather than false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("blockAutoPay", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockAutoPay { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockScheduledEarnings", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockScheduledEarnings { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockAllDeductions", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockAllDeductions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockAllTaxes", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockAllTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockACH", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockACH { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockPTOAccruals", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockPTOAccruals { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blockAllocations", Required = Newtonsoft.Json.Required.Always)]
        public bool BlockAllocations { get; set; }
    
        [Newtonsoft.Json.JsonProperty("useBonusTaxCalc", Required = Newtonsoft.Json.Required.Always)]
        public bool UseBonusTaxCalc { get; set; }
    
        [Newtonsoft.Json.JsonProperty("grossUp", Required = Newtonsoft.Json.Required.Always)]
        public bool GrossUp { get; set; }
    
        [Newtonsoft.Json.JsonProperty("doNotTakeArrears", Required = Newtonsoft.Json.Required.Always)]
        public bool DoNotTakeArrears { get; set; }
    
        [Newtonsoft.Json.JsonProperty("doNotAccumulateArrears", Required = Newtonsoft.Json.Required.Always)]
        public bool DoNotAccumulateArrears { get; set; }
    
        /// <summary>
        /// JobID and the five cost center IDs are independent nullable links. Any subset of them
        /// may be set or left out.
        /// </summary>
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
    
        [Newtonsoft.Json.JsonProperty("documentSequence", Required = Newtonsoft.Json.Required.Always)]
        public int DocumentSequence { get; set; }
    
        [Newtonsoft.Json.JsonProperty("printStub", Required = Newtonsoft.Json.Required.Always)]
        public bool PrintStub { get; set; }
    
        /// <summary>
        /// This holds only an integer reference. Finding the header it points to is left to
        /// callers.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("voidCheckHeaderID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? VoidCheckHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("payHeaderID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayHeaderID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("voucherNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? VoucherNumber { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEmployeeTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEmployeeTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalEmployerTaxes", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalEmployerTaxes { get; set; }
    
        /// <summary>
        /// The JSON rule makes modifiedOn mandatory in input. The DataAnnotations Required
        /// attribute only matters to validation that goes through Validator; since DateTime can
        /// never be null, that check always passes, and AllowEmptyStrings has no effect on a
        /// non-string. An instance that never had this set is written as 0001-01-01T00:00:00.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("modifiedOn", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ModifiedOn { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
    
        [Newtonsoft.Json.JsonProperty("totalWorkersComp", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalWorkersComp { get; set; }
    
        [Newtonsoft.Json.JsonProperty("useNewW4", Required = Newtonsoft.Json.Required.Always)]
        public bool UseNewW4 { get; set; }
    
        [Newtonsoft.Json.JsonProperty("planType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PlanType { get; set; }
    
        /// <summary>
        /// Holds three states: true, false, or null, and null is omitted from the output.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isPEO", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsPEO { get; set; }
    
        /// <summary>
        /// An absent or null array leaves the list null, while [] yields an empty list that ToJson
        /// writes back as []. Code that reads these lists must therefore handle both null and
        /// empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("payEntries", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<PayEntry> PayEntries { get; set; }
    
        /// <summary>
        /// Headers can nest to any depth here. Under the default settings, Newtonsoft.Json treats
        /// reference loops as errors, so a header placed inside its own list, directly or through
        /// deeper nesting, makes ToJson throw.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("checkHeaders", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckHeader> CheckHeaders { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkEarnings", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckEarning> CheckEarnings { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDeductions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckDeduction> CheckDeductions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkDirectDeposits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckDirectDeposit> CheckDirectDeposits { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkTaxes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckTax> CheckTaxes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("checkLaborDistributions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckLaborDistribution> CheckLaborDistributions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("divisionPayrollValidationMessages", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<DivisionPayrollValidationMessage> DivisionPayrollValidationMessages { get; set; }
    
        /// <summary>
        /// Each call passes a new JsonSerializerSettings, so the output keys are the attribute
        /// names rather than the property names, and null properties are skipped as their
        /// attributes direct. The child lists are written inline, recursively.
        /// </summary>
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        /// <summary>
        /// Returns a new object, or null when data is the JSON literal null. A required key that is
        /// missing anywhere in the tree aborts the whole call with a JsonSerializationException.
        /// With the default settings, unknown keys are skipped.
        /// </summary>
        public static CheckHeader FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckHeader>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
    }
}
