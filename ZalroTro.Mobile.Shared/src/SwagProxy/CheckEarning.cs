namespace ZalroTro.Mobile.Shared.SwagProxy
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class CheckEarning 
    {
        [Newtonsoft.Json.JsonProperty("checkEarningID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckEarningID { get; set; }

        [Newtonsoft.Json.JsonProperty("checkHeaderID", Required = Newtonsoft.Json.Required.Always)]
        public int CheckHeaderID { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionEarningID", Required = Newtonsoft.Json.Required.Always)]
        public int DivisionEarningID { get; set; }

        [Newtonsoft.Json.JsonProperty("employeeScheduledEarningsID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EmployeeScheduledEarningsID { get; set; }

        [Newtonsoft.Json.JsonProperty("payEntryEarningsID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? PayEntryEarningsID { get; set; }

        [Newtonsoft.Json.JsonProperty("chargeDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? ChargeDate { get; set; }

        [Newtonsoft.Json.JsonProperty("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }

        [Newtonsoft.Json.JsonProperty("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }

        [Newtonsoft.Json.JsonProperty("rateCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RateCodeID { get; set; }

        [Newtonsoft.Json.JsonProperty("rate", Required = Newtonsoft.Json.Required.Always)]
        public decimal Rate { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionShiftCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionShiftCodeID { get; set; }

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

        [Newtonsoft.Json.JsonProperty("checkDetailSource", Required = Newtonsoft.Json.Required.Always)]
        public int CheckDetailSource { get; set; }

        [Newtonsoft.Json.JsonProperty("memoOnly", Required = Newtonsoft.Json.Required.Always)]
        public bool MemoOnly { get; set; }

        [Newtonsoft.Json.JsonProperty("divisionTaxLocationId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionTaxLocationId { get; set; }

        [Newtonsoft.Json.JsonProperty("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }

        [Newtonsoft.Json.JsonProperty("entrySource", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EntrySource { get; set; }

        [Newtonsoft.Json.JsonProperty("checkLaborDistributions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckLaborDistribution> CheckLaborDistributions { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }

        public static CheckEarning FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckEarning>(data);
        }

    }

}
