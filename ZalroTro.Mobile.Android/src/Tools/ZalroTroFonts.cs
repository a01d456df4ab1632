/*
 * Loads the app's bundled typefaces from the assets "fonts" folder by file name, one method per
 * face. There are three families: BebasNeue, Cera and CeraPro, the last with italics. Each method
 * uses the application context's assets, so no activity is needed. Every call reads the asset
 * again and returns a new Typeface. Nothing is cached, so a screen that sets many views, like
 * ForgotPasswordOverlay, creates one per call. Adding a face means adding an .otf under that
 * folder and a matching method.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;

namespace ZalroTro.Mobile.Android.Tools
{
    public class ZalroTroFonts
    {
        /* BebasNeue */
        public static Typeface BebasNeue()
        {
            // The path is relative to the assets root, so the file must sit at
            // assets/fonts/BebasNeue.otf.
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/BebasNeue.otf");
        }

        public static Typeface BebasNeueBold()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/BebasNeueBold.otf");
        }

        /* Cera */
        public static Typeface Cera()
        {
            // Cera is the face ForgotPasswordOverlay uses for its message, fields and buttons.
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/Cera.otf");
        }

        public static Typeface CeraBold()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraBold.otf");
        }

        public static Typeface CeraLight()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraLight.otf");
        }

        public static Typeface CeraMedium()
        {
            // CeraMedium is the face ForgotPasswordOverlay uses for its title.
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraMedium.otf");
        }

        /* CeraPro */
        public static Typeface CeraProBlack()
        {
            // The CeraPro faces pair each weight with an Italic variant, each loaded from its own
            // file.
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProBlack.otf");
        }

        public static Typeface CeraProBlackItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProBlackItalic.otf");
        }

        public static Typeface CeraProBold()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProBold.otf");
        }

        public static Typeface CeraProBoldItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProBoldItalic.otf");
        }

        public static Typeface CeraProLight()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProLight.otf");
        }

        public static Typeface CeraProLightItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProLightItalic.otf");
        }

        public static Typeface CeraProMedium()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProMedium.otf");
        }

        public static Typeface CeraProMediumItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProMediumItalic.otf");
        }

        public static Typeface CeraProRegular()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProRegular.otf");
        }

        public static Typeface CeraProRegularItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProRegularItalic.otf");
        }

        public static Typeface CeraProThin()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProThin.otf");
        }

        public static Typeface CeraProThinItalic()
        {
            return Typeface.CreateFromAsset(Application.Context.Assets, "fonts/CeraProThinItalic.otf");
        }
    }
}
