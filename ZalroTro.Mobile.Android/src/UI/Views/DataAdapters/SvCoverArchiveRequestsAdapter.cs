/*
 * Binds each time-clock schedule in a Telerik list to a row that summarises its cover requests:
 * schedule colour, date, start and end times, length in hours, the requester's round photo, a
 * status icon and a row of employee bubbles. The base adapter holds the schedules, and cover
 * requests are matched to each one by TimeClockScheduleID at bind time. OnCreateItemViewHolder
 * inflates a row and wraps it in the view holder. OnBindItemViewHolder fills that holder and then
 * passes the matching requests to SelectedEmployeeImages, which rebuilds the bubbles, caps how
 * many fit the screen width and shows a "+N" count for the rest. The requester photo comes from a
 * directory list loaded in the constructor, while the bubbles use a separately fetched list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.JavaModels;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using Java.Lang;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class SvCoverArchiveRequestsAdapter : ListViewDataSourceAdapter
    {
        Activity _context;
        List<TimeClockScheduleCoverRequest> _coverRequests;
        /// <summary>
        /// Rebuilt on every bind, so it only reflects the schedule bound last: cover request ID
        /// mapped to employee.
        /// </summary>
        Dictionary<int, EmployeeDirectory> _employees;
        /// <summary>
        /// Loaded once in the constructor and searched by EmployeeID for the requester and for
        /// _employees on each bind.
        /// </summary>
        List<EmployeeDirectory> _empDirectory;
        public List<int> selectedCoverRequest;

        /// <summary>
        /// tcSchedules become the list's items; coverRequests are kept whole and filtered per
        /// schedule when a row is bound.
        /// </summary>
        public SvCoverArchiveRequestsAdapter(Activity context, List<TimeClockScheduleCoverRequest> coverRequests, List<TimeClockSchedule> tcSchedules) : base(tcSchedules)
        {
            _context = context;
            _coverRequests = coverRequests;
            _empDirectory = Helper.GetEmployeeDirectoryList();
            selectedCoverRequest = new List<int>();
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The position itself is returned rather than the schedule, giving the same value as
            // GetItemId.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            // With a null parent the layout's root layout_* attributes are not applied when
            // inflating.
            var v = _context.LayoutInflater.Inflate(Resource.Layout.svCalendarEventTCCoverRequestsAdapter, null);
            return new SvCoverArchiveRequestsAdapterViewHolder(v);
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var item = (TimeClockSchedule)entity;
            var requests = _coverRequests.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).ToList();
            // requests[0] throws when the schedule has no cover request, and requester is null when
            // the requester is absent from the employee directory.
            var requester = _empDirectory.Where(x => x.EmployeeID == requests[0].RequesterEmployeeID).FirstOrDefault();

            var holder = (SvCoverArchiveRequestsAdapterViewHolder)viewHolder;

            _employees = new Dictionary<int, EmployeeDirectory>();
            foreach (var requestItem in requests)
            {
                var employee = _empDirectory.Where(x => x.EmployeeID == requestItem.EmployeeID).FirstOrDefault();
                // A request naming an employee already in the map is skipped, so each employee
                // appears once under the ID of their first request; employees missing from the
                // directory are left out.
                if (employee != null && !_employees.Values.Contains(employee))
                {
                    _employees.Add(requestItem.TimeClockScheduleCoverRequestID, employee);
                }
            }
            holder.Schedule = item;

            // Mutate gives this row its own drawable state, so recoloring it does not change other
            // views sharing the same background.
            var drawable = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
            // An empty or null ColorCode falls back to the default blue; otherwise the hex digits
            // get a "#" prefix, e.g. "FF0000" becomes "#FF0000".
            var color = string.IsNullOrEmpty(item.ColorCode) ? "#0288D2" : "#"+item.ColorCode;
            drawable.SetColor(Color.ParseColor(color));

            holder.ScheduleDateTV.Text = item.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
            // The hour-format setting is read again for each time, and TimeTools formats the time
            // with it.
            holder.StartTimeTV.Text = TimeTools.GetTimeFormat(item.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
            holder.EndTimeTV.Text = TimeTools.GetTimeFormat(item.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));


            // Without an image the requester view is cleared.
            if (requester?.Image != null)
            {
                Bitmap src = BitmapFactory.DecodeByteArray(requester.Image, 0, requester.Image.Length);
                RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(_context.Resources, src);
                dr.Circular = true;
                holder.RequesterIV.SetImageDrawable(dr);
                holder.RequesterIV.SetScaleType(ImageView.ScaleType.FitXy);
            }
            else
            {
                holder.RequesterIV.SetImageDrawable(null);
            }

            var startTime = item.StartTime.DateTime;
            var endTime = item.EndTime.DateTime;
            var timeDifference = endTime.Subtract(startTime);
            // TotalHours with "#.##" drops trailing zeros: 9:00 to 17:30 gives 8.5 and shows
            // "8.5", 20 minutes shows ".33", and zero hours shows an empty string.
            holder.HoursValueTV.Text = timeDifference.TotalHours.ToString("#.##");

            SelectedEmployeeImages(requests, holder);
        }

        private void SelectedEmployeeImages(List<TimeClockScheduleCoverRequest> requests, SvCoverArchiveRequestsAdapterViewHolder holder)
        {
            // Bubbles are matched against this list, not against _empDirectory, which the
            // requester lookup uses.
            var empList = ZalroTro.Mobile.Android.Fragments.EmployeeDirectory.GetList();
            var employees = DataContext.GetEmployeeList();
            var selectedEmployees = new List<EmployeeDirectory>();
            foreach (var item in requests)
            {
                // Requests whose employee is not found are dropped, and an employee named by
                // several requests is added once per request.
                var emp = empList.Where(x => x.EmployeeID == Convert.ToInt32(item.EmployeeID)).FirstOrDefault();

                if (emp != null)
                {
                    selectedEmployees.Add(emp);
                }
            }
            
            // Only the first request decides the icon: Status above 2 shows ic_close, and anything
            // else, including an empty list, shows ic_pending.
            var selectedItem = requests.Select(x => x.Status > 2).FirstOrDefault() ? Resource.Drawable.ic_close : Resource.Drawable.ic_pending;
            holder.StatusIV.SetImageResource(selectedItem);

            var maxCount = Helper.ConvertDpToPixel(_context, 52f);
            var imageSize = Helper.ConvertDpToPixel(_context, 50f);

            var bgSize = Helper.ConvertDpToPixel(_context, 32f);
            var sub = Helper.ConvertDpToPixel(_context, 12f);
            var screenSize = _context.Resources.DisplayMetrics.WidthPixels;
            // Each bubble after the first takes 52dp minus 12dp, which matches the 40dp margin
            // step below. At a density of 1 and a 400px screen this gives 400 / 40 - 6 = 4
            // bubbles, using integer division.
            var maxViews = (screenSize / (maxCount - sub)) - 6;

            // Count of employees that get no bubble; it is only shown once the loop reaches
            // maxViews.
            var friendRest = selectedEmployees.Count - maxViews;

            var iCnt = 0;
            // One layout-params object is assigned to every bubble, and its left margin is raised
            // before each new bubble is given it.
            var ocl = new RelativeLayout.LayoutParams(maxCount, maxCount);

            ocl.AddRule(LayoutRules.CenterInParent);

            // Holders are reused across rows, so old bubbles and the "+N" button must be cleared
            // before rebuilding.
            holder.EmployeeImagesFL.RemoveAllViews();
            holder.AdditionalEmpBubble.Visibility = ViewStates.Gone;

            foreach (var item in selectedEmployees)
            {
                var res = _context.Resources;
                Bitmap src = null;
                RoundedBitmapDrawable dr = null;
                if(item?.Image != null)
                {
                    src = BitmapFactory.DecodeByteArray(item.Image, 0, item.Image.Length);
                    dr = RoundedBitmapDrawableFactory.Create(res, src);
                    dr.Circular = true;
                }

                // When iCnt reaches maxViews, no more bubbles are drawn and the loop ends. With 4
                // allowed and 7 employees, the fifth pass shows "+3".
                if (maxViews != iCnt)
                {
                    var rl = new RelativeLayout(_context);

                    if (iCnt > 0)
                    {
                        // Every bubble after the first moves 40dp further right than the previous
                        // one.
                        ocl.LeftMargin = ocl.LeftMargin + Helper.ConvertDpToPixel(_context, 40f);
                    }

                    rl.LayoutParameters = ocl;

                    // Employees without an image get their initials instead of a circular photo.
                    if (src != null)
                    {
                        rl.Background = _context.GetDrawable(Resource.Drawable.employee_background_layout);

                        var iv = new ImageView(_context.ApplicationContext);
                        ViewGroup.LayoutParams cl = new ViewGroup.LayoutParams(imageSize, imageSize);

                        iv.SetImageDrawable(dr);
                        iv.SetScaleType(ImageView.ScaleType.FitXy);
                        iv.LayoutParameters = cl;

                        rl.AddView(iv);
                    }
                    else
                    {
                        UITools.SetEmployeeInitials(_context, item, rl);
                    }

                    holder.EmployeeImagesFL.AddView(rl);
                }
                else
                {
                    holder.AdditionalEmpBubble.Visibility = ViewStates.Visible;
                    holder.AdditionalEmpBubble.Text = "+" + friendRest.ToString() ;
                    break;
                }
                iCnt++;
            }
        }
    }
}
