namespace ZalroTro.Mobile.Shared.Enums
{
    /// <summary>
    /// LookupEntity.LookupType values; they match Presentation.Mobile.Enums.LookupType.
    /// </summary>
    public enum LookupEntityType
    {
        AbsencePolicy = 9,
    }
}
