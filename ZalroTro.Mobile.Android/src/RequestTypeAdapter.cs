/*
 * Lists employee requests, newest date first, in one of two layouts chosen by the supervisor flag.
 * Employees see a plain cell with the request date and type. Supervisors see a cell with the
 * employee name, request type, date and a checkbox. Checkbox states are kept in a dictionary keyed
 * by EmployeeRequestId, so the selection survives view recycling and can be read back with
 * GetSelected or cleared with ResetSelected. RefillList and ClearList replace the contents and
 * call NotifyDataSetChanged so the list redraws.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Services;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android
{
    public class RequestTypeAdapter : BaseAdapter<EmployeeRequest>
    {
        Activity context;
        List<EmployeeRequest> items;
        /// <summary>
        /// Maps EmployeeRequestId to whether its checkbox is ticked; ids that were never clicked
        /// have no entry and count as unticked.
        /// </summary>
        Dictionary<int, bool> _selected = null;

        bool _isSupervisor;

        public RequestTypeAdapter(Activity context, List<EmployeeRequest> items, bool isSupervisor = false) : base()
        {
            _isSupervisor = isSupervisor;
            _selected = new Dictionary<int, bool>();
            this.context = context;
            this.items = new List<EmployeeRequest>();
            // Items are sorted by Date descending into a new list, so the caller's list is neither
            // reordered nor shared.
            this.items.AddRange(items.OrderByDescending(a => a.Date));
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public Dictionary<int, bool> Selected
        {
            get
            {
                return _selected; 
            }
            set
            {
                // Click handlers read this field when they run, so replacing the dictionary sends
                // later clicks into the new one.
                _selected = value;
            }
        }

        public override EmployeeRequest this[int position]
        {
            get { return items[position]; }
        }

        public void ClearList()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public EmployeeRequest GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public int[] GetSelected()
        {
            // Returns only the ids whose value is true, or an empty array when nothing is ticked.
            return _selected.Where(a => a.Value == true).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            if (!_isSupervisor)
            {
                // In employee mode a recycled view is rebound directly, without a ViewHolder, and
                // each TextView is looked up again.
                var view = convertView;
                if (view == null)
                    view = context.LayoutInflater.Inflate(Resource.Layout.cell_requestofftype, null);
                InitilizeView(view, item);
                return view;
            }
            else
            { 
                ViewHolder holder = null;
                if (convertView == null)
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.cell_requesttimeoffsupervisor, null);
                    holder = new ViewHolder();
                    holder.Name = convertView.FindViewById<TextView>(Resource.Id.labelEmployeeName);
                    holder.ck1 = convertView.FindViewById<CheckBox>(Resource.Id.chkSubmitted);
                    holder.Policy = convertView.FindViewById<TextView>(Resource.Id.labelPolicyName);
                    holder.Date = convertView.FindViewById<TextView>(Resource.Id.labelRequestDate);
                    holder.Hours = convertView.FindViewById<TextView>(Resource.Id.cellHours);
                    convertView.Tag = holder;
                    // The handler is attached once, when the view is created; it reads the request
                    // id from the checkbox tag at click time, so it follows whatever row the
                    // recycled view now shows.
                    holder.ck1.Click += (object sender, EventArgs e) =>
                    {
                        Helper.Debounce(() =>
                        {
                            var ch = holder.ck1;
                            // The tag holds the EmployeeRequestId set during binding, not a list
                            // position.
                            var selected = (int)ch.GetTag(Resource.Id.chkSubmitted);
                            _selected[selected] = ch.Checked;
                        }, 350);
                    };
                }
                else
                {
                    // A recycled supervisor cell already carries its ViewHolder and click handler
                    // through Tag.
                    holder = (ViewHolder)convertView.Tag;
                }
                holder.Name.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.ck1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Policy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Date.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.Hours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The request's EmployeeId is looked up in GlobalContext.EmployeeList; if none
                // matches, no name is shown.
                holder.Name.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == item.EmployeeId)?.Name;

                holder.Hours.Visibility = ViewStates.Visible;
                holder.Date.Text = item.Date.ToString("ddd MM/dd/yyyy"); ;
                holder.Policy.Text = DataContext.GetRequestDisplay(item.RequestTypeId);
                holder.ck1.SetTag(Resource.Id.chkSubmitted,item.EmployeeRequestId);
                // Set on every bind because a recycled checkbox still shows the previous row's
                // state; a missing key means unchecked.
                holder.ck1.Checked = _selected.ContainsKey(item.EmployeeRequestId) && _selected[item.EmployeeRequestId];

                var cellIcon = convertView.FindViewById<ImageView>(Resource.Id.icon);
                cellIcon.Visibility = ViewStates.Gone;

                return convertView;
            }
            
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView Hours { get; set; }
            public TextView Date { get; set; }
            public TextView Name { get; set; }
            public CheckBox ck1 { get; set; }
            public TextView Policy { get; set; }
        }
        public void RefillList(List<EmployeeRequest> values)
        {
            items.Clear();
            items.AddRange(values.OrderByDescending(a => a.Date));
            NotifyDataSetChanged();
        }

        public void ResetSelected()
        {
            // Keeps every known id but sets it to false, then redraws so the visible checkboxes
            // clear.
            _selected = _selected.ToDictionary(p => p.Key, p => false);
            NotifyDataSetChanged();
        }

        void InitilizeView(View view, EmployeeRequest request)
        {
            TextView cellDate = view.FindViewById<TextView>(Resource.Id.cellRequestdate);
            // ToLongDateString uses the current culture's long date pattern.
            cellDate.Text = request.Date.ToLongDateString();

            TextView cellDescription = view.FindViewById<TextView>(Resource.Id.cellDescription);
            cellDescription.Text = DataContext.GetRequestDisplay(request.RequestTypeId);
            cellDescription.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cellDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
    }
}
