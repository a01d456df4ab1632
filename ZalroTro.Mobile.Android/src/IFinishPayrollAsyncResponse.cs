/*
 * Callback that receives the result string after a payroll cancel.
 */
using Java.IO;

namespace ZalroTro.Mobile.Android
{
	public interface IFinishPayrollAsyncResponse 
	{
		void PostCancelPayroll (string result);
	}
}
