namespace ZalroTro.Mobile.Shared.Tools
{
    /// <summary>
    /// Imported statically by DataContext; exceptions are logged through DataContext.SaveException.
    /// </summary>
    public static class LocalExceptionLog
    {
    }
}
