/*
 * Supplies the contents of map marker info windows for employees. The marker title is matched
 * against each pin's "LastName, FirstName", and the popup shows the name, an In or Out status line
 * and, once loaded, the punch photo. Photos are fetched by GUID through ApiProxy and cached per
 * GUID. When one arrives, the info window is shown again; this calls GetInfoContents anew, which
 * now finds the cached bitmap. GetInfoWindow returns null, so the map keeps its default frame
 * around these contents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Maps;
using Android.Graphics;
using Android.Gms.Maps.Model;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class MarkerPopupAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        private readonly Dictionary<string, LiveStatusEntry> pinData;
        private ImageView punchImage;
        private LayoutInflater layout;
        private Activity mActivity;

        /// <summary>
        /// GUID of the photo for the popup being built; GetImageAsync reads it before its first
        /// await, so each request uses the value set just before the call.
        /// </summary>
        private System.Guid? imageGUID;
        /// <summary>
        /// Written only on the UI thread and never pruned; keyed by photo GUID.
        /// </summary>
        private readonly Dictionary<System.Guid, Bitmap> imageCache = new Dictionary<System.Guid, Bitmap>();

        public MarkerPopupAdapter(Activity mActivity, LayoutInflater layout, Dictionary<string, LiveStatusEntry> pinData)
        {
            this.layout = layout;
            this.pinData = pinData;
            this.mActivity = mActivity;
        }

        public View GetInfoContents(Marker marker)
        {
            View customPopup = layout.Inflate(Resource.Layout.appearinpopup_notext, null);

            Helper.ActionWrapper(mActivity, () =>
                {
                    punchImage = customPopup.FindViewById<ImageView>(Resource.Id.punchImage);
                    var transName = customPopup.FindViewById<TextView>(Resource.Id.transName);
                    var status = customPopup.FindViewById<TextView>(Resource.Id.status);
                    transName.Text = marker.Title;
                    // The first entry whose formatted name equals the title wins; if none matches,
                    // First throws and the setup stops there.
                    var selected = pinData.Where(a => (a.Value.LastName + ", " + a.Value.FirstName).Equals(marker.Title)).First();

                    imageGUID = selected.Value.CapturedPhoto;

                    // The photo must be ready before the view is returned and rendered, so it is
                    // loaded in the background and the info window is shown again once it arrives.
                    Bitmap cachedImage = null;
                    // A fetch starts only on a cache miss, and each render before the photo
                    // arrives starts another one. A failed or null result is dropped, leaving the
                    // popup without a photo.
                    if (imageGUID != null && !imageCache.TryGetValue((System.Guid)imageGUID, out cachedImage))
                    {
                        var guid = (System.Guid)imageGUID;
                        GetImageAsync().ContinueWith(t =>
                        {
                            if (t.Status == TaskStatus.RanToCompletion && t.Result != null)
                            {
                                mActivity.RunOnUiThread(() =>
                                {
                                    imageCache[guid] = t.Result;
                                    // Re-shown only if the window is still open, so a closed popup
                                    // stays closed.
                                    if (marker.IsInfoWindowShown)
                                    {
                                        marker.ShowInfoWindow();
                                    }
                                });
                            }
                        });
                    }

                    if (cachedImage != null)
                    {
                        var dr = RoundedBitmapDrawableFactory.Create(mActivity.Resources,cachedImage);
                        dr.Circular = true;

                        punchImage.Visibility = ViewStates.Visible;
                        punchImage.SetImageDrawable(dr);
                        punchImage.SetScaleType(ImageView.ScaleType.FitXy);
                    }

                    // Only the exact string In is shown as In, in green; any other status is shown
                    // as Out, in blue.
                    if (selected.Value.LiveStatus.Equals("In"))
                    {
                        status.SetTextColor(Color.ParseColor("#2CA14C"));
                        status.Text = "In: " + marker.Snippet;
                    }
                    else
                    {
                        status.SetTextColor(Color.ParseColor("#0288D2"));
                        status.Text = "Out since " + marker.Snippet;
                    }
                    transName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    status.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                }
            );
            return customPopup;
        }

        public View GetInfoWindow(Marker marker)
        {
            return null;
        }

        private async Task<Bitmap> GetImageAsync()
        {
            EmployeePunchImageResponse image = null;
            Bitmap bmp = null;

            if (imageGUID != null)
            {
                image = await new ApiProxy().EmployeePunchImage_GetAsync((System.Guid)imageGUID).ConfigureAwait(false);
            }

            // Null when there is no GUID, no bytes, or bytes that BitmapFactory cannot decode.
            if (image?.PunchImageBytes != null)
            {
                bmp = BitmapFactory.DecodeByteArray(image.PunchImageBytes, 0, image.PunchImageBytes.Length);
            }

            return bmp;
        }

    }
}
