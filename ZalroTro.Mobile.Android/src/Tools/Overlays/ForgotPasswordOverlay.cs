/*
 * Builds a full-screen, cancelable dialog from the forgot_password layout, with a company code
 * field, a user name field and three buttons. Fonts are applied to every text view. The caller
 * supplies the cancel and confirm actions and must call Show after construction. Submit only
 * dismisses the dialog. Cancel and confirm run the caller's actions, which must call Close
 * themselves if the dialog should go away. The two properties read and write the fields directly,
 * so values survive only while this view exists.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;

namespace ZalroTro.Mobile.Android.Tools.Overlays
{
    public class ForgotPasswordOverlay
    {
        Activity _context;
        View dialogView;
        Dialog forgotPasswordDialog;

        public ForgotPasswordOverlay(Activity context, Action cancelAction, Action confirmAction)
        {
            _context = context;

            // The transparent full-screen style gives the layout the whole window;
            // SetCancelable(true) lets back or an outside tap dismiss it without either action
            // running.
            forgotPasswordDialog = new Dialog(context, Resource.Style.AppTheme_Dialog_Fullscreen_Transparent);

            forgotPasswordDialog.SetCancelable(true);

            dialogView = context.LayoutInflater.Inflate(Resource.Layout.forgot_password, null);

            var title = dialogView.FindViewById<TextView>(Resource.Id.title);
            var message = dialogView.FindViewById<TextView>(Resource.Id.message);
            var txtCompanyCode = dialogView.FindViewById<EditText>(Resource.Id.txtCompanyCode);
            var txtUserName = dialogView.FindViewById<EditText>(Resource.Id.txtUserName);
            var btnSubmit = dialogView.FindViewById<Button>(Resource.Id.btnSubmit);
            var btnCancel = dialogView.FindViewById<Button>(Resource.Id.btnCancel);
            var btnConfirm = dialogView.FindViewById<Button>(Resource.Id.btnConfirm);

            title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            message.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtCompanyCode.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtUserName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnSubmit.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnConfirm.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // Each click is routed through Helper.Debounce with 350; submit's action dismisses
            // through the same helper Close uses.
            btnSubmit.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() => UI.Tools.UITools.SafelyDismissDialog(context, forgotPasswordDialog), 350);
            };

            // Cancel and confirm do not close the dialog here; closing is left to the supplied
            // action.
            btnCancel.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(cancelAction, 350);
            };

            btnConfirm.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(confirmAction, 350);
            };

            forgotPasswordDialog.SetContentView(dialogView);
            // The decor view's top is set after the content view is attached.
            forgotPasswordDialog.Window.DecorView.Top = 100;
        }
        /// <summary>
        /// Each access looks the field up again in dialogView instead of keeping a reference.
        /// </summary>
        public string CompanyCode
        {
            get => dialogView.FindViewById<EditText>(Resource.Id.txtCompanyCode).Text;
            set => dialogView.FindViewById<EditText>(Resource.Id.txtCompanyCode).Text = value;
        }
        public string UserName
        {
            get=> dialogView.FindViewById<EditText>(Resource.Id.txtUserName).Text;
            set => dialogView.FindViewById<EditText>(Resource.Id.txtUserName).Text = value;
        }
        public void Close()
        {
            UI.Tools.UITools.SafelyDismissDialog(_context, forgotPasswordDialog);
        }
        public void Show()
        {
            forgotPasswordDialog.Show();
        }
    }
}
