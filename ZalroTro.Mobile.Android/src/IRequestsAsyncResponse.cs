/*
 * Single callback through which request work tells its view to load.
 */
namespace ZalroTro.Mobile.Android
{
	public interface IRequestsAsyncResponse
	{
		void LoadView ();
	}
}
