// Stand-in for the Android support library (Android.Support.V4: Content, Graphics.Drawable, Hardware.Fingerprint, OS, View): helpers that defer to the platform stand-in; fingerprint hardware is absent.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);

        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }

    /// <summary>Shares an app file under a content authority; here the uri names the file itself.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
    }
}

namespace Android.Support.V4.Content.Res
{
    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id, theme);
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public class RoundedBitmapDrawable : BitmapDrawable
    {
        internal RoundedBitmapDrawable(Resources res, Bitmap bitmap) : base(res, bitmap) { }

        /// <summary>
        /// Circular and CornerRadius are only stored and drawing stays that of BitmapDrawable,
        /// unlike the real drawable, which clips the bitmap to a circle or rounded corners.
        /// </summary>
        public bool Circular { get; set; }
        public float CornerRadius { get; set; }
    }

    public static class RoundedBitmapDrawableFactory
    {
        public static RoundedBitmapDrawable Create(Resources res, Bitmap bitmap) => new RoundedBitmapDrawable(res, bitmap);
    }
}

namespace Android.Support.V4.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;
    }
}

namespace Android.Support.V4.Hardware.Fingerprint
{
    /// <summary>The device has no fingerprint hardware: nothing is detected, enrolled or authenticated.</summary>
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        FingerprintManagerCompat() { }

        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => false;
        public bool HasEnrolledFingerprints => false;

        /// <summary>
        /// The body is empty, so no callback method is ever called and the signal is not read,
        /// unlike the real manager, which reports to the callback.
        /// </summary>
        public void Authenticate(CryptoObject crypto, int flags, V4.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler) { }

        public class CryptoObject : Java.Lang.Object { }

        public class AuthenticationResult : Java.Lang.Object
        {
            public CryptoObject CryptoObject { get; }
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString) { }
            public virtual void OnAuthenticationFailed() { }
            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString) { }
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class AbsSavedState : Java.Lang.Object { }
}
