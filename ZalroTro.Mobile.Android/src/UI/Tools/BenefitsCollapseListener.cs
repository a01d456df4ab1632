/*
 * Responds to group collapse and expand events from a Telerik list by retagging matching entries
 * in the adapter's _groupIndicator and _parentGroupRL collections. Both handlers convert the
 * event's group object to int, use it as the index into both collections, and set fixed Tag values
 * that differ between the collapsed and expanded handlers.
 */
using System;
using Android.Runtime;
using static Com.Telerik.Widget.List.CollapsibleGroupsBehavior;
using ZalroTro.Mobile.Shared.SwagProxy;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class BenefitsCollapseListener : Java.Lang.Object, ICollapseGroupListener
    {
        /// <summary>
        /// The listener keeps no state of its own and writes directly into the adapter's public
        /// collections.
        /// </summary>
        ZalroTro.Mobile.Android.UI.Views.DataAdapters.EmployeeBenefitsExpandableAdapter _adapter;

        public BenefitsCollapseListener(ZalroTro.Mobile.Android.UI.Views.DataAdapters.EmployeeBenefitsExpandableAdapter adapter)
        {
            _adapter = adapter;
        }
        public void OnGroupCollapsed(Java.Lang.Object p0)
        {
            // p0 is converted to int and used as the index into both adapter collections.
            var imgView = _adapter._groupIndicator[(int)p0];
            imgView.Tag = 2131230850;
            _adapter._groupIndicator[(int)p0] = imgView;

            var layoutView = _adapter._parentGroupRL[(int)p0];
            layoutView.Tag = 2131231396;
            _adapter._parentGroupRL[(int)p0] = layoutView;
        }

        /// <summary>
        /// Mirrors OnGroupCollapsed, but with the other pair of Tag values, so a view's Tag shows
        /// which handler ran last for that group.
        /// </summary>
        public void OnGroupExpanded(Java.Lang.Object p0)
        {
            var imgView = _adapter._groupIndicator[(int)p0];
            imgView.Tag = 2131230851;
            _adapter._groupIndicator[(int)p0] = imgView;

            var layoutView = _adapter._parentGroupRL[(int)p0];
            layoutView.Tag = 2131231387;
            _adapter._parentGroupRL[(int)p0] = layoutView;
        }
    }
}
