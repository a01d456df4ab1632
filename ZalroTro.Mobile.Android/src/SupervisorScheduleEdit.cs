/*
 * Lets a supervisor view and edit one employee's schedule a week at a time and send the changes to
 * the time card web service. SearchSchedule fetches a date range into the static scheduleFull task
 * when firstTimeLoad is set. ShowSchedule then fills the type, times, note and lookup rows for the
 * selected day, using the week adapter's in-memory items when there are any and the fetched result
 * otherwise. Edits are written into weekAdapter.tempScheduleDayItem, keyed by day of month, and
 * each sets the flag at that key's position in tempScheduleDayItemChanges. UpdateSchedule sends
 * each flagged day as its own service call, then rebuilds the week adapter and reloads. The
 * galleries, the Today button and the calendar dialog move SelectedDate, rebuild both galleries
 * and reload, and EventLocker drops gallery moves that arrive during a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.Widget;

using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
	[global::Android.App.Activity(Label = "SupervisorScheduleEdit", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = global::Android.Views.SoftInput.StateHidden)]
	public partial class SupervisorScheduleEdit : MainActivity
	{
		/// <summary>
		/// Set by EventLocker while a gallery move runs and cleared about 100 ms later on the UI
		/// thread; while it is set, further EventLocker actions are skipped.
		/// </summary>
		bool eventLock = false;

		/// <summary>
		/// Type shown for the selected day; the setter also updates the type box and the matching
		/// cell in the week's day strip.
		/// </summary>
		ScheduleType _curScheduleType;
		public ScheduleType CurScheduleType
		{
			get { return _curScheduleType; }
			// Stores the value first, then posts all view work to the UI thread, so the setter can
			// also be called from the pool-thread code in ShowSchedule.
			set
			{
				_curScheduleType = value;
				RunOnUiThread(() =>
				{
					if (_curScheduleType == ScheduleType.Work)
					{
						tvType.Text = "Work";
						tvType.SetTextColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));
						llType.SetBackgroundResource(Resource.Drawable.sch_edt_work_bg);
					}
					else if (_curScheduleType == ScheduleType.Absence)
					{
						tvType.Text = "Absence";
						tvType.SetTextColor(global::Android.Graphics.Color.ParseColor("#DE2424"));
						llType.SetBackgroundResource(Resource.Drawable.sch_edt_absence_bg);
					}
					else if (_curScheduleType == ScheduleType.NoSchedule)
					{
						tvType.Text = "No Schedule";
						tvType.SetTextColor(global::Android.Graphics.Color.ParseColor("#D6D7D9"));
						llType.SetBackgroundResource(Resource.Drawable.sch_edt_noschedule_bg);
					}

					// Counts back to the most recent Sunday: a Wednesday gives 3, a Sunday gives
					// 0. The day-strip child at that index is this day in a Sunday-first week.
					int diff = -1;
					for (int i = 0; i < 7; i++)
					{
						var x = weekAdapter.SelectedDate.AddDays(-i);
						if (x.DayOfWeek == DayOfWeek.Sunday)
						{
							diff = i;
							break;
						}
					}

					// With no day views built yet there is nothing to update, but the stored type
					// still changes.
					if (weekAdapter.daysItem.Count != 0)
					{
						// The adapter's current gallery view holds the day cells; its dayListLL
						// children are taken in Sunday-first order, which is what diff indexes.
						var nView = weekAdapter.daysItem[weekAdapter.GetCurrentPosition()];
						var linearLayout = nView.FindViewById<LinearLayout>(Resource.Id.dayListLL);

						int difference = ((weekAdapter.SelectedDate - weekAdapter.ShowTime.AddDays(-diff)).Days);

						if ((diff) >= 0 && (diff) < 7)
						{
							var current = (com.custom.schedule.ScheduleDayItemView)linearLayout.GetChildAt(diff);
							// The cell takes the enum's integer value.
							current.ScheduleType = (int)_curScheduleType;
						}						
					}
				});

			}
		}

		DateTime _startTime;
		public DateTime StartTime
		{
			get { return _startTime; }
			// The text changes only once SetupLayout has found the view, and it is formatted with
			// the stored hour-format setting on the UI thread.
			set
			{
				_startTime = value;
				if (tvStartTime != null)
				{
					RunOnUiThread(() =>
					{
						tvStartTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(_startTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
					});
				}
			}
		}

		DateTime _endTime;
		public DateTime EndTime
		{
			get { return _endTime; }
			// Same pattern as StartTime: the value is stored at once and the text is formatted on
			// the UI thread once the view exists.
			set
			{
				_endTime = value;
				if (tvEndTime != null)
				{
					RunOnUiThread(() =>
					{
						tvEndTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(_endTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
					});
				}
			}
		}

		/// <summary>
		/// The value being edited in the date and time dialog. It is seeded from StartTime, EndTime
		/// or SelectedDate and rebuilt from the pickers when OK is pressed.
		/// </summary>
		DateTime _timeSelected;
		bool _isScheduleExist;
		/// <summary>
		/// True once GetScheduleForSelectedDay finds a saved entry for the selected day; the setter
		/// switches the submit icon between edit and add.
		/// </summary>
		public bool IsScheduleExist
		{
			get { return _isScheduleExist; }
			set
			{
				_isScheduleExist = value;
				RunOnUiThread(() =>
				{
					if (_isScheduleExist)
					{
						btnSubmit.SetImageResource(Resource.Drawable.edit_icon);
					}
					else
					{
						btnSubmit.SetImageResource(Resource.Drawable.btn_plus_gr);
					}
				});
			}
		}

		DateTime m_selectedDate;
		public DateTime SelectedDate
		{
			get
			{
				return m_selectedDate;
			}
			// Unlike the time setters, this writes the header text directly rather than through
			// RunOnUiThread. The format gives the full weekday name, the full month name, the day
			// without a leading zero and a four-digit year.
			set
			{
				m_selectedDate = value;
				if (tvSelectedDay != null)
				{
					tvSelectedDay.Text = m_selectedDate.ToString("dddd, MMMM d, yyyy");
				}
			}
		}

		/// <summary>
		/// Holds the item dictionary of the week being left while the galleries are rebuilt.
		/// ShowSchedule reads the selected day's type from it once and then clears it.
		/// </summary>
		Dictionary<int, ScheduleDetail> weekTypeColor;

		ZalroTro.Presentation.Mobile.Employee _employee;
		/// <summary>
		/// Snapshot that IsScheduleChanged compares with. ShowSchedule empties it, and it is
		/// replaced with a one-element copy when the selected day has a saved entry.
		/// </summary>
		List<ScheduleDetail> _origSDetail;
		UI.Tools.Overlays.CustomProgressDialog _progressDialog;
		/// <summary>
		/// ShowTime is the day opened from the Intent and StartingWeekDay is the Sunday on or
		/// before it; OnCreate is the only place either is set.
		/// </summary>
		DateTime ShowTime, StartingWeekDay;

		/// <summary>
		/// Result of the last service fetch. It is static, so all instances of this activity share
		/// it; SearchSchedule replaces it and ShowSchedule awaits it.
		/// </summary>
		public static Task<ScheduleFull> scheduleFull;

		/// <summary>
		/// Created on first use by SearchSchedule or UpdateSchedule.
		/// </summary>
		WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
		
		ListView detailListView;
		LinearLayout scheduleDateLayout;
		RelativeLayout llType, llEndTime, llStartTime;
		Button btnBack;
		Button frmSScheduleToday;
		ImageButton btnSubmit;
		TextView tvEndTime, tvSelectedDay, tvStartTime, tvType;
		TextView timeInTV, timeOutTV, typeTV, txtScheduleHeaderDayText;
		EditText txtNote;
		ImageView calendarIV;
		Gallery monthGallery, weekGallery;

		/// <summary>
		/// Month gallery position last acted on; repeated selections of this position are ignored.
		/// </summary>
		int previousMonthIndex;

		/// <summary>
		/// Adapter for the detail rows, rebuilt by ShowSchedule; listView_ItemClick reads row
		/// titles from it.
		/// </summary>
		MenuEntityAdapter adapter = null;
		Classes.CustomMessageBox messageBox;

		UI.Views.DataAdapters.GalleryMonthsAdapter monthAdapter;
		UI.Views.DataAdapters.GalleryWeekEditAdapter weekAdapter;
		ScrollView scrollView;

		static LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

		protected override void OnCreate(global::Android.OS.Bundle bundle)
		{
			Helper.ActionWrapper(this, () =>
			{
				base.OnCreate(bundle);

				SetContentView(Resource.Layout.SupervisorScheduleEditLayout);

				SetupLayout();
				SetupActions();

				// SingleOrDefault gives null when no employee has the selected ID and throws if
				// more than one does.
				_employee = GlobalContext.EmployeeList.Employees.SingleOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID);

				SetupNavigationBar();

				// Without an Intent the screen opens on now; otherwise the Date extra must be a
				// string DateTime.Parse accepts, and the Name extra becomes the header.
				if (Intent == null)
				{
					SelectedDate = ShowTime = DateTime.Now;
					txtScheduleHeaderDayText.Text = "Schedule";
				}
				else
				{
					SelectedDate = ShowTime = DateTime.Parse(Intent.GetStringExtra("Date"));
					txtScheduleHeaderDayText.Text = Intent.GetStringExtra("Name");
				}

				// Type and time tap handlers are wired before the schedule loads.
				SetupSchedule();

				// Counts days back to the Sunday on or before ShowTime. Opening on a Thursday
				// gives dif 4, so StartingWeekDay is the Sunday four days earlier.
				int dif = 0;
				for (int i = 0; i < 7; i++)
				{
					var x = ShowTime.AddDays(-i);
					if (x.DayOfWeek == DayOfWeek.Sunday)
					{
						dif = i;
						break;
					}
				}

				StartingWeekDay = ShowTime.AddDays(-dif);

				// The range runs from that Sunday to six days after ShowTime; for a Thursday it
				// spans that Sunday through the following Wednesday.
				SearchSchedule(StartingWeekDay, ShowTime.AddDays(6));

				SetGalleryView();
				SetupFonts();

				scrollView.SmoothScrollTo(0, 0);

				// The time texts are parsed back from the layout and rewritten with the
				// hour-format setting, so the layout's text must be a string Convert.ToDateTime
				// accepts.
				var stTime = Convert.ToDateTime(tvStartTime.Text);
				var edTime = Convert.ToDateTime(tvEndTime.Text);

				tvStartTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(stTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
				tvEndTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(edTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));

				// Without the EditMobileSchedule right the screen becomes read-only: submit is
				// hidden, the type and time boxes stop taking taps, the note is disabled, and row
				// taps are unhooked.
				if (!Helper.IsAuthorizedWithAction("EditMobileSchedule", "", GlobalContext.PresentationManager.RoleRights))
				{
					btnSubmit.Visibility = global::Android.Views.ViewStates.Gone;
					llType.Clickable = false;
					llStartTime.Clickable = false;
					llEndTime.Clickable = false;
					txtNote.Enabled = false;
					detailListView.Clickable = false;
					detailListView.Enabled = false;
					detailListView.ItemClick -= listView_ItemClick;
					return;
				}
			}, null, null);
		}

		/// <summary>
		/// Rebuilds both gallery adapters around SelectedDate. It runs on open and after every date
		/// move, so handlers must not stack up.
		/// </summary>
		void SetGalleryView()
		{
			//-------Initialize Month Gallery
			monthGallery.SetSpacing(100);
			monthAdapter = new UI.Views.DataAdapters.GalleryMonthsAdapter(this, SelectedDate);
			monthGallery.Adapter = monthAdapter;

			// previousMonthIndex takes this programmatic position, so a selection event for it is
			// ignored by MonthGallery_ItemSelected.
			monthGallery.SetSelection(12);
			previousMonthIndex = monthGallery.SelectedItemPosition;
			// Removing before adding keeps a single subscription even though this method runs many
			// times.
			monthGallery.ItemSelected -= MonthGallery_ItemSelected;
			monthGallery.ItemSelected += MonthGallery_ItemSelected;

			//-------Initialize Week Gallery
			weekGallery.SetSpacing(100);
			// The adapter gets three callbacks: a reload action, IsScheduleChanged and
			// UpdateSchedule. The reload searches from the adapter's week start to six days after
			// its selected day.
			weekAdapter = new UI.Views.DataAdapters.GalleryWeekEditAdapter(this, tvSelectedDay, SelectedDate, weekGallery, () =>
			{
				SearchSchedule(weekAdapter.StartingWeekDay, weekAdapter.SelectedDate.AddDays(6));
			}, IsScheduleChanged, UpdateSchedule);
			weekGallery.Adapter = weekAdapter;
			// WeekGallery_ItemSelected ignores position 52, so this selection does not move the
			// date.
			weekGallery.SetSelection(52);

			weekGallery.ItemSelected -= WeekGallery_ItemSelected;
			weekGallery.ItemSelected += WeekGallery_ItemSelected;
		}

		/// <summary>
		/// A month picked in the month gallery shows the week of its first day, as a calendar pick
		/// does.
		/// </summary>
		void MonthGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Skips a repeat of the last position, including the one SetGalleryView set.
			if (e.Position == previousMonthIndex)
				return;
			previousMonthIndex = e.Position;
			EventLocker(() =>
			{
				// Position p gives originalDate plus p months, and the week shown is the one
				// holding the first of that month.
				var month = monthAdapter.originalDate.AddMonths(e.Position);
				ShowWeekOf(new DateTime(month.Year, month.Month, 1));
			});
		}

		/// <summary>
		/// Position 52 is the week shown; another week moves the selected day by as many weeks.
		/// </summary>
		void WeekGallery_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (e.Position == 52)
				return;
			// Position 54 moves SelectedDate two weeks later and 51 moves it one week earlier,
			// keeping the weekday.
			EventLocker(() => ShowWeekOf(SelectedDate.AddDays(7 * (e.Position - 52))));
		}

		/// <summary>
		/// Shared by both gallery handlers. It saves the outgoing week's in-memory items in
		/// weekTypeColor before SetGalleryView replaces the adapter, then reloads through
		/// SearchSchedule, which fetches only when firstTimeLoad is set.
		/// </summary>
		void ShowWeekOf(DateTime date)
		{
			SelectedDate = date;
			weekTypeColor = weekAdapter.tempScheduleDayItem;
			SetGalleryView();
			SearchSchedule(StartingWeekDay, ShowTime.AddDays(6));
		}

		/// <summary>
		/// Runs an action unless the lock is held. The lock stays held about 100 ms after the
		/// action ends, so selection events raised while the galleries rebuild are dropped.
		/// </summary>
		void EventLocker(Action myAction)
		{
			if (eventLock)
			{
				return;
			}

			try
			{
				eventLock = true;
				myAction();
			}
			finally
			{
				// The release sits in finally so a throwing action still frees the lock. It is
				// posted back to the UI thread, where eventLock is read.
				ThreadPool.QueueUserWorkItem(async _ =>
				{
					await Task.Delay(100).ConfigureAwait(false);
					RunOnUiThread(() => eventLock = false);
				});
			}
		}

		/// <summary>
		/// Rows for the selected day's detail list, as built by GetEntityList.
		/// </summary>
		private List<MenuEntity> detailList = new List<MenuEntity>();

		#region Setup Actions
		void SetupActions()
		{
			// Today and the calendar icon both move the date; the calendar opens ShowDateTime in
			// date-only mode.
			frmSScheduleToday.Click += (sender, e) => Helper.Debounce(TodayButtonClicked);

			calendarIV.Click += (sender, e) => Helper.Debounce(() => { ShowDateTime("CalendarIconClicked"); });

			txtNote.TextChanged += (sender, e) =>
			{
				Helper.ActionWrapper(this, () => 
				{
					// Acts only when the week has in-memory items. The note goes into the item
					// keyed by the selected day of month, and the flag is set at the position of
					// the key whose entry date has that same day.
					if (weekAdapter.tempScheduleDayItem.Any())
					{
						weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].Note = txtNote.Text;
						var keyVal = weekAdapter.tempScheduleDayItem.FirstOrDefault(x => x.Value.Date.Value.Day == weekAdapter.SelectedDate.Day).Key;
						var indx = weekAdapter.tempScheduleDayItem.Keys.ToList().IndexOf(keyVal);
						weekAdapter.tempScheduleDayItemChanges[indx] = true;
					}
				});
			};

			detailListView.ItemClick += listView_ItemClick;
		}
		#endregion //Setup Actions

		#region Setup Layout
		/// <summary>
		/// Must run before any other setup, because every handler and setter in this class reads
		/// these fields.
		/// </summary>
		void SetupLayout()
		{
			txtScheduleHeaderDayText = FindViewById<TextView>(Resource.Id.scheduleHeaderDayText);
			tvSelectedDay = FindViewById<TextView>(Resource.Id.tvSelectedDay);
			txtNote = FindViewById<EditText>(Resource.Id.txtSchNote);
			llType = FindViewById<RelativeLayout>(Resource.Id.llType);
			llStartTime = FindViewById<RelativeLayout>(Resource.Id.llStartTime);
			llEndTime = FindViewById<RelativeLayout>(Resource.Id.llEndTime);
			tvStartTime = FindViewById<TextView>(Resource.Id.tvStartTime);
			tvEndTime = FindViewById<TextView>(Resource.Id.tvEndTime);
			detailListView = FindViewById<ListView>(Resource.Id.sts_editListView);
			btnBack = FindViewById<Button>(Resource.Id.tlbBack);
			btnSubmit = FindViewById<ImageButton>(Resource.Id.btnSchSubmit);
			tvType = FindViewById<TextView>(Resource.Id.tvType);
			timeInTV = FindViewById<TextView>(Resource.Id.timeInTV);
			timeOutTV = FindViewById<TextView>(Resource.Id.timeOutTV);
			typeTV = FindViewById<TextView>(Resource.Id.typeTV);
			scheduleDateLayout = FindViewById<LinearLayout>(Resource.Id.scheduleDateLayout);
			frmSScheduleToday = FindViewById<Button>(Resource.Id.frmSScheduleToday);
			calendarIV = FindViewById<ImageView>(Resource.Id.calendarIV);
			monthGallery = FindViewById<Gallery>(Resource.Id.monthGallery);
			weekGallery = FindViewById<Gallery>(Resource.Id.weekGallery);
			scrollView = FindViewById<ScrollView>(Resource.Id.sstme_editScrollView);
		}

		/// <summary>
		/// Applies the Cera typeface to the fixed views; detail rows get it when IsScheduleChanged,
		/// listView_ItemClick or OnActivityResult reads them.
		/// </summary>
		void SetupFonts()
		{
			tvSelectedDay.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			txtNote.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			tvStartTime.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			tvEndTime.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			tvType.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			timeInTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			timeOutTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			btnBack.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			typeTV.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			frmSScheduleToday.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			txtScheduleHeaderDayText.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
		}
		#endregion //Setup Layout

		/// <summary>
		/// Jumps to today's date with no time part, then rebuilds and reloads like the other date
		/// moves, but without saving the outgoing week in weekTypeColor.
		/// </summary>
		void TodayButtonClicked()
		{
			SelectedDate = DateTime.Now.Date;
			SetGalleryView();
			SearchSchedule(StartingWeekDay, ShowTime.AddDays(6));
		}

		/// <summary>
		/// Reports unsaved edits to the week adapter. It loops over _origSDetail, which holds at
		/// most the selected day's saved entry, so an empty snapshot gives false.
		/// </summary>
		bool IsScheduleChanged()
		{
			if (_origSDetail != null)
			{
				foreach (ScheduleDetail elem in _origSDetail)
				{
					if (_origSDetail != null)
					{
						// Type numbers follow GetScheduleForSelectedDay: 0 is Work, 1 is Absence,
						// 2 is No Schedule.
						if (CurScheduleType == ScheduleType.Work && elem.ScheudleType != 0)
						{
							return true;
						}

						if (CurScheduleType == ScheduleType.Absence && elem.ScheudleType != 1)
						{
							return true;
						}

						if (CurScheduleType == ScheduleType.NoSchedule && elem.ScheudleType != 2)
						{
							return true;
						}

						if (StartTime != elem.TimeIn)
						{
							return true;
						}

						if (EndTime != elem.TimeOut)
						{
							return true;
						}
					}

					// Rows are matched by label text. A chosen code is mapped back to its lookup
					// Id and compared with the snapshot's ID, while an empty or "Select" value
					// counts as a change only if the snapshot held an ID. A code with no matching
					// lookup entry reports no change.
					var count = detailListView.ChildCount;

					for (int i = 0; i < count; i++)
					{
						var view = detailListView.GetChildAt(i);

						var lable = view.FindViewById<TextView>(Resource.Id.txtLable);
						var value = view.FindViewById<TextView>(Resource.Id.txtValue);

						lable.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
						value.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

						string valText = value.Text;

						if (lable.Text == "Policy")
						{
							if (valText != "" && valText != "Select")
							{
								foreach (LookupEntity el in GlobalContext.PresentationManager.OtherLookups)
								{
									if (el.LookupType == 10) //10 - policies
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.TimeClockSchedulePolicyID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.TimeClockSchedulePolicyID != null)
									return true;
							}
						}
						else if (lable.Text == GlobalContext.PresentationManager.CostCenterLable1)
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.CostCenter1Lookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter1Lookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.CostCenter1ID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.CostCenter1ID != null)
									return true;
							}
						}
						else if (lable.Text == GlobalContext.PresentationManager.CostCenterLable2)
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.CostCenter2Lookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter2Lookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.CostCenter2ID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.CostCenter2ID != null)
									return true;
							}
						}
						else if (lable.Text == GlobalContext.PresentationManager.CostCenterLable3)
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.CostCenter3Lookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter3Lookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.CostCenter3ID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.CostCenter3ID != null)
									return true;
							}
						}
						else if (lable.Text == GlobalContext.PresentationManager.CostCenterLable4)
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.CostCenter4Lookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter4Lookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.CostCenter4ID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.CostCenter4ID != null)
									return true;
							}
						}
						else if (lable.Text == GlobalContext.PresentationManager.CostCenterLable5)
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.CostCenter5Lookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter5Lookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.CostCenter5ID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.CostCenter5ID != null)
									return true;
							}
						}
						else if (lable.Text == "Job")
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.JobLookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.JobLookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.JobID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.JobID != null)
									return true;
							}
						}
						else if (lable.Text == "Task")
						{
							if (valText != "" && valText != "Select")
							{
								if (GlobalContext.PresentationManager.TaskLookup.Count > 0)
								{
									foreach (LookupEntity el in GlobalContext.PresentationManager.TaskLookup)
									{
										if (el.Code == valText)
										{
											if (el.Id != elem.TaskID)
												return true;
										}
									}
								}
							}
							else
							{
								// null check
								if (elem.TaskID != null)
									return true;
							}
						}
					}
					// After the field comparisons, the method also returns true when the day
					// differs from an empty one. That means a new non-empty note, any type but No
					// Schedule, a start other than 09:00 or an end other than 18:00 on
					// SelectedDate, or any row with a chosen value.
					if (elem.Note != txtNote.Text && txtNote.Text != "") return true;

					if (CurScheduleType != ScheduleType.NoSchedule) return true;

					if (StartTime != SelectedDate.Date + new TimeSpan(09, 00, 00)) return true;

					if (EndTime != SelectedDate.Date + new TimeSpan(18, 00, 00)) return true;

					var rowCount = detailListView.ChildCount;

					for (int i = 0; i < rowCount; i++)
					{
						var view = detailListView.GetChildAt(i);
						var value = view.FindViewById<TextView>(Resource.Id.txtValue);
						value.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

						string valText = value.Text;

						if (valText != "" && valText != "Select") return true;

					}
					if (txtNote.Text != "" && txtNote.Text != "") return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Opens LookupEntityForm for the tapped row. It passes the row position so
		/// OnActivityResult can find the row again, the row title as TopLable, and the current
		/// value, sending the "Select" placeholder as empty.
		/// </summary>
		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			Helper.Debounce(() =>
			{
				var list = adapter.GetItemAtPosition(e.Position);

				Intent myIntent = new Intent();
				myIntent.SetClass(this, typeof(LookupEntityForm));
				myIntent.PutExtra("ParentPosition", e.Position);
				myIntent.PutExtra("TopLable", list.Title);

				// The row view is fetched by child index, the same way OnActivityResult finds it.
				var view = detailListView.GetChildAt(e.Position);
				var value = view.FindViewById<TextView>(Resource.Id.txtValue);
				value.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
				myIntent.PutExtra("Selected", value.Text == "Select" ? "" : value.Text);

				StartActivityForResult(myIntent, 0);
			});
		}

		void SetupNavigationBar()
		{
			btnBack.Click += (sender, e) => Helper.Debounce(() => Helper.ActionWrapper(this, Finish));

			btnSubmit.Click += (sender, e) =>
			{
				Helper.Debounce(() =>
				{
					// firstTimeLoad is set so that the reload after a successful save fetches
					// fresh data from the service.
					firstTimeLoad = true;
					UpdateSchedule();
				});
			};
		}

		void SetupSchedule()
		{
			llType.Click += (sender, e) =>
			{
				Helper.ActionWrapper(this, () => 
				{
					Helper.Debounce(() =>
					{
						// The position of the selected day's key gives the flag's index in
						// tempScheduleDayItemChanges.
						var indx = weekAdapter.tempScheduleDayItem.Keys.ToList().IndexOf(weekAdapter.SelectedDate.Day);

						// Each tap moves No Schedule to Work, Work to Absence and Absence back to
						// No Schedule, storing 0, 1 or 2 on the day's item and flagging it.
						if (CurScheduleType == ScheduleType.NoSchedule)
						{
							CurScheduleType = ScheduleType.Work;

							weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].ScheudleType = 0;
							weekAdapter.tempScheduleDayItemChanges[indx] = true;
						}
						else if (CurScheduleType == ScheduleType.Work)
						{
							CurScheduleType = ScheduleType.Absence;

							weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].ScheudleType = 1;
							weekAdapter.tempScheduleDayItemChanges[indx] = true;
						}
						else if (CurScheduleType == ScheduleType.Absence)
						{
							CurScheduleType = ScheduleType.NoSchedule;

							weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].ScheudleType = 2;
							weekAdapter.tempScheduleDayItemChanges[indx] = true;
						}
					});
				});
			};

			// The time boxes open the dialog in time mode, with OK writing to StartTime or EndTime
			// and the day's item.
			llStartTime.Click += (sender, e) => Helper.Debounce(() => { ShowDateTime("TimeInLayout"); });

			llEndTime.Click += (sender, e) => Helper.Debounce(() => { ShowDateTime("TimeOutLayout"); });
		}

		void ShowSchedule()
		{
			// Reset first; GetScheduleForSelectedDay sets it again when the day has a saved entry.
			IsScheduleExist = false;

			ThreadPool.QueueUserWorkItem(async _ =>
			{
				ScheduleFull sf = null;
				try
				{
					// A failed fetch leaves sf null, and the day then renders only from in-memory
					// items, if there are any.
					var result = await scheduleFull.ConfigureAwait(false);
					sf = result;
				}
				catch (Exception e)
				{
				}

				Helper.ActionWrapper(this, () =>
				{
					if (sf != null || weekAdapter.tempScheduleDayItem.Any())
					{
						// Items already held by the week adapter take precedence over fetched
						// data. Matching uses exact DateTime equality, so the selected date must
						// have no time part to find an entry.
						if (weekAdapter.tempScheduleDayItem.Any())
						{
							var result = weekAdapter.tempScheduleDayItem.Values.Where(a => a.Date.Value == weekAdapter.SelectedDate).FirstOrDefault();
							detailList = GetScheduleForSelectedDay(result, null);
						}
						else
						{
							// Takes the fetched entry for the selected day, with its type
							// overridden from the week just left in weekTypeColor. weekTypeColor
							// is then cleared so the override applies only once.
							var result = sf.ScheduleDetials.Where(a => a.Date.Value == weekAdapter.SelectedDate).FirstOrDefault();

							ScheduleDetail detailResult = null;
							if (weekTypeColor != null)
								detailResult = weekTypeColor.Values.Where(a => a.Date.Value == weekAdapter.SelectedDate).FirstOrDefault();

							detailList = GetScheduleForSelectedDay(result, detailResult);
							weekTypeColor = null;
						}

						RunOnUiThread(() =>
						{
							adapter = new MenuEntityAdapter(this, detailList, null,2 );
							detailListView.Adapter = adapter;

							// Measure(0, 0) measures the first row with unspecified size. Its
							// height, the row count and the divider height are passed to the
							// helper that sets the list height.
							int viewHieght = 0;
							if (detailList.Count != 0)
							{
								var view = adapter.GetView(0, null, detailListView);
								if (view != null)
								{
									view.Measure(0, 0);

									viewHieght = view.MeasuredHeight;
								}
							}

							detailListView.LayoutParameters.Height = Helper.GetListHeightReMastered(detailList.Count, 0, viewHieght, detailListView.DividerHeight);
						});
					}
				}, null, null);
			});

			// This runs right after the work is queued, not after it finishes, so the comparison
			// snapshot starts empty until a saved entry replaces it.
			if (!IsScheduleExist)
			{
				_origSDetail = new List<ScheduleDetail>();
			}

			txtNote.Visibility = global::Android.Views.ViewStates.Visible;
		}

		/// <summary>
		/// Loads type, times and the comparison snapshot from a saved entry and builds its rows. A
		/// null entry gives the default rows, and an entry for another date changes nothing and
		/// returns the current detailList.
		/// </summary>
		List<MenuEntity> GetScheduleForSelectedDay(ScheduleDetail sDetail, ScheduleDetail tempScheduleBeforeDelete)
		{
			if (sDetail != null)
			{
				if (sDetail.Date == weekAdapter.SelectedDate)
				{
					IsScheduleExist = true;
					// A copy, as the week's item itself takes the edits IsScheduleChanged compares with it.
					_origSDetail = new List<ScheduleDetail> { ScheduleDetail.GetInstance(sDetail.Serialize()) };

					int scheduleType = sDetail.ScheudleType;

					// A type saved from the week just left replaces the fetched one, so a type
					// edit survives a move away and back.
					if (tempScheduleBeforeDelete != null)
						scheduleType = tempScheduleBeforeDelete.ScheudleType;

					if (scheduleType == 0)
					{
						CurScheduleType = ScheduleType.Work;
					}
					else if (scheduleType == 1)
					{
						CurScheduleType = ScheduleType.Absence;
					}
					else if (scheduleType == 2)
					{
						CurScheduleType = ScheduleType.NoSchedule;
					}

					// TimeIn and TimeOut are cast from nullable, so a saved entry reaching here
					// must carry both.
					StartTime = (DateTime)sDetail.TimeIn;
					EndTime = (DateTime)sDetail.TimeOut;

					RunOnUiThread(() =>
					{
						detailList = GetEntityList(sDetail);
					});
				}
			}
			else
			{
				detailList = GetEntityList(sDetail);
			}

			return detailList;
		}

		#region UpdateSchedule Button

		bool firstTimeLoad = true;
		public static bool isUpdate = false;

		void UpdateSchedule()
		{
			_progressDialog = new Mobile.Android.UI.Tools.Overlays.CustomProgressDialog(this, "Updating employee schedule...");
			_progressDialog?.Show();

			if (_timeCardService == null)
			{
				_timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService();
			}

			isUpdate = true;

			// Stops before sending anything when the start time's date is later than the selected
			// day; a Monday schedule with a start on Tuesday is rejected. The date picker in time
			// mode can set such a date.
			if (weekAdapter.SelectedDate.Date < StartTime.Date)
			{
				_progressDialog?.Dismiss();
				messageBox = new Classes.CustomMessageBox(this, "Error", "The Start Time's date is farther into the future than this schedule's date. Please make appropriate adjustments and re-submit.", Classes.CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () =>
				{
					messageBox.Close();
				}, () =>
				{
					messageBox.Close();
				});
				messageBox.Show();
			}
			else
			{
				// Marks every item for the server: a new item is added, with No Schedule turned
				// into Work; an existing item is deleted when set to No Schedule and edited
				// otherwise.
				foreach (var element in weekAdapter.tempScheduleDayItem)
				{
					//New items are added; a "no schedule" item is added as work
					if (element.Value.TimeClockScheduleID == 0)
					{
						if (element.Value.ScheudleType == 2)
						{
							element.Value.ScheudleType = 0;
						}

						element.Value.IsAdd = true;
					}
					else
					{
						//Existing items set to "no schedule" are deleted
						if (element.Value.ScheudleType == 2)
						{
							element.Value.IsDelete = true;
						}
						else
						{
							element.Value.IsEdit = true;
						}
					}
				}

				ThreadPool.QueueUserWorkItem(async _ =>
				{
					// Pairs each dictionary entry with the change flag at the same position, so
					// the flags must stay in key order. Each flagged day is sent as its own
					// concurrent call, and an unflagged day finishes at once without a call.
					List<Task> tasks = weekAdapter.tempScheduleDayItem.Select(async (element, count) =>
					{
						if (weekAdapter.tempScheduleDayItemChanges.ElementAt(count))
							await Task.Run(() => _timeCardService.SupervisorUpdateSchedule(GlobalContext.UserName,
								   GlobalContext.Password, GlobalContext.UserType, _employee.EmployeeID, element.Value.Serialize())).ConfigureAwait(false);

					}).ToList();

					try
					{
						// WhenAll waits for every call to finish before throwing, so each task's
						// status is final inside the catch.
						await Task.WhenAll(tasks).ConfigureAwait(false);
					}
					catch (Exception)
					{
						// Days that were saved are no longer flagged, so a retry sends only the rest.
						for (int i = 0; i < tasks.Count; i++)
							if (tasks[i].Status == TaskStatus.RanToCompletion) weekAdapter.tempScheduleDayItemChanges[i] = false;
						RunOnUiThread(() =>
						{
							_progressDialog?.Dismiss();
							messageBox = new Classes.CustomMessageBox(this, "Error", "Employee Schedule could not be updated. Please try again.", Classes.CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () =>
							{
								messageBox.Close();
							}, () =>
							{
								messageBox.Close();
							});
							messageBox.Show();
						});
						return;
					}

					Helper.ActionWrapper(this, () =>
					{
						// On success a fresh week adapter replaces the old one, dropping its
						// in-memory items and flags. The reload then fetches again when
						// firstTimeLoad is set, as it is after the submit button.
						weekAdapter = new UI.Views.DataAdapters.GalleryWeekEditAdapter(this, tvSelectedDay, SelectedDate, weekGallery, () =>
						{
							SearchSchedule(weekAdapter.StartingWeekDay, weekAdapter.SelectedDate.AddDays(6));
						}, IsScheduleChanged, UpdateSchedule);

						RunOnUiThread(() =>
						{
							weekGallery.Adapter = weekAdapter;
							weekGallery.SetSelection(52);

							_progressDialog?.Dismiss();
							messageBox = new Classes.CustomMessageBox(this, "Success", "Employee Schedule has been successfully updated", Classes.CustomMessageBox.MessageType.Success, false, true, false, null, "Ok", false,
								null, () =>
								{
									messageBox.Close();
								});
							messageBox.Show();

							SearchSchedule(StartingWeekDay, ShowTime.AddDays(6));
						});
					}, null, null);
				});
			}
		}
		#endregion //UpdateSchedule Button

		#region Change Calendar Button
		/// <summary>
		/// Shows one dialog for three uses: "TimeInLayout" and "TimeOutLayout" edit the start or
		/// end time, and any other value picks a date that moves the screen to it.
		/// </summary>
		public void ShowDateTime(string clickedElement)
		{
			global::Android.App.Dialog dialog = new global::Android.App.Dialog(this);
			var v = LayoutInflater.Inflate(Resource.Layout.ChangeDateTimeLayout, null);

			ViewSwitcher viewSwitcher = (ViewSwitcher)v.FindViewById(Resource.Id.dateSwitcher);

			var v1 = LayoutInflater.Inflate(Resource.Layout.ChangeDateTimeDLayout, null);
			var v2 = LayoutInflater.Inflate(Resource.Layout.ChangeDateTimeTLayout, null);

			DatePicker datePicker = (DatePicker)v1.FindViewById(Resource.Id.datePicker1);
			TimePicker timePicker = (TimePicker)v2.FindViewById(Resource.Id.timePicker);

			Button btnOffday = v.FindViewById<Button>(Resource.Id.btnOffday);
			Button cancelButton = v.FindViewById<Button>(Resource.Id.cancelButton);
			Button okButton = v.FindViewById<Button>(Resource.Id.okButton);
			Button btnTime = v.FindViewById<Button>(Resource.Id.btnTime);
			btnTime.SetTypeface(ZalroTroFonts.CeraMedium(), global::Android.Graphics.TypefaceStyle.Normal);

			btnOffday.SetTypeface(ZalroTroFonts.CeraMedium(), global::Android.Graphics.TypefaceStyle.Normal);
			cancelButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
			okButton.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);


			// The mode decides which value seeds the pickers and which extra buttons show.
			if (clickedElement.Equals("TimeInLayout"))
			{
				_timeSelected = StartTime;
				btnTime.Visibility = global::Android.Views.ViewStates.Visible;
				btnOffday.Visibility = global::Android.Views.ViewStates.Gone;
			}
			else if (clickedElement.Equals("TimeOutLayout"))
			{
				_timeSelected = EndTime;
				btnTime.Visibility = global::Android.Views.ViewStates.Visible;
				btnOffday.Visibility = global::Android.Views.ViewStates.Gone;
			}
			else
			{
				_timeSelected = SelectedDate;
				btnTime.Visibility = global::Android.Views.ViewStates.Invisible;
				btnOffday.Visibility = global::Android.Views.ViewStates.Invisible;
			}

			var timeFormatSetting = Helper.RetrieveSettings(this, Constants.SettingHourFormat);

			timePicker.SetIs24HourView(TimeTools.GetIS24Hour(timeFormatSetting));
			timePicker.CurrentHour = _timeSelected.Hour;
			timePicker.CurrentMinute = _timeSelected.Minute;

			// DatePicker months run from 0 to 11, hence the -1 here and the +1 on OK; March, month
			// 3, is passed as 2.
			datePicker.UpdateDate(_timeSelected.Year, _timeSelected.Month - 1, _timeSelected.Day);

			okButton.Click += (sender, args) =>
			{
				Helper.Debounce(() =>
				{
					if (!clickedElement.Equals("CalendarIconClicked"))
					{
						// Time modes take the date from the date picker as well as the time, so a
						// start or end time can fall on another day.
						_timeSelected = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0);
					}
					else
					{
						_timeSelected = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth);
					}

					if (clickedElement.Equals("TimeInLayout"))
					{
						StartTime = _timeSelected;
						weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].TimeIn = StartTime;
					}
					else if (clickedElement.Equals("TimeOutLayout"))
					{
						EndTime = _timeSelected;
						weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].TimeOut = EndTime;
					}
					else
					{
						CalendarDateSelected(datePicker);
					}

					// Flags the selected day only when the flag list has entries. In calendar mode
					// this uses the adapter that CalendarDateSelected has just rebuilt.
					if (weekAdapter.tempScheduleDayItemChanges.Any())
					{
						var location = weekAdapter.tempScheduleDayItem.Keys.ToList().IndexOf(weekAdapter.SelectedDate.Day);
						weekAdapter.tempScheduleDayItemChanges[location] = true;
					}

					UI.Tools.UITools.SafelyDismissDialog(this, dialog);
				}, 350);
			};

			cancelButton.Click += (sender, args) =>
			{
				Helper.Debounce(() =>
				{
					UI.Tools.UITools.SafelyDismissDialog(this, dialog);
				}, 350);
			};

			btnTime.Click += (sender, args) =>
			{
				Helper.Debounce(() =>
				{
					btnTime.SetBackgroundResource(Resource.Drawable.cal_time_btn);
				}, 350);
			};

			// The date view goes at index 0 and the time view at index 1. ShowNext shows the time
			// view, and the calendar mode's second ShowNext wraps back to the date view.
			viewSwitcher.AddView(v1, 0);
			viewSwitcher.AddView(v2, 1);
			viewSwitcher.ShowNext();

			dialog.RequestWindowFeature((int)global::Android.Views.WindowFeatures.NoTitle);
			dialog.SetContentView(v);

			if (!clickedElement.Equals("CalendarIconClicked"))
			{
				btnTime.Visibility = global::Android.Views.ViewStates.Visible;
			}
			else
			{
				btnTime.Visibility = global::Android.Views.ViewStates.Gone;

				viewSwitcher.ShowNext();
			}

			dialog.Show();
		}

		/// <summary>
		/// Moves to the picked date the same way ShowWeekOf does, keeping the outgoing week's items
		/// in weekTypeColor for ShowSchedule.
		/// </summary>
		void CalendarDateSelected(DatePicker datePicker)
		{
			SelectedDate = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth);

			weekTypeColor = weekAdapter.tempScheduleDayItem;

			SetGalleryView();

			SearchSchedule(StartingWeekDay, ShowTime.AddDays(6));
		}
		#endregion //Change Calendar Button

		/// <summary>
		/// Receives the code chosen in LookupEntityForm for the row at ParentPosition.
		/// </summary>
		protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode == global::Android.App.Result.Ok)
			{
				var parentPosition = data.GetIntExtra("ParentPosition", -1);

				var view = detailListView.GetChildAt(parentPosition);
				var lbl = view.FindViewById<TextView>(Resource.Id.txtLable);
				var val = view.FindViewById<TextView>(Resource.Id.txtValue);
				var valTag = view.FindViewById<TextView>(Resource.Id.txtLable);
				var img = view.FindViewById<ImageView>(Resource.Id.txtLImage);
				var view1 = view.FindViewById<RelativeLayout>(Resource.Id.txtL);

				val.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

				// "{none}" resets the row to the "Select" look; only the shown row changes here.
				if (data.GetStringExtra("Code") == "{none}")
				{
					valTag.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
					val.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
					img.SetImageResource(Resource.Drawable.arrow);
					view1.SetBackgroundResource(Resource.Drawable.sch_edt_txtl_empty_bg);
					val.Text = "Select";
				}
				else
				{
					valTag.SetTextColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));
					val.SetTextColor(global::Android.Graphics.Color.ParseColor("#2CA14C"));
					img.SetImageResource(Resource.Drawable.arrow_dropdown_green);
					view1.SetBackgroundResource(Resource.Drawable.sch_edt_txtl_bg);
					val.Text = data.GetStringExtra("Code");

					// The chosen code is mapped back to its lookup Id, which is stored in the
					// field named by the row's label on the selected day's item.
					var valuePl = val.Text;

					if (lbl.Text == "Policy")
					{
						if (valuePl != "" && valuePl != "Select")
						{
							foreach (LookupEntity element in GlobalContext.PresentationManager.OtherLookups)
							{
								if (element.LookupType == 10) //10 - policies
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].TimeClockSchedulePolicyID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == GlobalContext.PresentationManager.CostCenterLable1)
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.CostCenter1Lookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.CostCenter1Lookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].CostCenter1ID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == GlobalContext.PresentationManager.CostCenterLable2)
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.CostCenter2Lookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.CostCenter2Lookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].CostCenter2ID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == GlobalContext.PresentationManager.CostCenterLable3)
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.CostCenter3Lookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.CostCenter3Lookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].CostCenter3ID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == GlobalContext.PresentationManager.CostCenterLable4)
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.CostCenter4Lookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.CostCenter4Lookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].CostCenter4ID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == GlobalContext.PresentationManager.CostCenterLable5)
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.CostCenter5Lookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.CostCenter5Lookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].CostCenter5ID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == "Job")
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.JobLookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.JobLookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].JobID = element.Id;
									}
								}
							}
						}
					}
					else if (lbl.Text == "Task")
					{
						if (valuePl != "" && valuePl != "Select")
						{
							if (GlobalContext.PresentationManager.TaskLookup.Count > 0)
							{
								foreach (LookupEntity element in GlobalContext.PresentationManager.TaskLookup)
								{
									if (element.Code == valuePl)
									{
										weekAdapter.tempScheduleDayItem[weekAdapter.SelectedDate.Day].TaskID = element.Id;
									}
								}
							}
						}
					}

					// The flag for the selected day is set at its key's position, as in the other
					// edit handlers.
					var location = weekAdapter.tempScheduleDayItem.Keys.ToList().IndexOf(weekAdapter.SelectedDate.Day);
					weekAdapter.tempScheduleDayItemChanges[location] = true;
				}

			}
		}

		/// <summary>
		/// Builds the rows in a fixed order: Policy, cost centres one to five, Job, Task. A row
		/// shows the code whose lookup Id matches the entry, or "Select" when there is no ID or no
		/// entry. A cost centre with an empty label gets no "Select" row.
		/// </summary>
		List<MenuEntity> GetEntityList(ScheduleDetail sDetail)
		{
			var list = new List<MenuEntity>();

			bool jobCheck = false;
			bool taskCheck = false;

			// When the entry has a policy ID that no policy lookup matches, no Policy row is
			// added.
			if (sDetail != null && sDetail.TimeClockSchedulePolicyID != null)
			{
				foreach (LookupEntity el in GlobalContext.PresentationManager.OtherLookups)
				{
					if (el.LookupType == 10) //10 - policies
					{
						if (el.Id == sDetail.TimeClockSchedulePolicyID)
							list.Add(new MenuEntity("Policy", el.Code));
					}
				}
			}
			else
			{
				list.Add(new MenuEntity("Policy", "Select"));
			}

			if (sDetail != null)
			{
				// A cost centre whose ID matches no lookup entry gets no row; the "Select"
				// fallback applies only when the lookup is empty or the ID is null.
				if (GlobalContext.PresentationManager.CostCenter1Lookup.Count > 0 && sDetail.CostCenter1ID != null)
				{
					foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter1Lookup)
					{
						if (el.Id == sDetail.CostCenter1ID)
						{
							list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, el.Code));
						}
					}
				}
				else if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, "Select"));
				}

				if (GlobalContext.PresentationManager.CostCenter2Lookup.Count > 0 && sDetail.CostCenter2ID != null)
				{
					foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter2Lookup)
					{
						if (el.Id == sDetail.CostCenter2ID)
						{
							list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, el.Code));
						}
					}
				}
				else if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, "Select"));
				}

				if (GlobalContext.PresentationManager.CostCenter3Lookup.Count > 0 && sDetail.CostCenter3ID != null)
				{
					foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter3Lookup)
					{
						if (el.Id == sDetail.CostCenter3ID)
						{
							list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, el.Code));
						}
					}
				}
				else if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, "Select"));
				}

				if (GlobalContext.PresentationManager.CostCenter4Lookup.Count > 0 && sDetail.CostCenter4ID != null)
				{
					foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter4Lookup)
					{
						if (el.Id == sDetail.CostCenter4ID)
						{
							list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, el.Code));
						}
					}
				}
				else if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, "Select"));
				}

				if (GlobalContext.PresentationManager.CostCenter5Lookup.Count > 0 && sDetail.CostCenter5ID != null)
				{
					foreach (LookupEntity el in GlobalContext.PresentationManager.CostCenter5Lookup)
					{
						if (el.Id == sDetail.CostCenter5ID)
						{
							list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, el.Code));
						}
					}
				}
				else if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, "Select"));
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, "Select"));
				}

				if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, "Select"));
				}

				if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, "Select"));
				}

				if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, "Select"));
				}

				if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
				{
					list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, "Select"));
				}
			}

			if (sDetail != null)
			{
				if (GlobalContext.PresentationManager.JobLookup.Count > 0)
				{
					// SingleOrDefault throws if two jobs share the ID. When nothing matches,
					// jobCheck stays false and a "Select" Job row is added.
					var result = GlobalContext.PresentationManager.JobLookup.SingleOrDefault(s => s.Id == sDetail.JobID);

					if (result != null)
					{
						jobCheck = true;
						list.Add(new MenuEntity("Job", result.Code));
					}
				}
			}

			if (!jobCheck)
			{
				list.Add(new MenuEntity("Job", "Select"));
			}

			if (sDetail != null)
			{
				if (GlobalContext.PresentationManager.TaskLookup.Count > 0)
				{
					// Every task with a matching Id adds a row, and "Select" is added only when
					// none matched.
					foreach (LookupEntity el in GlobalContext.PresentationManager.TaskLookup)
					{
						if (el.Id == sDetail.TaskID)
						{
							taskCheck = true;
							list.Add(new MenuEntity("Task", el.Code));
						}
					}
				}
			}

			if (!taskCheck)
			{
				list.Add(new MenuEntity("Task", "Select"));
			}

			// Fills the note and time texts from the entry on the UI thread; a null entry leaves
			// them unchanged.
			RunOnUiThread(() =>
			{
				if (txtNote != null)
				{
					if (sDetail != null)
					{
						txtNote.Text = !string.IsNullOrEmpty(sDetail.Note) ? sDetail.Note : "";

						tvStartTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(sDetail.TimeIn.Value, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
						tvEndTime.Text = string.Format("{0}", TimeTools.GetTimeFormat(sDetail.TimeOut.Value, Helper.RetrieveSettings(this, Constants.SettingHourFormat)));
					}
				}
			});

			return list;
		}

		/// <summary>
		/// Shows a progress dialog, then fetches the range from the service only when firstTimeLoad
		/// is set. Otherwise it redraws from the last scheduleFull result.
		/// </summary>
		private void SearchSchedule(DateTime startDate, DateTime endDate)
		{
			_progressDialog = new Mobile.Android.UI.Tools.Overlays.CustomProgressDialog(this, "Loading...");
			_progressDialog?.Show();

			if (_timeCardService == null)
			{
				_timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService();
			}

			// Both ends are cut to midnight and marked Unspecified, so no time-zone kind goes to
			// the service with them.
			var estStartDate = DateTime.SpecifyKind(startDate.Date, DateTimeKind.Unspecified);
			var estEndDate = DateTime.SpecifyKind(endDate.Date, DateTimeKind.Unspecified);

			if (firstTimeLoad)
			{
				// The new task is published before the fetch is queued, so the ShowSchedule that
				// follows awaits this fetch and not an older one.
				var tcs = new TaskCompletionSource<ScheduleFull>();
				scheduleFull = tcs.Task;
				ThreadPool.QueueUserWorkItem(_ =>
				{
					Helper.ActionWrapper(this, () =>
					{
						try
						{
							var fullSchedule = ScheduleFull.GetInstance(_timeCardService.GetScheduleDetailsFull(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, estStartDate, estEndDate, GlobalContext.PresentationManager.SelectedEmployeeID));
							tcs.TrySetResult(fullSchedule);

							// Cleared only on success, so after a failure the next load fetches
							// again.
							firstTimeLoad = false;
						}
						catch (Exception e)
						{
							// The exception passes through the task to ShowSchedule, which catches
							// it and draws without fetched data.
							tcs.TrySetException(e);
						}

						Helper.ActionWrapper(this, () =>
						{
							RunOnUiThread(() =>
							{
								UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
							});

							ShowSchedule();
						});
					}, null, null);
				});
			}
			else
			{
				Helper.ActionWrapper(this, () =>
				{
					UI.Tools.UITools.SafelyDismissDialog(this, _progressDialog);
					ShowSchedule();
				});
			}
		}
	}
}
