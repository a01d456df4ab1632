/*
 * Payroll preview callbacks: load a PayrollPreview object, or handle the total cash string after
 * processing.
 */
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
	public interface IPayrollPreviewAsyncResponse
	{
		void PostProcessPayroll (string totalCash);
		void LoadPayrollAndSetupValues (PayrollPreview payrollPreviewObject);
	}
}
