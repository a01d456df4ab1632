/*
 * Shows one punch's stored image from the time card web service, with a caption passed in by the
 * caller. OnCreate reads "PunchID" and "ImageString" from the intent, sets the caption and fonts,
 * and queues GetImage on the thread pool so the network call stays off the UI thread. GetImage
 * downloads the bytes and decodes them on that worker thread. It then posts back to the UI thread
 * to hide the progress bar and show the bitmap.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using WebService;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;


namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "PunchImage", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class PunchImage : Activity
    {
        private MyTimeCardService _timeCardService;    
        private Guid? PunchID;

        /// <summary>
        /// Runs on a thread-pool thread. The service is created on first use and reused by later
        /// calls on the same activity.
        /// </summary>
        private void GetImage()
        {
            if (_timeCardService == null)
            {
                _timeCardService = new MyTimeCardService();
            }

            byte[] image;
            try
            {
                // The cast needs PunchID to hold a value; OnCreate queues this method only after
                // parsing it from the intent.
                image = _timeCardService.GetPunchImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, (Guid)PunchID);
            }
            catch (Exception)
            {
                // A failed call leaves the progress bar visible and nothing is shown.
                return;
            }

            // A null result returns without touching the UI, leaving the progress bar showing as
            // in the failure case.
            if (image != null)
            {
                // Build the Bitmap
                var bmp = BitmapFactory.DecodeByteArray(image, 0, image.Length);

                // Display it on the ImageView
                RunOnUiThread(() =>
                {
                    var imgv = FindViewById<ImageView>(Resource.Id.PunchImage);
                    var pbPunchImage = FindViewById<ProgressBar>(Resource.Id.pbimgPunchImage);
                    pbPunchImage.Visibility = ViewStates.Gone;
                    imgv.SetImageBitmap(bmp);
                });
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MyTimePunchImage);
            var backButton = FindViewById<Button>(Resource.Id.imgBackToPunch);
            var titleTextView = FindViewById<TextView>(Resource.Id.imgTitle);
            var punchImage = FindViewById<TextView>(Resource.Id.punchImage);

            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            titleTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            punchImage.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            backButton.Click += delegate { Helper.Debounce(this.Finish, 350); };

            //Get the image string and image id
            PunchID = Guid.Parse(this.Intent.GetStringExtra("PunchID"));
            String imageString = Intent.GetStringExtra("ImageString");
            punchImage.Text = imageString;
            
            if (PunchID != null)
            {
                ThreadPool.QueueUserWorkItem(o => GetImage());
            }
        }
    }
}
