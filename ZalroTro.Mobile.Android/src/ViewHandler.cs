namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// How a detail screen opens, passed as an int extra; the values match the screens' own
    /// view type enums.
    /// </summary>
    public enum ViewHandler
    {
        View,
        Add,
        Update
    }
}
