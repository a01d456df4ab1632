/*
 * Plan tiers, each with a Description display name that differs from the member name, so show the
 * Description rather than ToString.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum PlanType
    {
        [Description("Time Attendance")]
        TimeCLock = 0,
        [Description("Core 360")]
        Payroll360 = 1,
        [Description("360 Plus")]
        Payroll360Plus = 2,
        [Description("Premium")]
        Payroll360Premium = 3,
        [Description("Payroll Starter")]
        PayrollStarter = 4
    }
}
