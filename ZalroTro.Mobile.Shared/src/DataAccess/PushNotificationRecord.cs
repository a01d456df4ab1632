using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// The push device token registered for a user.
    /// </summary>
    public class PushNotificationRecord
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UserName { get; set; }
        public string DeviceID { get; set; }
        public bool Enabled { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
