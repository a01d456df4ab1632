/*
 * Adapts a list of employee absence records, stored newest date first, and draws each row in one
 * of two layouts picked by the supervisor flag given at construction. Employee rows show policy
 * name, long date and hours. Supervisor rows are cards with employee name, policy, date, hours
 * and, for pending requests the user may approve, a checkbox. Checkbox clicks write into a
 * dictionary keyed by absence id. GetSelected reads back the checked ids, ResetSelected unchecks
 * all of them, and RefillList or ClearList replace the rows and ask the list to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AuditApp.Android;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    public class AbsencePolicyAdapter : BaseAdapter<EmployeeAbsence>
    {
        /// <summary>
        /// Fixed at construction; GetView uses it to choose between the plain row layout and the
        /// supervisor card layout.
        /// </summary>
        bool _isSupervisor;
        /// <summary>
        /// Maps EmployeeAbsenceId to checked state; an id gets an entry only once its checkbox is
        /// clicked, so ids never clicked have no entry at all.
        /// </summary>
        private Dictionary<int, bool> _selected;
        Activity context;
        /// <summary>
        /// A separate list filled from the caller's, so later adds or removals on the caller's list
        /// do not change the rows shown here.
        /// </summary>
        List<EmployeeAbsence> items;

        public AbsencePolicyAdapter(Activity context, List<EmployeeAbsence> items, bool isSupervisor = false) : base()
        {
            _isSupervisor = isSupervisor;
            _selected = new Dictionary<int, bool>();
            this.context = context;
            this.items = new List<EmployeeAbsence>();
            // OrderByDescending is a stable sort, so two absences on the same date keep the order
            // they had in the input.
            this.items.AddRange(items.OrderByDescending(a => a.Date));
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Swapping the dictionary through the setter changes what GetSelected and later GetView
        /// calls read, but it does not redraw rows already on screen.
        /// </summary>
        public Dictionary<int, bool> Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public override EmployeeAbsence this[int position]
        {
            get { return items[position]; }
        }

        public void ClearList()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public EmployeeAbsence GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// The id is just the position, so the same absence can get a different id after RefillList
        /// reorders the rows.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public int[] GetSelected()
        {
            // Only entries set to true are returned, e.g. {5:true, 8:false, 9:true} gives [5, 9];
            // unchecked boxes leave false entries behind, which are skipped here.
            return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            if (!_isSupervisor)
            {
                // A recycled convertView is reused as is, and the three text fonts are set on
                // every bind.
                var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.listitem_timeOffListDayView, null);
                view.FindViewById<TextView>(Resource.Id.txtName)
                                 .SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

                view.FindViewById<TextView>(Resource.Id.txtDateTime)
                .SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.txtHours)
                .SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // Hours text is set only for positive hours; for zero or less the TextView keeps
                // whatever text it already had.
                InitilizeView(view, item);
                return view;
            }
            else
            {
                ViewHolder holder = null;
                // The holder is built once for each newly inflated card and stored in Tag, so
                // later binds of a recycled card skip the FindViewById lookups.
                if (convertView == null)
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.listitem_cardview_approveabsencerequest, null);
                    holder = new ViewHolder();
                    holder.Name = convertView.FindViewById<TextView>(Resource.Id.txtName);
                    holder.ck1 = convertView.FindViewById<CheckBox>(Resource.Id.chkSelected);
                    holder.Policy = convertView.FindViewById<TextView>(Resource.Id.txtPolicy);
                    holder.Date = convertView.FindViewById<TextView>(Resource.Id.txtDate);
                    holder.Hours = convertView.FindViewById<TextView>(Resource.Id.txtHours);
                    convertView.Tag = holder;

                    //this updates the selection if the user checks or unchecks a CheckBox
                    holder.ck1.Click += (o, e) => {
                        // The selection is written as soon as the box is clicked, under the row
                        // the card shows at that moment.
                        var c = holder.ck1;
                        // The handler is attached only once per inflated card, so it reads the id
                        // from the tag that every bind rewrites, not from the item captured when
                        // the card was created.
                        var abs = (int)c.GetTag(Resource.Id.itemSelectedChecked);
                        // Stores false as well as true, so unchecking keeps the key with a false
                        // value.
                        _selected[abs] = c.Checked;

                    };
                }
                else {
                    holder = (ViewHolder)convertView.Tag;
                }
                // Shows no name if the employee id is not in the global employee list, because
                // FirstOrDefault then yields null.
                holder.Name.Text = Shared.GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == item.EmployeeId)?.Name;
                holder.Hours.Visibility = ViewStates.Visible;
                // In minutes format TimeTools builds the hours text; otherwise decimal hours are
                // rounded to two places, e.g. 7.456 becomes "7.46 Hours".
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    holder.Hours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(item.Hours) + " Hours";
                }
                else {
                    holder.Hours.Text = Math.Round(item.Hours, 2) + " Hours";
                }

                // Gives the abbreviated day name, then month/day/four-digit year; the day name and
                // the '/' separator come from the current culture.
                holder.Date.Text = item.Date.ToString("ddd MM/dd/yyyy");
                holder.Policy.Text = DataContext.GetAbsenceDisplay(item.AbsencePolicyId);

                // The checkbox is hidden when the current role lacks the ApproveAbsenceRequest
                // right for the absence request address, or when the request is not Pending.
                if (!Helper.IsAuthorizedWithActionAndControl(Shared.Constants.EmployeeAbsenceRequestsAddress, "", "ApproveAbsenceRequest", GlobalContext.PresentationManager.RoleRights)||item.Status != (int)Enums.AbsenceRequestStatus.Pending)
                {
                    holder.ck1.Visibility = ViewStates.Gone;
                }
                else
                {
                    // For an id with no entry, FirstOrDefault returns a default pair whose Value
                    // is false, so the box shows unchecked.
                    var t = _selected.FirstOrDefault(x => x.Key == item.EmployeeAbsenceId).Value;
                    holder.ck1.Checked = t;
                }
                // Set on every bind, even when the box is hidden, so the tag always names the
                // absence the card shows now.
                holder.ck1.SetTag(Resource.Id.itemSelectedChecked, item.EmployeeAbsenceId);

                // The unread bullet in this layout is hidden for every row.
                convertView.FindViewById<ImageView>(Resource.Id.UnreadBullet).Visibility = ViewStates.Gone;



                return convertView;
            }
        }

        public void RefillList(List<EmployeeAbsence> values)
        {
            items.Clear();
            items.AddRange(values.OrderByDescending(a => a.Date));
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Keeps every known id but sets each one to false in a new dictionary, so a dictionary
        /// obtained earlier from Selected no longer matches. The redraw then unchecks the visible
        /// boxes.
        /// </summary>
        public void ResetSelected()
        {
            _selected = _selected.ToDictionary(p => p.Key, p => false);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Fills the plain row: long date string, policy display name from DataContext, and hours
        /// in the user's hour format.
        /// </summary>
        private void InitilizeView(View view, EmployeeAbsence absence)
        {

            TextView dtPrimary = view.FindViewById<TextView>(Resource.Id.txtDateTime);
            dtPrimary.Text = absence.Date.ToLongDateString();

            TextView tvName = view.FindViewById<TextView>(Resource.Id.txtName);
            tvName.Text = DataContext.GetAbsenceDisplay(absence.AbsencePolicyId);

            if (absence.Hours > 0)
            {
                TextView Hours = view.FindViewById<TextView>(Resource.Id.txtHours);

                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    Hours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(absence.Hours) + " Hours";
                }
                else
                {
                    Hours.Text = Math.Round(absence.Hours, 2) + " Hours";
                }
            }

        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only stores Java objects.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public CheckBox ck1 { get; set; }
            public TextView Date { get; set; }
            public TextView Hours { get; set; }
            public TextView Name { get; set; }
            public TextView Policy { get; set; }
        }
    }
}
