/*
 * Loads, updates and approves supervisor time-card data through the time card web service, and
 * shows employee time-off accruals as list rows with doughnut charts. Each task shows a progress
 * dialog in OnPreExecute, calls the service in DoInBackground and, in OnPostExecute, either hands
 * the result to the owning activity or shows an error box whose "Try Again" starts a new task of
 * the same type with the saved parameters. A new task is built for the retry because an Android
 * AsyncTask can only be executed once. The adapter builds each accrual row once, labels it, draws
 * three charts into it and wires taps to open the accrual's transaction list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.Tools;
using Com.Telerik.Widget.Chart.Visualization.PieChart;
using static Android.Gms.Common.Apis.Api;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Com.Telerik.Widget.Chart.Visualization.Behaviors;
using Com.Telerik.Widget.Chart.Engine;
using Com.Telerik.Widget.Chart.Visualization.Common;
using Java.Util;
using ZalroTro.Mobile.Android.Classes;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.UI.Charts;

namespace ZalroTro.Mobile.Android
{
	/// <summary>
	/// Fetches the day status for a supervisor's daily employee list and pushes the parsed
	/// employees and status into the callback.
	/// </summary>
	public class SupervisorDayListTask : AsyncTask
	{
		private Activity _context;
		private CustomProgressDialog _progressDialog;
		private ISvDailyListResponse _responseIF;
		private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        string dayStatus;
        string _statusFilterOn;
        /// <summary>
        /// Kept from DoInBackground so a retry can run the new task with the same arguments.
        /// </summary>
        Java.Lang.Object[] paramters;
        CustomMessageBox messageBox;
        /// <summary>
        /// Runs after the callback lists are loaded, and also when there is no callback.
        /// </summary>
        private Action _fetchFilteredEmps;

        /// <summary>
        /// The status filter value is not read by this task itself; it is only handed on to the
        /// task built for a retry.
        /// </summary>
        public SupervisorDayListTask (Activity context, WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, string _statusFilterOn, ISvDailyListResponse callbackIF = null, Action fetchFilteredEmps = null)
		{
			_context = context;
            _timeCardService = timeCardService;
            _responseIF = callbackIF;
            _fetchFilteredEmps = fetchFilteredEmps;
            this._statusFilterOn = _statusFilterOn;
		}

		/// <summary>
		/// Expects three string arguments followed by a date string in the fourth slot. Any failure
		/// in the call or in the date conversion returns null, which OnPostExecute treats as a
		/// communication error.
		/// </summary>
		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
            paramters = @params;
			try
			{
                // The raw response is kept in a field because OnPostExecute parses that field
                // rather than the result argument; both hold the same string.
                dayStatus = _timeCardService.GetDayStatusFullV1(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), Convert.ToDateTime(@params[3].ToString()));
				return dayStatus;
			}
			catch (Exception e)
			{
				return null;
			}
		}

		protected override void OnPostExecute (Java.Lang.Object result)
		{
			base.OnPostExecute (result);
            UITools.SafelyDismissDialog(_context, _progressDialog);
			if (result != null)
			{
                if (_responseIF != null)
                {
                    // The employee list and the full list point to the same list instance.
                    _responseIF.EmployeeList = DayStatusFull.GetInstance(dayStatus).Details;
					_responseIF.FullEmployeeList = _responseIF.EmployeeList;
					_responseIF.LoadList();
                    _responseIF.LoadStatus(dayStatus);
				}
                _fetchFilteredEmps?.Invoke();

            }
            else
			{
                // "Cancel" closes the activity; "Try Again" dismisses the old dialog and starts a
                // fresh task with a new service instance, the same callbacks and the saved
                // parameters.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
                                                    false, cancelEvent: (() => { _context.Finish(); }), okEvent: (() => { UITools.SafelyDismissDialog(_context, _progressDialog); _timeCardService = new WebService.MyTimeCardService();(new SupervisorDayListTask(_context, _timeCardService,_statusFilterOn, _responseIF, _fetchFilteredEmps)).Execute(paramters); }));
                messageBox.Show();
            }
        }

		protected override void OnPreExecute ()
		{
			base.OnPreExecute ();
			_progressDialog = new CustomProgressDialog (_context, "Loading Daily Details In Progress...");
			_progressDialog.Show ();
		}
	}

	/// <summary>
	/// Loads one day's full time-card JSON and gives it to the calling activity, which must be a
	/// TimeSheetDay.
	/// </summary>
	public class SupervisorDayDetailTask : AsyncTask
	{
		private Activity _context;
		private CustomProgressDialog _progressDialog;
		private WebService.MyTimeCardService _timeCardService;
        Java.Lang.Object[] paramters;
        CustomMessageBox messageBox;

        public SupervisorDayDetailTask (Activity context, WebService.MyTimeCardService timeCardService)
		{
			_context = context;
			_timeCardService = timeCardService;
		}

		/// <summary>
		/// Expects three strings, a date string in slot 3 and an int in slot 4. "Not" marks a
		/// failure for OnPostExecute, and an empty string is only returned if the service itself
		/// returns it.
		/// </summary>
		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
            paramters = @params;
			string dayJson = "";
			try
			{
                DateTimeOffset selectedDate = DateTimeOffset.Parse(@params[3].ToString());
                string offset = selectedDate.ToString("zzz");

                if (offset == "+8:00")
                {
                    selectedDate.AddDays(1);
                }

				// The int in slot 4 is unboxed with a cast, so that slot must hold an int.
				dayJson = _timeCardService.GetDayFull (@params[0].ToString(), @params[1].ToString (), @params[2].ToString (), selectedDate.DateTime, (int)@params[4]);
			}
			catch (Exception e)
			{
				// Logs the exception together with every argument as strings before reporting
				// failure.
				DataContext.SaveException ("SupervisorDayDetailTask.DoInBackground", e, new { Param0 = @params[0].ToString(), Param1 = @params[1].ToString(), Param2 = @params[2].ToString(), Date = @params[3].ToString(), Param4 = @params[4].ToString() });
				return "Not";
			}
			return dayJson;
		}

		/// <summary>
		/// Runs on the UI thread once the fetch completes; the dialog is dismissed first so it is
		/// gone whichever branch follows.
		/// </summary>
		protected override void OnPostExecute (Java.Lang.Object result)
		{
			base.OnPostExecute (result);
            UITools.SafelyDismissDialog(_context, _progressDialog);
            // Any result starting with "Not" is handled as a failure; everything else is parsed as
            // day JSON.
            if (!result.ToString().StartsWith("Not"))
			{
                ((TimeSheetDay)_context).LoadData(Day.GetInstance(result.ToString()));
			}
			else
			{
                // The retry builds a new service and a new task with the saved parameters, since
                // the finished task cannot run again.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
                                    false, cancelEvent: (() => { _context.Finish(); }), okEvent: (() => { UITools.SafelyDismissDialog(_context, _progressDialog); _timeCardService = new WebService.MyTimeCardService(); (new SupervisorDayDetailTask(_context, _timeCardService)).Execute(paramters); }));
                messageBox.Show();
            }
        }

		protected override void OnPreExecute ()
		{
			base.OnPreExecute ();
			_progressDialog = new CustomProgressDialog (_context, "Loading Daily Details In Progress...");
			_progressDialog.Show ();
		}
	}

    /// <summary>
    /// Saves a supervisor's edits to a day and then reloads that day, so the screen shows what the
    /// server stored.
    /// </summary>
    public class SupervisorDayDetailUpdateTask : AsyncTask
    {
        private Activity _context;
        private CustomProgressDialog _progressDialog;
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        Java.Lang.Object[] paramters;
        CustomMessageBox messageBox;

        public SupervisorDayDetailUpdateTask(Activity context, WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService)
        {
            _context = context;
            _timeCardService = timeCardService;
        }

        /// <summary>
        /// Slot 5 carries the update payload and slot 3 the date, which is used only for the reload
        /// after the save.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            string dayJson = "";
            try
            {
                // The save must come before the fetch below; reversing them would show the day as
                // it was before the edit.
                _timeCardService.SupervisorUpdateTimeCardDayFull(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), (int)@params[4], @params[5].ToString());
                // Any exception from the save or the fetch returns "Not", so a failed save never
                // refreshes the screen.
                dayJson = _timeCardService.GetDayFull(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), Convert.ToDateTime(@params[3].ToString()), (int)@params[4]);
            }
            catch (Exception e)
            {
                return "Not";
            }
            return dayJson;
        }

        /// <summary>
        /// Runs on the UI thread; unlike the other tasks, it dismisses the progress dialog only
        /// after a successful load.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            // On success the JSON is parsed twice, once for the displayed day and once for the
            // payroll object, so each gets its own instance.
            if (!result.ToString().StartsWith("Not"))
            {
                ((TimeSheetDay)_context).LoadData(Day.GetInstance(result.ToString()));
                ((TimeSheetDay)_context).UpdatePayrollObject(Day.GetInstance(result.ToString()));
                UITools.SafelyDismissDialog(_context, _progressDialog);
            }
            else
            {
                // On failure the progress dialog stays open behind the message box until "Try
                // Again" dismisses it or "Cancel" closes the activity.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
                                                    false, cancelEvent: (() => { _context.Finish(); }), okEvent: (() => { UITools.SafelyDismissDialog(_context, _progressDialog); _timeCardService = new WebService.MyTimeCardService(); (new SupervisorDayDetailUpdateTask(_context, _timeCardService)).Execute(paramters); }));
                messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = new CustomProgressDialog(_context, "Updating In Progress...");
            _progressDialog.Show();
        }
    }

    /// <summary>
    /// Sets or clears a time card's approval on the server and then refreshes whichever supervisor
    /// screen started the request.
    /// </summary>
    public class SupervisorApproveTask : AsyncTask
	{
		private Activity _context;
		private string _message;
		private CustomProgressDialog _progressDialog;
		private WebService.MyTimeCardService _timeCardService;
        private bool _isSupervisorTimeReview = false;
        Java.Lang.Object[] paramters;
        CustomMessageBox messageBox;

        public SupervisorApproveTask(Activity context, WebService.MyTimeCardService timeCardService, string message, bool isSupervisorTimeReview = false)
        {
            _context = context;
            _timeCardService = timeCardService;
            _message = message;
            _isSupervisorTimeReview = isSupervisorTimeReview;
        }

        /// <summary>
        /// Expects three strings, a number in slot 3, the approval flag in slot 4 and an int array
        /// in slot 5. On success it returns that flag, and on any exception it returns null.
        /// </summary>
        protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
            paramters = @params;
			try
			{
				_timeCardService.SupervisorUpdateTimeCardApproved (@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), Convert.ToInt32(@params[3]), Convert.ToBoolean(@params[4]), (int[])@params[5]);
                return (bool)@params[4];
			}
			catch (Exception e)
			{
                return null;
			}
		}

		/// <summary>
		/// A null result means the service call failed. For example, approving with true in slot 4
		/// returns true, and that value moves the screen's button to the approved state.
		/// </summary>
		protected override void OnPostExecute (Java.Lang.Object result)
		{
            // Returns early, so the progress dialog stays up until "Try Again" dismisses it or
            // "Cancel" finishes the activity.
            if(result == null)
            {
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
                                    false, cancelEvent: (() => { _context.Finish(); }), okEvent: (() => { UITools.SafelyDismissDialog(_context, _progressDialog); _timeCardService = new WebService.MyTimeCardService(); (new SupervisorApproveTask(_context, _timeCardService, _message, _isSupervisorTimeReview)).Execute(paramters); }));
                messageBox.Show();
                return;
            }
            base.OnPostExecute(result);
            UITools.SafelyDismissDialog(_context, _progressDialog);
			// Compares exact runtime types, so a subclass of SupervisorTimeSheet does not get the
			// button update.
			if (_context.GetType() == typeof(SupervisorTimeSheet))
			{
				((SupervisorTimeSheet)_context).UpdateButton (Convert.ToBoolean(paramters[4]));
			}
			// When this flag is set, the context is cast to SvMainActivity, so the task must have
			// been started from that activity.
			if (_isSupervisorTimeReview)
			{
				// The review list is reloaded and its selection cleared only while the fragment
				// tagged "REVIEW TIMESHEETS" is visible.
				if(((SvMainActivity)_context).FragmentManager.FindFragmentByTag("REVIEW TIMESHEETS").IsVisible)
				{
					((SvReviewFragment)((SvMainActivity)_context).FragmentManager.FindFragmentByTag("REVIEW TIMESHEETS")).ReloadTimeCardList(true);
					((SvReviewFragment)((SvMainActivity)_context).FragmentManager.FindFragmentByTag("REVIEW TIMESHEETS")).RemoveSelected ();
				}
			}
		}

		protected override void OnPreExecute ()
		{
			base.OnPreExecute ();
			_progressDialog = new CustomProgressDialog (_context, _message + "...");
			_progressDialog.Show ();
		}
	}

	/// <summary>
	/// List adapter that renders one row per employee accrual and caches each built row by
	/// position.
	/// </summary>
	public class TimeOffDataAdapter : BaseAdapter<EmployeeAccrual>
	{
		private Activity _context;
		private List<EmployeeAccrual> items;
		private Dictionary<int, View> views;

		public TimeOffDataAdapter (Activity context, List<EmployeeAccrual> items)
		{
			_context = context;
            // Copies the items into the adapter's own list, so later changes to the caller's list
            // do not change the rows.
            this.items = new List<EmployeeAccrual> ();
            this.items.AddRange (items);
			views = new Dictionary<int, View> ();
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override EmployeeAccrual this [int position]
		{
			get { return items[position]; }
		}

		/// <summary>
		/// Formats hours either as hours and minutes or as a number rounded to two places,
		/// depending on the user's hour format setting.
		/// </summary>
		public string GetCellDisplay(decimal hours)
		{
			{
				var hoursDisplay = "";
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    hoursDisplay = TimeTools.GetHoursAndMinutesFromDecimalHours(hours);
                }
                else
                {
                    hoursDisplay = Math.Round(hours, 2).ToString();
                }

				// Drops the last three characters when the text ends in "00". For example, 8.00
				// becomes "8.00" and is trimmed to "8".
				if (hoursDisplay.EndsWith("00"))
				{
					return hoursDisplay.Substring(0, hoursDisplay.Length - 3);
				}
				else
					return hoursDisplay;
			}
		}

		public EmployeeAccrual GetItemAtPosition (int position)
		{
			return items[position];
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Ignores the recycled convertView and returns the view cached for this position, so each
		/// row is inflated and initialised only once. Without the cache, the charts and click
		/// handlers would be added again on every scroll.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var item = items[position];

			if (!views.ContainsKey(position))
			{         
				convertView = _context.LayoutInflater.Inflate (Resource.Layout.lstTimeOff, null);
					
				InitilizeView (convertView, item);

				views [position] = convertView;
			}
			else
			{
				convertView = views [position];
			}

			return convertView;
		}
        
		/// <summary>
		/// Fills one row with the accrual's name and its used, allowed and balance figures, applies
		/// the fonts, draws the charts and, for real accruals, wires the taps.
		/// </summary>
		private void InitilizeView (View view, EmployeeAccrual accrual)
		{
		    var lblAccrual = view.FindViewById<TextView> (Resource.Id.lstTimeOff_AccrualName);
			var lblAllowed = view.FindViewById<TextView> (Resource.Id.lstTimeOff_Allowed);
            var lblUsed = view.FindViewById<TextView>(Resource.Id.lstTimeOff_Used);
            var lblBalance = view.FindViewById<TextView> (Resource.Id.lstTimeOff_Balance);
			var lblHistory = view.FindViewById<TextView> (Resource.Id.lstTimeOff_History);
			var lblHistoryHours = view.FindViewById<TextView> (Resource.Id.lstTimeOff_HistoryHours);
			var lblVariablesAvailability = view.FindViewById<TextView> (Resource.Id.lstTimeOff_VariablesAvailabilityHours);
            var lblViewTransaction = view.FindViewById<Button>(Resource.Id.lblViewTransaaction);
            var lblUsedText = view.FindViewById<TextView>(Resource.Id.usedTitle);
            var lblAllowedText = view.FindViewById<TextView>(Resource.Id.allowedTitle);
            var lblBalanceText = view.FindViewById<TextView>(Resource.Id.balanceTitle);

            // An accrual whose ids and amounts are all zero and whose modified date is null is
            // shown as a plain "Time Off" row with no accrual lookup.
            bool isTimeOff = accrual.DivisionPTOAccrualId == 0
                             && accrual.Allowed == 0
                             && accrual.Balance == 0
                             && accrual.EmployeId == 0
                             && accrual.LastModifiedDate == null
                             && accrual.Used == 0;

            if (isTimeOff)
            {
                lblAccrual.Text = "Time Off";
            }
            else
            {
                lblAccrual.Text = DataContext.GetAccrualDisplay(accrual.DivisionPTOAccrualId).ToUpper();		    
            }
			
			lblUsed.Text = accrual.Used.ToString();
			lblAllowed.Text = accrual.Allowed.ToString ();
			lblBalance.Text = accrual.Balance.ToString ();
			SetupDonutCharts (view, accrual);

			lblViewTransaction.SetTypeface (ZalroTroFonts.Cera (), TypefaceStyle.Normal);
			lblUsed.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblAllowed.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblBalance.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblHistoryHours.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblVariablesAvailability.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblHistory.SetTypeface (ZalroTroFonts.CeraMedium (), TypefaceStyle.Normal);
			lblAccrual.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblUsedText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblAllowedText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblBalanceText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            // Placeholder rows get no click handlers, because they have no accrual id to open.
            if (!isTimeOff)
            {
                lblViewTransaction.Click += (object sender, EventArgs e) => {
                    // Both the button and the whole row open TimeOffListActivity with the accrual
                    // id. The 350 ms debounce keeps a quick double tap from starting it twice.
                    Helper.Debounce(() =>
                    {
                        var extras = new Intent();
                        extras.SetClass(_context, typeof(TimeOffListActivity));
                        extras.PutExtra("Id", accrual.DivisionPTOAccrualId);
                        _context.StartActivityForResult(extras, 0);
                    }, 350);
                };

                view.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        var intent = new Intent();
                        intent.SetClass(_context, typeof(TimeOffListActivity));
                        intent.PutExtra("Id", accrual.DivisionPTOAccrualId);
                        _context.StartActivityForResult(intent, 0);
                    }, 350);
                };
            }
        }

		/// <summary>
		/// Builds three doughnut charts for allowed, used and balance. Each chart has a coloured
		/// value slice followed by a grey remainder slice, and negative values are clamped to zero.
		/// </summary>
		private void SetupDonutCharts (View view, EmployeeAccrual accrual)
		{
			var llUsed = view.FindViewById<LinearLayout> (Resource.Id.timeOffList_UsedChart);
            var llAllowed = view.FindViewById<LinearLayout>(Resource.Id.timeOffList_AllowedChart);
			var llBalance = view.FindViewById<LinearLayout> (Resource.Id.timeOffList_BalanceChart);
            
			SliceStyle allowedPieStyle = new SliceStyle();
			allowedPieStyle.FillColor = (int)Color.ParseColor ("#2CA14C");
			allowedPieStyle.StrokeColor = (int)Color.ParseColor ("#2CA14C");
			allowedPieStyle.StrokeWidth = 2;
			allowedPieStyle.ArcColor = (int)Color.ParseColor ("#2CA14C");
			allowedPieStyle.ArcWidth = 2;

			SliceStyle usedPieStyle = new SliceStyle();
			usedPieStyle.FillColor = (int)Color.ParseColor ("#DE2424");
			usedPieStyle.StrokeColor = (int)Color.ParseColor ("#DE2424");
			usedPieStyle.StrokeWidth = 2;
			usedPieStyle.ArcColor = (int)Color.ParseColor ("#DE2424");
			usedPieStyle.ArcWidth = 2;

			SliceStyle balancePieStyle = new SliceStyle();
			balancePieStyle.FillColor = (int)Color.ParseColor ("#01AEF0");
			balancePieStyle.StrokeColor = (int)Color.ParseColor ("#01AEF0");
			balancePieStyle.StrokeWidth = 2;
			balancePieStyle.ArcColor = (int)Color.ParseColor ("#01AEF0");
			balancePieStyle.ArcWidth = 2;

			SliceStyle remainderPieStyle = new SliceStyle();
			remainderPieStyle.FillColor = (int)Color.ParseColor ("#EEEEEE");
			remainderPieStyle.StrokeColor = (int)Color.ParseColor ("#EEEEEE");
			remainderPieStyle.StrokeWidth = 2;
			remainderPieStyle.ArcColor = (int)Color.ParseColor ("#EEEEEE");
			remainderPieStyle.ArcWidth = 2;

			// Each style list is in the same order as its data, value first and remainder second,
			// so the colours line up with the slices. The grey remainder style is shared by all
			// three lists.
			List<SliceStyle> allowedChartSliceStyles = new List<SliceStyle> ();
			allowedChartSliceStyles.Add (allowedPieStyle);
			allowedChartSliceStyles.Add (remainderPieStyle);
			
			List<SliceStyle> usedChartSliceStyles = new List<SliceStyle> ();
			usedChartSliceStyles.Add (usedPieStyle);
			usedChartSliceStyles.Add (remainderPieStyle);
			
			List<SliceStyle> balanceChartSliceStyles = new List<SliceStyle> ();
			balanceChartSliceStyles.Add (balancePieStyle);
			balanceChartSliceStyles.Add (remainderPieStyle);
			
			//ALLOWED CHART
			var chartAllowed = new RadPieChartView (_context);
			var dountSeriesAllowed = new DoughnutSeries ();
			
			// With an inner radius factor of 0.85 each doughnut is drawn as a thin ring.
			dountSeriesAllowed.InnerRadiusFactor = 0.85f;
			dountSeriesAllowed.SliceStyles = allowedChartSliceStyles;
			dountSeriesAllowed.ValueBinding = new DoughnutResultDataBinding ("Result");
			
			ArrayList dataAllowed = new ArrayList ();
			// Allowed is clamped to at least zero.
			double allowed = (double)accrual.Allowed;
			allowed = allowed > 0 ? allowed : 0;
			// The remainder is 1 only when allowed is zero, so the ring is all green when any
			// hours are allowed and all grey when none are. For example, 40 allowed gives slices
			// 40 and 0, and 0 allowed gives 0 and 1.
			int remaing = allowed == 0 ? 1 : 0;
			remaing = remaing > 0 ? remaing : 0;
			dataAllowed.Add (new DoughnutResult ("Allowed", allowed));
			dataAllowed.Add (new DoughnutResult ("Remainder", remaing));

			dountSeriesAllowed.Data = dataAllowed;
			chartAllowed.Series.Add (dountSeriesAllowed);
			llAllowed.AddView (chartAllowed);

			//USED CHART
			var chartUsed = new RadPieChartView (_context);
			var dountSeriesUsed = new DoughnutSeries ();
			
			dountSeriesUsed.InnerRadiusFactor = 0.85f;
			dountSeriesUsed.SliceStyles = usedChartSliceStyles;
			dountSeriesUsed.ValueBinding = new DoughnutResultDataBinding ("Result");
			
			ArrayList dataUsed = new ArrayList ();
			double used = (double)accrual.Used;
			used = used > 0 ? used : 0;
			// The remainder is allowed minus used, clamped to zero, or 100 when both are zero so
			// an empty ring is still drawn. For example, 40 allowed and 10 used gives slices 10
			// and 30.
			double remaingUsed = used == 0 && (double)accrual.Allowed - used == 0 ? 100 : (double)accrual.Allowed - used;
			remaingUsed = remaingUsed > 0 ? remaingUsed : 0;
			dataUsed.Add (new DoughnutResult ("Used", used));
			dataUsed.Add (new DoughnutResult ("Remainder", remaingUsed ));
			
			dountSeriesUsed.Data = dataUsed;
			chartUsed.Series.Add (dountSeriesUsed);
			llUsed.AddView (chartUsed);
			
			//BALANCE CHART
			var chartBalance = new RadPieChartView (_context);
			var dountSeriesBalance = new DoughnutSeries ();
			
			dountSeriesBalance.InnerRadiusFactor = 0.85f;
			dountSeriesBalance.SliceStyles = balanceChartSliceStyles;
			dountSeriesBalance.ValueBinding = new DoughnutResultDataBinding ("Result");
			
			ArrayList dataBalance = new ArrayList ();
			double balance = (double)accrual.Balance;
			balance = balance > 0 ? balance : 0;
			// The remainder is the raw used amount, or 100 when both balance and used are zero.
			// For example, a balance of 30 with 10 used gives slices 30 and 10.
			double remaingBalance = balance == 0 && (double)accrual.Used == 0 ? 100 : (double)accrual.Used;
			remaingBalance = remaingBalance > 0 ? remaingBalance : 0;
			dataBalance.Add (new DoughnutResult ("Balance", balance));
			dataBalance.Add (new DoughnutResult ("Remainder", remaingBalance));
			
			dountSeriesBalance.Data = dataBalance;
			chartBalance.Series.Add (dountSeriesBalance);
			llBalance.AddView (chartBalance);
		}
	}
}
