using System;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// The single job-site tracking row: the site's fence, the signed-in user (password encrypted
    /// with SimpleAES) and the progress of reporting a departure.
    /// </summary>
    public class JobLocationTrackingModel
    {
        public DateTime TimeOfTrackingStart { get; set; }
        public int CheckFrequency { get; set; }
        public string JobCoordinates { get; set; }
        public double Perimeter { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UserType { get; set; }
        public int EmployeeID { get; set; }
        public bool LeftPerimeter { get; set; }
        public DateTime TimeOfLocationChange { get; set; }
        public string CoordinatesOfLocationChange { get; set; }
        public string GeocodedAddress { get; set; }
        public bool NotifiedAdmin { get; set; }
        public bool NotifiedUser { get; set; }
        public int LocationChangeActionEnum { get; set; }
    }
}
