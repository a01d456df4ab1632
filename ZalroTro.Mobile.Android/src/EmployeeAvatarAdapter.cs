/*
 * Binds a list of employee avatars to list rows, each with a name, a circular photo and a
 * checkbox, and tracks which employee IDs are checked. The constructor filters the list through
 * Set_employeeList and can pre-check every employee that remains. GetView builds each row once and
 * caches it by position in _views, and on every call it refreshes the row's checkbox from
 * _selected. Checkbox clicks write back into _selected and recolor the row. GetSelected reads the
 * checked IDs out, and ResetSelected unchecks both the stored state and every cached row.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared;
using System.Collections.Generic;
using System.Linq;
using Activity = Android.App.Activity;

using AndroidGraphics = Android.Graphics;

using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;

using Android.Support.V4.Content.Res;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;


namespace ZalroTro.Mobile.Android
{
	public class EmployeeAvatarAdapter : BaseAdapter<EmployeeAvatar>
	{
		/// <summary>
		/// Supplies the layout inflater, resources and colors.
		/// </summary>
		private Activity _context;
		private List<EmployeeAvatar> _employeeList;
		/// <summary>
		/// Rows are keyed by list position, so a row built for position 3 is reused for whatever
		/// employee sits at position 3 later.
		/// </summary>
		private Dictionary<int, View> _views;
		/// <summary>
		/// Holds the row most recently handled by GetView; click handling reads the holder from the
		/// checkbox tag instead.
		/// </summary>
		private ViewHolder _holder;
		/// <summary>
		/// Checked state is keyed by EmployeeID, not by position, so it survives filtering and row
		/// reuse; an ID with no entry counts as unchecked.
		/// </summary>
		public Dictionary<int, bool> _selected;
		public EmployeeAvatarAdapter(Activity context, string filterValue, List<EmployeeAvatar> employeeList, bool selectAll)
		{
			_context = context;
			_employeeList = employeeList;

			// Replaces _employeeList with the filtered list when filterValue is non-empty, so
			// selectAll below marks only employees that passed the filter.
			this.Set_employeeList(filterValue, _employeeList);

			_selected = new Dictionary<int, bool>();
			_views = new Dictionary<int, View>();
			if (selectAll)
			{
				foreach (EmployeeAvatar item in _employeeList)
				{
					_selected[item.EmployeeID] = selectAll;
				}
			}
		}

        public override int Count
        {
            get { return _employeeList.Count; }
        }

        public override EmployeeAvatar this[int position]
        {
            get { return _employeeList[position]; }
        }

		public EmployeeAvatar GetItemAtPosition(int position)
		{
			return _employeeList[position];
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Returns only IDs whose value is true; IDs that were checked and then unchecked stay in
		/// _selected as false and are left out.
		/// </summary>
		public int[] GetSelected()
		{
			return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			EmployeeAvatar employee = _employeeList[position];
			View view = convertView;
			// A row is built once per position and taken from _views afterwards. Its checkbox
			// state and employee ID are set from _selected on every call.
			if (!_views.ContainsKey(position))
			{
				view = _context.LayoutInflater.Inflate(Resource.Layout.EmployeeAvatarRow, null);
				_holder = new ViewHolder();
				_holder.Name = view.FindViewById<TextView>(Resource.Id.employeeAvatarRow_name);
				_holder.Image = view.FindViewById<ImageView>(Resource.Id.employeeAvatarRow_image);
				_holder.Check = view.FindViewById<CheckBox>(Resource.Id.employeeAvatarRow_checkbox);
				_holder.Layout = view.FindViewById<RelativeLayout>(Resource.Id.employeeAvatarRow_rl1);

				_holder.Name.SetTypeface(ZalroTroFonts.Cera(), AndroidGraphics.TypefaceStyle.Bold);

				// save checkbox state to holder
				_holder.Check.Checked = _selected.ContainsKey(employee.EmployeeID) ? _selected[employee.EmployeeID] : false;

				// save employee id to checkbox tag
				_holder.Check.SetTag(Resource.Id.employeeAvatarRow_checkbox, employee.EmployeeID);

				// save holder to checkbox tag
				_holder.Check.Tag = _holder;

				// assign same checkbox click event to different instances
				_holder.Check.Click -= Checkbox_Event;
				_holder.Check.Click += Checkbox_Event;

				// save holder tag to view
				view.Tag = _holder;
				
				// save view to dictionary
				_views[position] = view;
			}
			else
			{
				// The cached row may now show a different employee, so the checkbox and its ID tag
				// are set again for the current one.
				view = _views[position];
				ViewHolder cachedHolder = (ViewHolder)view.Tag;
				cachedHolder.Check.Checked = _selected.ContainsKey(employee.EmployeeID) ? _selected[employee.EmployeeID] : false;
				cachedHolder.Check.SetTag(Resource.Id.employeeAvatarRow_checkbox, employee.EmployeeID);
			}

			// Runs for both new and cached rows, so the background always matches the checkbox
			// state that was just set.
			this.SetBackgroundColor((ViewHolder)view.Tag);

			// set name and image
			_holder = (ViewHolder)view.Tag;
			_holder.Name.Text = employee.LastName + ", " + employee.FirstName;
			var resources = _context.Resources;
			// A null Avatar falls back to the blank-employee drawable; otherwise the whole byte
			// array is decoded.
			Bitmap bitmap = employee.Avatar == null ? BitmapFactory.DecodeResource(resources, Resource.Drawable.ic_employee_blank) : BitmapFactory.DecodeByteArray(employee.Avatar, 0, employee.Avatar.Length);
			var roundedBitmap = RoundedBitmapDrawableFactory.Create(resources, bitmap);
			roundedBitmap.Circular = true;
			_holder.Image.SetImageDrawable(roundedBitmap);
			_holder.Image.SetScaleType(ImageView.ScaleType.FitXy);

			return view;
		}

		public void ResetSelected()
		{
			// The keys are copied to a list first so the loop does not enumerate the dictionary's
			// own key collection while writing to it.
			foreach (int key in _selected.Keys.ToList())
			{
				_selected[key] = false;
			}
			// Cached rows are unchecked directly as well, because GetView only refreshes the rows
			// it is asked to draw.
			foreach (View cachedView in _views.Values)
			{
				ViewHolder cachedHolder = (ViewHolder)cachedView.Tag;
				cachedHolder.Check.Checked = false;
				this.SetBackgroundColor(cachedHolder);
			}
		}

		/// <summary>
		/// A null or empty filter keeps the given list itself. Otherwise names match
		/// case-insensitively and the ID matches as a substring of its digits: filter "Sm" keeps
		/// "Smith", and filter "12" keeps ID 3120.
		/// </summary>
		public void Set_employeeList(string filterValue, List<EmployeeAvatar> employeeList)
		{
			if (string.IsNullOrEmpty(filterValue))
			{
				_employeeList = employeeList;
			}
			else
			{
				List<EmployeeAvatar> tempEmployeeList = new List<EmployeeAvatar>();
				foreach (EmployeeAvatar item in employeeList)
				{
					if (item.FirstName.ToLower().Contains(filterValue.ToLower()) 
						|| item.EmployeeID.ToString().Contains(filterValue.ToLower()) 
						|| item.LastName.ToLower().Contains(filterValue.ToLower()))
					{
						tempEmployeeList.Add(item);
					}
				}
				_employeeList = tempEmployeeList;
			}
		}

		private void Checkbox_Event(object sender, System.EventArgs e)
		{
			Helper.Debounce(() =>
			{
				// The sender's Tag holds its own ViewHolder, and the keyed tag holds the employee
				// ID last set by GetView, so the click updates the employee that the row currently
				// shows.
				ViewHolder holder = (ViewHolder)((CheckBox)sender).Tag;
				int employeeID = (int)holder.Check.GetTag(Resource.Id.employeeAvatarRow_checkbox);
				_selected[employeeID] = holder.Check.Checked;
				this.SetBackgroundColor(holder);

			});
		}

		/// <summary>
		/// Checked rows get the checkbox-checked color and unchecked rows get the app background.
		/// </summary>
		private void SetBackgroundColor(ViewHolder holder)
		{
			if (holder.Check.Checked)
			{
				holder.Layout.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.employee_search_checkbox_checked));
			}
			else
			{
				holder.Layout.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.app_background));
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object so that it can be stored in a view's Tag.
		/// </summary>
		private class ViewHolder : Java.Lang.Object
		{
			public ImageView Image { get; set; }
			public TextView Name { get; set; }
			public CheckBox Check { get; set; }
			public RelativeLayout Layout { get; set; }
		}
	}
}
