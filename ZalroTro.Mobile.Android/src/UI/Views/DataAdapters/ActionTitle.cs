/*
 * Holds a settable title string paired with a parameterless Action delegate, with no logic of its
 * own.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using AlertDialog = Android.App.AlertDialog;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class ActionTitle
    {
        public string Title { get; set; }
        public Action Action { get; set; }
    }
}
