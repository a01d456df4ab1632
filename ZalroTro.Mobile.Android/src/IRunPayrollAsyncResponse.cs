/*
 * Single callback through which run payroll work tells its view to load.
 */
namespace ZalroTro.Mobile.Android
{
	public interface IRunPayrollAsyncResponse
	{
		void LoadView ();
	}
}
