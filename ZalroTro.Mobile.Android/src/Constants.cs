/*
 * Extends the shared constants with fixed user-facing texts for connection, server error, mock
 * location and verification messages, plus side menu titles. Every member is static, so callers
 * read them through the type and the parameterless constructor only forwards to the base.
 */
using Android.Net;
using ZalroTro.Mobile.Shared.Services;

namespace ZalroTro.Mobile.Android
{
	/// <summary>
	/// The shared constants plus the Android side's message texts and menu titles.
	/// </summary>
	public class Constants : global::ZalroTro.Mobile.Shared.Constants
	{
		public Constants() : base()
		{
		}

		/// <summary>
		/// Unlike the const in SelectedFragment, these are static readonly fields, so they cannot
		/// serve where a constant expression is required, such as switch case labels.
		/// </summary>
		public static readonly string NoInternetConnectionTitle = "Internet Connection";
		public static readonly string NoInternetConnectionMessage = "Please check your internet connection!";
		public static readonly string BadConnectionTitle = "Connection Problem";
		public static readonly string BadConnectionMessage = "The connection to the server is too weak. Please try again.";
		public static readonly string NoWifiRequestCouldNotBeProcessedMessage = "There is no internet connection, so your request could not be processed.";
		public static readonly string ReEstablishInternetConnectionMessage = "The server could not be reached. Please re-establish your internet connection and try again.";
		public static readonly string PowerSavingModeMessage = "Power saving mode may be limiting the connection.";
		public static readonly string SevereErrorTitle = "Error";
		public static readonly string SevereErrorMessage = "Something went wrong. Would you like to try again?";
		public static readonly string MockLocationDetectedTitle = "Mock Location Detected";
		public static readonly string MockLocationDetectedMessage = "Please turn off mock locations to punch.";
		public static readonly string SettingMinutesFormat = "SettingMinutesFormat";
		/// <summary>
		/// {0} is a string.Format placeholder, and the substituted value shows bold only where the
		/// text is rendered as HTML.
		/// </summary>
		public static readonly string MulitFactorLableMessage = "A verification code has been sent to <b>{0}</b>. Please enter it below.";

		/// <summary>
		/// Side menu titles, as DisplayView and ChangeLeftMenuSelection compare them.
		/// </summary>
		public static class SelectedFragment
		{
			public const string PUNCH = "PUNCH";
		}

	}

}
