/*
 * Single callback through which pay history work tells its view to load.
 */
namespace ZalroTro.Mobile.Android
{
	public interface IPayHistoryAsyncResponse
	{
		void LoadView ();
	}
}
