/*
 * Supplies lists of month and year numbers for summary pay history.
 */
using System.Collections.Generic;
namespace ZalroTro.Mobile.Android
{
	public interface ISumPayHistAsyncResponse
	{
		List<int> GetMonths ();
		List<int> GetYears ();
	}
}
