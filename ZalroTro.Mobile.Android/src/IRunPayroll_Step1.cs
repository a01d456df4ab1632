/*
 * Callback invoked after a save in the first run payroll step.
 */
namespace ZalroTro.Mobile.Android
{
	public interface IRunPayroll_Step1
	{
		void PostSave ();
	}
}
