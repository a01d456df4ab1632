/*
 * Payroll entry callbacks: preview a payroll from a string, or load the view.
 */
namespace ZalroTro.Mobile.Android
{
    public interface IPayrollEntryAsyncResponse
	{
		void PreviewPayroll (string payrollObject);
		void LoadView ();
    }
}
