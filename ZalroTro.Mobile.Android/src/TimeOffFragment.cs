/*
 * Shows an employee's time-off accrual balances in an Android fragment and lets the user sync
 * them, open the time-off list or add a new request. On view creation it inflates the layout,
 * starts a loading animation and a progress dialog, creates the presenter, then calls LoadView and
 * RefreshAccruals in that order. LoadView waits on a thread-pool thread until the presenter
 * reports an update, then binds the accruals on the UI thread and shows either the balances panel
 * or the empty-state panel. RefreshAccruals starts an AccrualsSyncTask that gets the progress
 * widgets, the sync button and this fragment. An Ok result from the list or add screen triggers
 * another refresh.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.App;
using Android.Content;

using BriteLio.TimeAttendance.Mobile.UI.Shared;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
	public class TimeOffFragment : Fragment, IAccrualsView, ITimeOffAsyncResponse
	{
		/// <summary>
		/// Holds the most recently started sync task; each RefreshAccruals call replaces it with a
		/// new one.
		/// </summary>
		public AccrualsSyncTask accrualTask = null;

		AccrualsPresenter _presenter;

		/// <summary>
		/// Set in OnAttach and cast to EmMainActivity in several places, so the fragment must be
		/// attached to that activity type before OnCreateView runs.
		/// </summary>
		global::Android.App.Activity mActivity;
		global::Android.Views.View mView;

		ImageView refreshProgress;
		AnimationDrawable progressAnimationDrawable;
		Button btnSync;

		CustomProgressDialog progressDialog = null;

		TextView emptyState1;
		TextView emptyState2;

		LinearLayout emptyStateLL;
		LinearLayout balancesLL;

		/// <summary>
		/// The list and add screens are both started with request code 0, so an Ok result from
		/// either one reloads the accruals.
		/// </summary>
		public override void OnActivityResult(int requestCode, Result resultCode, global::Android.Content.Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode == Result.Ok)
			{
				RefreshAccruals();
			}
		}

		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);

			mActivity = activity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Helper.ActionWrapper(mActivity, delegate
			{
				var ignored = base.OnCreateView(inflater, container, savedInstanceState);

				mView = inflater.Inflate(Resource.Layout.employee_time_off, container, false);

				// The left-menu selection is changed only when the activity's current fragment
				// label is not "TIME OFF".
				if (!((EmMainActivity)mActivity).selectedFragment.Equals("TIME OFF"))
				{
					Helper.ChangeLeftMenuSelection("TIME OFF", ((EmMainActivity)mActivity).adapter.listViews);
				}

				refreshProgress = mView.FindViewById<ImageView>(Resource.Id.refreshImage);
				btnSync = mView.FindViewById<Button>(Resource.Id.btnSync);

				TextView lblPlSick = mView.FindViewById<TextView>(Resource.Id.lblPlSick);
				TextView lblPlSickDescription = mView.FindViewById<TextView>(Resource.Id.lblPlSickDescription);

				emptyState1 = mView.FindViewById<TextView>(Resource.Id.emptyState1);
				emptyState2 = mView.FindViewById<TextView> (Resource.Id.emptyState2);

				emptyStateLL = mView.FindViewById<LinearLayout>(Resource.Id.emptyState);
				balancesLL = mView.FindViewById<LinearLayout> (Resource.Id.employeeAccruals);

				lblPlSick.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
				lblPlSickDescription.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

				emptyState1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
				emptyState2.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

				// The animation is started here, and the image showing it is later passed to the
				// sync task through refreshProgress.
				progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(mActivity, Resource.Drawable.loading_animation);
				refreshProgress.SetImageDrawable(progressAnimationDrawable);
				progressAnimationDrawable.Start();

				// The presenter must exist before LoadView, which polls it from a background
				// thread.
				_presenter = new AccrualsPresenter(this);
				_presenter.OnInitilizePreseneter();

				// The dialog is shown before the sync starts, and RefreshAccruals passes it to
				// AccrualsSyncTask.
				progressDialog = new CustomProgressDialog(mActivity, "Loading...");
				progressDialog.Show();

				LoadView();

				//Fetching New accruals when Mobile Loads.
				RefreshAccruals();

				Button btnMenu = mView.FindViewById<Button>(Resource.Id.btnMenu);
				btnMenu.Click += (object sender, EventArgs e) =>
				{
					// Each button hands its action to Helper.Debounce with an interval argument of
					// 350.
					Helper.Debounce(delegate
					{
						((EmMainActivity)Activity).OpenSideMenu();
					}, 350);
				};

				btnSync.Click += delegate
				{
					Helper.Debounce(() => RefreshAccruals(), 350);
				};

				Button btnViewOverDue = mView.FindViewById<Button>(Resource.Id.btnViewOverDue);
				btnViewOverDue.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

				btnViewOverDue.Click += delegate
				{
					Helper.Debounce(delegate
					{
						Intent intent = new Intent();
						intent.SetClass(mActivity, typeof(TimeOffListActivity));
						intent.PutExtra("Id", 0);

						StartActivityForResult(intent, 0);
					}, 350);
				};

				Button btnAdd = mView.FindViewById<Button>(Resource.Id.btnAdd);
				btnAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

				btnAdd.Click += delegate
				{
					Helper.Debounce(delegate
					{
						Intent intent = new Intent();
						intent.SetClass(mActivity, typeof(TimeOffAddActivity));

						StartActivityForResult(intent, 0);
					}, 350);
				};

				ListView listView = mView.FindViewById<ListView>(Resource.Id.employeeAccrualsListView);
				listView.Focusable = false;
			});

			return mView;
		}

		public void LoadView()
		{
			if (mActivity != null)
			{
				System.Threading.ThreadPool.QueueUserWorkItem(delegate {

					Helper.ActionWrapper(mActivity, delegate
					{
						// The worker calls Updated() again and again with no delay, and only moves
						// on once it returns true.
						bool IsLoaded = _presenter.Updated();

						while (!IsLoaded)
						{
							if (_presenter.Updated())
							{
								IsLoaded = true;
							}
						}

						if (mActivity != null)
						{
							// Views can only be touched on the UI thread, so list binding and
							// visibility changes are posted through RunOnUiThread.
							mActivity.RunOnUiThread(delegate
							{
								ListView listView = mView.FindViewById<ListView>(Resource.Id.employeeAccrualsListView);
								int height = 0;

								List<EmployeeAccrual> accruals = _presenter.GetAccrualsList();
								TimeOffDataAdapter adapter = new TimeOffDataAdapter(mActivity, accruals);
								listView.Adapter = adapter;
								if (accruals.Count == 0 || accruals == null)
								{
									balancesLL.Visibility = ViewStates.Gone;
									emptyStateLL.Visibility = ViewStates.Visible;
								}
								else
								{
									balancesLL.Visibility = ViewStates.Visible;
									emptyStateLL.Visibility = ViewStates.Gone;

									// Only the first row is built and measured, and its height
									// stands in for every row. Measure(0, 0) passes unspecified
									// measure specs, so the row reports its natural height.
									View item = adapter.GetView(0, null, listView);

									if (item != null)
									{
										try
										{
											item.Measure(0, 0);
											height += item.MeasuredHeight;
										}
										catch (Exception e)
										{
											// If measuring throws, the exception is saved under
											// this tag and height stays 0 when the list height is
											// computed.
											DataContext.SaveException<Exception>("TimeOffHoursAdapter.LoadView", e);
										}
									}

									// For example, 3 accruals and a first row measured at 120 px
									// are passed with the divider height to
									// GetListHeightReMastered, which gives the list's fixed
									// height.
									listView.LayoutParameters.Height = Helper.GetListHeightReMastered(accruals.Count, 0, height, listView.DividerHeight);
								}
							});
						}
					});
				});
			}
		}

		public void RefreshAccruals()
		{
			// Every call builds a new task from the current progress image, dialog and sync
			// button, with this fragment as the ITimeOffAsyncResponse. The credentials and user
			// type from GlobalContext are the task's arguments.
			accrualTask = new AccrualsSyncTask(mActivity, refreshProgress, progressDialog, btnSync, this);
			accrualTask.Execute(
				GlobalContext.UserName, 
				GlobalContext.Password, 
				GlobalContext.UserType
			);
		}
	}
}
