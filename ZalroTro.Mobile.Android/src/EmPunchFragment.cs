/*
 * Shows the punch screen: a clock driven by server time, the user's last punch, and buttons that
 * open PunchDetail to record a Punch In, Punch Out or Transfer Punch. OnCreateView reads the
 * server time and the last punch, fills the views and starts a two-second timer whose handler
 * fetches the time again off the UI thread and posts the digits back. When PunchDetail returns
 * Result.Ok, OnActivityResult encodes any captured photo, reads the punch fields from the result
 * intent, reads the punch status, sends the punch through Punch and hands the reply to PostPunch.
 * PostPunch shows the reply, works out the new punch status and starts or stops job location
 * tracking. The promptIsDisplaying flag is shared by the timer and the dialogs, so clock refreshes
 * pause while a message is on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using WebService;
using WebService.ZalroTroMobileService;
using WebService.ZalroTroMobileTimeCardService;
using CustomMessageBox = ZalroTro.Mobile.Android.Classes.CustomMessageBox;
using Exception = System.Exception;
using String = System.String;
using TimeTools = ZalroTro.Mobile.Android.TimeTools;
using Timer = System.Timers.Timer;

namespace ZalroTro.Mobile.Android
{
    public class EmPunchFragment : Fragment
    {
        /// <summary>
        /// Used for every server time read made by this instance: the one in OnCreateView and each
        /// timer tick in OnTimeEvent. Punch is static and builds its own ClockService instead.
        /// </summary>
        private readonly ClockService
            _loginService = new ClockService();
        /// <summary>
        /// Only used in OnCreateView, to fetch the last punch time and status.
        /// </summary>
        private readonly MyTimeCardService _timeCardService = new MyTimeCardService();
        private readonly CatchLogger logger = new CatchLogger("EmPunchFragment");
        /// <summary>
        /// Random per instance and printed in every LogWriteLine line, so output from different
        /// fragment instances can be told apart.
        /// </summary>
        private Guid instanceId = Guid.NewGuid();
        private TextView amTV;
        private EmMainActivity mActivity;
        private View mView;
        /// <summary>
        /// Result box from PostPunch; kept in a field so its OK callback can close it.
        /// </summary>
        private CustomMessageBox overlay;
        private TextView colonSymbol;
        private TextView dayPunch;
        private TextView datePunch;
        private TextView firstNumber;
        private TextView fourthNumber;
        private TextView lastHourPunch;
        private TextView lastPunched;
        /// <summary>
        /// Loading dialog shown by CreatePunchDetailIntentWithLabel before PunchDetail opens;
        /// OnResume dismisses it when the fragment comes back.
        /// </summary>
        private CustomProgressDialog messagebox;
        private TextView pmTV;
        private TextView secondNumber;
        /// <summary>
        /// Set while an error or punch-result message is shown; OnTimeEvent does nothing while it
        /// is true, so the clock stops polling the server until the user dismisses the message. It
        /// is written from both thread-pool threads and the UI thread.
        /// </summary>
        private bool promptIsDisplaying;
        private TextView thirdNumber;
        private TextView todaysDate;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so OnTimeEvent must post
        /// view updates through RunOnUiThread.
        /// </summary>
        private Timer myTimer;

        /// <summary>
        /// Success only means the service call returned without throwing; PostPunch downgrades it
        /// to Error when the reply text lacks "Successful punch".
        /// </summary>
        public enum PunchTaskResult
        {
            Success,
            Error
        }

        /// <summary>
        /// Static server time set by Punch just before it sends a punch; PostPunch reads it to show
        /// the time and weekday of the punch just made. Shared by every instance of the fragment.
        /// </summary>
        public static DateTime now;

        /// <summary>
        /// Last server time read; refreshed by each timer tick and sent to PunchDetail as the
        /// CurrentTime extra.
        /// </summary>
        public DateTime CurrentDateTime { get; set; }

        /// <summary>
        /// Handles the reply from PunchDetail. Any result other than Result.Ok does nothing, so no
        /// punch is sent.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            logger.AddDebugRecord(nameof(EmPunchFragment), nameof(OnActivityResult));

            if (resultCode == Result.Ok)
            {
                // The progress dialog is created and shown on the UI thread; the photo work and
                // network calls that follow run on the thread pool so they do not block it.
                mActivity.RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(mActivity, () =>
                    {
                        var progressDialog = new CustomProgressDialog(mActivity, "Processing...");
                        progressDialog.Show();
                        
                        ThreadPool.QueueUserWorkItem(_ => Helper.ActionWrapper(mActivity, () =>
                        {
                            // Encoded before the punch because the photo is sent with it; an empty
                            // string means no photo and makes Punch choose a service call without
                            // one.
                            var base64CapturedPhoto = GetPhotoForPunch(data, mActivity);
                            logger.AddDebugRecord(nameof(EmPunchFragment), nameof(OnActivityResult), new { capturedImage = base64CapturedPhoto});
                            var job = data.GetStringExtra("Job");
                            var punchType = data.GetStringExtra("PunchType");
                            // A missing Coordinates extra becomes an empty string, so Punch and
                            // location tracking get an empty value rather than null; the other
                            // extras pass through as they are, null included.
                            var coordinates = data.GetStringExtra("Coordinates") ?? "";
                            var cc1 = data.GetStringExtra("CostCenter1");
                            var cc2 = data.GetStringExtra("CostCenter2");
                            var cc3 = data.GetStringExtra("CostCenter3");
                            var cc4 = data.GetStringExtra("CostCenter4");
                            var cc5 = data.GetStringExtra("CostCenter5");
                            var task = data.GetStringExtra("Task");
                            var location = data.GetStringExtra("Location");
                            var note = data.GetStringExtra("Note");
                            
                            // in background
                            ThreadPool.QueueUserWorkItem(async _ =>
                            {
                                // Awaited before the punch is sent, so this is the status prior to
                                // it; PostPunch flips it for In and Out punches to get the status
                                // afterwards.
                                var punchStatus = await PunchStatusTask.IsCurrentlyPunchedIn(forceUpdateAttempt: false).ConfigureAwait(false);
                                
                                Helper.ActionWrapper(mActivity, () =>
                                {
                                    // Punch blocks on the web service, so it stays off the UI
                                    // thread. The location extra is passed as its details
                                    // parameter.
                                    var confirmation = Punch(cc1, cc2, cc3, cc4, cc5, job, task, punchType, location, note, coordinates, (!string.IsNullOrEmpty(base64CapturedPhoto)) ? base64CapturedPhoto : "");
                                    // Adds the pre-punch status as a third item so PostPunch can
                                    // work out the new status without another lookup.
                                    var confirmationFinal = new Tuple<PunchTaskResult, string, PunchStatusEnum>(confirmation.Item1, confirmation.Item2, punchStatus);
                                    // PostPunch hides this dialog and does its own switch to the
                                    // UI thread.
                                    PostPunch(progressDialog, confirmationFinal, job, punchType, coordinates);
                                });
                            });
                        }));
                    });
                });
            }
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Cast so later code can reach EmMainActivity members; attaching to an activity of any
            // other type throws here.
            mActivity = (EmMainActivity) activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Each stage runs in its own CatchAndLog call with a step number in its context
            // object, so a log entry shows which stage it came from.
            Helper.ActionWrapper(mActivity, () =>
            {
                logger.CatchAndLog(
                    $"{nameof(EmPunchFragment)}.{nameof(OnCreateView)}", new
                    {
                        savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState),
                        step = 1
                    },
                    () =>
                    {
                        base.OnCreateView(inflater, container, savedInstanceState);
                        // Sets the culture only for the thread running OnCreateView, so the day
                        // names and date patterns formatted here use en-US; timer ticks run on
                        // other threads and do not get this setting.
                        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                        mView = inflater.Inflate(Resource.Layout.EmPunchFragment, container, false);
                        // A synchronous server call on this thread; the first clock value shown
                        // comes from it.
                        CurrentDateTime = _loginService.GetTime(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType);
                        // Highlights Punch in the side menu when the activity has another screen
                        // selected, and only when the menu's list views exist.
                        if (!mActivity.selectedFragment.Equals(Constants.SelectedFragment.PUNCH))
                            if (mActivity?.adapter?.listViews != null)
                                Helper.ChangeLeftMenuSelection(Constants.SelectedFragment.PUNCH,
                                    mActivity.adapter.listViews);
                    });

                logger.CatchAndLog("EmPunchFragment.OnCreateView", new { step = 2 }, () =>
                {
                    lastPunched = mView.FindViewById<TextView>(Resource.Id.lastPunched);
                    lastHourPunch = mView.FindViewById<TextView>(Resource.Id.lastPunchedHour);
                    dayPunch = mView.FindViewById<TextView>(Resource.Id.dayDisplay);
                    datePunch = mView.FindViewById<TextView>(Resource.Id.dateDisplay);
                    todaysDate = mView.FindViewById<TextView>(Resource.Id.todaysDate);
                    firstNumber = mView.FindViewById<TextView>(Resource.Id.firstNumberTV);
                    secondNumber = mView.FindViewById<TextView>(Resource.Id.secondNumberTV);
                    colonSymbol = mView.FindViewById<TextView>(Resource.Id.colonTV);
                    thirdNumber = mView.FindViewById<TextView>(Resource.Id.thirdNumberTV);
                    fourthNumber = mView.FindViewById<TextView>(Resource.Id.fourthNumberTV);
                    pmTV = mView.FindViewById<TextView>(Resource.Id.pmTV);
                    amTV = mView.FindViewById<TextView>(Resource.Id.amTV);
                });
                // Fills the last-punch block. GetLastLogin returns a nullable time and, through
                // statusOfUser, the last punch status; when the time is null the hour text is left
                // alone and the weekday and date are cleared.
                logger.CatchAndLog("EmPunchFragment.OnCreateView", new { step = 3 }, () =>
                {
                    string statusOfUser;
                    var lastLoginUserOut =
                        _timeCardService.GetLastLogin(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType, out statusOfUser);

                    todaysDate.Text = TimeTools.GetDateFormat(CurrentDateTime);
                    // For example a status of "In" shows "Last Punched In"; a null or empty status
                    // shows "No Punches".
                    lastPunched.Text = String.IsNullOrEmpty(statusOfUser)
                        ? "No Punches"
                        : "Last Punched " + statusOfUser;
                    if (lastLoginUserOut != null)
                        lastHourPunch.Text =
                            TimeTools.GetTimeFormat(
                                Convert.ToDateTime(lastLoginUserOut != null ? lastLoginUserOut.ToString() : null),
                                Helper.RetrieveSettings(Constants.SettingHourFormat));
                    dayPunch.Text = lastLoginUserOut != null ? lastLoginUserOut.Value.ToString("dddd") : null;
                    datePunch.Text = lastLoginUserOut != null ? lastLoginUserOut.Value.ToString("MM/dd/yyyy") : null;

                    // Only an "Out" status turns the block blue; any other status keeps the
                    // layout's colours.
                    if (!string.IsNullOrEmpty(statusOfUser) && statusOfUser.Equals("Out"))
                    {
                        lastPunched.SetTextColor(Color.ParseColor("#0288D2"));
                        lastHourPunch.SetTextColor(Color.ParseColor("#0288D2"));
                        dayPunch.SetTextColor(Color.ParseColor("#0288D2"));
                        datePunch.SetTextColor(Color.ParseColor("#0288D2"));
                    }
                });
                // Shows the time fetched in step 1 at once, then calls OnTimeEvent directly so a
                // fresh fetch starts without waiting for the first two-second tick.
                logger.CatchAndLog("EmPunchFragment.OnCreateView", new { step = 4 }, () =>
                {
                    var currentTime = TimeTools.GetTimeFormat(CurrentDateTime,
                        Helper.RetrieveSettings(mActivity, Constants.SettingHourFormat));
                    UpdateTimeTextViews(currentTime);

                    OnTimeEvent(null, null);

                    // Fires every 2000 ms on the thread pool.
                    myTimer = new Timer(2000);
                    myTimer.Elapsed += OnTimeEvent;
                    myTimer.Interval = 2000;
                    myTimer.Enabled = true;
                    myTimer.Start();
                });

                // Buttons are wired after the views exist; SetupFonts also relies on the views
                // found in step 2.
                logger.CatchAndLog("EmPunchFragment.OnCreateView", new { step = 5 }, SetupActions);
                logger.CatchAndLog("EmPunchFragment.OnCreateView", new { step = 6 }, SetupFonts);
            });

            return mView;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // OnCreateView starts a new timer when the view is made again.
            myTimer?.Dispose();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Pairs with OnResume, which forces singleton mode back to Foreground.
            SingletonSelector.MaybeSetSingletonMode(Activity, SingletonMode.Background);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Closes the Loading dialog left open by CreatePunchDetailIntentWithLabel once
            // PunchDetail has returned; it is null before any punch button is pressed.
            messagebox?.Dismiss();
            SingletonSelector.ForceSetSingletonMode(Activity, SingletonMode.Foreground);
        }

        private void SetupActions()
        {
            var menuButton = mView.FindViewById<Button>(Resource.Id.menuButton);
            // Each handler goes through Helper.Debounce; the three punch buttons differ only in
            // the label they pass, and those labels are strings GetPunchType recognises.
            menuButton.Click += (a, b) => Helper.Debounce(() => mActivity.OpenSideMenu());

            var punchInButton = mView.FindViewById<Button>(Resource.Id.punchInButton);
            punchInButton.Click += (a, b) =>
                Helper.Debounce(() => { CreatePunchDetailIntentWithLabel("Punch In"); });

            var punchOutButton = mView.FindViewById<Button>(Resource.Id.punchOutButton);
            punchOutButton.Click += (a, b) =>
                Helper.Debounce(() => { CreatePunchDetailIntentWithLabel("Punch Out"); });

            var transfer = mView.FindViewById<Button>(Resource.Id.transferPunchButton);
            transfer.Click += (a, b) =>
                Helper.Debounce(() => { CreatePunchDetailIntentWithLabel("Transfer Punch"); });
        }

        private void SetupFonts()
        {
            // Runs after step 2 of OnCreateView, so every view used here must already have been
            // found.
            todaysDate.SetTypeface(ZalroTroFonts.BebasNeueBold(), TypefaceStyle.Normal);
            lastPunched.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lastHourPunch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dayPunch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            datePunch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            firstNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            secondNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            colonSymbol.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            thirdNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            fourthNumber.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            pmTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
            amTV.SetTypeface(ZalroTroFonts.BebasNeue(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Splits a formatted time on ':' into hour and minute parts and writes one digit per view.
        /// For "9:05 PM" the parts are "9" and "05 PM"; the one-character hour becomes "0" and "9",
        /// the minutes give "0" and "5", and character 3 of "05 PM" is 'P', so PM is dark (#373737)
        /// and AM grey (#979797).
        /// </summary>
        private void UpdateTimeTextViews(string time)
        {
            var timeString = time.Split(':');
            var firstTwoNumbers = timeString[0].ToCharArray();
            var secondTwoNumbers = timeString[1].ToCharArray();
            // A one-digit hour gets a leading zero so all four digit views are filled.
            if (firstTwoNumbers.Length == 1)
            {
                firstNumber.Text = "0";
                secondNumber.Text = firstTwoNumbers[0].ToString();
            }
            else
            {
                firstNumber.Text = firstTwoNumbers[0].ToString();
                secondNumber.Text = firstTwoNumbers[1].ToString();
            }

            thirdNumber.Text = secondTwoNumbers[0].ToString();
            fourthNumber.Text = secondTwoNumbers[1].ToString();

            // A minute part of only two characters, as in "14:30", means no AM or PM marker, and
            // both views are hidden.
            if (secondTwoNumbers.Count() > 2 && secondTwoNumbers[3].Equals('P'))
            {
                pmTV.SetTextColor(Color.ParseColor("#373737"));
                amTV.SetTextColor(Color.ParseColor("#979797"));
            }
            else if (secondTwoNumbers.Count() > 2 && secondTwoNumbers[3].Equals('A'))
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

        protected void LogWriteLine(string msg)
        {
            // Stays null when the thread check throws, and the log line then shows an empty value
            // for it.
            bool? isUiThread = null;
            try
            {
                // Compares the main looper's thread with the Java thread running this code.
                isUiThread = (Looper.MainLooper.Thread == Java.Lang.Thread.CurrentThread());
            }
            catch
            {
            }

            // Each line carries the clock value, this instance's id and the UI-thread flag before
            // the message.
            Console.WriteLine("{0} - id: {1} - isuithread: {2} - {3}", CurrentDateTime, instanceId, isUiThread, msg);
        }

        protected void LogWriteLine(Exception ex)
        {
            // The format string uses only arguments 2 to 4: the exception, its message and its
            // stack trace; time and id are added by the string overload.
            var exinfo = string.Format("Exception: {2}\n{3}\n{4}", CurrentDateTime, instanceId, ex, ex.Message,
                ex.StackTrace);
            LogWriteLine(exinfo);
        }

        protected void LogWriteLine(Intent intent)
        {
            // Keys are sorted so the same extras always print in the same order, and every value
            // is read as a string extra.
            List<string> keyields = intent.Extras.KeySet().ToList();
            var format = keyields.OrderBy(x => x).Select(kee => $"\"{kee}\": \"{intent.GetStringExtra(kee)}\"");
            // For keys B and A with values y and x this gives: intent: { "A": "x", "B": "y" }.
            var intentDetails = $"intent: {{ {String.Join(", ", format)} }}";
            LogWriteLine(intentDetails);
        }

        /// <summary>
        /// Turns the photo from PunchDetail into base64 PNG text of a 200x200 crop and deletes the
        /// source image from the device. The device check picks the source: other devices pass a
        /// URI string in CapturedPhoto, while a Galaxy S4 on Lollipop passes the bitmap itself in
        /// CapturedPhotoBitmap. Returns an empty string when the extra that matches the device is
        /// absent.
        /// </summary>
        public static string GetPhotoForPunch(Intent data, Activity mActivity)
        {
            string base64CapturedPhoto = "";
            if (data.Extras?.Get("CapturedPhoto") != null && !DeviceHelper.IsGalaxyS4AndRunningLollipop())
            {
                // The extra holds a URI string; the full-size bitmap is loaded from it and rotated
                // using the same URI before scaling.
                var photoUriFromThumbnail = global::Android.Net.Uri.Parse(data.Extras.Get("CapturedPhoto").ToString());
                var capturedImage = MediaStore.Images.Media.GetBitmap(Application.Context.ContentResolver, photoUriFromThumbnail);
                Bitmap finalRotatedImage = HomeFragmentResultHandler.GetRotatedImage(capturedImage, photoUriFromThumbnail, mActivity);
                Bitmap scaledImage = ImageHelper.CreateScaledBitmap(finalRotatedImage, 200, 200, ImageHelper.ScalingLogic.CROP);
                using (MemoryStream memoryStream = new MemoryStream())
                { 
                    // Encodes into memory only; the base64 text is all that is kept, and the
                    // scaled bitmap is recycled straight after.
                    scaledImage.Compress(Bitmap.CompressFormat.Png, 100, memoryStream);
                    byte[] base64CapturedPhotoBytes = memoryStream.ToArray();
                    base64CapturedPhoto = Convert.ToBase64String(base64CapturedPhotoBytes);
                }
                scaledImage.Recycle();
                // Deletes the captured file by its URI path once it has been encoded.
                File.Delete(photoUriFromThumbnail.Path);
            }
            else if (data.Extras?.Get("CapturedPhotoBitmap") != null && DeviceHelper.IsGalaxyS4AndRunningLollipop())
            {
                // On this device path the bitmap comes straight from the extra, so no rotation
                // step runs.
                var finalImage = (Bitmap) data.Extras.Get("CapturedPhotoBitmap");
                Bitmap scaledImage = ImageHelper.CreateScaledBitmap(finalImage, 200, 200, ImageHelper.ScalingLogic.CROP);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    scaledImage.Compress(Bitmap.CompressFormat.Png, 100, memoryStream);
                    byte[] base64CapturedPhotoBytes = memoryStream.ToArray();
                    base64CapturedPhoto = Convert.ToBase64String(base64CapturedPhotoBytes);
                }
                scaledImage.Recycle();

                // remove the newest gallery image, which is the photo just taken
                var imageProjection = new[]
                {
                    MediaStore.Images.ImageColumns.Id,
                    MediaStore.Images.ImageColumns.Data,
                    MediaStore.Images.ImageColumns.BucketDisplayName,
                    MediaStore.Images.ImageColumns.DateTaken,
                    MediaStore.Images.ImageColumns.MimeType
                };
                // Sorted by DateTaken descending, so the first row is taken as the photo just
                // captured. Column 1 is Data, the file path, because of the projection order
                // above.
                var imageCursor = mActivity.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri,
                    imageProjection, null, null, $"{MediaStore.Images.ImageColumns.DateTaken} DESC");
                if (imageCursor.MoveToFirst())
                {
                    var filePath = imageCursor.GetString(1);

                    var file = new Java.IO.File(filePath);
                    if (file.Exists())
                    {
                        // The file is deleted first, then the media-store row is removed by its id
                        // so the gallery no longer lists it.
                        file.Delete();
                        try
                        {
                            var image_id = imageCursor.GetLong(imageCursor.GetColumnIndexOrThrow("_id"));
                            global::Android.Net.Uri uri = ContentUris.WithAppendedId(MediaStore.Images.Media.ExternalContentUri, image_id);
                            mActivity.ContentResolver.Delete(uri,null,null);
                        }
                        catch (Exception ex)
                        {
                            // A failure removing the row is recorded but swallowed, since the
                            // photo has already been encoded and the file deleted.
                            DataContext.SaveException(nameof(EmPunchFragment) + ".GetPhotoForPunch-ignore", ex);
                        }
                        
                    }
                }
                
            }

            return base64CapturedPhoto;
        }

        
        /// <summary>
        /// Sends one punch to the clock service, stamped with the server's current time. The call
        /// depends on EnableJobFencing, since coordinates are sent only then, and on whether a
        /// photo is present, giving four calls with the same leading arguments. Any reply string is
        /// returned as Success; a thrown exception becomes Error with a message for the user.
        /// </summary>
        public static Tuple<PunchTaskResult, string> Punch(string costCenter1, string costCenter2, string Costcenter3,
            string costCenter4, string costCenter5, string job, string task, string punchType,
            string details, string note, string coordinates, string capturedPhoto)
        {
            try
            {
                var mService = new ClockService();
                // The punch time is server time, not device time; it is also kept in the static
                // now for PostPunch.
                now = mService.GetTime(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);

                if (GlobalContext.PresentationManager.EnableJobFencing)
                {
                    // An empty photo string picks the call without a photo.
                    if (string.IsNullOrEmpty(capturedPhoto))
                    {
                        return new Tuple<PunchTaskResult, string>(
                            PunchTaskResult.Success,
                            mService.PunchWithNoteAndCoordinates(GlobalContext.UserName, GlobalContext.Password,
                                GlobalContext.UserType,
                                "0",
                                "0",
                                now,
                                GetPunchType(punchType),
                                costCenter1,
                                costCenter2,
                                Costcenter3,
                                costCenter4,
                                costCenter5,
                                job,
                                task,
                                "0",
                                5,
                                details,
                                note,
                                coordinates));
                    }

                    return new Tuple<PunchTaskResult, string>(
                        PunchTaskResult.Success,
                        mService.PunchWithNoteAndCoordinatesAndPhoto(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType,
                            "0",
                            "0",
                            now,
                            GetPunchType(punchType),
                            costCenter1,
                            costCenter2,
                            Costcenter3,
                            costCenter4,
                            costCenter5,
                            job,
                            task,
                            "0",
                            5,
                            details,
                            note,
                            coordinates,
                            capturedPhoto));
                }
                else
                {
                    // Without job fencing the coordinates are not sent; the photo still decides
                    // which call is made.
                    if (string.IsNullOrEmpty(capturedPhoto))
                    {
                        return new Tuple<PunchTaskResult, string>(
                            PunchTaskResult.Success,
                            mService.PunchWithNote(GlobalContext.UserName, GlobalContext.Password,
                                GlobalContext.UserType,
                                "0",
                                "0",
                                now,
                                GetPunchType(punchType),
                                costCenter1,
                                costCenter2,
                                Costcenter3,
                                costCenter4,
                                costCenter5,
                                job,
                                task,
                                "0",
                                5,
                                details,
                                note));
                    }

                    return new Tuple<PunchTaskResult, string>(
                        PunchTaskResult.Success,
                        mService.PunchWithNoteAndPhoto(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType,
                            "0",
                            "0",
                            now,
                            GetPunchType(punchType),
                            costCenter1,
                            costCenter2,
                            Costcenter3,
                            costCenter4,
                            costCenter5,
                            job,
                            task,
                            "0",
                            5,
                            details,
                            note,
                            capturedPhoto));
                }
            }
            catch (Exception ex)
            {
                // When offline the exception is not saved and the user gets the standard
                // no-internet message instead.
                if (!AppStatusTools.IsOnline())
                {
                    return new Tuple<PunchTaskResult, string>(PunchTaskResult.Error,
                        "Punch not successful. " + Constants.NoInternetConnectionMessage);
                }

                // Other failures are saved, and the reply reads "Punch not successful, " followed
                // by the exception message and "Please Try Again".
                DataContext.SaveException(nameof(EmPunchFragment) + ".Punch", ex);
                return new Tuple<PunchTaskResult, string>(PunchTaskResult.Error,
                    "Punch not successful, " + ex.Message + " Please Try Again");
            }
        }

        /// <summary>
        /// Maps "Punch In" or "In Punch" to 0, "Punch Out" or "Out Punch" to 1 and "Transfer Punch"
        /// to 4. Any other value, including null, is sent as 0.
        /// </summary>
        private static int GetPunchType(string Type)
        {
            switch (Type)
            {
                case "Punch In":
                case "In Punch":
                    return 0;
                case "Punch Out":
                case "Out Punch":
                    return 1;
                case "Transfer Punch":
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Shows a Loading dialog, then opens PunchDetail for a result with request code 0;
        /// OnActivityResult handles the reply and OnResume closes the dialog.
        /// </summary>
        private void CreatePunchDetailIntentWithLabel(string topLabel)
        {
            messagebox = new CustomProgressDialog(mActivity, "Loading...");
            messagebox.Show();

            var methodSignature = $"EmPunchFragment::CreatePunchDetailIntentWithLabel( {topLabel} )";
            LogWriteLine(methodSignature);

            var authIntent = new Intent();
            // Clears the static FinishingIntent on PunchDetail before each new launch.
            PunchDetail.FinishingIntent = null;
            authIntent.SetClass(Activity, typeof(PunchDetail));
            // The extra key is TopLable as written; its value is the button label.
            authIntent.PutExtra("TopLable", topLabel);
            // The clock value is sent as text from DateTime.ToString, formatted in the calling
            // thread's culture.
            authIntent.PutExtra("CurrentTime", CurrentDateTime.ToString());
            authIntent.PutExtra("From", nameof(EmPunchFragment));
            StartActivityForResult(authIntent, 0);
        }

        /// <summary>
        /// Timer handler, also called once directly with null arguments from OnCreateView. Each
        /// call queues its own work item, so a slow server call can overlap the next tick.
        /// </summary>
        private void OnTimeEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            if (!promptIsDisplaying)
            {
                ThreadPool.QueueUserWorkItem(_ => logger.CatchAndLog("OnTimeEvent", new { promptIsDisplaying }, () =>
                {
                    try
                    {
                        // Each tick is a server round trip; the formatted time is built here and
                        // only the view update is posted to the UI thread.
                        CurrentDateTime = _loginService.GetTime(GlobalContext.UserName, GlobalContext.Password,
                            GlobalContext.UserType);
                        var currentTime = TimeTools.GetTimeFormat(CurrentDateTime,
                            Helper.RetrieveSettings(mActivity, Constants.SettingHourFormat));
                        mActivity.RunOnUiThread(() => { UpdateTimeTextViews(currentTime); });
                    }
                    catch (Exception ex)
                    {
                        // Set before the dialog is shown so the following ticks stop polling; the
                        // callback passed with the dialog clears it and polling resumes.
                        promptIsDisplaying = true;
                        DataContext.SaveException(nameof(EmPunchFragment) + ".OnTimeEvent", ex);

                        mActivity.RunOnUiThread(() =>
                        {
                            // Offline errors get the no-internet message; any other failure is
                            // reported as a bad connection.
                            if (!AppStatusTools.IsOnline())
                            {
                                Helper.ShowErrorMessage(mActivity, Constants.NoInternetConnectionTitle,
                                    Constants.NoInternetConnectionMessage, () => { promptIsDisplaying = false; });
                            }
                            else
                            {
                                Helper.ShowErrorMessage(mActivity, Constants.BadConnectionTitle,
                                    Constants.BadConnectionMessage, () => { promptIsDisplaying = false; });
                            }
                        });
                    }
                }));
            }
        }

        /// <summary>
        /// Shows the punch reply and, after a successful punch, updates the last-punch block,
        /// records the new status and starts or stops location tracking. Its UI work goes through
        /// RunOnUiThread, so it can be called from any thread.
        /// </summary>
        private void PostPunch(CustomProgressDialog _progressDialog,
            Tuple<PunchTaskResult, string, PunchStatusEnum> confirmation,
            string job, string punchType, string coordinates)
        {
            logger.AddDebugRecord(nameof(EmPunchFragment), nameof(PostPunch), new { confirmation, job, punchType, coordinates });

            mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(mActivity, () =>
                {
                    _progressDialog?.Hide();

                    // Success is decided by the reply text: a Success result whose message lacks
                    // "Successful punch" is shown as an Error.
                    var punchSuccessfull = confirmation.Item2.Contains("Successful punch");

                    if (!punchSuccessfull)
                    {
                        confirmation = new Tuple<PunchTaskResult, string, PunchStatusEnum>(PunchTaskResult.Error,
                            confirmation.Item2, confirmation.Item3);
                    }

                    // Closes any open message overlay before the new one is shown.
                    Helper.CloseMessageOverlay();
                    overlay = new CustomMessageBox(mActivity,
                        confirmation.Item1 == PunchTaskResult.Success ? "Success" : "Error", confirmation.Item2,
                        confirmation.Item1 == PunchTaskResult.Success
                            ? CustomMessageBox.MessageType.Success
                            : CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, null,
                        () =>
                        {
                            overlay.Close();
                            // Closing the result clears promptIsDisplaying and lets the clock poll
                            // again.
                            promptIsDisplaying = false;
                        });
                    overlay.Show();

                    // Pauses clock polling while the result is on screen, after a failed punch as
                    // well as a successful one.
                    promptIsDisplaying = true;

                    if (punchSuccessfull)
                    {
                        ThreadPool.QueueUserWorkItem(async _ =>
                        {
                            var punchStatus = confirmation.Item3;
                            if (punchType != "Transfer Punch")
                            {
                                // In and Out punches toggle the pre-punch status: PunchedOut
                                // becomes PunchedIn and any other value becomes PunchedOut, while
                                // a Transfer Punch keeps it. For example, a Punch In made while
                                // punched out gives PunchedIn.
                                punchStatus = punchStatus == PunchStatusEnum.PunchedOut ? PunchStatusEnum.PunchedIn : PunchStatusEnum.PunchedOut;
                            }

                            mActivity.RunOnUiThread(() =>
                            {
                                todaysDate.Text = TimeTools.GetDateFormat(CurrentDateTime);
                                // Uses the static now that Punch set, so the time shown is the
                                // server time of this punch.
                                lastHourPunch.Text = now.ToShortTimeString();
                                dayPunch.Text = now.ToString("dddd");
                                datePunch.Text = CurrentDateTime.ToString("MM/dd/yyyy");

                                // PunchedOut shows "Last Punched Out" in blue; otherwise "Last
                                // Punched In" in green is shown only for a Punch In, so after a
                                // transfer the label text and colours stay as they were while the
                                // time fields update.
                                if (punchStatus == PunchStatusEnum.PunchedOut)
                                {
                                    lastPunched.Text = "Last Punched Out";
                                    lastPunched.SetTextColor(Color.ParseColor("#0288D2"));
                                    lastHourPunch.SetTextColor(Color.ParseColor("#0288D2"));
                                    dayPunch.SetTextColor(Color.ParseColor("#0288D2"));
                                    datePunch.SetTextColor(Color.ParseColor("#0288D2"));
                                }
                                else if (punchType.Equals("Punch In"))
                                {
                                    lastPunched.Text = "Last Punched In";
                                    lastPunched.SetTextColor(Color.ParseColor("#2CA14C"));
                                    lastHourPunch.SetTextColor(Color.ParseColor("#2CA14C"));
                                    dayPunch.SetTextColor(Color.ParseColor("#2CA14C"));
                                    datePunch.SetTextColor(Color.ParseColor("#2CA14C"));
                                }
                            });

                            // Stores the new status with a UTC time and Source "PostPunch"; the
                            // enum is saved as its int value.
                            var newRecord = new PunchStatusRecord()
                            {
                                TimeEntered = DateTime.UtcNow,
                                PunchStatusEnum = (int)punchStatus,
                                Source = "PostPunch"
                            };

                            DataContext.InsertPunchStatusRecord(newRecord);

                            // Tracking is checked only when now punched in, tracking is enabled
                            // and GPS is required on mobile; any other case stops the tracking
                            // service and forces singleton mode to Background.
                            if (punchStatus == PunchStatusEnum.PunchedIn
                                && GlobalContext.PresentationManager.EnableLocationTracking
                                && !GlobalContext.PresentationManager.DoNotRequireGPSOnMobile)
                            {
                                // Passes the job and coordinates from this punch.
                                await LocationTools.CheckIfNeedsToTrackJobLocationAsync(mActivity.Application, job,
                                    coordinates).ConfigureAwait(false);
                            }
                            else
                            {
                                JobLocationTrackingService.StopServiceIfNeeded();
                                SingletonSelector.ForceSetSingletonMode(Activity, SingletonMode.Background);
                            }
                        });
                    }
                });
            });
        }
    }
}
