/*
 * Availability levels for scheduling, ordered 0 to 2 from Unavailable to Preferred, with display
 * labels.
 */
using System.ComponentModel;

namespace ZalroTro.Mobile.Shared.Enums
{
    public enum SchedulePreferredAvailabilityStatus
    {
        [Description("Unvailable")]
        Unavailable = 0,
        [Description("Available")]
        Available = 1,
        [Description("Preferred")]
        Preferred = 2
    }
}
