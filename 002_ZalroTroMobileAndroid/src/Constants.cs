using Android.Net;
using ZalroTro.Mobile.Shared.Services;

namespace ZalroTro.Mobile.Android
{
	/// <summary>
	/// An Android-side type that adds no members to the shared constants.
	/// </summary>
	public class Constants : Shared.Constants
	{
		public Constants() : base()
		{
		}

	}

}
