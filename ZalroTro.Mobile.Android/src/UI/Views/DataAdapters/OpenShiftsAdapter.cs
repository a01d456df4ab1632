/*
 * Binds a list of open shift schedules to list rows and handles the actions taken on those rows.
 * GetView inflates each row and fills in its times, hours and colored strip. It then wires one of
 * two sets of handlers, chosen by GlobalContext.IsSupervisor: supervisors can publish, edit,
 * delete and open a quick view of a shift, while other users can request the shift and see its
 * distance. Publishing, deleting and requesting run on the thread pool through ScheduleSyncTask
 * and ScheduleOpenShiftTask, and report their results through Helper.Success and Helper.Failed.
 * The _progressDialog field is replaced by each Publish or AddOpenShiftRequest call and handed to
 * those reporters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using EventArgs = System.EventArgs;
using Android.Support.V4.Content;

using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Presentation.Mobile;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class OpenShiftsAdapter : BaseAdapter
    {
        /// <summary>
        /// Activity used to inflate layouts, load resources, build dialogs and start the edit
        /// screen with StartActivityForResult.
        /// </summary>
        private Activity _context;
        /// <summary>
        /// The shifts shown, in row order. A row's position indexes straight into this list, and
        /// CreateOpenShiftRequest looks shifts up here by TimeClockScheduleID.
        /// </summary>
        private List<TimeClockSchedule> _openShifts;
        /// <summary>
        /// Holds the dialog from the latest Publish or AddOpenShiftRequest call. Each of those
        /// calls overwrites it before passing it to Helper.Success or Helper.Failed.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// Current location as text, parsed by LocationTools.GetLocationFromCoordinates in the same
        /// way as the job's "latitude, longitude" string. When it is null or empty, no distance is
        /// shown.
        /// </summary>
        private string _coords;
        /// <summary>
        /// Passed as customAction to Helper.Success after a schedule is deleted or a shift request
        /// is sent. It may be null.
        /// </summary>
        private Action _syncAction;

        public OpenShiftsAdapter(Activity context, List<TimeClockSchedule> openShifts, string coords = null, Action syncAction = null)
        {
            this._context = context;
            this._openShifts = openShifts;
            this._coords = coords;
            this._syncAction = syncAction;
        }

        /// <summary>
        /// Returns the position itself as the item, not the schedule; the schedule is reached
        /// through _openShifts by position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            OpenShiftsAdapterViewHolder holder = null;

            // ElementAt indexes the list by position, so position must lie between 0 and Count -
            // 1.
            var openShiftItem = _openShifts.ElementAt(position);
            openShiftItem.EmployeeID = -1; //-1 is used as a something to indicate that this schedule is just a open shift and not assigned to a employee

            // Only a view whose Tag holds a holder bound to this same schedule is reused. Anything
            // else is inflated fresh below.
            if (view != null)
                holder = view.Tag as OpenShiftsAdapterViewHolder;
            if (holder != null && !object.ReferenceEquals(holder.Schedule, openShiftItem))
                holder = null;

            // Handlers are attached only on this path, when a row is freshly inflated. A reused
            // row keeps its handlers, and they capture that holder and its schedule; the reuse
            // check above makes sure they belong to the schedule now being shown.
            if (holder == null)
            {
                holder = new OpenShiftsAdapterViewHolder();
                var inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                view = inflater.Inflate(Resource.Layout.DayDetailListItem, parent, false);
                // Schedule and OpenShiftItem refer to the same object. The handlers read Schedule,
                // and the styling further down reads OpenShiftItem.
                holder.Schedule = openShiftItem;
                holder.OpenShiftItem = openShiftItem;
                holder.InTimeTextView = view.FindViewById<TextView>(Resource.Id.InOutList);
                holder.OutTimeTextView = view.FindViewById<TextView>(Resource.Id.InByList);
                holder.HoursValueTV = view.FindViewById<TextView>(Resource.Id.HoursValueTV);
                holder.HoursTV = view.FindViewById<TextView>(Resource.Id.HoursTV);
                holder.ColorSchedView = view.FindViewById<View>(Resource.Id.ColorSchedView);
                holder.Dash = view.FindViewById<TextView>(Resource.Id.Dash);
                holder.DraftTV = view.FindViewById<TextView>(Resource.Id.DraftTV);
                holder.ToggleMenu = view.FindViewById<ImageView>(Resource.Id.ToggleMenu);
                holder.ListItemParentRL = view.FindViewById<RelativeLayout>(Resource.Id.ListItemParentRL);
                holder.HiddenMenuLL = view.FindViewById<LinearLayout>(Resource.Id.HiddenMenuLL);
                holder.SchedEditIV = view.FindViewById<ImageButton>(Resource.Id.SchedEditIV);
                holder.SchedDeleteIV = view.FindViewById<ImageButton>(Resource.Id.SchedDeleteIV);
                holder.SchedQuickViewIV = view.FindViewById<ImageButton>(Resource.Id.SchedQuickViewIV);
                holder.PublishSwitch = view.FindViewById<SwitchCompat>(Resource.Id.PublishSwitch);
                holder.TakeShiftDistanceQuickViewLL = view.FindViewById<RelativeLayout>(Resource.Id.TakeShiftDistanceQuickViewLL);
                holder.TakeShiftTV = view.FindViewById<TextView>(Resource.Id.TakeShiftTV);
                holder.OpenShiftQuickViewIV = view.FindViewById<ImageView>(Resource.Id.OpenShiftQuickViewIV);
                holder.MilesTV = view.FindViewById<TextView>(Resource.Id.MilesTV);
                holder.PublishedTV = view.FindViewById<TextView>(Resource.Id.PublishedTV);
                holder.LocationIV = view.FindViewById<ImageView>(Resource.Id.LocationIV);

                holder.InTimeTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.OutTimeTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DraftTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
                holder.MilesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.TakeShiftTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.PublishedTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // Both times are formatted with the stored hour-format setting, the same way the
                // quick view formats them.
                holder.InTimeTextView.Text = TimeTools.GetTimeFormat(openShiftItem.StartTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                holder.OutTimeTextView.Text = TimeTools.GetTimeFormat(openShiftItem.EndTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                // Uses the TimeSpan Hours component, not TotalHours. So 09:00 to 17:30 shows 8,
                // and a span of 1 day 2 hours shows 2.
                holder.HoursValueTV.Text = openShiftItem.EndTime.Subtract(openShiftItem.StartTime).Hours.ToString();

                // Mutate gives this row's background its own drawable state, so setting its color
                // does not recolor other rows built from the same background resource.
                var d = (GradientDrawable)holder.ColorSchedView.Background.Mutate();

                //Scheduled color strip
                if (!string.IsNullOrEmpty(openShiftItem.ColorCode))
                {
                    // ColorCode holds hex digits without the leading '#'; for example "FF5722"
                    // becomes "#FF5722". An empty or null code falls back to the fixed blue below.
                    d.SetColor(Color.ParseColor("#" + openShiftItem.ColorCode));
                }
                else
                {
                    d.SetColor(Color.ParseColor("#0288D2"));
                }

                //Check if supervisor
                if (GlobalContext.IsSupervisor)
                {
                    holder.TakeShiftDistanceQuickViewLL.Visibility = ViewStates.Gone;

                    // The row starts 55dp shorter so the hidden menu takes no space. The toggle
                    // handler below adds the same 55dp back when the menu is shown.
                    var pixelsNeeded = Helper.ConvertDpToPixel(_context, 55); //55 pixels for the eye icon, pencil icon and trashcan icon
                    holder.ListItemParentRL.LayoutParameters.Height = holder.ListItemParentRL.LayoutParameters.Height - pixelsNeeded; //Subtract because need to compensate for "visible" height

                    holder.PublishSwitch.ThumbDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.slider_thumb);
                    holder.PublishSwitch.TrackDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.slider_track);

                    // The checked state is set before the CheckedChange handler is attached, so
                    // this initial value does not trigger a Publish call.
                    holder.PublishSwitch.Checked = holder.Schedule.Published.HasValue && holder.Schedule.Published.Value;
                    // Toggling writes the new state to the schedule and saves it through Publish.
                    // ChangeColorViewWidth then restyles the row and adjusts the shared publish
                    // count.
                    holder.PublishSwitch.CheckedChange += (s, e) =>
                    {
                        var publishSwitch = (SwitchCompat)s;
                        holder.Schedule.Published = publishSwitch.Checked;
                        Publish(holder.Schedule);
                        ChangeColorViewWidth(holder);
                    };

                    // Showing the menu grows both the row and the color strip by 55dp, and hiding
                    // it shrinks both back, so repeated toggles keep the heights balanced. The
                    // strip is not shrunk at bind time; its height changes only while the menu is
                    // shown.
                    holder.ToggleMenu.Click += delegate
                    {
                        var menuPixels = Helper.ConvertDpToPixel(_context, 55); //55 pixels for the eye icon, pencil icon and trashcan icon

                        if (holder.HiddenMenuLL.Visibility == ViewStates.Gone)
                        {
                            holder.HiddenMenuLL.Visibility = ViewStates.Visible;
                            //Add pixels to expand view
                            holder.ListItemParentRL.LayoutParameters.Height = holder.ListItemParentRL.LayoutParameters.Height + menuPixels; //Add because need to compensate for "visible" height
                            holder.ColorSchedView.LayoutParameters.Height = holder.ColorSchedView.LayoutParameters.Height + menuPixels;
                        }
                        else
                        {
                            holder.HiddenMenuLL.Visibility = ViewStates.Gone;
                            holder.ColorSchedView.LayoutParameters.Height = holder.ColorSchedView.LayoutParameters.Height - menuPixels;
                            holder.ListItemParentRL.LayoutParameters.Height = holder.ListItemParentRL.LayoutParameters.Height - menuPixels; //Subtract because need to compensate for "visible" height
                        }
                    };

                    // Opens SvAddScheduleActivity in edit mode with request code 0, passing the
                    // schedule as JSON in the "ScheduleModel" extra.
                    holder.SchedEditIV.Click += delegate
                    {
                        Helper.Debounce(() =>
                        {
                            Intent intent = new Intent();
                            intent.SetClass(_context, typeof(SvAddScheduleActivity));
                            intent.PutExtra("ScheduleModel", holder.Schedule.ToJson());
                            intent.PutExtra("isEdit", true);
                            _context.StartActivityForResult(intent, 0);
                        }, 350);
                    };

                    holder.SchedDeleteIV.Click += delegate
                    {
                        Helper.Debounce(() =>
                        {
                            // Builds a delete request limited to this one schedule ID, using the
                            // schedule's own start and end times as the date range.
                            var deleteItem = new DeleteSchedulesParameter();
                            var empIDList = new System.Collections.Generic.List<int>();

                            // GetView sets EmployeeID to -1 before binding, so a schedule shown by
                            // this adapter takes the else branch and the list holds -1.
                            if (holder.Schedule.EmployeeID == null)
                                empIDList = null;
                            else
                                empIDList.Add(holder.Schedule.EmployeeID.Value);

                            deleteItem.EmployeeIDs = empIDList;
                            deleteItem.OverideDefaults = false;
                            deleteItem.OverrideStartDate = holder.Schedule.StartTime;
                            deleteItem.OverrideEndDate = holder.Schedule.EndTime;
                            deleteItem.OnlyDeleteThisID = holder.Schedule.TimeClockScheduleID;

                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(_context,
                                "Delete Schedule",
                                " Would you like to delete the selected schedule?",
                                CustomMessageBox.MessageType.Question,
                                true,
                                true,
                                false,
                                "No",
                                "Yes",
                                false,
                                () =>
                                {
                                    messageBox.Close();
                                },
                                () =>
                                {
                                    // Runs only when the user chooses "Yes"; the other callback
                                    // just closes the box. The box is closed before the delete
                                    // work is queued.
                                    messageBox.Close();

                                    //Offload to background thread, since its very heavy
                                    ThreadPool.QueueUserWorkItem(async o =>
                                        await ScheduleSyncTask.DeleteSchedule(deleteItem,
                                                                              () =>
                                                                              {
                                                                                  Helper.Success(_context, "Schedule deleted successfully!", customAction: _syncAction);
                                                                              },
                                                                              () =>
                                                                              {
                                                                                  Helper.Failed(_context, "Unfortunately the schedule did not delete successfully. Would you like to try again?");
                                                                              }).ConfigureAwait(false));
                                });
                            messageBox.Show();
                        }, 350);
                    };

                    holder.SchedQuickViewIV.Click += (e, ea) =>
                    {
                        Helper.Debounce(() =>
                        {
                            // Opens the quick view for this row's own schedule, without an
                            // addSched.
                            SetupQuickView(holder);
                        }, 350);
                    };

                    holder.PublishSwitch.Click += (s, e) =>
                    {
                        // Clicking flips only Selected. The Published value and the save are
                        // handled by the CheckedChange handler above.
                        holder.PublishSwitch.Selected = !holder.PublishSwitch.Selected;
                    };
                }
                else
                {
                    const int itemSpacing = 55;
                    var pixelsNeeded = Helper.ConvertDpToPixel(_context, itemSpacing);

                    // The schedule ID is stored as a tag on the button and read back in the click
                    // handler below. CreateOpenShiftRequest then uses it to find the shift in
                    // _openShifts.
                    holder.TakeShiftTV.SetTag(Resource.Id.tagOpenShiftID, openShiftItem.TimeClockScheduleID);

                    holder.ToggleMenu.Visibility = ViewStates.Gone;
                    holder.TakeShiftDistanceQuickViewLL.Visibility = ViewStates.Visible;

                    //Set up quick view take click
                    holder.TakeShiftTV.Click += (v, s) =>
                    {
                        Helper.Debounce(() =>
                        {
                            var tv = (TextView)v;
                            int openShiftID = (int)tv.GetTag(Resource.Id.tagOpenShiftID);

                            // Choosing "Yes" closes the box, then builds and sends a request for
                            // the tagged shift. "Cancel" only closes the box.
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(_context,
                                "Take Open Shift",
                                "Are you sure you want to take the selected open shift?",
                                CustomMessageBox.MessageType.Warning,
                                true,
                                true,
                                false,
                                "Cancel",
                                "Yes",
                                true,
                                () =>
                                {
                                    messageBox.Close();
                                },
                                () =>
                                {
                                    messageBox.Close();
                                    var openShiftRequest = CreateOpenShiftRequest(openShiftID);
                                    AddOpenShiftRequest(openShiftRequest);
                                });
                            messageBox.Show();
                        }, 350);
                    };

                    holder.OpenShiftQuickViewIV.Click += (v, s) =>
                    {
                        Helper.Debounce(() =>
                        {
                            // ScheduleRequestPopup receives the holder and the start and end times
                            // already formatted in the row's text views.
                            var popUp = new ScheduleRequestPopup(_context, holder, holder.InTimeTextView.Text, holder.OutTimeTextView.Text);
                            popUp.Show();
                        }, 350);
                    };

                    // SingleOrDefault throws if the job lookup has two entries with this JobID,
                    // and gives null when there is none or JobLookup is null. The coordinate entry
                    // is then matched on the job's Code, and the first match is taken.
                    LookupEntity entity = GlobalContext.PresentationManager.JobLookup?.SingleOrDefault(s => s.Id == openShiftItem.JobID);
                    var jobCodeCoords = LocationTools.jobAndCoordsList?.Where(x => x.JobCode == entity?.Code).FirstOrDefault();

                    // A distance needs all three of these: a current location, a matching job, and
                    // coordinates for that job's code. Otherwise the location icon and the mileage
                    // are hidden.
                    if (!string.IsNullOrEmpty(_coords) && entity != null && jobCodeCoords != null)
                    {
                        var jobLocation = LocationTools.GetLocationFromCoordinates(jobCodeCoords.Latitude + ", " + jobCodeCoords.Longitude);
                        var currentLocation = LocationTools.GetLocationFromCoordinates(_coords);
                        var miles = LocationTools.GetDistanceInMiles(jobLocation, currentLocation);
                        // The "#.0" format keeps one decimal and drops a leading zero, so 12.34
                        // gives "12.3 mi." and 0.5 gives ".5 mi.". A null distance leaves just "
                        // mi.".
                        holder.MilesTV.Text = (miles != null ? miles.Value.ToString("#.0") : "") + " mi.";
                        holder.LocationIV.Visibility = ViewStates.Visible;
                        holder.MilesTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.LocationIV.Visibility = ViewStates.Gone;
                        holder.MilesTV.Visibility = ViewStates.Gone;
                    }
                }

                var layoutParams = holder.ColorSchedView.LayoutParameters;

                // A schedule whose Published is null counts as a draft. Drafts get a 3dp strip,
                // the draft label and grey text; published schedules get a 14dp strip and dark
                // text. ChangeColorViewWidth applies the same widths when the switch changes, but
                // takes its colors from resources instead of these literals.
                var isPublished = holder.OpenShiftItem.Published.HasValue && holder.OpenShiftItem.Published.Value;
                if (!isPublished)
                {
                    var color = Color.ParseColor("#979797");
                    //Draft/Not Published width adjust
                    layoutParams.Width = Helper.ConvertDpToPixel(_context, 3);
                    holder.DraftTV.Visibility = ViewStates.Visible;
                    holder.InTimeTextView.SetTextColor(color);
                    holder.OutTimeTextView.SetTextColor(color);
                    holder.Dash.SetTextColor(color);
                    holder.HoursValueTV.SetTextColor(color);
                    holder.HoursTV.SetTextColor(color);
                }
                else
                {
                    var color = Color.ParseColor("#373737");
                    layoutParams.Width = Helper.ConvertDpToPixel(_context, 14);
                    holder.DraftTV.Visibility = ViewStates.Gone;
                    holder.InTimeTextView.SetTextColor(color);
                    holder.OutTimeTextView.SetTextColor(color);
                    holder.Dash.SetTextColor(color);
                    holder.HoursValueTV.SetTextColor(color);
                    holder.HoursTV.SetTextColor(color);
                }

                // Assigning the layout params back to the view applies the width change.
                holder.ColorSchedView.LayoutParameters = layoutParams;

                // Stores the holder so the reuse check can find it on the next bind.
                view.Tag = holder;
            }
            return view;
        }

        #region Behavior

        /// <summary>
        /// Shows a dialog without a title bar that holds the schedule's times, hour total,
        /// published state, notes and cost center entries. When addSched is given, the times,
        /// hours, published state and entries come from it; otherwise they come from
        /// holder.Schedule. The notes and the strip's background always come from the holder.
        /// </summary>
        private void SetupQuickView(OpenShiftsAdapterViewHolder holder, TimeClockSchedule addSched = null)
        {
            const int colorViewWidth = 14;
            var dlgAlert = new Dialog(_context, Android.Resource.Style.ThemeLight_NoTitleBar);

            View scheduleQuickView = _context.LayoutInflater.Inflate(Resource.Layout.ScheduleDetailView, null);
            var employeeNameTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.EmployeeNameTV);
            var publishSwitch = scheduleQuickView.FindViewById<SwitchCompat>(Resource.Id.PublishSwitch);
            var notesTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.NotesTV);
            var closeBtn = scheduleQuickView.FindViewById<Button>(Resource.Id.CloseBtn);
            var squishIndicatorView = scheduleQuickView.FindViewById<View>(Resource.Id.SquishIndicatorView);
            var colorView = scheduleQuickView.FindViewById<ImageView>(Resource.Id.ColorView);
            var questionMarkCloseIV = scheduleQuickView.FindViewById<RelativeLayout>(Resource.Id.CloseChevronRL);
            var openTitleTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.OpenTitle);
            var inTimeTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.StartTimeTV);
            var inTimeTitleTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.InTitleTV);
            var outTimeTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.EndTimeTV);
            var hourTotalTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.HourTotalTV);
            var titleTotalHourTV = scheduleQuickView.FindViewById<TextView>(Resource.Id.TotalHoursTitleTV);
            var laborCostsRV = scheduleQuickView.FindViewById<RecyclerView>(Resource.Id.CostCenterRecyclerView);
            var layout = scheduleQuickView.FindViewById<NestedScrollView>(Resource.Id.ScrollLayout);

            //Set switch for published
            publishSwitch.ThumbDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.slider_thumb);
            publishSwitch.TrackDrawable = ContextCompat.GetDrawable(_context, Resource.Drawable.slider_track);

            var numofHours = (addSched == null) ? holder.Schedule.EndTime.Subtract(holder.Schedule.StartTime).Hours.ToString() : addSched.EndTime.Subtract(addSched.StartTime).Hours.ToString();

            // With no addSched, the total is copied from the row's text. GetView computed that
            // text from the same Hours component, so both show the same number.
            hourTotalTV.Text = (addSched == null) ? holder.HoursValueTV.Text : addSched.EndTime.Subtract(addSched.StartTime).Hours.ToString();

            var startTime = (addSched == null) ? holder.Schedule.StartTime : addSched.StartTime;
            var endTime = (addSched == null) ? holder.Schedule.EndTime : addSched.EndTime;

            inTimeTV.Text = TimeTools.GetTimeFormat(startTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
            outTimeTV.Text = TimeTools.GetTimeFormat(endTime, Helper.RetrieveSettings(Constants.SettingHourFormat));

            //Publish logic
            bool published;
            if (addSched == null)
            {
                published = holder.Schedule.Published.HasValue && holder.Schedule.Published.Value;
            }
            else
            {
                published = addSched.Published.HasValue && addSched.Published.Value;
            }

            publishSwitch.Checked = published;

            // Notes come from holder.Schedule even when addSched is given. The scroll area that
            // holds them is hidden when they are empty.
            notesTV.Text = holder.Schedule?.Notes;
            layout.Visibility = string.IsNullOrEmpty(notesTV.Text) ? ViewStates.Gone : ViewStates.Visible;

            //Color view
            squishIndicatorView.Background = holder.ColorSchedView.Background;
            var layoutParams = squishIndicatorView.LayoutParameters;
            if (!published)
            {
                //Draft/Not Published width adjust
                layoutParams.Width = Helper.ConvertDpToPixel(_context, 3);
            }
            else
            {
                layoutParams.Width = Helper.ConvertDpToPixel(_context, colorViewWidth);
            }
            squishIndicatorView.LayoutParameters = layoutParams;

            //Add fonts
            openTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            inTimeTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            titleTotalHourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            hourTotalTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            inTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            outTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            notesTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            closeBtn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            employeeNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            // Cost center entries are laid out two to a row.
            var layoutManager = new GridLayoutManager(_context, 2);

            laborCostsRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            laborCostsRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));

            laborCostsRV.SetLayoutManager(layoutManager);

            //Populate Top Half Items
            var parentOrAddSchedule = (addSched == null) ? holder.Schedule : addSched;
            List<MenuEntity> entities = Helper.GetEntityList(parentOrAddSchedule);

            var adaptEntity = new CostCenterAdapter(_context, entities, layoutManager, true, false);
            laborCostsRV.SetAdapter(adaptEntity);

            // This handler saves through Publish only. The row's styling and the publish count
            // change only through the row switch's handler.
            publishSwitch.Click += (s, e) =>
            {
                publishSwitch.Selected = !publishSwitch.Selected;
                // Selected is flipped first, and Published then follows the switch's checked
                // state. For example, switching it on sets Published to true.
                parentOrAddSchedule.Published = publishSwitch.Checked;
                Publish(parentOrAddSchedule);
            };

            closeBtn.Click += delegate
            {
                // Dismisses the dialog; the schedule keeps any change the switch already saved.
                Helper.Debounce(() =>
                {
                    dlgAlert.Dismiss();
                }, 350);
            };

            dlgAlert.SetContentView(scheduleQuickView);
            dlgAlert.Window.DecorView.Top = 100;

            dlgAlert.Show();
        }

        /// <summary>
        /// Builds a new take-shift request for the selected employee from the shift in _openShifts
        /// that has the given ID. First throws InvalidOperationException if no shift has that ID.
        /// Notes are copied from the shift, and all three timestamps are set to the current local
        /// time.
        /// </summary>
        private TimeClockScheduleOpenShiftRequest CreateOpenShiftRequest(int shiftID)
        {
            var request = new TimeClockScheduleOpenShiftRequest();
            var tcOpenShiftSched = _openShifts.Where(x => x.TimeClockScheduleID == shiftID).First();

            request.ApprovedBySupervisorID = null; //alwayss null because its the first time creating it
            // The requester is the employee held in
            // GlobalContext.PresentationManager.SelectedEmployeeID.
            request.EmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
            request.ModifiedOn = DateTimeOffset.Now.DateTime;
            request.Notes = tcOpenShiftSched.Notes;
            request.PendingTimeStamp = DateTimeOffset.Now.DateTime;
            request.RequestTimeStamp = DateTimeOffset.Now.DateTime;
            request.Status = 1;
            request.TimeClockScheduleID = shiftID;
            request.TimeClockScheduleOpenShiftRequestID = 0; //0 IDs are for adding requests

            return request;
        }

        /// <summary>
        /// Shows a progress dialog, then sends the request on a thread-pool thread. On failure,
        /// Helper.Failed gets a callback that calls this method again with the same request, which
        /// creates a fresh progress dialog for the retry. On success, _syncAction is passed on.
        /// </summary>
        private void AddOpenShiftRequest(TimeClockScheduleOpenShiftRequest openShiftRequest)
        {
            _progressDialog = new CustomProgressDialog(_context, "Requesting open shift...");
            _progressDialog.Show();

            Action onSuccess = () => { Helper.Success(_context, "Your request to take the open shift has been sent and will be reviewed by a supervisor.", _progressDialog, customAction: _syncAction); };
            Action onFailed = () => { Helper.Failed(_context, "Your request to take the open shift could not be completed. Do you want to try again?", _progressDialog, () => { AddOpenShiftRequest(openShiftRequest); }); };
            //Offload to background thread, since its very heavy
            ThreadPool.QueueUserWorkItem(async o =>
                await ScheduleOpenShiftTask.AddScheduleOpenShiftRequest(openShiftRequest, onSuccess, onFailed).ConfigureAwait(false));
        }

        /// <summary>
        /// Restyles a row after its switch changed Published, and adjusts the number in
        /// SvScheduleFragment._publishCountTV. Becoming unpublished adds one and becoming published
        /// subtracts one; for example, "4" becomes "5" when a schedule is switched to draft. The
        /// text must parse as an integer, or Convert.ToInt32 throws.
        /// </summary>
        private void ChangeColorViewWidth(OpenShiftsAdapterViewHolder holder)
        {
            var layoutParams = holder.ColorSchedView.LayoutParameters;

            if (!holder.Schedule.Published.HasValue || !holder.Schedule.Published.Value)
            {
                layoutParams.Width = Helper.ConvertDpToPixel(_context, 3);
                holder.ColorSchedView.LayoutParameters = layoutParams;
                SvScheduleFragment._publishCountTV.Text = (Convert.ToInt32(SvScheduleFragment._publishCountTV.Text) + 1).ToString();
                holder.DraftTV.Visibility = ViewStates.Visible;
                holder.InTimeTextView.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_draft_light)));
                holder.OutTimeTextView.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_draft_light)));
                holder.Dash.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_draft_light)));
                holder.HoursTV.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_draft_light)));
                holder.HoursValueTV.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_draft_light)));
            }
            else
            {
                layoutParams.Width = Helper.ConvertDpToPixel(_context, 14);
                holder.ColorSchedView.LayoutParameters = layoutParams;
                SvScheduleFragment._publishCountTV.Text = (Convert.ToInt32(SvScheduleFragment._publishCountTV.Text) - 1).ToString();
                holder.DraftTV.Visibility = ViewStates.Gone;
                holder.InTimeTextView.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_publish_light)));
                holder.OutTimeTextView.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_publish_light)));
                holder.Dash.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_publish_light)));
                holder.HoursTV.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_publish_light)));
                holder.HoursValueTV.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.color_publish_light)));
            }
        }

        /// <summary>
        /// Saves the schedule's new Published value through ScheduleSyncTask.SaveSchedule on a
        /// thread-pool thread. The success message is chosen from Published.Value when the callback
        /// runs, so callers set Published before calling, as both switch handlers do. A failure
        /// shows a message with no retry callback.
        /// </summary>
        private void Publish(TimeClockSchedule schedule)
        {
            _progressDialog = new CustomProgressDialog(_context, "Publishing schedules in progress...");
            _progressDialog.Show();

            Action onSuccess = () => Helper.Success(_context, schedule.Published.Value
                                                                  ? "Schedule published successfully!"
                                                                  : "The selected schedule has been unpublished", _progressDialog);
            Action onError = () => Helper.Failed(_context, "Unfortunately the schedule did not save successfully. Would you like to try again?", _progressDialog);

            //Offload to background thread, since its very heavy
            ThreadPool.QueueUserWorkItem(async _ =>
                    await ScheduleSyncTask.SaveSchedule(schedule, onSuccess, onError).ConfigureAwait(false));
        }

        #endregion

        /// <summary>
        /// A null list counts as empty, giving zero rows.
        /// </summary>
        public override int Count
        {
            get { return _openShifts == null ? 0 : _openShifts.Count; }
        }
    }
}
