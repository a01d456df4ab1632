/*
 * Shows the signed-in user's alerts in a Telerik list and lets the user clear them. OnCreate loads
 * the alerts through DataContext.GetAllAlerts and shows an empty-state label only when none were
 * returned. It then binds the list through an AlertListAdapter. The back button returns Result.Ok
 * and closes. The clear button asks for confirmation and clears only on Ok. Both button handlers
 * go through Helper.Debounce with 350, so a quick double tap runs once.
 */
#region

using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;

#endregion

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "Notifications", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NotificationsActivity : Activity
    {
        private AlertListAdapter                  _adapter;
        private RadListView                       _swipeListView;
        private readonly DroidThreadHelper        threads;
        private          TextView                 emptyResults;

        public NotificationsActivity()
        {
            threads = new DroidThreadHelper(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.notifications_main);

            emptyResults = FindViewById<TextView>(Resource.Id.notificationsEmpty);
            _swipeListView = FindViewById<RadListView>(Resource.Id.SwipeListView);
            var backButton = FindViewById<Button>(Resource.Id.empBackToPunch);

            var titleTextView      = FindViewById<TextView>(Resource.Id.titleEmpPunch);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            titleTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            var notificationList = DataContext.GetAllAlerts(GlobalContext.UserName);
            // Result.Ok is set before Finish so the caller's result callback sees success when the
            // user goes back.
            backButton.Click += delegate { Helper.Debounce(() =>
            {
                SetResult(Result.Ok);
                Finish();
            }, 350); };

            var clearNotifications = FindViewById<Button>(Resource.Id.clearNotifications);
            clearNotifications.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // In the confirmation box, "Cancel" only closes the dialog, while "Ok" runs the
            // clearing callback below and then closes it.
            clearNotifications.Click += delegate
            { Helper.Debounce(() =>
            {
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, "Clear Confirmation",
                    "Are you sure you want to clear all notifications?",
                    CustomMessageBox.MessageType.Error
                    , true, true, false, "Cancel", "Ok", false, () => { messageBox.Close(); }, () =>
                    {
                        // Clears the current adapter, then recomputes the empty label and binds a
                        // new adapter. The lambda reads notificationList when it runs, so it sees
                        // the list reloaded further down in OnCreate, not the first load.
                        _adapter.ClearAll();
                        emptyResults.Visibility = notificationList.Any() ? ViewStates.Gone : ViewStates.Visible;
                        _adapter = new AlertListAdapter(this, notificationList);
                        _swipeListView.SetAdapter(_adapter);
                        messageBox.Close();
                    });
                messageBox.Show();
            }, 350); };

            emptyResults.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            notificationList = DataContext.GetAllAlerts(GlobalContext.UserName);

            // Gone when at least one alert exists and Visible on an empty list, so an empty screen
            // shows the label instead of blank space.
            emptyResults.Visibility = notificationList.Any() ? ViewStates.Gone : ViewStates.Visible;

            _adapter = new AlertListAdapter(this, notificationList);
            _swipeListView.SetAdapter(_adapter);
        }
    }
}
