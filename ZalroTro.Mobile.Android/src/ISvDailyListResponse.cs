/*
 * Daily status view contract holding full and current employee lists, with operations to load the
 * list and show a day status string.
 */
using System.Collections.Generic;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
	public interface ISvDailyListResponse
	{
		void LoadList ();
		void LoadStatus (string dayStatus);
		List<DayStatusDetail> EmployeeList { get; set; }
		List<DayStatusDetail> FullEmployeeList { get; set; }
	}
}
