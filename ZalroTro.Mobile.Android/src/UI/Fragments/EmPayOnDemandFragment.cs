/*
 * Opens the Pay On-Demand page under the portal's SelfService path in the shared web view screen,
 * and supplies only the header text and return path.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    public class EmPayOnDemandFragment : GeneralWebViewFragment
    {
        public override string HeaderText => "Pay On-Demand";
        public override string ReturnUrl => "~/SelfService/PayOnDemand/PayOnDemand.aspx?FromMobileApp=1";
    }
}
