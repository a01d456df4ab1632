/*
 * Shows one division tax notice received as JSON in the launching intent and lets the user
 * download the form attached to it. OnCreate deserializes the notice and the list of notice types,
 * then finds the views, fills them and applies fonts, logging each step separately. The download
 * button leads to DownloadDocument, which fetches the file bytes and a content type on a
 * thread-pool thread. Document types go to DownloadPDF, which saves the bytes and opens them in an
 * external viewer; any other type is placed in the static image field before the preview activity
 * starts. Background work reaches the views only through RunOnUiThread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using Java.IO;
using Java.Nio.Channels;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.Enums;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Application = Android.App.Application;
using Calendar = Android.Icu.Util.Calendar;
using File = Java.IO.File;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    /// <summary>
    /// Portrait only with no title bar; AdjustPan pans the window rather than resizing it when the
    /// soft keyboard appears.
    /// </summary>
    [Activity(Label = "SvPayrollNoticeDetailsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SvPayrollNoticeDetailsActivity : Activity
    {
        private static readonly CatchLogger logger = new CatchLogger("TimeOffDetailLockedActivity") { LogStart = false, LogFinish = false };

        private Button backButton;
        private Button downloadButton;
        private TextView headerTV;
        private TextView yearQuarterTV;
        private TextView taxRateChangeTV;
        private TextView receivedTV;
        private TextView dateTV;
        private TextView refIdTV;
        private TextView refIdValueTV;
        private TextView emailTV;
        private TextView emailValueTV;
        private TextView statusTV;
        private TextView noteTV;
        private TextView statusValueTV;
        private ImageView statusValueIV;

        /// <summary>
        /// Deserialized from the "tax" intent extra; SetupValues and DownloadDocument read it.
        /// </summary>
        private DivisionTaxNotice taxNotices;
        /// <summary>
        /// Notice types from the "taxRateList" extra; an entry's IntValue is matched against the
        /// notice's NoticeType to find its label.
        /// </summary>
        private List<Enumish> taxNoticeList;

        /// <summary>
        /// Static, so it outlives this instance: it holds the downloaded bytes set just before
        /// SvPayrollNoticeImagePreviewActivity starts, and OnDestroy sets it back to null.
        /// </summary>
        public static byte[] image;

        /// <summary>
        /// The four steps run in a fixed order: the views found in SetupLayout must be assigned
        /// before SetupValues and SetupFonts use them, and SetupValues needs both deserialized
        /// objects from the first step.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {

            logger.CatchAndLog("SvPayrollNoticeDetailsActivity.OnCreate", new { bundle = bundle?.Serializable(), step = 1 }, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.PayrollNoticeDetailsLayout);
                taxNotices = JsonConvert.DeserializeObject<DivisionTaxNotice>(Intent.GetStringExtra("tax"));
                taxNoticeList = JsonConvert.DeserializeObject<List<Enumish>>(Intent.GetStringExtra("taxRateList"));
            });

            logger.CatchAndLog("SvPayrollNoticeDetailsActivity.SetupLayout", new { bundle = bundle?.Serializable(), step = 2 }, SetupLayout);
            logger.CatchAndLog("SvPayrollNoticeDetailsActivity.SetupValues", new { bundle = bundle?.Serializable(), step = 3 }, SetupValues);
            logger.CatchAndLog("SvPayrollNoticeDetailsActivity.SetupFonts", new { bundle = bundle?.Serializable(), step = 4 }, SetupFonts);
        }

        /// <summary>
        /// Dropping the static byte array here lets the downloaded image be collected once this
        /// screen closes.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            image = null;
        }

        /// <summary>
        /// Binds every field to its view in PayrollNoticeDetailsLayout; any later use of a field
        /// depends on this having run.
        /// </summary>
        private void SetupLayout()
        {
            backButton = FindViewById<Button>(Resource.Id.backButton);
            downloadButton = FindViewById<Button>(Resource.Id.downloadButton);

            headerTV = FindViewById<TextView>(Resource.Id.headerTV);
            yearQuarterTV = FindViewById<TextView>(Resource.Id.yearQuarterTV);
            taxRateChangeTV = FindViewById<TextView>(Resource.Id.taxRateChangeTV);
            receivedTV = FindViewById<TextView>(Resource.Id.receivedTV);
            dateTV = FindViewById<TextView>(Resource.Id.dateTV);
            refIdTV = FindViewById<TextView>(Resource.Id.refIdTV);
            refIdValueTV = FindViewById<TextView>(Resource.Id.refIdValueTV);
            emailTV = FindViewById<TextView>(Resource.Id.emailTV);
            emailValueTV = FindViewById<TextView>(Resource.Id.emailValueTV);
            statusTV = FindViewById<TextView>(Resource.Id.statusTV);
            noteTV = FindViewById<TextView>(Resource.Id.noteTV);
            statusValueIV = FindViewById<ImageView>(Resource.Id.statusValueIV);
            statusValueTV = FindViewById<TextView>(Resource.Id.statusValueTV);
        }

        /// <summary>
        /// Buttons and value labels get CeraMedium and caption labels get Cera, except
        /// yearQuarterTV, taxRateChangeTV and dateTV, which use CeraMedium.
        /// </summary>
        private void SetupFonts()
        {
            backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            downloadButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            yearQuarterTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            taxRateChangeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            receivedTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            refIdTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            statusTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            noteTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            refIdValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            statusValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Fills the labels from taxNotices, hides the rows that have no data, and attaches the
        /// click handlers for download and back.
        /// </summary>
        private void SetupValues()
        {
            // With no entry matching the NoticeType, rate stays null and the label shows
            // "Unspecified Notice".
            var rate = taxNoticeList.Where(x => x.IntValue == taxNotices?.NoticeType).FirstOrDefault();
            taxRateChangeTV.Text = rate == null? "Unspecified Notice": rate.Category;

            // Year and quarter are compared as text. With the year text empty and a quarter of 3
            // the label shows "Q3"; with both present it shows "<year> / Q<quarter>"; with an
            // empty quarter the row is hidden.
            if (string.IsNullOrEmpty(taxNotices?.Year.ToString()) && !string.IsNullOrEmpty(taxNotices?.Quarter.ToString()))
            {
                yearQuarterTV.Text = "Q" + taxNotices.Quarter.ToString();
            }
            else if(!string.IsNullOrEmpty(taxNotices?.Year.ToString()) && !string.IsNullOrEmpty(taxNotices?.Quarter.ToString()))
            {
                yearQuarterTV.Text = taxNotices?.Year + " / Q" + taxNotices.Quarter.ToString();
            }
            else
            {
                yearQuarterTV.Visibility = ViewStates.Gone;
            }
            
            // Full weekday name, then month/day/four-digit year, formatted with the current
            // culture.
            dateTV.Text = taxNotices.RecivedAt.ToString("dddd, MM/dd/yyyy");
            refIdValueTV.Text = taxNotices.RefrenceNumber;
            emailValueTV.Text = taxNotices.EmailComunication;

            if (string.IsNullOrEmpty(taxNotices.Notes))
            {
                noteTV.Visibility = ViewStates.Gone;
            }
            else
            {
                noteTV.Text = taxNotices.Notes;
            }

            // Only these three statuses set an icon and text; any other value leaves whatever the
            // layout defines.
            switch ((TaxNoticeStatus)taxNotices.Status)
            {
                case TaxNoticeStatus.Uploaded:
                    statusValueIV.SetImageResource(Resource.Drawable.NoticeUploaded);
                    statusValueTV.Text = "Uploaded";
                    break;
                case TaxNoticeStatus.Progress:
                    statusValueIV.SetImageResource(Resource.Drawable.NoticeInProgress);
                    statusValueTV.Text = "In Progress";
                    break;
                case TaxNoticeStatus.Completed:
                    statusValueIV.SetImageResource(Resource.Drawable.NoticeCompleted);
                    statusValueTV.Text = "Completed";
                    break;
            }

            // With no FileID nothing can be fetched, so the button is hidden and gets no handler.
            if (string.IsNullOrEmpty(taxNotices.FileID))
            {
                downloadButton.Visibility = ViewStates.Gone;
            }
            else
            {
                // Each click is passed to Helper.Debounce with 350, as the back button is, so a
                // quick double tap is handled by that helper.
                downloadButton.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        DownloadDocument();
                    }, 350);
                };
            }

            backButton.Click += (a, b) =>
            {
                Helper.Debounce(() => this.Finish(), 350);
            };
        }

        /// <summary>
        /// The dialog is created and shown on the UI thread before the work is queued, and the
        /// background lambda captures it so it can be dismissed later.
        /// </summary>
        private void DownloadDocument()
        {
            var _progressDialog = new CustomProgressDialog(this, "Downloading...");
            _progressDialog.Show();

            // ConfigureAwait(false) lets the code after the await run off the UI thread, so every
            // view, dialog and activity call below goes through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
                try
                {
                    // new Guid throws FormatException when FileID is not a valid GUID; the catch
                    // below then shows "Download failed".
                    TupleOfByteOfAndString result = await TaxNoticeTask.GetFormAsync(
                        new Guid(taxNotices.FileID)).ConfigureAwait(false);

                    // Item1 holds the file bytes and Item2 its content type; null bytes mean there
                    // is no form, reported in a message box.
                    if (result.Item1 == null)
                    {
                        RunOnUiThread(() =>
                        {
                            CustomMessageBox messageBox = null;
                            // messageBox is declared first so the Ok callback can capture the
                            // variable and close the box it belongs to.
                            messageBox = new CustomMessageBox(
                                this,
                                "Error",
                                "There are no forms to download",
                                CustomMessageBox.MessageType.Error,
                                false,
                                true,
                                false,
                                null,
                            "Ok",
                                false,
                                null,
                                () =>
                                {
                                    messageBox.Close();
                                });

                            _progressDialog.Dismiss();

                            messageBox.Show();
                        });

                        return;
                    }
                    else
                    {
                        var export = "";
                        // Keeps the subtype of the content type: "application/PDF" gives "pdf",
                        // "text/plain" gives "plain" and "image/png" gives "png". A type with no
                        // "/" throws IndexOutOfRangeException, which ends in the "Download failed"
                        // toast.
                        export = result.Item2.Split("/")[1].ToLower();

                        if (export == "pdf" || export.Contains("csv") || export.Contains("excel") || export.Contains("plain") || export == "msword")
                        {
                            // The file is written on API 29 and higher, where the app-specific directory
                            // is used, or when WriteExternalStorage is granted.
                            if (DeviceHelper.API29andHigher() || ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                            {
                                DownloadPDF(result.Item1, _progressDialog, export);
                            }
                            else
                            {
                                // Without the permission before API 29 the dialog is only
                                // dismissed, with no message and no file written.
                                RunOnUiThread(() => UITools.SafelyDismissDialog(this, _progressDialog));
                            }
                            return;
                        }
                        else
                        {
                            // Subtypes outside the document list, such as "png", are treated as
                            // images and shown in the preview screen instead of being saved.
                            RunOnUiThread(() =>
                            {
                                _progressDialog.Dismiss();

                                image = result.Item1;

                                Intent intent = new Intent();
                                intent.SetClass(this, typeof(SvPayrollNoticeImagePreviewActivity));
                                StartActivity(intent);
                            });
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception in the background work, including those from DownloadPDF, ends
                    // here; it is logged and the user sees a short toast.
                    global::Android.Util.Log.Error("SvPayrollNoticeDetailsActivity", ex.ToString());
                    RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        Toast.MakeText(this, "Download failed", ToastLength.Short).Show();
                    });
                }
            });
        }

        /// <summary>
        /// Called from the thread-pool work item, so the file is written off the UI thread; only
        /// the viewer launch is moved back onto it.
        /// </summary>
        private void DownloadPDF(byte[] item1, CustomProgressDialog _progressDialog, string exportType)
        {
            Helper.ActionWrapper(this, () =>
            {
                var myTimeCardService = new WebService.MyTimeCardService();

                // The name is fixed, so each download replaces the previous file that has the same
                // extension.
                var fileName = $"zalrotrofile";
                var type = "";
                var dataType = "";
                // The app-specific external files directory is used on every version, not the
                // storage root; before API 29 apps with storage permission can still read it.
                var documentspath = global::Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath;

                // Only exact subtypes are mapped, so "plain" becomes zalrotrofile.txt and "csv"
                // becomes zalrotrofile.csv opened as Excel data. A loosely matched subtype such as
                // one merely containing "excel" falls through to the PDF default.
                switch (exportType)
                {
                    case "pdf":
                        type = "pdf";
                        dataType = "application/pdf";
                        break;
                    // "vnd.ms-excel" saves as zalrotrofile.xlsx and "msword" as zalrotrofile.docx,
                    // each opened with its own MIME type.
                    case "vnd.ms-excel":
                        type = "xlsx";
                        dataType = "application/vnd.ms-excel";
                        break;
                    case "msword":
                        type = "docx";
                        dataType = "application/msword";
                        break;
                    case "csv":
                        type = "csv";
                        dataType = "application/vnd.ms-excel";
                        break;
                    case "plain":
                        type = "txt";
                        dataType = "text/plain";
                        break;
                    default:
                        type = "pdf";
                        dataType = "application/pdf";
                        break;
                }

                var name = $"{fileName}.{type}";

                var localPath = System.IO.Path.Combine(documentspath, name);
                // WriteAllBytes creates the file or overwrites an existing one at the same path.
                System.IO.File.WriteAllBytes(localPath, item1);

                RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        var file = new Java.IO.File(localPath);

                        if (file.Exists())
                        {
                            UITools.SafelyDismissDialog(this,_progressDialog);

                            Intent intent;

                            if (DeviceHelper.API24andHigher())
                            {
                                // The authority must equal the package name plus ".fileprovider",
                                // as declared for the provider, or GetUriForFile throws.
                                global::Android.Net.Uri uri = FileProvider.GetUriForFile(this, Application.Context.PackageName + ".fileprovider", file);

                                intent = new Intent(Intent.ActionView, uri);
                                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                                // SetDataAndType sets data and type together; calling SetType
                                // alone would clear the URI passed to the constructor.
                                intent.SetDataAndType(uri, dataType);
                            }
                            else
                            {
                                global::Android.Net.Uri uri = global::Android.Net.Uri.FromFile(file);

                                intent = new Intent(Intent.ActionView, uri);
                                intent.SetDataAndType(global::Android.Net.Uri.FromFile(file), dataType);
                            }

                            // Opens whichever installed app handles the MIME type chosen in the
                            // switch above.
                            StartActivity(intent);
                        }
                    });
                });
            });
        }
    }
}
