/*
 * Holds the widgets of one schedule row together with the TimeClockSchedule it shows, so a list
 * can keep them per row and fill them without looking the views up again; deriving from
 * Java.Lang.Object lets it be passed to Android APIs that expect a Java object.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using static Android.Views.View;
using Android.Provider;
using Android.Support.V7.App;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android.Tools;
using static Android.Widget.AdapterView;
using ZalroTro.Mobile.Shared.SwagProxy;
using Object = Java.Lang.Object;
using Android.Locations;
using Android.Support.Animation;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class CoverTradeOpenShiftRequestsAdapterViewHolder : Object
    {
        public View ColorSchedView { get; set; }
        public TextView DateTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public TextView StatusTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HourTV { get; set; }
        public ImageView QuickViewIV { get; set; }
        public TimeClockSchedule Schedule { get; set; }
    }
}
