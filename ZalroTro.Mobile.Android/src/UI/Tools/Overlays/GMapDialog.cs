/*
 * Shows a job location in a dialog that holds an embedded Google map, a link that opens the
 * location in an external maps app, and an OK button that runs a caller action. The constructor
 * builds the view and wires the buttons, then starts map setup on a thread-pool thread.
 * InitializeGoogleMap finds the map fragment and requests the map on the UI thread. The GmapReady
 * callback then hands the map to OnGmapReady, which centres the camera and adds a marker. Close
 * dismisses the dialog, disposes the callback and removes the map fragment.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    public class GMapDialog
    {
        Activity context;
        Dialog dlgAlert;

        GoogleMap map;
        readonly JobAndCoords coordinates;
        GmapReady gmap;
        /// <summary>
        /// The field is volatile because InitializeGoogleMap writes it on a pool thread while Close
        /// reads it on the UI thread.
        /// </summary>
        volatile MapFragment mapFrag;

        bool isShowing { get; set; }

        public GMapDialog(Activity _context, JobAndCoords coordinates, Action okButtonAction)
        {
            context = _context;
            this.coordinates = coordinates;

            dlgAlert = new Dialog(context, Android.Resource.Style.ThemeTranslucentNoTitleBar);

            Helper.ActionWrapper(context, () =>
            {
                View view = context.LayoutInflater.Inflate(Resource.Layout.GoogleMapAlert, null);
                TextView tvAddress = view.FindViewById<TextView>(Resource.Id.tvAddress);
                Button okButton = view.FindViewById<Button>(Resource.Id.okButton);
                LinearLayout gmapLayout = view.FindViewById<LinearLayout>(Resource.Id.goToOnGoogleMaps);

                okButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
                tvAddress.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
                gmapLayout.Click += (a, b) => Helper.Debounce(() =>
                {
                    // Invariant culture keeps '.' as the decimal separator, so 51.5 becomes "51.5"
                    // and not "51,5", which would break the comma-separated geo URI. When a
                    // coordinate is null, the ?. yields null and that part of the URI is empty.
                    var lat = coordinates.Latitude?.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    var lng = coordinates.Longitude?.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    var geoUri = global::Android.Net.Uri.Parse("geo:" + lat + "," + lng);
                    var mapIntent = new Intent(Intent.ActionView, geoUri);
                    context.StartActivity(mapIntent);
                });

                okButton.Click += (a, b) => Helper.Debounce(okButtonAction);

                // Map initialisation runs off the UI thread. Exceptions raised there are saved
                // through DataContext.SaveException and are not rethrown from the pool thread.
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try {
                        InitializeGoogleMap();
                    }
                    catch (Exception e) {
                        DataContext.SaveException<Exception>("GMapDialog.GMapDialog", e);
                    }
                    
                });

                dlgAlert.SetContentView(view);
                dlgAlert.Window.DecorView.Top = 100;
            });
        }

        public void OnGmapReady(GoogleMap googleMap)
        {
            context.RunOnUiThread(() =>
            {
                map = googleMap;
                // Both Latitude and Longitude must have values here, because Nullable.Value throws
                // InvalidOperationException when one is empty.
                LatLng myPlace = new LatLng(coordinates.Latitude.Value, coordinates.Longitude.Value);

                if (myPlace != null)
                {
                    CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
                    builder.Target(myPlace);
                    // The camera is centred on the job coordinates at zoom 16, and MoveCamera
                    // jumps there without animation.
                    builder.Zoom(16);
                    CameraPosition cameraPosition = builder.Build();

                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);

                    map.MapType = GoogleMap.MapTypeNormal;
                    map.UiSettings.ZoomControlsEnabled = false;
                    map.UiSettings.CompassEnabled = true;
                    map.MoveCamera(cameraUpdate);

                    MarkerOptions markerOpt = new MarkerOptions();
                    markerOpt.SetPosition(myPlace);
                    markerOpt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Mipmap.FC_Glass));

                    map.AddMarker(markerOpt);
                }
            });
        }

        public virtual void Close()
        {
            UITools.SafelyDismissDialog(context, dlgAlert);
            isShowing = false;
            FragmentManager fm = context.FragmentManager;
            if(gmap!=null)gmap.Dispose();
            // The field is read once into a local, so the null check and the removal use the same
            // reference.
            MapFragment frag = mapFrag;
            if (frag != null) fm.BeginTransaction().Remove(frag).Commit();
        }

        public void Show()
        {
            if (!context.IsFinishing)
            {
                dlgAlert.Show();
                isShowing = true;
            }
        }

        private void InitializeGoogleMap()
        {
            MapsInitializer.Initialize(context);
            gmap = new GmapReady(OnGmapReady);
            // The fragment is looked up in the activity's FragmentManager by Resource.Id.map.
            // GetMapAsync must be called on the main thread, which is why the call is wrapped in
            // RunOnUiThread.
            mapFrag = context.FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
            context.RunOnUiThread(() =>
            {
                try
                {
                    mapFrag.GetMapAsync(gmap);
                }
                catch (Exception e) {
                    DataContext.SaveException<Exception>("GMapDialog.InitializeGoogleMap", e);
                }
            });
        }
    }
}
