/*
 * Application states. ApplyNow is -1, so the default value 0 means Pending.
 */
namespace ZalroTro.Mobile.Shared.Enums
{
    public enum AdvancePayEmployeeApplicationStatus
    {
        ApplyNow =  -1,
        Pending  =   0,
        Approved =   1,
        Declined =   2,
        OnHold   =   3,
    }
}
