/*
 * Holds the child views of one trade-request list row and gives its text views a shared typeface.
 * The constructor looks up every view once by resource id inside the inflated row, so whatever
 * binds the row can set text, visibility and images through the properties without repeated
 * lookups. The two schedule properties travel with the views, but nothing here assigns them, so
 * they stay null until set from outside.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Support.V7.Widget;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.BackgroundTasks;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Activities;
    using ZalroTro.Mobile.Android.UI.Fragments;
    using ZalroTro.Mobile.Android.UI.JavaModels;
    using ZalroTro.Mobile.Android.UI.Tools;
    using ZalroTro.Mobile.Android.UI.Tools.Overlays;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using Java.Util;
    using System;
    using System.Collections.Generic;
    using JavaRandom = Java.Util.Random;
    using JavaType = Java.Lang.Object;
    using Com.Telerik.Widget.List;
    using Object = Java.Lang.Object;
    using String = Java.Lang.String;
    using global::Android.Views.Animations;
    using global::Android.Support.V4.Content;
    using TimeClockSchedule = ZalroTro.Mobile.Android.UI.JavaModels.TimeClockSchedule;

    /// <summary>
    /// Telerik list view holder; the view given to the base constructor is the row's item view, and
    /// every property below is found inside it.
    /// </summary>
    public class SvTradeRequestsAdapterViewHolder : Com.Telerik.Widget.List.ListViewHolder
    {

        #region fields & properties
        /// <summary>
        /// View that holds the color of the schedule
        /// </summary>
        public View ColorSchedView { get; set; }

        /// <summary>
        /// The schedule date
        /// </summary>
        public TextView ScheduleDateTV { get; set; }

        /// <summary>
        /// The schedule start time
        /// </summary>
        public TextView SsStartTimeText { get; set; }

        /// <summary>
        /// The dash text
        /// </summary>
        public TextView DashTV { get; set; }

        /// <summary>
        /// The schedule end time text
        /// </summary>
        public TextView SsEndTimeText { get; set; }

        /// <summary>
        /// The schedule hours value text view
        /// </summary>
        public TextView HoursValueTV { get; set; }

        /// <summary>
        /// The schedule hour text view
        /// </summary>
        public TextView HourTV { get; set; }

        /// <summary>
        /// The quick view image
        /// </summary>
        public ImageView QuickViewIV { get; set; }

        /// <summary>
        /// Employees layout
        /// </summary>
        public LinearLayout EmployeesLL { get; set; }

        /// <summary>
        /// Parent View
        /// </summary>
        public LinearLayout ParentLL { get; set; }

        /// <summary>
        /// Employee name
        /// </summary>
        public TextView EmpName { get; set; }

        /// <summary>
        /// Employee image
        /// </summary>
        public ImageView EmpIV { get; set; }

        /// <summary>
        /// Employee number
        /// </summary>
        public TextView EmpNumber { get; set; }

        /// <summary>The checkbox</summary>
        public CheckBox CheckBox { get; set; }

        /// <summary>The schedule</summary>
        public TimeClockSchedule Schedule { get; set; }

        /// <summary>The schedule to trade with</summary>
        public TimeClockSchedule TradeWithSchedule { get; set; }

        /// <summary>
        /// Divider line of the row, found from vwicon_list_divider; the constructor only looks it
        /// up and leaves its visibility as the layout defines it.
        /// </summary>
        public View Divider { get; set; }

        /// <summary>
        /// Frame that holds the employee image; it is found as its own view, separate from EmpIV.
        /// </summary>
        public FrameLayout EmployeeImageFL { get; set; }

      

        #endregion

        #region init

        /// <summary>
        /// Expects a view inflated from a layout that has every id looked up below. FindViewById
        /// returns null for an id it cannot find, and the SetTypeface calls further down would then
        /// throw a NullReferenceException for any text view that came back null. Only the eight
        /// text views get a typeface, all CeraMedium in normal style.
        /// </summary>
        public SvTradeRequestsAdapterViewHolder(View view) : base(view)
        {

            // A plain View rather than a TextView: it carries only the schedule's color, so the
            // typeface calls below leave it out.
            ColorSchedView = view.FindViewById<View>(Resource.Id.ScheduleColor);

            ScheduleDateTV = view.FindViewById<TextView>(Resource.Id.ScheduleDateTV);
            SsStartTimeText = view.FindViewById<TextView>(Resource.Id.SsStartTimeText);
            DashTV = view.FindViewById<TextView>(Resource.Id.DashTV);
            SsEndTimeText = view.FindViewById<TextView>(Resource.Id.SsEndTimeText);
            HoursValueTV = view.FindViewById<TextView>(Resource.Id.HoursValueTV);
            HourTV = view.FindViewById<TextView>(Resource.Id.HourTV);
            QuickViewIV = view.FindViewById<ImageView>(Resource.Id.quickView);
            EmployeesLL = view.FindViewById<LinearLayout>(Resource.Id.accountantsLayout);
            ParentLL = view.FindViewById<LinearLayout>(Resource.Id.parentLayout);
            EmpName = view.FindViewById<TextView>(Resource.Id.accountantFCName);
            EmpIV = view.FindViewById<ImageView>(Resource.Id.accountantImage);
            // The employee number text view is found under the id sec, taken as it stands in the
            // layout.
            EmpNumber = view.FindViewById<TextView>(Resource.Id.sec);
            CheckBox = view.FindViewById<CheckBox>(Resource.Id.checkBox1);
            // Divider, frame, check box, image and layout views are looked up but not styled here.
            Divider = view.FindViewById<View>(Resource.Id.vwicon_list_divider);
            EmployeeImageFL = view.FindViewById<FrameLayout>(Resource.Id.accountantImageFL);


            //Typefaces
            ScheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SsStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            SsEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            HourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmpName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmpNumber.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

        }

        #endregion
    }
}
