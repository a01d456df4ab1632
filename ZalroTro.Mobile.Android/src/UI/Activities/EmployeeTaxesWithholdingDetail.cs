/*
 * Shows one employee tax withholding record from the local SQLite store as an editable form and
 * uploads the edited record. OnCreate reads the EmployeeID and EmployeeTaxId intent extras and
 * loads the record into _employeeTax. For a supervisor viewing the federal record, it also reads
 * that employee's UseNewW4 flag. The setup methods then bind the views, attach the button
 * handlers, and decide which rows appear from the record's Use flags, the header text and the
 * supervisor role. Each visible field's TextChanged or CheckedChange handler writes straight into
 * the shared _employeeTax object, so the object in memory always holds the edited state. Save
 * checks the percentage cap and the signature, then converts and sends the record from a
 * thread-pool work item and reports success through PostSave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using SQLite;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Shared;
using static ZalroTro.Presentation.Mobile.Enums;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Text;
using Android.Widget;
using AlertDialog = Android.App.AlertDialog;
using EmployeeTax = ZalroTro.Presentation.Mobile.EmployeeTax;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// The screen is locked to portrait and uses a theme without a title bar. The header text view
    /// inside the layout acts as the title.
    /// </summary>
    [Activity(Label = "EmployeeTaxesWithholdingDetail", Theme = "@android:style/Theme.NoTitleBar",
         ScreenOrientation = ScreenOrientation.Portrait)]

    public class EmployeeTaxesWithholdingDetail : Activity
    {
        //Layout references
        EditText _additionalWithholdingAmount
        ,_additionalWithholdingType
        ,_exemptions
        ,_filingStatus
        ,_specialExemptions
        ,_stateTaxTableTextView
        ,_pSDCodeValueET
        ;
        /// <summary>
        /// These two rows are hidden together when the record's AllowAdditional flag is false.
        /// Their Visibility is set only in SetupEmployeeTaxWithholdingValues.
        /// </summary>
        LinearLayout _additionalWithholdingAmountRelativeLayout
        ,_additionalWithholdingTypeRelativeLayout;

        /// <summary>
        /// The back button finishes the activity without calling Save. Nothing in this class writes
        /// _employeeTax back to SQLite, so edits made before leaving are not sent.
        /// </summary>
        Button _backButton;
        /// <summary>
        /// Each info button opens CreateDescriptionPopup, anchored at that button, with a title and
        /// help text. The save button runs the validation and upload in Save.
        /// </summary>
        ImageButton _saveButton
        ,_dependentCreditsInfoButton
        ,_otherIncomeInfoButton
        ,_deductionsInfoButton
        ,_multipleJobsInfoButton
        ,_specialExemptionsInfoButton
        ,_stateTaxInfoButton
        ,_addWithholdingTypeInfoButton
        ,_addWithholdingAmountInfoButton
        ,_filingStatusInfoButton
        ,_exemptionsInfoButton
        ,_taxesW42020InfoButton
        ,_pSDCodesInfoButton;

        /// <summary>
        /// These flags are computed once in SetupEmployeeTaxWithholdingValues and never
        /// recalculated. The HasCustomLabel flags choose between the record's own label text and a
        /// fixed default string.
        /// </summary>
        bool _displayAdditionalWithholding
        ,_displayExemptions,_displayFilingStatus
        ,_displaySpecialExemptions
        ,_displayStateTaxTable
        ,_displayPSDCode
        ,_exemptionHasCustomLabel
        ,_specialExemptionHasCustomLabel
        ,_stateTaxTableHasCustomLabel;

        /// <summary>
        /// This is the single record that the screen edits. OnCreate loads it, every field handler
        /// mutates it in place, and Save converts it for upload. It stays null when no
        /// EmployeeTaxId extra is passed.
        /// </summary>
        EmployeeTax _employeeTax;

        /// <summary>
        /// These rows are set to Gone when their field is not displayed. The exemptions row is also
        /// read by FocusAndOpenKeyboard and toggled by the 2020 W4 switch handler.
        /// </summary>
        LinearLayout _exemptionsRelativeLayout
        ,_filingStatusRelativeLayout
        ,_stateTaxTableRelativeLayout
        ,_specialExemptionsRelativeLayout;

        /// <summary>
        /// The dollar and percent views are passed to the withholding-type dialog, and
        /// DisplayAdditionalWithholding also looks them up again by id to set their visibility.
        /// </summary>
        TextView _detailAdditionalWithholdingAmountDollar
        ,_detailAdditionalWithholdingAmountPercentage
        ,_headerTextView
        ,_exemptionsLabel
        ,_specialExemptionsLabel
        ,_stateTaxTableLabel 
        ,_signatureViewLabel
        ,_w4FormTV
        ,_taxesW42020Label
        ,_psdCodesLabel;

        //Dialogs and other ui stuff
        CustomMessageBox _messageBox;

        /// <summary>
        /// Save reads IsBlank and the signature image from this pad. For supervisors,
        /// SetupSignaturePad hides it.
        /// </summary>
        SignaturePad.SignaturePadView _signaturePadView;

        /// <summary>
        /// This comes from the EmployeeID intent extra, and is 0 when the extra is missing. It
        /// selects the InternalEmployee row in OnCreate and is passed to UpdateEmployeeTaxes on
        /// save.
        /// </summary>
        int _svSelectedEmployeeId;

        /// <summary>
        /// _w4formRL is the link row to the W-4 form, shown only on the federal record.
        /// _taxesW42020RL holds the 2020 W4 switch, shown only to supervisors on that record.
        /// </summary>
        RelativeLayout _w4formRL,_taxesMultipleJobsRL,_taxesW42020RL;
        /// <summary>
        /// These rows hold the newer form fields and the PSD code picker. Each one is hidden unless
        /// its Display method runs.
        /// </summary>
        LinearLayout _taxesDependentCreditsLL,_taxesOtherIncomeLL,_taxesDeductionsLL,_pSDCodesLL;


        TextView _taxesDeductionsLabel, _taxesMultipleJobsLabel, _taxesOtherIncomeLabel, _taxesDependentCreditsLabel;
        EditText _taxesOtherIncomeValue, _taxesDeductionsValue, _taxesDependentCreditsValue;     
        /// <summary>
        /// The multiple jobs switch writes MultipleJobs. The 2020 switch swaps which rows are
        /// visible, and its state is sent as UseNewW4 by supervisors.
        /// </summary>
        SwitchCompat _multipleJobsSwitchValue, _taxesW42020Switch ;

        /// <summary>
        /// Only one help popup is kept at a time. CreateDescriptionPopup disposes the previous
        /// instance before replacing it.
        /// </summary>
        PopupWindow _descriptionPopup;

        /// <summary>
        /// _useNewW4 defaults to false. It is set only in OnCreate, and it is read by SetupLayout
        /// and SetupEmployeeTaxWithholdingValues.
        /// </summary>
        bool _displayDependednCredit, _displayOtherIncome, _displayDeductions, _displayMultipleJobs,_useNewW4;

        /// <summary>
        /// When the signature pad is hidden for supervisors, the scroll view gets new layout params
        /// so that it takes the freed space.
        /// </summary>
        ScrollView _scrollView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(
            this, () =>
            {
                // base.OnCreate and SetContentView have to run before any FindViewById call in
                // SetupLayout. Until the layout is set, those lookups have no views to find.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EmployeeTaxesWithholdingLayout);

                // GetIntExtra returns the given default of 0 when the caller did not put an
                // EmployeeID extra.
                _svSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);

                // An unauthorized user is sent to Finish(), but the rest of OnCreate still runs,
                // so the record load below still happens.
                if (!Helper.IsAuthorizedWithAction("ISelfServiceTaxWithholding", "Edit", GlobalContext.PresentationManager.RoleRights))
                {
                    Finish();
                }
                // The tax id arrives as a string and is converted with Convert.ToInt32. Text that
                // is not numeric throws FormatException, which the catch below turns into Finish.
                string tempEmployeeTaxId = Intent.GetStringExtra("EmployeeTaxId");
                if (!string.IsNullOrWhiteSpace(tempEmployeeTaxId))
                {
                    try
                    {
                        // Only the first matching row is used. If there are no rows, the indexer
                        // throws and the screen closes.
                        _employeeTax = GetCurrentEmployeeTax(Convert.ToInt32(tempEmployeeTaxId))[0];
                    }
                    catch (Exception e)
                    {
                        // The failure is only written to the console. It does not go through
                        // DataContext.SaveException as the save errors do.
                        Console.WriteLine(e);
                        Finish();
                    }
                }
                else
                {
                    Finish();
                }
                // This runs even if Finish() was called above, because Finish does not stop
                // OnCreate. If _employeeTax is still null here, the call below throws. The
                // exception goes to Helper.ActionWrapper.
                if (GlobalContext.IsSupervisor)
                {
                    // The comparison uses string.Equals, which is ordinal and case-sensitive,
                    // against the exact text "Federal Withholding". The same literal is checked in
                    // SetupValues and SetupEmployeeTaxWithholdingValues.
                    if (_employeeTax.TaxCode.Equals("Federal Withholding"))
                    {
                        InternalEmployee internalEmployee = null;
                        // This opens its own SQLite connection, and the using block disposes it as
                        // soon as the employee row has been read.
                        using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
                        {
                            // The identity Select has no effect. The query takes the first
                            // employee row whose EmployeeID equals the id from the intent.
                            internalEmployee = conn.Table<InternalEmployee>()
                                .Select(employee => employee)
                                .Where(x => x.EmployeeID == _svSelectedEmployeeId)
                                .FirstOrDefault();


                        }
                        // _useNewW4 is only loaded for supervisors viewing Federal Withholding. In
                        // every other case it stays false. SetupLayout copies it into the 2020 W4
                        // switch, so it has to be set before SetupLayout runs.
                        _useNewW4 = internalEmployee.UseNewW4;
                    }
                }


                // The order matters. SetupLayout binds the views. SetupValues sets the header
                // text, which SetupEmployeeTaxWithholdingValues compares against "Federal
                // Withholding". FocusAndOpenKeyboard reads the visibility that was decided just
                // before it.
                SetupLayout();
                SetupActions();
                SetupValues();
                SetupEmployeeTaxWithholdingValues();
                SetupSignaturePad();
                FocusAndOpenKeyboard();

                // SetupFont runs last and touches views in rows that may be Gone. Hidden views
                // still exist in the hierarchy, so setting their typeface works.
                SetupFont();
            }
            );
        }

        #region ClicableElements functions
        /// <summary>
        /// The help popup is a single reusable instance. The previous one is disposed before a new
        /// one is built, so only one popup exists at a time. Tapping its body dismisses it.
        /// </summary>
        void CreateDescriptionPopup(string titleStr,string descriptionStr, ImageButton buttonClicked)
        {
            // The whole popup build runs inside Helper.ActionWrapper, like OnCreate.
            Helper.ActionWrapper(
            this, () =>
            {
                // The layout is inflated with a null root, so the popup size is set explicitly
                // when the PopupWindow is constructed below.
                var view = this.LayoutInflater.Inflate(Resource.Layout.CustomTooltip, null);

                var display = WindowManager.DefaultDisplay;

                Point size = new Point();
                display.GetSize(size);
                TextView title = view.FindViewById<TextView>(Resource.Id.titletv);
                TextView description = view.FindViewById<TextView>(Resource.Id.descriptiontv);
                RelativeLayout rootView = view.FindViewById<RelativeLayout>(Resource.Id.rootlayout);

                // The title uses the medium face and the description uses the regular face.
                title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                title.Text = titleStr;
                description.Text = descriptionStr;

                // The null-conditional call covers the first tap, when no popup has been created
                // yet.
                _descriptionPopup?.Dispose();

                _descriptionPopup = new PopupWindow(view, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                // The click handler is attached to the freshly inflated view. Each new popup
                // therefore gets exactly one dismiss handler.
                rootView.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        _descriptionPopup.Dismiss();
                    }, 350);
                };
                // Focusable and OutsideTouchable let the popup take focus and respond to touches
                // outside its bounds.
                _descriptionPopup.Focusable = true;
                _descriptionPopup.OutsideTouchable = true;
                // The popup is positioned relative to the tapped info button. It is shifted 20 px
                // right, and moved up by the button height plus 140 px.
                _descriptionPopup.ShowAsDropDown(buttonClicked, 20, -(buttonClicked.Height + 140));
            }
            );
        }
        #endregion paraLayouts"

        #region Fonts
        /// <summary>
        /// Nearly every text view uses the regular Cera face. The W-4 link text and the 2020 label
        /// use CeraMedium. The multiple jobs label is set twice, and the later CeraMedium call is
        /// the one that remains.
        /// </summary>
        void SetupFont()
        {
            // These five static labels are not kept in fields. They are looked up by id here only
            // to set their typeface.
            TextView t1 = this.FindViewById<TextView>(Resource.Id.textView3);
            TextView t2 = this.FindViewById<TextView>(Resource.Id.textView1);
            TextView t3 = this.FindViewById<TextView>(Resource.Id.textView7);
            TextView t4 = this.FindViewById<TextView>(Resource.Id.additionalWithholdingTypePercentageTV);
            TextView t5 = this.FindViewById<TextView>(Resource.Id.additionalWithholdingTypeDolarTV);
            _headerTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _filingStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _exemptions.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _exemptionsLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _specialExemptions.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _specialExemptionsLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _stateTaxTableLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _stateTaxTableTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _additionalWithholdingType.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _additionalWithholdingAmount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            t1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            t2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            t3.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            t4.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            t5.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _signatureViewLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _w4FormTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _taxesDeductionsLabel.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesMultipleJobsLabel.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesOtherIncomeLabel.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesDependentCreditsLabel.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesOtherIncomeValue.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesDeductionsValue.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesDependentCreditsValue.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _multipleJobsSwitchValue.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _taxesW42020Label.SetTypeface(ZalroTroFonts.CeraMedium(),TypefaceStyle.Normal);
            _taxesMultipleJobsLabel.SetTypeface(ZalroTroFonts.CeraMedium(),TypefaceStyle.Normal);
            _pSDCodeValueET.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            _psdCodesLabel.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
        }
        #endregion


        #region Additional Withholding Type Actions
        /// <summary>
        /// The additional withholding type field and its row share this handler, so a tap on either
        /// one opens the same type picker.
        /// </summary>
        void AdditionalWithholdingTypeRelativeLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                // These names are the same as the AdditionalTaxType member names that
                // DisplayAdditionalWithholding shows and switches on.
                string[] types = new string[3] { "None", "Amount", "Percent" };

                CustomDialog dialog = null;
                // The variable is declared as null first so that the close callback can capture it
                // and close this same dialog instance.
                dialog = new CustomDialog(
                    this, () =>
                    {
                        dialog.Close();
                    }, types.ToArray(), _additionalWithholdingType, _detailAdditionalWithholdingAmountDollar, _detailAdditionalWithholdingAmountPercentage, _employeeTax, "Select Withholding Type", _additionalWithholdingAmount, false);
                dialog.Show();
            }, 350);
        }

        #endregion
        #region Methods
        //Convert bitmap to b64 string
        string BitmapToBase64(Bitmap bmp)
        {
            // The using block disposes the stream after ToArray has copied the bytes out.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument of 0 is ignored.
                bmp.Compress(Bitmap.CompressFormat.Png, 0, memoryStream);
                byte[] byteArrayIn = memoryStream.ToArray();
                // Convert.ToBase64String produces a single Base64 string with no line breaks. Save
                // places it in Base64Signature.
                return Convert.ToBase64String(byteArrayIn);
            }
        }

        /// <summary>
        /// Only the exemptions, special exemptions and additional amount fields are cleared. Back
        /// and save call this before hiding the keyboard.
        /// </summary>
        void ClearFocus()
        {
            _additionalWithholdingAmount.ClearFocus();
            _exemptions.ClearFocus();
            _specialExemptions.ClearFocus();
        }

        #region Display Funcitons
        /// <summary>
        /// Called only when AllowAdditional is true. It sets the type text and the sign labels,
        /// limits the input length, and attaches the handlers that write AdditionalAmount.
        /// </summary>
        void DisplayAdditionalWithholding()
        {
            // The stored integer is cast straight to AdditionalTaxType. Its name becomes the field
            // text, and it also selects the case below.
            _additionalWithholdingType.Text = ((AdditionalTaxType)_employeeTax.AdditionalWitholdingType).ToString();

            // These handlers are attached here and not in SetupActions, so the type picker is only
            // wired when the additional withholding rows are displayed.
            _additionalWithholdingType.Click += AdditionalWithholdingTypeRelativeLayout_Click;
            _additionalWithholdingTypeRelativeLayout.Click += AdditionalWithholdingTypeRelativeLayout_Click;
            switch ((AdditionalTaxType)_employeeTax.AdditionalWitholdingType)
            {

                // In the None case the dollar view is Invisible, so it keeps its space, while the
                // percent view is Gone. The amount field is disabled.
                case AdditionalTaxType.None:
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypeDolarTV).Visibility = ViewStates.Invisible;
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypePercentageTV).Visibility = ViewStates.Gone;
                    _additionalWithholdingAmount.Enabled = false;
                    _additionalWithholdingAmount.Text = "";
                    break;
                case AdditionalTaxType.Amount:
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypeDolarTV).Visibility = ViewStates.Visible;
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypePercentageTV).Visibility = ViewStates.Gone;
                    _additionalWithholdingAmount.Enabled = true;
                    _additionalWithholdingAmount.Text = "";
                    // The length filter allows up to 6 characters for an amount and 3 for a
                    // percent, for example "100". Save checks the upper range separately.
                    _additionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(6) });
                    // Select-all on focus lets a newly focused amount be replaced by typing,
                    // without deleting it first.
                    _additionalWithholdingAmount.SetSelectAllOnFocus(true);
                    break;
                case AdditionalTaxType.Percent:
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypeDolarTV).Visibility = ViewStates.Invisible;
                    FindViewById<TextView>(Resource.Id.additionalWithholdingTypePercentageTV).Visibility = ViewStates.Visible;
                    _additionalWithholdingAmount.Enabled = true;
                    _additionalWithholdingAmount.Text = "";
                    _additionalWithholdingAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3) });
                    _additionalWithholdingAmount.SetSelectAllOnFocus(true);
                    break;
                // A number that is not a defined member of AdditionalTaxType changes nothing here.
                // Its ToString above then shows the raw number as the type text.
                default:
                    break;
            }

            // Zero is shown as empty so the hint appears. This text is set after the case branches
            // clear the field, and before TextChanged is attached, so loading it does not write
            // back to the record.
            _additionalWithholdingAmount.Text = _employeeTax.AdditionalAmount.ToString() == "0" ? "" : _employeeTax.AdditionalAmount.ToString();
            // Each keystroke updates AdditionalAmount and ModifiedOn at once. No separate read of
            // the field happens at save time.
            _additionalWithholdingAmount.TextChanged += (o, e) =>
            {
                // An empty field stores zero. decimal.Parse throws on text such as "." left
                // mid-edit, and that throw happens inside the event handler.
                if (_additionalWithholdingAmount.Text != "")
                {
                    // decimal.Parse follows the device's current culture, so the decimal separator
                    // it expects depends on the locale. For example, "12.5" parses to 12.5 under
                    // an en-US culture.
                    _employeeTax.AdditionalAmount = decimal.Parse(_additionalWithholdingAmount.Text);
                }
                else
                {
                    _employeeTax.AdditionalAmount = Decimal.Zero;
                }
                // ModifiedOn is stored in UTC. Save sets it again just before converting the
                // record.
                _employeeTax.ModifiedOn = DateTime.UtcNow;
            };
            // Select-all on focus is set again here, after the switch, so it applies in every
            // case, including None, where the field is disabled.
            _additionalWithholdingAmount.SetSelectAllOnFocus(true);
            // A click on a field that does not have focus re-requests focus and selects all, so
            // the next keystroke replaces the old value.
            _additionalWithholdingAmount.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_additionalWithholdingAmount.IsFocused)
                    {
                        _additionalWithholdingAmount.ClearFocus();
                        _additionalWithholdingAmount.RequestFocus();
                        _additionalWithholdingAmount.SelectAll();
                    }
                }, 350);
            };
        }
        /// <summary>
        /// Called only when the exemptions row is displayed. It fills the label and value and
        /// attaches the write-back and focus handlers.
        /// </summary>
        void DisplayExemptions()
        {
            // A blank or whitespace ExemptionsLable falls back to the fixed text, as decided by
            // _exemptionHasCustomLabel.
            _exemptionsLabel.Text = _exemptionHasCustomLabel ? _employeeTax.ExemptionsLable : "Exemptions";
            // Zero is shown as blank, and a blank field is written back as zero. Because of this,
            // a stored 0 and an erased field cannot be told apart.
            _exemptions.Text = _employeeTax.Exemptions.ToString() == "0" ? "" : _employeeTax.Exemptions.ToString();
            _exemptions.TextChanged += (o, e) =>
            {
                if (_exemptions.Text != "")
                {
                    // int.Parse reads whole numbers only; for example, "3" stores 3. Text beyond
                    // the Int32 range throws OverflowException inside the handler.
                    _employeeTax.Exemptions = int.Parse(_exemptions.Text);
                }
                else
                {
                    _employeeTax.Exemptions = 0;
                }

                _employeeTax.ModifiedOn = DateTime.UtcNow;
            };
            _exemptions.SetSelectAllOnFocus(true);
            _exemptions.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_exemptions.IsFocused)
                    {
                        _exemptions.ClearFocus();
                        _exemptions.RequestFocus();
                        _exemptions.SelectAll();
                    }
                }, 350);
            };
        }
        /// <summary>
        /// Shown when UseDependentCredit is set, or on the federal record under the W4 rules in
        /// SetupEmployeeTaxWithholdingValues.
        /// </summary>
        void DisplayDependentCredit()
        {
            // The dependent credit handler does not change ModifiedOn, unlike the other numeric
            // fields. Save sets ModifiedOn anyway.
            _taxesDependentCreditsLabel.Text = _employeeTax.DependentCreditLable;
            // The blank test matches only the exact text "0". A decimal zero carrying a scale,
            // such as 0.00, prints as "0.00" and stays visible.
            _taxesDependentCreditsValue.Text = _employeeTax.DependentCredit.ToString() == "0" ? "" : _employeeTax.DependentCredit.ToString();
            _taxesDependentCreditsValue.TextChanged += (o, e) =>
            {
                if (_taxesDependentCreditsValue.Text != "")
                {
                    // decimal.Parse follows the current culture in the same way as the additional
                    // amount field.
                    _employeeTax.DependentCredit = decimal.Parse(_taxesDependentCreditsValue.Text);
                }
                else
                {
                    _employeeTax.DependentCredit = Decimal.Zero;
                }
            };

            _taxesDependentCreditsValue.SetSelectAllOnFocus(true);
            _taxesDependentCreditsValue.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_taxesDependentCreditsValue.IsFocused)
                    {
                        _taxesDependentCreditsValue.ClearFocus();
                        _taxesDependentCreditsValue.RequestFocus();
                        _taxesDependentCreditsValue.SelectAll();
                    }
                }, 350);
            };

        }
        /// <summary>
        /// The dictionary built here is captured by the TextChanged handler and used for every
        /// later lookup while the screen is open.
        /// </summary>
        void DisplayFilingStatus()
        {
            // Keys are FillingStatusID values and values are display names. The click handler
            // builds its own copy to fill the picker.
            Dictionary<int, string> filingDictionary = _employeeTax.GetFillingStatusList();

            // The text is found by looking up the key. If the ID is not in the dictionary,
            // FirstOrDefault gives a default pair, and its Value is null, so the field is left
            // empty.
            _filingStatus.Text = filingDictionary.Where(y => y.Key == _employeeTax.FillingStatusID).FirstOrDefault().Value;
            // The field and its row share one click handler, so both open the same picker.
            _filingStatus.Click += FilingStatusRelativeLayout_Click;
            _filingStatusRelativeLayout.Click += FilingStatusRelativeLayout_Click;

            // The selected text maps back to its ID through the first entry with that value.
            // Duplicate display names resolve to the lowest-ordered key, and text that is not
            // found gives key 0.
            _filingStatus.TextChanged += (a, b) =>
            {
                // For example, with entries 1 to Single and 2 to Married, choosing Married stores
                // FillingStatusID 2.
                _employeeTax.FillingStatusID = filingDictionary.Where(y => y.Value.Equals(_filingStatus.Text)).FirstOrDefault().Key;
            };

        }
        /// <summary>
        /// The structure matches DisplayExemptions: a label chosen by the custom-label flag, zero
        /// shown as blank, and parse-on-change write-back.
        /// </summary>
        void DisplaySpecialExemption()
        {
            // The label falls back to "Special Exemptions" when SpecialExemptionsLable is blank or
            // whitespace.
            _specialExemptionsLabel.Text = _specialExemptionHasCustomLabel ? _employeeTax.SpecialExemptionsLable : "Special Exemptions";
            _specialExemptions.Text = _employeeTax.SpecialExemptions.ToString() == "0" ? "" : _employeeTax.SpecialExemptions.ToString();
            _specialExemptions.TextChanged += (o, e) =>
            {
                if (_specialExemptions.Text != "")
                {
                    // int.Parse accepts whole numbers only, as in the exemptions handler.
                    _employeeTax.SpecialExemptions = int.Parse(_specialExemptions.Text);
                }
                else
                {
                    _employeeTax.SpecialExemptions = 0;
                }

                _employeeTax.ModifiedOn = DateTime.UtcNow;
            };
            _specialExemptions.SetSelectAllOnFocus(true);
            _specialExemptions.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_specialExemptions.IsFocused)
                    {
                        _specialExemptions.ClearFocus();
                        _specialExemptions.RequestFocus();
                        _specialExemptions.SelectAll();
                    }
                }, 350);
            };
        }
        /// <summary>
        /// Only the label, the initial text and the picker handlers are set. No handler writes a
        /// picked value back to StateTaxTableID.
        /// </summary>
        void DisplayStateTaxTable()
        {
            _stateTaxTableLabel.Text = _stateTaxTableHasCustomLabel ? _employeeTax.StateTaxTableLable : "State Tax Table";
            Dictionary<int, string> stateTaxTableDictionary = _employeeTax.GetStateTaxTableList();
            // The initial text comes from a key lookup on StateTaxTableID. An id that is not in
            // the dictionary leaves the field empty.
            _stateTaxTableTextView.Text = stateTaxTableDictionary.Where(y => y.Key == _employeeTax.StateTaxTableID).FirstOrDefault().Value;
            // The field and its row share one click handler.
            _stateTaxTableTextView.Click += StateTaxTableRelativeLayout_Click;
            _stateTaxTableRelativeLayout.Click += StateTaxTableRelativeLayout_Click;
        }
        #endregion

        //State Tax Table
        void StateTaxTableRelativeLayout_Click(object sender, EventArgs e)
        {


            // The dictionary is rebuilt on every open, so the picker lists whatever
            // GetStateTaxTableList returns at that moment.
            Helper.Debounce(() =>
            {
                Dictionary<int, string> tempDictionary = _employeeTax.GetStateTaxTableList();

                // The values follow the dictionary's enumeration order, and that is the order
                // shown in the picker.
                string[] values = tempDictionary.Values.ToArray();
                int position = 0;
                // The start position is worked out from the current text, but it is not passed to
                // the dialog. Array.IndexOf returns -1 when the text is not found.
                if (!string.IsNullOrWhiteSpace(_stateTaxTableTextView.Text) && _stateTaxTableTextView.Text != "Select")
                {
                    position = Array.IndexOf(values, _stateTaxTableTextView.Text);
                }

                // The dialog writes the selection into _stateTaxTableTextView. No TextChanged
                // handler maps it back to StateTaxTableID here.
                CustomDialog dialog = null;
                // The dialog title is built from the label text, so it follows the custom label
                // when one is set.
                dialog = new CustomDialog(
                    this, () =>
                    {
                        dialog.Close();
                    }, tempDictionary.Values.ToArray(), _stateTaxTableTextView, null, null, null,
                    "Select " + _stateTaxTableLabel.Text);
                dialog.Show();
            }, 350);
        }

        //Filing Status
        void FilingStatusRelativeLayout_Click(object sender, EventArgs e)
        {
            // A fresh dictionary is built for each open, so the list matches the one
            // DisplayFilingStatus captured, provided GetFillingStatusList returns the same
            // entries.
            Helper.Debounce(() =>
            {
                Dictionary<int, string> filingDictionary = _employeeTax.GetFillingStatusList();

                CustomDialog dialog = null;
                // This picker gets nulls for the detail views, the record and the amount field,
                // unlike the additional withholding type picker.
                dialog = new CustomDialog(
                    this, () =>
                    {
                        dialog.Close();
                    }, filingDictionary.Values.ToArray(), _filingStatus, null, null, null, "Select Filing Status");
                dialog.Show();
            }, 350);
        }
        /// <summary>
        /// Shared by the PSD code field and its row.
        /// </summary>
        void PSDCodesRelativeLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                // PSD codes use string keys, unlike the integer keys of the other lists.
                Dictionary<string, string> filingDictionary = _employeeTax.GetPSDCodeList();

                CustomDialog dialog = null;
                // The selected value is written into _pSDCodeValueET. The TextChanged handler in
                // DisplayPSDCode then maps it back to ResidentPSDCode.
                dialog = new CustomDialog(
                    this, () =>
                    {
                        dialog.Close();
                    }, filingDictionary.Values.ToArray(), _pSDCodeValueET, null, null, null, "Select Filing Status");
                dialog.Show();
            }, 350);
        }


        /// <summary>
        /// Called once at the end of setup, after the visibility decisions. Toggling the 2020
        /// switch later does not call it again.
        /// </summary>
        void FocusAndOpenKeyboard()
        {
            // OnCreate already runs on the UI thread. RunOnUiThread then runs the action
            // immediately instead of posting it.
            RunOnUiThread(() =>
            {
                // The keyboard is forced open only when the exemptions row survived the visibility
                // rules. Otherwise no field gets focus.
                if (_exemptionsRelativeLayout.Visibility == ViewStates.Visible)
                {
                    _exemptions.RequestFocus();
                    var inputMethodManger = (InputMethodManager)GetSystemService(InputMethodService);
                    // ShowFlags.Forced opens the keyboard without the user tapping the field.
                    // HideKeyboard closes it on back and save.
                    inputMethodManger.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                }
            });
        }

        //Get Current Tax Info from SQLite
        List<EmployeeTax> GetCurrentEmployeeTax(int taxid)
        {
            // The using block closes the connection as soon as the list has been built.
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                // ToList runs the query while the connection is still open. It returns an empty
                // list when no row has that EmployeeTaxID.
                return conn.Table<EmployeeTax>().Where(x => x.EmployeeTaxID == taxid).ToList();

            }


        }
        /// <summary>
        /// Does nothing when no view has focus, because there is then no window token to hide the
        /// keyboard from.
        /// </summary>
        void HideKeyboard()
        {
            var currentFocus = CurrentFocus;
            if (currentFocus != null)
            {
                var inputMethodManger = (InputMethodManager)this.GetSystemService(InputMethodService);
                inputMethodManger.HideSoftInputFromWindow(currentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
        /// <summary>
        /// Converts dp to pixels, rounding to the nearest pixel. For
        /// example, 10 dp at density 2.75 gives (int)(27.5 + 0.5), which is 28 px.
        /// </summary>
        int DpToPixels(int sizeInDp)
        {
            // The density comes from the system resources, not from this activity's resources.
            float scale = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            int dpAsPixels = (int)(sizeInDp * scale + 0.5f);

            return dpAsPixels;
        }
        /// <summary>
        /// Passed as a callback to UpdateEmployeeTaxes, which may call it off the UI thread. The
        /// message box is therefore built inside RunOnUiThread.
        /// </summary>
        void PostSave()
        {
            RunOnUiThread(() =>
            {
                // Only the second callback closes the screen after the save succeeds.
                _messageBox = new CustomMessageBox(this, "Success!", "Your Taxes Withholding information has successfully been updated.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () => { _messageBox.Close(); }, () => { _messageBox.Close(); Finish(); });
                // The message box instance is kept in _messageBox so that its own callbacks can
                // close it.
                _messageBox.Show();
            });
        }
        /// <summary>
        /// Runs on the UI thread from the save button. Both checks and the queuing happen there,
        /// while the conversion and upload run on a pool thread.
        /// </summary>
        void Save()
        {
            try
            {
                // A value of 2 is checked here as the percentage type. With it, amounts above 100
                // are rejected before any signature check. For example, 150 is stopped here, while
                // 100 is allowed through.
                if (_employeeTax.AdditionalWitholdingType == 2 && _employeeTax.AdditionalAmount > 100)
                {
                    // The message box is replaced on each error, and both callbacks only close it,
                    // so the screen stays open for correction.
                    _messageBox = new CustomMessageBox(this, "Error", "The maximum percentage allowed for additional withholding amount is 100%.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { _messageBox.Close(); }, () => { _messageBox.Close(); });
                    _messageBox.Show();
                    return;
                }
                // Non-supervisors cannot save while the pad is blank. Supervisors never sign,
                // because their pad is hidden in SetupSignaturePad.
                if (_signaturePadView.IsBlank && !GlobalContext.IsSupervisor)
                {
                    // The error text includes TaxCode, for example naming the federal or state
                    // record being edited.
                    _messageBox = new CustomMessageBox(this, "Error", "Signature is required to save your new " + _employeeTax.TaxCode + " information.", CustomMessageBox.MessageType.Error, false, true, false, "",
                        "OK", false, () => { _messageBox.Close(); }, () => { _messageBox.Close(); });
                    _messageBox.Show();
                    return;
                }
                // Save returns before the upload finishes. Success is reported only through the
                // PostSave callback, which marshals back to the UI thread. A failure inside the
                // work item is logged but never reaches SaveDidFail, so the user sees no message.
                System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
                {
                    try
                    {
                        // ModifiedOn is refreshed here, so the uploaded record carries the save
                        // time even if no handler touched it.
                        _employeeTax.ModifiedOn = DateTime.UtcNow;
                        // EmployeeTaxTask.MobileToSwag converts the local model into the object
                        // that is sent. The signature and UseNewW4 are then set on that object,
                        // not on _employeeTax.
                        var employeeTaxSwag = EmployeeTaxTask.MobileToSwag(_employeeTax);
                        // The signature image is taken from the view on a thread-pool thread,
                        // after the checks on the UI thread have passed. Supervisors send an empty
                        // string in its place.
                        employeeTaxSwag.Base64Signature =
                            !GlobalContext.IsSupervisor ? BitmapToBase64(_signaturePadView.GetImage(true, true)) : "";
                        // UseNewW4 is only true when a supervisor has the switch on. Employees
                        // always send false, and their switch row stays hidden by SetupValues.
                        employeeTaxSwag.UseNewW4 =  GlobalContext.IsSupervisor && _taxesW42020Switch.Checked;
                        // The employee id from the intent goes with the converted record, and
                        // PostSave is handed over as the completion callback.
                        await EmployeeTaxTask.UpdateEmployeeTaxes(employeeTaxSwag, _svSelectedEmployeeId, PostSave);
                    }
                    catch (Exception e)
                    {
                        // Errors from conversion or upload are logged with this method name as the
                        // source.
                        ZalroTro.Mobile.Shared.DataAccess.DataContext.SaveException(
                            "EmployeeTaxesWithholdingDetail.Save", e);
                    }
                });
            }
            catch (Exception e)
            {
                // This outer catch only sees exceptions thrown synchronously, in the checks or
                // while queuing the work item, and only here does the user get SaveDidFail.
                ZalroTro.Mobile.Shared.DataAccess.DataContext.SaveException("EmployeeTaxesWithholdingDetail.Save", e);
                SaveDidFail();
            }
        }
        void SaveDidFail()
        {

            // Both callbacks only close the box, so the user stays on the form and can tap save
            // again.
            _messageBox = new CustomMessageBox(this, "Error", "Something went wrong and your Taxes Withholding information was not updated. Please try again later.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () =>
            {
                _messageBox.Close();
            }, () =>
            {
                _messageBox.Close();
            });
            _messageBox.Show();
        }

        /// <summary>
        /// Wires the buttons and switches that exist in every layout state. Field handlers are
        /// attached separately by each Display method.
        /// </summary>
        void SetupActions()
        {
            // Back clears focus and hides the keyboard before Finish, so the keyboard does not
            // linger over the previous screen.
            _backButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    ClearFocus();
                    HideKeyboard();
                    Finish();
                }, 350);
            // Clearing focus first ends editing in the three main fields before Save reads the
            // record.
            _saveButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    ClearFocus();
                    HideKeyboard();
                    Save();
                }, 350);

            // ActionView hands the W-4 form address to whatever app on the device handles it,
            // outside this activity.
            _w4formRL.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    Intent browserIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://www.irs.gov/pub/irs-pdf/fw4.pdf"));
                    StartActivity(browserIntent);
                }, 350);
            // The label and helper text come straight from the record. The state tax and PSD
            // buttons below work the same way.
            _dependentCreditsInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.DependentCreditLable,
                        _employeeTax.DependentCreditDescriptionHelper, _dependentCreditsInfoButton);
                }, 350);
            _otherIncomeInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.OtherIncomeLable, _employeeTax.OtherIncomeDescriptionHelper,
                        _otherIncomeInfoButton);
                }, 350);
            _deductionsInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.DeductionsLable, _employeeTax.DeductionsDescriptionHelper,
                        _deductionsInfoButton);
                }, 350);
            _multipleJobsInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.MultipleJobsLable, _employeeTax.MultipleJobsDescriptionHelper,
                        _multipleJobsInfoButton);
                }, 350);
            // The title follows the custom-label flag, and a null helper text falls back to a
            // fixed hint through the ?? operator.
            _specialExemptionsInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    var title = _specialExemptionHasCustomLabel
                        ? _employeeTax.SpecialExemptionsLable
                        : " Special Exemptions";
                    var description = _employeeTax.SpecialExemptionsDescriptionHelper ??
                                      "Enter number of Exemptions";
                    CreateDescriptionPopup(title, description, _specialExemptionsInfoButton);
                }, 350);
            _stateTaxInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.StateTaxTableLable, _employeeTax.StateTaxTableDescriptionHelper,
                        _stateTaxInfoButton);
                }, 350);

            // The additional withholding and filing status buttons use fixed titles and
            // descriptions instead of record fields.
            _addWithholdingTypeInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup("Additional Withholding Type", "Select additional type",
                        _addWithholdingTypeInfoButton);
                }, 350);
            _addWithholdingAmountInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup("Additional Withholding Amount", "Enter additional amount",
                        _addWithholdingAmountInfoButton);
                }, 350);
            _filingStatusInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup("Filing Status", "Select tax filing status", _filingStatusInfoButton);
                }, 350);
            // Like the special exemptions button, this one uses the custom label when one exists
            // and a fixed hint when the helper text is null.
            _exemptionsInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    var title = _exemptionHasCustomLabel ? _employeeTax.ExemptionsLable : "Exemptions";
                    var description = _employeeTax.ExemptionsDescriptionHelper ?? "Enter number of Exemptions";
                    CreateDescriptionPopup(title, description, _exemptionsInfoButton);
                }, 350);
            _pSDCodesInfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    CreateDescriptionPopup(_employeeTax.ResidentPSDCodeLabel,_employeeTax.ResidentPSDCodeDescriptionHelper, _pSDCodesInfoButton);
                }, 350);
            // The 2020 W4 help text is a fixed string, not taken from the record.
            _taxesW42020InfoButton.Click += (a, b) =>
                Helper.Debounce(() =>
                {
                    var description =
                        "The 2020 Form W-4 implements federal withholding tax calculation changes. All employees hired on or after Jan 1, 2020 must complete the new Form W-4. Employees hired before Jan 1, 2020 may continue to have withholding calculated under their old Form W-4 or elect to complete a new 2020 Form W-4.Changes after Jan 1, 2020 must be done on a new 2020 form.";
                    CreateDescriptionPopup("2020 W4", description, _taxesW42020InfoButton);
                }, 350);

            // Toggling Selected keeps the Selected state in step with the click. The stored value
            // follows CheckedChange instead.
            _multipleJobsSwitchValue.Click += (a, b) => { _multipleJobsSwitchValue.Selected = !_multipleJobsSwitchValue.Selected; };
            // This is attached before DisplayMultipleJobs sets Checked. Loading a true
            // MultipleJobs value fires the handler once, and it writes the same value back.
            _multipleJobsSwitchValue.CheckedChange += (sender,e) =>
            {
                _employeeTax.MultipleJobs = e.IsChecked;
            };

            // The 2020 switch mirrors the Selected toggle of the multiple jobs switch.
            _taxesW42020Switch.Click += (a, b) => { _taxesW42020Switch.Selected = !_taxesW42020Switch.Selected; };
            // Checked was already set from _useNewW4 in SetupLayout, before this handler exists.
            // The initial state does not fire it, and the setup visibility rules apply instead.
            _taxesW42020Switch.CheckedChange += HideDisplayViews_OnCheckedChange;
        }

        /// <summary>
        /// Must run after SetupValues, because the federal test reads the header text that
        /// SetupValues sets from TaxCode.
        /// </summary>
        void SetupEmployeeTaxWithholdingValues()
        {
            // Filing status is shown whenever AvalibleFillingStatus holds non-blank text.
            _displayFilingStatus = !string.IsNullOrWhiteSpace(_employeeTax.AvalibleFillingStatus);



            _exemptionHasCustomLabel = !string.IsNullOrWhiteSpace(_employeeTax.ExemptionsLable);
            // The PSD flag is applied at the end, where the federal record is still excluded.
            _displayPSDCode = _employeeTax.UsePSDCode;
            _displayExemptions = _employeeTax.UseExemtions;

            
            // The federal row decides this by the header text, which SetupValues copied from
            // TaxCode. Employees never see the old exemptions field here. Supervisors see it only
            // while the new W-4 is off.
            if (_headerTextView.Text.Equals("Federal Withholding"))
            {
                if (!GlobalContext.IsSupervisor)
                {
                    _displayExemptions = false;
                }
                else
                {
                    _displayExemptions = !_useNewW4;
                }
            }

            _displaySpecialExemptions = _employeeTax.UseSpecialExemtions;
            _specialExemptionHasCustomLabel = !string.IsNullOrWhiteSpace(_employeeTax.SpecialExemptionsLable);


            // AllowAdditional controls both additional withholding rows and, when false, the
            // bottom-margin adjustment below.
            _displayAdditionalWithholding = _employeeTax.AllowAdditional;


            _displayStateTaxTable = _employeeTax.UseStateTaxTable;
            _stateTaxTableHasCustomLabel = !string.IsNullOrWhiteSpace(_employeeTax.StateTaxTableLable);

            //Set all editable fields enabled 
            _exemptions.Enabled = true;
            _specialExemptions.Enabled = true;
            // All three fields are enabled here. DisplayAdditionalWithholding runs afterward and
            // disables the amount again for the None type.
            _additionalWithholdingAmount.Enabled = true;


            //Resure Taxes Fields
            _displayDependednCredit = _employeeTax.UseDependentCredit || _headerTextView.Text.Equals("Federal Withholding") && (GlobalContext.IsSupervisor ? _useNewW4 : true);
            // && binds tighter than ||, so each flag is Use flag OR (federal AND (supervisor ?
            // _useNewW4 : true)). For example, an employee on the federal record always sees the
            // row. A supervisor with _useNewW4 false sees it only if the Use flag is set.
            _displayOtherIncome = _employeeTax.UseOtherIncome || _headerTextView.Text.Equals("Federal Withholding") && (GlobalContext.IsSupervisor ? _useNewW4 : true);
            _displayDeductions = _employeeTax.UseDeductions || _headerTextView.Text.Equals("Federal Withholding") && (GlobalContext.IsSupervisor ? _useNewW4 : true);
            _displayMultipleJobs = _employeeTax.UseMultipleJobs ||  _headerTextView.Text.Equals("Federal Withholding") && (GlobalContext.IsSupervisor ? _useNewW4 : true);
            // Each section either calls its Display method, which fills and wires the row, or sets
            // the row to Gone. Hidden rows never get text or handlers.
            if (_displayFilingStatus)
            {
                DisplayFilingStatus();
            }
            else
            {
                _filingStatusRelativeLayout.Visibility = ViewStates.Gone;
            }
            if (_displayExemptions)
            {
                DisplayExemptions();
            }
            else
            {
                _exemptionsRelativeLayout.Visibility = ViewStates.Gone;
            }
            if (_displaySpecialExemptions)
            {
                DisplaySpecialExemption();
            }
            else
            {
                _specialExemptionsRelativeLayout.Visibility = ViewStates.Gone;
            }
            if (_displayStateTaxTable)
            {
                DisplayStateTaxTable();
            }
            else
            {
                _stateTaxTableRelativeLayout.Visibility = ViewStates.Gone;
            }
            // When additional withholding is hidden, the rows above it lose the spacing those rows
            // provided, which the margin below restores.
            if (_displayAdditionalWithholding)
            {
                DisplayAdditionalWithholding();
            }
            else
            {
                _additionalWithholdingTypeRelativeLayout.Visibility = ViewStates.Gone;
                _additionalWithholdingAmountRelativeLayout.Visibility = ViewStates.Gone;

                // With the additional-withholding rows gone, a 10 dp bottom margin goes on
                // whichever row is now last. That is the special exemptions row if it is shown,
                // otherwise the exemptions row.
                if (_displaySpecialExemptions)
                {
                    // The cast assumes the row's parent is a LinearLayout. At density 3, for
                    // example, 10 dp becomes (int)(30 + 0.5) = 30 px.
                    LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)_specialExemptionsRelativeLayout.LayoutParameters;
                    layoutParams.BottomMargin = DpToPixels(10);
                    // The params are assigned back so that the new margin takes effect in the next
                    // layout pass.
                    _specialExemptionsRelativeLayout.LayoutParameters = layoutParams;
                }
                else
                {
                    LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)_exemptionsRelativeLayout.LayoutParameters;
                    layoutParams.BottomMargin = DpToPixels(10);
                    _exemptionsRelativeLayout.LayoutParameters = layoutParams;
                }
            }

            //Resure Taxes Fields
            if (_displayDependednCredit)
            {
                // Dependent credit, other income, deductions and multiple jobs follow the same
                // pattern of Display or Gone.
                DisplayDependentCredit();
            }
            else
            {
                _taxesDependentCreditsLL.Visibility = ViewStates.Gone;
            }
            if (_displayOtherIncome)
            {
                DisplayOtherIncome();
            }
            else
            {
                _taxesOtherIncomeLL.Visibility = ViewStates.Gone;
            }
            if (_displayDeductions)
            {
                DisplayDeductions();
            }
            else
            {
                _taxesDeductionsLL.Visibility = ViewStates.Gone;
            }
            if (_displayMultipleJobs)
            {
                DisplayMultipleJobs();
            }
            else
            {
                _taxesMultipleJobsRL.Visibility = ViewStates.Gone;
            }
            // Local PSD codes are never shown on the federal record, even when UsePSDCode is set.
            if (_displayPSDCode && !_employeeTax.TaxCode.Equals("Federal Withholding"))
            {
                DisplayPSDCode();
            }
            else
            {
                _pSDCodesLL.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Fills the PSD field from the record's ResidentPSDCode and wires the picker and the
        /// write-back.
        /// </summary>
        void DisplayPSDCode()
        {
            Dictionary<string, string> filingDictionary = _employeeTax.GetPSDCodeList();

            // String keys compare by value. A ResidentPSDCode that is null or not in the list
            // matches no key, and the field is left empty.
            _pSDCodeValueET.Text = filingDictionary.Where(y => y.Key == _employeeTax.ResidentPSDCode).FirstOrDefault().Value;
            // The field and its row share the picker handler.
            _pSDCodeValueET.Click += PSDCodesRelativeLayout_Click;
            _pSDCodesLL.Click += PSDCodesRelativeLayout_Click;

            _pSDCodeValueET.TextChanged += (a, b) =>
            {
                // A name that is not in the list maps to the default pair's key. For a string key
                // that is null.
                _employeeTax.ResidentPSDCode = filingDictionary.Where(y => y.Value.Equals(_pSDCodeValueET.Text)).FirstOrDefault().Key;
            };

        }

        //Taxes
        void DisplayMultipleJobs()
        {
            // The label text and the switch state both come from the record. The switch's
            // CheckedChange handler, attached earlier, keeps MultipleJobs in step.
            _taxesMultipleJobsLabel.Text = _employeeTax.MultipleJobsLable;
            _multipleJobsSwitchValue.Checked = _employeeTax.MultipleJobs;
        }
        void DisplayDeductions()
        {
            // Same pattern as the other decimal fields: zero is shown blank, blank is stored as
            // zero, and parsing happens on each change.
            _taxesDeductionsLabel.Text = _employeeTax.DeductionsLable;
            _taxesDeductionsValue.Text = _employeeTax.Deductions.ToString() == "0" ? "" : _employeeTax.Deductions.ToString();
            _taxesDeductionsValue.TextChanged += (o, e) =>
            {
                if (_taxesDeductionsValue.Text != "")
                {
                    // decimal.Parse follows the current culture, as in the other decimal fields.
                    _employeeTax.Deductions = decimal.Parse(_taxesDeductionsValue.Text);
                }
                else
                {
                    _employeeTax.Deductions = Decimal.Zero;
                }
                // ModifiedOn is refreshed on every change, as for the additional amount.
                _employeeTax.ModifiedOn = DateTime.UtcNow;
            };
            _taxesDeductionsValue.SetSelectAllOnFocus(true);
            _taxesDeductionsValue.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_taxesDeductionsValue.IsFocused)
                    {
                        _taxesDeductionsValue.ClearFocus();
                        _taxesDeductionsValue.RequestFocus();
                        _taxesDeductionsValue.SelectAll();
                    }
                }, 350);
            };
        }
        void DisplayOtherIncome()
        {
            // Same pattern as deductions, writing OtherIncome instead.
            _taxesOtherIncomeLabel.Text = _employeeTax.OtherIncomeLable;
            _taxesOtherIncomeValue.Text = _employeeTax.OtherIncome.ToString() == "0" ? "" : _employeeTax.OtherIncome.ToString();
            _taxesOtherIncomeValue.TextChanged += (o, e) =>
            {
                if (_taxesOtherIncomeValue.Text != "")
                {
                    // Text such as "2500" stores 2500. Blank text stores zero.
                    _employeeTax.OtherIncome = decimal.Parse(_taxesOtherIncomeValue.Text);
                }
                else
                {
                    _employeeTax.OtherIncome = Decimal.Zero;
                }
                // ModifiedOn is updated on every keystroke.
                _employeeTax.ModifiedOn = DateTime.UtcNow;
            };
            _taxesOtherIncomeValue.SetSelectAllOnFocus(true);
            _taxesOtherIncomeValue.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!_taxesOtherIncomeValue.IsFocused)
                    {
                        _taxesOtherIncomeValue.ClearFocus();
                        _taxesOtherIncomeValue.RequestFocus();
                        _taxesOtherIncomeValue.SelectAll();
                    }
                }, 350);
            };
        }
        #endregion
        /// <summary>
        /// The 2020 W4 switch swaps the exemptions row with the four new-form rows. This overrides
        /// the Use flags that were applied at setup, so a row hidden by its flag can reappear here.
        /// The row's text and handlers only exist if its Display method ran.
        /// </summary>
        private void HideDisplayViews_OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Reading the switch's Checked gives the same value as e.IsChecked. The two branches
            // are exact opposites for all five rows.
            if (_taxesW42020Switch.Checked)
            {
                _exemptionsRelativeLayout.Visibility = ViewStates.Gone;
                _taxesDependentCreditsLL.Visibility = ViewStates.Visible;
                _taxesOtherIncomeLL.Visibility = ViewStates.Visible;
                _taxesDeductionsLL.Visibility = ViewStates.Visible;
                _taxesMultipleJobsRL.Visibility = ViewStates.Visible;
            }
            else
            {
                _exemptionsRelativeLayout.Visibility = ViewStates.Visible;
                _taxesDependentCreditsLL.Visibility = ViewStates.Gone;
                _taxesOtherIncomeLL.Visibility = ViewStates.Gone;
                _taxesDeductionsLL.Visibility = ViewStates.Gone;
                _taxesMultipleJobsRL.Visibility = ViewStates.Gone;

            }
        }

        private void SetupSignaturePad()
        {
            // Supervisors get no signature pad. The scroll view takes weight 2 to fill the space
            // the pad would have used.
            if(GlobalContext.IsSupervisor)
            {
                _signaturePadView.Visibility = ViewStates.Gone;
                _signatureViewLabel.Visibility = ViewStates.Gone;

                // A new LayoutParams object replaces whatever the layout file gave the scroll
                // view, including any margins. Weight 2 is measured against its siblings' weights.
                var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                layoutParams.Weight = 2;

                _scrollView.LayoutParameters = layoutParams;
                

            }
            else
            {
                // Employees draw on a white background with black strokes of width 6. The caption
                // text appears under the pad.
                _signaturePadView.BackgroundColor =   Color.Rgb(255, 255, 255);
                _signaturePadView.StrokeColor = Color.Black;
                _signaturePadView.StrokeWidth = 6;
                _signaturePadView.Caption.Gravity = GravityFlags.Center;
                _signaturePadView.Caption.SetTextColor(Color.Black);
                _signaturePadView.Caption.SetPadding(10, 10, 10, 20);
                _signaturePadView.Caption.Text = "Under penalties of perjury, I declare that I have examined this form and, to the best of my knowledge and belief, it is true, correct, and complete.";
           }
        }

        private void SetupValues()
        {
            // From here on, the header text stands in for TaxCode in the federal checks.
            _headerTextView.Text = _employeeTax.TaxCode;
            // The W-4 link row is shown to anyone on the federal record.
            _w4formRL.Visibility = _headerTextView.Text.Equals("Federal Withholding") ? ViewStates.Visible : ViewStates.Gone;
            // The 2020 switch row needs both the supervisor role and the federal record. Save
            // still sends UseNewW4 only for supervisors.
            _taxesW42020RL.Visibility = GlobalContext.IsSupervisor && _headerTextView.Text.Equals("Federal Withholding") ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetupLayout()
        {
            // Every field used elsewhere is bound here. The later setup methods dereference these
            // fields without null checks.
            _headerTextView = FindViewById<TextView>(Resource.Id.headerTextView);

            _backButton = FindViewById<Button>(Resource.Id.backButton);
            _saveButton = FindViewById<ImageButton>(Resource.Id.saveButton);

            _signaturePadView = FindViewById<SignaturePad.SignaturePadView>(Resource.Id.signatureView);
            _signatureViewLabel = FindViewById<TextView>(Resource.Id.signatureViewLabel);
            _w4FormTV = FindViewById<TextView>(Resource.Id.w4FormTV);

            _filingStatusRelativeLayout = FindViewById<LinearLayout>(Resource.Id.filingStatusRL);
            _exemptionsRelativeLayout = FindViewById<LinearLayout>(Resource.Id.exemptionsRL);
            _specialExemptionsRelativeLayout = FindViewById<LinearLayout>(Resource.Id.specialExemptionsRL);
            _additionalWithholdingTypeRelativeLayout = FindViewById<LinearLayout>(Resource.Id.additionalWithholdingTypeRL);
            _additionalWithholdingAmountRelativeLayout = FindViewById<LinearLayout>(Resource.Id.additionalWithholdingAmountRL);
            _stateTaxTableRelativeLayout = FindViewById<LinearLayout>(Resource.Id.stateTaxTableRL);

            _filingStatus = FindViewById<EditText>(Resource.Id.filingStatusET);
            _exemptions = FindViewById<EditText>(Resource.Id.exemptionsET);
            _exemptionsLabel = FindViewById<TextView>(Resource.Id.exemptionsTV);
            _specialExemptions = FindViewById<EditText>(Resource.Id.specialExemptionsET);
            _specialExemptionsLabel = FindViewById<TextView>(Resource.Id.specialExemptionsTV);
            _stateTaxTableLabel = FindViewById<TextView>(Resource.Id.stateTaxTableTV);
            // The state tax table field is bound to the view with id addtionalWithholdingET.
            _stateTaxTableTextView = FindViewById<EditText>(Resource.Id.addtionalWithholdingET);
            _additionalWithholdingType = FindViewById<EditText>(Resource.Id.additionalWithholdingTypeET);
            _additionalWithholdingAmount = FindViewById<EditText>(Resource.Id.additionalWithholdingAmountET);

            _detailAdditionalWithholdingAmountDollar = FindViewById<TextView>(Resource.Id.additionalWithholdingTypeDolarTV);
            _detailAdditionalWithholdingAmountPercentage = FindViewById<TextView>(Resource.Id.additionalWithholdingTypePercentageTV);

            _w4formRL = FindViewById<RelativeLayout>(Resource.Id.w4formRL);
            _dependentCreditsInfoButton = FindViewById<ImageButton>(Resource.Id.taxesDependentCreditsIBTN);
            _otherIncomeInfoButton = FindViewById<ImageButton>(Resource.Id.taxesOtherIncomeIBTN);
            _deductionsInfoButton = FindViewById<ImageButton>(Resource.Id.taxesDeductionsIBTN);
            _multipleJobsInfoButton = FindViewById<ImageButton>(Resource.Id.taxesMultipleJobsIBTN);

            _taxesDependentCreditsLL = FindViewById<LinearLayout>(Resource.Id.taxesDependentCreditsLL);
            _taxesOtherIncomeLL = FindViewById<LinearLayout>(Resource.Id.taxesOtherIncomeLL);
            _taxesDeductionsLL = FindViewById<LinearLayout>(Resource.Id.taxesDeductionsLL);
            _taxesMultipleJobsRL = FindViewById<RelativeLayout>(Resource.Id.taxesMultipleJobsRL);

            _taxesDeductionsLabel = FindViewById<TextView>(Resource.Id.taxesDeductionsLabel);
            _taxesMultipleJobsLabel = FindViewById<TextView>(Resource.Id.taxesMultipleJobsLabel);
            _taxesOtherIncomeLabel = FindViewById<TextView>(Resource.Id.taxesOtherIncomeLabel);
            _taxesDependentCreditsLabel = FindViewById<TextView>(Resource.Id.taxesDependentCreditsLabel);

            _taxesOtherIncomeValue = FindViewById<EditText>(Resource.Id.taxesOtherIncomeValue);
            _taxesDeductionsValue = FindViewById<EditText>(Resource.Id.taxesDeductionsValue);
            _taxesDependentCreditsValue = FindViewById<EditText>(Resource.Id.taxesDependentCreditsValue);
            _taxesW42020Label = FindViewById<TextView>(Resource.Id.taxesW42020Label);

            _multipleJobsSwitchValue = FindViewById<SwitchCompat>(Resource.Id.taxesMultipleJobsValue);


            _specialExemptionsInfoButton = FindViewById<ImageButton>(Resource.Id.specialExemptionsIBTN);
            _stateTaxInfoButton = FindViewById<ImageButton>(Resource.Id.stateTaxTableIBTN);
            _addWithholdingTypeInfoButton = FindViewById<ImageButton>(Resource.Id.addWithholdingTypeIBTN);
            _addWithholdingAmountInfoButton = FindViewById<ImageButton>(Resource.Id.addWithholdingAmountIBTN);
            _filingStatusInfoButton = FindViewById<ImageButton>(Resource.Id.filingStatusIBTN);
            _exemptionsInfoButton = FindViewById<ImageButton>(Resource.Id.exemptionsIBTN);


            _taxesW42020RL = FindViewById<RelativeLayout>(Resource.Id.taxesW42020RL);
            _scrollView = FindViewById<ScrollView>(Resource.Id.scroll_view2);

            _taxesW42020InfoButton = FindViewById<ImageButton>(Resource.Id.taxesW42020IBtn);
            _taxesW42020Switch = FindViewById<SwitchCompat>(Resource.Id.taxesW42020Value);
            // This reads the _useNewW4 value from OnCreate. It is set before the CheckedChange
            // handler is attached in SetupActions.
            _taxesW42020Switch.Checked = _useNewW4;
            // Both switches use the same thumb and track drawables.
            _taxesW42020Switch.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb_state);
            _taxesW42020Switch.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_state);
            _multipleJobsSwitchValue.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_thumb_state);
            _multipleJobsSwitchValue.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.toggle_state);
            _pSDCodeValueET = FindViewById<EditText>(Resource.Id.pSDCodeValueET);
            _psdCodesLabel = FindViewById<TextView>(Resource.Id.psdCodesLabel);

            _pSDCodesLL = FindViewById<LinearLayout>(Resource.Id.pSDCodesLL);
            _pSDCodesInfoButton = FindViewById<ImageButton>(Resource.Id.pSDCodesInfoButton);

            // One drawable instance is shared by the three picker fields, so they all get the same
            // bounds.
            var drawable = global::Android.Support.V4.Content.Res.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.arrow_down_16, null);

            // NOTE! setBounds required for older devices to render drawables
            drawable.SetBounds(0, 0, drawable.IntrinsicWidth - 40, drawable.IntrinsicHeight - 25);


            // SetCompoundDrawables uses the bounds set above, not the intrinsic size. A 64 by 48
            // px drawable, for example, is drawn at 24 by 23 px on the right edge.
            _filingStatus.SetCompoundDrawables(null, null, drawable, null);
            _additionalWithholdingType.SetCompoundDrawables(null, null, drawable, null);
            _pSDCodeValueET.SetCompoundDrawables(null, null, drawable, null);
        }
    }
}
