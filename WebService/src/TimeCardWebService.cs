using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WebService.ZalroTroMobileTimeCardService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    public delegate void GetLiveStatusForTerminalEmployeeCompletedEventHandler(object sender, GetLiveStatusForTerminalEmployeeCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetLiveStausForEmloyeeDirectoryCompletedEventHandler(object sender, GetLiveStausForEmloyeeDirectoryCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPaidHoursCurrentPayCompletedEventHandler(object sender, GetPaidHoursCurrentPayCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayEntriesForPayrollCompletedEventHandler(object sender, GetPayEntriesForPayrollCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    public delegate void GetPayStubAsAttachmentCompletedEventHandler(object sender, GetPayStubAsAttachmentCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    public delegate void GetPayStubCompletedEventHandler(object sender, GetPayStubCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrolEarningsAndDeductionlListCompletedEventHandler(object sender, GetPayrolEarningsAndDeductionlListCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollCompletedEventHandler(object sender, GetPayrollCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollFormAsAttachmentCompletedEventHandler(object sender, GetPayrollFormAsAttachmentCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollFormCompletedEventHandler(object sender, GetPayrollFormCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollFullCompletedEventHandler(object sender, GetPayrollFullCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollListCompletedEventHandler(object sender, GetPayrollListCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollLookupCompletedEventHandler(object sender, GetPayrollLookupCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPayrollLookupWithLastUpdateCompletedEventHandler(object sender, GetPayrollLookupWithLastUpdateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
	public delegate void GetPreviewPayrollCompletedEventHandler(object sender, GetPreviewPayrollCompletedEventArgs e);
}
