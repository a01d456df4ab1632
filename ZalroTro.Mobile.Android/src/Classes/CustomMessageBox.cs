/*
 * Builds and controls modal dialogs for an Android Activity from inflated layouts. There are three
 * forms: a punch detail card, a general message box with ok, cancel, neutral and close buttons and
 * an optional input field, and a federal withholding choice screen. Each constructor stores its
 * inputs in fields and builds a Dialog with the Theme_Mdalert style, binding button clicks to
 * Action callbacks the caller passes in. Nothing appears until Show is called. The general form
 * goes through CreatePopup, which looks up views into fields, applies the message type's title
 * color and icon, hides the parts that are not needed and calls FontSetup last. Show and Close
 * keep IsShowing and the static fingerprintPopupShowing flag in step, and UpdateMessage rewrites
 * an already built general box in place.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using Android.Views;
using Android.Content.Res;
using ZalroTro.Mobile.Shared;
using Android.Views.InputMethods;
using AuditApp.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Android.Classes
{
    /// <summary>
    /// Each instance wraps a single Dialog. The dialog, its views and the callbacks live in fields
    /// so that Show, Close and UpdateMessage can reach them after construction. Which fields get
    /// filled depends on the constructor used: txtTitle, txtMessage, btnCancel, the text fields and
    /// the flag fields are set only on the general path.
    /// </summary>
    public class CustomMessageBox
    {
        /// <summary>
        /// The message type
        /// </summary>
        public enum MessageType
        {
            /// <summary>
            /// The success
            /// </summary>
            Success = 0,
            /// <summary>
            /// The information
            /// </summary>
            Information = 1,
            /// <summary>
            /// The warning
            /// </summary>
            Warning = 2,
            /// <summary>
            /// The error
            /// </summary>
            Error = 3,
            /// <summary>
            /// The question
            /// </summary>
            Question = 4,
            /// <summary>
            /// The fingerprint
            /// </summary>
            Fingerprint = 5,
            /// <summary>
            /// The fingerprint success
            /// </summary>
            FingerprintSuccess = 6,
            /// <summary>
            /// The fingerprint error
            /// </summary>
            FingerprintError = 7
        }

        /// <summary>
        /// Public so callers can read what the user typed. CreatePopup assigns it from the layout
        /// for every general box, even when the field is hidden. The other two constructors leave
        /// it null.
        /// </summary>
        public EditText inputField;
        /// <summary>
        /// The fingerprint popup showing
        /// </summary>
        public static bool fingerprintPopupShowing { get; set; }
        /// <summary>
        /// The context
        /// </summary>
        Activity _context = null;
        /// <summary>
        /// The DLG alert
        /// </summary>
        Dialog dlgAlert = null;

        /// <summary>
        /// Stored by the punch detail constructor. Its values are read there once, through
        /// CostCenterSetup, and are not read again by any member.
        /// </summary>
        TimeSheetDay.TimeCardDayOverlayParams overlayParams;
        /// <summary>
        /// The TXT title
        /// </summary>
        TextView txtTitle;
        /// <summary>
        /// The TXT message
        /// </summary>
        TextView txtMessage = null;
        /// <summary>
        /// The fingerprint
        /// </summary>
        ImageView fingerprint = null;
        /// <summary>
        /// The message type icon
        /// </summary>
        global::Android.Support.V7.Widget.AppCompatImageView imgValidationType;
        /// <summary>
        /// The button ok
        /// </summary>
        Button btnOk;
        /// <summary>
        /// The button cancel
        /// </summary>
        Button btnCancel;
        /// <summary>
        /// The neutral button
        /// </summary>
        Button btnNeutral;

        /// <summary>
        /// Extra button that becomes visible only when the title is exactly "Finish Editing?".
        /// Clicking it calls neutralEvent.
        /// </summary>
        Button saveAndClose;

        /// <summary>
        /// The title
        /// </summary>
        string title = null;
        /// <summary>
        /// The message
        /// </summary>
        string message = null;
        /// <summary>
        /// The cancel button text
        /// </summary>
        string cancelButtonText = null;
        /// <summary>
        /// The ok button text
        /// </summary>
        string okButtonText = null;
        /// <summary>
        /// The message type
        /// </summary>
        MessageType? messageType = null;
        /// <summary>
        /// The show cancel button
        /// </summary>
        bool showCancelButton = false;
        /// <summary>
        /// The show ok button
        /// </summary>
        bool showOkButton = false;
        /// <summary>
        /// The show neutral button
        /// </summary>
        bool showNeutralButton = false;
        /// <summary>
        /// The allow close
        /// </summary>
        bool allowClose = false;
        /// <summary>
        /// The show input field
        /// </summary>
        bool showInputField = false;
        /// <summary>
        /// Gets a value indicating whether this instance is showing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is showing; otherwise, <c>false</c>.
        /// </value>
        public bool IsShowing { get; internal set; }
        /// <summary>
        /// The cancel event
        /// </summary>
        Action cancelEvent;
        /// <summary>
        /// The ok event
        /// </summary>
        Action okEvent;

        /// <summary>
        /// Run by the neutral button through the shared throttle. The saveAndClose button also runs
        /// it, without the throttle.
        /// </summary>
        Action neutralEvent;

        /// <summary>
        /// In the withholding dialog, KeepCurrentFederalButton calls this and then dismisses the
        /// dialog.
        /// </summary>
        Action ActionOpenEdit;

        /// <summary>
        /// In the withholding dialog, EditNewFederalButton calls this and then dismisses the
        /// dialog.
        /// </summary>
        Action ActionSetW4;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMessageBox"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="title">The title.</param>
        /// <param name="punchType">The event.</param>
        /// <param name="time">The time.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="details">The details.</param>
        /// <param name="showOkButton">if set to <c>true</c> [show ok button].</param>
        /// <param name="okButtonText">The ok button text.</param>
        /// <param name="okEvent">The ok event.</param>
        public CustomMessageBox(Activity context, TimeSheetDay.TimeCardDayOverlayParams overlayParams, ZalroTro.Presentation.Mobile.Punch item, string title,
            string punchType, string time, string entry, string details, string note, bool showOkButton, string okButtonText, Action okEvent)
        {
            // Builds a read-only punch card. The header comes from title, and there are rows for
            // event, time, entry type, details, note and cost centers, each hidden when it has
            // nothing to show. A single ok button is bound to okEvent.
            _context = context;
            this.okEvent = okEvent;
            this.overlayParams = overlayParams;
            // The view is inflated without a parent and becomes the dialog content through
            // SetContentView once every row has been filled.
            dlgAlert = new Dialog(context, Resource.Style.Theme_Mdalert);
            View viewAD = _context.LayoutInflater.Inflate(Resource.Layout.custom_timecard_day_message_box_details_alt, null);

            var punchLayoutHeader = viewAD.FindViewById<TextView>(Resource.Id.timeCardEditHeader);
            punchLayoutHeader.Text = title;
            // GetEntryTypeString turns the punch's EntryType into a label. A null or empty result
            // hides both the entry label and its value below.
            var entryType = SupervisorPunch.GetEntryTypeString(item.EntryType);

            var timevent = viewAD.FindViewById<TextView>(Resource.Id.timevent);
            var timevent_value = viewAD.FindViewById<TextView>(Resource.Id.timevent_value);

            var entries = viewAD.FindViewById<TextView>(Resource.Id.entries);

            var punchLayoutEvent = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutEvent);
            var punchLayoutTime = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutTime);
            var punchLayoutEntry = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutEntry);
            var punchLayoutDetails = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutDetails);
            var punchLayoutNote = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutNote);
            var punchLayoutTitleNote = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutTitleNote);
            var punchLayoutIn = viewAD.FindViewById<TextView>(Resource.Id.punchLayoutIn);

            // Fills or hides the cost center, job and task rows before the other rows get their
            // text and fonts. A null overlayParams leaves those rows exactly as the layout defines
            // them.
            CostCenterSetup(overlayParams, viewAD);

            btnOk = viewAD.FindViewById<Button>(Resource.Id.custMsgBox_OkButton);
            // The handler reads the okEvent field at click time rather than capturing the
            // argument. It runs that callback through Helper.ActionWrapper with this activity,
            // inside Helper.Debounce. The dialog is not dismissed here, so okEvent or a later
            // Close has to close it.
            btnOk.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(context, () => this.okEvent(), null, null));

            punchLayoutHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            timevent.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            timevent_value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            entries.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            punchLayoutIn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            punchLayoutTitleNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            punchLayoutEvent.Text = punchType;
            punchLayoutEvent.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            punchLayoutTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            punchLayoutEntry.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            punchLayoutDetails.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            punchLayoutNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnOk.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            punchLayoutTime.Text = time;

            // When entryType is null or empty, the "entries" label and its value are both set to
            // Gone, so the row takes no space.
            if (string.IsNullOrEmpty(entryType))
            {
                entries.Visibility = ViewStates.Gone;
                punchLayoutEntry.Visibility = ViewStates.Gone;
            }
            else
            {
                punchLayoutEntry.Text = entryType;
            }


            if (string.IsNullOrEmpty(details))
            {
                // With no details, punchLayoutIn becomes Invisible, which keeps its space, while
                // the details text becomes Gone and takes none.
                punchLayoutIn.Visibility = ViewStates.Invisible;
                punchLayoutDetails.Visibility = ViewStates.Gone;
            }
            else
            {
                punchLayoutDetails.Text = details;
            }

            //details wrapped in braces hold a location to show on a map
            if (item.Details != null && item.Details.Trim().StartsWith("{") && item.Details.Trim().EndsWith("}"))
            {
                // The brace test reads item.Details, but the query below uses the details
                // argument. A punch whose Details matches gets the highlight color and a click
                // handler.
                punchLayoutDetails.SetTextColor(Color.ParseColor("#0288D2"));
                punchLayoutDetails.Click += (a, b) => Helper.Debounce(() =>
                {
                    // The details text is URL-encoded and placed after q= in a geo URI. The
                    // ActionView Intent is started from the activity, which lets the system choose
                    // an app to show it, and the dialog stays open.
                    var geoUri = string.Format("geo:0,0?q={0}", System.Web.HttpUtility.UrlEncode(details));
                    var uri = global::Android.Net.Uri.Parse(geoUri);
                    var mapIntent = new Intent(Intent.ActionView, uri);
                    context.StartActivity(mapIntent);
                });
            }
            else
            {
                // Details without surrounding braces get a plain text color and no click handler.
                punchLayoutDetails.SetTextColor(Color.ParseColor("#979797"));
            }

            // The note title and the note text are hidden together when note is null or empty.
            if (string.IsNullOrEmpty(note))
            {
                punchLayoutTitleNote.Visibility = ViewStates.Gone;
                punchLayoutNote.Visibility = ViewStates.Gone;
            }
            else
            {
                punchLayoutNote.Text = note;
            }

            dlgAlert.SetContentView(viewAD);
            dlgAlert.Window.DecorView.Top = 100;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMessageBox" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="showCancelButton">if set to <c>true</c> [show cancel button].</param>
        /// <param name="showOkButton">if set to <c>true</c> [show ok button].</param>
        /// <param name="cancelButtonText">The cancel button text.</param>
        /// <param name="okButtonText">The ok button text.</param>
        /// <param name="allowClose">if set to <c>true</c> [allow close].</param>
        /// <param name="cancelEvent">The cancel event.</param>
        /// <param name="okEvent">The ok event.</param>
        public CustomMessageBox(Activity context,
            string title, string message,
            MessageType? messageType = null,
            bool showCancelButton = false,
            bool showOkButton = true,
            bool showNeutralButton = false,
            string cancelButtonText = null,
            string okButtonText = "OK",
            bool allowClose = false,
            Action cancelEvent = null,
            Action okEvent = null,
            Action neutralEvent = null,
            bool showInputField = false)
        {
            // One LeadingThrottle, built with 450, is handed to CreatePopup. The close, cancel,
            // neutral and ok handlers all share this single instance rather than having one per
            // button.
            var t = new LeadingThrottle(450);

            // Every argument is copied into a field before CreatePopup runs, because CreatePopup
            // reads only the fields and never the parameters.
            this._context = context;
            this.title = title;
            this.message = message;
            this.cancelButtonText = cancelButtonText;
            this.okButtonText = okButtonText;
            this.messageType = messageType;
            this.showCancelButton = showCancelButton;
            this.showOkButton = showOkButton;
            this.showNeutralButton = showNeutralButton;
            this.allowClose = allowClose;
            this.showInputField = showInputField;
            this.cancelEvent = cancelEvent;
            this.okEvent = okEvent;
            this.neutralEvent = neutralEvent;
            CreatePopup(t);
        }

        /// <summary>
        /// Builds the federal withholding choice dialog. None of the general box fields are set on
        /// this path, so allowClose keeps its default of false.
        /// </summary>
        public CustomMessageBox(Activity context, Action ActionOpenEdit, Action ActionSetW4)
        {
            this._context = context;
            this.ActionOpenEdit = ActionOpenEdit;
            this.ActionSetW4 = ActionSetW4;
            CreateTaxPopup();
        }

        private void CreateTaxPopup()
        {
            dlgAlert = new Dialog(_context, Resource.Style.Theme_Mdalert);
            // Because allowClose is false here, SetCancelable(false) stops a back press from
            // closing the dialog, and one of the three buttons has to close it.
            dlgAlert.SetCancelable(allowClose);

            // set the custom dialog components - text, image and button
            View view = _context.LayoutInflater.Inflate(Resource.Layout.custom_w4_force_modal, null);

            var setW4Btn = view.FindViewById<Button>(Resource.Id.SetFederalW4Button);
            var editNewbtn = view.FindViewById<Button>(Resource.Id.EditNewFederalButton);
            var editAsIsbtn = view.FindViewById<Button>(Resource.Id.KeepCurrentFederalButton);
            var title = view.FindViewById<TextView>(Resource.Id.timeCardEditHeader);
            var link = view.FindViewById<TextView>(Resource.Id.w4FrontNewtonLink);

            // The message is joined with clickPart and endOfMessage below. Only clickPart is
            // colored, so the three strings must stay in this order.
            var message = "Federal withholding changes or hires after 1/1/2020 are required by the IRS to use a new 2020 W4 form.\n\n" +
                          "You're editing Federal withholding. The IRS added fields on the most recent W4 Form.";
            var clickPart = "Click here to review the 2020 W4.";
            var endOfMessage = "\n\nPlease choose how to proceed using one of the options below.";

            setW4Btn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            editNewbtn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            editAsIsbtn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            link.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            
            // The colored span runs from message.Length to the end of clickPart, so it covers
            // exactly clickPart's 33 characters. ExclusiveExclusive keeps the span from growing
            // over text inserted at either edge.
            var spannableString = new global::Android.Text.SpannableString(message+clickPart+endOfMessage);
            spannableString.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(global::Android.Graphics.Color.ParseColor("#0288D2")),
                message.Length, (message + clickPart).Length,
                global::Android.Text.SpanTypes.ExclusiveExclusive);

            link.SetText(spannableString, TextView.BufferType.Spannable);

            // The click handler belongs to the whole TextView, not only the colored span. It opens
            // the form document through an ActionView Intent started from the activity, and the
            // dialog stays open.
            link.Click += (a, b) => Helper.Debounce(() =>
            {
                var navigateUri =  global::Android.Net.Uri.Parse("https://www.irs.gov/pub/irs-pdf/fw4.pdf");
                var outsideIntent = new Intent(Intent.ActionView, navigateUri);
                _context.StartActivity(outsideIntent);
            });

            // SetFederalW4Button only dismisses the dialog. The other two buttons call their
            // Action first and dismiss afterwards.
            setW4Btn.Click += (a, b) => Helper.Debounce(() => dlgAlert.Dismiss());
            editNewbtn.Click += (a, b) => Helper.Debounce(() =>
            {
                this.ActionSetW4();
                dlgAlert.Dismiss();
            });
            editAsIsbtn.Click += (a, b) => Helper.Debounce(() =>
            {
                this.ActionOpenEdit();
                dlgAlert.Dismiss();
            });

            dlgAlert.SetContentView(view);
            dlgAlert.Window.DecorView.Top = 100;
        }

        /// <summary>
        /// Static, so it works only on its two arguments. It runs the same check for seven rows:
        /// five cost centers, task and job. A non-empty value shows a bold label and the value in
        /// the normal Cera face, while a null or empty value hides both views. For example,
        /// CostCenterLable1 "Dept" with CostCenter1 "42" shows "Dept:" next to "42".
        /// </summary>
        private static void CostCenterSetup(TimeSheetDay.TimeCardDayOverlayParams overlayParams, View viewAD)
        {
            // When overlayParams is null, every lookup is skipped and all seven rows keep their
            // layout defaults.
            if (overlayParams != null)
            {
                //create custom layout using passed in parameters
                var costCenter1lbl = viewAD.FindViewById<TextView>(Resource.Id.costcenter1_label);
                var costCenter2lbl = viewAD.FindViewById<TextView>(Resource.Id.costcenter2_label);
                var costCenter3lbl = viewAD.FindViewById<TextView>(Resource.Id.costcenter3_label);
                var costCenter4lbl = viewAD.FindViewById<TextView>(Resource.Id.costcenter4_label);
                var costCenter5lbl = viewAD.FindViewById<TextView>(Resource.Id.costcenter5_label);
                var jobLbl = viewAD.FindViewById<TextView>(Resource.Id.job_label);
                var taskLbl = viewAD.FindViewById<TextView>(Resource.Id.task_label);

                var costCenter1Value = viewAD.FindViewById<TextView>(Resource.Id.costcenter1_value);
                var costCenter2Value = viewAD.FindViewById<TextView>(Resource.Id.costcenter2_value);
                var costCenter3Value = viewAD.FindViewById<TextView>(Resource.Id.costcenter3_value);
                var costCenter4Value = viewAD.FindViewById<TextView>(Resource.Id.costcenter4_value);
                var costCenter5Value = viewAD.FindViewById<TextView>(Resource.Id.costcenter5_value);
                var jobValue = viewAD.FindViewById<TextView>(Resource.Id.job_value);
                var taskValue = viewAD.FindViewById<TextView>(Resource.Id.task_value);

                if (!string.IsNullOrEmpty(overlayParams.CostCenter1))
                {
                    // Cost center labels come from the shared PresentationManager, with a colon
                    // appended. Task and Job further down use fixed labels instead.
                    costCenter1lbl.Text = Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable1 + ":";
                    costCenter1Value.Text = overlayParams.CostCenter1;
                    costCenter1lbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    costCenter1Value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    costCenter1lbl.Visibility = ViewStates.Gone;
                    costCenter1Value.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.CostCenter2))
                {
                    costCenter2lbl.Text = Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable2 + ":";
                    costCenter2Value.Text = overlayParams.CostCenter2;
                    costCenter2lbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    costCenter2Value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    costCenter2lbl.Visibility = ViewStates.Gone;
                    costCenter2Value.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.CostCenter3))
                {
                    costCenter3lbl.Text = Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable3 + ":";
                    costCenter3Value.Text = overlayParams.CostCenter3;
                    costCenter3lbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    costCenter3Value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    costCenter3lbl.Visibility = ViewStates.Gone;
                    costCenter3Value.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.CostCenter4))
                {
                    costCenter4lbl.Text = Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable4 + ":";
                    costCenter4Value.Text = overlayParams.CostCenter4;
                    costCenter4lbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    costCenter4Value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    costCenter4lbl.Visibility = ViewStates.Gone;
                    costCenter4Value.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.CostCenter5))
                {
                    costCenter5lbl.Text = Mobile.Shared.GlobalContext.PresentationManager.CostCenterLable5 + ":";
                    costCenter5Value.Text = overlayParams.CostCenter5;
                    costCenter5lbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    costCenter5Value.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    costCenter5lbl.Visibility = ViewStates.Gone;
                    costCenter5Value.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.Task))
                {
                    taskLbl.Text = "Task:";
                    taskValue.Text = overlayParams.Task;
                    taskLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    taskValue.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    taskLbl.Visibility = ViewStates.Gone;
                    taskValue.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(overlayParams.Job))
                {
                    jobLbl.Text = "Job:";
                    jobValue.Text = overlayParams.Job;
                    jobLbl.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                    jobValue.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
                else
                {
                    jobLbl.Visibility = ViewStates.Gone;
                    jobValue.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Creates the popup.
        /// </summary>
        /// <param name="throttle">The throttle.</param>
        private void CreatePopup(LeadingThrottle throttle)
        {
            // Builds dlgAlert from the current fields. allowClose controls both whether a back
            // press can cancel the dialog and whether the close button is visible.
            dlgAlert = new Dialog(_context, Resource.Style.Theme_Mdalert);
            dlgAlert.SetCancelable(allowClose);

            // set the custom dialog components - text, image and button
            View view = _context.LayoutInflater.Inflate(Resource.Layout.custom_timecard_day_message_box, null);

            // These views are stored in fields for FontSetup and UpdateMessage. llPhoneNumbers is
            // the same linearLayout1 view that the no-button branch below hides.
            this.txtTitle = view.FindViewById<TextView>(Resource.Id.timeCardEditHeader);
            this.btnOk = view.FindViewById<Button>(Resource.Id.custMsgBox_OkButton);
            this.btnCancel = view.FindViewById<Button>(Resource.Id.custMsgBox_CancelButton);
            this.btnNeutral = view.FindViewById<Button>(Resource.Id.custMsgBox_NeutralButton);
            this.saveAndClose = view.FindViewById<Button>(Resource.Id.saveandclose);
            this.txtMessage = view.FindViewById<TextView>(Resource.Id.custMsgBox_Message);
            this.imgValidationType = view.FindViewById<global::Android.Support.V7.Widget.AppCompatImageView>(Resource.Id.custMsgBox_MessageTypeIcon);
            var llPhoneNumbers = view.FindViewById<LinearLayout>(Resource.Id.linearLayout1);

            this.txtTitle.Text = this.title;

            // An exact, case-sensitive match on the title switches the ok button to the publish
            // style and shows saveAndClose. The title must not be null, because Equals is called
            // on it. When showOkButton is true, the ok branch below overwrites btnOk.Text with
            // okButtonText.
            if (title.Equals("Finish Editing?"))
            {
                btnOk.Text = "Publish";
                btnOk.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
                btnOk.SetBackgroundResource(Resource.Drawable.publish_btn_background);
                saveAndClose.Visibility = ViewStates.Visible;
                // saveAndClose calls neutralEvent directly, outside the shared throttle. Its
                // handler is attached only for this title.
                saveAndClose.Click += (a, b) => neutralEvent();
            }

            if (!allowClose)
            {
                // When allowClose is false the close button is hidden, but it still receives the
                // handler below.
                view.FindViewById<Button>(Resource.Id.custMsgBox_CloseButton).Visibility = ViewStates.Gone;
            }

            // Clears focus from the input field when one is shown, then dismisses through
            // UITools.SafelyDismissDialog with the activity. IsShowing and fingerprintPopupShowing
            // keep their values, because only Close resets them.
            view.FindViewById<Button>(Resource.Id.custMsgBox_CloseButton).Click += (a, b) => throttle.Execute(() =>
            {
                if (showInputField)
                {
                    inputField.ClearFocus();
                }
                UITools.SafelyDismissDialog(this._context, dlgAlert);
            });

            // With no message type the icon is hidden further down. These params replace the
            // message's layout params and give it a left margin of 25 and a top margin of 10.
            if (messageType == null)
            {
                var p = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                p.SetMargins(25,10,0,0);
                this.txtMessage.LayoutParameters = p;
            }

            if (string.IsNullOrEmpty(message))
            {
                this.txtMessage.Visibility = ViewStates.Gone;
            }
            else
            {
                // The message is parsed by Html.FromHtml, so any markup in it formats the text
                // instead of appearing as characters.
                this.txtMessage.TextFormatted = global::Android.Text.Html.FromHtml(message);
            }

            // Each type sets an icon, and most also set a title color. Success and the three
            // fingerprint types share one Rgb value. Error uses the value that UpdateMessage
            // reuses. Question keeps the layout's own title color.
            if (messageType.HasValue)
            {
                switch (messageType)
                {
                    case MessageType.Success:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(44, 161, 76));
                            imgValidationType.SetImageResource(Resource.Drawable.success_status);
                            break;
                        }
                    case MessageType.Error:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(222, 36, 36));
                            imgValidationType.SetImageResource(Resource.Drawable.error_status);
                            break;
                        }
                    case MessageType.Warning:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(255, 159, 86));
                            imgValidationType.SetImageResource(Resource.Drawable.warning_status);
                            break;
                        }

                    case MessageType.Question:
                        {
                            imgValidationType.SetImageResource(Resource.Drawable.help_icon);
                            break;
                        }

                    case MessageType.Fingerprint:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(44, 161, 76));
                            imgValidationType.SetImageResource(Resource.Drawable.msg_fingerprint);
                            break;
                        }
                    case MessageType.FingerprintError:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(44, 161, 76));
                            imgValidationType.SetImageResource(Resource.Drawable.fingerprint_fail);
                            break;
                        }
                    case MessageType.FingerprintSuccess:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(44, 161, 76));
                            imgValidationType.SetImageResource(Resource.Drawable.fingerprint_success);
                            break;
                        }
                    // Information has no case of its own, so it ends up here along with any other
                    // value. This path looks up the same icon view again as an ImageView and keeps
                    // it in the fingerprint field.
                    default:
                        {
                            this.txtTitle.SetTextColor(Color.Rgb(2, 136, 210));
                            fingerprint = view.FindViewById<ImageView>(Resource.Id.custMsgBox_MessageTypeIcon);
                            fingerprint.SetImageResource(Resource.Drawable.msg_information);
                            break;
                        }
                }
            }
            else
            {
                // A null messageType hides the icon completely.
                imgValidationType.Visibility = ViewStates.Gone;
            }

            // Assigned for every general box so that callers can read it. Its visibility then
            // follows showInputField.
            inputField = view.FindViewById<EditText>(Resource.Id.custMsgBox_inputField);
            if (showInputField)
            {
                view.FindViewById<EditText>(Resource.Id.custMsgBox_inputField).Visibility = ViewStates.Visible;
                inputField.Hint = "0.0";
                inputField.FindFocus();
                // SoftInput.StateVisible asks for the soft keyboard when the dialog window gets
                // focus. The hint shows 0.0 while the field is empty.
                dlgAlert.Window.SetSoftInputMode(SoftInput.StateVisible);

            }
            else
            {
                view.FindViewById<EditText>(Resource.Id.custMsgBox_inputField).Visibility = ViewStates.Gone;
            }
            
            if (showCancelButton)
            {
                // The cancel text comes from cancelButtonText, which defaults to null. The handler
                // clears input focus and then runs cancelEvent without dismissing, so cancelEvent
                // or a later Close has to close the dialog.
                this.btnCancel.Text = this.cancelButtonText;
                this.btnCancel.Click += (a, b) =>
                {
                    throttle.Execute(() =>
                    {
                        if (showInputField)
                        {
                            inputField.ClearFocus();
                        }
                        this.cancelEvent();
                    });
                };
            }
            else
            {
                this.btnCancel.Visibility = ViewStates.Gone;
            }

            if (showNeutralButton)
            {
                // With a neutral button, linearLayout1 gets match-parent width and a layout weight
                // of 3, and the neutral button is made visible.
                var p = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent,3);
                llPhoneNumbers.LayoutParameters = p;
                this.btnNeutral.Visibility = ViewStates.Visible;
                this.btnNeutral.Click += (a, b) =>
                {
                    throttle.Execute(() =>
                    {
                        if (showInputField)
                        {
                            inputField.ClearFocus();
                        }
                        this.neutralEvent();
                    });
                };
            }
            else
            {
                this.btnNeutral.Visibility = ViewStates.Gone;
            }

            if (showOkButton)
            {
                // okButtonText defaults to "OK". As with cancel and neutral, the handler runs
                // okEvent through the shared throttle and leaves closing the dialog to the
                // callback.
                this.btnOk.Text = this.okButtonText;
                this.btnOk.Click += (a, b) =>
                {
                    throttle.Execute(() =>
                    {
                        if (showInputField)
                        {
                            inputField.ClearFocus();
                        }
                        this.okEvent();
                    });
                };
            }
            else
            {
                this.btnOk.Visibility = ViewStates.Gone;
            }

            //hide the button row when neither the ok nor the cancel button is visible
            if (!showCancelButton && !showOkButton)
            {
                var buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.btnLayout);
                buttonLayout.SetPadding(0, 40, 0, 40);
                buttonLayout.SetBackgroundResource(Resource.Drawable.timecard_edit_hours_btn_border);
                var buttonTopBorder = view.FindViewById<RelativeLayout>(Resource.Id.btnBottomLayout);
                var mainLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayout1);
                mainLayout.Visibility = ViewStates.Gone;
                buttonTopBorder.Visibility = ViewStates.Invisible;
            }

            // FontSetup reads txtTitle, the buttons and txtMessage, so it has to run after those
            // views are looked up above.
            FontSetup();

            dlgAlert.SetContentView(view);
            dlgAlert.Window.DecorView.Top = 100;

        }


        /// <summary>
        /// Applies the medium Cera face to the title and the regular Cera face to ok, cancel,
        /// saveAndClose and the message. Those fields are assigned only in CreatePopup, which is
        /// why it is called from there alone.
        /// </summary>
        private void FontSetup()
        {
            this.txtTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this.btnOk.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.saveAndClose.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.txtMessage.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public virtual void Close()
        {
            // Can be overridden. Both flags are cleared here even if the dialog was already
            // dismissed by its close button.
            UITools.SafelyDismissDialog(_context, dlgAlert);
            IsShowing = false;
            fingerprintPopupShowing = false;
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public void Show()
        {
            // If the activity is finishing, nothing is shown and both flags keep their previous
            // values. Otherwise the dialog shows and both flags become true.
            if (!this._context.IsFinishing)
            {
                this.dlgAlert.Show();
                this.IsShowing = true;
                // fingerprintPopupShowing is static, so every box of every message type sets and
                // clears the same shared value.
                fingerprintPopupShowing = true;
            }
        }

        /// <summary>
        /// Updates the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void UpdateMessage(string message)
        {
            // Switches an already built general box to the failure look: the Error title color,
            // the fingerprint_fail icon and new HTML text. txtTitle is set only by CreatePopup,
            // and the icon and message are found by id through dlgAlert, so the box must come from
            // the general constructor.
            this.txtTitle.SetTextColor(Color.Rgb(222, 36, 36));
            var fingerprint = dlgAlert.FindViewById<ImageView>(Resource.Id.custMsgBox_MessageTypeIcon);
            fingerprint.SetImageResource(Resource.Drawable.fingerprint_fail);
            var msg = dlgAlert.FindViewById<TextView>(Resource.Id.custMsgBox_Message);
            msg.TextFormatted = global::Android.Text.Html.FromHtml(message);
        }
    }
}
