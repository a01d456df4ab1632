using System;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// One row of the Daily Details list: the day status from the server joined with the locally
    /// stored employee it belongs to.
    /// </summary>
    public class DayStatusDetailModel
    {
        public InternalEmployee Employee { get; set; }
        public string Status { get; set; }
        public int? CostCenter1ID { get; set; }
        public int? CostCenter2ID { get; set; }
        public int? CostCenter3ID { get; set; }
        public int? CostCenter4ID { get; set; }
        public int? CostCenter5ID { get; set; }
        public int? JobID { get; set; }
        public int? TaskID { get; set; }
        public DateTime? LastPunched { get; set; }
    }
}
