/*
 * Shows the details of one schedule request the user made and lets them cancel it, in one of three
 * modes: cover request, trade request or open shift request. OnCreate deserializes JSON intent
 * extras, and whichever of the cover list, trade list or open-shift object ends up set picks the
 * mode. SetupLayout, the sync button and the cancel button all branch on those same null checks,
 * in the same order. Cover and trade modes fetch employee avatars on the thread pool, then build a
 * RecyclerView adapter back on the UI thread. Cancelling asks for confirmation and deletes the
 * request IDs in the background. On success it sets ScheduleRequestsActivity._forceSync and
 * finishes; on failure it offers a retry with the same IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using Android.Graphics;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.Classes;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.Tools;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Android.UI.Tools;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// The screen is locked to portrait and uses a theme without a title bar, so the layout's own
    /// header text and back button stand in for one.
    /// </summary>
    [Activity(Label = "MyCoverRequestDetailsActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class MyCoverRequestDetailsActivity : global::Android.App.Activity
    {
        Button _backButton;
        /// <summary>
        /// The sync button and the refresh progress image swap visibility: sync is hidden and
        /// progress shown while avatars load, and this is reversed once the adapter is set.
        /// </summary>
        Button _syncButton;

        Button _bottomBackButton;

        Button _cancelRequestButton;

        TextView _headerTV;
        TextView _coverMessageTV;
        TextView _dateTV;
        TextView _startTime;
        TextView _endTime;
        TextView _dashTV;
        TextView _hourTV;
        TextView _hoursValueTV;
        TextView _scheduleDateTV;
        TextView _statusTV;
        TextView _openShiftNotesTV;
        TextView _requestedOpenShiftDateTV;
        RecyclerView _employeeRV;
        ImageView _refreshProgressBar;
        AnimationDrawable _progressAnimationDrawable;

        string _schedColor;
        string _startTimeStr;
        string _endTimeStr;
        string _date;
        string _totalHours;

        View _colorSchedView;

        /// <summary>
        /// OnCreate assigns only one of these two lists or _myOpenShift, leaving the others null.
        /// Every later branch tests the cover list first, then the trade list, and otherwise treats
        /// the screen as an open shift.
        /// </summary>
        List<TimeClockScheduleCoverRequest> _employeesRequestedForCoverList;
        List<TimeClockScheduleTradeRequest> _employeesRequestedForTradeList;
        /// <summary>
        /// Schedules read from the "TradeWithScheds" extra and passed with the trade requests to
        /// the trade adapter; set only in trade mode.
        /// </summary>
        List<TimeClockSchedule> _tradeWithTcsList;


        /// <summary>
        /// Each cancel flow creates a new instance before showing its confirmation box. The delete
        /// callbacks read it later and hand it to Helper.Success or Helper.Failed.
        /// </summary>
        CustomProgressDialog _progressDialog;

        EmployeeViewCoverRequestAdapter _adapter;
        EmployeeViewTradeRequestAdapter _tradeAdapter;

        TimeClockScheduleOpenShiftRequest _myOpenShift;

        View _dividerView;

        /// <summary>
        /// A single shared instance, so that RemoveItemDecoration in cover mode finds the same
        /// object that AddItemDecoration attached in trade mode.
        /// </summary>
        ItemDecorationRecyclerView _itemDecor;

        /// <summary>
        /// Start and finish logging are turned off, so each CatchAndLog call in this activity logs
        /// only what it catches.
        /// </summary>
        readonly CatchLogger _logger = new CatchLogger(nameof(MyCoverRequestDetailsActivity)) { LogStart = false, LogFinish = false };
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                _logger.CatchAndLog(() =>
                {
                    // These must run before SetupLayout, because FindViewById needs the content
                    // view to be inflated first.
                    base.OnCreate(savedInstanceState);
                    SetContentView(Resource.Layout.MyCoverRequestDetailsLayout);

                    _schedColor = Intent.GetStringExtra("schedColor");
                    _startTimeStr = Intent.GetStringExtra("startTime");
                    _endTimeStr = Intent.GetStringExtra("endTime");
                    _date = Intent.GetStringExtra("date");
                    _totalHours = Intent.GetStringExtra("totalHours");
                    string employeesRequestedJsonCoverList = Intent.GetStringExtra("employeesRequestedForCoverJsonList");
                    string employeesRequestedJsonTradeList = Intent.GetStringExtra("employeesRequestedForTradeJsonList");
                    

                    /* 
                     * We are using the same details activity and layout to view all of the different schedule request types a manager is able to create.  
                     * Here we are sorting out what to show them based off of either the Cover list or Trade list being populated.  
                     */
                    if (employeesRequestedJsonCoverList != null)
                    {
                        // When both the cover and trade extras are present, the cover extra wins
                        // and the trade data is never read.
                        _employeesRequestedForCoverList = JsonConvert.DeserializeObject<List<TimeClockScheduleCoverRequest>>(employeesRequestedJsonCoverList);
                    }
                    else if (employeesRequestedJsonTradeList != null)
                    {
                        _employeesRequestedForTradeList = JsonConvert.DeserializeObject<List<TimeClockScheduleTradeRequest>>(employeesRequestedJsonTradeList);
                        // Trade mode also needs the schedules to trade with, which arrive as a
                        // separate JSON extra.
                        var tradeWithTcsListString = Intent.GetStringExtra("TradeWithScheds");
                        _tradeWithTcsList = JsonConvert.DeserializeObject<List<TimeClockSchedule>>(tradeWithTcsListString);
                    }
                    else //if neither lists were populated then this was schedule is for an open shift
                    {
                        // Open shift mode is chosen because both list extras are absent, not
                        // because this extra is present.
                        _myOpenShift = JsonConvert.DeserializeObject<TimeClockScheduleOpenShiftRequest>(Intent.GetStringExtra("myOpenShiftJson"));
                    }
                });

                // The order matters: SetupLayout assigns every view field that SetupActions and
                // SetupFonts dereference, and it also starts the load for the current mode. Each
                // step runs in its own CatchAndLog call.
                _logger.CatchAndLog(SetupLayout);
                _logger.CatchAndLog(SetupActions);
                _logger.CatchAndLog(SetupFonts);
            });
        }
        
        void SetupLayout()
        {
            _backButton = FindViewById<Button>(Resource.Id.BackButton);
            _syncButton = FindViewById<Button>(Resource.Id.SyncButton);

            _headerTV = FindViewById<TextView>(Resource.Id.HeaderText);
            _coverMessageTV = FindViewById<TextView>(Resource.Id.RequestPeopleMessageTV);
            _employeeRV = FindViewById<RecyclerView>(Resource.Id.EmployeeRecyclerView);
            _refreshProgressBar = FindViewById<ImageView>(Resource.Id.DetailSchedRequestsActivityProgressBarAnimation);

            _bottomBackButton = FindViewById<Button>(Resource.Id.BottomBackButton);

            _cancelRequestButton = FindViewById<Button>(Resource.Id.CancelRequestButton);

            _colorSchedView = FindViewById<View>(Resource.Id.ScheduleColorView);

            _dateTV = FindViewById<TextView>(Resource.Id.CurrentDateTextView);

            _scheduleDateTV = FindViewById<TextView>(Resource.Id.ScheduledDate);

            _startTime = FindViewById<TextView>(Resource.Id.StartTimeTV);
            _endTime = FindViewById<TextView>(Resource.Id.EndTimeTV);
            _dashTV = FindViewById<TextView>(Resource.Id.ScheduleTimeDashBetweenTV);
            _hourTV = FindViewById<TextView>(Resource.Id.HourTV);
            _hoursValueTV = FindViewById<TextView>(Resource.Id.HoursValueTV);
            _statusTV = FindViewById<TextView>(Resource.Id.StatusTV);
            _openShiftNotesTV = FindViewById<TextView>(Resource.Id.OpenShiftNotesTV);
            _requestedOpenShiftDateTV = FindViewById<TextView>(Resource.Id.RequestDateTV);

            _dividerView = FindViewById<View>(Resource.Id.DividerView);

            // Built once with three true flags and reused on every reload. It is attached only in
            // trade mode.
            _itemDecor = new ItemDecorationRecyclerView(true, true, true);

            LinearLayoutManager manager = new LinearLayoutManager(this);
            _employeeRV.SetLayoutManager(manager);

            // The cast requires this drawable resource to be an AnimationDrawable. It is started
            // once here; after that, only the image view's visibility changes.
            _progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.refresh_countdown_progress_animation);
            _refreshProgressBar.SetImageDrawable(_progressAnimationDrawable);

            _progressAnimationDrawable.Start();

            // The color view's background must be a GradientDrawable or the cast throws. The
            // circle is recolored in place rather than replaced.
            var circle = (GradientDrawable)_colorSchedView.Background;

            if (_schedColor == null)
            {
                // Fallback hex digits used when the caller passed no schedColor extra, so
                // ParseColor always gets a value.
                _schedColor = "0288D2";
            }

            // The extra holds hex digits without the leading '#'. For example, "0288D2" becomes
            // "#0288D2" before parsing.
            circle.SetColor(Color.ParseColor("#" + _schedColor));

            _scheduleDateTV.Text = _date;
            _startTime.Text = _startTimeStr;
            _endTime.Text = _endTimeStr;
            
            // Same branch order as in OnCreate, so the adapter set up here always matches the data
            // that was deserialized.
            if (_employeesRequestedForCoverList != null)
            {
                SetUpCoverRequestsAdapter();
            }
            else if (_employeesRequestedForTradeList != null)
            {
                SetUpTradeRequestsAdapter();
            }
            else
            {
                SetUpOpenShiftRequestsAdapter();
            }
        }

        void SetUpOpenShiftRequestsAdapter()
        {
            _headerTV.Text = "Open Shift Request";
            
            // The notes view is made visible only when there is text. Otherwise it keeps whatever
            // visibility the layout gives it.
            if (!String.IsNullOrEmpty(_myOpenShift.Notes))
            {
                _openShiftNotesTV.Visibility = global::Android.Views.ViewStates.Visible;
                _openShiftNotesTV.Text = _myOpenShift.Notes;
            }

            // Only open shift mode shows the hours value; the cover and trade setups hide both
            // hour views.
            _hoursValueTV.Text = _totalHours;
            
            // The format gives the full weekday name, full month name, two-digit day and
            // four-digit year, then 12-hour time with an AM/PM designator, all in the current
            // culture.
            _requestedOpenShiftDateTV.Text = _myOpenShift.RequestTimeStamp.ToString("dddd, MMMM dd, yyyy h:mm tt");
            _coverMessageTV.Text = "Requested Open Shift";
            // An open shift has no list of employees, so the list and its divider are removed from
            // the layout entirely.
            _employeeRV.Visibility = global::Android.Views.ViewStates.Gone;
            _dividerView.Visibility = global::Android.Views.ViewStates.Gone;

            _requestedOpenShiftDateTV.Visibility = global::Android.Views.ViewStates.Visible;

            // When the request's Status equals 2, the cancel button is hidden, so no cancel flow
            // can start from this screen.
            if (_myOpenShift.Status == 2)
            {
                _cancelRequestButton.Visibility = global::Android.Views.ViewStates.Gone;
            }
        }

        void SetUpCoverRequestsAdapter()
        {
            // For example, three entries give "Requested cover from 3 people".
            _coverMessageTV.Text = "Requested cover from " + _employeesRequestedForCoverList.Count().ToString() + " people";
            List<int> empIds = _employeesRequestedForCoverList.Select(x => x.EmployeeID).ToList();
            // The avatar lookup runs off the UI thread. Because of ConfigureAwait(false), the
            // continuation can stay on a pool thread, so all view work after it is posted through
            // RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                var employees = await EmployeeAvatarsTask.GetEmployeeAvatarList(empIds).ConfigureAwait(false);

                RunOnUiThread(() =>
                {
                    // The cover list is shown without the divider decoration. This removes it if
                    // an earlier trade build attached it.
                    if (_employeeRV.ItemDecorationCount > 0)
                        _employeeRV.RemoveItemDecoration(_itemDecor);
                    // A new adapter is built on every load, including each Sync, so the list
                    // reflects the avatars from the latest fetch.
                    _adapter = new EmployeeViewCoverRequestAdapter(this, _employeesRequestedForCoverList, _schedColor, _startTimeStr, _endTimeStr, _date, _totalHours, employees);

                    _employeeRV.SetAdapter(_adapter);

                    // The list height is fixed from the row count: 80 dp per row plus 50,
                    // converted to pixels. For example, 3 requests give 290 dp.
                    _employeeRV.LayoutParameters.Height = Helper.ConvertDpToPixel(this, _employeesRequestedForCoverList.Count * 80 + 50);

                    _syncButton.Visibility = global::Android.Views.ViewStates.Visible;
                    _refreshProgressBar.Visibility = global::Android.Views.ViewStates.Invisible;
                });
            });

            // These run immediately, before the background avatar fetch finishes.
            _hourTV.Visibility = global::Android.Views.ViewStates.Gone;
            _hoursValueTV.Visibility = global::Android.Views.ViewStates.Gone;
        }

        void SetUpTradeRequestsAdapter()
        {
            _headerTV.Text = "Your Trade Request";
            _coverMessageTV.Text = "Requested trade from " + _employeesRequestedForTradeList.Count().ToString() + " people";
            // The avatars here are looked up by TradeWithEmployeeID, the coworker each trade was
            // offered to, not by the requester.
            List<int> empIds = _employeesRequestedForTradeList.Select(x => x.TradeWithEmployeeID).ToList();
            ThreadPool.QueueUserWorkItem(async o =>
            {
                var employees = await EmployeeAvatarsTask.GetEmployeeAvatarList(empIds).ConfigureAwait(false);
                RunOnUiThread(() =>
                 {
                    // Unlike the cover path, this UI work is also wrapped in Helper.ActionWrapper.
                    Helper.ActionWrapper(this, () =>
    {
     // The decoration is added only when none is present. Sync rebuilds this list, and without the
     // check each reload would add the decoration again.
     if (_employeeRV.ItemDecorationCount == 0)
     {
         _employeeRV.AddItemDecoration(_itemDecor);
     }

     _tradeAdapter = new EmployeeViewTradeRequestAdapter(this, _employeesRequestedForTradeList, _tradeWithTcsList, employees);
 
     _employeeRV.SetAdapter(_tradeAdapter);

     // Trade rows get 250 dp each plus 50. For example, 2 trades give 550 dp before conversion to
     // pixels.
     _employeeRV.LayoutParameters.Height = Helper.ConvertDpToPixel(this, _employeesRequestedForTradeList.Count * 250 + 50);



     _syncButton.Visibility = global::Android.Views.ViewStates.Visible;
     _refreshProgressBar.Visibility = global::Android.Views.ViewStates.Invisible;
    });
                 });
            });
            _hourTV.Visibility = global::Android.Views.ViewStates.Gone;
            _hoursValueTV.Visibility = global::Android.Views.ViewStates.Gone;
        }
        
		void SetupFonts()
		{
            // Most views get the medium weight; only the header uses the regular Cera face.
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _coverMessageTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _bottomBackButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _cancelRequestButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _startTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _scheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _openShiftNotesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _requestedOpenShiftDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _hourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
		}

		void SetupActions()
		{
            // Every click handler passes 350 to Helper.Debounce so that rapid repeated taps
            // collapse into one action.
            _backButton.Click += (a, b) => { Helper.Debounce(() => Finish(), 350); };
            // Sync repeats this visibility swap itself. The avatar load it starts puts the sync
            // button back once the adapter is rebuilt.
            _syncButton.Click += (a, b) => { Helper.Debounce(() => { _syncButton.Visibility = global::Android.Views.ViewStates.Invisible; _refreshProgressBar.Visibility = global::Android.Views.ViewStates.Visible; Sync(); }, 350); };
            _cancelRequestButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // The cancel flow is chosen by the same null checks as the layout, so it
                    // deletes the kind of request being shown.
                    if (_employeesRequestedForCoverList != null)
                    {
                        CancelCoverRequest();

                    }
                    else if (_employeesRequestedForTradeList != null)
                    {
                        CancelTradeRequest();
                    }
                    else
                    {
                        CancelOpenShiftRequest();
                    }
               
                }, 350);
            };
            _bottomBackButton.Click += (a, b) => { Helper.Debounce(() => Finish(), 350); };

        }

        void CancelTradeRequest()
        {
            // A fresh dialog is created on each tap. The delete methods reach it through the
            // field, not through a parameter.
            _progressDialog = new CustomProgressDialog(this, "Cancel request in progress...");

            CustomMessageBox messageBox = null;

            /* 
             * Here we are going to show the message box asking the user if they are sure that they want to cancel the request.  
             * If they're sure we will then delete the trade request(s) for the schedule. 
             */
            messageBox = new CustomMessageBox(this, "Warning", "Are you sure you want to cancel this trade request?", ZalroTro.Mobile.Android.Classes.CustomMessageBox.MessageType.Warning, true, true, false, "Cancel", "Yes", false, () =>
            {
                // The "Cancel" choice only closes the box; nothing is deleted.
                messageBox.Close();

            }, () =>
            {
                /* 
                 * Here we are going to show the progress dialog, create a list of trades that were canceled, and pass it off to our method that will delete the specific 
                 * trade(s) from the DB. 
                 */
                _progressDialog.Show();

                // Every trade request listed for this schedule is collected, so a single delete
                // call removes them all.
                var tradeIDs = new List<int>();
                foreach (var request in _employeesRequestedForTradeList)
                {
                    tradeIDs.Add(request.TimeClockScheduleTradeRequestID);
                }

                RemoveEmployeeFromTradeRequest(tradeIDs);

            });
            messageBox.Show();
        }

	    void RemoveEmployeeFromTradeRequest(List<int> tradeIds)
        {
            // The delete runs on the thread pool. The success and failure callbacks decide whether
            // the activity closes or offers a retry.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await ScheduleRequestTradeTask.DeleteScheduleTradeRequest(tradeIds, () =>
                {
                    Helper.Success(this, "Successfully deleted the trade request", _progressDialog, () =>
                    {
                        //Handle Progress Dialog and if needed auto-sync of prior activity
                        ScheduleRequestsActivity._forceSync = true;
                        // Finish returns to the previous screen, which sees the flag set just
                        // above.
                        Finish();
                    });

                }, () =>
                {
                    Helper.Failed(this, "There was an error while deleting your request. Do you want to try again?", _progressDialog, () =>
                    {
                        // A retry calls this method again with the same ID list and queues a new
                        // background attempt. The user can retry as many times as they choose.
                        RemoveEmployeeFromTradeRequest(tradeIds);
                    });
                }).ConfigureAwait(false);
            });
        }
    
        void CancelOpenShiftRequest()
        {
            _progressDialog = new CustomProgressDialog(this, "Cancel open shift request in progress...");

            CustomMessageBox messageBox = null;
            messageBox = new CustomMessageBox(this, "Warning", "Are you sure you want to cancel this open shift request?", ZalroTro.Mobile.Android.Classes.CustomMessageBox.MessageType.Warning, true, true, false, "Cancel", "Yes", false, () =>
            {
                // Declining leaves the request untouched.
                messageBox.Close();
            }, () =>
            {
                // Here the confirmation box is closed before the progress dialog appears.
                messageBox.Close();

                _progressDialog.Show();
                var openShiftIDs = new List<int>();
                // An open shift request holds one ID, but it is still wrapped in a list because
                // DeleteScheduleOpenShifts takes a list.
                openShiftIDs.Add(_myOpenShift.TimeClockScheduleOpenShiftRequestID);
                DeleteOpenShiftRequest(openShiftIDs);
            });
            messageBox.Show(); 
        }

        void DeleteOpenShiftRequest(List<int> openShiftIDs)
        {
            // This follows the same background pattern as the trade and cover deletes, with its
            // own success and failure messages.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                await ScheduleOpenShiftTask.DeleteScheduleOpenShifts(openShiftIDs, () =>
                {
                    Helper.Success(this, "Your open shift request has been deleted successfully", _progressDialog, () =>
                    {

                        //Handle Progress Dialog and if needed auto-sync of prior activity
                        ScheduleRequestsActivity._forceSync = true;
                        Finish();
                    });
                }, () =>
                 {
                     Helper.Failed(this, "There was a problem deleting your request.  Would You like to try again?", _progressDialog, () =>
                    {
                        // The retry reuses the same ID list, so repeated attempts target the same
                        // request.
                        DeleteOpenShiftRequest(openShiftIDs);
                    });
                 }).ConfigureAwait(false);

            });
        }

        void CancelCoverRequest()
        {
            // The cover cancel flow mirrors the trade one: create the dialog, confirm, collect the
            // IDs, then delete in the background.
            _progressDialog = new CustomProgressDialog(this, "Cancel request in progress...");

            CustomMessageBox messageBox = null;

            /* 
             * Here we are going to show the message box asking the user if they are sure that they want to cancel the request.  
             * If they're sure we will then delete the cover request(s) for the schedule. 
             */
            messageBox = new CustomMessageBox(this, "Warning", "Are you sure you want to cancel this cover request?", ZalroTro.Mobile.Android.Classes.CustomMessageBox.MessageType.Warning, true, true, false, "Cancel", "Yes", false, () =>
            {
                messageBox.Close();

            }, () =>
            {
                        /* 
                         * Here we are going to show the progress dialog, create a list of covers that were canceled, and pass it off to our method that will delete the specific 
                         * cover request(s) from the DB. 
                         */
                         _progressDialog.Show();

                var coverIDList = new List<int>();
                foreach (var request in _employeesRequestedForCoverList)
                {
                    // The cover request IDs, one per employee asked to cover, are all deleted
                    // together.
                    coverIDList.Add(request.TimeClockScheduleCoverRequestID);
                }

                RemoveEmployeeFromCoverRequest(coverIDList);

            });
            messageBox.Show();
        }
    
        /// <summary>
        /// Sync reloads only the cover or trade list. Open shift mode has no list to reload, so
        /// neither branch below runs in that mode.
        /// </summary>
        void Sync()
        {
            _syncButton.Visibility = global::Android.Views.ViewStates.Invisible;
            _refreshProgressBar.Visibility = global::Android.Views.ViewStates.Visible;

            // Rerunning the setup method fetches the avatars again and replaces the adapter. Its
            // UI callback sets the sync button back to visible.
            if (_employeesRequestedForCoverList != null)
                SetUpCoverRequestsAdapter();
            else if (_employeesRequestedForTradeList != null)
                             SetUpTradeRequestsAdapter();
        }

        void RemoveEmployeeFromCoverRequest(List<int> coverIDList)
        {
            // The delete runs on the thread pool, the same as the trade and open shift deletes.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await ScheduleRequestCoverTask.DeleteScheduleCoverRequest(coverIDList, () =>
                {
                    Helper.Success(this, "Successfully deleted the cover request", _progressDialog, () =>
                    {
                        //Handle Progress Dialog and if needed auto-sync of prior activity
                        ScheduleRequestsActivity._forceSync = true;
                        Finish();
                    });

                }, () =>
                 {
                     Helper.Failed(this, "There was an error while deleting your request. Do you want to try again?", _progressDialog, () =>
                     {
                         // A retry resubmits the same cover ID list through a new call to this
                         // method.
                         RemoveEmployeeFromCoverRequest(coverIDList);
                     });
                 }).ConfigureAwait(false);

            });
        }
    }
}
