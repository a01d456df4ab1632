/*
 * Single callback through which time off work tells its view to load.
 */
namespace ZalroTro.Mobile.Android
{
	public interface ITimeOffAsyncResponse
	{
		void LoadView ();
	}
}
