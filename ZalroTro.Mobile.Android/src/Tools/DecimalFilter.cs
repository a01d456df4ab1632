/*
 * Limits how many digits may follow the first '.' or ',' in an EditText, working as an Android
 * input filter. Returning null accepts the edit, and returning an empty string drops the inserted
 * text.
 */
using System.Runtime;
using System;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Android.Text;
using Android.App;

namespace ZalroTro.Mobile.Android.Tools
{
    public class DecimalFilter : Java.Lang.Object, IInputFilter
    {
        private int _decimalDigits;

        public DecimalFilter(int decimalDigits)
        {
            _decimalDigits = decimalDigits;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // Finds the first separator in the current text; without one, every edit is accepted.
            int dotPos = -1;
            int len = dest.Length();
            for (int i = 0; i < len; i++)
            {
                char c = dest.CharAt(i);
                if (c == '.' || c == ',')
                {
                    dotPos = i;
                    break;
                }
            }
            if (dotPos >= 0)
            {

                // protects against many dots. Example: "123.4.56.3009" 
                if (source.Equals(".") || source.Equals(","))
                {
                    return new Java.Lang.String(string.Empty);
                }

                // if the text is entered at before the dot
                if (dend <= dotPos)
                {
                    return null;
                }
                // len - dotPos counts the separator too, so with 2 decimal digits, typing after
                // 12.3 (4-2 = 2) is kept and typing after 12.34 (5-2 = 3) is dropped.
                if ((len - dotPos) > _decimalDigits)
                {
                    return new Java.Lang.String(string.Empty);
                }
            }

            return null;
        }
    }
}
