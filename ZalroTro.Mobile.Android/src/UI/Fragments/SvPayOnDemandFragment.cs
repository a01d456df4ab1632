/*
 * Opens the Pay On-Demand page at its path without the SelfService segment in the shared web view
 * screen; only the header text and return path are supplied.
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
    public class SvPayOnDemandFragment : GeneralWebViewFragment
    {
        public override string HeaderText => "Pay On-Demand";
        public override string ReturnUrl => "~/PayOnDemand/PayOnDemand.aspx?FromMobileApp=1";
    }
}
