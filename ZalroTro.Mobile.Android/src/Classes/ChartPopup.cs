/*
 * Builds a full-screen dialog around an OxyPlot chart and a legend grid, in one of two modes
 * chosen by the constructor's currentHours flag. In hours mode the centre text shows the summed
 * hours and the legend lists each hour type with its own colour; in pay mode it shows net pay, a
 * pay legend and a PDF icon. Tapping the PDF icon checks storage permission, debounces, then
 * fetches the pay stub on a thread-pool thread, writes it to the app's external files directory
 * and opens a PDF viewer back on the UI thread. The constructor builds everything, and Show only
 * displays the dialog.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using OxyPlot;
using OxyPlot.Xamarin.Android;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WebService;
using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android.Classes
{
    public class ChartPopup
    {
        /// <summary>
        /// Activity used to inflate and create views, check permissions, start the viewer intent
        /// and marshal work back onto the UI thread.
        /// </summary>
        Activity context;
        /// <summary>
        /// Created at the end of the constructor, so Show can be called on any constructed
        /// instance.
        /// </summary>
        Dialog dialogAlert;
        private PlotModel plotModel;

        private Button closeButton;
        private View chartView;

        EmployeeDashboardHours dashboard;
        TextView dateTextView, centerChartTextView, netpayTextView;
        Check lastCheck;
        ImageView pdfImageView, downloadImageView;
        /// <summary>
        /// Source of the pay stub bytes; created in the constructor and again in RunPrintStub if it
        /// is still null.
        /// </summary>
        TimeCardService _timeCardService;
        CustomProgressDialog _progressDialog;
        /// <summary>
        /// Frame animation shown in downloadImageView while a pay stub downloads; started on tap
        /// and stopped once the viewer has been launched.
        /// </summary>
        AnimationDrawable progressAnimationDrawable;
        /// <summary>
        /// Indexed by the integer value of each hour's HourType in CreateCurrentHoursLegend, so
        /// only values 0 to 9 have a colour; a larger value throws IndexOutOfRangeException.
        /// </summary>
        static readonly string[] colors = { "#2CA14C", "#DE2424", "#8D65A1", "#638CA6", "#000000", "#16A697", "#01AEF0", "#989898", "#9DC867", "#0288D2"};

        /// <summary>
        /// currentHours selects the mode: true shows the dashboard hours, false shows lastCheck's
        /// pay breakdown and enables the PDF download.
        /// </summary>
        public ChartPopup(Activity context, PlotModel plotModel, EmployeeDashboardHours dashboard, Check lastCheck, bool currentHours)
        {
            this.context = context;
            this.plotModel = plotModel;
            this.dashboard = dashboard;
            this.lastCheck = lastCheck;
            chartView = context.LayoutInflater.Inflate(Resource.Layout.popuplegend, null);
            closeButton = chartView.FindViewById<Button>(Resource.Id.yesAlertButton);
            PlotView plotView = chartView.FindViewById<PlotView>(Resource.Id.bartchart);
            dateTextView = chartView.FindViewById<TextView>(Resource.Id.dateTextView);
            centerChartTextView = chartView.FindViewById<TextView>(Resource.Id.center_chart);
            netpayTextView = chartView.FindViewById<TextView>(Resource.Id.netpayTextView);
            GridLayout gridLayout = chartView.FindViewById<GridLayout>(Resource.Id.chartLegend);
            pdfImageView = chartView.FindViewById<ImageView>(Resource.Id.pdfImageView);
            downloadImageView = chartView.FindViewById<ImageView>(Resource.Id.downloadingImageView);
            // The cast requires the drawable resource to be an animation list; any other drawable
            // type throws InvalidCastException here.
            progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(context, Resource.Drawable.animation_list);
            downloadImageView.SetImageDrawable(progressAnimationDrawable);

            if (_timeCardService is null)
                _timeCardService = new MyTimeCardService();

            FontSetup();
            plotView.Model = plotModel;
            // With no lastCheck the date text keeps its layout default, even in hours mode; in pay
            // mode PeriodBegin and PeriodEnd must have values or .Value throws.
            if (lastCheck != null)
                dateTextView.Text = currentHours ? dashboard.Title : $"{lastCheck.PeriodBegin.Value.ToShortDateString()} - {lastCheck.PeriodEnd.Value.ToShortDateString()}";

            if (currentHours)
            {
                pdfImageView.Visibility = ViewStates.Gone;
                // -2 is WRAP_CONTENT, so the date text shrinks to its content and can be centred
                // horizontally once the PDF icon beside it is gone.
                LinearLayout.LayoutParams Params = new LinearLayout.LayoutParams(-2, -2);
                Params.Gravity = GravityFlags.CenterHorizontal;
                dateTextView.LayoutParameters = Params;
                // A null dashboard, null Hours or an empty list all give 0; for example entries of
                // 8 and 1.5 hours sum to 9.5, which shows as "9.50" in decimal format.
                decimal totalHours = (dashboard?.Hours?.Any() == true) ? dashboard.Hours.Sum(x => x.Hours) : 0;
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    centerChartTextView.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(totalHours);
                }
                else
                {
                    // Rounding to two places and then formatting with N2 also adds the current
                    // culture's group separators, so 1234.567 becomes "1,234.57" under an en-US
                    // culture.
                    centerChartTextView.Text = Math.Round(totalHours, 2).ToString("N2");
                }
                netpayTextView.Text = "Hours";
                CreateCurrentHoursLegend(context, dashboard, gridLayout);
            }
            else
            {
                pdfImageView.Visibility = ViewStates.Visible;
                // Each tap re-checks permission, so granting it later in system settings takes
                // effect without reopening the popup.
                pdfImageView.Click += (o, e) => {
                    // From API 29 the file goes to the app's own directory, which needs no
                    // permission; older devices need the write-storage permission, else the
                    // user only gets a message and is not prompted.
                    if (DeviceHelper.API29andHigher() || ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                    {
                        if (lastCheck != null)
                        {
                            // The 350 ms debounce collapses rapid taps into one download; the icon
                            // swap and animation start happen before any network work.
                            Helper.Debounce(() =>
                            {
                                pdfImageView.Visibility = ViewStates.Invisible;
                                downloadImageView.Visibility = ViewStates.Visible;
                                progressAnimationDrawable.Start();
                                // The service call and file write run on a thread-pool thread so
                                // the UI thread is not blocked; RunPrintStub posts its UI updates
                                // back itself.
                                ThreadPool.QueueUserWorkItem((a) =>
                                {
                                    RunPrintStub();
                                });
                            }, 350d);
                        }
                        else
                        {
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(context,
                                       "Earning Statement",
                                        "There are no earning statements available at the moment.",
                                        CustomMessageBox.MessageType.Error,
                                                       showCancelButton: false,
                                                       showOkButton: true,
                                                       okButtonText: "Ok",
                                                       okEvent: () => { messageBox.Close(); });
                            messageBox.Show();
                            progressAnimationDrawable.Stop();
                        }
                    }
                    else
                    {
                        CustomMessageBox messageBox = null;
                        messageBox = new CustomMessageBox(context,
                                   "Permissions",
                                   "You need to enable app permissions in order to download earning statements.",
                                   CustomMessageBox.MessageType.Error,
                                                  showCancelButton: false,
                                                  showOkButton: true,
                                                  okButtonText: "Ok",
                                                  okEvent: () => { messageBox.Close(); });
                        messageBox.Show();
                        progressAnimationDrawable.Stop();
                    }                   
                };
                // Net pay is shown with the default ToString here, whereas the legend rows format
                // the same value with N2.
                string netPayText = lastCheck != null ? $"${lastCheck.NetPay.ToString()}" : "$0";
                // TextSize is in scaled pixels, so 17 follows the user's font-size setting.
                centerChartTextView.TextSize = 17;
                netpayTextView.TextSize = 17;
                netpayTextView.Text = $"{netPayText}";
                CreateLastPayLegend(gridLayout);
            }
            // The dialog is built after every view is wired, so SetContentView receives the
            // finished layout; the close button dismisses it through UITools.
            dialogAlert = new Dialog(context, Resource.Style.AlertDialogStyle);
            closeButton.Click += (o, e) => { UITools.SafelyDismissDialog(context, dialogAlert); };
            dialogAlert.SetContentView(chartView);
        }

        /// <summary>
        /// Runs on a thread-pool thread: downloads the stub for lastCheck, saves it as a PDF, then
        /// opens it on the UI thread, all inside Helper.ActionWrapper.
        /// </summary>
        private void RunPrintStub()
        {
            Helper.ActionWrapper(context, () => {
                if (_timeCardService is null)
                    _timeCardService = new MyTimeCardService();
                string ext = "";
                //gets byte array
                byte[] bytes = _timeCardService.GetPayStub(GlobalContext.UserName, GlobalContext.Password,
                    GlobalContext.UserType, GlobalContext.PresentationManager.SelectedEmployeeID, lastCheck.CheckDate,
                    lastCheck.CheckHeaderID, out ext);
                //writes byte array to file, so we can open it
                var dataDirectory = Application.Context.GetExternalFilesDir("").AbsolutePath;
                string filename = ext + ".pdf";
                string localPath = System.IO.Path.Combine(dataDirectory, filename);
                System.IO.File.WriteAllBytes(localPath, bytes);

                // Starting the activity and touching views must happen on the UI thread, so
                // everything after the file write is posted there.
                context.RunOnUiThread(() => {
                    Helper.ActionWrapper(context, () => 
                    {
                        Java.IO.File file = new Java.IO.File(localPath);
                        if (file.Exists())
                        {
                            UITools.SafelyDismissDialog(context, _progressDialog);
                            Intent intent;
                            if (DeviceHelper.API24andHigher())
                            {

                                var apkURI = FileProvider.GetUriForFile(
                                    context, Application.Context.PackageName + ".fileprovider", file);

                                intent = new Intent(Intent.ActionView, apkURI);
                                // Grants the viewer app temporary read access to the content URI;
                                // without it the viewer cannot open the file.
                                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                                intent.SetDataAndType(apkURI, "application/pdf");
                            }
                            else
                            {
                                var apkURI = global::Android.Net.Uri.FromFile(file);
                                intent = new Intent(Intent.ActionView, apkURI);
                                intent.SetDataAndType(global::Android.Net.Uri.FromFile(file), "application/pdf");
                            }                            
                            context.StartActivity(intent);
                            // This code is already on the UI thread, so RunOnUiThread runs the
                            // block right away; it restores the PDF icon after the viewer is
                            // launched.
                            context.RunOnUiThread(() => {
                                progressAnimationDrawable.Stop();
                                downloadImageView.Visibility = ViewStates.Invisible;
                                pdfImageView.Visibility = ViewStates.Visible;
                            });
                        }                        
                    });
                });
            });
        }

        /// <summary>
        /// Adds one legend row per nonzero amount in the order gross, deductions, taxes, net; a
        /// null lastCheck gives an empty legend, and a check with zero deductions gives three rows.
        /// </summary>
        void CreateLastPayLegend(GridLayout gridLayout)
        {
            if (lastCheck != null && lastCheck.GrossPay != 0)
                CreateBlocks("Gross Pay", gridLayout, "#2CA14C", $"${lastCheck.GrossPay.ToString("N2")}");

            if (lastCheck != null && lastCheck?.TotalDeductions != 0)
                CreateBlocks("Deductions", gridLayout, "#840F9C", $"${lastCheck.TotalDeductions.ToString("N2")}");

            if (lastCheck != null && lastCheck?.TotalEmployeeTaxes != 0)
                CreateBlocks("Taxes", gridLayout, "#01AEF0", $"${lastCheck.TotalEmployeeTaxes.ToString("N2")}");

            if (lastCheck != null && lastCheck?.NetPay != 0)
                CreateBlocks("Net Pay", gridLayout, "#9DC867", $"${lastCheck.NetPay.ToString("N2")}");
        }

        /// <summary>
        /// Adds three cells, a colour dot, the title and the value, directly to the grid; with
        /// ColumnCount fixed at 3, each call fills exactly one grid row.
        /// </summary>
        void CreateBlocks(string title, GridLayout gridLayout, string hexColor, string value)
        {
            gridLayout.ColumnCount = 3;
            LinearLayout chartStack = new LinearLayout(context)
            {
                Orientation = Orientation.Horizontal,
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
            };
            
            chartStack.SetGravity(GravityFlags.CenterHorizontal);
            chartStack.SetPadding(20, 8, 20, 8);
            // A 50 by 50 pixel view serves as the colour marker for the row.
            View png = new View(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(50, 50)
            };
            png.SetBackgroundResource(Resource.Drawable.circle_drawable);
            png.SetBackgroundColor(Color.ParseColor(hexColor));

            TextView textViewName = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(-2, 90)
            };
            TextView textViewValue = new TextView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(-2, 90)
            };

            textViewName.TextSize = 16f;
            textViewName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            textViewName.SetTextColor(Color.ParseColor("#373737"));
            textViewName.Text = title;
            textViewName.SetPadding(30, 0, 0, 0);

            textViewValue.TextSize = 16f;
            textViewValue.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            textViewValue.SetTextColor(Color.ParseColor("#373737"));
            textViewValue.Text = value;
            textViewValue.Gravity = GravityFlags.Right;
            // The 240 pixel left padding pushes the amount away from its title so the values sit
            // apart from the labels.
            textViewValue.SetPadding(240, 0, 0, 0);

            gridLayout.AddView(png);
            gridLayout.AddView(textViewName);
            gridLayout.AddView(textViewValue);
        }

        /// <summary>
        /// Adds one horizontal row per hour entry, each as a single grid child, with the hour
        /// type's enum name as the label and a colour picked by the same integer value.
        /// </summary>
        static void CreateCurrentHoursLegend(Activity context, EmployeeDashboardHours dashboard, GridLayout gridLayout)
        {
            LinearLayout chartStack = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new LinearLayout.LayoutParams(-2, -2)
            };
            chartStack.SetGravity(GravityFlags.CenterHorizontal);

            foreach (var hourData in dashboard.Hours)
            {
                // The enum name becomes the label text; a value the enum does not define prints as
                // its number.
                var colorIndex = (ZalroTro.Presentation.Mobile.Enums.HourType)hourData.HourType;
                var hourTypeString = colorIndex.ToString();
                    
                LinearLayout chartSubStack = new LinearLayout(context)
                {
                    Orientation = Orientation.Horizontal,
                    LayoutParameters = new LinearLayout.LayoutParams(-2, 90),
                };

                chartSubStack.SetGravity(GravityFlags.CenterHorizontal);
                chartSubStack.SetPadding(20, 8, 20, 8);
                View png = new View(context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(50, 50)
                };
                png.SetBackgroundResource(Resource.Drawable.circle_drawable);
                png.SetBackgroundColor(Color.ParseColor(colors[(int)hourData.HourType]));

                TextView textViewName = new TextView(context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(-2, 90)
                };
                TextView textViewValue = new TextView(context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(-2, 90)
                };

                textViewName.TextSize = 16f;
                textViewName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                textViewName.SetTextColor(Color.ParseColor("#373737"));
                textViewName.Text = hourTypeString + ": ";
                textViewName.SetPadding(30, 0, 0, 0);

                textViewValue.TextSize = 16f;
                textViewValue.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                textViewValue.SetTextColor(Color.ParseColor("#373737"));
                textViewValue.SetPadding(10, 0, 0, 0);
                // Uses the same hour-format setting as the centre total, so the rows and the total
                // always appear in the same format.
                if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                {
                    textViewValue.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(hourData.Hours);
                }
                else
                {
                    textViewValue.Text = Math.Round(hourData.Hours, 2).ToString("N2");
                }

                // Smaller text is chosen from the stable device density on API 24 and up, and from
                // the pixel width below API 24, where the marker and padding also shrink.
                var screenWidth = context.Resources.DisplayMetrics.WidthPixels;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N && DisplayMetrics.DensityDeviceStable <= 480)
                {
                    textViewName.TextSize = 14f;
                    textViewValue.TextSize = 14f;
                }
                else if (Build.VERSION.SdkInt < BuildVersionCodes.N && screenWidth < 600)
                {
                    textViewName.TextSize = 14f;
                    textViewValue.TextSize = 14f;
                    png.LayoutParameters = new ViewGroup.LayoutParams(30, 30);
                    textViewName.SetPadding(25, 0, 0, 0);
                    textViewValue.SetPadding(5, 0, 0, 0);
                }
                chartSubStack.AddView(png);
                chartSubStack.AddView(textViewName);
                chartSubStack.AddView(textViewValue);
                gridLayout.AddView(chartSubStack);
            }            
        }

        /// <summary>
        /// Needs the text views and close button that the constructor looked up, so it runs only
        /// after those FindViewById calls.
        /// </summary>
        void FontSetup()
        {
            dateTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            netpayTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            centerChartTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            closeButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// The window is set to MATCH_PARENT in both directions after Show so the popup fills the
        /// screen rather than using the dialog style's default size.
        /// </summary>
        public void Show()
        {
            dialogAlert.Show();
            var window = dialogAlert.Window;
            window.SetLayout(-1, -1);
        }
    }
}
