namespace ZalroTro.Mobile.Shared.Enums
{
    /// <summary>
    /// None (0) means no punch recorded.
    /// </summary>
    public enum PunchStatusEnum
    {
        None = 0,
        In = 1,
        Out = 2,
        // Other names the callers use for the same three states.
        UnKnown = None, ClockedIn = In, ClockedOut = Out, PunchedIn = In, PunchedOut = Out, punched_in = In, punched_out = Out
    }
}
