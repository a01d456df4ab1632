namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// Implicit values are 0 to 17 by position, so insert new members only at the end.
    /// </summary>
    public enum SystemModuleType
    {
        Accruals,
        Absence,
        Reports,
        EmployeeDirecotry,
        Request,
        Checks,
        PayCalendar,
        PayEntry,
        EmployeeExpense,
        EmployeeContact,
        EmployeeTax,
        DirectDeposit,
        YearEndForms,
        EmployeeDependents,
        JobLocationTrackingModel,
        InternalEmployee,
        EmployeeAdvancePay,
        EmployeeAdvancePayTransaction,
    }
}
