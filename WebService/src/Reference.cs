namespace WebService.ZalroTroMobileTimeCardService {
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetPreviewPayrollReportCompletedEventHandler(object sender, GetPreviewPayrollReportCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetPunchImageCompletedEventHandler(object sender, GetPunchImageCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetReportExportCompletedEventHandler(object sender, GetReportExportCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetReportListCompletedEventHandler(object sender, GetReportListCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetScheduleDetailsFullCompletedEventHandler(object sender, GetScheduleDetailsFullCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetScheduleStatusFullCompletedEventHandler(object sender, GetScheduleStatusFullCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetServerDateTimeCompletedEventHandler(object sender, GetServerDateTimeCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisorEmployeeAbsenceListCompletedEventHandler(object sender, GetSupervisorEmployeeAbsenceListCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisorEmployeeExpensesListCompletedEventHandler(object sender, GetSupervisorEmployeeExpensesListCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisorEmployeeExpensesListWithoutAttachmentsCompletedEventHandler(object sender, GetSupervisorEmployeeExpensesListWithoutAttachmentsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisorEmployeeRequestListCompletedEventHandler(object sender, GetSupervisorEmployeeRequestListCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteAbsenceForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteAbsenceForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteDirectDepositsForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteDirectDepositsForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteEmployeeContactsForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteEmployeeContactsForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteEmployeeDependentsForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteEmployeeDependentsForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteExpenseForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteExpenseForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteRequestForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteRequestForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetSupervisortDeleteTaxForEmplyeeByDateCompletedEventHandler(object sender, GetSupervisortDeleteTaxForEmplyeeByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetTotalPaidHoursByDateCompletedEventHandler(object sender, GetTotalPaidHoursByDateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void GetUserImageCompletedEventHandler(object sender, GetUserImageCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void ProcessPayrollCompletedEventHandler(object sender, ProcessPayrollCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void ProcessPayrollWithResultsCompletedEventHandler(object sender, ProcessPayrollWithResultsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void RegeneratePayrollEntriesCompletedEventHandler(object sender, RegeneratePayrollEntriesCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void RestartPayrollProcessCompletedEventHandler(object sender, RestartPayrollProcessCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SkipPayrollProcessCompletedEventHandler(object sender, SkipPayrollProcessCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorRecalculateTimeCardCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateAbsenceRequestCompletedEventHandler(object sender, SupervisorUpdateAbsenceRequestCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateEmployeeExpenseCompletedEventHandler(object sender, SupervisorUpdateEmployeeExpenseCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateEmployeeRequestCompletedEventHandler(object sender, SupervisorUpdateEmployeeRequestCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateScheduleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateTimeCardApprovedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateTimeCardDayCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void SupervisorUpdateTimeCardDayFullCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateAbsenceRequestCompletedEventHandler(object sender, UpdateAbsenceRequestCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeContactCompletedEventHandler(object sender, UpdateEmployeeContactCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeDependentCompletedEventHandler(object sender, UpdateEmployeeDependentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeDirectDepositsCompletedEventHandler(object sender, UpdateEmployeeDirectDepositsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeExpenseCompletedEventHandler(object sender, UpdateEmployeeExpenseCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeInfoCompletedEventHandler(object sender, UpdateEmployeeInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeRequestCompletedEventHandler(object sender, UpdateEmployeeRequestCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateEmployeeTaxCompletedEventHandler(object sender, UpdateEmployeeTaxCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdatePayEntryCompletedEventHandler(object sender, UpdatePayEntryCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdatePayrollCalendarCompletedEventHandler(object sender, UpdatePayrollCalendarCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateSupervisorAbsenceApprovedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateSupervisorExpenseApprovedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateSupervisorRequestsApprovedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateTimeCardApprovedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UpdateTimeCardApprovedWithSignatureCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCode("XamarinStudio", "4.0.0.0")]
    public delegate void UploadUserImageCompletedEventHandler(object sender, UploadUserImageCompletedEventArgs e);
}
