/*
 * Identifies data modules when their stored sync record is looked up, as
 * DataContext.GetSystemModule does for the advance-pay lists. The first eighteen members take the
 * implicit values 0 to 17, so inserting a member among them changes the number behind every later
 * member. For a value with alias names, ToString may return any of those names.
 */
namespace ZalroTro.Mobile.Shared.DataAccess
{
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
        // Older names of the modules above, kept as aliases so both share one sync row.
        AbsenceUpdate = Absence, EmployeeAbsence = Absence, EmployeeRequests = Request, GeneralQueries = Request,
        IndividualPayStub = Checks, Payroll = PayCalendar, EmExpenses = EmployeeExpense, ExpenseReports = EmployeeExpense,
        EmergencyContacts = EmployeeContact, EmployeeDirectDeposit = DirectDeposit, YearEndPayrollForms = YearEndForms,
        DependantModule = EmployeeDependents, Dependents = EmployeeDependents,
    }
}
