using System;
using SQLite;

namespace ZalroTro.Mobile.Shared.Models
{
    /// <summary>
    /// Sync bookkeeping: one row per SystemModuleType, holding when its data was last pulled and
    /// when the user last entered it.
    /// </summary>
    public class SystemModule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ModuleType { get; set; }
        public DateTime? LastUpdate { get; set; }
        public DateTime? TimeEntered { get; set; }
    }
}
