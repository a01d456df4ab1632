using System;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// The single cached clock status (a PunchStatusEnum value), with the UTC time it was taken
    /// and where it came from.
    /// </summary>
    public class PunchStatusRecord
    {
        public int PunchStatusEnum { get; set; }
        public DateTime TimeEntered { get; set; }
        public string Source { get; set; }
    }
}
