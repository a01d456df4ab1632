/*
 * Declares a public class in the background tasks namespace that has no members.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class LocationTrackingComplianceTask
    {
    }
}
