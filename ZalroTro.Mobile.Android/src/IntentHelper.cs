/*
 * Turns an Android Intent or Bundle into plain .NET values, such as for the logs. Serializable on
 * an Intent builds an anonymous object from its action, categories, package, scheme, type and
 * converted extras. The Bundle overloads map each key to the result of bsc, which recurses into
 * nested bundles and sparse arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Support.V4.View;
using Android.Views;
using Android.Util;
using Android.Content;

namespace ZalroTro.Mobile.Android
{
    public static class IntentHelper
    {
        public static object Serializable(this Intent intent)
        {
            return new
            {
                action = intent.Action,
                categories = intent.Categories,
                package = intent.Package,
                scheme = intent.Scheme,
                type = intent.Type,
                extras = intent.Extras?.Serializable()
            };
        }
        /// <summary>
        /// The extras as plain .NET data for the logs; null when there are none.
        /// </summary>
        public static Dictionary<string, object> ObjectExtras(this Intent intent) => intent.Extras?.Serializable();

        public static Dictionary<string, object> ObjectExtras(this global::Android.OS.Bundle bundle) => bundle.Serializable();

        public static Dictionary<string, object> Serializable(this global::Android.OS.Bundle bundle)
        {
            // Each key in the bundle's key set becomes one dictionary entry, so keys are unique,
            // and every value passes through bsc.
            return bundle.KeySet().ToDictionary(key => key, key => bsc(bundle.Get(key)));
        }

        /// <summary>
        /// null stays null and Java strings become .NET strings. A SparseArray becomes a list of
        /// its converted values in index order, without its keys. A nested Bundle becomes a nested
        /// dictionary and a Java Boolean becomes a bool. Saved states, numbers and every other type
        /// become their ToString text, so the number 5 comes out as "5".
        /// </summary>
        internal static object bsc(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            else if (obj is Java.Lang.String)
            {
                return obj.ToString();
            }
            else
            {
                var sparse = obj as SparseArray;

                if (sparse != null)
                {
                    var list = new List<object>();
                    for (var i = 0; i < sparse.Size(); i++)
                    {
                        var nested = bsc(sparse.ValueAt(i));
                        list.Add(nested);
                    }
                    return list;
                }
                var bundle = obj as global::Android.OS.Bundle;
                if (bundle != null)
                {
                    return bundle.Serializable();
                }
                else if (obj is global::Android.Views.AbsSavedState)
                {
                    return obj.ToString();
                }
                else if (obj is Java.Lang.Number)
                {
                    return obj.ToString();
                }
                else if (obj is Java.Lang.Boolean)
                {
                    // Compares the text form, so "true" in any letter case gives true and any
                    // other text gives false.
                    return string.Equals(obj.ToString(), "true", StringComparison.InvariantCultureIgnoreCase);
                }
                else if (obj is global::Android.Support.V4.View.AbsSavedState)
                {
                    return obj.ToString();
                }
                return obj.ToString();
            }
        }
    }
}
