/*
 * Binds one row per schedule in a list of archived shift-trade requests. For each schedule the
 * bind takes the first trade request naming it, then finds the requesting employee, the trade
 * partner and the partner's schedule; each lookup uses First and throws when nothing matches. When
 * any request for the schedule has Status above 2, the partner's schedule block is hidden and
 * SelectedEmployeeImages lays out overlapping bubbles for the trade partners. Otherwise the
 * partner's schedule, picture and hours are shown. SetUserImage and SetEmployeeInitials draw a
 * round photo or an initials bubble into a given view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.JavaModels;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class SvTradeArchiveRequestsAdapter : ListViewDataSourceAdapter
    {
        private readonly Activity _context;
        private readonly List<TimeClockScheduleTradeRequest> _tradeRequests;
        /// <summary>
        /// Partner schedules, matched on the request's TradeWithTimeClockScheduleID; a request
        /// whose partner schedule is missing here makes the bind throw.
        /// </summary>
        private readonly List<TimeClockSchedule> _otherScheds;
        private readonly List<EmployeeDirectory> _empDirectory;
        private readonly Dictionary<int, Dictionary<int, View>> _employeeCheckBoxViews;
        private int _position;

        public List<int> _selectedTradeRequest;

        /// <summary>
        /// tcSchedules becomes the base item list; otherScheds is kept for looking up partner
        /// schedules, and the employee directory is fetched once here for all binds.
        /// </summary>
        public SvTradeArchiveRequestsAdapter(Activity context, List<TimeClockScheduleTradeRequest> tradeRequests, List<TimeClockSchedule> tcSchedules, List<TimeClockSchedule> otherScheds) : base(tcSchedules)
        {
            _context = context;
            _tradeRequests = tradeRequests;
            _otherScheds = otherScheds;
            _employeeCheckBoxViews = new Dictionary<int, Dictionary<int, View>>();
            _empDirectory = Helper.GetEmployeeDirectoryList();
            _selectedTradeRequest = new List<int>();
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = _context.LayoutInflater.Inflate(Resource.Layout.SvArchiveTradeElement, null);
            return new SvTradeArchiveRequestsAdapterViewHolder(itemView);

        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            var item = (TimeClockSchedule)entity;
            // Status values above 2 count as archived; all of them, not only the first, go on to
            // SelectedEmployeeImages.
            var archivedRequests =
                _tradeRequests.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID && x.Status > 2).ToList();
            // With several requests for the schedule, the first in list order drives the
            // requester, partner and partner schedule; with none, First throws, as do the three
            // lookups below when no entry matches.
            var request = _tradeRequests.Where(x => x.TimeClockScheduleID == item.TimeClockScheduleID).First();
            var requester = _empDirectory.Where(x => x.EmployeeID == request.RequesterEmployeeID).First();
            var tradee = _empDirectory.Where(x => x.EmployeeID == request.TradeWithEmployeeID).First();
            var otherSched = _otherScheds.Where(x => x.TimeClockScheduleID == request.TradeWithTimeClockScheduleID).First();
            var holder = (SvTradeArchiveRequestsAdapterViewHolder)viewHolder;
            var dictionary = new Dictionary<int, View>();
            _employeeCheckBoxViews[_position] = dictionary;
            holder.Schedule = item;

            // Mutate keeps SetColor from recoloring other views that share this background
            // drawable; a missing ColorCode falls back to the default, and a present one gets its
            // leading '#'.
            var drawable = (GradientDrawable)holder.ColorSchedView.Background.Mutate();
            var colorCode = string.IsNullOrEmpty(item.ColorCode) ? "#0288D2" : "#" + item.ColorCode;
            drawable.SetColor(Color.ParseColor(colorCode));

            holder.ScheduleDateTV.Text = item.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
            holder.StartTimeTV.Text = TimeTools.GetTimeFormat(item.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
            holder.EndTimeTV.Text = TimeTools.GetTimeFormat(item.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));

            var startTimeDate = item.StartTime.DateTime;
            var endTimeDate = item.EndTime.DateTime;
            var difference = endTimeDate.Subtract(startTimeDate);
            // '#.##' drops trailing and leading zeros: 8 hours shows '8', 7 h 45 min shows '7.75',
            // 20 minutes shows '.33', and a zero-length shift shows nothing.
            holder.HoursValueTV.Text = difference.TotalHours.ToString("#.##");

            // Each branch clears the other look, since the holder may be recycled from a row that
            // used it; Invisible keeps the image view's space in the layout, unlike Gone.
            if (requester.Image != null)
            {
                SetUserImage(requester, holder.RequesterIV);
                holder.RequesterEmployeeInitialsRL.RemoveAllViews();
                holder.RequesterIV.Visibility = ViewStates.Visible;
            }
            else
            {
                SetEmployeeInitials(requester, holder.RequesterEmployeeInitialsRL);
                holder.RequesterIV.Visibility = ViewStates.Invisible;
            }

            // Archived rows swap the partner's schedule block for the list of trade partners; the
            // other branch restores the block and hides that list.
            if (archivedRequests != null && archivedRequests.Any())
            {
                holder.SecondScheduleRL.Visibility = ViewStates.Gone;
                SelectedEmployeeImages(archivedRequests, holder);
                holder.DeclinedEmployeeParentLL.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SecondScheduleRL.Visibility = ViewStates.Visible;
                holder.DeclinedEmployeeParentLL.Visibility = ViewStates.Gone;
                holder.SecondScheduleDateTV.Text = otherSched.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                holder.SecondScheduleStartTimeText.Text = TimeTools.GetTimeFormat(otherSched.StartTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));
                holder.SecondScheduleEndTimeText.Text = TimeTools.GetTimeFormat(otherSched.EndTime.DateTime, Helper.RetrieveSettings(_context, Constants.SettingHourFormat));

                // The same photo-or-initials choice as for the requester, applied to the trade
                // partner's views.
                if (tradee.Image != null)
                {
                    SetUserImage(tradee, holder.SecondScheduleRequesterIV);
                    holder.RequesteeEmployeeInitialsRL.RemoveAllViews();
                    holder.SecondScheduleRequesterIV.Visibility = ViewStates.Visible;
                }
                else
                {
                    SetEmployeeInitials(tradee, holder.RequesteeEmployeeInitialsRL);
                    holder.SecondScheduleRequesterIV.Visibility = ViewStates.Invisible;
                }

                var otherStartTimeDate = otherSched.StartTime.DateTime;
                var otherEndTimeDate = otherSched.EndTime.DateTime;
                var otherDifference = otherEndTimeDate.Subtract(otherStartTimeDate);
                holder.SecondScheduleHoursValuePopupTV.Text = otherDifference.TotalHours.ToString("#.##");
            }
            _position++;
        }

        /// <summary>
        /// Decodes the stored image bytes into a bitmap and shows it cut to a circle, stretched to
        /// the view's bounds by FitXy; the callers check that Image is not null first.
        /// </summary>
        private void SetUserImage(EmployeeDirectory requester, ImageView imageView)
        {
            var bitmap = BitmapFactory.DecodeByteArray(requester.Image, 0, requester.Image.Length);
            var circularBitmapDrawable = global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(_context.Resources, bitmap);
            circularBitmapDrawable.Circular = true;
            imageView.SetImageDrawable(circularBitmapDrawable);
            imageView.SetScaleType(ImageView.ScaleType.FitXy);
        }

        /// <summary>
        /// Fills EmployeeImagesFL with one overlapping bubble per trade partner of the archived
        /// requests, up to a count that depends on screen width, and shows a '+N' bubble for the
        /// rest.
        /// </summary>
        private void SelectedEmployeeImages(List<TimeClockScheduleTradeRequest> requests, SvTradeArchiveRequestsAdapterViewHolder holder)
        {
            var employees = DataContext.GetEmployeeList();
            var swapWithEmployees = new List<EmployeeDirectory>();

            foreach (var item in requests)
            {
                // Partners not in the directory are skipped; a partner named by several requests
                // gets one bubble per request.
                var employee = _empDirectory.Where(x => x.EmployeeID == Convert.ToInt32(item.TradeWithEmployeeID))
                    .FirstOrDefault();
                if (employee != null)
                    swapWithEmployees.Add(employee);
            }

            // EmployeeImagesFL is emptied first, so a recycled holder shows only this row's
            // bubbles.
            holder.EmployeeImagesFL.RemoveAllViews();
            holder.StatusIV.Visibility = ViewStates.Gone;
            int imageSize = Helper.ConvertDpToPixel(_context, 52f);
            int displayedImageSize = Helper.ConvertDpToPixel(_context, 50f);
            int bubbleMask = Helper.ConvertDpToPixel(_context, 12f);
            int displayWidth = _context.Resources.DisplayMetrics.WidthPixels;
            // The 40 dp step used below equals imageSize − bubbleMask, and three slots are held
            // back. With that step at 80 px on a 1080 px screen, 1080 / 80 = 13 by integer
            // division, leaving 10 bubbles.
            int numberOfImgs = displayWidth / (imageSize - bubbleMask) - 3;
            // Zero or negative when every partner fits; it is read only when the cutoff is
            // reached. With 12 partners and 10 slots it is 2.
            int additionalEmpCount = swapWithEmployees.Count - numberOfImgs;
            int counter = 0;

            // One LayoutParams object is assigned to every bubble's container, and its LeftMargin
            // is raised as bubbles are added.
            var layoutParam = new RelativeLayout.LayoutParams(imageSize, imageSize);
            layoutParam.AddRule(LayoutRules.CenterInParent);

            foreach (var item in swapWithEmployees)
            {
                var resources = _context.Resources;
                Bitmap bitMap = null;
                global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawable circularBitmapDrawable = null;
                if (item?.Image != null)
                {
                    bitMap = BitmapFactory.DecodeByteArray(item.Image, 0, item.Image.Length);
                    circularBitmapDrawable = global::Android.Support.V4.Graphics.Drawable.RoundedBitmapDrawableFactory
                        .Create(resources, bitMap);
                    circularBitmapDrawable.Circular = true;
                }

                // When counter reaches numberOfImgs the loop stops and the '+N' bubble is shown.
                // If numberOfImgs is 0 this happens at the first partner; if it is negative the
                // cutoff is never reached and all partners are drawn.
                if (numberOfImgs != counter)
                {
                    var relativeImage = new RelativeLayout(_context) { LayoutParameters = layoutParam };
                    if (counter > 0)
                    {
                        // A 40 dp step against a 52 dp bubble makes each bubble overlap the one
                        // before by 12 dp, the bubbleMask width.
                        layoutParam.LeftMargin += Helper.ConvertDpToPixel(_context, 40f);
                    }
                    if (bitMap != null)
                    {
                        // The 50 dp photo sits inside the 52 dp container over the imgbubblemask
                        // background.
                        relativeImage.Background = _context.GetDrawable(Resource.Drawable.imgbubblemask);
                        var employeeImage = new ImageView(_context.ApplicationContext);
                        var displayedImageParams = new ViewGroup.LayoutParams(displayedImageSize, displayedImageSize);
                        employeeImage.SetImageDrawable(circularBitmapDrawable);
                        employeeImage.SetScaleType(ImageView.ScaleType.FitXy);
                        employeeImage.LayoutParameters = displayedImageParams;
                        relativeImage.AddView(employeeImage);
                    }
                    else
                    {
                        SetEmployeeInitials(item, relativeImage);
                    }
                    holder.EmployeeImagesFL.AddView(relativeImage);
                }
                else
                {
                    holder.AdditionalEmpBubble.Visibility = ViewStates.Visible;
                    // Shows how many partners were left over, e.g. '+2' for 12 partners and 10
                    // slots.
                    holder.AdditionalEmpBubble.Text = "+" + additionalEmpCount;
                    break;
                }
                counter++;
            }

        }

        private void SetEmployeeInitials(EmployeeDirectory item, RelativeLayout relativeLayout)
        {
            relativeLayout.RemoveAllViews();
            relativeLayout.Background = _context.GetDrawable(Resource.Drawable.empbubblemask);
            var firstNameArray = item.FirstName.ToCharArray();
            var lastNameArray = item.LastName.ToCharArray();
            var layoutParam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParam.AddRule(LayoutRules.CenterInParent);
            var initialsText = new TextView(_context) { LayoutParameters = layoutParam, TextSize = 21 };
            initialsText.SetTextColor(Color.ParseColor("#0288D2"));
            initialsText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            // The empty string makes this string concatenation rather than adding two chars as
            // numbers; an empty or null name throws.
            initialsText.Text = firstNameArray[0] + "" + lastNameArray[0];
            relativeLayout.AddView(initialsText);
        }
    }
}
