/*
 * Feeds an Android expandable list of employee schedules from a nested dictionary that maps group
 * ID to employee ID to that employee's schedules. Each group is one outer key, and each child is
 * one employee card. GetGroupView and GetChildView build each view once, cache it by position and
 * return the cached view on later calls. After a delete, Succeed clears the child cache and calls
 * NotifyDataSetChanged, so the cards are rebuilt from the edited dictionary. A card shows the
 * employee's earliest schedule and adds a row for every later one, each with its own publish
 * switch and edit, delete and quick-view actions. Publish and delete run on the thread pool and
 * report back through Succeed or Failed, which post to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Positions map to keys through Dictionary enumeration order (ElementAt). GetChildrenCount,
    /// GetChildView and GetGroupView therefore agree only while scheduleDictionary keeps the same
    /// order between calls.
    /// </summary>
    public class ExpandableScheduleListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Header views by group position. The field is static, so every instance shares one cache.
        /// The constructor replaces it, which discards the headers of any earlier adapter.
        /// </summary>
        public static Dictionary<int, global::Android.Views.View> groupViews;
        private Activity context;
        private List<EmployeeDirectory> employees;
        private List<LookupEntity> groupByCCList;
        private readonly List<int> groupIDList;
        /// <summary>
        /// Supplies card names and is the fallback source for initials, while employees supplies
        /// the profile images.
        /// </summary>
        private List<InternalEmployee> internalEmps;
        /// <summary>
        /// Working values overwritten on every GetChildView call. A card's own main schedule lives
        /// in its ViewHolder, because these fields change as other positions are drawn.
        /// </summary>
        private List<TimeClockSchedule> employeeScheduleList;
        private readonly bool isDictionary;
        /// <summary>
        /// Set by Publish and dismissed by both Succeed and Failed, so a later publish replaces the
        /// reference to an earlier dialog.
        /// </summary>
        private CustomProgressDialog progressDialog = null;
        private TimeClockSchedule scheduleItem;
        private string sortBy;
        private readonly int totalSchedsCount;
        /// <summary>
        /// Built child views by group position, then child position. GetChildView returns these
        /// instead of the recycled convertView, so a card's state (open menu, added rows, switch)
        /// persists until Succeed resets the cache.
        /// </summary>
        private Dictionary<int, Dictionary<int, global::Android.Views.View>> views;
        /// <summary>
        /// Maps group ID (0 for the ungrouped bucket) to employee ID to that employee's schedules.
        /// For example, {12: {301: [s1, s2]}} gives one group with one card showing s1 and s2 in
        /// start-time order.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<TimeClockSchedule>>> scheduleDictionary;
        /// <summary>
        /// Holds the result of the last DeleteSchedule call. Succeed removes a schedule from
        /// scheduleDictionary only when this is true, and resets it afterwards.
        /// </summary>
        private bool deleted;
        private Fragment fragment;

        /// <summary>
        /// sortBy affects only the employee order in group 0, or in every group when groupByCCList
        /// is null. Any value other than "A-Z" sorts by first name descending. Both employee lists
        /// are loaded once here, so employees added later are not seen by this adapter.
        /// </summary>
        public ExpandableScheduleListAdapter(Activity context, Dictionary<int, Dictionary<int, List<TimeClockSchedule>>> schedules, int totalSchedsCount, List<LookupEntity> groupByCCList, Fragment fragment, string sortBy = "A-Z")
        {
            isDictionary = true;
            this.context = context;
            this.totalSchedsCount = totalSchedsCount;
            views = new Dictionary<int, Dictionary<int, global::Android.Views.View>>();
            scheduleDictionary = schedules;
            this.groupByCCList = groupByCCList;
            this.sortBy = sortBy;
            this.fragment = fragment;
            groupViews = new Dictionary<int, global::Android.Views.View>();
            employees = Fragments.EmployeeDirectory.GetList().OrderBy(x => x.FirstName).ToList();
            internalEmps = DataContext.GetEmployeeList().OrderBy(x => x.FirstName).ToList();
        }

        /// <summary>
        /// One group per outer key, including a group left with no employees after its last
        /// schedule is deleted.
        /// </summary>
        public override int GroupCount { get => scheduleDictionary.Count; }

        /// <summary>
        /// Ids are plain positions (GetGroupId, GetChildId), so they stay stable only while the
        /// dictionary order holds.
        /// </summary>
        public override bool HasStableIds => true;

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Child and group objects are not used. GetChildView reads everything straight from
            // scheduleDictionary.
            return "";
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Counts employees, not schedules: an employee with three schedules is one child.
            return scheduleDictionary.ElementAt(groupPosition).Value.Count;
        }

        public override global::Android.Views.View GetChildView(int groupPosition, int childPosition,
            bool isLastChild, global::Android.Views.View convertView, ViewGroup parent)
        {
            try
            {
                var employeeID = 0;
                employeeScheduleList = new List<TimeClockSchedule>();
                // Group 0 is the ungrouped bucket and the only group sorted by name. When
                // groupByCCList is null, every group position reads key 0.
                if ((scheduleDictionary.ContainsKey(0) && groupPosition == 0) || groupByCCList is null)
                {
                    var schedule = scheduleDictionary[0];
                    var schedules = new List<InternalEmployee>();
                    foreach (var item in schedule)
                    {
                        // First throws InvalidOperationException when no InternalEmployee has this
                        // key. The outer catch then logs it, and the unfilled convertView is
                        // returned.
                        var matchingEmployee = internalEmps.Where(x => x.EmployeeID == item.Key).First();
                        if (matchingEmployee != null)
                            schedules.Add(matchingEmployee);
                    }
                    // Sorting runs on every call, so childPosition indexes name order rather than
                    // dictionary order. With Zoe, Ana and Ben, "A-Z" makes child 0 Ana; any other
                    // value makes child 0 Zoe.
                    if (sortBy.Equals("A-Z"))
                        schedules = schedules.OrderBy(x => x.FirstName).ToList();
                    else
                        schedules = schedules.OrderByDescending(x => x.FirstName).ToList();
                    employeeID = schedules.ElementAt(childPosition).EmployeeID;
                    // Ordering by StartTime makes index 0 the earliest shift, which becomes the
                    // card's main schedule. Every later schedule becomes an additional row.
                    employeeScheduleList = scheduleDictionary[0][employeeID].OrderBy(x => x.StartTime).ToList();
                }
                else
                {
                    // Other groups follow dictionary enumeration order for both the group and the
                    // employee, with no name sorting.
                    employeeID = scheduleDictionary[scheduleDictionary.ElementAt(groupPosition).Key].ElementAt(childPosition).Key;
                    employeeScheduleList = scheduleDictionary[scheduleDictionary.ElementAt(groupPosition).Key][employeeID].OrderBy(x => x.StartTime).ToList();
                }
                // An employee key with an empty list throws here, and the exception is logged by
                // the catch.
                scheduleItem = employeeScheduleList[0];

                ViewHolder holder = null;
                // Builds the card only when no view is cached for this position. Either way, the
                // convertView passed by the list is discarded and replaced.
                if (!views.ContainsKey(groupPosition) || (views.ContainsKey(groupPosition) && !views[groupPosition].ContainsKey(childPosition)))
                {
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.listitem_schedule_card_view, null);

                    var employee = employees.FirstOrDefault(x => x.EmployeeID == employeeID);
                    var internalEmp = internalEmps.FirstOrDefault(x => x.EmployeeID == employeeID);
                    holder = new ViewHolder()
                    {
                        Schedule = scheduleItem,
                        ListItemParentRL = convertView.FindViewById<RelativeLayout>(Resource.Id.listItem),
                        Name = convertView.FindViewById<TextView>(Resource.Id.nameText),
                        InTimeTextView = convertView.FindViewById<TextView>(Resource.Id.inTimeTextView),
                        OutTimeTextView = convertView.FindViewById<TextView>(Resource.Id.outTimeTextView),
                        HoursValueTV = convertView.FindViewById<TextView>(Resource.Id.hoursValueTV),
                        HoursTV = convertView.FindViewById<TextView>(Resource.Id.hoursTV),
                        ProfilePic = convertView.FindViewById<ImageView>(Resource.Id.profileImageView),
                        EmpInitialRL = convertView.FindViewById<RelativeLayout>(Resource.Id.empInitialsRl),
                        ColorSchedView = convertView.FindViewById<View>(Resource.Id.ColorSchedView),
                        Dash = convertView.FindViewById<TextView>(Resource.Id.dashTextView),
                        DraftTV = convertView.FindViewById<TextView>(Resource.Id.DraftTV),
                        PublishedTV = convertView.FindViewById<TextView>(Resource.Id.publishTV),
                        ToggleMenu = convertView.FindViewById<ImageView>(Resource.Id.toggleMenu),
                        HiddenMenuLL = convertView.FindViewById<LinearLayout>(Resource.Id.hiddenMenuLL),
                        PublishSwitch = convertView.FindViewById<SwitchCompat>(Resource.Id.publishedSwitch),
                        AdditionalSchedsViewsLL = convertView.FindViewById<LinearLayout>(Resource.Id.additionalViewsLL),
                        SchedEditIV = convertView.FindViewById<ImageButton>(Resource.Id.editButton),
                        SchedDeleteIV = convertView.FindViewById<ImageButton>(Resource.Id.deleteButton),
                        SchedQuickViewIV = convertView.FindViewById<ImageButton>(Resource.Id.quickViewButton),
                        ConflictDotIV = convertView.FindViewById<ImageView>(Resource.Id.conflictDotView),
                    };
                    holder.Name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    holder.PublishedTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                    holder.InTimeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    holder.OutTimeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    holder.HoursValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    holder.HoursTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    holder.DraftTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
                    holder.PublishSwitch.ThumbDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleThumb);
                    holder.PublishSwitch.TrackDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleTrack);
                    // Published is nullable, and null counts as unpublished, as in every other
                    // publish check in this class.
                    holder.PublishSwitch.Checked = holder.Schedule.Published != null && holder.Schedule.Published.Value;
                    // Toggling saves immediately: the holder's schedule is edited in place, sent
                    // through Publish, and then the bar width and unpublished counter are updated.
                    // Checked is assigned above before this handler is attached, so building the
                    // card does not trigger a save.
                    holder.PublishSwitch.CheckedChange += (object s, CompoundButton.CheckedChangeEventArgs e) =>
                    {
                        var switchControl = (SwitchCompat)s;
                        var scheduleX = holder.Schedule;
                        scheduleX.Published = switchControl.Checked;
                        Publish(scheduleX);
                        ChangeColorViewWidth(scheduleX.Published, holder.ColorSchedView);
                    };

                    // internalEmp comes from FirstOrDefault, so an ID with no InternalEmployee
                    // throws NullReferenceException here, and the catch logs it.
                    holder.Name.Text = internalEmp.Name;
                    holder.InTimeTextView.Text = TimeTools.GetTimeFormat(holder.Schedule.StartTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                    holder.OutTimeTextView.Text = TimeTools.GetTimeFormat(holder.Schedule.EndTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                    // TotalHours formatted with "#.##" gives at most two decimals and drops
                    // trailing zeros. For example, 09:00 to 17:30 gives "8.5", exactly 8 hours
                    // gives "8", and a zero-length shift gives an empty string.
                    holder.HoursValueTV.Text = (holder.Schedule.EndTime - holder.Schedule.StartTime).TotalHours.ToString("#.##");
                    // These local functions close over this call's holder, so each card's buttons
                    // act on that card's own main schedule.
                    holder.ToggleMenu.Click += ToggleMenu_Click;
                    holder.SchedEditIV.Click += SchedEditIV_Click;
                    holder.SchedDeleteIV.Click += SchedDeleteIV_Click;
                    // No additional schedule is passed, so the quick view shows this card's main
                    // schedule and reuses its hours text.
                    holder.SchedQuickViewIV.Click += (e, ea) => { Helper.Debounce(() => { SetupQuickView(holder, employee, internalEmp); }); };
                    // Selected is flipped on each click. The save itself comes from the
                    // CheckedChange handler above.
                    holder.PublishSwitch.Click += (a, b) => { holder.PublishSwitch.Selected = !holder.PublishSwitch.Selected; };

                    SetupColorView(holder.ColorSchedView, holder.Schedule);
                    SetUserImage(holder.ProfilePic, holder.EmpInitialRL, employee, internalEmp);
                    var colorSchedViewParams = holder.ColorSchedView.LayoutParameters;
                    // Unpublished (null or false) gets a 3 dp bar, grey text and the Draft label;
                    // published gets a 14 dp bar, dark text and no label. ChangeColorViewWidth
                    // later changes only the bar width, so these colours stay as set here until
                    // the card is rebuilt.
                    if (holder.Schedule.Published is null || (holder.Schedule.Published != null && !holder.Schedule.Published.Value))
                    {
                        colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 3f);
                        holder.ColorSchedView.LayoutParameters = colorSchedViewParams;
                        holder.InTimeTextView.SetTextColor(Color.ParseColor("#979797"));
                        holder.OutTimeTextView.SetTextColor(Color.ParseColor("#979797"));
                        holder.Dash.SetTextColor(Color.ParseColor("#979797"));
                        holder.DraftTV.SetTextColor(Color.ParseColor("#979797"));
                        holder.HoursValueTV.SetTextColor(Color.ParseColor("#979797"));
                        holder.HoursTV.SetTextColor(Color.ParseColor("#979797"));
                        holder.DraftTV.SetTextColor(Color.ParseColor("#979797"));
                        holder.DraftTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 14f);
                        holder.ColorSchedView.LayoutParameters = colorSchedViewParams;
                        holder.InTimeTextView.SetTextColor(Color.ParseColor("#373737"));
                        holder.OutTimeTextView.SetTextColor(Color.ParseColor("#373737"));
                        holder.Dash.SetTextColor(Color.ParseColor("#373737"));
                        holder.DraftTV.SetTextColor(Color.ParseColor("#373737"));
                        holder.HoursValueTV.SetTextColor(Color.ParseColor("#373737"));
                        holder.HoursTV.SetTextColor(Color.ParseColor("#373737"));
                        holder.DraftTV.Visibility = ViewStates.Gone;
                    }

                    // The loop starts at 1 because element 0 is the main schedule already shown on
                    // the card.
                    if (employeeScheduleList.Any())
                    {
                        var atLeastOneConflict = true;
                        for (int i = 1; i < employeeScheduleList.Count; i++)
                        {
                            var parentSchedule = employeeScheduleList[0];
                            var childSchedule = employeeScheduleList[i];

                            // Each later schedule is compared only with the first one and counts
                            // as no conflict only when it starts after the first one ends. With a
                            // first shift of 09:00–17:00, a shift starting at 18:00 gets no dot,
                            // while one starting at 16:00 or 17:00 gets one.
                            if (childSchedule.StartTime > parentSchedule.StartTime && childSchedule.StartTime > parentSchedule.EndTime)
                                atLeastOneConflict = false;
                            else
                                atLeastOneConflict = true;

                            // Each call adds a row and grows the card by 40 dp, so a card ends up
                            // with one row fewer than the employee's schedule count.
                            SetupAdditionalSchedules(employeeScheduleList[i], holder, employee, internalEmp, atLeastOneConflict);
                        }
                    }
                    // Stores the holder on the view's Tag so the cached branch below can recover
                    // it.
                    convertView.Tag = holder;

                    if (!views.ContainsKey(groupPosition))
                    {
                        var newDict = new Dictionary<int, View>();
                        newDict.Add(childPosition, convertView);
                        views.Add(groupPosition, newDict);
                    }
                    else
                    {
                        // Add would throw on an existing key, but this branch runs only when no
                        // view is cached for this child.
                        views[groupPosition].Add(childPosition, convertView);
                    }
                }
                else
                {
                    // Cached views keep their original content and handlers, so data changed
                    // elsewhere appears only after the cache is cleared.
                    var view = views[groupPosition][childPosition];
                    convertView = view;
                    holder = (ViewHolder)convertView.Tag;
                }
                // Deletes only this card's main schedule: OnlyDeleteThisID limits the request to
                // its TimeClockScheduleID, and its start and end are passed as the override range.
                void SchedDeleteIV_Click(object sender, EventArgs e)
                {
                    Helper.Debounce(() =>
                    {
                        var deleteItem = new DeleteSchedulesParameter();
                        var employeeIDs = new List<int>();
                        employeeIDs.Add(holder.Schedule.EmployeeID.Value);
                        deleteItem.EmployeeIDs = employeeIDs;
                        deleteItem.OverideDefaults = false;
                        deleteItem.OverrideStartDate = holder.Schedule.StartTime;
                        deleteItem.OverrideEndDate = holder.Schedule.EndTime;
                        deleteItem.OnlyDeleteThisID = holder.Schedule.TimeClockScheduleID;
                        CustomMessageBox messageBox = null;
                        messageBox = new CustomMessageBox(context, "Delete Schedule", $" Would you like to delete the selected schedule?", CustomMessageBox.MessageType.Question, showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "No", okButtonText: "Yes", allowClose: false,
                            cancelEvent: () => { messageBox.Close(); },
                            okEvent: () =>
                            {
                                messageBox.Close();

                                // The delete runs on a pool thread, and Succeed and Failed post
                                // back to the UI thread themselves. The awaited result is stored
                                // in deleted, which Succeed's OK handler reads to decide whether
                                // to remove the schedule locally.
                                ThreadPool.QueueUserWorkItem(async o =>
                                {
                                    deleted = await ScheduleSyncTask.DeleteSchedule(deleteItem, () => Succeed("Schedule deleted successfully!", holder.Schedule), () => Failed("Unfortunately the schedule did not delete successfully. Would you like to try again?")).ConfigureAwait(false);
                                });
                            }
                            , showInputField: false);
                        messageBox.Show();
                    });
                }

                // Opens the editor with the schedule as JSON and isEdit set. The result goes to
                // the hosting fragment with request code 0, not to this adapter.
                void SchedEditIV_Click(object sender, EventArgs e)
                {
                    Helper.Debounce(() =>
                    {
                        var intent = new Intent();
                        intent.SetClass(context, typeof(SvAddScheduleActivity));
                        intent.PutExtra("ScheduleModel", holder.Schedule.ToJson());
                        intent.PutExtra("isEdit", true);
                        fragment.StartActivityForResult(intent, 0);
                    });
                }

                // Opening adds 70 dp to both the card and its colour bar, and closing subtracts
                // the same amount. The two branches must stay paired, or the card's height drifts
                // from its menu state.
                void ToggleMenu_Click(object sender, EventArgs e)
                {
                    var height = Helper.ConvertDpToPixel(context, 70);
                    if (holder.HiddenMenuLL.Visibility == ViewStates.Gone)
                    {
                        holder.HiddenMenuLL.Visibility = ViewStates.Visible;
                        holder.ListItemParentRL.LayoutParameters.Height += height;
                        holder.ColorSchedView.LayoutParameters.Height += height;
                    }
                    else
                    {
                        holder.HiddenMenuLL.Visibility = ViewStates.Gone;
                        holder.ColorSchedView.LayoutParameters.Height -= height;
                        holder.ListItemParentRL.LayoutParameters.Height -= height;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or reusing a card is logged. The method still returns
                // convertView, which may be the caller's recycled view or a partly filled new one.
                DataContext.SaveException<Exception>($"ExpandableScheduleListAdapter.GetChildView", ex);
            }
            return convertView;
        }

        /// <summary>
        /// Runs after a switch toggle: resizes the bar (3 dp unpublished, 14 dp published) and
        /// adjusts the fragment's counter, which counts unpublished schedules. Unpublishing turns
        /// "5" into "6", and publishing turns it into "4". The counter text must parse as an
        /// integer, or Convert.ToInt32 throws FormatException.
        /// </summary>
        private void ChangeColorViewWidth(bool? published, global::Android.Views.View colorSchedView)
        {
            var colorSchedViewParams = colorSchedView.LayoutParameters;
            if (published is null || (published != null && !published.Value))
            {
                colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 3f);
                colorSchedView.LayoutParameters = colorSchedViewParams;
                SvScheduleFragment._publishCountTV.Text = (Convert.ToInt32(SvScheduleFragment._publishCountTV.Text) + 1).ToString();
            }
            else
            {
                colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 14f);
                colorSchedView.LayoutParameters = colorSchedViewParams;
                SvScheduleFragment._publishCountTV.Text = (Convert.ToInt32(SvScheduleFragment._publishCountTV.Text) - 1).ToString();
            }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Group objects are not used. The header is built from scheduleDictionary in
            // GetGroupView.
            return 0;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// isExpanded is not read, and once built the cached header is returned as is, so its look
        /// does not change with expansion.
        /// </summary>
        public override global::Android.Views.View GetGroupView(int groupPosition, bool isExpanded,
            global::Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (!groupViews.ContainsKey(groupPosition))
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.custom_expandable_header, null);

                var epxandMoreLL = view.FindViewById<LinearLayout>(Resource.Id.epxandMoreLL);
                var headerLL = view.FindViewById<LinearLayout>(Resource.Id.headerLL);
                var headerTV = view.FindViewById<TextView>(Resource.Id.headerTextView);
                var logoIV = view.FindViewById<ImageView>(Resource.Id.logoIV);
                var countTV = view.FindViewById<TextView>(Resource.Id.groupItemCounter);

                // A header gets a label only when grouping data exists and the key is not 0; group
                // 0 keeps the layout's default text. An entry with Code "100" and Description
                // "Kitchen" gives "100 - Kitchen". First throws when no entry has the group ID.
                if (!(groupByCCList is null) && groupByCCList.Any())
                {
                    var groupID = scheduleDictionary.ElementAt(groupPosition).Key;
                    if (groupID != 0)
                    {
                        var groupByCC = groupByCCList.Where(x => x.Id == groupID).First();
                        var _groupByCC = groupByCC.Code + " - " + groupByCC.Description;
                        headerTV.Text = _groupByCC;
                    }
                }

                // Cached before styling. The same instance is styled below, so the cache ends up
                // holding the finished view.
                groupViews[groupPosition] = view;

                // Only the first header gets the logo image.
                if (groupPosition == 0)
                    logoIV.SetImageResource(Resource.Drawable.logoHP);

                headerTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                countTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                
                epxandMoreLL.Visibility = ViewStates.Gone;
                headerLL.Visibility = ViewStates.Visible;

            }
            else
            {
                var view1 = groupViews[groupPosition];
                view = view1;
            }
            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// Called from background callbacks, so all UI work is posted to the UI thread. It
        /// dismisses the progress dialog from Publish if one is set, and both buttons only close
        /// the box.
        /// </summary>
        private void Failed(string message)
        {
            context.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(context, progressDialog);
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(context, "Error", message, CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showNeutralButton: false, showOkButton: true, cancelButtonText: "Cancel", okButtonText: "OK",
                    allowClose: false,
                    cancelEvent: () => { messageBox.Close(); },
                    okEvent: () => { messageBox.Close(); },
                    showInputField: false);

                messageBox.Show();
            });
        }

        private void Publish(TimeClockSchedule schedule)
        {
            // The dialog is kept in the field so Succeed or Failed can dismiss it when the save
            // completes.
            progressDialog = new CustomProgressDialog(context, $"Publishing schedules in progress...");
            progressDialog.Show();
            // SaveSchedule runs off the UI thread, and its callbacks go to Succeed or Failed,
            // which post back to the UI thread. Succeed receives no schedule here because only a
            // delete needs one.
            ThreadPool.QueueUserWorkItem(async s =>
            {
                await Shared.BackgroundTasks.ScheduleSyncTask.SaveSchedule(schedule, () =>
                {
                    // Published is read with .Value because every caller sets it from a switch's
                    // Checked state just before calling Publish.
                    var message = schedule.Published.Value ? "Schedule published successfully!" : "The selected schedule has been unpublished";
                    Succeed(message);

                }, () =>
                {
                    Failed("Unfortunately the schedule did not save successfully. Would you like to try again?");
                }).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Adds one row for a later schedule of the same employee to the card in holder. The row
        /// has the same actions as the main schedule, bound to employeeSchedule, and conflict shows
        /// the dot computed in GetChildView.
        /// </summary>
        private void SetupAdditionalSchedules(TimeClockSchedule employeeSchedule, ViewHolder holder, EmployeeDirectory employee, Shared.SwagProxy.InternalEmployee internalEmp, bool conflict)
        {
            // Grows the card by 40 dp per added row so the parent layout makes room for it.
            holder.ListItemParentRL.LayoutParameters.Height += Helper.ConvertDpToPixel(context, 40f);
            var view = context.LayoutInflater.Inflate(Resource.Layout.listitem_add_schedule_card_view, null);
            var addScheduleItem = employeeSchedule;

            holder.AdditionalSchedsViewsLL.AddView(view);
            var ColorAddSchedView = view.FindViewById<View>(Resource.Id.ColorAddSchedView);
            var dash = view.FindViewById<TextView>(Resource.Id.dash);
            var etScheduleDifference = view.FindViewById<TextView>(Resource.Id.etScheduleDifference);
            var hoursTV = view.FindViewById<TextView>(Resource.Id.addHoursTV);
            var etInScheduleTime = view.FindViewById<TextView>(Resource.Id.etInScheduleTime);
            var etOutScheduleTime = view.FindViewById<TextView>(Resource.Id.etOutScheduleTime);
            var toggleMenu = view.FindViewById<ImageView>(Resource.Id.addToggleMenu);
            var addEditorLL = view.FindViewById<RelativeLayout>(Resource.Id.addEditorLL);
            var hiddenMenuAddLL = view.FindViewById<LinearLayout>(Resource.Id.hiddenMenuLL);
            var addEditBtn = view.FindViewById<ImageButton>(Resource.Id.editButton);
            var addDeleteBtn = view.FindViewById<ImageButton>(Resource.Id.deleteButton);
            var addQuickViewBtn = view.FindViewById<ImageButton>(Resource.Id.quickViewButton);
            var addStatusText = view.FindViewById<TextView>(Resource.Id.publishTV);
            var addToggleSwitch = view.FindViewById<SwitchCompat>(Resource.Id.publishedSwitch);
            var conflictIV = view.FindViewById<ImageView>(Resource.Id.addConflictDotView);
            addToggleSwitch.ThumbDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleThumb);
            addToggleSwitch.TrackDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleTrack);
            // As on the main card, Checked is set before the handler is attached, so setting up
            // the row does not save anything.
            addToggleSwitch.Checked = addScheduleItem.Published != null && addScheduleItem.Published.Value;
            addToggleSwitch.CheckedChange += (object s, CompoundButton.CheckedChangeEventArgs e) =>
            {
                var switchControl = (SwitchCompat)s;
                addScheduleItem.Published = switchControl.Checked;
                Publish(addScheduleItem);
                ChangeColorViewWidth(addScheduleItem.Published, ColorAddSchedView);
            };

            etInScheduleTime.Text = TimeTools.GetTimeFormat(addScheduleItem.StartTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
            etOutScheduleTime.Text = TimeTools.GetTimeFormat(addScheduleItem.EndTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
            conflictIV.Visibility = conflict ? ViewStates.Visible : ViewStates.Gone;
            // TimeSpan.Hours is the whole-hours component, unlike the main card's TotalHours: 8.5
            // hours shows "8", and a 24-hour shift shows "0".
            etScheduleDifference.Text = (addScheduleItem.EndTime - addScheduleItem.StartTime).Hours.ToString();
            // Mutate gives this view its own drawable state, so setting the colour does not
            // recolour other views that share the same background resource.
            var colorSchedViewDrawable = (GradientDrawable)ColorAddSchedView.Background.Mutate();
            if (!string.IsNullOrEmpty(addScheduleItem.ColorCode))
            {
                // ColorCode is stored without the leading #, so "FF5722" becomes "#FF5722". An
                // unparseable code makes ParseColor throw, and the exception reaches
                // GetChildView's catch.
                colorSchedViewDrawable.SetColor((int)Color.ParseColor("#" + addScheduleItem.ColorCode));
            }
            else
            {
                colorSchedViewDrawable.SetColor((int)Color.ParseColor("#0288D2"));
            }

            var colorSchedViewParams = ColorAddSchedView.LayoutParameters;
            if (addScheduleItem.Published is null || (addScheduleItem.Published != null && !addScheduleItem.Published.Value))
            {
                colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 3f);
                ColorAddSchedView.LayoutParameters = colorSchedViewParams;
            }
            else
            {
                colorSchedViewParams.Width = Helper.ConvertDpToPixel(context, 14f);
                ColorAddSchedView.LayoutParameters = colorSchedViewParams;
            }
            // Opening the row menu adds 70 dp to the row's editor and to the card, but twice that
            // to the row's colour bar. Closing reverses the same amounts.
            toggleMenu.Click += (object a, EventArgs b) =>
            {
                if (hiddenMenuAddLL.Visibility == ViewStates.Gone)
                {
                    hiddenMenuAddLL.Visibility = ViewStates.Visible;
                    var height = Helper.ConvertDpToPixel(context, 70);

                    ColorAddSchedView.LayoutParameters.Height += height * 2;
                    addEditorLL.LayoutParameters.Height += height;
                    holder.ListItemParentRL.LayoutParameters.Height += height;
                }
                else
                {
                    hiddenMenuAddLL.Visibility = ViewStates.Gone;
                    var height = Helper.ConvertDpToPixel(context, 70);
                    addEditorLL.LayoutParameters.Height -= height;
                    ColorAddSchedView.LayoutParameters.Height -= height * 2;
                    holder.ListItemParentRL.LayoutParameters.Height -= height;
                }

            };

            addEditBtn.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(context, typeof(SvAddScheduleActivity));
                    intent.PutExtra("ScheduleModel", addScheduleItem.ToJson());
                    intent.PutExtra("isEdit", true);
                    fragment.StartActivityForResult(intent, 0);
                });
            };

            // Uses the same confirmation and single-ID delete as the main card, aimed at this
            // row's schedule. Succeed later removes it from the data by TimeClockScheduleID.
            addDeleteBtn.Click += (object a, EventArgs b) =>
            {
                Helper.Debounce(() =>
                {
                    var deleteItem = new DeleteSchedulesParameter();
                    var employeeIDs = new List<int>();
                    employeeIDs.Add(addScheduleItem.EmployeeID.Value);
                    deleteItem.EmployeeIDs = employeeIDs;
                    deleteItem.OverideDefaults = false;
                    deleteItem.OverrideStartDate = addScheduleItem.StartTime;
                    deleteItem.OverrideEndDate = addScheduleItem.EndTime;
                    deleteItem.OnlyDeleteThisID = addScheduleItem.TimeClockScheduleID;
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(context, "Delete Schedule", $" Would you like to delete the selected schedule?", CustomMessageBox.MessageType.Question, showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "No", okButtonText: "Yes", allowClose: false,
                        cancelEvent: () => { messageBox.Close(); },
                        okEvent: () =>
                        {
                            messageBox.Close();
                            ThreadPool.QueueUserWorkItem(async o =>
                            {
                                deleted = await ScheduleSyncTask.DeleteSchedule(deleteItem, () => Succeed("Schedule deleted successfully!", addScheduleItem), () =>  Failed("Unfortunately the schedule did not delete successfully. Would you like to try again?")).ConfigureAwait(false);
                            });
                        }
                        , showInputField: false);
                    messageBox.Show();
                });
            };

            // Exceptions from the quick view are caught here and written to the console, so they
            // never reach DataContext.SaveException.
            addQuickViewBtn.Click += (a, b) =>
            {
                Helper.Debounce(()=> {
                    try
                    {
                        SetupQuickView(holder, employee, internalEmp, addScheduleItem);
                    }
                    catch(Exception ex)
                    {
                        System.Console.WriteLine("$lala error => " + ex.ToString());
                    }
                });
            };

            addToggleSwitch.Click += (a, b) =>
            {
                addToggleSwitch.Selected = !addToggleSwitch.Selected;
            };

            etOutScheduleTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            etScheduleDifference.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            etInScheduleTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dash.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addStatusText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            hoursTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Fills the main card's colour bar from the schedule's ColorCode, prefixed with #, or
        /// falls back to the default blue. Mutate keeps the change local to this view.
        /// </summary>
        private void SetupColorView(global::Android.Views.View colorSchedView, TimeClockSchedule schedule)
        {
            var colorSchedViewDrawable = (GradientDrawable)colorSchedView.Background.Mutate();
            if (!string.IsNullOrEmpty(schedule.ColorCode))
            {
                colorSchedViewDrawable.SetColor((int)Color.ParseColor("#" + schedule.ColorCode));
            }
            else
            {
                colorSchedViewDrawable.SetColor((int)Color.ParseColor("#0288D2"));
            }
        }

        /// <summary>
        /// Opens a dialog with one schedule's details: addSched when given, otherwise the card's
        /// main schedule. For the main schedule, hours reuse the card's TotalHours text; for an
        /// additional one, they use the whole-hours component.
        /// </summary>
        private void SetupQuickView(ViewHolder holder, EmployeeDirectory employee, Shared.SwagProxy.InternalEmployee internalEmp, TimeClockSchedule addSched = null)
        {
            var dlgAlert = new Dialog(this.context, Resource.Style.Theme_CustomDialog);
            var alert = context.LayoutInflater.Inflate(Resource.Layout.alert_quick_view, null);
            var shiftsTV = alert.FindViewById<TextView>(Resource.Id.shiftsTV);
            var publishedSwitch = alert.FindViewById<SwitchCompat>(Resource.Id.quickViewPublishedSwitch);
            var notes = alert.FindViewById<TextView>(Resource.Id.noteText);
            var closeButton = alert.FindViewById<Button>(Resource.Id.closeButton);
            var colorView = alert.FindViewById<View>(Resource.Id.colorView);
            var profileImg = alert.FindViewById<ImageView>(Resource.Id.profileImg);
            var empInitialRL = alert.FindViewById<RelativeLayout>(Resource.Id.empInitialRL);
            var name = alert.FindViewById<TextView>(Resource.Id.name);
            var inScheduleTime = alert.FindViewById<TextView>(Resource.Id.inScheduleTime);
            var workingHoursTV = alert.FindViewById<TextView>(Resource.Id.quickViewHoursTV);
            var outScheduleTime = alert.FindViewById<TextView>(Resource.Id.outScheduleTime);
            var workingHoursValueTV = alert.FindViewById<TextView>(Resource.Id.quickViewHoursValueTV);
            var statusText = alert.FindViewById<TextView>(Resource.Id.statusText);
            var costCenter = alert.FindViewById<RecyclerView>(Resource.Id.costCenterRecyclerView);

            publishedSwitch.ThumbDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleThumb);
            publishedSwitch.TrackDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ToggleTrack);

            name.Text = holder.Name.Text;
            notes.Text = holder.Schedule.Notes;
            var endTime = addSched is null ? holder.Schedule.EndTime : addSched.EndTime;
            var difference = (endTime - (addSched is null ? holder.Schedule.StartTime : addSched.StartTime)).Hours.ToString();
            workingHoursValueTV.Text = addSched is null ? holder.HoursValueTV.Text : difference;
            var startDate = addSched is null ? holder.Schedule.StartTime : addSched.StartTime;
            var endDate = addSched is null ? holder.Schedule.EndTime : addSched.EndTime;
            inScheduleTime.Text = TimeTools.GetTimeFormat(startDate, Helper.RetrieveSettings(Constants.SettingHourFormat));
            outScheduleTime.Text = TimeTools.GetTimeFormat(endDate, Helper.RetrieveSettings(Constants.SettingHourFormat));

            // Null Published counts as unpublished here too, which also decides the bar width
            // below.
            var published = addSched is null ? holder.Schedule.Published != null && holder.Schedule.Published.Value : addSched.Published != null && addSched.Published.Value;
            publishedSwitch.Checked = published;
            notes.Visibility = string.IsNullOrEmpty(notes.Text) ? ViewStates.Gone : ViewStates.Visible;

            SetUserImage(profileImg, empInitialRL, employee, internalEmp);

            // The dialog's bar reuses the card's drawable instance and is then sized 3 dp or 14 dp
            // by publish state.
            colorView.Background = holder.ColorSchedView.Background;
            var colorViewParams = colorView.LayoutParameters;
            if (!published)
                colorViewParams.Width = Helper.ConvertDpToPixel(context, 3f);
            else
                colorViewParams.Width = Helper.ConvertDpToPixel(context, 14f);

            colorView.LayoutParameters = colorViewParams;

            name.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            inScheduleTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            outScheduleTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            workingHoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            workingHoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            statusText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            shiftsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            notes.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            closeButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);


            var layoutManager = new GridLayoutManager(context, 2);
            costCenter.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenter.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            costCenter.SetLayoutManager(layoutManager);

            var parentOrAddSchedule = addSched is null ? holder.Schedule : addSched;
            // Cost centers for the chosen schedule come from Helper.GetEntityList and are laid out
            // two per row.
            var cc = Helper.GetEntityList(parentOrAddSchedule);
            var adapter = new CostCenterAdapter(context, cc, layoutManager, false, true);
            costCenter.SetAdapter(adapter);
            // Selected is toggled first, and Published is then set to the switch's checked state before saving.
            // The dialog's switch is not connected to the card's switch or to the unpublished
            // counter.
            publishedSwitch.Click += (a, b) => 
            {
                publishedSwitch.Selected = !publishedSwitch.Selected;
                parentOrAddSchedule.Published = publishedSwitch.Checked;
                Publish(parentOrAddSchedule);
            };
            closeButton.Click += (a, b) =>
            {
                Helper.Debounce(()=> 
                {
                    dlgAlert.Dismiss();
                });
            };
            dlgAlert.SetContentView(alert);
            dlgAlert.Window.DecorView.Top = 100;
            dlgAlert.Show();
        }

        /// <summary>
        /// Shows either the directory photo as a circle or a box with the employee's initials. The
        /// directory entry is tried first for the image and names, and internalEmp supplies the
        /// names when there is no directory entry.
        /// </summary>
        private void SetUserImage(ImageView profilePic, RelativeLayout empInitials, EmployeeDirectory employee, Shared.SwagProxy.InternalEmployee internalEmp)
        {
            if (employee?.Image is null)
            {
                // Invisible keeps the picture's space in the layout while the initials box is
                // shown.
                profilePic.Visibility = ViewStates.Invisible;
                empInitials.Visibility = ViewStates.Visible;
                empInitials.Background = context.GetDrawable(Resource.Drawable.rectangle_shape_mediumblue);
                // Names are trimmed and their first characters taken, so "Ana" and " Lopez" give
                // "AL". An empty name throws IndexOutOfRangeException.
                char[] _charFirstName = employee is null ? internalEmp.FirstName.Trim().ToCharArray() : employee.FirstName.Trim().ToCharArray();
                char[] _charLastName = employee is null ? internalEmp.LastName.Trim().ToCharArray() : employee.LastName.Trim().ToCharArray();
                var layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                layoutParams.AddRule(LayoutRules.CenterInParent);
                var textView = new TextView(context);
                textView.LayoutParameters = layoutParams;
                textView.TextSize = 21;
                textView.SetTextColor(Color.ParseColor("#0288D2"));
                textView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                textView.Text = _charFirstName[0].ToString() + _charLastName[0].ToString();
                // Each call adds a new TextView. It is called once per new card and once per
                // quick-view dialog, each time with freshly inflated views.
                empInitials.AddView(textView);

            }
            else
            {
                profilePic.Visibility = ViewStates.Visible;
                empInitials.Visibility = ViewStates.Invisible;
                var res = context.Resources;
                // Image holds encoded image bytes, which BitmapFactory decodes before the result
                // is made circular.
                var image = BitmapFactory.DecodeByteArray(employee.Image, 0, employee.Image.Length);
                var rounded = RoundedBitmapDrawableFactory.Create(res, image);
                rounded.Circular = true;
                profilePic.SetImageDrawable(rounded);
                profilePic.SetScaleType(ImageView.ScaleType.FitXy);
            }
        }

        /// <summary>
        /// Shows a success box on the UI thread after dismissing the progress dialog. When deleted
        /// is set, tapping OK removes the schedule with the matching TimeClockScheduleID from
        /// scheduleDictionary, clears the child cache and notifies the list so every card is
        /// rebuilt.
        /// </summary>
        private void Succeed(string message, TimeClockSchedule schedule = null)
        {
            context.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(context, progressDialog);
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(context, "Success", message,
                    CustomMessageBox.MessageType.Success, okButtonText: "OK",
                    showInputField: false,
                    okEvent: () =>
                    {
                        messageBox.Close();
                        if (deleted)
                        {
                            try
                            {
                                // Marks that the schedule was found so the outer loop stops too;
                                // only the first match is removed.
                                var isWhile = false;
                                foreach (var item in scheduleDictionary)
                                {
                                    var employeeSchedule = item.Value;
                                    foreach (var empSchedule in employeeSchedule)
                                    {
                                        var emp = empSchedule.Value;
                                        var itemEmp = emp.Where(a => a.TimeClockScheduleID == schedule.TimeClockScheduleID).FirstOrDefault();
                                        if (itemEmp != null)
                                        {
                                            empSchedule.Value.Remove(itemEmp);
                                            // An employee whose last schedule was removed loses
                                            // its key, so the group's child count drops by one.
                                            // The group itself stays, even if it becomes empty.
                                            if (emp.Count == 0)
                                            {
                                                employeeSchedule.Remove(empSchedule.Key);
                                            }
                                            isWhile = true;
                                            // Breaking right after changing the dictionary stops
                                            // the foreach from advancing over it, which would
                                            // throw InvalidOperationException.
                                            break;
                                        }
                                    }
                                    if (isWhile)
                                        break;
                                }
                                deleted = false;
                                // Every cached card must be dropped because cards are cached by
                                // position, and positions shift once an employee is removed.
                                views = new Dictionary<int, Dictionary<int, View>>();
                                NotifyDataSetChanged();
                            }
                            catch(Exception ex)
                            {
                                DataContext.SaveException<Exception>($"ExpandableScheduleListAdapter.Succeed", ex);
                            }
                        }
                    });

                messageBox.Show();
            });
        }
        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in View.Tag. It holds a card's subviews and
        /// its main schedule, which the card's handlers edit and send.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public LinearLayout AdditionalSchedsViewsLL { get; set; }
            public View ColorSchedView { get; set; }
            public ImageView ConflictDotIV { get; set; }
            public TextView Dash { get; set; }
            public TextView DraftTV { get; set; }
            public RelativeLayout EmpInitialRL { get; set; }
            public LinearLayout HiddenMenuLL { get; set; }
            public TextView HoursTV { get; set; }
            public TextView HoursValueTV { get; set; }
            public TextView InTimeTextView { get; set; }
            public RelativeLayout ListItemParentRL { get; set; }
            public TextView Name { get; set; }
            public TextView OutTimeTextView { get; set; }
            public ImageView ProfilePic { get; set; }
            public TextView PublishedTV { get; set; }
            public SwitchCompat PublishSwitch { get; set; }
            public ImageButton SchedDeleteIV { get; set; }
            public ImageButton SchedEditIV { get; set; }
            public ImageButton SchedQuickViewIV { get; set; }
            public TimeClockSchedule Schedule { get; set; }
            public ImageView ToggleMenu { get; set; }
        }
    }
}
