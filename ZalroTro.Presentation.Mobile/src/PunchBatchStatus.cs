/*
 * PunchBatchStatus pairs a batch Guid with its status. Rejected is 0, so a new instance reads as
 * Rejected until Status is set.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
    public class PunchBatchStatus
    {
        public enum StatusEnum
        {
            Rejected = 0,
            Processing = 1,
            Failed = 2,
            Complete = 3,
        }

        public Guid BatchId { get; set; }

        public StatusEnum Status { get; set; }
    }
}
