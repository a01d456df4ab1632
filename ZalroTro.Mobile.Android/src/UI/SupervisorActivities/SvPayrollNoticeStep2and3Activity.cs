/*
 * Runs steps 2 and 3 of the payroll tax notice form on one screen, switching between two layouts
 * instead of opening a new activity. The notice arrives as JSON in the "tax" intent extra. The two
 * picker fields load agency types and tax codes off the UI thread, then show a selection dialog on
 * it. Submitting fills in the remaining notice fields, uploads the image held in
 * SvPayrollNoticeStep1Activity's static bitmapData, stores the returned id as FileID, and then
 * posts the notice with Success and Failed callbacks. Cancel and a confirmed success both return
 * to step 1 with ClearTop and set its static clear marker.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.Content.Res;
using Android.Graphics;
using Android.Views;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
	[Activity(Label = "SvPayrollNoticeStep1and2Activity",
			  Theme = "@android:style/Theme.NoTitleBar",
			  ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class SvPayrollNoticeStep2and3Activity : Activity
	{
		#region Fields

		private Button cancelButton;
		private Button backButton;
		private Button continueAndSubmitButton;

		private TextView addInformationTV;
		private TextView agencyTypeTV;
		private TextView taxCodeTV;
		private TextView communicationTV;
		private TextView contactEmailTV;
		private TextView noteTV;

		private TextView headerTV;

		private EditText agencyTypeValueET;
		private EditText taxCodeValueET;
		private EditText contactEmailValueET;
		private EditText noteValueET;

		private LinearLayout step2LL;
		private LinearLayout step3LL;

		/// <summary>
		/// Deserialized once in OnCreate and handed to the picker dialogs. SetupTaxNoticeValues
		/// fills it in just before posting, and a retry posts the same instance again.
		/// </summary>
		private DivisionTaxNotice taxNotice;

		/// <summary>
		/// A new dialog is created on each SubmitNotice call and dismissed on the UI thread by
		/// either Success or Failed.
		/// </summary>
		private CustomProgressDialog _progressDialog;
		private byte[] bitmapData;

		#endregion

		/// <summary>
		/// Start and finish logging are turned off, so only what CatchAndLog reports about the
		/// wrapped calls is logged.
		/// </summary>
		private static readonly CatchLogger logger = new CatchLogger(nameof(SvPayrollNoticeStep2and3Activity)) { LogStart = false, LogFinish = false };

		#region Classic

		protected override void OnCreate(Bundle savedInstanceState)
		{
			logger.CatchAndLog("OnCreateView",
				() =>
				{
					base.OnCreate(savedInstanceState);
					SetContentView(Resource.Layout.Supervisor_PayrollStep2And3);

					taxNotice = JsonConvert.DeserializeObject<DivisionTaxNotice>(Intent.GetStringExtra("tax"));
					bitmapData = Intent.GetByteArrayExtra("image");
				});

			// Order matters here: SetupActions and SetupFonts use the view fields that SetupLayout
			// assigns. Each step gets its own CatchAndLog call.
			logger.CatchAndLog(nameof(SetupLayout), SetupLayout);
			logger.CatchAndLog(nameof(SetupActions), SetupActions);
			logger.CatchAndLog(nameof(SetupFonts), SetupFonts);
		}

		private void SetupLayout()
		{
			headerTV = FindViewById<TextView>(Resource.Id.headerTV);

			cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
			backButton = FindViewById<Button>(Resource.Id.backButton);
			continueAndSubmitButton = FindViewById<Button>(Resource.Id.continueAndSubmitButton);

			addInformationTV = FindViewById<TextView>(Resource.Id.addInformationTV);
			agencyTypeTV = FindViewById<TextView>(Resource.Id.agencyTypeTV);
			taxCodeTV = FindViewById<TextView>(Resource.Id.taxCodeTV);
			communicationTV = FindViewById<TextView>(Resource.Id.communicationTV);
			contactEmailTV = FindViewById<TextView>(Resource.Id.contactEmailTV);
			noteTV = FindViewById<TextView>(Resource.Id.noteTV);

			agencyTypeValueET = FindViewById<EditText>(Resource.Id.agencyTypeValueET);
			taxCodeValueET = FindViewById<EditText>(Resource.Id.taxCodeValueET);
			contactEmailValueET = FindViewById<EditText>(Resource.Id.contactEmailValueET);
			noteValueET = FindViewById<EditText>(Resource.Id.noteValueET);
			step2LL = FindViewById<LinearLayout>(Resource.Id.step2LL);
			step3LL = FindViewById<LinearLayout>(Resource.Id.step3LL);

			Drawable img = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.ic_down_arrow, null);
			// The arrow is drawn smaller than its intrinsic size, so a 64x48 drawable becomes
			// 24x23. SetCompoundDrawables needs bounds set first, and this one drawable is shared
			// by both picker fields.
			img.SetBounds(0, 0, img.IntrinsicWidth - 40, img.IntrinsicHeight - 25);

			agencyTypeValueET.SetCompoundDrawables(null, null, img, null);
			taxCodeValueET.SetCompoundDrawables(null, null, img, null);
		}

		private void SetupFonts()
		{
			headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

			cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			continueAndSubmitButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

			addInformationTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			agencyTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			taxCodeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			communicationTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			contactEmailTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			noteTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

			agencyTypeValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			taxCodeValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			contactEmailValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			noteValueET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
		}

		private void SetupActions()
		{
			cancelButton.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					Intent intent = new Intent(this, typeof(SvPayrollNoticeStep1Activity));
					intent.AddFlags(ActivityFlags.ClearTop);
					SvPayrollNoticeStep1Activity.clear = "ClearActivity";
					StartActivity(intent);
				});
			};

			continueAndSubmitButton.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					// One button does two jobs. On step 2 it moves to step 3 and is relabelled
					// "Submit"; on step 3 it submits.
					if (step2LL.Visibility == ViewStates.Visible)
					{
						step2LL.Visibility = ViewStates.Gone;
						step3LL.Visibility = ViewStates.Visible;
						continueAndSubmitButton.Text = "Submit";
					}
					else
					{
						SubmitNotice();
					}
				});
			};

			backButton.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					// Back reverses the step switch. From step 2 it closes this activity and
					// returns to the previous one.
					if (step3LL.Visibility == ViewStates.Visible)
					{
						step2LL.Visibility = ViewStates.Visible;
						step3LL.Visibility = ViewStates.Gone;
						continueAndSubmitButton.Text = "Continue";
					}
					else
					{
						Finish();
					}
				});
			};

			agencyTypeValueET.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					// The await runs on a thread-pool thread so the request does not block the UI.
					// The dialog must be built on the UI thread, hence RunOnUiThread. A failed
					// fetch is only logged and the user sees nothing.
					System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
					{
						try
						{
						var results = await TaxNoticeTask.GetAgencyTypes();
						RunOnUiThread(() =>
						{
							// Declared before construction so the close callback can refer to the
							// dialog itself.
							AgencyTypeAndTaxCodesDialog dialog = null;

							// Agency types go in the fifth argument and the tax-code list is null;
							// the tax-code handler below swaps these.
							dialog = new AgencyTypeAndTaxCodesDialog(this, agencyTypeValueET, taxNotice, () =>
							{
								dialog.Close();
							}, results, null);

							dialog.Show();
						});
						}
						catch (Exception ex)
						{
							global::Android.Util.Log.Error(nameof(SvPayrollNoticeStep2and3Activity), ex.ToString());
						}
					});
				});
			};

			taxCodeValueET.Click += (a, b) =>
			{
				Helper.Debounce(() =>
				{
					System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
					{
						try
						{
						// Same flow as the agency picker, but loading tax codes.
						var results = await TaxNoticeTask.GetTaxCodes();
						RunOnUiThread(() =>
						{
							AgencyTypeAndTaxCodesDialog dialog = null;

							dialog = new AgencyTypeAndTaxCodesDialog(this, taxCodeValueET, taxNotice, () =>
							{
								dialog.Close();
							}, null, results);

							dialog.Show();
						});
						}
						catch (Exception ex)
						{
							global::Android.Util.Log.Error(nameof(SvPayrollNoticeStep2and3Activity), ex.ToString());
						}
					});
				});
			};
		}

		#endregion

		private void SubmitNotice()
		{
			// Fields are filled before the upload starts, so a retry from Failed refreshes the
			// text and timestamps.
			SetupTaxNoticeValues();

			_progressDialog = new CustomProgressDialog(this, "Submiting Tax Notice In Progress...");
			_progressDialog.Show();

			// The upload bytes come from step 1's static field, paired with the notice's file
			// extension.
			TupleOfByteOfAndString tuple = new TupleOfByteOfAndString
			{
				Item1 = SvPayrollNoticeStep1Activity.bitmapData,
				Item2 = taxNotice.FileExtention
			};


			System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
			{
				try
				{
					// The calls are sequential: the upload must finish first because its result
					// becomes FileID on the notice. An exception in either call triggers Failed.
					// PostTaxNotice also receives Success and Failed to call itself.
					var postImg = await TaxNoticeTask.PostFormAsync(tuple);
					taxNotice.FileID = postImg.ToString();
					var results = await TaxNoticeTask.PostTaxNotice(taxNotice, Success, Failed);
				}
				catch (Exception ex)
				{
					global::Android.Util.Log.Error(nameof(SvPayrollNoticeStep2and3Activity), ex.ToString());
					Failed();
				}
			});
		}

		private void Failed()
		{
			RunOnUiThread(() =>
			{
				this.SafelyDismissDialog(_progressDialog);

				CustomMessageBox overlay = null;
				// "Yes" calls SubmitNotice again, which refills the fields, shows a new progress
				// dialog and uploads the image again. "No" only closes the box and leaves the user
				// on step 3.
				overlay = new CustomMessageBox(this, "Error", "Unfortunately there was a server communication error while deleting your request, would you like to try again?", CustomMessageBox.MessageType.Error, true,
									cancelButtonText: "No", okButtonText: "Yes",
									cancelEvent: () =>
									{
										overlay.Close();
									},
									okEvent: () =>
									{
										overlay.Close();
										SubmitNotice();
									});
				overlay.Show();
			});
		}

		private void Success()
		{
			RunOnUiThread(() =>
			{
				this.SafelyDismissDialog(_progressDialog);

				CustomMessageBox overlay = null;
				// The fifth argument is false and the cancel text is empty, unlike the error box,
				// which passes true with a "No" button.
				overlay = new CustomMessageBox(this, "Notice Submitted", "Your notice has been submitted.A team designated for this notice type will review it, and will get back to you within a timely manner.", CustomMessageBox.MessageType.Success, false,
									cancelButtonText: "", okButtonText: "OK",
									cancelEvent: () =>
									{
										overlay.Close();
									},
									okEvent: () =>
									{
										overlay.Close();

										// ClearTop brings the existing step 1 activity forward and
										// closes this one. The static clear marker is set before
										// starting it.
										Intent intent = new Intent(this, typeof(SvPayrollNoticeStep1Activity));
										intent.AddFlags(ActivityFlags.ClearTop);
										SvPayrollNoticeStep1Activity.clear = "ClearActivity";
										StartActivity(intent);
									});
				overlay.Show();
			});
		}

		private void SetupTaxNoticeValues()
		{
			// Identity and status are reset to fixed values: DivisionID 0, DivisionTaxNoticeID -1
			// and Status 0. The modified and received times come from two separate Now calls, so
			// they can differ slightly.
			taxNotice.DivisionID = 0;
			taxNotice.DivisionTaxNoticeID = -1;
			// The email and notes are copied as typed, including empty text; nothing here
			// validates them.
			taxNotice.EmailComunication = contactEmailValueET.Text;
			taxNotice.ModifiedTime = DateTimeOffset.Now;
			taxNotice.RecivedAt = DateTimeOffset.Now;
			taxNotice.Notes = noteValueET.Text;
			taxNotice.Status = 0;
		}
	}
}
