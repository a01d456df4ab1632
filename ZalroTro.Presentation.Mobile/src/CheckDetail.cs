/*
 * Holds one line of a pay check, as listed in Check.CheckDetails: header and employee keys,
 * description, record type, optional hours, amount, memo flag and display order.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
	public class CheckDetail
	{
		public int CheckHeaderID{ get; set; }
		public int EmployeeID{ get; set; }
		public int RecordID{ get; set; }
		public string Description{ get; set; }
		public int CheckDetailRecordType{ get; set; }
		public DateTime CheckDate{ get; set; }
		public decimal? Hours{ get; set; }
		public decimal Amount{ get; set; }
		public bool IsMemo{ get; set; }
		public int DisplaySequence{ get; set; }
	}
}
