/*
 * Shows a read-only list of announcements. OnCreate sets the layout, then wires up the views and
 * starts loading, then the back button, then fonts, with each step passed to logger.CatchAndLog
 * with its step number. The list is fetched from AnnouncementsTask on a thread-pool thread behind
 * a progress dialog and bound to an AnnouncementsAdapter on the UI thread.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using System.Collections.Generic;


namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar", Label = "Announcements")]
    public class AnnouncementsActivity : Activity
    {
        private static readonly CatchLogger logger = new CatchLogger(nameof(TasksActivity)) { LogStart = false, LogFinish = false };
        Button backButton;
        TextView headertext, EmptyTextView;
        ListView announcementsLV;
        CustomProgressDialog dialog;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            logger.CatchAndLog($"{nameof(AnnouncementsActivity)}.{nameof(OnCreate)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, delegate
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_announcements);

            });
            logger.CatchAndLog($"{nameof(AnnouncementsActivity)}.{nameof(SetupAndValuesLayout)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, SetupAndValuesLayout);
            logger.CatchAndLog($"{nameof(AnnouncementsActivity)}.{nameof(SetupActions)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, SetupActions);
            logger.CatchAndLog($"{nameof(AnnouncementsActivity)}.{nameof(SetupFonts)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, SetupFonts);
        }

        private void SetupAndValuesLayout()
        {
            backButton = FindViewById<Button>(Resource.Id.backButton);
            headertext = FindViewById<TextView>(Resource.Id.headertext);
            announcementsLV = FindViewById<ListView>(Resource.Id.announcementsLV);
            EmptyTextView = FindViewById<TextView>(Resource.Id.EmptyTextView);
            // The list's empty view is the EmptyTextView, and the load result below decides
            // whether it is shown.
            announcementsLV.EmptyView = EmptyTextView;


            dialog = new CustomProgressDialog(this, "Loading announcements...");
            dialog.Show();
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // Because of ConfigureAwait(false) the code after this await can run on a pool
                // thread, so binding the list and dismissing the dialog are posted with
                // RunOnUiThread.
                List<LookupEntity> announcements = await AnnouncementsTask.GetAnnouncements().ConfigureAwait(false);
                RunOnUiThread(() =>
                {
                    // A null result shows the empty text and sets no adapter. Any non-null list,
                    // even an empty one, is bound through AnnouncementsAdapter with the empty view
                    // hidden.
                    if (announcements != null)
                    {
                        announcementsLV.EmptyView.Visibility = ViewStates.Gone;
                        AnnouncementsAdapter adapter = new AnnouncementsAdapter(this, announcements);
                        announcementsLV.Adapter = adapter;
                    }
                    else
                    {
                        announcementsLV.EmptyView.Visibility = ViewStates.Visible;
                    }
                    // The progress dialog is dismissed in both cases.
                    dialog.Dismiss();

                });
            });
        }

        private void SetupActions()
        {
            // The back button passes Finish and 350 to Helper.Debounce.
            backButton.Click += (a, b) => { Helper.Debounce(Finish, 350); };
        }

        private void SetupFonts()
        {
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmptyTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
    }
}
