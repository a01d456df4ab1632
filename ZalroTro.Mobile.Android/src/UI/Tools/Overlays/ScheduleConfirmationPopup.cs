/*
 * Shows a confirmation dialog that lists, in a RecyclerView, the employees added to a schedule
 * together with the schedule's time and color. An OK button dismisses it. The constructor stores
 * its arguments, builds and binds the view, then sets it as the dialog content. Show only displays
 * the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using View = Android.Views.View;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    [Activity(Label = "ScheduleConfirmationPopup")]
    public class ScheduleConfirmationPopup
    {
        private Dialog dialog;
        private Activity activity;
        private View view;
        private LinearLayoutManager layoutManager;
        private List<int> addedEmps;
        private string scheduleTime;
        private string scheduleColor;
        public ScheduleConfirmationPopup(Activity mActivity,List<int> addedEmps, string scheduleTime, string scheduleColor)
        {
            activity = mActivity;
            this.addedEmps = addedEmps;
            this.scheduleColor = scheduleColor;
            this.scheduleTime = scheduleTime;
            dialog = new Dialog(mActivity, Android.Resource.Style.ThemeTranslucentNoTitleBar);
            view = activity.LayoutInflater.Inflate(Resource.Layout.ScheduleConfirmationPopup, null);

            // This call must come after the fields are assigned, because it reads addedEmps,
            // scheduleTime and scheduleColor.
            SetupLayoutAndValues();

            dialog.SetContentView(view);
            dialog.Window.DecorView.Top = 100;
        }

        private void SetupLayoutAndValues()
        {
            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            Button okButton = view.FindViewById<Button>(Resource.Id.okButton);
            TextView mainText = view.FindViewById<TextView>(Resource.Id.tvMainText);
            // ToList makes a new list of the ids, so the adapter holds its own copy. Later changes
            // to the caller's list do not reach the adapter.
            var employeesAdded = addedEmps.ToList();
            
            layoutManager = new LinearLayoutManager(activity);
            recyclerView.AddItemDecoration(new ItemDecorationRecyclerView(false, true, false));
            recyclerView.SetLayoutManager(layoutManager);
            var adapter = new EmployeesAddedScheduleAdapter(activity, employeesAdded, scheduleTime,scheduleColor);
            recyclerView.SetAdapter(adapter);
            // OK calls Dismiss on the dialog directly rather than going through
            // UITools.SafelyDismissDialog, and no caller callback runs.
            okButton.Click += (a, b) => Helper.Debounce(() =>
            {
                dialog.Dismiss();
            });
            mainText.SetTypeface(ZalroTroFonts.CeraMedium(), global::Android.Graphics.TypefaceStyle.Normal);
            okButton.SetTypeface(ZalroTroFonts.CeraMedium(), global::Android.Graphics.TypefaceStyle.Normal);
        }

        public void Show()
        {
            dialog.Show();
        }
        
    }
}
