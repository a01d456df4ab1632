/*
 * Adapter for a list of employee day-status rows. Each row shows the name, a status colored by its
 * value, the job, the last punch time and a profile photo from the local employee directory table.
 * The constructor filters the supplied list through SetItems and loads the whole directory once
 * for photo lookups. GetView inflates one view per position, keeps it in a dictionary keyed by
 * position, and rebinds its data on every call. Selection flags live in _selected, which
 * GetSelected reads and ResetSelected clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Java.Lang;

namespace ZalroTro.Mobile.Android
{
    public class EmployeeDayListAdapter : BaseAdapter<DayStatusDetail>
    {
        /// <summary>
        /// GetSelected returns the keys whose flag is true; ResetSelected sets flags to false but
        /// keeps the keys.
        /// </summary>
        private Dictionary<int, bool> _selected;

        private bool[] checkedValues;

        private Activity context;
        private List<DayStatusDetail> items;
        private bool ShowArrow;

        private bool ShowCheckMark;

        /// <summary>
        /// Each view is cached under its position and never evicted. If the item at a position
        /// changes, the old view is reused and rebound to the new item.
        /// </summary>
        private Dictionary<int, View> views;
        /// <summary>
        /// Read once in the constructor, so photos changed later appear only in a new adapter.
        /// </summary>
        readonly List<ZalroTro.Presentation.Mobile.EmployeeDirectory> employeeDirectory;

        /// <summary>
        /// SetItems has to run before checkedValues is created, because that array is sized from
        /// the filtered items.
        /// </summary>
        public EmployeeDayListAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue, string searchBy, List<DayStatusDetail> list)
        {
            this.context = context;
            this.ShowArrow = showArrow;
            this.ShowCheckMark = showCheckMark;
            this.SetItems(filterValue, searchBy, list);
            this._selected = new Dictionary<int, bool>();
            this.checkedValues = new bool[this.items.Count];
            this.views = new Dictionary<int, View>();
            employeeDirectory = GetList();
        }

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override DayStatusDetail this[int position]
        {
            get { return this.items[position]; }
        }

        /// <summary>
        /// ToList reads every row while the connection is still open; the using block then disposes
        /// the connection.
        /// </summary>
        public static List<EmployeeDirectory> GetList()
        {
            DataContext dataContext = new DataContext();
            using (SQLite.SQLiteConnection context = dataContext.GetDataContextConnection())
            {
                return context.Table<EmployeeDirectory>().OrderBy(a => a.LastName).ToList();
            }
        }

        public DayStatusDetail GetItemAtPosition(int position)
        {
            return this.items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns only the keys whose flag is true, as an array.
        /// </summary>
        public int[] GetSelected()
        {
            return this._selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = this.items[position];
            ViewHolder v;
            
            View view = convertView;
            // The cache is keyed by position and convertView is not reused. The first call for a
            // position inflates the layout and stores the holder in the view's Tag; later calls
            // take the cached view.
            if (!this.views.ContainsKey(position))
            {
                view = this.context.LayoutInflater.Inflate(Resource.Layout.lytEmployeeCardV2, null);
                v = new ViewHolder();
                v.Name = view.FindViewById<TextView>(Resource.Id.txtName);
                v.StatusTextView = view.FindViewById<TextView>(Resource.Id.txtStatus);
                v.JobTextView = view.FindViewById<TextView>(Resource.Id.txtJob);
                v.LastPunchTextView = view.FindViewById<TextView>(Resource.Id.txtLastPunch);
                v.EmployeeProfileIV= view.FindViewById<ImageView>(Resource.Id.imgProfilePic);
                // Captures the layout's own drawable before any photo is set, so rows without a
                // photo can be put back to it.
                v.DefaultImage = v.EmployeeProfileIV.Drawable;
              
                v.Name.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                v.StatusTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                v.JobTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                v.LastPunchTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                
                view.Tag = v;
                this.views[position] = view;
              
            }
            else
            {
                view = this.views[position];
            }

            // Everything from here runs on every call, so a cached view always shows the current
            // item's data.
            v = (ViewHolder)view.Tag;
            v.Name.Text = item.Employee.Name;

            v.StatusTextView.Text = item.Status;
            // The status is compared exactly. "In" and "Out" each get their own color, and any
            // other text gets a third. The last punch text takes the same color as the status.
            if (v.StatusTextView.Text.Equals("In"))
            {
                v.StatusTextView.SetTextColor(Color.ParseColor("#2CA14C"));
                v.LastPunchTextView.SetTextColor(Color.ParseColor("#2CA14C"));

            }
            else if (v.StatusTextView.Text.Equals("Out"))
            {
                v.StatusTextView.SetTextColor(Color.ParseColor("#0288D2"));
                v.LastPunchTextView.SetTextColor(Color.ParseColor("#0288D2"));
            }
            else
            {
                v.StatusTextView.SetTextColor(Color.ParseColor("#DE2424"));
                v.LastPunchTextView.SetTextColor(Color.ParseColor("#DE2424"));
            }

            var resources = context.Resources;

            // Only entries with a non-null Image count, so an employee whose directory row has no
            // photo gets the image the layout set.
            var matches = employeeDirectory.Where(check => check.EmployeeID.Equals(item.Employee.EmployeeID) && check.Image != null).ToList();
            // Only the first matching directory entry is used. Its bytes are decoded to a bitmap
            // and shown as a circular drawable.
            if (matches.Count > 0)
            {
                var imageByteArray = matches.ElementAt(0).Image;
                var bitmap = BitmapFactory.DecodeByteArray(imageByteArray, 0, imageByteArray.Length);

                var roundedBitmapDrawable = RoundedBitmapDrawableFactory.Create(resources, bitmap);
                roundedBitmapDrawable.Circular = true;

                v.EmployeeProfileIV.SetImageDrawable(roundedBitmapDrawable);
                v.EmployeeProfileIV.SetScaleType(ImageView.ScaleType.FitXy);    
            }
            else
            {
                // The reset is needed because a cached view may still hold a photo from an earlier
                // bind.
                v.EmployeeProfileIV.SetImageDrawable(v.DefaultImage);
            }


            if (item.LastPunched.HasValue)
            {
                // The hour format setting is read again on each bind, so a changed setting shows
                // up on the next redraw.
                v.LastPunchTextView.Text = TimeTools.GetTimeFormat(item.LastPunched.Value, Helper.RetrieveSettings(this.context, Constants.SettingHourFormat));
                v.LastPunchTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                v.LastPunchTextView.Text = "";
                v.LastPunchTextView.Visibility = ViewStates.Gone;
            }
            // SingleOrDefault throws if more than one lookup entry has the same Id; no match hides
            // the job line.
            LookupEntity jobType = GlobalContext.PresentationManager.JobLookup.SingleOrDefault(s => s.Id == item.JobID);
            if (jobType != null)
            {
                v.JobTextView.Text = jobType.Description;
                v.JobTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                v.JobTextView.Text = "";
                v.JobTextView.Visibility = ViewStates.Gone;

            }


            // The arrow is only ever hidden, never shown again; ShowArrow is set once per adapter.
            if (!this.ShowArrow)
            {
                var arrowView = view.FindViewById<ImageView>(Resource.Id.vArrow);
                arrowView.Visibility = ViewStates.Gone;
            }


            return view;
        }

        public void ResetSelected()
        {
            foreach (var v in this._selected)
            {
                _selected[v.Key] = false;
            }
        }

        /// <summary>
        /// A null or empty filter keeps the caller's list object itself, so later changes to that
        /// list show through. Every other case builds a new list. All comparisons lowercase both
        /// sides.
        /// </summary>
        public void SetItems(string filterValue, string searchBy, List<DayStatusDetail> employeeList)
        {
            if (string.IsNullOrEmpty(filterValue))
            {
                this.items = employeeList;
            }
            else
            {
                var tempList = new List<DayStatusDetail>();
                switch (searchBy)
                {
                    // Name is the only case that matches anywhere in the text; the others match
                    // prefixes.
                    case "Name":
                        foreach (var s in employeeList)
                            if (s.Employee.Name.ToLower().Contains(filterValue.ToLower()))
                                tempList.Add(s);
                        break;
                    // "All" matches a prefix of the full name, the job, or either side of a "Last,
                    // First" name with spaces removed. A name without a comma has no first side.
                    case "All":
                        foreach (var s in employeeList)
                            if (s.Employee.Name.ToLower().StartsWith(filterValue.ToLower())
                                || (!string.IsNullOrEmpty(s.Employee.Job) && s.Employee.Job.ToLower().StartsWith(filterValue.ToLower()))
                                || s.Employee.Name.Split(',')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())
                                || (s.Employee.Name.Split(',').Length > 1 && s.Employee.Name.Split(',')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())))
                                tempList.Add(s);
                        break;
                    // This is a prefix match on the employee number, using the EmployeeNumer field
                    // as it stands.
                    case "Employee #":
                        foreach (var s in employeeList)
                            if (s.Employee.EmployeeNumer.ToLower().StartsWith(filterValue.ToLower()))
                                tempList.Add(s);
                        break;
                    // Uses the text before the first comma with its spaces removed. For example,
                    // "Van Dyke, Ann" becomes "vandyke" and matches "vand". The filter keeps its
                    // own spaces, so "van d" does not match.
                    case "Last":
                        foreach (var s in employeeList)
                            if (s.Employee.Name.Split(',')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                                tempList.Add(s);
                        break;
                    // Uses the text after the first comma with its spaces removed. For example, "
                    // Ann" becomes "ann". A name without a comma never matches.
                    case "First":
                        foreach (var s in employeeList)
                            if (s.Employee.Name.Split(',').Length > 1 && s.Employee.Name.Split(',')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                                tempList.Add(s);
                        break;

                    case "Job":
                        foreach (var s in employeeList)
                            if (!string.IsNullOrEmpty(s.Employee.Job) &&
                                s.Employee.Job.ToLower().StartsWith(filterValue.ToLower()))
                                tempList.Add(s);
                        break;
                    // Matches CostCenter1 only when searchBy equals the configured cost center
                    // label. Any other unknown searchBy leaves the list empty.
                    default:

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1)
                            &&
                            searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                            foreach (var s in employeeList)
                                if (!string.IsNullOrEmpty(s.Employee.CostCenter1) &&
                                    s.Employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                    tempList.Add(s);
                        break;

                }

                this.items = tempList;
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag holds only Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView JobTextView { get; set; }
            public TextView LastPunchTextView { get; set; }
            public TextView Name { get; set; }
            public TextView StatusTextView { get; set; }
            public ImageView EmployeeProfileIV { get; set; }
            public global::Android.Graphics.Drawables.Drawable DefaultImage { get; set; }
        }
    }
}
