/*
 * Supplies the two functions a Telerik list uses to arrange benefit plans. One maps each item to
 * its PlanType as the group key, and the other orders two items by comparing their PlanType
 * values.
 */
using System;
using Android.Runtime;
using Com.Telerik.Android.Common;
using ZalroTro.Mobile.Android.UI.Tools;
using Java.Lang;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class BenefitsGroupDescriptor : Java.Lang.Object, IFunction
    {
        #region IFunction implementation

        public Java.Lang.Object Apply(Java.Lang.Object item)
        {
            // Items must be BenefitPlanEmployeeJavaObj instances, and the int PlanType is
            // converted to a Java object to serve as the key.
            return ((BenefitPlanEmployeeJavaObj)item).PlanType;
        }
        #endregion
    }

    public class BenefitsSortGroupDescriptor : Java.Lang.Object, IFunction2
    {
        public Java.Lang.Object Apply(Java.Lang.Object item, Java.Lang.Object item2)
        {
            // Returns the sign of the comparison. For example, PlanType 1 against 3 gives a
            // negative result, so the lower plan type sorts first.
            return ((BenefitPlanEmployeeJavaObj)item).PlanType.CompareTo(((BenefitPlanEmployeeJavaObj)item2).PlanType);
        }
    }
}
