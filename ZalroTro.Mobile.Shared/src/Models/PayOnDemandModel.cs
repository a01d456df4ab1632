using System;
using System.Collections.Generic;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// What the pay-on-demand screens show: the application status and, once approved, the
    /// transactions, enrollments and the employee's request limits.
    /// </summary>
    public class PayOnDemandModel
    {
        public int Status { get; set; }
        public DateTimeOffset DateApplied { get; set; }
        public bool AgreedTerms { get; set; }
        public List<EmployeeAdvancePayTransaction> Transactions { get; set; }
        public List<EmployeeAdvancePayTransaction> TransactionHistory { get; set; }
        public List<LookupEntity> NotifyUsers { get; set; }
        public List<EmployeeAdvancePay> Enrollments { get; set; }
        public PayOnDemanEmployeeRequest EmployeeRequest { get; set; }
        public EmployeeAdvancePay ActivePayOnDemand { get; set; }
    }
}
