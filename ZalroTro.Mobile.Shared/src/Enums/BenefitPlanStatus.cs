/*
 * States of an employee's benefit plan, with display labels; the default value 0 is Started.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum BenefitPlanStatus
    {
        [Description("Started")]
        Started = 0,
        [Description("Enrolled")]
        Enrolled = 1,
        [Description("Declined")]
        Declined = 2,
    }
}
