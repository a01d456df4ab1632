using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Base library members the app uses from Xamarin.Android's class library that .NET
    /// Framework 4.8 does not have; each behaves as its Xamarin counterpart.
    /// </summary>
    public static class CompatExtensions
    {
        public static string[] Split(this string value, string separator, StringSplitOptions options = StringSplitOptions.None)
        {
            return value.Split(new[] { separator }, options);
        }

        public static string[] Split(this string value, char separator, StringSplitOptions options)
        {
            return value.Split(new[] { separator }, options);
        }

        public static bool TryPop<T>(this Stack<T> stack, out T result)
        {
            if (stack.Count == 0)
            {
                result = default(T);
                return false;
            }

            result = stack.Pop();
            return true;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
