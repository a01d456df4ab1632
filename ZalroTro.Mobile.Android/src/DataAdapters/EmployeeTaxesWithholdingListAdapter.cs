/*
 * Fills a list with one row per employee tax item, showing or hiding sections for filing status,
 * exemptions, federal-only extras, state tax table, additional withholding and PSD code, each
 * according to flags on the item. GetView inflates and fills a row once per position through
 * InitializeView, which runs the section setup methods in a fixed order, then caches that view and
 * returns it on every later call. The constructor stores a JSON snapshot of each item, which
 * GetEmployeeTaxListWithPendingChanges compares against to report items changed in place. Each
 * row's edit button, kept only when role rights allow editing, opens the detail activity; some
 * federal rows first show a dialog whose second choice sets UseNewW4 on the employee and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Newtonsoft.Json;
using EmployeeTax = ZalroTro.Presentation.Mobile.EmployeeTax;

namespace ZalroTro.Mobile.Android.DataAdapters
{
    /// <summary>
    /// Each row is built from the single TaxItem layout and is never rebuilt, so a row keeps
    /// showing the item's values from when it was first drawn.
    /// </summary>
    public class EmployeeTaxesWithholdingListAdapter : BaseAdapter
    {
        /// <summary>
        /// Host activity: supplies the layout inflater, launches the detail screen and receives its
        /// results.
        /// </summary>
        private Activity activity;
        /// <summary>
        /// JSON text of each tax item taken at construction, index-aligned with taxList, used as
        /// the baseline for change detection.
        /// </summary>
        private List<string> originalTaxList;
        /// <summary>
        /// Live list of tax items; the adapter reads it by position and never adds or removes
        /// entries.
        /// </summary>
        private List<EmployeeTax> taxList;
        /// <summary>
        /// Cache of inflated rows keyed by position; GetView fills an entry once and returns it on
        /// every later call.
        /// </summary>
        private Dictionary<int, View> views;
        /// <summary>
        /// Shared by all rows: InitializeView overwrites this and the next field with the current
        /// row's symbol views before AdditionalWithholdingSwitch reads them, so they only point at
        /// the row being built.
        /// </summary>
        private TextView AdditionalWithholdingAmountDollar;
        private TextView AdditionalWithholdingAmountPercentage;
        /// <summary>
        /// Employee record whose UseNewW4 flag decides whether the federal edit dialog is offered
        /// and is set to true by ActionSetW4.
        /// </summary>
        private InternalEmployee employeeSwag;

        public EmployeeTaxesWithholdingListAdapter(Activity _activity, List<EmployeeTax> _taxList, InternalEmployee _employeeSwag)
        {
            activity = _activity;
            taxList = _taxList;
            employeeSwag = _employeeSwag;
            views = new Dictionary<int, View>();
            // Serializes each item to a JSON string now, so a later in-place change to any
            // property the serializer includes makes that item's string differ.
            originalTaxList = taxList.Select(JsonConvert.SerializeObject).ToList();
        }

        public override int Count =>
            taxList.Count;

        /// <summary>
        /// One view type, since every row uses the same layout.
        /// </summary>
        public override int ViewTypeCount => 1;

        /// <summary>
        /// Returns the cached row for position 0; the dictionary indexer throws
        /// KeyNotFoundException if that row has not been built by GetView yet.
        /// </summary>
        public View GetEditView() =>
            views[0];

        /// <summary>
        /// Reports items whose current JSON differs from the snapshot, keeping list order. Example:
        /// with three items where only the second had its Exemptions changed, the result holds just
        /// that item.
        /// </summary>
        public List<EmployeeTax> GetEmployeeTaxListWithPendingChanges()
        {
            List<EmployeeTax> taxListWithPendingChanges = new List<EmployeeTax>();

            // Walks the snapshot count, so taxList must still hold at least that many items; items
            // added after construction are never checked.
            for (int index = 0; index < originalTaxList.Count; index++)
            {
                string item = JsonConvert.SerializeObject(taxList[index]);

                // Ordinal string comparison of the full JSON, so any changed serialized property
                // counts, and an edit set back to its old value counts as no change.
                if (originalTaxList[index] != item)
                {
                    taxListWithPendingChanges.Add(taxList[index]);
                }
            }

            return taxListWithPendingChanges;
        }

        /// <summary>
        /// Returns the position itself as the item, wrapped as a Java object, not the EmployeeTax
        /// at that position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) =>
            position;

        public override long GetItemId(int position) =>
            position;

        /// <summary>
        /// The passed convertView is replaced by a fresh inflation when the position has no cached
        /// row and is ignored otherwise, so rows are never recycled between positions.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (!views.ContainsKey(position))
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.TaxItem, parent, false);

                // Fills the row from data before the font calls below, so the Normal typefaces set
                // here win over the Bold ones InitializeView gives the exemptions value and the
                // special exemptions label.
                InitializeView(position, convertView);

                // The exemption fields are looked up as TextView even though InitializeView treats
                // them as EditText; EditText derives from TextView, so both lookups work.
                TextView taxItem_AdditionalWithholdingLable = convertView.FindViewById<TextView>(Resource.Id.TaxItem_AdditionalWithholdingLable);
                TextView taxItem_ExemptionsLable = convertView.FindViewById<TextView>(Resource.Id.TaxItem_ExemptionsLable);
                TextView taxItem_ExemptionsTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_ExemptionsTextView);
                TextView taxItem_SpecialExemptionsTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_SpecialExemptionsTextView);
                TextView taxItem_SpecialExemptionsTextLable = convertView.FindViewById<TextView>(Resource.Id.TaxItem_SpecialExemptionsTextLable);
                TextView taxItem_StateTaxTableLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_StateTaxTableLableTextView);

                taxItem_AdditionalWithholdingLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_ExemptionsLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_ExemptionsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_SpecialExemptionsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_SpecialExemptionsTextLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_StateTaxTableLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // Stored before returning so the next call for this position skips inflation and
                // reuses this view, including its click handler.
                views[position] = convertView;
            }

            return views[position];
        }

        /// <summary>
        /// Sets up the amount field for the item's additional withholding type: FlatAmount shows
        /// the dollar symbol and limits input to 6 characters, Percentage shows the percent symbol
        /// with a 3-character limit, and NoAdditionalWithholding hides both symbols. A value
        /// matching no case leaves visibility, filters and text as they were, but the fonts below
        /// are still set.
        /// </summary>
        private void AdditionalWithholdingSwitch(int position, View convertView, EditText TaxItem_AdditionalWithholdingAmount)
        {
            switch ((AdditionalTaxType)taxList[position].AdditionalWitholdingType)
            {
                case AdditionalTaxType.NoAdditionalWithholding:
                    AdditionalWithholdingAmountDollar.Visibility = ViewStates.Gone;
                    AdditionalWithholdingAmountPercentage.Visibility = ViewStates.Gone;
                    // Every case disables and clears the field; the caller fills in the amount
                    // only after this method returns, so that order keeps the value shown.
                    TaxItem_AdditionalWithholdingAmount.Enabled = false;
                    TaxItem_AdditionalWithholdingAmount.Text = "";

                    var lp = (LinearLayout.LayoutParams)TaxItem_AdditionalWithholdingAmount.LayoutParameters;
                    TaxItem_AdditionalWithholdingAmount.LayoutParameters = lp;

                    // Adds 15 dp of right padding only when there is none yet, so repeated calls
                    // never stack it.
                    if (TaxItem_AdditionalWithholdingAmount.PaddingRight == 0) TaxItem_AdditionalWithholdingAmount.SetPadding(0, 0, DpToPixels(15), 0);

                    break;
                case AdditionalTaxType.FlatAmount:

                    AdditionalWithholdingAmountDollar.Visibility = ViewStates.Visible;
                    AdditionalWithholdingAmountPercentage.Visibility = ViewStates.Gone;
                    TaxItem_AdditionalWithholdingAmount.Enabled = false;
                    TaxItem_AdditionalWithholdingAmount.Text = "";

                    var lp1 = (LinearLayout.LayoutParams)TaxItem_AdditionalWithholdingAmount.LayoutParameters;
                    TaxItem_AdditionalWithholdingAmount.LayoutParameters = lp1;

                    if (TaxItem_AdditionalWithholdingAmount.PaddingRight == 0) TaxItem_AdditionalWithholdingAmount.SetPadding(0, 0, DpToPixels(15), 0);

                    // The filter limits characters, not value: with 6 characters, 123456 fits but
                    // 1234567 is cut.
                    TaxItem_AdditionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(6)});
                    TaxItem_AdditionalWithholdingAmount.SetSelectAllOnFocus(true);

                    break;
                case AdditionalTaxType.Percentage:

                    AdditionalWithholdingAmountDollar.Visibility = ViewStates.Gone;
                    AdditionalWithholdingAmountPercentage.Visibility = ViewStates.Visible;
                    TaxItem_AdditionalWithholdingAmount.Enabled = false;
                    TaxItem_AdditionalWithholdingAmount.Text = "";

                    var lp2 = (LinearLayout.LayoutParams)TaxItem_AdditionalWithholdingAmount.LayoutParameters;
                    TaxItem_AdditionalWithholdingAmount.LayoutParameters = lp2;

                    // Percentage is the only case that strips right padding, back to 0.
                    if (TaxItem_AdditionalWithholdingAmount.PaddingRight != 0) TaxItem_AdditionalWithholdingAmount.SetPadding(0, 0, 0, 0);

                    // Three characters allow values such as 100 or 7.5; longer text is cut to its
                    // first three characters.
                    TaxItem_AdditionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3) });
                    TaxItem_AdditionalWithholdingAmount.SetSelectAllOnFocus(true);

                    break;
            }

            AdditionalWithholdingAmountDollar.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // The percent symbol is bold while the dollar symbol is normal weight.
            AdditionalWithholdingAmountPercentage.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
        }

        /// <summary>
        /// Fills one newly inflated row. Order matters: the symbol fields are looked up before
        /// SetupAdditionalWithholding uses them, and the exemption layouts are found before they
        /// are passed on for margin changes.
        /// </summary>
        private void InitializeView(int position, View convertView)
        {
            // Attaches the edit handler or hides the button before any data is filled in.
            SetupEditButton(position, convertView);

            AdditionalWithholdingAmountDollar = convertView.FindViewById<TextView>(Resource.Id.TaxItem_AdditionalWithholdingAmountDollar);
            AdditionalWithholdingAmountPercentage = convertView.FindViewById<TextView>(Resource.Id.TaxItem_AdditionalWithholdingAmountPercentage);

            TextView taxItem_TaxCodeTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_TaxCodeTextView);

            taxItem_TaxCodeTextView.Text = taxList[position].TaxCode;
            taxItem_TaxCodeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            SetupFilingStatus(position, convertView);

            LinearLayout TaxItem_ExemptionsRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_ExemptionsRelativeLayout);

            bool displayExemptions = taxList[position].UseExemtions;

            if (displayExemptions)
            {
                TaxItem_ExemptionsRelativeLayout.Visibility = ViewStates.Visible;

                EditText taxItem_ExemptionsTextView = convertView.FindViewById<EditText>(Resource.Id.TaxItem_ExemptionsTextView);
                TextView taxItem_ExemptionsLable = convertView.FindViewById<TextView>(Resource.Id.TaxItem_ExemptionsLable);

                taxItem_ExemptionsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                taxItem_ExemptionsLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The value is shown read-only; edits happen on the detail screen.
                taxItem_ExemptionsTextView.Enabled = false;

                // Despite its name, this is true when the label has text, so the item's own label
                // is used and a blank or null label falls back to "Exemptions".
                bool isExemptionsLableNullOrWhiteSpace = !string.IsNullOrWhiteSpace(taxList[position].ExemptionsLable);

                taxItem_ExemptionsLable.Text = isExemptionsLableNullOrWhiteSpace ? taxList[position].ExemptionsLable : "Exemptions";
                // A value whose text is exactly "0" shows as empty, so 0 shows nothing while 2
                // shows "2".
                taxItem_ExemptionsTextView.Text = taxList[position].Exemptions.ToString() == "0" ? "" : taxList[position].Exemptions.ToString();
            }
            else
            {
                TaxItem_ExemptionsRelativeLayout.Visibility = ViewStates.Gone;
            }

            var TaxItem_ExtendedOptionsRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_ExtendedOptionsRelativeLayout);
            var TaxItem_ExtendedOptionsFederalWithholdingRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_ExtendedOptionsFederalWithholdingRelativeLayout);

            // The dependent credit and other income rows also need the tax code to be "Federal
            // Withholding", but their shared container below depends only on the two flags.
            SetDependentCredits(position, convertView);
            SetOtherIncome(position, convertView);

            // The container is hidden only when both flags are false; with either set it stays
            // visible even if neither child row is shown.
            TaxItem_ExtendedOptionsRelativeLayout.Visibility = (!taxList[position].UseOtherIncome && !taxList[position].UseDependentCredit) ? ViewStates.Gone : ViewStates.Visible;

            SetDeductions(position, convertView);
            SetMultipleJobs(position, convertView);

            // Same rule for the deductions and multiple jobs container: visible when either flag
            // is set.
            TaxItem_ExtendedOptionsFederalWithholdingRelativeLayout.Visibility = (!taxList[position].UseDeductions && !taxList[position].UseMultipleJobs) ? ViewStates.Gone : ViewStates.Visible;

            LinearLayout TaxItem_SpecialExemptionsRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_SpecialExemptionsRelativeLayout);

            bool displaySpecialExemptions = taxList[position].UseSpecialExemtions;

            if (displaySpecialExemptions)
            {
                TaxItem_SpecialExemptionsRelativeLayout.Visibility = ViewStates.Visible;

                EditText taxItem_SpecialExemptionsTextView = convertView.FindViewById<EditText>(Resource.Id.TaxItem_SpecialExemptionsTextView);
                TextView taxItem_SpecialExemptionsTextLable = convertView.FindViewById<TextView>(Resource.Id.TaxItem_SpecialExemptionsTextLable);

                taxItem_SpecialExemptionsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                taxItem_SpecialExemptionsTextLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

                taxItem_SpecialExemptionsTextView.Enabled = false;

                // True when the item's label has text; a blank or null label falls back to
                // "Special Exemptions".
                bool isSpecialExemptionsLableNullOrWhiteSpace = !string.IsNullOrWhiteSpace(taxList[position].SpecialExemptionsLable);

                taxItem_SpecialExemptionsTextLable.Text = isSpecialExemptionsLableNullOrWhiteSpace ? taxList[position].SpecialExemptionsLable : "Special Exemptions";
                // Text "0" shows as empty, as with ordinary exemptions.
                taxItem_SpecialExemptionsTextView.Text = taxList[position].SpecialExemptions.ToString() == "0" ? "" : taxList[position].SpecialExemptions.ToString();
            }
            else
            {
                TaxItem_SpecialExemptionsRelativeLayout.Visibility = ViewStates.Gone;
            }

            SetupStateTax(position, convertView);
            // Passes both exemption layouts so the method can add a bottom margin to whichever one
            // ends the visible rows when additional withholding is hidden.
            SetupAdditionalWithholding(position, convertView, TaxItem_ExemptionsRelativeLayout, TaxItem_SpecialExemptionsRelativeLayout, displaySpecialExemptions);
            SetPSDCodes(position, convertView);
        }

        /// <summary>
        /// Shows the resident PSD code for any tax item except "Federal Withholding" when
        /// UsePSDCode is set; the label comes straight from ResidentPSDCodeLabel with no fallback
        /// text.
        /// </summary>
        private void SetPSDCodes(int position, View convertView)
        {
            LinearLayout psdCodesRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.psdCodesRelativeLayout);
            EmployeeTax taxItem = taxList[position];

            if (taxItem.UsePSDCode && !taxItem.TaxCode.Equals("Federal Withholding"))
            {
                psdCodesRelativeLayout.Visibility = ViewStates.Visible;

                var psdCodesLable = convertView.FindViewById<TextView>(Resource.Id.psdCodesLable);
                var psdCodesTextView = convertView.FindViewById<TextView>(Resource.Id.psdCodesTextView);

                var list = taxItem.GetPSDCodeList();

                psdCodesLable.Text = taxItem.ResidentPSDCodeLabel;
                // Shows the Value of the first entry whose Key equals the item's ResidentPSDCode.
                psdCodesTextView.Text = list.Where(y => y.Key == taxItem.ResidentPSDCode).FirstOrDefault().Value;

                psdCodesLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                psdCodesTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            }
            else
            {
                psdCodesRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shown only for the federal item with UseMultipleJobs set; the flag is rendered as YES or
        /// NO with matching text color and a check or cross icon.
        /// </summary>
        private void SetMultipleJobs(int position, View convertView)
        {
            var TaxItem_MultipleJobsRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_MultipleJobsRelativeLayout);

            if (taxList[position].UseMultipleJobs && taxList[position].TaxCode.Equals("Federal Withholding"))
            {
                TaxItem_MultipleJobsRelativeLayout.Visibility = ViewStates.Visible;

                var TaxItem_MultipleJobsLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_MultipleJobsLableTextView);
                var TaxItem_MultipleJobsTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_MultipleJobsTextView);
                var TaxItem_MultipleJobsImageView = convertView.FindViewById<ImageView>(Resource.Id.TaxItem_MultipleJobsImageView);

                TaxItem_MultipleJobsLableTextView.Text = taxList[position].MultipleJobsLable;
                TaxItem_MultipleJobsTextView.Text = taxList[position].MultipleJobs ? "YES" : "NO";

                // Compares the text just assigned, so it follows the MultipleJobs flag; the icon
                // below reads the flag directly.
                if (TaxItem_MultipleJobsTextView.Text.Equals("YES"))
                {
                    TaxItem_MultipleJobsTextView.SetTextColor(Color.ParseColor("#2CA14C"));
                }
                else
                {
                    TaxItem_MultipleJobsTextView.SetTextColor(Color.ParseColor("#979797"));
                }

                int drawable = taxList[position].MultipleJobs ? Resource.Drawable.tutorial_checkmark : Resource.Drawable.tutorial_x;
                TaxItem_MultipleJobsImageView.SetImageResource(drawable);

                TaxItem_MultipleJobsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                TaxItem_MultipleJobsLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
            else
            {
                TaxItem_MultipleJobsRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shown only for the federal item with UseDeductions set.
        /// </summary>
        private void SetDeductions(int position, View convertView)
        {
            var TaxItem_DeductionsRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_DeductionsRelativeLayout);

            if (taxList[position].UseDeductions && taxList[position].TaxCode.Equals("Federal Withholding"))
            {
                TaxItem_DeductionsRelativeLayout.Visibility = ViewStates.Visible;

                var TaxItem_DeductionsLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_DeductionsLableTextView);
                var TaxItem_DeductionsTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_DeductionsTextView);

                TaxItem_DeductionsLableTextView.Text = taxList[position].DeductionsLable;
                // The amount gets only a "$" prefix on its default ToString text, so 1500 shows as
                // $1500 with no grouping.
                TaxItem_DeductionsTextView.Text = "$" + taxList[position].Deductions.ToString();

                TaxItem_DeductionsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                TaxItem_DeductionsLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
            else
            {
                TaxItem_DeductionsRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shown only for the federal item with UseOtherIncome set, formatted the same way as
        /// deductions.
        /// </summary>
        private void SetOtherIncome(int position, View convertView)
        {
            var TaxItem_OtherIncomeRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_OtherIncomeRelativeLayout);

            if (taxList[position].UseOtherIncome && taxList[position].TaxCode.Equals("Federal Withholding"))
            {
                TaxItem_OtherIncomeRelativeLayout.Visibility = ViewStates.Visible;

                var TaxItem_OtherIncomeLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_OtherIncomeLableTextView);
                var TaxItem_OtherIncomeTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_OtherIncomeTextView);

                TaxItem_OtherIncomeLableTextView.Text = taxList[position].OtherIncomeLable;
                TaxItem_OtherIncomeTextView.Text = "$" + taxList[position].OtherIncome.ToString();

                TaxItem_OtherIncomeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                TaxItem_OtherIncomeLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
            else
            {
                TaxItem_OtherIncomeRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shown only for the federal item with UseDependentCredit set, formatted the same way as
        /// deductions.
        /// </summary>
        private void SetDependentCredits(int position, View convertView)
        {
            var TaxItem_DependentCreditRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_DependentCreditRelativeLayout);

            if (taxList[position].UseDependentCredit && taxList[position].TaxCode.Equals("Federal Withholding"))
            {
                TaxItem_DependentCreditRelativeLayout.Visibility = ViewStates.Visible;

                var TaxItem_DependentCreditLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_DependentCreditLableTextView);
                var TaxItem_DependentCreditTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_DependentCreditTextView);

                TaxItem_DependentCreditLableTextView.Text = taxList[position].DependentCreditLable;
                TaxItem_DependentCreditTextView.Text = "$" + taxList[position].DependentCredit.ToString();

                TaxItem_DependentCreditTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                TaxItem_DependentCreditLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
            else
            {
                TaxItem_DependentCreditRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the additional withholding type and amount when AllowAdditional is true. Otherwise
        /// it hides both rows and gives a 10 dp bottom margin to the special exemptions row if
        /// shown, else to the exemptions row, even when that row is hidden.
        /// </summary>
        private void SetupAdditionalWithholding(int position, View convertView, 
            LinearLayout TaxItem_ExemptionsRelativeLayout, 
            LinearLayout TaxItem_SpecialExemptionsRelativeLayout, bool displaySpecialExemptions)
        {
            bool displayAdditionalWithholding = taxList[position].AllowAdditional;

            LinearLayout TaxItem_AdditionalWithholdingRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_AdditionalWithholdingRelativeLayout);

            LinearLayout TaxItem_AdditionalWithholdingAmountRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_AdditionalWithholdingAmountRelativeLayout);

            if (displayAdditionalWithholding)
            {
                TaxItem_AdditionalWithholdingRelativeLayout.Visibility = ViewStates.Visible;
                TaxItem_AdditionalWithholdingAmountRelativeLayout.Visibility = ViewStates.Visible;

                TextView taxItem_AdditionalWithholdingStatusTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_AdditionalWithholdingStatusTextView);
                EditText taxItem_AdditionalWithholdingAmount = convertView.FindViewById<EditText>(Resource.Id.TaxItem_AdditionalWithholdingAmount);

                taxItem_AdditionalWithholdingStatusTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_AdditionalWithholdingAmount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

                taxItem_AdditionalWithholdingAmount.Enabled = false;

                // Shows the enum member name, such as FlatAmount; an int matching no member shows
                // as its digits.
                taxItem_AdditionalWithholdingStatusTextView.Text = ((AdditionalTaxType)taxList[position].AdditionalWitholdingType).ToString();

                // Must run before the amount is set, because the switch clears the field and
                // installs the length filter.
                AdditionalWithholdingSwitch(position, convertView, taxItem_AdditionalWithholdingAmount);

                // TextView applies input filters in setText, so the amount shown is cut to the 6
                // or 3 characters set by the switch; text "0" shows as empty.
                taxItem_AdditionalWithholdingAmount.Text = taxList[position].AdditionalAmount.ToString() == "0" ? "" : taxList[position].AdditionalAmount.ToString();
            }
            else
            {
                TaxItem_AdditionalWithholdingRelativeLayout.Visibility = ViewStates.Gone;
                TaxItem_AdditionalWithholdingAmountRelativeLayout.Visibility = ViewStates.Gone;

                // Only one of the two exemption rows gets the margin, chosen by whether special
                // exemptions are shown.
                if (displaySpecialExemptions)
                {
                    LinearLayout.LayoutParams lpSpecialExemptions = (LinearLayout.LayoutParams)TaxItem_SpecialExemptionsRelativeLayout.LayoutParameters;
                    lpSpecialExemptions.BottomMargin = DpToPixels(10);
                    TaxItem_SpecialExemptionsRelativeLayout.LayoutParameters = lpSpecialExemptions;
                }
                else
                {
                    LinearLayout.LayoutParams lpExemptions = (LinearLayout.LayoutParams)TaxItem_ExemptionsRelativeLayout.LayoutParameters;
                    lpExemptions.BottomMargin = DpToPixels(10);
                    TaxItem_ExemptionsRelativeLayout.LayoutParameters = lpExemptions;

                }
            }

        }

        /// <summary>
        /// Without the Edit right on ISelfServiceTaxWithholding the button is hidden and gets no
        /// handler.
        /// </summary>
        private void SetupEditButton(int position, View convertView)
        {
            ImageView TaxItem_EditButton = convertView.FindViewById<ImageButton>(Resource.Id.TaxItem_EditButton);

            if (Helper.IsAuthorizedWithAction("ISelfServiceTaxWithholding", "Edit", ZalroTro.Mobile.Shared.GlobalContext.PresentationManager.RoleRights))
            {
                // Attached once per row, since rows are inflated once; the lambda captures
                // position, so it always edits this row's item.
                TaxItem_EditButton.Click += (object sender, EventArgs e) =>
                {
                    // Debounced with 350 as the interval value passed to Helper.Debounce, so quick
                    // repeated taps do not open several screens.
                    Helper.Debounce(() =>
                    {
                        // Read at click time, so once ActionSetW4 sets UseNewW4 on this shared
                        // employee object, later taps on the federal row go straight to editing.
                        if (GlobalContext.IsSupervisor && !employeeSwag.UseNewW4 && taxList[position].TaxCode.Equals("Federal Withholding"))
                        {
                            // The first callback opens the editor unchanged; the second sets the
                            // new W4 flag, saves the employee and then opens the editor.
                            new CustomMessageBox(activity,
                                () => ActionOpenEdit(position),
                                () => ActionSetW4(position)).Show();
                        }
                        else
                        {
                            ActionOpenEdit(position);
                        }
                    }, 350d);
                };
            }
            else
            {
                TaxItem_EditButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Starts the detail activity with the item's tax ID as a string and its employee ID, using
        /// request code 0 so results come back to the host activity.
        /// </summary>
        private void ActionOpenEdit(int position)
        {
            Helper.ActionWrapper(activity, () =>
            {
                var editIntent = new Intent();
                editIntent.SetClass(activity, typeof(EmployeeTaxesWithholdingDetail));

                editIntent.PutExtra("EmployeeTaxId", taxList[position].EmployeeTaxID.ToString());
                editIntent.PutExtra("EmployeeID", taxList[position].EmployeeID);

                activity.StartActivityForResult(editIntent, 0);
            }, null, null);
        }

        /// <summary>
        /// Same launch as ActionOpenEdit, but first sets UseNewW4 on the shared employee object and
        /// upserts it as a one-item list through DataContext, so the flag is saved before the
        /// detail screen opens.
        /// </summary>
        private void ActionSetW4(int position)
        {
            Helper.ActionWrapper(activity, () =>
            {
                var editIntent = new Intent();
                editIntent.SetClass(activity, typeof(EmployeeTaxesWithholdingDetail));

                editIntent.PutExtra("EmployeeTaxId", taxList[position].EmployeeTaxID.ToString());
                editIntent.PutExtra("EmployeeID", taxList[position].EmployeeID);

                employeeSwag.UseNewW4 = true;
                DataContext.UpsertInternalEmployees(new InternalEmployee[] { employeeSwag }.ToList());
                activity.StartActivityForResult(editIntent, 0);
            }, null, null);
        }

        /// <summary>
        /// Shown when AvalibleFillingStatus has text; the displayed value is the Value of the first
        /// entry from GetFillingStatusList whose Key equals FillingStatusID.
        /// </summary>
        private void SetupFilingStatus(int position, View convertView)
        {
            LinearLayout TaxItem_FilingStatusRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_FilingStatusRelativeLayout);

            bool displayFilingStatus = !string.IsNullOrWhiteSpace(taxList[position].AvalibleFillingStatus);

            if (displayFilingStatus)
            {
                TaxItem_FilingStatusRelativeLayout.Visibility = ViewStates.Visible;

                TextView taxItem_FilingStatusTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_FilingStatusTextView);
                taxItem_FilingStatusTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

                var fillingStatusList = taxList[position].GetFillingStatusList();

                taxItem_FilingStatusTextView.Text = fillingStatusList
                    .Where(y => y.Key == taxList[position].FillingStatusID).FirstOrDefault().Value;
            }
            else
            {
                TaxItem_FilingStatusRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shown when UseStateTaxTable is set; the label falls back to "State Tax Table" when
        /// StateTaxTableLable is blank, and the value is the Value of the first table entry whose
        /// Key equals StateTaxTableID.
        /// </summary>
        private void SetupStateTax(int position, View convertView)
        {
            LinearLayout TaxItem_StateTaxTableLableRelativeLayout = convertView.FindViewById<LinearLayout>(Resource.Id.TaxItem_StateTaxTableLableRelativeLayout);

            bool displayStateTaxTableLable = taxList[position].UseStateTaxTable;

            if (displayStateTaxTableLable)
            {
                TaxItem_StateTaxTableLableRelativeLayout.Visibility = ViewStates.Visible;

                TextView taxItem_StateTaxTableLableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_StateTaxTableLableTextView);
                TextView taxItem_StateTaxTableTextView = convertView.FindViewById<TextView>(Resource.Id.TaxItem_StateTaxTableTextView);

                taxItem_StateTaxTableLableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                taxItem_StateTaxTableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

                // True when the label has text, despite the variable name.
                bool isNullOrWhiteSpace = !string.IsNullOrWhiteSpace(taxList[position].StateTaxTableLable);

                taxItem_StateTaxTableLableTextView.Text = isNullOrWhiteSpace ? taxList[position].StateTaxTableLable : "State Tax Table";

                var stateTaxTableList = taxList[position].GetStateTaxTableList();

                taxItem_StateTaxTableTextView.Text = stateTaxTableList
                    .Where(y => y.Key == taxList[position].StateTaxTableID).FirstOrDefault().Value;
            }
            else
            {
                TaxItem_StateTaxTableLableRelativeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Converts dp to pixels: dp times the system display density,
        /// rounded to the nearest pixel. At density 2.75, 15 dp gives (int)(41.25 + 0.5) = 41 px,
        /// and 10 dp gives (int)(27.5 + 0.5) = 28 px.
        /// </summary>
        private int DpToPixels(int sizeInDp)
        {
            float density = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            int pixels = (int)(sizeInDp * density + 0.5f);
            return pixels;
        }
    }
}
