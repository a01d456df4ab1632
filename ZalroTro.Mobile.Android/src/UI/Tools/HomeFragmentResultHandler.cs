/*
 * Handles activity results for a home screen. A notification-screen result refreshes the
 * unread-alert badge, while camera and gallery results become a Bitmap rotated to its stored
 * orientation. HandleActivityResult builds that bitmap on the calling thread and then uploads it
 * from the thread pool. UploadImage crops the bitmap to 200 by 200, sends it to the web service as
 * Base64 PNG, fetches the stored image back and shows it as a circle in the profile view and in
 * LeftMenuListAdapter.userImageView. setImageSetTrue is called after each non-badge result, and
 * setUserImage receives the stored bytes.
 */
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Provider;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using WebService;
using Uri = Android.Net.Uri;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    class HomeFragmentResultHandler
    {
        private readonly Activity mActivity;
        private readonly View mView;
        private readonly Action setImageSetTrue;

        private readonly Action<byte[]> setUserImage;
        private int profileImageId;
        /// <summary>
        /// Set by each HandleActivityResult call before DoImageCaptureResponse reads it; a blank or
        /// null value sends capture results down the thumbnail path.
        /// </summary>
        private string tempFileName;

        public HomeFragmentResultHandler(Activity mActivity, View mView, Action setImageSetTrue,
            Action<byte[]> setUserImage, int profileImageId)
        {
            this.mActivity = mActivity;
            this.mView = mView;
            this.setImageSetTrue = setImageSetTrue;
            this.setUserImage = setUserImage;
            this.profileImageId = profileImageId;
        }

        /// <summary>
        /// Request codes compared with requestCode in HandleActivityResult; any other code leaves
        /// the image null, so only imgTemp is shown and setImageSetTrue called.
        /// </summary>
        public static int RequestImageCapture => 100;
        public static int RequestImageContent => 200;

        public static int RequestNotificationIcon => 675;

        public static void SetNotificationIcon(Activity mActivity, View mView)
        {
            // Runs through PushNotificationThrottle, a TrailingThrottle of 1.5 s. The count is
            // read and the badge set on the UI thread, and a count of zero or less uses Gone,
            // which frees the badge's layout space.
            PushNotificationThrottle.Execute(() =>
                mActivity.RunOnUiThread(() =>
                {
                    var count = DataContext.GetUnreadAlertCount(GlobalContext.UserName);

                    var notificationCount = mView.FindViewById<Button>(Resource.Id.notificationCount);
                    notificationCount.Text = $"{count}";
                    if (count > 0)
                        notificationCount.Visibility = ViewStates.Visible;
                    else
                        notificationCount.Visibility = ViewStates.Gone;
                }));
        }

        public void HandleActivityResult(int requestCode, Intent data, string tempFileName)
        {
            this.tempFileName = tempFileName;

            // Badge results return here, before any image handling or the setImageSetTrue call.
            if (requestCode == RequestNotificationIcon)
            {
                SetNotificationIcon(mActivity, mView);
                return;
            }

            Bitmap image = null;
            if (requestCode == RequestImageCapture)
                image = DoImageCaptureResponse(data);
            if (requestCode == RequestImageContent)
                image = DoImageContentResponse(data);

            // When the stored image comes back, UploadImage hides imgTemp again, so it covers the
            // view while the upload runs.
            var imgTemp = mView.FindViewById<ImageView>(Resource.Id.imgTemp);
            if (imgTemp != null)
                imgTemp.Visibility = ViewStates.Visible;

            // Upload and download are network calls, so they run on the thread pool instead of the
            // calling thread.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Helper.ActionWrapper(mActivity, () =>
                {
                    if (image != null)
                        UploadImage(image);
                }, null);
            });

            setImageSetTrue();
        }

        public static Bitmap GetRotatedImage(Bitmap image, Uri uri, Activity mActivity)
        {
            // Only 90, 180 and 270 add a rotation; other nonzero values still copy the bitmap with
            // an identity matrix. Example: a 4000 by 3000 photo with rotation 90 becomes 3000 by
            // 4000.
            var rotation = GetRotationForImage(mActivity, uri);
            if (rotation != 0)
            {
                var matrix = new Matrix();
                if (rotation == 90)
                    matrix.PostRotate(90);
                else if (rotation == 180)
                    matrix.PostRotate(180);
                else if (rotation == 270)
                    matrix.PostRotate(270);
                image = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);
            }
            return image;
        }

        /// <summary>
        /// When a screen last opened the camera for RequestImageCapture, in milliseconds since the
        /// epoch as the media store's datetaken; until one does, no photo is that new.
        /// </summary>
        public static long CameraOpenedMillis = long.MaxValue;

        /// <summary>
        /// Removes the file and MediaStore row of whichever external image taken since the camera
        /// was opened has the newest datetaken; older photos are never touched.
        /// </summary>
        private static void DeleteImageFromExternalContents(Activity mActivity)
        {
            var projection = new[] {"_id", "_data", "bucket_display_name", "datetaken", "mime_type"};
            var cursor = mActivity.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, projection, "datetaken >= ?", new[] { CameraOpenedMillis.ToString() }, $"datetaken DESC");

            // Sorting by datetaken descending makes the first row the newest match, and column 1
            // is _data, the file path. The file is deleted before the row, so a failed row delete
            // reaches only the console. A missing file leaves the row in place.
            if (cursor.MoveToFirst())
            {
                var filePath = cursor.GetString(1);
                var file = new Java.IO.File(filePath);
                if (file.Exists())
                {
                    file.Delete();
                    try
                    {
                        long id = cursor.GetLong(cursor.GetColumnIndexOrThrow("_id"));
                        var result = ContentUris.WithAppendedId(MediaStore.Images.Media.ExternalContentUri, id);
                        mActivity.ContentResolver.Delete(result, null, null);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// Only the three plain rotation tags map to degrees; Normal, mirrored, transposed and
        /// unknown values give 0.
        /// </summary>
        private static float ExifOrientationToDegrees(int exifOrientation)
        {
            if (exifOrientation == ExifInterface.OrientationRotate90)
                return 90;
            else if (exifOrientation == ExifInterface.OrientationRotate180)
                return 180;
            else if (exifOrientation == ExifInterface.OrientationRotate270)
                return 270;
            return 0;
        }

        private static int GetRotationForImage(Context context, Uri uri)
        {
            // Content URIs read MediaStore's orientation column, already in degrees; file URIs
            // read the EXIF tag with Normal as default. Other schemes, an empty cursor or an
            // IOException give 0.
            if (uri.Scheme.Equals("content"))
            {
                string[] projection = {"orientation"};
                var cursor = context.ContentResolver.Query(uri, projection, null, null, null);
                if (cursor.MoveToFirst())
                    return cursor.GetInt(0);
            }
            else if (uri.Scheme.Equals("file"))
            {
                try
                {
                    var exif = new ExifInterface(uri.Path);
                    int rotation = (int) ExifOrientationToDegrees(exif.GetAttributeInt(ExifInterface.TagOrientation,
                        (int) global::Android.Media.Orientation.Normal));
                    return rotation;
                }
                catch (IOException e)
                {
                    DataContext.SaveException("HomeFragmentResultHandler.GetRotationForImage", e);
                }
            }

            return 0;
        }

        private Bitmap DoImageCaptureResponse(Intent data)
        {
            Bitmap image;
            // Without a temp file, or on the device DeviceHelper checks for, the image is the
            // small bitmap in the intent's data extra, and the newest external image taken since
            // CameraOpenedMillis is removed. Otherwise the full photo is read from the temp file,
            // rotated by its EXIF tag, and the file deleted.
            if (string.IsNullOrWhiteSpace(tempFileName) || DeviceHelper.IsGalaxyS4AndRunningLollipop())
            {
                image = (Bitmap) data.Extras.Get("data");
                DeleteImageFromExternalContents(mActivity);
            }
            else
            {
                var uri = Uri.FromFile(new Java.IO.File(tempFileName));
                image = MediaStore.Images.Media.GetBitmap(mActivity.ContentResolver, uri);
                image = GetRotatedImage(image, uri, mActivity);
                System.IO.File.Delete(uri.Path);
            }

            return image;
        }

        private Bitmap DoImageContentResponse(Intent data)
        {
            // A failed rotation is logged and the unrotated picture kept; a failure in GetBitmap
            // itself is not caught here.
            var image = MediaStore.Images.Media.GetBitmap(mActivity.ContentResolver, data.Data);
            try
            {
                image = GetRotatedImage(image, data.Data, mActivity);
            }
            catch (Exception e)
            {
                DataContext.SaveException("HomeFragmentResultHandler.DoImageContentResponse", e);
            }

            return image;
        }

        private void UploadImage(Bitmap image)
        {
            // Scaled to 200 by 200 with CROP logic before encoding; PNG is lossless, so the
            // quality of 100 has no effect.
            image = ImageHelper.CreateScaledBitmap(image, 200, 200, ImageHelper.ScalingLogic.CROP);

            string temp = "";
            using (var stream = new MemoryStream())
            {
                image.Compress(Bitmap.CompressFormat.Png, 100, stream);
                var bytes = stream.ToArray();
                temp = Convert.ToBase64String(bytes);
            }

            var ws = new MyTimeCardService();
            ws.UploadUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, temp);
            image.Recycle();
            image = null;

            // The stored image is fetched back so the views show what the server kept; a null
            // result shows nothing and leaves imgTemp visible.
            var imageDataBytes = ws.GetUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            if (imageDataBytes != null)
            {
                setUserImage?.Invoke(imageDataBytes);

                Bitmap bmp = BitmapFactory.DecodeByteArray(imageDataBytes, 0, imageDataBytes.Length);
                mActivity.RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(mActivity, () =>
                        {
                            var iv = mView.FindViewById<ImageView>(Resource.Id.imgTemp);
                            if (iv != null)
                                iv.Visibility = ViewStates.Gone;
                            var rounderdIV = mView.FindViewById<ImageView>(profileImageId);

                            global::Android.Content.Res.Resources res = this.mActivity.Resources;
                            // Each view gets its own drawable; dr also gets a corner radius of
                            // half the longer side, for example 100 for a 200 by 200 image, on top
                            // of Circular.
                            RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(res, bmp);
                            RoundedBitmapDrawable dr2 = RoundedBitmapDrawableFactory.Create(res, bmp);
                            dr.CornerRadius = Math.Max(bmp.Width, bmp.Height)/2.0f;
                            dr.Circular = true;
                            dr2.Circular = true;

                            rounderdIV.SetImageDrawable(dr);
                            rounderdIV.SetScaleType(ImageView.ScaleType.FitXy);

                            LeftMenuListAdapter.userImageView.SetImageDrawable(dr2);
                            LeftMenuListAdapter.userImageView.SetScaleType(ImageView.ScaleType.FitXy);
                        },
                        null
                    );
                });
            }
        }

        /// <summary>
        /// Static, so every handler and every SetNotificationIcon call share one 1.5 s throttle.
        /// </summary>
        private static TrailingThrottle PushNotificationThrottle = new TrailingThrottle(TimeSpan.FromSeconds(1.5));
    }
}
