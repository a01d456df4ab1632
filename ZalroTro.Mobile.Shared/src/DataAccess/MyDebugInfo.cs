using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// One debug log entry; Val holds the JSON payload.
    /// </summary>
    public class MyDebugInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTimeOffset Created { get; set; }
        public string Cat { get; set; }
        public string Key { get; set; }
        public string Val { get; set; }
    }
}
