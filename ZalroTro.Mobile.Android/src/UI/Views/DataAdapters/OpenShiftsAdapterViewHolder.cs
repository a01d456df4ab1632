/*
 * Holds the views of one open-shift list row, plus two TimeClockSchedule references, so an adapter
 * can look the views up once and reuse them when the row is recycled. It derives from
 * Java.Lang.Object so an instance can be stored in an Android View's Tag, which only accepts Java
 * objects. It has no logic: every member is a settable auto-property, and filling them in is left
 * to whoever creates the holder.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text.Format;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using Java.Lang;
using AlertDialog = Android.App.AlertDialog;
using Android.Support.V4.Content;
using Android.Graphics;
using Color = Android.Graphics.Color;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class OpenShiftsAdapterViewHolder : Java.Lang.Object
    {
        public TextView InTimeTextView { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView HoursTV { get; set; }
        public TextView Dash { get; set; }
        public TextView OutTimeTextView { get; set; }
        public View ColorSchedView { get; set; }
        public TextView DraftTV { get; set; }
        /// <summary>
        /// OpenShiftItem and Schedule are separate properties of the same type, and nothing here
        /// keeps them in step.
        /// </summary>
        public TimeClockSchedule OpenShiftItem { get; set; }
        public ImageView ToggleMenu { get; set; }
        public LinearLayout HiddenMenuLL { get; set; }
        public RelativeLayout ListItemParentRL { get; set; }
        public ImageButton SchedDeleteIV { get; set; }
        public ImageButton SchedEditIV { get; set; }
        public ImageButton SchedQuickViewIV { get; set; }
        /// <summary>
        /// A support-library switch control, distinct from the plain Android Switch widget.
        /// </summary>
        public SwitchCompat PublishSwitch { get; set; }
        public TimeClockSchedule Schedule { get; set; }
        public RelativeLayout TakeShiftDistanceQuickViewLL { get; set; }
        public TextView TakeShiftTV { get; set; }
        public ImageView OpenShiftQuickViewIV { get; set; }
        public TextView PublishedTV { get; set; }
        public TextView MilesTV { get; set; }
        public ImageView LocationIV { get; set; }
    }
}
