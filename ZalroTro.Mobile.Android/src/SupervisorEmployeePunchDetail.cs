/*
 * An Android screen for choosing a date and time, a set of lookup values and a note, which it
 * hands back to the activity that opened it as intent extras. OnCreate shows the current time,
 * split across separate digit views, and builds one list row per configured cost-center label,
 * plus Job and Task rows. Tapping the clock opens a date/time dialog that replaces _timeSelected.
 * Tapping a row starts LookupEntityForm, and OnActivityResult restyles that row from the returned
 * Code. Submit reads each row's shown text back from MenuEntityAdapter.ViewDictionary, so its row
 * order must match GetCostCenterList exactly.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using System;
using System.Collections.Generic;
using WebService.ZalroTroMobileService;
using Android.OS;
using Android.Runtime;
using AUI = ZalroTro.Mobile.Android.UI;
using System.Linq;
using Android.Views;
using Android.Content.PM;
using Android.Util;
using Android.Webkit;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using SW = System.Web;
using Java.Lang;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using Java.Util;
using ZalroTro.Mobile.Android.UI.Tools;

namespace ZalroTro.Mobile.Android
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar", Label = "SupervisorEmployeePunchDetail", WindowSoftInputMode = SoftInput.StateHidden)]
	public class SupervisorEmployeePunchDetail : Activity
	{
		ClockService _loginService;
		/// <summary>
		/// The value sent back as the "DateTime" extra. It starts at DateTime.Now in OnCreate, and
		/// only the dialog's Set button changes it.
		/// </summary>
		DateTime _timeSelected;
		MenuEntityAdapter adapter;
		/// <summary>
		/// tv is reassigned by OnActivityResult and listView_ItemClick to the clicked row's value
		/// view. The submit handler uses its own local tv instead.
		/// </summary>
		TextView txtTopLable, txtDate, tv, txtClockClicktoEdit;
		Button btnCancel; ImageButton btnSubmit; EditText txtNote; ListView listView; TextView firstNumber, secondNumber, colonSymbol, thirdNumber, fourthNumber, pmTV, amTV;
		LinearLayout clockLayout;

		/// <summary>
		/// Receives the result of the LookupEntityForm started by listView_ItemClick. The
		/// "ParentPosition" extra is the list position that was sent out, and it selects the row
		/// view stored in the static ViewDictionary. The default of -1 matches no row position.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			Helper.ActionWrapper(this, () =>
			{
				base.OnActivityResult(requestCode, resultCode, data);
				if (resultCode == Result.Ok)
				{
					int parentPosition = data.GetIntExtra("ParentPosition", -1);
					View view = MenuEntityAdapter.ViewDictionary[parentPosition];
					RelativeLayout mainLayout = view.FindViewById<RelativeLayout>(Resource.Id.mainLayout);
					tv = view.FindViewById<TextView>(Resource.Id.tvCostCenter);
					TextView textView = view.FindViewById<TextView>(Resource.Id.title);
					ImageView icon = view.FindViewById<ImageView>(Resource.Id.icon);

					// A "{none}" code clears the row. It returns to gray styling and the "Select"
					// placeholder, which submit and item clicks treat as an empty value. Any other
					// code turns the row green and becomes the row's visible value, which is what
					// submit later sends.
					if (data.GetStringExtra("Code") == "{none}")
					{
						textView.SetTextColor(Color.ParseColor("#373737"));
						tv.SetTextColor(Color.ParseColor("#0288D2"));
						icon.SetImageResource(Resource.Drawable.ic_icon_arrow_right);
						mainLayout.SetBackgroundResource(Resource.Drawable.shape_cost_center_item_gray);
						tv.Text = "Select";
					}
					else
					{
						textView.SetTextColor(Color.ParseColor("#2CA14C"));
						tv.SetTextColor(Color.ParseColor("#2CA14C"));
						icon.SetImageResource(Resource.Drawable.ic_icon_arrow_right_green);
						mainLayout.SetBackgroundResource(Resource.Drawable.shape_cost_center_item_green);
						tv.Text = data.GetStringExtra("Code");
					}
				}
			});
		}

		protected override void OnCreate(Bundle bundle)
		{
			Helper.ActionWrapper(this, () =>
			{
				base.OnCreate(bundle);
				SetContentView(Resource.Layout.SupervisorEmployeePunchDetail);

				_loginService = new ClockService();

				txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
				txtDate = FindViewById<TextView>(Resource.Id.txtDate);
				txtNote = FindViewById<EditText>(Resource.Id.txtNote);
				txtClockClicktoEdit = FindViewById<TextView>(Resource.Id.txtClockClicktoEdit);
				listView = FindViewById<ListView>(Resource.Id.listView);
				clockLayout = FindViewById<LinearLayout>(Resource.Id.clockLayout);
				firstNumber = FindViewById<TextView>(Resource.Id.firstNumberTV);
				secondNumber = FindViewById<TextView>(Resource.Id.secondNumberTV);
				colonSymbol = FindViewById<TextView>(Resource.Id.colonSymbolTV);
				thirdNumber = FindViewById<TextView>(Resource.Id.thirdNumberTV);
				fourthNumber = FindViewById<TextView>(Resource.Id.fourthNumberTV);
				pmTV = FindViewById<TextView>(Resource.Id.pmTV);
				amTV = FindViewById<TextView>(Resource.Id.amTV);

				txtTopLable.Text = Intent.GetStringExtra("TopLable");

				_timeSelected = DateTime.Now;
				txtDate.Text = TimeTools.GetDateFormat(DateTime.Now);
				// The saved hour-format setting decides whether the string passed to
				// UpdateTimeTextViews carries an AM/PM suffix.
				var currentSavedTimeFormat = Helper.RetrieveSettings(this, Constants.SettingHourFormat);
				var timeString = TimeTools.GetTimeFormat(DateTime.Now, currentSavedTimeFormat);
				UpdateTimeTextViews(timeString);

				var list = GetCostCenterList();
				adapter = new MenuEntityAdapter(this, list);
				// Only the first row (position 0) is measured, with unspecified measure specs. Its
				// height, the row count and the divider height then give the ListView an explicit
				// height instead of letting it size itself.
				int totalHeight = 0;
				View item = adapter.GetView(0, null, listView);
				if (item != null)
				{
					item.Measure(0, 0);
					totalHeight += item.MeasuredHeight;
				}
				listView.Adapter = adapter;
				listView.LayoutParameters.Height = Helper.GetListHeightReMastered(list.Count(), 0, totalHeight, listView.DividerHeight);
				// SetupActions must run before SetupFonts, because btnCancel is only looked up in
				// SetupActions. SetupFonts would otherwise call SetTypeface on a null field.
				SetupActions();
				SetupFonts();
			});
		}

		void SetupFonts()
		{
			txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			txtDate.SetTypeface(ZalroTroFonts.BebasNeueBold(), TypefaceStyle.Normal);
			txtNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			txtClockClicktoEdit.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			firstNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			secondNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			colonSymbol.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			thirdNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			fourthNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			pmTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
			amTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
		}

		/// <summary>
		/// Splits a formatted time at the colon into two hour digits and two minute digits. Any
		/// suffix stays in the second part. For example, "9:05 PM" gives "9" and "05 PM". The
		/// one-character hour is padded to "0" and "9", the minutes give "0" and "5", and index 3
		/// of "05 PM" is 'P', so PM is darkened and AM grayed. "21:05" has a two-character second
		/// part, so both AM and PM views are hidden.
		/// </summary>
		private void UpdateTimeTextViews(string time)
		{ 
			string[] timeSplitted = time.Split(':');
			char[] firstPart = timeSplitted[0].ToCharArray();
			char[] secondPart = timeSplitted[1].ToCharArray();

			if(firstPart.Length == 1)
			{
				firstNumber.Text = "0";
				secondNumber.Text = firstPart[0].ToString();
			}
			else {
				firstNumber.Text = firstPart[0].ToString();
				secondNumber.Text = firstPart[1].ToString();
			}

			thirdNumber.Text = secondPart[0].ToString();
			fourthNumber.Text = secondPart[1].ToString();

			if (secondPart.Count() > 2 && secondPart[3].Equals('P'))
			{
				pmTV.SetTextColor(Color.ParseColor("#373737"));
				amTV.SetTextColor(Color.ParseColor("#979797"));
			}
			else if (secondPart.Count() > 2 && secondPart[3].Equals('A'))
			{
				pmTV.SetTextColor(Color.ParseColor("#979797"));
				amTV.SetTextColor(Color.ParseColor("#373737"));
			}
			else
			{
				pmTV.Visibility = ViewStates.Gone;
				amTV.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Looks up the two buttons and wires every handler. Each handler goes through
		/// Helper.Debounce.
		/// </summary>
		void SetupActions()
		{
			btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
			btnSubmit = FindViewById<ImageButton>(Resource.Id.btnSubmit);
			clockLayout.Click += (a, b) => { Helper.Debounce(ShowDateTime); };
			btnCancel.Click += (a, b) => { Helper.Debounce(Finish);}; 
			listView.ItemClick += listView_ItemClick;
			btnSubmit.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					Helper.ActionWrapper(this, () =>
					{
						Intent ret = new Intent();

						// DateTime.ToString() with no format uses the current culture's default
						// pattern, so the receiver has to parse it under the same culture.
						ret.PutExtra("DateTime", _timeSelected.ToString());

						// count walks the rows in the order GetCostCenterList added them, and each
						// configured item uses up one row index. For example, if labels 1 and 3
						// are set and jobs exist, row 0 is CostCenter1, row 1 is CostCenter3 and
						// row 2 is Job. No extra is put at all for an unset label.
						int count = 0;
						if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							// The "Select" placeholder is sent as an empty string, so an untouched
							// row is never sent as a literal value.
							ret.PutExtra("CostCenter1", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}
						if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							ret.PutExtra("CostCenter2", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}
						if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							ret.PutExtra("CostCenter3", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}
						if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							ret.PutExtra("CostCenter4", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}
						if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							ret.PutExtra("CostCenter5", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}

						if (GlobalContext.PresentationManager.JobLookup.Any())
						{
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
							ret.PutExtra("Job", tv.Text != "Select" ? tv.Text : "");
							count = count + 1;
						}

						if (GlobalContext.PresentationManager.TaskLookup.Any())
						{

							// Only the Task row checks its view for null. If it is null, the
							// "Task" extra is left out.
							View viewControl = MenuEntityAdapter.ViewDictionary[count];
							if (viewControl != null)
							{
								TextView tv = (TextView)viewControl.FindViewById(Resource.Id.tvCostCenter);
								ret.PutExtra("Task", tv.Text != "Select" ? tv.Text : "");
								count = count + 1;
							}
						}
						// PunchType echoes the header text this screen got as its "TopLable"
						// extra.
						ret.PutExtra("PunchType", txtTopLable.Text);
						ret.PutExtra("Note", txtNote.Text);
						// SetResult comes before Finish, so the caller's OnActivityResult gets
						// Result.Ok with these extras. Cancel finishes without setting a result.
						SetResult(Result.Ok, ret);

						Finish();
					});
				});
			};
		}

		/// <summary>
		/// Adds one row per non-empty CostCenterLable1 to 5, in that order, then a Job row and a
		/// Task row when their lookups have entries. Every row starts at "Select". This order fixes
		/// the row positions that the submit handler and OnActivityResult rely on.
		/// </summary>
		List<MenuEntity> GetCostCenterList()
		{
			var costCenterList = new List<MenuEntity>();
			if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
			{
				costCenterList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, "Select"));
			}
			if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
			{
				costCenterList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, "Select"));
			}
			if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
			{
				costCenterList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, "Select"));
			}
			if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
			{
				costCenterList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, "Select"));
			}
			if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
			{
				costCenterList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, "Select"));
			}

			if (GlobalContext.PresentationManager.JobLookup.Any())
			{
				MenuEntity menuEntity = new MenuEntity("Job", "Select");
				costCenterList.Add(menuEntity);
			}
			if (GlobalContext.PresentationManager.TaskLookup.Any())
			{
				MenuEntity menuEntity = new MenuEntity("Task", "Select");
				costCenterList.Add(menuEntity);
			}

			return costCenterList;
		}

		/// <summary>
		/// Builds a dialog whose ViewSwitcher holds the date picker at index 0 and the time picker
		/// at index 1. Both pickers are preset from _timeSelected, and _timeSelected changes only
		/// when Set is pressed.
		/// </summary>
		private void ShowDateTime()
		{
			var dialog = new Dialog(this);
			var contentView = LayoutInflater.Inflate(Resource.Layout.SettingsDatetimeFormat, null);

			var viewSwitcher = (ViewSwitcher)contentView.FindViewById(Resource.Id.datePickerViewSwitcher);
			var datePickerLayout = LayoutInflater.Inflate(Resource.Layout.DatePickerLayout, null);
			var timePickerLayout = LayoutInflater.Inflate(Resource.Layout.Settings12hourFormat, null);
			var datePicker = (DatePicker)datePickerLayout.FindViewById(Resource.Id.pickerDate);
			var timePicker = (TimePicker)timePickerLayout.FindViewById(Resource.Id.timePicker);
			// The time picker's 12-hour or 24-hour mode follows the same saved setting used to
			// format the clock digits.
			timePicker.SetIs24HourView(TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Constants.SettingHourFormat)));

			timePicker.CurrentHour = _timeSelected.Hour;
			timePicker.CurrentMinute = _timeSelected.Minute;
			datePicker.UpdateDate(_timeSelected.Year, _timeSelected.Month - 1, _timeSelected.Day);
			var btnTime = contentView.FindViewById<Button>(Resource.Id.btnTime);
			var btnDate = contentView.FindViewById<Button>(Resource.Id.btnDate);
			var btnSetDateTime = contentView.FindViewById<Button>(Resource.Id.btnSetDateTime);
			var btnCanceltDateTime = contentView.FindViewById<Button>(Resource.Id.btnCancelDateTime);

			btnTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			btnDate.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			btnSetDateTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			btnCanceltDateTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

			btnSetDateTime.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// Seconds are set to 0. The clock digits and date text are then refreshed from
					// the new value before the dialog closes.
					_timeSelected = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0);

					var currentSavedTimeFormat = Helper.RetrieveSettings(this, Constants.SettingHourFormat);
					var timeString = TimeTools.GetTimeFormat(_timeSelected, currentSavedTimeFormat);
					var dateString = TimeTools.GetDateFormat(_timeSelected);

					UpdateTimeTextViews(timeString);
					var dateTextView = FindViewById<TextView>(Resource.Id.txtDate);
					dateTextView.Text = dateString;

					UITools.SafelyDismissDialog(this, dialog);
				});
			};

			btnCanceltDateTime.Click += delegate
			{
				Helper.Debounce(() => { UITools.SafelyDismissDialog(this, dialog); });
			};

			btnTime.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// The time and date buttons move the switcher between its two children.
					// UpdateSwitcherColor then restyles the two buttons.
					viewSwitcher.ShowPrevious();
					UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
				});
			};

			btnDate.Click += delegate
			{
				Helper.Debounce(() =>
				{
					viewSwitcher.ShowNext();
					UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
				});
			};

			viewSwitcher.AddView(datePickerLayout, 0);
			viewSwitcher.AddView(timePickerLayout, 1);
			// Children start at index 0 (date), so this one ShowNext makes the time picker show
			// first.
			viewSwitcher.ShowNext();
			dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
			dialog.SetContentView(contentView);
			dialog.Show();
		}

		/// <summary>
		/// Opens LookupEntityForm for the tapped row and passes its position, title and current
		/// value. The value is empty when the row still shows "Select". OnActivityResult uses the
		/// returned "ParentPosition" to find the row again.
		/// </summary>
		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			Helper.Debounce(() =>
			{
				try
				{
					MenuEntity item = adapter.GetItemAtPosition(e.Position);
					Intent intent = new Intent();

					intent.SetClass(this, typeof(LookupEntityForm));
					intent.PutExtra("ParentPosition", e.Position);
					intent.PutExtra("TopLable", item.Title);
					View view = MenuEntityAdapter.ViewDictionary[e.Position];
					tv = view.FindViewById<TextView>(Resource.Id.tvCostCenter);
					intent.PutExtra("Selected", tv.Text.Equals("Select") ? "" : tv.Text);

					StartActivityForResult(intent, 0);
				}
				catch (System.Exception ex)
				{
					// Any exception here is logged through DataContext.SaveException and written
					// to the console, then swallowed, so a failed lookup launch leaves the screen
					// open and unchanged.
					ZalroTro.Mobile.Shared.DataAccess.DataContext.SaveException<System.Exception>("SupervisorEmployeePunchDetail.listView_ItemClick", ex);
					System.Console.WriteLine(ex.ToString());
				}
			});
		}
	}
}
