/*
 * Row type for the SQLite library, keyed on Id.
 */
using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.Models
{
    public class SystemRecord
    {
        public string AppName { get; set; }
        /// <summary>
        /// The nullable fields may stay null in stored rows.
        /// </summary>
        public int? EmployeeID { get; set; }
        public DateTime? Entered { get; set; }
        [PrimaryKey]
        public int Id { get; set; }
        public DateTime? LastUpdate { get; set; }
        public string UserName { get; set; }
        public string UserType { get; set; }
    }
}
