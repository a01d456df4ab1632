namespace ZalroTro.Mobile.Shared.Resources
{
    /// <summary>
    /// Time card texts.
    /// </summary>
    public class TimeCardStrings
    {
        public static readonly string TotalPaidHours = "Total Paid Hours";
    }
}
