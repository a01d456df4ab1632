// Stand-in for Google Play services (Android.Gms.*): maps hold their markers and camera and draw nothing; sign-in finds no account.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Maps.Model;
using Android.Views;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
        public Api(string name) { Name = name; }
        public string Name { get; }
    }

    public class PendingResult : Java.Lang.Object { }

    /// <summary>A result that may already be there; sign-in here never has one.</summary>
    public class OptionalPendingResult : PendingResult { }

    public class GoogleApiClient : Java.Lang.Object
    {
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Connected at once in this stub, unlike Play services, where Connect only starts an
        /// asynchronous connection and IsConnected turns true later, once it has succeeded.
        /// </summary>
        public void Connect() => IsConnected = true;

        public void Disconnect() => IsConnected = false;

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }

            /// <summary>No Google service is reachable, so the api and its options change nothing.</summary>
            public Builder AddApi(Api api, Java.Lang.Object options) => this;

            public GoogleApiClient Build() => new GoogleApiClient();
        }
    }
}

namespace Android.Gms.Auth
{
    public static class GoogleAuthUtil
    {
        public const string GoogleAccountType = "com.google";
    }
}

namespace Android.Gms.Auth.Api
{
    public static class Auth
    {
        public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api("Auth.GOOGLE_SIGN_IN_API");
        public static readonly IGoogleSignInApi GoogleSignInApi = new GoogleSignInApiImpl();

        sealed class GoogleSignInApiImpl : Java.Lang.Object, IGoogleSignInApi
        {
            public Intent GetSignInIntent(GoogleApiClient client) => new Intent(GoogleSignInActivityAction);

            /// <summary>
            /// Ignores the intent's data and always gives a result with a null account, unlike Play
            /// services, which reads the result the sign-in screen returned.
            /// </summary>
            public GoogleSignInResult GetSignInResultFromIntent(Intent data) => new GoogleSignInResult(null);

            public PendingResult SignOut(GoogleApiClient client) => new PendingResult();

            public OptionalPendingResult SilentSignIn(GoogleApiClient client) => new OptionalPendingResult();
        }

        /// <summary>The action of the intent that would open Google's account picker.</summary>
        public const string GoogleSignInActivityAction = "com.google.android.gms.auth.GOOGLE_SIGN_IN";
    }

    public interface IGoogleSignInApi : Runtime.IJavaObject
    {
        Intent GetSignInIntent(GoogleApiClient client);
        GoogleSignInResult GetSignInResultFromIntent(Intent data);
        PendingResult SignOut(GoogleApiClient client);
        OptionalPendingResult SilentSignIn(GoogleApiClient client);
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInAccount : Java.Lang.Object
    {
        public string Email { get; set; }
        public string Id { get; set; }
    }

    /// <summary>The outcome of a sign-in: no account is ever found here.</summary>
    public class GoogleSignInResult : Java.Lang.Object
    {
        public GoogleSignInResult(GoogleSignInAccount account) { SignInAccount = account; }
        public GoogleSignInAccount SignInAccount { get; }
    }

    public class GoogleSignInOptions : Java.Lang.Object
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();

        public bool RequestsEmail { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly GoogleSignInOptions options = new GoogleSignInOptions();

            public Builder(GoogleSignInOptions from) { options.RequestsEmail = from?.RequestsEmail ?? false; }

            public Builder RequestEmail()
            {
                options.RequestsEmail = true;
                return this;
            }

            public GoogleSignInOptions Build() => options;
        }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener : Runtime.IJavaObject { }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position) { Position = position; }
        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition position) => new CameraUpdate(position);
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    /// <summary>A map that keeps its markers, camera and settings; nothing is drawn.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        public interface IInfoWindowAdapter : Runtime.IJavaObject
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public readonly List<Marker> Markers = new List<Marker>();

        public int MapType { get; set; } = MapTypeNormal;
        public UiSettings UiSettings { get; } = new UiSettings();
        public CameraPosition CameraPosition { get; private set; }
        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker("m" + Markers.Count, options);
            Markers.Add(marker);
            return marker;
        }

        public void Clear() => Markers.Clear();

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Position;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;
    }

    /// <summary>The map's fragment; the map is handed over on the UI queue.</summary>
    public class MapFragment : Fragment
    {
        GoogleMap map;

        public static MapFragment NewInstance() => new MapFragment();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            AndroidHost.Post(() => callback.OnMapReady(map ?? (map = new GoogleMap())));
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId) { ResourceId = resourceId; }
        internal int ResourceId { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        /// <summary>
        /// The options' Icon is not kept, so a marker here has no icon, whereas on a real map the
        /// icon set through the options is drawn.
        /// </summary>
        internal Marker(string id, MarkerOptions options)
        {
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        /// <summary>
        /// Only sets the flag; unlike the real map, it never calls the info window adapter set on
        /// the map and shows nothing.
        /// </summary>
        public void ShowInfoWindow() => IsInfoWindowShown = true;
    }

    public class CameraPosition : Java.Lang.Object
    {
        CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }

        public static Builder InvokeBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            LatLng target;
            float zoom;

            public Builder Target(LatLng target) { this.target = target; return this; }
            public Builder Zoom(float zoom) { this.zoom = zoom; return this; }
            public CameraPosition Build() => new CameraPosition(target, zoom);
        }
    }
}
