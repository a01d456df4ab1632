/*
 * Extends the Android expandable list adapter with item lookup by group and child position, plus
 * reading and resetting the selected entries.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ZalroTro.Mobile.Android
{
	public interface ICustomExpandableListAdapter : global::Android.Widget.IExpandableListAdapter
	{
		object GetItemAtPosition(int groupPosition, int childPosition);
		int[] GetSelected();
		void ResetSelected();
	}
}
