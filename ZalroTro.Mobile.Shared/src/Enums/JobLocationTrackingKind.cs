/*
 * Tracking modes. Both is its own value, 2, not Punch and Fencing combined as flags.
 */
namespace ZalroTro.Mobile.Shared.Enums
{
    public enum JobLocationTrackingKind
    {
        Punch       = 0,
        Fencing     = 1,
        Both        = 2,
    }
}
