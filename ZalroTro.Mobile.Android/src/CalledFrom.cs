/*
 * Identifies which button led to a save, passed to IPayEntryDetail.PostSave.
 */
namespace ZalroTro.Mobile.Android
{
    public enum CalledFrom
    {
        SaveButton,
        NextButton,
        PreviusButton
    }
}
