/*
 * Backs a list view of pay entry headers, each row showing an employee's name, photo, pay number,
 * rate and either total hours or total amount. SetItems picks the visible entries once at
 * construction, either the whole list or a subset filtered by a search field against the matching
 * InternalEmployee. GetView builds one row View per position, caches it, and rebinds its data on
 * every call. Photos and totals are read from the local database during binding. RefillList swaps
 * in new headers. GetSelected and ResetSelected read and clear a position-to-checked map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using PayEntryHeader = ZalroTro.Presentation.Mobile.PayEntryHeader;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

namespace ZalroTro.Mobile.Android
{
    public class PayEntryAdapter : BaseAdapter<PayEntryHeader>
    {
        private Activity context;
        private List<PayEntryHeader> items;
        /// <summary>
        /// Sized to the item count at construction and not resized by RefillList.
        /// </summary>
        readonly bool[] checkedValues;
        private readonly bool ShowArrow;
        private readonly bool ShowCheckMark;
        /// <summary>
        /// Maps list position to checked state. Only entries set to true count as selected.
        /// </summary>
        private Dictionary<int, bool> _selected;
       private List<InternalEmployee> _employeeList; 

       /// <summary>
       /// One inflated row per position. GetView ignores convertView and reuses the row cached for
       /// that position, so every position seen keeps its own View for the adapter's lifetime.
       /// </summary>
       private Dictionary<int, View> views;


        /// <summary>
        /// SetItems must run before checkedValues is created, because the array's length is read
        /// from items. The employee list passed here is also used by GetView to look up names and
        /// photos.
        /// </summary>
        public PayEntryAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue, string searchBy, List<InternalEmployee> employeeList, List<PayEntryHeader> payEntries)
        {
            this.context = context;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
           SetItems(filterValue,searchBy,employeeList,payEntries);
            _selected = new Dictionary<int, bool>();
            checkedValues = new bool[items.Count];
            views = new Dictionary<int, View>();
            _employeeList = employeeList;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override PayEntryHeader this[int position]
        {
            get { return items[position]; }
        }

        public PayEntryHeader GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// The position doubles as the row id, so ids are not stable once RefillList changes the
        /// items.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// Returns the positions whose flag is true, in the dictionary's enumeration order. For
        /// example, {0: true, 2: false, 5: true} gives [0, 5].
        /// </summary>
        public int[] GetSelected()
        {
            return
                _selected.Where(a => a.Value)
                .Select(b => b.Key)
                .ToArray();
        }


        public override View GetView(int position, View convertView,
                                     ViewGroup parent)
        {


            PayEntryHeader item = items[position];

            ViewHolder viewHolder;
            View view = convertView;
            // A row is inflated and set up only the first time a position is shown. Later calls
            // for that position take the cached View, and binding below runs either way.
            if (!views.ContainsKey(position))
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.employee_list_item, null);
                viewHolder = new ViewHolder();
                viewHolder.Name = view.FindViewById<TextView>(Resource.Id.employee_textview);
                viewHolder.HourDollarImage = view.FindViewById<ImageView>(Resource.Id.hours_dollars_imageview);
                viewHolder.EETypeTextView = view.FindViewById<TextView>(Resource.Id.dollars_hour_employee_textview);
                viewHolder.HoursDollars = view.FindViewById<TextView>(Resource.Id.dollars_hours_textview);
                viewHolder.Image = view.FindViewById<ImageView>(Resource.Id.employee_imageview);
                viewHolder.PayNumber = view.FindViewById<TextView>(Resource.Id.payNumberTextView);

                // Fonts are applied once per inflated row, since cached rows keep them.
                viewHolder.PayNumber.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                viewHolder.Name.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                viewHolder.EETypeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                viewHolder.HoursDollars.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


                // The holder goes into Tag so later calls read the child views from it instead of
                // calling FindViewById again.
                view.Tag = viewHolder;
                views[position] = view;
            }
            else
            {
                view = views[position];
            }

            viewHolder = (ViewHolder)view.Tag;

            // The employee is matched by EmployeeID in the list given to the constructor.
            var employee = _employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

            viewHolder.Name.Text = employee.LastName + ", " + employee.FirstName;

        

            // A pay number of 2 shows "Pay # 2". A value of 1, 0 or less shows nothing.
            if (item.PayNumber > 1)
            {
                viewHolder.PayNumber.Text = "Pay # " + item.PayNumber.ToString();
            }
            else
            {
                viewHolder.PayNumber.Text = "";
            }

            Resources r = context.Resources;

            byte[] employeeImage;

            // Each bind opens and disposes its own DataContext connection to read the employee's
            // photo from EmployeeDirectory.
            using (var c = new DataContext().GetDataContextConnection())
            {
                employeeImage =
                    c.Table<EmployeeDirectory>().FirstOrDefault(ed => ed.EmployeeID == employee.EmployeeID)?.Image;

            }

            // With no stored image bytes, the blank profile picture is decoded from resources
            // instead.
            Bitmap bitmap = employeeImage == null ? BitmapFactory.DecodeResource(r, Resource.Drawable.blankprofpic) : BitmapFactory.DecodeByteArray(employeeImage, 0, employeeImage.Length);

            RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(r, bitmap);
            dr.Circular = true;
            viewHolder.Image.SetImageDrawable(dr);
            viewHolder.Image.SetScaleType(ImageView.ScaleType.FitXy);

            // Any tax type other than "W2" shows the total amount and the base rate rounded to
            // whole units, suffixed with the tax type. For example, 15.6 shows as 16 in currency
            // format. Math.Round defaults to banker's rounding, so 12.5 becomes 12. The "C" format
            // follows the current culture, while a missing rate shows the literal "$0.00".
            if (employee.EeTaxType != "W2")
            {

                viewHolder.EETypeTextView.Text = item.BaseRate.HasValue ? Math.Round(item.BaseRate.Value).ToString("C") + " / " + employee.EeTaxType : "$0.00" + " / " + employee.EeTaxType;
                viewHolder.HourDollarImage.SetImageResource(Resource.Drawable.ic_male_user_symbol);
                viewHolder.HoursDollars.Text = Math.Round(DataContext.GetTotalAmountByPayEntry(item.PayEntryID), 2).ToString("C");

            }
            else if (employee.PayType == "Hourly")
            {
                viewHolder.HoursDollars.Text = Math.Round(DataContext.GetTotalHoursByPayEntry(item.PayEntryID), 2).ToString() + " / hrs";
                viewHolder.HourDollarImage.SetImageResource(Resource.Drawable.hours);
                viewHolder.EETypeTextView.Text = item.BaseRate.HasValue ? Math.Round(item.BaseRate.Value, 2).ToString("C") + " / hr" : "$0.00" + " / hr";
            }
            else
            {
                viewHolder.HoursDollars.Text = Math.Round(DataContext.GetTotalAmountByPayEntry(item.PayEntryID), 2).ToString("C");
                viewHolder.EETypeTextView.Text = item.BaseRate.HasValue ? Math.Round(item.BaseRate.Value).ToString("C") + " / " + employee.PayType : "$0.00" + " / " + employee.PayType;
                viewHolder.HourDollarImage.SetImageResource(Resource.Drawable.ic_male_user_symbol);
            }

            // The right arrow is only ever hidden here. Because ShowArrow is fixed at
            // construction, every row gets the same visibility.
            if (!ShowArrow)
            {
                view.FindViewById<ImageView>(Resource.Id.employee_imageview_right).Visibility = ViewStates.Gone;
            }
            return view;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView EETypeTextView { get; set; }
            public ImageView HourDollarImage { get; set; }
            public TextView HoursDollars { get; set; }
            public ImageView Image { get; set; }
            public TextView Name { get; set; }
            public TextView PayNumber { get; set; }
        }

        /// <summary>
        /// Replaces the contents of the same list object and notifies the view. The row cache is
        /// kept, and because GetView rebinds on every call, cached rows show the new item at their
        /// position.
        /// </summary>
        public void RefillList(List<PayEntryHeader> headers)
        {
            items.Clear();
            items.AddRange(headers);
            this.NotifyDataSetChanged();
        }


        /// <summary>
        /// Every existing key is kept but set to false, so GetSelected then returns an empty array.
        /// </summary>
        public void ResetSelected()
        {
            foreach (var item in _selected)
            {
                _selected[item.Key] = false;
            }
        }

        /// <summary>
        /// With a null or empty filter, items becomes the very list passed in, so RefillList's
        /// Clear and AddRange also change the caller's list. Otherwise a new list is built. Each
        /// comparison lowercases both sides with the current culture.
        /// </summary>
        public void SetItems(string filterValue,string searchBy,List<InternalEmployee>employeeList,List<PayEntryHeader>payEntries)
        {
            if (string.IsNullOrEmpty(filterValue))
            {
                items = payEntries; 
            }

            else
            {
                var filteredList = new List<PayEntryHeader>();

                switch (searchBy)
                {
                    // "All" mixes match kinds. Name, LastName, EmployeeNumber and Job match if
                    // they contain the filter text. FirstName and CostCenter1 match only if they
                    // start with it. For example, "10" matches employee number "A100" but not cost
                    // center "210".
                    case "All":
                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (employee.Name.ToLower().Contains(filterValue.ToLower()) ||
                                employee.FirstName.ToLower().StartsWith(filterValue.ToLower()) ||
                                employee.LastName.ToLower().Contains(filterValue.ToLower()) ||
                                employee.EmployeeNumber.ToLower().Contains(filterValue.ToLower())
                                || (
                                (!string.IsNullOrEmpty(employee.Job) &&
                                    employee.Job.ToLower().Contains(filterValue.ToLower())))
                                || (
                                 !string.IsNullOrEmpty(employee.CostCenter1) &&
                                 employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower())))
                            {
                                filteredList.Add(item);
                            }

                        }

                        break;

                    case "Name":

                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (employee.Name.ToLower().Contains(filterValue.ToLower()))
                            {
                                filteredList.Add(item);
                            }

                        }

                        break;

                    // Last name must start with the filter, so "mi" matches "Miller" but not
                    // "Smith".
                    case "Last":

                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (employee.LastName.ToLower().StartsWith(filterValue.ToLower()))
                            {

                                filteredList.Add(item);
                            }

                        }

                        break;
                    case "First":

                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (employee.FirstName.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                filteredList.Add(item);

                            }

                        }

                        break;
                    case "Employee #":

                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (employee.EmployeeNumber.ToLower().Contains(filterValue.ToLower()))
                            {

                                filteredList.Add(item);
                            }

                        }

                        break;

                    // Entries whose employee has an empty Job are skipped, even if JobTitle would
                    // match. Otherwise Job or JobTitle containing the filter text is enough.
                    case "Job":

                        foreach (var item in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                            if (!string.IsNullOrEmpty(employee.Job))
                                if ((employee.Job.ToLower().Contains(filterValue.ToLower()) || employee.JobTitle.ToLower().Contains(filterValue.ToLower())))
                                {
                                    filteredList.Add(item);
                                }

                        }

                        break;

                    // Reached for the cost center label and for any unrecognized searchBy. Only a
                    // searchBy equal to CostCenterLable1 adds entries, by CostCenter1 prefix. Any
                    // other value leaves the filtered list empty, so no rows are shown.
                    default:

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
                        {

                            if (searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                            {
                                foreach (var item in payEntries)
                                {
                                    var employee = employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);

                                    if (!string.IsNullOrEmpty(employee.CostCenter1) &&
                                        employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                    {
                                        filteredList.Add(item);
                                    }

                                }
                            }
                        }


                        break;

                }

                items = filteredList;

            }
        }
    }
}
