using SQLite;

namespace ZalroTro.Mobile.Shared.Tools
{
    // 0 indicates that it has not been set
    public enum PossibleDelayedResult { Invalid = 0, EarlyEqual, LateEqual, SuccessfulChange };
}
