/*
 * One schedule status row; it has no serializer of its own and is written as an element of
 * ScheduleStatusFull.Details.
 */
using System;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{
    public class ScheduleStatusDetail
    {
        public int EmployeeID { get; set; }

        public DateTime Date { get; set; }

        public int ScheduleType { get; set; }

        public DateTime? TimeIn { get; set; }

        public DateTime TimeOut { get; set; }

        public int? CostCenter1 { get; set; }

        public int? Job { get; set; }
    }
}
