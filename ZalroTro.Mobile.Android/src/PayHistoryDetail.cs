/*
 * Shows one paycheck's detail lines and net pay, either for that pay period or as year-to-date
 * totals, and downloads the check's pay stub as a PDF to open in another app. OnCreate wires the
 * views and calls SwitchView, which records the chosen view and starts LoadView; SetCheck then
 * loads the check named by the "Id" intent extra. LoadView's work is posted back to the UI thread,
 * so it runs after OnCreate returns, and by then SetCheck has set the check and the start of its
 * year. Detail rows come from the local SQLite store, are bucketed by record type in
 * GetSortedData, and are handed to the per-type adapters built by CreateAdapter. The stub download
 * runs on a pool thread and posts its dialog and icon changes back with RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using WebService;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using ZalroTro.Mobile.Android.Classes;
using System.IO;
using Android.Content;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Android.UI.Tools;
using Android.Graphics.Drawables;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "PayHistoryDetail", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PayHistoryDetail : MainActivity
    {
        /// <summary>
        /// The check being shown, loaded by SetCheck. The view queries, the year-to-date total, the
        /// pay-date label and the stub download all read it.
        /// </summary>
        private ZalroTro.Presentation.Mobile.Check _check;
        /// <summary>
        /// Lower bound of the year-to-date range. SetCheck replaces the initial current time with
        /// January 1 of the check's year, so a check paid in any month covers that year from its
        /// first day.
        /// </summary>
        private DateTime beginingOFYear = DateTime.Now;
        /// <summary>
        /// Created on the first stub download and reused for later ones.
        /// </summary>
        private WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        private enum ViewSelected
        {
            CurrentPeriod,
            YearToDate
        }
        Button btnSwitchToCurrentPeriod;
        Button btnBack;
        Button btnSwitchToYearToDate;
        ImageView frmPrintStub;
        ImageView downloadImageView;
        /// <summary>
        /// Chooses which query GetCheckDetailList runs and which total SetupView shows. SwitchView
        /// sets it before reloading.
        /// </summary>
        PayHistoryDetail.ViewSelected selectedView;
        TextView txtNetPay;
        /// <summary>
        /// Spinner frames that replace the print icon while a stub downloads. They are stopped when
        /// the PDF opens or the download fails.
        /// </summary>
        AnimationDrawable progressAnimationDrawable;

        protected override void OnCreate(Bundle bundle)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(bundle);
                this.SetContentView(Resource.Layout.PayHistoryDetail);
                btnSwitchToCurrentPeriod = FindViewById<Button>(Resource.Id.btnSwitchToCurrentPeriod);
                btnSwitchToYearToDate = FindViewById<Button>(Resource.Id.btnSwitchToYearToDate);
                txtNetPay = FindViewById<TextView>(Resource.Id.txtNetPay);
                downloadImageView = FindViewById<ImageView>(Resource.Id.downloadImageView);
                frmPrintStub = FindViewById<ImageView>(Resource.Id.frmPrintStub);
                // The cast needs the AnimationsIcon drawable to be an animation list, and fails
                // otherwise.
                progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.AnimationsIcon);
                downloadImageView.SetImageDrawable(progressAnimationDrawable);
                selectedView = ViewSelected.CurrentPeriod;
                // SetupActions must run before FontSetup, because btnBack is looked up there and
                // FontSetup uses it.
                this.SetupActions();
                // The work of SwitchView reaches the UI thread only after OnCreate returns, so
                // SetCheck on the next line has already filled _check.
                this.SwitchView(ViewSelected.CurrentPeriod);
                this.SetCheck();
                this.FontSetup();
            });
        }
        private void FontSetup()
        {
            TextView lblNetTxt = FindViewById<TextView>(Resource.Id.lblNetPayTxt);
            TextView lblTotalHoursTxt = FindViewById<TextView>(Resource.Id.lblTotalHourTxt);
            btnSwitchToCurrentPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            btnSwitchToYearToDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            txtNetPay.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblNetTxt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblTotalHoursTxt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
        private void SetupActions()
        {
            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            btnBack.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    this.Finish();
                });
            };
            this.btnSwitchToCurrentPeriod.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    this.SwitchView(ViewSelected.CurrentPeriod);
                });
            };
            this.btnSwitchToYearToDate.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    this.SwitchView(ViewSelected.YearToDate);
                });
            };
            this.frmPrintStub.Click += delegate (Object o, EventArgs e)
            {
                Helper.Debounce(() =>
                {
                    // The icons are swapped at once here. The download itself runs on a pool
                    // thread, and RunPrintStub restores the icons when it finishes or fails.
                    progressAnimationDrawable.Start();
                    frmPrintStub.Visibility = ViewStates.Invisible;
                    downloadImageView.Visibility = ViewStates.Visible;
                    frmPrintStub_Click();
                });
            };
        }
        /// <summary>
        /// Builds one child adapter per record-type bucket, keyed by that type's name in
        /// CheckDetailRecordType and added in ascending type order, and wraps them in one sectioned
        /// adapter. A key that no CheckDetailRecordType member matches gives a null name, and
        /// Dictionary.Add throws on a null key.
        /// </summary>
        private PayHistoryDetailAdapter CreateAdapter(Dictionary<int, List<CheckDetail>> sortedObjects)
        {
            Dictionary<string, IAdapter> dictionary = new Dictionary<string, IAdapter>();
            foreach (KeyValuePair<int, List<CheckDetail>> current in from de in sortedObjects
                                                                     orderby de.Key
                                                                     select de)
            {
                string name = Enum.GetName(typeof(CheckDetailRecordType), current.Key);
                List<CheckDetail> value = current.Value;
                dictionary.Add(name, new PayHistoryDetailItemAdapter(this, current.Value));
            }
            return new PayHistoryDetailAdapter(this, dictionary);
        }
        private void frmPrintStub_Click()
        {
            // Moves the download off the UI thread. An exception rethrown by RunPrintStub ends in
            // the ActionWrapper around the call.
            System.Threading.ThreadPool.QueueUserWorkItem((object o) =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    RunPrintStub();
                });
            });
        }
        private void RunPrintStub()
        {
            CustomProgressDialog _progressDialog = null;
            // The dialog is created by a posted UI action. The later dismiss actions are posted to
            // the same UI thread after it, so the captured _progressDialog is set before any of
            // them reads it.
            RunOnUiThread(() =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    _progressDialog = new CustomProgressDialog(this, "Loading Pay Stub In Progress...");
                });
            });

            if (_timeCardService == null)
            {
                _timeCardService =
                    new WebService.MyTimeCardService();
            }
            string fileName = String.Empty;
            byte[] data = null;
            string localPath = null;
            try
            {
                // The service returns the PDF bytes and, through the out parameter, the base name
                // of the file; ".pdf" is appended below.
                data = this._timeCardService.GetPayStub(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.SelectedEmployeeID, _check.CheckDate, this._check.CheckHeaderID, out fileName);
                // The file goes to the app's own external files folder on every version, not to
                // the storage root (before API 29 apps with storage permission can still read it).
                // A file with the same name is overwritten.
                string folder = global::Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath;
                string filePathAndName = $"{fileName}.pdf";
                localPath = System.IO.Path.Combine(folder, filePathAndName);
                System.IO.File.WriteAllBytes(localPath, data);
            }
            catch
            {
                // On any failure the dialog is dismissed and the print icon comes back before the
                // exception is rethrown, so the screen does not stay in its loading state.
                RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(this, () =>
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        frmPrintStub.Visibility = ViewStates.Visible;
                        downloadImageView.Visibility = ViewStates.Invisible;
                        progressAnimationDrawable.Stop();
                    });
                });
                throw;
            }
            RunOnUiThread(() =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    var pdfFile = new Java.IO.File(localPath);
                    // The viewer opens, and the dialog and icons are reset, only when the written
                    // file is found.
                    if (pdfFile.Exists())
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        Intent intent = null;

                        if (DeviceHelper.API24andHigher())
                        {
                            var uri = FileProvider.GetUriForFile(this, global::Android.App.Application.Context.PackageName + ".fileprovider", pdfFile);
                            intent = new Intent(Intent.ActionView, uri);
                            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                            // SetDataAndType replaces the data set by the constructor and adds the
                            // PDF MIME type, which the system uses to find an app that views PDFs.
                            intent.SetDataAndType(uri, "application/pdf");
                        }
                        else
                        {
                            var uri = global::Android.Net.Uri.FromFile(pdfFile);
                            intent = new Intent(Intent.ActionView, uri);
                            intent.SetDataAndType(global::Android.Net.Uri.FromFile(pdfFile), "application/pdf");
                        }
                        StartActivity(intent);
                        frmPrintStub.Visibility = ViewStates.Visible;
                        downloadImageView.Visibility = ViewStates.Invisible;
                        progressAnimationDrawable.Stop();
                    }
                });
            });
        }
        /// <summary>
        /// Header ID of the shown check, taken from the "Id" intent extra; it is 0 when the extra
        /// is absent.
        /// </summary>
        private int CheckHeaderID
        {
            get
            {
                return this.Intent.GetIntExtra("Id", 0);
            }
        }
        /// <summary>
        /// Runs the query for the selected view inside one connection. When CheckHeaderID is 0
        /// neither branch runs, and the result is an empty list.
        /// </summary>
        private List<CheckDetail> GetCheckDetailList()
        {
            DataContext dataContext = new DataContext();
            List<CheckDetail> result;
            using (SQLite.SQLiteConnection connection = dataContext.GetDataContextConnection())
            {
                if (this.selectedView == ViewSelected.CurrentPeriod && this.CheckHeaderID != 0)
                {
                    int byCheckHeaderID = this.CheckHeaderID;
                    // Current period: only the non-memo lines of this check.
                    result = (from a in connection.Table<CheckDetail>()
                              where (a.CheckHeaderID == byCheckHeaderID && !a.IsMemo)
                              select a).ToList<CheckDetail>();
                    return result;
                }
                if (this.selectedView == ViewSelected.YearToDate && this.CheckHeaderID != 0)
                {
                    // Year to date: the non-memo lines of every check dated from January 1 through
                    // this check's date, both ends inclusive, merged by description, record type
                    // and display sequence with Amount and Hours summed. For example, two
                    // "Regular" lines of 40 hours each become one line of 80 hours. Only the key
                    // fields and the two sums are filled on merged rows, and lines that share a
                    // description but differ in display sequence stay separate.
                    result = (from a in connection.Table<CheckDetail>()
                              where (a.CheckDate >= this.beginingOFYear && a.CheckDate <= this._check.CheckDate && !a.IsMemo)
                              group a by new
                              {
                                  a.Description,
                                  a.CheckDetailRecordType,
                                  a.DisplaySequence
                              } into cms
                              select new CheckDetail
                              {
                                  Description = cms.Key.Description,
                                  Amount = cms.Sum((CheckDetail a) => a.Amount),
                                  Hours = cms.Sum((CheckDetail a) => a.Hours),
                                  CheckDetailRecordType = cms.Key.CheckDetailRecordType,
                                  DisplaySequence = cms.Key.DisplaySequence
                              }).ToList<CheckDetail>();
                    return result;
                }
            }
            result = new List<CheckDetail>();
            return result;
        }
        /// <summary>
        /// Buckets details by CheckDetailRecordType. The input is ordered by type first, so each
        /// type opens its list once and Add never sees a repeated key. For types 2, 1, 2 the result
        /// is {1: one line, 2: two lines}.
        /// </summary>
        private Dictionary<int, List<CheckDetail>> GetSortedData(List<CheckDetail> values)
        {
            Dictionary<int, List<CheckDetail>> dictionary = new Dictionary<int, List<CheckDetail>>();
            List<CheckDetail> list = new List<CheckDetail>();
            // -1 marks that no bucket has been started yet.
            int num = -1;
            foreach (CheckDetail current in from a in values
                                            orderby a.CheckDetailRecordType
                                            select a)
            {
                if (current.CheckDetailRecordType != num)
                {
                    list = new List<CheckDetail>();
                    num = current.CheckDetailRecordType;
                    dictionary.Add(num, list);
                }
                list.Add(current);
            }
            return dictionary;
        }
        /// <summary>
		/// Get the YTD net value from database
		/// </summary>
		/// <returns></returns>
        private decimal GetYTDNet()
        {
            DataContext dataContext = new DataContext();
            decimal result;
            using (SQLite.SQLiteConnection connection = dataContext.GetDataContextConnection())
            {
                // Sums NetPay over the stored checks dated from January 1 of the check's year
                // through the check's own date. With no check in that range the sum is 0.
                result = (decimal)Enumerable.Sum(from c in connection.Table<ZalroTro.Presentation.Mobile.Check>()
                                                 where c.CheckDate >= this.beginingOFYear && c.CheckDate <= this._check.CheckDate
                                                 select c, (ZalroTro.Presentation.Mobile.Check a) => a.NetPay);
            }
            return result;
        }
        private void LoadView()
        {
            // The dialog appears at once. The pool thread only posts the real work back to the UI
            // thread, so the queries, the adapter setup and the dismiss all run there after the
            // current UI callback ends.
            CustomProgressDialog _progressDialog = new CustomProgressDialog(this, "Loading Check In Progress...");
            System.Threading.ThreadPool.QueueUserWorkItem((object v) =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    this.RunOnUiThread(() =>
                    {
                        Helper.ActionWrapper(this, () =>
                        {
                            this.SetupView();
                            ListView listView = this.FindViewById<ListView>(Resource.Id.mainListView);
                            List<CheckDetail> checkDetailList = this.GetCheckDetailList();
                            Dictionary<int, List<CheckDetail>> sortedData = this.GetSortedData(checkDetailList);
                            PayHistoryDetailAdapter adapter = this.CreateAdapter(sortedData);
                            listView.Adapter = adapter;
                            // Measured height of the first row, which stands in for every row's
                            // height.
                            int num = 0;
                            if (sortedData.Count != 0)
                            {
                                View view = adapter.GetView(0, null, listView);
                                if (view != null)
                                {
                                    // Measure(0, 0) passes UNSPECIFIED specs for width and height,
                                    // so the row reports its natural size.
                                    view.Measure(0, 0);
                                    num += view.MeasuredHeight;
                                }
                            }
                            // Counts detail lines across all buckets; buckets of 2, 4 and 1 lines
                            // give 7. The count, the row height and the divider height go to
                            // Helper.GetListHeightReMastered, whose result becomes the list's
                            // fixed height.
                            int num2 = 0;
                            for (int i = 0; i < sortedData.Count; i++)
                            {
                                num2 += sortedData.ElementAt(i).Value.Count;
                            }
                            listView.LayoutParameters.Height = Helper.GetListHeightReMastered(num2, 0, num, listView.DividerHeight);
                            listView.RequestLayout();
                            // The current-period button gets the check's pay date as its label on
                            // every load, whichever view is selected.
                            btnSwitchToCurrentPeriod.TextFormatted = Html.FromHtml("Pay Date " + _check.CheckDate.ToShortDateString());
                            UITools.SafelyDismissDialog(this, _progressDialog);
                        });
                    });
                });

            });
        }

        private void SetCheck()
        {
            DataContext dataContext = new DataContext();
            using (SQLite.SQLiteConnection connection = dataContext.GetDataContextConnection())
            {
                // Takes the stored check whose header ID matches the intent extra, then derives
                // the year start from that check's date.
                this._check = (from a in connection.Table<ZalroTro.Presentation.Mobile.Check>()
                               where (a.CheckHeaderID == CheckHeaderID)
                               select a).FirstOrDefault<ZalroTro.Presentation.Mobile.Check>();
                this.beginingOFYear = new DateTime(_check.CheckDate.Year, 1, 1);
            }
        }

        private void SetupView()
        {
            // Shows net pay in the current culture's currency format: the check's own NetPay for
            // the current period, or GetYTDNet for year to date. Nothing is set while _check is
            // null.
            if (this.selectedView == PayHistoryDetail.ViewSelected.CurrentPeriod && this._check != null)
            {
                this.txtNetPay.Text = this._check.NetPay.ToString("C");
            }
            if (this.selectedView == PayHistoryDetail.ViewSelected.YearToDate && this._check != null)
            {
                this.txtNetPay.Text = this.GetYTDNet().ToString("C");
            }
        }
        private void SwitchView(PayHistoryDetail.ViewSelected activeView)
        {
            // Set before LoadView so the reload reads the new choice. Every switch reloads from
            // the store and shows a new progress dialog.
            this.selectedView = activeView;
            // Reads the stroke drawable's resource ID by reflection from the Resource.Drawable
            // field named ButtonBottomStroke; if that field is missing, GetField returns null and
            // this line throws.
            int id = (int)typeof(Resource.Drawable).GetField("ButtonBottomStroke").GetValue(null);
            if (activeView == PayHistoryDetail.ViewSelected.CurrentPeriod)
            {
                // The selected button gets the stroke background and the other gets a flat fill
                // colour.
                this.btnSwitchToYearToDate.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#F6F7F8"));
                this.btnSwitchToCurrentPeriod.SetBackgroundResource(id);
            }
            if (activeView == PayHistoryDetail.ViewSelected.YearToDate)
            {
                this.btnSwitchToCurrentPeriod.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#F6F7F8"));
                this.btnSwitchToYearToDate.SetBackgroundResource(id);
            }
            this.LoadView();
        }
    }
}
