using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// How often and when a screen was last opened; one row per screen.
    /// </summary>
    public class AppProgressRecord
    {
        [PrimaryKey]
        public string Screen { get; set; }
        public int CountOpened { get; set; }
        public DateTime LastOpened { get; set; }
    }
}
