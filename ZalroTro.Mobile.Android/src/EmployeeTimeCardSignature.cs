/*
 * Collects a handwritten signature in landscape and returns it to the calling activity as a Base64
 * PNG string. OnCreate styles the signature pad and wires two buttons. The camera button just
 * finishes. The submit image button goes through a throttle into OnSubmitButtonClick. That method
 * rejects a blank pad with an error box, or else renders, scales and encodes the drawing, sets it
 * as "Signature64" with Result.Ok and closes.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared.Tools;
using SignaturePad;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "EmployeeTimeCardSignature", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Landscape)]
    public class EmployeeTimeCardSignature : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.employee_timecard_signature);

            SignaturePadView signature = FindViewById<SignaturePadView>(Resource.Id.signature);
            signature.BackgroundColor = Color.Rgb(255, 255, 255);
            signature.StrokeColor = Color.Black;
            signature.StrokeWidth = 18;
            signature.Caption.Text =
                "By signing this Time Card, you acknowledge that your worked time has been accurately recorded for this pay period and that no other payment is owed to you.";
            signature.Caption.Gravity = GravityFlags.Center;
            signature.Caption.TextAlignment = TextAlignment.Center;
            signature.Caption.SetTextColor(Color.ParseColor("#373737"));

            var cameraButton = FindViewById<Button>(Resource.Id.cameraButton);
            // Finishing without SetResult gives the caller Android's default canceled result, so
            // no signature extra is returned.
            cameraButton.Click += delegate { Helper.Debounce(() => Finish(), 350); };

            var imgSubmit = FindViewById<ImageButton>(Resource.Id.imgSubmit);
            // One throttle is created per activity and captured by the click handler, so rapid
            // taps share its 450 window instead of each getting a fresh one.
            var submitButtonClickDebounce = new LeadingThrottle(450);

imgSubmit.Click += (o, e) => submitButtonClickDebounce.Execute(() => OnSubmitButtonClick(signature));
        }

        void OnSubmitButtonClick(SignaturePadView signature)
        {
            if (signature.IsBlank == true)
            {
                // Declared before construction so the OK callback can close the same box it
                // belongs to.
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, "Sign Error", "Please sign below.",
                    CustomMessageBox.MessageType.Error, false, true, false, null, "Ok", false, null, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return;
            }
            else
            {
                // The colors are passed explicitly, so the output is black strokes on white
                // whatever the pad's display settings are.
                Bitmap signatureBitmap = signature.GetImage(Color.Black, Color.White);
                var imageSignatureStr = "";

                using (var stream = new MemoryStream())
                {
                    // The capture is scaled to the 400 by 150 bounds before encoding, so the
                    // Base64 string carries the scaled image rather than the full pad.
                    signatureBitmap = ImageHelper.CreateScaledBitmap(signatureBitmap, 400, 150, ImageHelper.ScalingLogic.FIT);
                    // PNG is lossless, so the quality argument of 100 has no effect on the output.
                    signatureBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    var bytes = stream.ToArray();
                    imageSignatureStr = Convert.ToBase64String(bytes);
                }
                // Recycle comes only after ToArray has copied the encoded bytes, releasing the
                // bitmap's pixel memory before the activity closes.
                signatureBitmap.Recycle();
                signatureBitmap = null;
                var resultIntent = new Intent();
                resultIntent.PutExtra("Signature64", imageSignatureStr);

                SetResult(Result.Ok, resultIntent);
                Finish();
            }
        }
    }
}
