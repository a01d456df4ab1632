using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// A push notification kept for the user's alert list.
    /// </summary>
    public class AlertRecord
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string UserName { get; set; }
        public DateTime TimeStamp { get; set; }
        public int AlertType { get; set; }
        public bool Read { get; set; }
    }
}
