/*
 * Holds an employee's figures for one PTO accrual: amount used, balance, amount allowed and last
 * change time.
 */
using System;

namespace ZalroTro.Presentation.Mobile
{
	public class EmployeeAccrual
	{
		public int EmployeId{ get; set; }
		public int DivisionPTOAccrualId{ get; set; }
		public decimal Used{ get; set; }
		public decimal Balance{ get; set; }
		public decimal Allowed{ get; set; }
		public DateTime? LastModifiedDate{ get; set; }
	}
}
