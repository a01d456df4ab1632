/*
 * Shows the year-end tax forms stored in the local database as a list, keeps them in step with the
 * server, and opens a chosen form's PDF in an external viewer. OnResume starts a refresh each time
 * the fragment comes to the front. RefreshYearEndForms syncs on a thread-pool thread and hands
 * every view change back through RunOnUiThread, ending in ReloadView, which re-reads the table and
 * rebinds the adapter. A list tap passes a storage-permission check, then GetYearEndFormPDF
 * downloads the attachment off the UI thread and DisplayPDF writes it to disk and launches a
 * viewer intent. The progressDialog and _overlay fields are shared by these paths, and each path
 * replaces them with a new instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Java.IO;
using File = System.IO.File;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    public class YearEndFormsFragment : Fragment
    {
        /// <summary>
        /// Holds the most recent message box so its button callbacks can close it; every new box
        /// overwrites it.
        /// </summary>
        CustomMessageBox _overlay;
        Activity mActivity;
        View mView;
        ImageView progressBar;
        /// <summary>
        /// Created either when a PDF load starts or when a first-time sync starts, and null until
        /// then, which is why the sync callbacks check it.
        /// </summary>
        CustomProgressDialog progressDialog;
        ListView yearEndFormsListView;
        Button syncButton;
        AnimationDrawable progressAnimationDrawable;

        /// <summary>
        /// Keeps the host activity so background callbacks can post UI work to it with
        /// RunOnUiThread.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, new Action(() =>
            {
                mView = inflater.Inflate(Resource.Layout.TabYearEndForms, container, false);

                // Highlights "TAX FORMS" in the side menu only when the main activity's
                // selectedFragment is not already that entry.
                if (((EmMainActivity)mActivity).selectedFragment.Equals("TAX FORMS") == false)
                {
                    Helper.ChangeLeftMenuSelection("TAX FORMS", ((EmMainActivity)(mActivity)).adapter.listViews);
                }

                yearEndFormsListView = mView.FindViewById<ListView>(Resource.Id.yearEndFormslistView);
                var noYearEndFormsMessage = mView.FindViewById<TextView>(Resource.Id.noYearEndFormsMessage);
                var sectionHeader = mView.FindViewById<TextView>(Resource.Id.sectionHeader);
                noYearEndFormsMessage.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                sectionHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // With EmptyView set, the list view shows the no-forms message whenever it has no
                // adapter or an empty one.
                yearEndFormsListView.EmptyView = noYearEndFormsMessage;

                progressBar = mView.FindViewById<ImageView>(Resource.Id.progressBar);
                // The animated spinner starts here and keeps running; RefreshYearEndForms only
                // toggles its visibility, swapping it with the sync button.
                progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(mActivity, Resource.Drawable.progress_bar_animation);
                progressBar.SetImageDrawable(progressAnimationDrawable);
                progressAnimationDrawable.Start();

                var menuButton = mView.FindViewById<Button>(Resource.Id.menuButton);
                menuButton.Click += (s, e) =>
                {
                    Helper.Debounce(() =>
                    {
                        ((EmMainActivity)Activity).OpenSideMenu();
                    });
                };

                syncButton = mView.FindViewById<Button>(Resource.Id.syncButton);
                // A manual sync takes the same path as the refresh started by OnResume.
                syncButton.Click += (s, e) =>
                {
                    Helper.Debounce(() =>
                    {
                        RefreshYearEndForms();
                    });
                };
            }));

            return mView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // A null LastUpdate means the module has never synced, so there is nothing local to
            // show and only the refresh runs, with its blocking first-load dialog. Otherwise the
            // cached rows are shown at once and then refreshed in the background.
            var systemModule = DataContext.GetSystemModule(SystemModuleType.YearEndForms);
            if (systemModule.LastUpdate == null)
            {
                RefreshYearEndForms();
            }
            else
            {
                ReloadView();
                RefreshYearEndForms();
            }
        }

        /// <summary>
        /// Item1 is the file name and Item2 the PDF bytes; a null byte array leads to the "No PDF
        /// Available" box. Both actions dismiss the progress dialog created in GetYearEndFormPDF.
        /// </summary>
        void DisplayPDF(Tuple<string, byte[]> attachmentTuple)
        {
            mActivity.RunOnUiThread(() =>
            {
                Helper.ActionWrapper(mActivity, new Action(() =>
                    {
                        if (attachmentTuple.Item2 != null)
                        {
                            // On API 29 and higher the app-specific external files directory is
                            // used, and below it the shared external storage root. This is why the
                            // item click handler asks for WriteExternalStorage only below API 29.
                            var path = DeviceHelper.API29andHigher() ? Application.Context.GetExternalFilesDir("").AbsolutePath : global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                            string filename = attachmentTuple.Item1;
                            string filePath = System.IO.Path.Combine(path, filename);

                            // Overwrites any existing file with the same name.
                            File.WriteAllBytes(filePath, attachmentTuple.Item2);

                            var file = new Java.IO.File(filePath);
                            int buildSdkInt = (int)global::Android.OS.Build.VERSION.SdkInt;
                            if (file.Exists() && buildSdkInt >= (int)BuildVersionCodes.N)
                            {
                                var photoURI = FileProvider.GetUriForFile(
                                    mActivity,
                                    Application.Context.PackageName + ".fileprovider",
                                    file);

                                var intent = new Intent(Intent.ActionView, photoURI);
                                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                                // SetDataAndType replaces the data given to the constructor and
                                // adds the MIME type, so a PDF viewer is picked.
                                intent.SetDataAndType(photoURI, "application/pdf");

                                StartActivity(intent);
                            }
                            else if (file.Exists() && buildSdkInt < (int)BuildVersionCodes.N)
                            {
                                // Below Android N a plain file URI is accepted, so no permission
                                // flag is added.
                                var uri = global::Android.Net.Uri.FromFile(file);
                                var intent = new Intent(Intent.ActionView, uri);
                                intent.SetDataAndType(global::Android.Net.Uri.FromFile(file), "application/pdf");

                                StartActivity(intent);
                            }
                            else
                            {
                                // Reached only when the file is missing after the write.
                                NoPDFAvailable();
                            }

                        }
                        else
                        {
                            NoPDFAvailable();
                        }
                        progressDialog.Dismiss();
                    }),
                    new Action(() =>
                    {
                        progressDialog.Dismiss();
                    }));
            });
        }

        /// <summary>
        /// Its signature matches ItemClick, but it is reached only through
        /// YearEndFormsListView_ItemClick after the permission check.
        /// </summary>
        void GetYearEndFormPDF(object sender, AdapterView.ItemClickEventArgs e)
        {
            mActivity.RunOnUiThread(() =>
            {
                progressDialog = new CustomProgressDialog(mActivity, "Loading PDF In Progress...");
                progressDialog.Show();
            });
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Helper.ActionWrapper(mActivity, new Action(async () =>
                    {
                        // Looks up the tapped row in the current adapter; its EmployeeID and
                        // EmployeePayrollFormID identify the attachment to fetch.
                        var form = ((YearEndFormsDataAdapter) yearEndFormsListView.Adapter).GetItemAtPosition(e.Position);
                        bool communicationFailed = false;
                        // The callback runs on a communication failure: it sets the flag, closes
                        // the progress dialog and offers a retry.
                        var attachmentTuple = await YearEndFormsTasks.GetFormAttachment(form.EmployeeID, form.EmployeePayrollFormID, () =>
                        {
                            communicationFailed = true;
                            mActivity.RunOnUiThread(() =>
                            {
                                progressDialog.Dismiss();
                                // "Yes" runs the full click handler again, including the debounce
                                // and permission check, while "No" only closes the box.
                                _overlay = new CustomMessageBox(mActivity, "Tax Form Error", "Unfortunately there was a server communication error while downloading the PDF, would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false,
                                                                new Action(() =>
                                                                {
                                                                    _overlay.Close();
                                                                }), new Action(() =>
                                                                {
                                                                    _overlay.Close();
                                                                    YearEndFormsListView_ItemClick(sender, e);
                                                                }));
                                _overlay.Show();
                            });
                        });
                        // DisplayPDF is skipped after a communication failure, since the retry box
                        // already covers that case.
                        if (!communicationFailed)
                        {
                            DisplayPDF(attachmentTuple);
                        }
                    }));
            });
        }

        /// <summary>
        /// Reads all stored forms, newest year first, so rows for 2021, 2023 and 2022 come back as
        /// 2023, 2022 and 2021. ToList materializes the rows before the using block disposes the
        /// connection.
        /// </summary>
        List<YearEndPayrollForm> GetYearEndFormsList()
        {
            using (var con = new DataContext().GetDataContextConnection())
            {
                return con.Table<YearEndPayrollForm>().OrderByDescending(a => a.Year).ToList();
            }
        }

        /// <summary>
        /// An informational box with a single OK button; both of its actions close it.
        /// </summary>
        void NoPDFAvailable()
        {
            _overlay = new CustomMessageBox(mActivity, "No PDF Available", "Unfortunately there is no PDF available for this tax form.", CustomMessageBox.MessageType.Information, false, true, false, "", "OK", false,
                                            new Action(() =>
                                            {
                                                _overlay.Close();
                                            }), new Action(() =>
                                            {
                                                _overlay.Close();
                                            }));
            _overlay.Show();
        }

        /// <summary>
        /// Runs on a thread-pool thread. Online, it chooses a progress indicator by LastUpdate and
        /// syncs; offline, it makes no network call and reloads from local data only when rows
        /// exist.
        /// </summary>
        void RefreshYearEndForms()
        {
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                if (AppStatusTools.IsOnline())
                {
                    var systemModule = DataContext.GetSystemModule(SystemModuleType.YearEndForms);

                    // The first sync shows a blocking dialog, and later syncs only swap the sync
                    // button for the spinner.
                    if (systemModule.LastUpdate == null)
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            progressDialog = new CustomProgressDialog(mActivity, "Loading Data First Time In Progress...");
                            progressDialog.Show();
                        });
                    }
                    else
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            syncButton.Visibility = ViewStates.Gone;
                            progressBar.Visibility = ViewStates.Visible;
                        });
                    }

                    // The first callback handles success: it restores the controls and reloads the
                    // list. The second restores the controls without reloading, so the list keeps
                    // what it already showed.
                    await YearEndFormsTasks.Sync(() =>
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            // progressDialog is null only if no dialog has been created in this
                            // fragment yet. Otherwise the latest one is dismissed, which may
                            // belong to an earlier operation.
                            if (progressDialog != null)
                            {
                                progressDialog.Dismiss();
                            }
                            syncButton.Visibility = ViewStates.Visible;
                            progressBar.Visibility = ViewStates.Invisible;
                            ReloadView();
                        });
                    }, () =>
                    {
                        mActivity.RunOnUiThread(() =>
                        {
                            if (progressDialog != null)
                            {
                                progressDialog.Dismiss();
                            }
                            syncButton.Visibility = ViewStates.Visible;
                            progressBar.Visibility = ViewStates.Invisible;
                        });
                    });
                }
                else
                {
                    var formList = GetYearEndFormsList();
                    // ReloadView reads the table again on the UI thread, so the rows are read
                    // twice on this path.
                    if (formList.Any()) ReloadView();
                }
            });
        }

        /// <summary>
        /// Rebinds the list with a fresh adapter on the UI thread; when the table is empty, the old
        /// adapter stays in place.
        /// </summary>
        void ReloadView()
        {
            mActivity.RunOnUiThread(() =>
            {
                var formList = GetYearEndFormsList();
                if (formList.Any())
                {
                    yearEndFormsListView.Adapter = new YearEndFormsDataAdapter(mActivity, formList);
                    // Removing the handler before adding it keeps exactly one subscription, since
                    // ReloadView runs on every resume and every successful sync.
                    yearEndFormsListView.ItemClick -= YearEndFormsListView_ItemClick;
                    yearEndFormsListView.ItemClick += YearEndFormsListView_ItemClick;
                }
            });
        }

        void YearEndFormsListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // From API 29 the PDF goes to app-specific storage, which needs no permission;
                // below that, writing to the shared root needs WriteExternalStorage.
                if (!DeviceHelper.API29andHigher() && ContextCompat.CheckSelfPermission(
                    mActivity, global::Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    // Declared null first so the OK lambda can capture the variable and close the
                    // box built in the same statement.
                    CustomMessageBox messageBox = null;
                    // Only shows a message; no permission request is made here, so the user must
                    // grant it elsewhere before a tap can proceed.
                    messageBox = new CustomMessageBox(mActivity, "Permissions", "You need to enable storage permissions in order to store PDF", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", false,
                        null, () =>
                        {
                            messageBox.Close();
                        });
                    messageBox.Show();
                }
                else
                {
                    GetYearEndFormPDF(sender, e);
                }
            });
        }
    }
}
