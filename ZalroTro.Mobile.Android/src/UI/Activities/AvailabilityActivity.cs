/*
 * Shows an employee's schedule availabilities in a grouped RadListView, or a prompt to set
 * availability when there are none. OnCreate inflates the layout and then binds views, wires
 * handlers, starts the sync and applies fonts, each as its own logged step. SyncAvailabilities
 * fetches and labels items off the UI thread, then builds the adapter inside RunOnUiThread. The
 * static _forceLoad flag makes OnResume run the sync once more when it is set. The add and edit
 * handlers pass the fetched list as JSON to AvailabilityStep2And3Activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Util;
using Android.OS;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Views;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using Android.Support.V7.Widget;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "AvailabilityActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AvailabilityActivity : global::Android.App.Activity
    {
        Button _backButton;
        Button _setAvailabilityButton;

        TextView _headertext;
        TextView _availTV;
        TextView _availParagraphTV;
        TextView _availabilityRequestTitle;
        TextView _availabilityInstructionsDescTV;

        LinearLayout _availabilityInstructionsLL;
        LinearLayout _setAvailabilityLL;
        ImageButton _addIB;
        /// <summary>
        /// Static, so it is shared by every instance of this activity; OnResume reloads when it is
        /// true and clears it, and OnDestroy clears it too.
        /// </summary>
        public static bool _forceLoad = false;

        RadListView _availabilitiesRLV;

        AvailabilitiesDataSourceAdapter _adapter;
        /// <summary>
        /// Stays null until the first sync assigns it, and is replaced on each sync; the add and
        /// edit handlers serialize whatever it holds at click time.
        /// </summary>
        List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability> _swaggerAvailabilities;

        private static readonly CatchLogger _logger = new CatchLogger(nameof(AvailabilityActivity)) { LogStart = false, LogFinish = false };

		protected override void OnCreate(Bundle savedInstanceState)
		{
			Helper.ActionWrapper(this, () =>
			{
				// Each step gets its own CatchAndLog call, with a step number from 1 to 5 in the
				// logged context, so a log entry shows which stage it came from.
				_logger.CatchAndLog(nameof(AvailabilityActivity) + "." + nameof(OnCreate), new { savedInstanceState = savedInstanceState?.Serializable(), step = 1 }, () =>
                {
                    base.OnCreate(savedInstanceState);

                    SetContentView(Resource.Layout.activity_availability);
                });

				// Order matters here: SetupLayout assigns the view fields that SetupActions,
				// SetupFonts and the UI part of the sync all dereference.
				_logger.CatchAndLog(nameof(AvailabilityActivity) + "." + nameof(SetupLayout), new { savedInstanceState = savedInstanceState?.Serializable(), step = 2 }, SetupLayout);
                _logger.CatchAndLog(nameof(AvailabilityActivity) + "." + nameof(SetupActions), new { savedInstanceState = savedInstanceState?.Serializable(), step = 3 }, SetupActions);
                _logger.CatchAndLog(nameof(AvailabilityActivity) + "." + nameof(SyncAvailabilities), new { savedInstanceState = savedInstanceState?.Serializable(), step = 4 }, SyncAvailabilities);
				_logger.CatchAndLog(nameof(AvailabilityActivity) + "." + nameof(SetupFonts), new { savedInstanceState = savedInstanceState?.Serializable(), step = 5 }, SetupFonts);
			});
		}

        protected override void OnResume()
        {
            base.OnResume();
            // Reloads only when the flag is set, then resets it so later resumes do not fetch
            // again.
            if (_forceLoad)
            {
                SyncAvailabilities();
                _forceLoad = false;
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the static flag here stops a pending reload request from carrying over to a
            // later instance.
            _forceLoad = false;
        }
        /// <summary>
        /// Must run after SetContentView, because FindViewById searches the inflated
        /// activity_availability layout.
        /// </summary>
        void SetupLayout()
        {
            _backButton = FindViewById<Button>(Resource.Id.availabilityback_button);
            _setAvailabilityButton = FindViewById<Button>(Resource.Id.setavailability_button);
            _headertext = FindViewById<TextView>(Resource.Id.yourAvailability_tv);
            _availTV = FindViewById<TextView>(Resource.Id.avail_tv);
            _availParagraphTV = FindViewById<TextView>(Resource.Id.availparagraph_tv);
            _availabilityInstructionsLL = FindViewById<LinearLayout>(Resource.Id.availabilityinstructions_ll);
            _setAvailabilityLL = FindViewById<LinearLayout>(Resource.Id.setavailability_ll);
            _addIB = FindViewById<ImageButton>(Resource.Id.add_ib);
            _availabilityRequestTitle = FindViewById<TextView>(Resource.Id.availabilityrequest_title);
            _availabilityInstructionsDescTV = FindViewById<TextView>(Resource.Id.availabilityinstructions_desc);
            _availabilitiesRLV = FindViewById<RadListView>(Resource.Id.availabilities_rlv);
        }

        void SetupActions()
        {
            //Close Activity
            _backButton.Click += (a, b) => Helper.Debounce(Finish);
            // Applies the same visibility states that the sync sets when availabilities exist:
            // instructions and add button shown, set-availability panel hidden.
            _setAvailabilityButton.Click += (a, b) => Helper.Debounce(() =>
            {
                //Get Availability
                _availabilityInstructionsLL.Visibility = ViewStates.Visible;
                _addIB.Visibility = ViewStates.Visible;
                _setAvailabilityLL.Visibility = ViewStates.Gone;
            });

            //Add Button
            _addIB.Click += (a, b) => Helper.Debounce(() =>
            {
                // Opens the step 2 and 3 screen in add mode and passes the full fetched list as
                // JSON along with the isAvailabilityAdd flag.
                var intent = new Intent();
                intent.SetClass(this, typeof(AvailabilityStep2And3Activity));
                var convert = JsonConvert.SerializeObject(_swaggerAvailabilities);
                intent.PutExtra("swaggerAvailabilityJson", convert);
                intent.PutExtra("isAvailabilityAdd", true);
                StartActivity(intent);
            });
            //Edit Availability
            _availabilitiesRLV.ItemClick += (clickedView, e) => Helper.Debounce(() =>
            {
                // The adapter's positions include group headers, so a tap on a header is ignored
                // and only real items are cast and opened.
                if (_adapter.IsGroupHeader(e.P0) == false)
                {

                    var availabilityToEdit = (ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability)_adapter.GetItem(e.P0);
                    var intent = new Intent();

                    // The tapped item is converted back to the proxy type before serializing, so
                    // the next screen receives the edited item and the whole list in the same JSON
                    // shape, opened with isView set.
                    var availabilityToEditSWAG = ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability.JavaToSwaggerAvailability(availabilityToEdit);
                    var convert = JsonConvert.SerializeObject(availabilityToEditSWAG);
                    var convert2 = JsonConvert.SerializeObject(_swaggerAvailabilities);

                    intent.PutExtra("swaggerAvailabilityJson", convert2);
                    intent.PutExtra("AvailabilityToEdit", convert);
                    intent.PutExtra("isView", true);
                    intent.SetClass(this, typeof(AvailabilityStep2And3Activity));

                    // The group label comes from SyncAvailabilities, so only items dated before
                    // today carry the extra isOldAvailability flag.
                    if (availabilityToEdit.AvailabilityGroup == "Older Availabilities")
                        intent.PutExtra("isOldAvailability", true);

                    StartActivity(intent);
                }
            });
        }

        void SetupFonts()
        {
            _backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _setAvailabilityButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            _headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _availTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _availParagraphTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _availabilityRequestTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _availabilityInstructionsDescTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        protected void SyncAvailabilities()
        {
            // The fetch runs on a thread pool thread, and ConfigureAwait(false) keeps the
            // continuation off the UI thread, which is why every view change below goes through
            // RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
                _swaggerAvailabilities = await ScheduleAvailabilityTask
                    .GetScheduleAvailability(
                        GlobalContext.PresentationManager.SelectedEmployeeID)
                    .ConfigureAwait(false);

                // A null result becomes an empty list, so later code only has to handle empty.
                // Sorting by StartDate descending puts the newest start first.
                _swaggerAvailabilities = (_swaggerAvailabilities ?? new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability>()).OrderByDescending(x => x.StartDate).ToList();
                // The adapter is built from these converted objects, so the group labels set below
                // must be written onto this list.
                var javaListAvailabilities = ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability.SwaggerToJavaAvailability(_swaggerAvailabilities);

                if (_swaggerAvailabilities?.Any() == true)
                {

                    var futureAvailabilities = new List<ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability>();
                    var olderAvailabilities = new List<ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability>();

                    foreach (ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability item in javaListAvailabilities)
                    {
                        // Only the date parts are compared, so an item starting today counts as
                        // future and one that started yesterday counts as older.
                        if (item.StartDate.Date >= DateTime.Now.Date)
                        {
                            item.AvailabilityGroup = "Future Availabilities";
                            futureAvailabilities.Add(item);
                        }
                        else
                        {
                            item.AvailabilityGroup = "Older Availabilities";
                            olderAvailabilities.Add(item);
                        }
                    }

                    Action changes = () =>
                    {
                        // After the descending sort, the last future item is the one that starts
                        // soonest, and olderAvailabilities[0] is the most recently started past
                        // item.
                        futureAvailabilities = futureAvailabilities.OrderByDescending(x => x.StartDate.Date).ToList();
                        olderAvailabilities = olderAvailabilities.OrderByDescending(x => x.StartDate.Date).ToList();
                        ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability currentAvailability = null;

                        //We use "==" instead of "<" to strictly have on Current Availability in the future section with an end date.
                        if (futureAvailabilities.Any() && futureAvailabilities[futureAvailabilities.Count() - 1].StartDate.Date == DateTime.Now.Date)
                        {
                            // When the soonest future item starts today, it becomes the current
                            // one and is taken out of the local future list. Otherwise the most
                            // recent older item is current, and with no older items none is
                            // chosen. Removing it here does not change javaListAvailabilities.
                            currentAvailability = futureAvailabilities[futureAvailabilities.Count() - 1];
                            futureAvailabilities.Remove(futureAvailabilities[futureAvailabilities.Count() - 1]);
                        }
                        else if (olderAvailabilities.Any())
                        {
                            currentAvailability = olderAvailabilities[0];
                        }

                        // Holds the most recent older item when any exists, otherwise a new empty
                        // instance used only for the date comparison below.
                        var newCurrentAvailability = new ZalroTro.Mobile.Android.UI.Tools.EmployeeScheduleAvailability();

                        if (olderAvailabilities.Any())
                            newCurrentAvailability = olderAvailabilities[0];

                        if (currentAvailability?.StartDate.Date > newCurrentAvailability.StartDate.Date && futureAvailabilities.Count() > 1)
                        {
                            if (currentAvailability?.StartDate.Date != DateTime.Now.Date)
                            {
                                futureAvailabilities.Add(currentAvailability);
                                currentAvailability = newCurrentAvailability;
                            }
                        }

                        if (currentAvailability != null)
                        {
                            // Relabels the matching object in the full converted list by ID; with
                            // duplicate IDs only the first match changes. Because
                            // currentAvailability was taken from that same list, First finds a
                            // match.
                            var availabilityToReturn = javaListAvailabilities.Where(x => x.EmployeeScheduleAvailabilityID == currentAvailability.EmployeeScheduleAvailabilityID).First();
                            availabilityToReturn.AvailabilityGroup = "Current Availability";
                        }
                    };

                    Helper.ActionWrapper(this, changes);

                }
                // Runs whether or not anything was fetched, so an empty result also switches the
                // screen to its empty state.
                RunOnUiThread(() =>
                {
                    if (_swaggerAvailabilities?.Any() == true)
                    {
                        _availabilityInstructionsLL.Visibility = ViewStates.Visible;
                        _addIB.Visibility = ViewStates.Visible;
                        _setAvailabilityLL.Visibility = ViewStates.Gone;

                        // The sync can run many times on one instance, through OnResume or the
                        // adapter callback, so the decoration is added only while none exists to
                        // avoid stacking spacing.
                        if (_availabilitiesRLV.ItemDecorationCount == 0)
                        {
                            _availabilitiesRLV.AddItemDecoration(new ItemDecorationRecyclerView(true, true, false));
                        }
                        // A new adapter is built on every sync and receives SyncAvailabilities as
                        // a callback, so it can trigger another reload itself.
                        _adapter = new AvailabilitiesDataSourceAdapter(this, javaListAvailabilities, SyncAvailabilities);

                        _availabilitiesRLV.SetAdapter(_adapter);

                        //Grouping
                        var groupDescriptor = new AvailabilitiesGroupDescriptor();
                        // The group descriptor and the sort descriptor are attached to the new
                        // adapter after SetAdapter.
                        _adapter.AddGroupDescriptor(groupDescriptor);

                        //Sorting
                        var sortDescriptor = new AvailabilitieskSortGroupDescriptor();
                        _adapter.AddSortDescriptor(sortDescriptor);
                    }
                    else
                    {
                        // With no availabilities, the list controls are hidden and only the
                        // set-availability panel is shown, which is the reverse of the branch
                        // above.
                        _availabilityInstructionsLL.Visibility = ViewStates.Gone;
                        _addIB.Visibility = ViewStates.Gone;
                        _setAvailabilityLL.Visibility = ViewStates.Visible;
                    }
                });
            });
        }
    }
}
