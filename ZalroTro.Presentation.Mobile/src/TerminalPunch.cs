/*
 * Plain record of one punch from a terminal: who and when, punch type, cost center, job and task
 * text, extra details, location and an optional photo held as text.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
    public class TerminalPunch
    {
        /// <summary>
        /// Nothing here assigns Id, so it stays Guid.Empty unless the caller sets it.
        /// </summary>
        public Guid Id { get; set; }
        
        public int EmployeeID { get; set; }

        public DateTime PunchTime { get; set; }

        public int PunchType { get; set; }

        public string CostCenter1 { get; set; }

        public string CostCenter2 { get; set; }

        public string CostCenter3 { get; set; }

        public string CostCenter4 { get; set; }

        public string CostCenter5 { get; set; }

        public string Job { get; set; }

        public string Task { get; set; }

        public string Quantity { get; set; }

        public string Details { get; set; }

        public string Note { get; set; }

        public string Coordinates { get; set; }

        public string Base64Photo { get; set; }

    }
}
