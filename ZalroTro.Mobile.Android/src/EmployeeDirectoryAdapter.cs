/*
 * Backs an Android list of employees with optional multi-select. SetItems narrows the list once by
 * a search mode and filter text. GetView builds one row per position, caches it, and then rebinds
 * it. Checkbox clicks write into _selected, keyed by EmployeeID rather than by position.
 * GetSelected and ResetSelected read and clear that state, and SetBackgroundColor shades each row
 * by whether it is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using Java.Lang;
using Object = Java.Lang.Object;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Each row is inflated once per position and kept in _views, so GetView ignores Android's
    /// recycled convertView.
    /// </summary>
    public class EmployeeDirectoryAdapter : BaseAdapter<EmployeeDirectory>
    {
        private bool[] _checkedValues;
        private Activity _context;
        private List<EmployeeDirectory> _items;
        private bool _showArrow;
        private bool _showCheckMark;
        /// <summary>
        /// Row cache keyed by list position; ResetSelected also walks it to uncheck rows that are
        /// already built.
        /// </summary>
        private Dictionary<int, View> _views;
        private ViewHolder _holder;
        private RelativeLayout _parentRL;
        /// <summary>
        /// Selection state keyed by EmployeeID, so it stays attached to the employee when the
        /// filtered list changes which positions exist; a missing key counts as unchecked.
        /// </summary>
        public Dictionary<int, bool> _selected;

        public EmployeeDirectoryAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue,
            string searchBy, List<EmployeeDirectory> list, bool selectAll = false)
        {
            _context = context;
            _showArrow = showArrow;
            _showCheckMark = showCheckMark;
            // SetItems runs before anything reads _items, so _items is set by the time the array
            // is sized and the selectAll loop runs.
            SetItems(filterValue, searchBy,list);
            _selected = new Dictionary<int, bool>();
            _checkedValues = new bool[_items?.Count ?? 0];
            _views = new Dictionary<int, View>();
            if (selectAll)
            {
                foreach (var item in _items)
                {
                    _selected[item.EmployeeID] = selectAll;
                }
            }
        }

        /// <summary>
        /// Counts the filtered list that SetItems produced, not the list passed to the constructor.
        /// </summary>
        public override int Count => _items.Count;

        public override EmployeeDirectory this[int position] => _items[position];

        public EmployeeDirectory GetItemAtPosition(int position)
        {
            return _items[position];
        }

        /// <summary>
        /// Ids are plain positions, so they are not stable across filtering.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Keys stored as false, for example after ResetSelected or unchecking, are left out, so
        /// only checked employees come back.
        /// </summary>
        public int[] GetSelected()
        {
            return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
                
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            
            var employee = _items[position];
            var view = convertView;
            // The first request for a position builds the row; later requests return the cached
            // view and only rebind its text, image and visibility below.
            if (!_views.ContainsKey(position))
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.employee_directory_list_item, null);

                _holder = new ViewHolder();
                _holder.Name = view.FindViewById<TextView>(Resource.Id.nameTV);
                _holder.JobTextView = view.FindViewById<TextView>(Resource.Id.jobTV);
                _holder.EmployeeNumberTextView = view.FindViewById<TextView>(Resource.Id.employeeNumberTV);
                _holder.Image = view.FindViewById<ImageView>(Resource.Id.employeeIV);
                _holder.ArrowIV = view.FindViewById<ImageView>(Resource.Id.arrowIV);
                _holder.Name.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Bold);
                _holder.JobTextView.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
                
                _holder.EmployeeNumberTextView.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);

                _holder.Check = view.FindViewById<CheckBox>(Resource.Id.checkbox);
                _holder.Layout = view.FindViewById<RelativeLayout>(Resource.Id.listitem_layout);
                // The checkbox is initialised from _selected only when the row is built; after
                // that it keeps its own checked state, which clicks and ResetSelected update.
                _holder.Check.Checked = _selected.ContainsKey(employee.EmployeeID) ? _selected[employee.EmployeeID]:false;
                
                // Android keeps keyed tags apart from the plain Tag, so the EmployeeID set here
                // survives the holder being stored in Tag on the next line; the key must be a
                // resource id, hence the string resource.
                _holder.Check.SetTag(Resource.String.employee_id,employee.EmployeeID);
                _holder.Check.Tag = _holder;
                // Removing the handler before adding it ensures one Checkbox_Event subscription
                // per checkbox even if this block runs again for the same control.
                _holder.Check.Click -= Checkbox_Event;
                _holder.Check.Click += Checkbox_Event;


                
                view.Tag = _holder;
                _views[position] = view;
            }
            else
            {
                view = _views[position];
            }
            SetBackgroundColor(_holder);
            // Reads the holder back from the row itself, so everything after this line binds the
            // row for this position.
            _holder = (ViewHolder) view.Tag;
            _holder.Name.Text = employee.LastName + " , " + employee.FirstName;
            
            var res = _context.Resources;
            // Employees without image bytes get the bundled grey avatar; otherwise the bytes are
            // decoded as a bitmap and clipped to a circle below.
            var bitmap = employee.Image == null ? BitmapFactory.DecodeResource(res, Resource.Drawable.avatar_large_grey) : BitmapFactory.DecodeByteArray(employee.Image, 0, employee.Image.Length);
            var drawable = RoundedBitmapDrawableFactory.Create(res, bitmap);
            drawable.Circular = true;
            _holder.Image.SetImageDrawable(drawable);
            _holder.Image.SetScaleType(ImageView.ScaleType.FitXy);
            _holder.EmployeeNumberTextView.Text = employee.EmployeeNumber;
            // In selection mode the row shows only name, image and checkbox; otherwise the job
            // line shows the cost-center description.
            if (_showCheckMark)
            {
                _holder.Check.Visibility = ViewStates.Visible;
                _holder.JobTextView.Visibility = ViewStates.Gone;
                _holder.EmployeeNumberTextView.Visibility = ViewStates.Gone;
                _holder.ArrowIV.Visibility = ViewStates.Gone;
                
            }
            else
            {
                // SingleOrDefault expects at most one lookup entry per cost-center code and throws
                // if there are duplicates.
                var lookupEntity = GlobalContext.PresentationManager.CostCenter1Lookup.SingleOrDefault(s => s.Code == employee.CostCenter1);
                if (lookupEntity != null)
                {
                    _holder.JobTextView.Text = lookupEntity.Description;
                    _holder.JobTextView.Visibility = ViewStates.Visible;

                }
                else
                {
                    _holder.JobTextView.Text = "";
                    // Invisible rather than Gone keeps the empty job line's space, so rows without
                    // a lookup keep the same height.
                    _holder.JobTextView.Visibility = ViewStates.Invisible;
                }
            }

            if (_showArrow == false)
            {
                _holder.ArrowIV.Visibility = ViewStates.Gone;
                
            }


            return view;
        }

        /// <summary>
        /// Sets values to false instead of clearing the dictionary, so GetSelected returns nothing
        /// afterwards. Rows that are already built are unchecked and recoloured at once.
        /// </summary>
        public void ResetSelected()
        {
            // Enumerates a copied list so that writing values does not modify the collection being
            // enumerated.
            foreach(var item in _selected.ToList())
            {
                _selected[item.Key] = false;
            }
            foreach (var cachedView in _views.Values)
            {
                var cachedHolder = (ViewHolder) cachedView.Tag;
                cachedHolder.Check.Checked = false;
                SetBackgroundColor(cachedHolder);
            }
        }
        /// <summary>
        /// An empty or null filter uses the given list reference as it is. Otherwise every mode
        /// compares lower-cased text, and a new list replaces _items.
        /// </summary>
        public void SetItems(string filterValue, string searchBy, List<EmployeeDirectory> employeeList)
        {
            LookupEntity lookupEntity = null;

            if (string.IsNullOrEmpty(filterValue))
            {
                _items = employeeList;
            }
            else
            {
                var empItems = new List<EmployeeDirectory>();
                switch (searchBy)
                {
                    // Matches on a prefix of first, last, full name, job title or employee number,
                    // or on any part of the cost-center description. For example, filter "sm"
                    // matches LastName "Smith" but not "Goldsmith", unless another field starts
                    // with it.
                    case "All":
                        if (employeeList != null)
                        {
                            foreach (var employee in employeeList)
                            {
                                lookupEntity =
                                    GlobalContext.PresentationManager.CostCenter1Lookup.SingleOrDefault(s =>
                                        s.Code == employee.CostCenter1);
                                if (employee.FirstName.ToLower().StartsWith(filterValue.ToLower()) ||
                                    employee.LastName.ToLower().StartsWith(filterValue.ToLower()) ||
                                    employee.Name.ToLower().StartsWith(filterValue.ToLower()) ||
                                    employee.JobTitle.ToLower().StartsWith(filterValue.ToLower()) ||
                                    employee.EmployeeNumber.ToLower().StartsWith(filterValue.ToLower()) ||
                                    (lookupEntity != null &&
                                     lookupEntity.Description.ToLower().Contains(filterValue.ToLower())))
                                {
                                    empItems.Add(employee);
                                }
                            }
                        }

                        break;
                    // Substring match, so "12" finds employee numbers "120" and "3124".
                    case "Employee #":
                        foreach (var employee in employeeList)
                        {
                            if (employee.EmployeeNumber.ToLower().Contains(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }

                        break;
                    // Unlike "Last" and "First", Name matches anywhere in the string.
                    case "Name":
                        foreach (var employee in employeeList)
                        {
                            if (employee.Name.ToLower().Contains(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }

                        break;
                    case "Last":
                        foreach (var employee in employeeList)
                        {
                            if (employee.LastName.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }

                        break;
                    case "First":
                        foreach (var employee in employeeList)
                        {
                            if (employee.FirstName.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }

                        break;

                    // Looks up the employee's job in JobLookup and matches the filter against the
                    // lookup's Code, not its description.
                    case "Job":
                        foreach (var employee in employeeList)
                        {
                            lookupEntity =
                                GlobalContext.PresentationManager.JobLookup.SingleOrDefault(s =>
                                    s.Code == employee.Job);
                            if (lookupEntity != null &&
                                lookupEntity.Code.ToLower().Contains(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }
                        break;
                    // Any other searchBy value filters by cost-center description.
                    default:
                        foreach (var employee in employeeList)
                        {
                            lookupEntity =
                                GlobalContext.PresentationManager.CostCenter1Lookup.SingleOrDefault(s =>
                                    s.Code == employee.CostCenter1);
                            if (lookupEntity != null &&
                                lookupEntity.Description.ToLower().Contains(filterValue.ToLower()))
                            {
                                empItems.Add(employee);
                            }
                        }

                        break;
                }

                _items = empItems;


            }
        }

        /// <summary>
        /// The update runs through Helper.Debounce with 350 as its second argument, not directly in
        /// the click handler.
        /// </summary>
        private void Checkbox_Event(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                // The holder and EmployeeID come from the clicked checkbox's own tags, so the
                // update applies to the row that was clicked.
                var holder = (ViewHolder)((CheckBox)sender).Tag;
                var id = (int)(holder.Check.GetTag(Resource.String.employee_id));
                _selected[id] = holder.Check.Checked;
                SetBackgroundColor(holder);

            }
            ,350);
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView Image { get; set; }
            public TextView JobTextView { get; set; }
            public TextView EmployeeNumberTextView { get; set; }
            public TextView Name { get; set; }
            public CheckBox Check { get; set; }
            public ImageView ArrowIV { get; set; }
            public RelativeLayout Layout { get; set; }
        }

        /// <summary>
        /// Checked rows use FC_Grey4 and unchecked rows use FC_Grey5; called after every selection
        /// change and when a row is bound.
        /// </summary>
        private void SetBackgroundColor(ViewHolder holder)
        {
            if (holder.Check.Checked)
            {
                holder.Layout.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.FC_Grey4));
            }
            else
            {
                holder.Layout.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.FC_Grey5));
            }
        }
    }
}
