/*
 * Single callback contract with a parameterless Save operation for implementers.
 */
namespace ZalroTro.Mobile.Android
{
	public interface ISpinCallback
	{
		void Save ();
	}
}
