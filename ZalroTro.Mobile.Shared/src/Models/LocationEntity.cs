namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// Where a punch was made, as stored in the punch details JSON.
    /// </summary>
    public class LocationEntity
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address { get; set; }
    }
}
