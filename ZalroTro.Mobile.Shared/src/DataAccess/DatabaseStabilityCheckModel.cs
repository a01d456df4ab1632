namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// Marker row: present once every table of the file has been read without error.
    /// </summary>
    public class DatabaseStabilityCheckModel
    {
        public bool IsStable { get; set; }
    }
}
