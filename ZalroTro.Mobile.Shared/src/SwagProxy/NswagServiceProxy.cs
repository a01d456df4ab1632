using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZalroTro.Mobile.Shared.SwagProxy
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryDirectDeposit 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryDirectDepositID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryDirectDepositID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("employeeDirecDepositID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EmployeeDirecDepositID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("eeTransABA", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EeTransABA { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("eeAccountNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EeAccountNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isBlocked", Required = Newtonsoft.Json.Required.Always)]
        public bool IsBlocked { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("modifiedOn", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ModifiedOn { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryDirectDeposit FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryDirectDeposit>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryEarning 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryEarningsID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryEarningsID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("divisionEarningID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionEarningID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isBlocked", Required = Newtonsoft.Json.Required.Always)]
        public bool IsBlocked { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("jobID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? JobID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("costCenter1ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter1ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("costCenter2ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter2ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("costCenter3ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter3ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("costCenter4ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter4ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("costCenter5ID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CostCenter5ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("tempRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TempRate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("tempRateCodeID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TempRateCodeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("chargeDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? ChargeDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("taxLocationId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxLocationId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("divisionShiftCodeId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? DivisionShiftCodeId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("gridLineNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? GridLineNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("modifiedOn", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ModifiedOn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("timeClockDivisionTaskID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockDivisionTaskID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("entrySource", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? EntrySource { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("checkEarnings", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckEarning> CheckEarnings { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryEarningTimeLogs", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<PayEntryEarningTimeLog> PayEntryEarningTimeLogs { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryEarning FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryEarning>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryEarningTimeLog 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryEarningTimeLogID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryEarningTimeLogID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryEarningsID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryEarningsID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("hours", Required = Newtonsoft.Json.Required.Always)]
        public decimal Hours { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("startDateTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? StartDateTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("entDateTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? EntDateTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("modifiedOn", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ModifiedOn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("timeClockPaidHourID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TimeClockPaidHourID { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryEarningTimeLog FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryEarningTimeLog>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryEntity 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("checkNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CheckNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payrollID", Required = Newtonsoft.Json.Required.Always)]
        public int PayrollID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("entryType", Required = Newtonsoft.Json.Required.Always)]
        public int EntryType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("grossAmount", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? GrossAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("netPay", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetPay { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalDeductions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalDeductions { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalEmployerTaxes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalEmployerTaxes { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalHours", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalHours { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalMemoDeductions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalMemoDeductions { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalMemoEarning", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalMemoEarning { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalTaxes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? TotalTaxes { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("voidCheckHeaderID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? VoidCheckHeaderID { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryEntity FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryEntity>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryHeader 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("baseRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? BaseRate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("checkDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? CheckDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("employeeID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isAdd", Required = Newtonsoft.Json.Required.Always)]
        public bool IsAdd { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isDelete", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDelete { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isEdit", Required = Newtonsoft.Json.Required.Always)]
        public bool IsEdit { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("lastModifiedDate", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime LastModifiedDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<PayEntryDetail> PayEntryDetails { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payNumber", Required = Newtonsoft.Json.Required.Always)]
        public int PayNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payrollID", Required = Newtonsoft.Json.Required.Always)]
        public int PayrollID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("periodBegin", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodBegin { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("periodEnd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? PeriodEnd { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryHeader FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryHeader>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayEntryTax 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryTaxesID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryTaxesID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payEntryID", Required = Newtonsoft.Json.Required.Always)]
        public int PayEntryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("taxCodeID", Required = Newtonsoft.Json.Required.Always)]
        public int TaxCodeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("amount", Required = Newtonsoft.Json.Required.Always)]
        public decimal Amount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isBlocked", Required = Newtonsoft.Json.Required.Always)]
        public bool IsBlocked { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("modifiedOn", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTime ModifiedOn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("checkTaxes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<CheckTax> CheckTaxes { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayEntryTax FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayEntryTax>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayOnDemandPayoutPaymentMethod 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("title", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Title { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("nickName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NickName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("abaNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AbaNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("bankAccountNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BankAccountNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("employeeDirectDepositID", Required = Newtonsoft.Json.Required.Always)]
        public int EmployeeDirectDepositID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isDebitCard", Required = Newtonsoft.Json.Required.Always)]
        public bool IsDebitCard { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("deliveryMessage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeliveryMessage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("allowExpressDelivery", Required = Newtonsoft.Json.Required.Always)]
        public bool AllowExpressDelivery { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("transactionFee", Required = Newtonsoft.Json.Required.Always)]
        public decimal TransactionFee { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("transactionFeePaidBy", Required = Newtonsoft.Json.Required.Always)]
        public int TransactionFeePaidBy { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("fundingMethod", Required = Newtonsoft.Json.Required.Always)]
        public int FundingMethod { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("accountTypeID", Required = Newtonsoft.Json.Required.Always)]
        public int AccountTypeID { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayOnDemandPayoutPaymentMethod FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayOnDemandPayoutPaymentMethod>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class PayOnDemanEmployeeRequest 
    {
        [Newtonsoft.Json.JsonPropertyAttribute("lastPayPeriodEnd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? LastPayPeriodEnd { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("allowed", Required = Newtonsoft.Json.Required.Always)]
        public bool Allowed { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("message", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalUnPaidWages", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalUnPaidWages { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalUnPaidHours", Required = Newtonsoft.Json.Required.Always)]
        public decimal TotalUnPaidHours { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("avalibleBalance", Required = Newtonsoft.Json.Required.Always)]
        public decimal AvalibleBalance { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("lastPaymentAmount", Required = Newtonsoft.Json.Required.Always)]
        public decimal LastPaymentAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("transactionLimit", Required = Newtonsoft.Json.Required.Always)]
        public decimal TransactionLimit { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("minimumTransaction", Required = Newtonsoft.Json.Required.Always)]
        public decimal MinimumTransaction { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("creditLimit", Required = Newtonsoft.Json.Required.Always)]
        public decimal CreditLimit { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("companyCreditLimit", Required = Newtonsoft.Json.Required.Always)]
        public decimal CompanyCreditLimit { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("payType", Required = Newtonsoft.Json.Required.Always)]
        public int PayType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("activeRate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? ActiveRate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("used", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Used { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("maximumOpenTransactions", Required = Newtonsoft.Json.Required.Always)]
        public int MaximumOpenTransactions { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("remainingAvailableTransactions", Required = Newtonsoft.Json.Required.Always)]
        public int RemainingAvailableTransactions { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("paymentMethods", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.List<PayOnDemandPayoutPaymentMethod> PaymentMethods { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isAutomaticTransactionApproval", Required = Newtonsoft.Json.Required.Always)]
        public bool IsAutomaticTransactionApproval { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("availableBalanceBeginDateType", Required = Newtonsoft.Json.Required.Always)]
        public int AvailableBalanceBeginDateType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("asOfDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? AsOfDate { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
        public static PayOnDemanEmployeeRequest FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PayOnDemanEmployeeRequest>(data, new Newtonsoft.Json.JsonSerializerSettings());
        }
        
    }

}

#pragma warning restore  1591
