/*
 * Three schedule kinds. Normal, Extended and Flexitime share values with Work, Absence and
 * NoSchedule.
 */
namespace ZalroTro.Mobile.Android
{
    public enum ScheduleType
    {
        Work,
        Absence,
        NoSchedule,
        Normal = Work,
        Extended = Absence,
        Flexitime = NoSchedule
    }
}
