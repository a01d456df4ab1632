namespace ZalroTro.Mobile.Shared.Tools
{
    /// <summary>
    /// Imported statically by DataContext; debug entries are logged through DataContext.AddDebugRecord.
    /// </summary>
    public static class LocalDebugLog
    {
    }
}
