/*
 * Shows one punch received as JSON in the launching intent and lets a supervisor change its date
 * and time, its cost center, job and task selections and its note, then hands the punch back
 * serialized. OnCreate rebuilds the punch, fills the header, the clock digits and a list of lookup
 * rows built by GetList. Tapping a row opens LookupEntityForm, whose reply OnActivityResult writes
 * into that row's value text. Submit later reads those row texts back by position, in the same
 * order GetList added them, and maps each code to an id. PunchObject is the shared state: the
 * date/time dialog and submit change it, and both buttons return it serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Net;
using Newtonsoft.Json;

using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.UI.Tools;


using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Presentation.Mobile;
using Console = System.Console;
using ZalroTro.Mobile.Android.BackgroundTasks;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Portrait locks the screen orientation, and AdjustPan pans the window over the soft keyboard
    /// instead of resizing the layout, so the note field can be typed into without the clock and
    /// list being squeezed.
    /// </summary>
    [Activity(Label = "SupervisorPunch", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SupervisorPunch : Activity
    {
        MenuEntityAdapter adapter;
        /// <summary>
        /// The clock face: two hour digits, a colon, two minute digits and AM/PM labels, all filled
        /// by UpdateTimeTextViews from one formatted time string.
        /// </summary>
        TextView firstNumber, secondNumber, colonSymbol, thirdNumber, fourthNumber, pmTV, amTV;

        //Controls
        Button btnCancel, btnSubmit;
        TextView txtTopLable, tvEntryType, tvDetails, tvActualPunch, txtDate, txtClockClicktoEdit;
        EditText txtNote;
        ListView listView;
        global::Android.Widget.LinearLayout clockLayout;

        TextView typeTv;
        View dividerTopActualTime;

        /// <summary>
        /// Deserialized from the intent in OnCreate, changed in place by the date/time dialog and
        /// by submit, and serialized back into the result intent by both submit and cancel.
        /// </summary>
        ZalroTro.Presentation.Mobile.Punch PunchObject { get; set; }
        
        /// <summary>
        /// Maps the numeric entry type to its display label. Values 0 to 8 each have a label; any
        /// other value, negative ones included, falls through to "Other Punch", the same text as 7.
        /// </summary>
        public static string GetEntryTypeString(int entryType)
        {
            if (entryType == 0)
                return "Manual Entry";
            else if (entryType == 1)
                return "Clock Punch";
            else if (entryType == 2)
                return "Web Punch";
            else if (entryType == 3)
                return "Phone Punch";
            else if (entryType == 4)
                return "Text Punch";
            else if (entryType == 5)
                return "Mobile Punch";
            else if (entryType == 6)
                return "Twitter Punch";
            else if (entryType == 7)
                return "Other Punch";
            else if (entryType == 8)
                return "Clock Terminal";
            else
                return "Other Punch";
        }       

        /// <summary>
        /// Builds the lookup rows in a fixed order: cost centers 1 to 5 whose label is non-empty,
        /// then Job if JobLookup has entries, then Task if TaskLookup has entries. The submit
        /// handler walks the same conditions in the same order to know which child view holds which
        /// field, so both places must change together.
        /// </summary>
        List<MenuEntity> GetList() {

            var CostCenter1Label = GlobalContext.PresentationManager.CostCenterLable1;
            var CostCenter2Label = GlobalContext.PresentationManager.CostCenterLable2;

            List<MenuEntity> list = new List<MenuEntity>();

            var tempValue = "";

            // Example: with only labels 1 and 3 set and some jobs but no tasks, the rows are CC1,
            // CC3 and Job at positions 0, 1 and 2.
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                // A set id shows the matching lookup entry's Code; an unset one shows the literal
                // "Select", which submit and the item click treat as "nothing chosen".
                if (PunchObject.CostCenter1.HasValue)
                    tempValue = GlobalContext.PresentationManager.CostCenter1Lookup.Where(a => a.Id == PunchObject.CostCenter1).FirstOrDefault().Code;
                else
                    tempValue = "Select";
                list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, tempValue));
            }
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                if (PunchObject.CostCenter2.HasValue)
                    tempValue = GlobalContext.PresentationManager.CostCenter2Lookup.Where(a => a.Id == PunchObject.CostCenter2).FirstOrDefault().Code;
                else
                    tempValue = "Select";
                list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, tempValue));
            }
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                if (PunchObject.CostCenter3.HasValue)
                    tempValue = GlobalContext.PresentationManager.CostCenter3Lookup.Where(a => a.Id == PunchObject.CostCenter3).FirstOrDefault().Code;
                else
                    tempValue = "Select";
                list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, tempValue));
            }
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                if (PunchObject.CostCenter4.HasValue)
                    tempValue = GlobalContext.PresentationManager.CostCenter4Lookup.Where(a => a.Id == PunchObject.CostCenter4).FirstOrDefault().Code;
                else
                    tempValue = "Select";
                list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, tempValue));
            }
            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                if (PunchObject.CostCenter5.HasValue)
                    tempValue = GlobalContext.PresentationManager.CostCenter5Lookup.Where(a => a.Id == PunchObject.CostCenter5).FirstOrDefault().Code;
                else
                    tempValue = "Select";
                list.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, tempValue));
            }

            // Job and Task rows use fixed titles and appear only when their lookup list has at
            // least one entry, unlike cost centers, which depend on a configured label.
            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                if (PunchObject.Job.HasValue)
                    tempValue = GlobalContext.PresentationManager.JobLookup.Where(a => a.Id == PunchObject.Job).FirstOrDefault().Code;
                else
                    tempValue = "Select";

                var item = new MenuEntity("Job", tempValue);
                list.Add(item);
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                if (PunchObject.Task.HasValue)
                    tempValue = GlobalContext.PresentationManager.TaskLookup.Where(a => a.Id == PunchObject.Task).FirstOrDefault().Code;
                else
                    tempValue = "Select";

                var item = new MenuEntity("Task", tempValue);
                list.Add(item);
            }

            return list;
        }

        ///<Summary>
        /// This function is used to show the datetime picker
        ///</Summary>
        void ShowDateTime()
        {
            // Builds a dialog with a date view and a time view in one ViewSwitcher, preset from
            // PunchObject.TimePunch. Done writes the picked value back to PunchObject and
            // refreshes the clock and date text; Cancel just closes the dialog.
            Dialog dialog = new Dialog(this);           

            var view = LayoutInflater.Inflate(Resource.Layout.DateTimePicker, null);
            var viewswitcher = (ViewSwitcher)view.FindViewById(Resource.Id.MYSwitcher);

            var datePickerView = LayoutInflater.Inflate(Resource.Layout.DatePickerView, null);
            var timePickerView = LayoutInflater.Inflate(Resource.Layout.TimePickerView, null);

            DatePicker datePicker = (DatePicker)datePickerView.FindViewById(Resource.Id.myDatePicker);
            TimePicker timePicker = (TimePicker)timePickerView.FindViewById(Resource.Id.myTimePicker);
            // The 12/24-hour mode comes from the stored hour-format setting, the same one used
            // when formatting the time for display.
            timePicker.SetIs24HourView(Java.Lang.Boolean.ValueOf(TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Constants.SettingHourFormat))));
            
            timePicker.CurrentHour = (Java.Lang.Integer)PunchObject.TimePunch.Hour;
            timePicker.CurrentMinute = (Java.Lang.Integer)PunchObject.TimePunch.Minute;
            // DatePicker months are zero-based, so a punch on 15 March is set as UpdateDate(year,
            // 2, 15).
            datePicker.UpdateDate(PunchObject.TimePunch.Year, PunchObject.TimePunch.Month - 1, PunchObject.TimePunch.Day);

            Button btnTime = view.FindViewById<Button>(Resource.Id.btnTime);
            Button btnDate = view.FindViewById<Button>(Resource.Id.btnDate);
            Button btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);


            btnTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDate.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDone.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


            btnDone.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    // Month gets +1 to undo the zero-based picker value, and seconds are always
                    // set to 0. The punch is changed at once, so the new time is also returned if
                    // the user later presses the screen's Cancel button.
                    PunchObject.TimePunch = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0);


                    var timeOnlyText1 = TimeTools.GetTimeFormat(PunchObject.TimePunch, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
                    var dateOnlyText1 = TimeTools.GetDateFormat(PunchObject.TimePunch);

                    // Reformats the new time with the same hour-format setting and feeds it to the
                    // clock digits, then the date text below.
                    UpdateTimeTextViews(timeOnlyText1);

                    TextView date = FindViewById<TextView>(Resource.Id.txtDate);
                    date.Text = dateOnlyText1;

                    UITools.SafelyDismissDialog(this, dialog);
                });
            };
            btnCancel.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };

            btnTime.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    // With exactly two children in the switcher, ShowPrevious and ShowNext both
                    // flip to the other view, so each button toggles the view shown.
                    viewswitcher.ShowPrevious();
                    UITools.UpdateSwitcherColor(viewswitcher, btnTime, btnDate);
                });
            };

            btnDate.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    viewswitcher.ShowNext();
                    UITools.UpdateSwitcherColor(viewswitcher, btnTime, btnDate);
                });
            };

            // The date view is index 0 and the time view index 1; the ShowNext call that follows
            // makes the time view the one shown first.
            viewswitcher.AddView(datePickerView,0);
            viewswitcher.AddView(timePickerView,1);
            viewswitcher.ShowNext();

            // Window features have to be requested before SetContentView, which is why this call
            // comes first.
            dialog.RequestWindowFeature(1);
            dialog.SetContentView(view);
            dialog.Show();
        }

        /// <summary>
        /// Receives the lookup choice made in LookupEntityForm and restyles the list row it came
        /// from. Only Result.Ok is handled; any other result leaves the row as it was.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                // The row position is the one passed out by listView_ItemClick under the same key;
                // -1 is only the fallback when the extra is absent.
                var position = data.GetIntExtra("ParentPosition", -1);

                ListView lv = FindViewById<ListView>(Resource.Id.listView);
                // GetChildAt indexes the laid-out child views, so this matches the adapter
                // position only while every row, from the first, has a child view.
                View v = lv.GetChildAt(position);

                var valueText = (TextView)v.FindViewById(Resource.Id.txtMenuEntityDescription);
                var titleText = v.FindViewById<TextView>(Resource.Id.lblMenuEntityTitle);
                ImageView imageView = v.FindViewById<ImageView>(Resource.Id.ivExpandCostCenterViewIcon);
                RelativeLayout relativeLayout = v.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutEmployeeExpence);

                // The "{none}" code means the selection was cleared: the row goes back to the
                // unselected styling and the "Select" placeholder that submit turns into null.
                if (data.GetStringExtra("Code") == "{none}")
                {
                    titleText.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737")); 
                    valueText.SetTextColor(global::Android.Graphics.Color.ParseColor("#0288D2"));
                    imageView.SetImageResource(Resource.Drawable.lookupiconforjob);
                    relativeLayout.SetBackgroundResource(Resource.Drawable.rectangleshape);
                    valueText.Text = "Select";
                }
                else
                {
                    // Any other code gets the selected styling and becomes the row's value text;
                    // submit later looks this text up by Code to find the id.
                    titleText.SetTextColor(global::Android.Graphics.Color.Rgb(44, 161, 76));
                    valueText.SetTextColor(global::Android.Graphics.Color.Rgb(44, 161, 76));
                    imageView.SetImageResource(Resource.Drawable.lookupicongreenforjob);
                    relativeLayout.SetBackgroundResource(Resource.Drawable.arrectangleshapegreen);
                    valueText.Text = data.GetStringExtra("Code");
                }

            }



        }
        
        /// <summary>
        /// Wires up the views, rebuilds the punch from the intent and fills every section from it.
        /// Location details for an edited punch load on a background thread, so they may appear
        /// after the screen is shown. List building, action wiring and fonts run last, once all
        /// fields are assigned.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.AddManualPunch);

            listView = FindViewById<ListView>(Resource.Id.listView);
            Button imagebtn = FindViewById<Button>(Resource.Id.imgBtn);
            clockLayout = FindViewById<global::Android.Widget.LinearLayout>(Resource.Id.clockLayout);
            ImageView iconImage = FindViewById<ImageView>(Resource.Id.imageAddOrRemove);
            ImageView timeInOut = FindViewById<ImageView>(Resource.Id.typeOfAction);
            typeTv = FindViewById<TextView>(Resource.Id.typeTv);

            btnCancel = FindViewById<Button>(Resource.Id.btnaddCancel);
            btnSubmit = FindViewById<Button>(Resource.Id.btnaddsubmit);
            txtTopLable = FindViewById<TextView>(Resource.Id.txtActionLabel);
            tvEntryType = FindViewById<TextView>(Resource.Id.tvEntryType);
            tvDetails = FindViewById<TextView>(Resource.Id.tvDetails);
            tvActualPunch = FindViewById<TextView>(Resource.Id.tvActualPunch);
            
            dividerTopActualTime = FindViewById<View>(Resource.Id.DividerTopActualTime);

            txtDate = FindViewById<TextView>(Resource.Id.txtDate);

            txtNote = FindViewById<EditText>(Resource.Id.enterNote);
            txtClockClicktoEdit = FindViewById<TextView>(Resource.Id.txtClickToEditClock);

            firstNumber = FindViewById<TextView>(Resource.Id.firstNumber);
            secondNumber = FindViewById<TextView>(Resource.Id.secondNumber);
            colonSymbol = FindViewById<TextView>(Resource.Id.colonSymbol);
            thirdNumber = FindViewById<TextView>(Resource.Id.thirdNumber);
            fourthNumber = FindViewById<TextView>(Resource.Id.fourthNumber);
            pmTV = FindViewById<TextView>(Resource.Id.pmTV);
            amTV = FindViewById<TextView>(Resource.Id.amTV);

            var locationSection = FindViewById<RelativeLayout>(Resource.Id.locationSection);

            var topDivider = FindViewById<View>(Resource.Id.topDivider);

            // The top label text also picks the header icon: exactly "Time In" gets the time-in
            // icon, and any other text gets the time-out icon.
            txtTopLable.Text = Intent.GetStringExtra("TopLable");

            if (txtTopLable.Text.Equals("Time In"))
            {
                timeInOut.SetImageResource(Resource.Drawable.timeInIcon);
            }
            else
            {
                timeInOut.SetImageResource(Resource.Drawable.timeOutIcon);
            }


            // Every later step reads this instance, so it has to be created before the entry type,
            // photo, times and list are filled.
            PunchObject = ZalroTro.Presentation.Mobile.Punch.GetInstance(Intent.GetStringExtra(Constants.PunchObject));
                     
            tvEntryType.Visibility = ViewStates.Visible;
            tvDetails.Visibility = ViewStates.Visible;

            var entryType = PunchObject.EntryType;
            
            var strEntryType = GetEntryTypeString(entryType);

            // Picks the source icon per entry type, matching the labels in GetEntryTypeString;
            // types 1 and 8 share the alarm icon, and unknown values keep the layout's default
            // icon.
            switch (entryType)
            {
                case 0: //Manual Entry
                    iconImage.SetImageResource(Resource.Drawable.Edit);

                    break;
                case 1: //Clock Punch   
                    iconImage.SetImageResource(Resource.Drawable.Alarm);

                    break;
                case 2: //Web Punch
                    iconImage.SetImageResource(Resource.Drawable.Laptop);

                    break;
                case 3: //Phone Punch
                    iconImage.SetImageResource(Resource.Drawable.Phone);

                    break;
                case 4: //Text Punch
                    iconImage.SetImageResource(Resource.Drawable.TextMsg);

                    break;
                case 5: //Mobile Punch
                    iconImage.SetImageResource(Resource.Drawable.Fingerprint);

                    break;
                case 6: //Twitter Punch
                    iconImage.SetImageResource(Resource.Drawable.Twitter);

                    break;
                case 7: //Other Punch
                    iconImage.SetImageResource(Resource.Drawable.Dots);

                    break;
                case 8: //Clock Terminal
                    iconImage.SetImageResource(Resource.Drawable.Alarm);

                    break;

                default:
                    break;
            }

            var isAddPunch = PunchObject.IsAdd;

            tvEntryType.Visibility = ViewStates.Visible;
            tvEntryType.Text = strEntryType;

            // Extra details are loaded only for an existing punch (IsAdd false) that is being
            // edited (IsEdit true).
            if (!isAddPunch)
            {
                if (PunchObject.IsEdit)
                {
                    string addressOrCoordinateDetails = "";

                    // Runs on a pool thread because reverse geocoding is awaited; every view
                    // change is marshalled back with RunOnUiThread.
                    System.Threading.ThreadPool.QueueUserWorkItem(async state =>
                    {
                        try
                        {
                            if (entryType == 5 || entryType == 8) //Mobile Punch or Clock Terminal
                            {
                                // For mobile and clock-terminal punches, Details holds either one
                                // of these role words, shown as a plain "Supervisor" tag, or a
                                // JSON location.
                                if(PunchObject.Details.Equals("Supervisor") || PunchObject.Details.Equals("Administrator")){
                                    RunOnUiThread(() => {
                                        tvEntryType.Text = strEntryType;
                                        typeTv.Visibility = ViewStates.Visible;
                                        typeTv.Text = "Supervisor";
                                    });
                                }
                                else
                                {
                                    // Any other Details text is parsed as a LocationEntity; a
                                    // parse failure lands in the catch below and is only logged.
                                    var locationEntity = JsonConvert.DeserializeObject<LocationEntity>(PunchObject.Details);

                                    if (locationEntity != null)
                                    {
                                        // Latitude and longitude are converted to doubles and
                                        // turned into a place description; without a location
                                        // entity the text stays empty.
                                        addressOrCoordinateDetails = await GeocoderTask.PlatformGetPlacemarksAsync(Convert.ToDouble(locationEntity.Latitude), Convert.ToDouble(locationEntity.Longitude)).ConfigureAwait(false);                                    
                                    }
                                    RunOnUiThread(() => {
                                        // The location section appears only when geocoding
                                        // produced text, so an empty result leaves it hidden with
                                        // no click handler.
                                        if (!string.IsNullOrEmpty(addressOrCoordinateDetails))
                                        {

                                            tvEntryType.Text = strEntryType;
                                            tvDetails.Text = addressOrCoordinateDetails;
                                            tvDetails.Visibility = ViewStates.Visible;
                                            locationSection.Visibility = ViewStates.Visible;
                                            topDivider.Visibility = ViewStates.Visible;
                                            tvDetails.PaintFlags = PaintFlags.UnderlineText;
                                            locationSection.Click += (object sender, EventArgs e) => {
                                            Helper.Debounce(() => {
                                                    // Opens a map search for the address text. The
                                                    // address is URL-encoded into the geo URI, so "12
                                                    // Main St" becomes q=12+Main+St.
                                                    const string geoUriString = "geo:0,0?q={0}";
                                                    string location = addressOrCoordinateDetails;

                                                global::Android.Net.Uri geoUri = global::Android.Net.Uri.Parse(string.Format(geoUriString, System.Web.HttpUtility.UrlEncode(location)));
                                                    Intent mapIntent = new Intent(Intent.ActionView, geoUri);
                                                    StartActivity(mapIntent);
                                                });
                                            };
                                        }
                                    });
                                    locationEntity = null;
                                }
                            }
                            else
                            {
                                // For every other entry type, Details is shown as-is in the type
                                // label.
                                RunOnUiThread(() => {
                                    typeTv.Visibility = ViewStates.Visible;
                                    typeTv.Text = PunchObject.Details;
                                    tvEntryType.Text = strEntryType;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from parsing, geocoding or posting to the UI are saved
                            // through DataContext and not shown to the user.
                            DataContext.SaveException("SupervisorPunch.OnCreate", ex);
                        }
                    });
                }
            }

            // The photo button shows only when the punch has a captured photo.
            if (!PunchObject.CapturedPhoto.HasValue)
            {
                imagebtn.Visibility = ViewStates.Gone;
            }
            else
            {
                // The button background reflects the face verification level; a value outside the
                // four listed cases keeps the layout's background.
                switch (PunchObject.GetCapturedPhotoVerificationLevelDisplayTypeForFace())
                {
                    case Enums.CapturedPhotoVerificationLevelDisplay.Error:
                        imagebtn.SetBackgroundResource(Resource.Drawable.photoverificationred);
                        break;
                    case Enums.CapturedPhotoVerificationLevelDisplay.Warning:
                        imagebtn.SetBackgroundResource(Resource.Drawable.photoverificationyellow);
                        break;
                    case Enums.CapturedPhotoVerificationLevelDisplay.Unkown:
                        imagebtn.SetBackgroundResource(Resource.Drawable.photoverificationgray);
                        break;
                    case Enums.CapturedPhotoVerificationLevelDisplay.Verified:
                        imagebtn.SetBackgroundResource(Resource.Drawable.photoverificationgreen);
                        break;
                }

                // Opens PunchImage with the punch id and the verification text for the face; its
                // result also arrives in OnActivityResult.
                imagebtn.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        Intent imageActivity = new Intent();
                        imageActivity.SetClass(this, typeof(PunchImage));
                        imageActivity.PutExtra("PunchID", PunchObject.ID.ToString());
                        imageActivity.PutExtra("ImageString", PunchObject.GetCapturedPhotoVerificationLevelDisplayStringForFace());
                        StartActivityForResult(imageActivity, 0);
                    });
                };
            }

            var actualTime = PunchObject.ActualTimePunch;
            var timePunch = PunchObject.TimePunch;
            // The actual-time line appears only when editing and the stored time differs from the
            // recorded actual time, showing the original as a date plus a time formatted with the
            // hour setting.
            if (PunchObject.ActualTimePunch != PunchObject.TimePunch  && PunchObject.IsEdit && PunchObject.ActualTimePunch != null)
            {
                tvActualPunch.Visibility = ViewStates.Visible;
                dividerTopActualTime.Visibility = ViewStates.Visible;
                tvActualPunch.Text = "Actual Time: " + PunchObject.ActualTimePunch.Value.ToString("MM/dd/yyyy") + " " + TimeTools.GetTimeFormat(PunchObject.ActualTimePunch.Value , Helper.RetrieveSettings(this, Constants.SettingHourFormat));
            }

            // An existing note is prefilled so submit writes it back unchanged unless the user
            // edits it.
            if (!string.IsNullOrEmpty(PunchObject.Note))
            {
                txtNote.Text = PunchObject.Note;
            }

            //Date Time
            var newDate = TimeTools.GetDateFormat(PunchObject.TimePunch);
            txtDate.Text = newDate;

            var timeOnlyText = TimeTools.GetTimeFormat(PunchObject.TimePunch, Helper.RetrieveSettings(this , Constants.SettingHourFormat));

            UpdateTimeTextViews(timeOnlyText);


            // The adapter gets the rows from GetList; their order sets the positions that the item
            // click, OnActivityResult and submit all rely on.
            List<MenuEntity> myMenuList = GetList();
            adapter = new MenuEntityAdapter(this, myMenuList, null);
            listView.Adapter = adapter;

            // The first row is inflated and measured with unspecified size specs to get its
            // natural height as the sample row height.
            View lastView = adapter.GetView(0, null, listView);

            int totalHeight = 0;

            if (lastView != null)
            {
                lastView.Measure(0, 0);
                totalHeight += lastView.MeasuredHeight;

            }

            // Sets the list height from the row count, the sample row height and the divider
            // height.
            listView.LayoutParameters.Height = Helper.GetListHeightReMastered(myMenuList.Count, 0, totalHeight, listView.DividerHeight);

            SetupActions();

            //Setting up FONT
            SetupFonts();
        }

        ///<Summary>
        /// This function is used to setup the click events
        ///</Summary>
        void SetupActions()
        {
            // Tapping the clock area opens the date/time dialog.
            clockLayout.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateTime();
                });
            };

            // Cancel still returns the serialized punch, with Result.Canceled, so a time picked in
            // the dialog travels back even here.
            btnCancel.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    Intent resultIntent = new Intent();

                    resultIntent.PutExtra(Constants.PunchObject, PunchObject.Serialize());

                    SetResult(Result.Canceled, resultIntent);

                    Finish();
                });
            };

            // Removing the handler before adding it keeps exactly one subscription if SetupActions
            // runs again.
            listView.ItemClick -= listView_ItemClick;
            listView.ItemClick += listView_ItemClick;
            btnSubmit.Click += (object sender, EventArgs e) =>
            {
                Helper.Debounce(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        // newIndex follows the rows in GetList's order: it advances only for
                        // fields whose row exists, so each block reads the right child view.
                        var newIndex = 0;

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
                        {
                            View cc1View = listView.GetChildAt(newIndex);

                            TextView cc1ViewText = (TextView)cc1View.FindViewById(Resource.Id.txtMenuEntityDescription);

                            // "Select" clears the field to null; any other text is matched to a
                            // lookup entry by Code and its Id is stored.
                            if (cc1ViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.CostCenter1Lookup.Where(a => a.Code == cc1ViewText.Text).FirstOrDefault();
                                PunchObject.CostCenter1 = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.CostCenter1 = null;
                            }

                            newIndex++;
                        }

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
                        {
                            View cc2View = listView.GetChildAt(newIndex);
                            TextView cc2ViewText = (TextView)cc2View.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (cc2ViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.CostCenter2Lookup.Where(a => a.Code == cc2ViewText.Text).FirstOrDefault();
                                PunchObject.CostCenter2 = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.CostCenter2 = null;
                            }

                            newIndex++;
                        }

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
                        {
                            View cc3View = listView.GetChildAt(newIndex);
                            TextView cc3ViewText = (TextView)cc3View.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (cc3ViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.CostCenter3Lookup.Where(a => a.Code == cc3ViewText.Text).FirstOrDefault();
                                PunchObject.CostCenter3 = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.CostCenter3 = null;
                            }

                            newIndex++;
                        }


                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
                        {
                            View cc4View = listView.GetChildAt(newIndex);
                            TextView cc4ViewText = (TextView)cc4View.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (cc4ViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.CostCenter4Lookup.Where(a => a.Code == cc4ViewText.Text).FirstOrDefault();
                                PunchObject.CostCenter4 = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.CostCenter4 = null;
                            }

                            newIndex++;
                        }

                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
                        {
                            View cc5View = listView.GetChildAt(newIndex);
                            TextView cc5ViewText = (TextView)cc5View.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (cc5ViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.CostCenter5Lookup.Where(a => a.Code == cc5ViewText.Text).FirstOrDefault();
                                PunchObject.CostCenter5 = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.CostCenter5 = null;
                            }

                            newIndex++;
                        }

                        if (GlobalContext.PresentationManager.JobLookup.Any())
                        {

                            View jobView = listView.GetChildAt(newIndex);
                            TextView jobViewText = (TextView)jobView.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (jobViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.JobLookup.Where(a => a.Code == jobViewText.Text).FirstOrDefault();
                                PunchObject.Job = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.Job = null;
                            }

                            newIndex++;
                        }


                        if (GlobalContext.PresentationManager.TaskLookup.Any())
                        {

                            View taskView = listView.GetChildAt(newIndex);
                            TextView taskViewText = (TextView)taskView.FindViewById(Resource.Id.txtMenuEntityDescription);

                            if (taskViewText.Text != "Select")
                            {
                                var desiredId = GlobalContext.PresentationManager.TaskLookup.Where(a => a.Code == taskViewText.Text).FirstOrDefault();
                                PunchObject.Task = desiredId.Id;
                            }
                            else
                            {
                                PunchObject.Task = null;
                            }

                            newIndex++;
                        }

                        // An empty note box leaves the punch's existing Note as it was rather than
                        // clearing it.
                        if (!string.IsNullOrEmpty(txtNote.Text))
                        {
                            PunchObject.Note = txtNote.Text;
                        }

                        // The edited punch goes back serialized under the same key it arrived
                        // under, with Result.Ok, and the activity closes.
                        Intent resultIntent = new Intent();

                        resultIntent.PutExtra(Constants.PunchObject, PunchObject.Serialize());

                        SetResult(Result.Ok, resultIntent);
                        Finish();
                    });
                });
            };
        }

        ///<Summary>
        /// This function is used to setup the fonts
        ///</Summary>
        void SetupFonts()
        {
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            tvEntryType.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            tvDetails.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            tvActualPunch.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtClockClicktoEdit.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            typeTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtDate.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            firstNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            secondNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            colonSymbol.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            thirdNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            fourthNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            pmTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            amTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
        }

        ///<Summary>
        /// This function is used to update the time textview
        ///</Summary>
        void UpdateTimeTextViews(string time)
        {
            // Splits a formatted time on ':' into hour and minute characters. For "9:30 PM" the
            // parts are "9" and "30 PM": the hour shows as 0 and 9, the minutes as 3 and 0, and
            // character 3 of the minute part is 'P'.
            String[] timeSplit = time.Split(':');

            char[] hour = timeSplit[0].ToCharArray();
            char[] minute = timeSplit[1].ToCharArray();

            // A one-digit hour is padded with a leading "0" so both hour slots are always filled.
            if (hour.Length == 1)
            {
                firstNumber.Text = "0";
                secondNumber.Text = hour[0].ToString();
            }   
            else
            {
                firstNumber.Text = hour[0].ToString();
                secondNumber.Text = hour[1].ToString();
            }

            thirdNumber.Text = minute[0].ToString();
            fourthNumber.Text = minute[1].ToString();


            // The AM/PM letter at index 3 decides which label is drawn in the darker color and
            // which in the lighter one.
            if (minute.Count() > 2 && minute[3].Equals('P'))
            {
                pmTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
                amTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#979797"));
            }
            else if (minute.Count() > 2 && minute[3].Equals('A'))
            {
                pmTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#979797"));
                amTV.SetTextColor(global::Android.Graphics.Color.ParseColor("#373737"));
            }
            else
            {
                // A minute part of two characters, as in 24-hour "14:05", has no suffix, so both
                // AM/PM labels are hidden.
                pmTV.Visibility = ViewStates.Gone;
                amTV.Visibility = ViewStates.Gone;
            }
        }

        ///<Summary>
        /// This is the event for the listView item click
        ///</Summary>
        void listView_ItemClick(object sender, ListView.ItemClickEventArgs e)
        {
            // Opens LookupEntityForm for the tapped row, passing its position, title and current
            // value; the reply comes back through OnActivityResult using that same position.
            Helper.Debounce(() =>
            {
                var myMenuList = adapter.GetItemAtPosition(e.Position);
                Intent detailActivity = new Intent();
                detailActivity.SetClass(this, typeof(LookupEntityForm));

                detailActivity.PutExtra("ParentPosition", e.Position);
                detailActivity.PutExtra("TopLable", myMenuList.Title);

                ListView lv = FindViewById<ListView>(Resource.Id.listView);
                View v = lv.GetChildAt(e.Position);

                TextView valueText = (TextView)v.FindViewById(Resource.Id.txtMenuEntityDescription); // the value text of the MenuEntityAdapter row
                // The "Select" placeholder is sent as an empty string, so the lookup form gets no
                // preselected code.
                detailActivity.PutExtra("Selected", valueText.Text == "Select" ? "" : valueText.Text);
                StartActivityForResult(detailActivity, 0);
            });
        }
    }
}
