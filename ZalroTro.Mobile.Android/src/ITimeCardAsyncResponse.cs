/*
 * Callbacks to set a time card button's approved state and to reload the card.
 */
namespace ZalroTro.Mobile.Android
{
	public interface ITimeCardAsyncResponse
	{
		void UpdateButton(bool approved);
		void ReloadTimeCard();
	}
}
