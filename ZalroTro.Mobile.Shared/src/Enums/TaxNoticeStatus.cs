namespace ZalroTro.Mobile.Shared.Enums
{
    /// <summary>
    /// Fail is 2. Completed is 3.
    /// </summary>
    public enum TaxNoticeStatus
    {
        Uploaded = 0,
        InProcess = 1,
        Progress = InProcess,
        Completed = 3,
        Pending = Uploaded,
        Fail = 2,
        Pass = Completed
    }
}
