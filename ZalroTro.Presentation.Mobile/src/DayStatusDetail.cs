/*
 * Describes one employee's state for a day: the Employee, a status string, optional cost center 1
 * to 5, job and task IDs, and the last punch time. DayStatusFull filters on Status.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
	public class DayStatusDetail
	{
		public Employee Employee { get; set; }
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
