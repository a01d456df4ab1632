/*
 * Who a benefit covers, from the employee alone (0) to the whole family (3), each with a
 * Description label.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum BenefitCoverageType
    {
        [Description("Employee")]
        Employee = 0,
        [Description("Employee With Spouse")]
        EmployeeSpouse = 1,
        [Description("Employee With Child(ren)")]
        EmployeeChildren = 2,
        [Description("Family Plan")]
        Family = 3
    }
}
