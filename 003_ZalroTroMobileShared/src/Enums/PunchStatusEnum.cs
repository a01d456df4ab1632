namespace ZalroTro.Mobile.Shared.Enums
{
    /// <summary>
    /// None (0) means no punch recorded.
    /// </summary>
    public enum PunchStatusEnum
    {
        None = 0,
        In = 1,
        Out = 2
    }
}
