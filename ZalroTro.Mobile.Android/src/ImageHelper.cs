using System;
using Android.Graphics;
using Android.Widget;
using Android.App;
using System.IO;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Scales bitmaps for display, thumbnails and PNG upload. Callers own every bitmap returned.
    /// </summary>
    public class ImageHelper
    {
        public enum ScalingLogic
        {
            CROP,
            FIT
        }

        /*
         * Given the source rectangle you’d like to scale, and your destination rectangle, 
         * this method will calculate the scaled size that fits within your destination rectangle 
         * while respecting aspect ratio
         * */
        static Rect CalculateDstRect(int srcWidth, int srcHeight, int dstWidth, int dstHeight, ScalingLogic scalingLogic)
        {
            if (scalingLogic == ScalingLogic.FIT)
            {
                float srcAspect = (float)srcWidth / (float)srcHeight;
                float dstAspect = (float)dstWidth / (float)dstHeight;

                if (srcAspect > dstAspect)
                {
                    return new Rect(0, 0, dstWidth, (int)(dstWidth / srcAspect));
                }
                else
                {
                    return new Rect(0, 0, (int)(dstHeight * srcAspect), dstHeight);
                }
            }
            else
            {
                return new Rect(0, 0, dstWidth, dstHeight);
            }
        }

        /**
         * We use this to work out an appropriate sample size to help us to looad a low-res version of the bitmap
         */
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;
            
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return (int)inSampleSize;
        }

        /*
         * Given the bitmap size and View size this method calculates the bitmap sizes 
         * that is returned without distorting the image.
         * */

        /// <summary>
        /// Calculates the source rect.
        /// </summary>
        /// <returns>The source rect.</returns>
        /// <param name="srcWidth">Source width.</param>
        /// <param name="srcHeight">Source height.</param>
        /// <param name="dstWidth">Destination width.</param>
        /// <param name="dstHeight">Destination height.</param>
        /// <param name="scalingLogic">Scaling logic.</param>
        static Rect CalculateSrcRect(int srcWidth, int srcHeight, int dstWidth, int dstHeight, ScalingLogic scalingLogic)
        {
            if (scalingLogic == ScalingLogic.CROP)
            {
                float srcAspect = (float)srcWidth / (float)srcHeight;
                float dstAspect = (float)dstWidth / (float)dstHeight;

                if (srcAspect > dstAspect)
                {
                    int srcRectWidth = (int)(srcHeight * dstAspect);
                    int srcRectLeft = (srcWidth - srcRectWidth) / 2;
                    return new Rect(srcRectLeft, 0, srcRectLeft + srcRectWidth, srcHeight);
                }
                else
                {
                    int srcRectHeight = (int)(srcWidth / dstAspect);
                    int scrRectTop = (int)(srcHeight - srcRectHeight) / 2;
                    return new Rect(0, scrRectTop, srcWidth, scrRectTop + srcRectHeight);
                }
            }
            else
            {
                return new Rect(0, 0, srcWidth, srcHeight);
            }
        }

        /// <summary>
        /// Creates the scaled bitmap.
        /// </summary>
        /// <returns>The scaled bitmap.</returns>
        /// <param name="unscaledBitmap">Unscaled bitmap.</param>
        /// <param name="dstWidth">Dst width.</param>
        /// <param name="dstHeight">Dst height.</param>
        /// <param name="scalingLogic">Scaling logic.</param>
        public static Bitmap CreateScaledBitmap(Bitmap unscaledBitmap, int dstHeight, int dstWidth, ScalingLogic scalingLogic)
        {
            Rect srcRect = CalculateSrcRect(unscaledBitmap.Width, unscaledBitmap.Height, dstWidth, dstHeight, scalingLogic);
            Rect dstRect = CalculateDstRect(unscaledBitmap.Width, unscaledBitmap.Height, dstWidth, dstHeight, scalingLogic);
            Bitmap scaledBitmap = Bitmap.CreateBitmap(dstRect.Width(), dstRect.Height(), Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(scaledBitmap);
            canvas.DrawBitmap(unscaledBitmap, srcRect, dstRect, new Paint(PaintFlags.FilterBitmap));
            return scaledBitmap;
        }

        public static async Task<Bitmap> LoadScaledDownBitmapForDisplayAsync(byte[] imageBytes, int reqWidth, int reqHeight)
        {
            // This decodes at full size with no sample size. After ConfigureAwait(false) the rest
            // may run off the UI thread. It returns null when the bytes do not decode. The
            // full-size bitmap is disposed once the scaled copy exists.
            using (Bitmap bm = await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length).ConfigureAwait(false))
            {
                if (bm == null)
                {
                    return null;
                }

                return ImageHelper.CreateScaledBitmap(bm, reqHeight, reqWidth, ScalingLogic.FIT);
            }
        }


        public static byte[] BitmapToByteArray(Activity activity, Bitmap _bitmap)
        {
            var display = activity.WindowManager.DefaultDisplay;
            var point = new Point();
            display.GetSize(point);
            int width = point.X;
            int height = point.Y;
            Bitmap scaledbitmap = ImageHelper.CreateScaledBitmap(_bitmap, height, width, ScalingLogic.FIT);

            byte[] byteArray = null;
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality value of 100 has no effect.
                scaledbitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                byteArray = stream.ToArray();
            }
            return byteArray;
        }

        public static Bitmap ByteArrayToBitmap(byte[] data)
        {
            return BitmapFactory.DecodeByteArray(data, 0, data.Length);
        }

        /**
    * Setting bitmap to the _imageView | saving _imageView to image in application folder | Return image in stream(bytes) for send it to server
    */
        public static byte[] SetImageBitmap(Activity activity, Bitmap _bitmap, ImageView imageView, Action action = null)
        {
            var thumbnail = ImageHelper.CreateThumbnail(activity, _bitmap, 200);
            byte[] byteArray = ImageHelper.BitmapToByteArray(activity, _bitmap);

            if (_bitmap != null)
                if (!_bitmap.IsRecycled)
                {
                    _bitmap.Recycle();
                    _bitmap.Dispose();
                    _bitmap = null;
                    System.GC.Collect();
                }


            // The ImageView is updated on the UI thread, so this method can be called from a
            // worker thread. action runs after the image is set.
            activity.RunOnUiThread(() =>
            {
                imageView.SetImageBitmap(thumbnail);
                imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                action?.Invoke();
            });

            return byteArray;
        }

        /**
        * This function creates a smaller bitmap from the given bitmap, sized by the given width and the screen's aspect ratio
        */
        private static Bitmap CreateThumbnail(Activity activity, Bitmap bitmap, int width)
        {
            var display = activity.WindowManager.DefaultDisplay;
            var point = new Point();
            display.GetSize(point);
            // Multiplying before dividing keeps precision in integer math. For example, a
            // 1080x1920 screen with width 200 gives 384000 / 1080 = 355.
            int newHeight = point.Y * width / point.X;
            return ImageHelper.CreateScaledBitmap(bitmap, newHeight, width, ScalingLogic.FIT);
        }

        public static byte[] Base64ToByteArray(string base64Image)
        {
            // Throws FormatException for text that is not valid base64.
            return System.Convert.FromBase64String(base64Image);
        }

        private static async Task<BitmapFactory.Options> GetBitmapOptionsOfImage(byte[] imageBytes)
        {
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            Bitmap result = await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length, options);
            return options;
        }
    }
}
