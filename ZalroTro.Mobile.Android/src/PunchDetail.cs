/*
 * Collects the choices for one punch: a row per labelled cost centre plus Job and Task, a note,
 * and the last known location. It then either hands them back or performs the punch itself. Rows
 * are MenuEntity pairs whose Description holds a lookup code or "Select"; OpenLookup starts
 * LookupEntityForm with the row's position, and OnActivityResult writes the returned code into
 * that row. Submit builds the result intent, and when a photo is required it parks the intent in
 * FinishingIntent and starts the camera, so the flow resumes in OnActivityResult. Every path ends
 * in Complete, which returns the intent or calls EmPunchFragment.Punch on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The employee's punch screen: cost centres, job and task, a note, and a photo when the
    /// company asks for one. "TopLable" is the punch type ("Punch In", "Punch Out" or "Transfer
    /// Punch"), "CurrentTime" the server time shown, "ScheduleCostCenters" (JSON) the schedule's
    /// cost centres to preselect. Opened from the punch screen ("From" EmPunchFragment) it returns
    /// the choices and the punch screen punches; opened from the dashboard or the schedule it
    /// punches itself and returns "Confirmation", "EnumConfirmation", "PunchType", "job" and
    /// "coordinates".
    /// </summary>
    [Activity(Label = "PunchDetail", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class PunchDetail : Activity
    {
        /// <summary>
        /// Request codes that let OnActivityResult tell a lookup pick from a camera return.
        /// </summary>
        private const int LookupRequest = 0;
        private const int PhotoRequest = 1;

        /// <summary>
        /// The result waiting for the camera. It is static so that it outlives this instance if
        /// Android recreates the screen while the camera is open; callers clear it before each
        /// launch.
        /// </summary>
        public static Intent FinishingIntent;

        /// <summary>
        /// One row per RowTitles entry, in that order. A row's index is its list position and the
        /// ParentPosition sent to the lookup.
        /// </summary>
        private List<MenuEntity> rows;
        private TextView txtTopLable, txtDate, txtTime;
        private EditText txtNote;
        private ListView listView;
        private Button btnCancel;
        private ImageButton btnSubmit;
        /// <summary>
        /// Set only in Complete when this screen punches itself, and dismissed on the UI thread
        /// once the punch returns.
        /// </summary>
        private CustomProgressDialog _progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.PunchDetail);

                txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
                txtDate = FindViewById<TextView>(Resource.Id.txtDate);
                txtTime = FindViewById<TextView>(Resource.Id.txtTime);
                txtNote = FindViewById<EditText>(Resource.Id.txtNote);
                listView = FindViewById<ListView>(Resource.Id.listView);
                btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
                btnSubmit = FindViewById<ImageButton>(Resource.Id.btnSubmit);

                txtTopLable.Text = Intent.GetStringExtra("TopLable");

                DateTime currentTime;
                // A missing or unreadable CurrentTime, parsed with the device culture, falls back
                // to the device clock.
                if (!DateTime.TryParse(Intent.GetStringExtra("CurrentTime"), out currentTime))
                    currentTime = DateTime.Now;
                txtDate.Text = TimeTools.GetDateFormat(currentTime);
                txtTime.Text = TimeTools.GetTimeFormat(currentTime, Helper.RetrieveSettings(this, Constants.SettingHourFormat));

                rows = GetCostCenterList();
                ShowRows();

                txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                txtDate.SetTypeface(ZalroTroFonts.BebasNeueBold(), TypefaceStyle.Normal);
                txtTime.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
                txtNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                btnCancel.Click += (a, b) => Helper.Debounce(Finish);
                btnSubmit.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(this, Submit));
                listView.ItemClick += (a, e) => Helper.Debounce(() => Helper.ActionWrapper(this, () => OpenLookup(e.Position)));
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == PhotoRequest)
                {
                    // FinishingIntent holds the choices made in Submit. If it is null here, an
                    // empty intent is completed without them.
                    var ret = FinishingIntent ?? new Intent();
                    // Without a photo the punch goes ahead as one without a photo.
                    if (resultCode != Result.Ok)
                        ret.RemoveExtra("CapturedPhoto");
                    // Both a taken and a cancelled photo end in Complete.
                    Complete(ret);
                }
                else if (resultCode == Result.Ok && data != null)
                {
                    // "{none}" clears the row back to "Select".
                    var position = data.GetIntExtra("ParentPosition", -1);
                    var code = data.GetStringExtra("Code");
                    // The bounds check covers the -1 default for a missing ParentPosition and any
                    // position outside the current rows.
                    if (position >= 0 && position < rows.Count)
                    {
                        rows[position].Description = string.IsNullOrEmpty(code) || code == "{none}" ? "Select" : code;
                        ShowRows();
                    }
                }
            });
        }

        /// <summary>
        /// One row per cost centre that has a label, then Job and Task when their lookups have
        /// entries. A row starts at the schedule's value when one was passed, else at "Select".
        /// </summary>
        private List<MenuEntity> GetCostCenterList()
        {
            var schedule = new List<MenuEntity>();
            var scheduleJson = Intent.GetStringExtra("ScheduleCostCenters");
            if (!string.IsNullOrEmpty(scheduleJson))
                schedule = JsonConvert.DeserializeObject<List<MenuEntity>>(scheduleJson) ?? new List<MenuEntity>();

            var list = new List<MenuEntity>();
            foreach (var title in RowTitles())
            {
                // The schedule names its entries by description; the row holds the code.
                var description = schedule.FirstOrDefault(s => s.Title == title)?.Description;
                // Example: a schedule item titled "Region" with description "North" selects the
                // entry in the Region lookup whose Description is "North" and shows its Code. With
                // no such entry, no lookup for the title, or no schedule item, the row shows
                // "Select".
                var entry = description == null ? null : Lookup(title)?.FirstOrDefault(l => l.Description == description);
                list.Add(new MenuEntity(title, entry?.Code ?? "Select"));
            }

            return list;
        }

        private static IEnumerable<string> RowTitles()
        {
            var presentationManager = GlobalContext.PresentationManager;
            // Blank labels are skipped. With only labels 1 and 3 set, the rows are label 1, label
            // 3, then Job and Task, so row positions do not follow cost centre numbers.
            var labels = new[] { presentationManager.CostCenterLable1, presentationManager.CostCenterLable2, presentationManager.CostCenterLable3, presentationManager.CostCenterLable4, presentationManager.CostCenterLable5 };
            foreach (var label in labels.Where(l => !string.IsNullOrEmpty(l)))
                yield return label;
            // Job and Task rows exist only when their lookup lists are non-empty.
            if (presentationManager.JobLookup != null && presentationManager.JobLookup.Any())
                yield return "Job";
            if (presentationManager.TaskLookup != null && presentationManager.TaskLookup.Any())
                yield return "Task";
        }

        private static List<LookupEntity> Lookup(string title)
        {
            var presentationManager = GlobalContext.PresentationManager;
            // Job and Task are matched first, then the labels in order. A title equal to two
            // labels therefore resolves to the lower-numbered lookup, and an unknown title gives
            // null.
            if (title == "Job") return presentationManager.JobLookup;
            if (title == "Task") return presentationManager.TaskLookup;
            if (title == presentationManager.CostCenterLable1) return presentationManager.CostCenter1Lookup;
            if (title == presentationManager.CostCenterLable2) return presentationManager.CostCenter2Lookup;
            if (title == presentationManager.CostCenterLable3) return presentationManager.CostCenter3Lookup;
            if (title == presentationManager.CostCenterLable4) return presentationManager.CostCenter4Lookup;
            if (title == presentationManager.CostCenterLable5) return presentationManager.CostCenter5Lookup;
            return null;
        }

        /// <summary>
        /// The adapter caches its row views, so a changed row needs a new adapter.
        /// </summary>
        private void ShowRows()
        {
            listView.Adapter = new MenuEntityAdapter(this, rows, nameof(PunchDetail));
        }

        private string RowValue(string title)
        {
            var value = rows.FirstOrDefault(r => r.Title == title)?.Description;
            // An absent row and the "Select" placeholder both become an empty string, which is
            // what Submit sends for no choice.
            return value == null || value == "Select" ? "" : value;
        }

        private void OpenLookup(int position)
        {
            var item = rows[position];
            var intent = new Intent();
            intent.SetClass(this, typeof(LookupEntityForm));
            // The position goes out and back through the lookup so the result can be written into
            // the row that was tapped.
            intent.PutExtra("ParentPosition", position);
            intent.PutExtra("TopLable", item.Title);
            intent.PutExtra("Selected", item.Description == "Select" ? "" : item.Description);
            StartActivityForResult(intent, LookupRequest);
        }

        private void Submit()
        {
            var presentationManager = GlobalContext.PresentationManager;
            // Job is enforced only when the setting is on and a Job row exists. Without a Job
            // lookup the punch proceeds with an empty job.
            if (presentationManager.RequireJobOnPunch && rows.Any(r => r.Title == "Job") && string.IsNullOrEmpty(RowValue("Job")))
            {
                Helper.ShowErrorMessage(this, "Job Required", "Please select a job before punching.");
                return;
            }

            var ret = new Intent();
            var labels = new[] { presentationManager.CostCenterLable1, presentationManager.CostCenterLable2, presentationManager.CostCenterLable3, presentationManager.CostCenterLable4, presentationManager.CostCenterLable5 };
            // Extras are keyed by label number, not row position: CostCenter3 carries the row
            // titled by label 3, and a blank label sends an empty string.
            for (int i = 0; i < labels.Length; i++)
                ret.PutExtra("CostCenter" + (i + 1), string.IsNullOrEmpty(labels[i]) ? "" : RowValue(labels[i]));
            ret.PutExtra("Job", RowValue("Job"));
            ret.PutExtra("Task", RowValue("Task"));
            ret.PutExtra("PunchType", txtTopLable.Text);
            ret.PutExtra("Note", txtNote.Text);

            // Coordinates are "latitude,longitude", as LocationTools reads them back.
            var location = LocationListenerSingleton.GetInstance().LastKnownAddress;
            // The invariant culture keeps a decimal point, so latitude 40.5 and longitude -73.25
            // give "40.5,-73.25". With no known location, both extras are empty.
            var coordinates = location == null ? "" : location.Latitude.ToString(CultureInfo.InvariantCulture) + "," + location.Longitude.ToString(CultureInfo.InvariantCulture);
            ret.PutExtra("Coordinates", coordinates);
            ret.PutExtra("Location", coordinates);

            if (presentationManager.TakePhotoOnPunch)
            {
                // The file is created in the app's external cache directory before the camera
                // starts. SetWritable with ownerOnly false lets other apps write it, so the camera
                // app can fill it through the file Uri.
                var photo = Java.IO.File.CreateTempFile("zalrotrophoto", ".png", Application.Context.ExternalCacheDir);
                photo.SetWritable(true, false);
                var photoUri = global::Android.Net.Uri.FromFile(photo);

                var cameraIntent = new Intent(MediaStore.ActionImageCapture);
                cameraIntent.PutExtra(MediaStore.ExtraOutput, photoUri);
                cameraIntent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                // With no camera app the punch goes ahead without a photo.
                if (cameraIntent.ResolveActivity(PackageManager) != null)
                {
                    // CapturedPhoto is added only when a camera app will be started;
                    // OnActivityResult removes it again if the camera does not return Ok.
                    ret.PutExtra("CapturedPhoto", photoUri.ToString());
                    // The intent is parked in the static field because the punch completes in
                    // OnActivityResult, after the camera returns.
                    FinishingIntent = ret;
                    StartActivityForResult(cameraIntent, PhotoRequest);
                    return;
                }
            }

            Complete(ret);
        }

        /// <summary>
        /// Returns the choices to the punch screen, or punches here for the other callers.
        /// </summary>
        private void Complete(Intent ret)
        {
            // Cleared on every completion so an earlier intent is not carried into a later punch.
            FinishingIntent = null;

            // When called from the punch screen, no punch happens here; that screen receives the
            // choices and punches itself.
            if (Intent.GetStringExtra("From") == nameof(EmPunchFragment))
            {
                SetResult(Result.Ok, ret);
                Finish();
                return;
            }

            _progressDialog = new CustomProgressDialog(this, "Processing...");
            _progressDialog.Show();

            // The punch runs on a pool thread while the progress dialog shows. The result is set
            // and the screen closed back on the UI thread.
            ThreadPool.QueueUserWorkItem(_ => Helper.ActionWrapper(this, () =>
            {
                // GetPhotoForPunch receives the same intent, including any CapturedPhoto extra
                // left by the camera step.
                var photo = EmPunchFragment.GetPhotoForPunch(ret, this);
                var job = ret.GetStringExtra("Job");
                var coordinates = ret.GetStringExtra("Coordinates");
                var confirmation = EmPunchFragment.Punch(ret.GetStringExtra("CostCenter1"), ret.GetStringExtra("CostCenter2"), ret.GetStringExtra("CostCenter3"),
                    ret.GetStringExtra("CostCenter4"), ret.GetStringExtra("CostCenter5"), job, ret.GetStringExtra("Task"), ret.GetStringExtra("PunchType"),
                    ret.GetStringExtra("Location"), ret.GetStringExtra("Note"), coordinates, photo);

                // Item2 is returned as the Confirmation text and Item1 as its enum value in string
                // form. The lower-case job and coordinates keys go alongside them for the caller.
                ret.PutExtra("Confirmation", confirmation.Item2);
                ret.PutExtra("EnumConfirmation", ((int)confirmation.Item1).ToString());
                ret.PutExtra("job", job);
                ret.PutExtra("coordinates", coordinates);

                RunOnUiThread(() =>
                {
                    UITools.SafelyDismissDialog(this, _progressDialog);
                    SetResult(Result.Ok, ret);
                    Finish();
                });
            }));
        }
    }
}
