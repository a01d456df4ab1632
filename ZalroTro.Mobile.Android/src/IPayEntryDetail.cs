/*
 * Callback run after a pay entry save, told which button caused the save.
 */
namespace ZalroTro.Mobile.Android
{
	public interface IPayEntryDetail
	{
		void PostSave (CalledFrom calledFrom);
	}
}
