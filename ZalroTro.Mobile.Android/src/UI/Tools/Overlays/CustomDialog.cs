/*
 * Shows a pick-one list dialog built from a string array, with an optional title, a cancel button
 * and an inflated custom layout. Tapping a row reads that row's text and acts on it. Percent,
 * Amount and None reconfigure the additional-withholding input: they set its enabled state, and
 * with a tax object they also reset its text, cap its length and record the type. Other rows store
 * a view-by code in a static field. The dialog is then cancelled. The constructor only builds the
 * dialog, Show displays it and Close dismisses it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.Tools;
using System;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class CustomDialog
    {
        private Activity context = null;
        private Dialog dlgAlert = null;
        private String[] arrayMenuOptions = null;

        /// <summary>
        /// Static, so it is shared by every instance and left for other code to read; rows set it
        /// to a code from 2 to 9, and nothing here resets it, so the last pick persists across
        /// dialogs.
        /// </summary>
        public static int viewBySelection = 0;

        private TextView dollar;
        private TextView percent;
        private EditText AdditionalWithholdingAmount;
        private ZalroTro.Presentation.Mobile.EmployeeTax employeeTax;
        /// <summary>
        /// When true, a "None" row does not disable the amount field and is instead tested against
        /// the later row labels.
        /// </summary>
        private bool fromSchedule = false;

        /// <summary>
        /// If editText is null, the adapter gets AdditionalWithholdingAmount instead; the whole
        /// build runs inside Helper.ActionWrapper with the activity.
        /// </summary>
        public CustomDialog(Activity context, Action cancelEvent, String[] arrayMenuOptions, EditText editText,
            TextView DetailAdditionalWithholdingAmountDollar = null,
            TextView DetailAdditionalWithholdingAmountPercentage = null,
            ZalroTro.Presentation.Mobile.EmployeeTax employeeTax = null,
            String title = null, EditText AdditionalWithholdingAmount = null, bool fromSchedule = false)
        {
            Helper.ActionWrapper(context, () =>
            {
                this.context = context;
                this.arrayMenuOptions = arrayMenuOptions;
                this.AdditionalWithholdingAmount = AdditionalWithholdingAmount;
                this.fromSchedule = fromSchedule;

                dollar = DetailAdditionalWithholdingAmountDollar;
                percent = DetailAdditionalWithholdingAmountPercentage;
                this.employeeTax = employeeTax;

                // One throttle per dialog, created with 450, guards only the cancel button's
                // action.
                LeadingThrottle throttle = new LeadingThrottle(450);
                // set up our alternative layout
                var view = context.LayoutInflater.Inflate(Resource.Layout.screen_custom_dialog, null);

                // set up our alternative dialog
                dlgAlert = new Dialog(context, Resource.Style.DialogAnimation);

                // test for null in the case we just want a blank dialog
                if (!string.IsNullOrEmpty(title))
                {
                    view.FindViewById<TextView>(Resource.Id.tvDialogHeaderTitle).Text = title;
                }
                // The title view is looked up again whether or not a title was given; with a null
                // or empty title the layout's own text stays.
                TextView tvTitle = view.FindViewById<TextView>(Resource.Id.tvDialogHeaderTitle);
                ListView listView = view.FindViewById<ListView>(Resource.Id.custom_dialog_list);
                Button btCancel = view.FindViewById<Button>(Resource.Id.btCancel);

                tvTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                btCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The button only runs the caller's cancelEvent through the throttle; it does not
                // dismiss the dialog itself.
                btCancel.Click += (a, b) => throttle.Execute(cancelEvent);


                // event listener for the list
                listView.ItemClick += (o, e) => Helper.Debounce(() => listView_ItemClick(e), 350);

                CustomDialogAdapter adapter = editText == null ?
                    new CustomDialogAdapter(context, arrayMenuOptions, AdditionalWithholdingAmount)
                    : new CustomDialogAdapter(context, arrayMenuOptions, editText);
                listView.Adapter = adapter;
                dlgAlert.SetContentView(view);
                // position the dialog a little lower vertically
                dlgAlert.Window.DecorView.Top = 100;
            });
        }

        /// <summary>
        /// Branches are tried in order and the first match wins, so a cost-center label equal to an
        /// earlier fixed word such as "Job" is never reached; text that matches nothing still
        /// closes the dialog.
        /// </summary>
        private void listView_ItemClick(AdapterView.ItemClickEventArgs e)
        {
            Helper.ActionWrapper(context, () =>
            {
                string text = this.arrayMenuOptions[e.Position];
                // Needs the percent view; without it a "Percent" row falls through to the
                // remaining checks.
                if (text.Equals("Percent") && percent != null)
                {
                    percent.Visibility = ViewStates.Visible;
                    dollar.Visibility = ViewStates.Gone;
                    this.AdditionalWithholdingAmount.Enabled = true;
                    if (employeeTax != null)
                    {
                        this.AdditionalWithholdingAmount.Text = "";
                        // SetFilters replaces the field's filters, here allowing at most 3
                        // characters, so "100" fits and "1000" does not.
                        this.AdditionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3) });
                        employeeTax.AdditionalWitholdingType = (int)ZalroTro.Presentation.Mobile.Enums.AdditionalTaxType.Percent;
                        // Padding of 20 dp is added only when the left padding is currently 0, so
                        // picking Percent or Amount again does not change it.
                        if (this.AdditionalWithholdingAmount.PaddingLeft == 0)
                            this.AdditionalWithholdingAmount.SetPadding(DpToPixels(20), 0, 0, 0);
                    }
                }
                else if (text.Equals("None") && !this.fromSchedule)
                {
                    // The field is disabled even without a tax object; the text, type and padding
                    // are reset only when one exists.
                    this.AdditionalWithholdingAmount.Enabled = false;
                    if (employeeTax != null)
                    {
                        this.AdditionalWithholdingAmount.Text = "";
                        employeeTax.AdditionalWitholdingType = (int)ZalroTro.Presentation.Mobile.Enums.AdditionalTaxType.None;
                        if (this.AdditionalWithholdingAmount.PaddingLeft != 0)
                            this.AdditionalWithholdingAmount.SetPadding(DpToPixels(0), 0, 0, 0);
                    }
                }
                else if (text.Equals("Amount") && percent != null)
                {
                    percent.Visibility = ViewStates.Gone;
                    dollar.Visibility = ViewStates.Visible;
                    this.AdditionalWithholdingAmount.Enabled = true;
                    if (employeeTax != null)
                    {
                        this.AdditionalWithholdingAmount.Text = "";
                        // Amounts allow up to 6 characters, e.g. "999999", against 3 for percent.
                        this.AdditionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(6) });
                        employeeTax.AdditionalWitholdingType = (int)ZalroTro.Presentation.Mobile.Enums.AdditionalTaxType.Amount;
                        if (this.AdditionalWithholdingAmount.PaddingLeft == 0)
                            this.AdditionalWithholdingAmount.SetPadding(DpToPixels(20), 0, 0, 0);
                    }
                }
                else if (text.Equals("Flat") || text.Equals("Remain On Check"))
                {
                    percent.Visibility = ViewStates.Gone;
                    dollar.Visibility = ViewStates.Visible;
                }
                else if (text.Equals("Employee"))
                {
                    CustomDialog.viewBySelection = 2;
                }
                else if (text.Equals(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable1))
                {
                    CustomDialog.viewBySelection = 3;
                }
                else if (text.Equals(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable2))
                {
                    CustomDialog.viewBySelection = 4;
                }
                else if (text.Equals(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable3))
                {
                    CustomDialog.viewBySelection = 5;
                }
                else if (text.Equals(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable4))
                {
                    CustomDialog.viewBySelection = 6;
                }
                else if (text.Equals(ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable5))
                {
                    CustomDialog.viewBySelection = 7;
                }
                else if (text.Equals("Job"))
                {
                    CustomDialog.viewBySelection = 8;
                }
                else if (text.Equals("Task"))
                {
                    CustomDialog.viewBySelection = 9;
                }

                // Runs for every tap, matched or not, after any state change above.
                this.dlgAlert.Cancel();
            });
        }

        /// <summary>
        /// Turns dp into pixels: 20 dp at density 2.0 gives (int)(40 + 0.5) =
        /// 40 px.
        /// </summary>
        private int DpToPixels(int sizeInDp)
        {
            // Density comes from the system resources rather than the activity's.
            var density = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            var px = (int)(sizeInDp * density + 0.5f);
            return px;
        }

        public void Close()
        {
            UITools.SafelyDismissDialog(context, dlgAlert);
        }

        public void Show()
        {
            // Nothing is shown once the activity is finishing; otherwise the window is set to full
            // width and content height before showing.
            if (!context.IsFinishing)
            {
                Window window = dlgAlert.Window;
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                dlgAlert.Show();
            }
        }
    }
}
