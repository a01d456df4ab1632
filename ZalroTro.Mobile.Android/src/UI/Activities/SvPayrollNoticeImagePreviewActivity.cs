using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using Org.Json;
using Task = System.Threading.Tasks.Task;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "SvPayrollNoticeImagePreviewActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class SvPayrollNoticeImagePreviewActivity : Activity
    {
        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SvImagePreviewLayout);

            //Get the data or other information for the correct image selected
            byte[] image = SvPayrollNoticeDetailsActivity.image;
            // BitmapFactory returns null for bytes it cannot decode, and the view then shows no
            // image.
            Bitmap decodedBitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length);

            //Setup ImageView within Layout
            var imageView = FindViewById<ImageView>(Resource.Id.SvimagePreviewLayout_ImageView);
            ImageButton cameraBtn = FindViewById<ImageButton>(Resource.Id.SvpimagePreviewLayout_BackButton);
            TextView header = FindViewById<TextView>(Resource.Id.SvimagePreviewLayout_PreviewHeaderTV);
            Button done = FindViewById<Button>(Resource.Id.SvimagePreviewLayout_DoneButton);



            //Set the headertext to "Preview" from "Approve"
            header.Text = "Preview";

            //Format the image view to stay a constant size. Also remove the camera button
            header.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            done.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // The back button is hidden, so Done and the system back key are the ways to close the
            // preview.
            cameraBtn.Visibility = ViewStates.Gone;
            imageView.SetImageBitmap(decodedBitmap);

            //Button click listeners
            done.Click += (a, b) => { Helper.Debounce(() => { Finish(); }); };
        }
    }
}
