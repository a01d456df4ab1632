namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Kinds of rows in a day's time list: the in (Normal) and out (TimeOut) punches as the punch
    /// services number them, and the schedule rows shown beside them. 4 is the transfer punch.
    /// </summary>
    public enum punchTypeEnum
    {
        Normal = 0,
        TimeOut = 1,
        Shift = 2,
        Work = 3,
        Absence = 5
    }
}
