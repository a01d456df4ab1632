/*
 * Extension methods that step to the next or previous item of a list and wrap around at either
 * end.
 */
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android
{
    public static class CustomExtentionMethods
    {
        public static T Next<T>(this IList<T> list, T item)
        {
            // For three items, the item at index 2 gives 3, which equals Count and wraps to index
            // 0. An absent item gives -1 + 1 = 0, which is the first element.
            var nextIndex = list.IndexOf(item) + 1;
            if (nextIndex == list.Count)
            {
                return list[0];
            }
            return list[nextIndex];
        }

        public static T Previous<T>(this IList<T> list, T item)
        {
            // An absent item gives -2, which also wraps to the last element.
            var nextIndex = list.IndexOf(item) - 1;
            if (nextIndex < 0)
            {
                return list[list.Count - 1];
            }
            return list[nextIndex];
        }
    }
}
