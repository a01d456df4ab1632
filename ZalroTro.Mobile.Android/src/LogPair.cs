namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Two values logged together, as the screens pass them to CatchAndLog.
    /// </summary>
    public class LogPair<T1, T2>
    {
        public LogPair(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; }

        public T2 Item2 { get; }
    }
}
