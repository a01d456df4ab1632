/*
 * Contract for any component that can open the side menu.
 */
namespace ZalroTro.Mobile.Android.UI.Tools.Interfaces
{
	public interface IOpenSideMenu
	{
		void OpenSideMenu();
	}
}
