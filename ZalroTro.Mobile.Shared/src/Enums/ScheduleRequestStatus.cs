/*
 * Stages of a schedule request with explicit values 0 to 5, each labeled with the side that acted.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum ScheduleRequestStatus
    {
        [Description("Requested By Employee")]
        Requested = 0,
        [Description("Accepted By Employee")]
        Pending = 1,
        [Description("Approved By Supervisor")]
        Approved = 2,
        [Description("Declined By Employee")]
        DeclinedByEmployee = 3,
        [Description("Declined By Supervisor")]
        DeclinedBySupervisor = 4,
        [Description("Closed By Supervisor")]
        ClosedBySupervisor = 5,
        /// <summary>
        /// Denied has no Description of its own. Since it equals 3, a lookup that goes through the
        /// value's name may land on either field.
        /// </summary>
        Denied = DeclinedByEmployee,
    }
}
