/*
 * Shows a two-stage consent dialog. Construction inflates the layout into a custom-styled Dialog,
 * wires the three buttons and applies typefaces, in that order, since the later steps use the view
 * fields the first one fills. The first stage offers open and cancel. Opening hides the first
 * section and shows the second, dims and disables the agree button, stretches the window to full
 * screen, and loads the agreement text as HTML on a thread-pool thread. Agreeing sends the consent
 * update off the UI thread and closes the dialog back on the UI thread once the update completes.
 */
namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    using global::Android.App;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Text;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Shared.InternalApiProxy;
    using System;
    using System.Threading;

    /// <summary>
    /// A popup window used for showing messages.
    /// </summary>
    public class BioConsentMessageBox
    {
        private Activity context;
        private Dialog dialog;
        /// <summary>
        /// These four views are public, so code outside the class can read or change them; the rest
        /// stay private to the setup methods.
        /// </summary>
        public ScrollView scrollview;
        public Button agreementButton;
        public TextView bioConsentReviewTV;
        public TextView bioConsentParagraphTV;
        private TextView titleTV;
        private TextView secondTitleTV;
        private TextView photoTV;
        private TextView retinaTV;
        private TextView fingerprintTV;
        private Button openAgreementButton;
        private Button cancelButton;
        private LinearLayout biometricIconsLL;
        private LinearLayout topLL;
        /// <summary>
        /// firstLL holds the first stage and secondRL the agreement stage; the open button swaps
        /// which one is visible.
        /// </summary>
        private LinearLayout firstLL;
        private RelativeLayout secondRL;

        /// <summary>
        /// Builds everything at once, but the dialog stays hidden until Show is called. The
        /// activity supplies the layout inflater, the UI thread for callbacks and the context for
        /// dismissal.
        /// </summary>
        public BioConsentMessageBox(Activity context)
        {
            this.context = context;
            CreatePopup();
        }

        private void CreatePopup()
        {
            // The dialog must exist before SetupLayout runs, because SetupLayout ends by setting
            // the inflated view as its content.
            dialog = new Dialog(context, Resource.Style.AlertDialogCustom);

            global::Android.Views.View view = context.LayoutInflater.Inflate(Resource.Layout.MessagePopup, null);
            // SetupLayout has to come first: SetupActions and SetupFonts dereference the fields it
            // assigns, so a view id missing from the layout surfaces as a NullReferenceException
            // there.
            SetupLayout(view);
            SetupActions();
            SetupFonts();
        }

        private void SetupLayout(global::Android.Views.View view)
        {
            titleTV = view.FindViewById<TextView>(Resource.Id.title_tv);
            secondTitleTV = view.FindViewById<TextView>(Resource.Id.second_title_tv);
            bioConsentReviewTV = view.FindViewById<TextView>(Resource.Id.bio_consent_review_tv);
            openAgreementButton = view.FindViewById<Button>(Resource.Id.open_agreement_btn);
            agreementButton = view.FindViewById<Button>(Resource.Id.agreement_btn);
            cancelButton = view.FindViewById<Button>(Resource.Id.cancel_button);
            biometricIconsLL = view.FindViewById<LinearLayout>(Resource.Id.biometric_icons_ll);
            topLL = view.FindViewById<LinearLayout>(Resource.Id.title_and_paragraph_ll);
            secondRL = view.FindViewById<RelativeLayout>(Resource.Id.second_ll);
            firstLL = view.FindViewById<LinearLayout>(Resource.Id.first_ll);
            bioConsentParagraphTV = view.FindViewById<TextView>(Resource.Id.bio_consent_paragraph_tv);
            scrollview = view.FindViewById<ScrollView>(Resource.Id.bio_consent_scrollview);

            photoTV = view.FindViewById<TextView>(Resource.Id.photo_tv);
            retinaTV = view.FindViewById<TextView>(Resource.Id.retina_scan_tv);
            fingerprintTV = view.FindViewById<TextView>(Resource.Id.fingerprint_tv);
            dialog.SetContentView(view);
        }

        private void SetupFonts()
        {
            titleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            secondTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            bioConsentReviewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            openAgreementButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            agreementButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            cancelButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            bioConsentParagraphTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            photoTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            retinaTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            fingerprintTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            // Cancel dismisses without recording anything; the tap passes through Helper.Debounce
            // first.
            cancelButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Close();
                });
            };

            agreementButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The update is awaited with ConfigureAwait(false), so the continuation may
                    // run on any pool thread. Close is therefore marshalled back through
                    // RunOnUiThread, and it is reached only after the update task finishes.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(async _ =>
                    {
                        await BioConsentTask.UpdateBioConsent(update: true).ConfigureAwait(continueOnCapturedContext: false);
                         context.RunOnUiThread(() =>{
                            Close();
                         });
                    }));
                });
            };

            openAgreementButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    firstLL.Visibility = global::Android.Views.ViewStates.Gone;
                    secondRL.Visibility = global::Android.Views.ViewStates.Visible;
                    // Half alpha plus Enabled = false gives the agree button a visibly inactive
                    // state; within this class nothing sets it back.
                    agreementButton.Alpha = 0.5f;
                    agreementButton.Enabled = false;
                    SetupBioConsentText();
                    // Setting both dimensions to MatchParent makes the dialog window fill the
                    // screen for the longer agreement view.
                    global::Android.Views.Window window = this.dialog.Window;
                    window.SetLayout(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);
                });
            };
        }

        private void SetupBioConsentText()
        {
            // Fetching the text and parsing the HTML both happen on the worker thread; only
            // SetText, which touches the view, runs on the UI thread. Until the text arrives, the
            // paragraph keeps whatever the layout provides.
            ThreadPool.QueueUserWorkItem(new WaitCallback( async _ =>
            {
                string messageText = await BioConsent.BioConsentText().ConfigureAwait(continueOnCapturedContext: false);
                ISpanned str = Html.FromHtml(messageText);
                context.RunOnUiThread(() =>
                {
                    bioConsentParagraphTV.SetText(str, TextView.BufferType.Spannable);
                });
            }));
        }

        /// <summary>
        /// Virtual, so a subclass can change how dismissal happens; this version hands the activity
        /// and dialog to UITools.SafelyDismissDialog.
        /// </summary>
        public virtual void Close()
        {
            UITools.SafelyDismissDialog(context, dialog);
        }

        public void Show()
        {
            this.dialog.Show();
        }

        /// <summary>
        /// Looks up message_tv in the dialog's content on each call rather than caching it, and
        /// renders the given string as HTML.
        /// </summary>
        public void UpdateMessage(string message)
        {
            var horizonTV = this.dialog.FindViewById<TextView>(Resource.Id.message_tv);
            horizonTV.TextFormatted = Html.FromHtml(message);
        }
    }
}
