/*
 * Supplies the group key and group order for SystemTask items in a Telerik list: items are grouped
 * by their Completed flag, and groups are ordered by comparing those flags.
 */
using Com.Telerik.Android.Common;
using Java.Lang;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class SystemTaskGroupDescriptor : Java.Lang.Object, IFunction
    {
        public Java.Lang.Object Apply(Java.Lang.Object item)
        {
            return (Java.Lang.Object)((SystemTask)item).Completed;
        }
    }

    public class SystemTaskSortGroupDescriptor : Java.Lang.Object, IFunction2
    {
        public Java.Lang.Object Apply(Java.Lang.Object item, Java.Lang.Object item2)
        {
            // bool.CompareTo ranks false before true, so the not-completed group comes first.
            return ((SystemTask)item).Completed.CompareTo(((SystemTask)item2).Completed);
        }
    }
}
