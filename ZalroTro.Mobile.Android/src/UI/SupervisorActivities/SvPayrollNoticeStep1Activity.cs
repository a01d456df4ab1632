/*
 * Runs the first step of adding a payroll tax notice: the user picks a notice type, quarter and
 * year from dialogs and attaches one file, either a camera photo or a document or image from the
 * system chooser. OnCreate builds a fresh DivisionTaxNotice and wires up the views, fonts and
 * handlers. OnActivityResult sorts the returned photo or file, fills the item's file name and
 * extension, stores the bytes in the static bitmapData, and swaps the chooser tiles for a preview.
 * Continue copies the quarter and year into the item and starts the next step with the item as
 * JSON. OnDestroy drops bitmapData, and OnResume finishes this screen once the static clear value
 * is set.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Gms.Common;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WebService;
using File = Java.IO.File;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
	[Activity(Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait,
		Label = "SvPayrollNoticeStep1Activity")]
	public class SvPayrollNoticeStep1Activity : Activity
	{
		#region Instance Members

		/// <summary>
		/// Request codes passed to StartActivityForResult. OnActivityResult tells the camera result
		/// (2) from the chooser result (3) by them and ignores any other code.
		/// </summary>
		private const int CAPTURE_PHOTO = 2;
		private const int UPLOAD_PHOTO = 3;

		private Button cancelButton, backButton, continueButton;
		private TextView headerTV, addTaxNoticeTV, addTaxNoticeParagraphTV, uploadTaxTV, takePhotoTV, uploadFileTV;
		private TextView noticeTypeTV, quarterTV, yearTV, fileNameTV;
		private TextView noticeTypeValueTV;
		private LinearLayout noticeTypeValueLL, quarterValueLL, yearValueLL;
		private EditText quarterValueET, yearValueET;
		private RelativeLayout uploadFileRL, takePhotoRL, selectedFileRL;
		private ImageView selectedFileIV;
		private ImageButton deleteIB;

		/// <summary>
		/// The notice being built, with a new one made in each OnCreate. File name and extension
		/// are set in OnActivityResult, quarter and year on Continue, and the whole object is
		/// handed on as JSON.
		/// </summary>
		private DivisionTaxNotice item;

		/// <summary>
		/// Bytes of the attached file: PNG for photos and images, or the raw file for documents. It
		/// is public and static, shared by every instance, and is not part of the intent JSON.
		/// OnDestroy sets it to null.
		/// </summary>
		public static byte[] bitmapData;
		/// <summary>
		/// Read in OnResume, where any non-empty value makes the resumed instance finish itself.
		/// </summary>
		public static string clear;

		#endregion

		#region Lifecycle

		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Each setup step goes to the logger separately with its own step number, so a log
			// entry shows which stage of creation it came from. SetupLayout must run before
			// SetupActions and SetupFonts, which use the view fields it fills.
			logger.CatchAndLog(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(OnCreateView), new { savedInstanceState = savedInstanceState?.Serializable(), step = 1 }, () =>
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.activity_sv_payrollnotices_step1);
				item = new DivisionTaxNotice();
			});

			logger.CatchAndLog(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(SetupLayout), new { savedInstanceState = savedInstanceState?.Serializable(), step = 2 }, SetupLayout);
			logger.CatchAndLog(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(SetupActions), new { savedInstanceState = savedInstanceState?.Serializable(), step = 3 }, SetupActions);
			logger.CatchAndLog(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(SetupFonts), new { savedInstanceState = savedInstanceState?.Serializable(), step = 4 }, SetupFonts);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// we finish the activity if the clear string is not empty
			if (!string.IsNullOrEmpty(clear))
			{
				// The value is reset before Finish so it acts once; otherwise a later instance
				// would also close as soon as it resumed.
				clear = "";
				Finish();
				// force the activity to reload
				SvPayrollNoticesFragment.force = true;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// clear the image data to save some space
			bitmapData = null;
		}

		/// <summary>
		/// Handles both photo sources. A result that is not OK, such as a cancelled camera or
		/// chooser, changes nothing. A successful pick shows the preview tile, hides both chooser
		/// tiles and enables Continue; a rejected file leaves the tiles and Continue as they were.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode == Result.Ok)
			{
				if (requestCode == CAPTURE_PHOTO || requestCode == UPLOAD_PHOTO)
				{
					Bitmap bitmap = null;
					int photoOrientation = 0;
					global::Android.Net.Uri imageUri = null;

					if (requestCode == CAPTURE_PHOTO)
					{
						// tempFileName is empty when no output file was set up, and OpenCamera
						// leaves out the output file on the checked device, so in both cases only
						// the small bitmap in the result extras is available. On API 24 and up
						// GetOutputMediaFileUri fills tempFileName, so unless the device check
						// matches, the else branch reads the full photo from disk.
						if (string.IsNullOrWhiteSpace(tempFileName) || DeviceHelper.IsGalaxyS4AndRunningLollipop())
						{
							// Image is sometimes small and low quality
							// It's done differently here instead of using the tempfile
							bitmap = (Bitmap)data.Extras.Get("data");

							// delete the image that was auto-saved to the phones memory
							string[] projection =
							{MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.BucketDisplayName, MediaStore.Images.Media.InterfaceConsts.DateTaken, MediaStore.Images.Media.InterfaceConsts.MimeType};
							// The newest row taken since OpenCamera is taken to be the photo the
							// camera just saved; older photos are never touched. Column 1 is the
							// file path because of the projection order above.
							ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, projection, MediaStore.Images.Media.InterfaceConsts.DateTaken + " >= ?", new[] { cameraOpenedMillis.ToString() }, MediaStore.Images.Media.InterfaceConsts.DateTaken + " DESC");
							// When no row is at least as new as cameraOpenedMillis, nothing is
							// removed. The MediaStore row is removed only after its file is found
							// on disk.
							if (cursor.MoveToFirst())
							{
								string fullPath = cursor.GetString(1);
								File file = new File(fullPath);
								if (file.Exists())
								{
									file.Delete();
									try
									{
										// A failure to remove the row is recorded and does not
										// stop the photo from being shown.
										long id = cursor.GetLong(cursor.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Id));
										global::Android.Net.Uri uri2delete = ContentUris.WithAppendedId(MediaStore.Images.Media.ExternalContentUri, id);
										ContentResolver.Delete(uri2delete, null, null);
									}
									catch (Exception ex)
									{
										DataContext.SaveException(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(OnActivityResult), ex);
									}
								}
							}
						}
						else
						{
							// For example, a path ending in /zalrotrophoto123.png gives FileName
							// zalrotrophoto123.
							File fileFromTemp = new File(tempFileName);
							imageUri = global::Android.Net.Uri.FromFile(fileFromTemp);
							// FileName is the file's name without its extension. FileExtention keeps the
							// dot from the last one, e.g. ".png". The upload path below stores it
							// without a dot.
							item.FileName = System.IO.Path.GetFileNameWithoutExtension(tempFileName);
							item.FileExtention = tempFileName.Substring(tempFileName.LastIndexOf("."));
							bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, imageUri);
							// For a file URI this reads the EXIF tag of the saved photo.
							photoOrientation = RotationForImage(this, imageUri);
						}


						// SetImage fills bitmapData from the full bitmap and shows a preview 200
						// pixels wide.
						SetImage(bitmap);
						// set visibility
						selectedFileRL.Visibility = ViewStates.Visible;
						takePhotoRL.Visibility = ViewStates.Gone;
						uploadFileRL.Visibility = ViewStates.Gone;
						// enable continue button
						continueButton.Enabled = true;
						continueButton.Alpha = 1;
					}
					else   // REQUEST_FILE
					{
						// The chooser returns a URI from a content provider. Its DisplayName
						// column is the name the user sees, and it is used here only to split the
						// name from the extension.
						ICursor cursor = ContentResolver.Query(data.Data, null, null, null);
						string filename = "";
						cursor.MoveToFirst();
						filename = cursor.GetString(cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.DisplayName));
						cursor.Close();

						// check if file name has no dots, or has the correct format
						int lastDot = filename.LastIndexOf('.');
						// Splits at the last dot only, so a name with several dots keeps
						// everything but the last part in FileName. A name with no dot gives a
						// one-element array.
						var fileSplit = lastDot >= 0 ? new[] { filename.Substring(0, lastDot), filename.Substring(lastDot + 1) } : new[] { filename };
						item.FileName = fileSplit[0];
						// The extension is the text after the last dot, e.g.
						// "my.scan.pdf" gives "pdf". A name with no dot shows an error and returns,
						// leaving the chosen file unset.
						if (fileSplit.Length > 1)
							item.FileExtention = fileSplit[1];
						else
						{
							CustomMessageBox messagebox = null;
							messagebox = new CustomMessageBox(
								this,
								"Error",
								"Please verify that your document specifies the format or extension.",
								CustomMessageBox.MessageType.Error,
								false,
								true,
								false,
								null,
								"Ok",
								true,
								null,
								() =>
								{
									messagebox.Close();
								}
							);
							messagebox.Show();
							return;
						}


						photoOrientation = RotationForImage(this, data.Data);
						// if pdf file or image
						if (fileSplit[1].ToLower() == "pdf" || fileSplit[1].ToLower() == "csv" || fileSplit[1].ToLower() == "xlsx" || fileSplit[1].ToLower() == "txt" || fileSplit[1].ToLower().Contains("doc"))
						{
							// Documents are kept exactly as the provider returns them. The
							// extension test ignores case, and any extension containing doc, such
							// as doc or docx, counts. A generic document icon stands in for a
							// preview.
							bitmapData = AndroidUriToByteArray(data.Data);
							selectedFileIV.SetImageResource(Resource.Drawable.fc_doc_icon);
							selectedFileIV.SetScaleType(ImageView.ScaleType.FitCenter);
							// set visibility
							selectedFileRL.Visibility = ViewStates.Visible;
							takePhotoRL.Visibility = ViewStates.Gone;
							uploadFileRL.Visibility = ViewStates.Gone;
							// enable continue button
							continueButton.Enabled = true;
							continueButton.Alpha = 1;
						}
						else if (fileSplit[1].ToLower() == "png" || fileSplit[1].ToLower() == "jpg" || fileSplit[1].ToLower() == "jpeg" || fileSplit[1].ToLower() == "bmp")
						{
							// Images are decoded and passed through SetImage, so bitmapData holds
							// a PNG re-encoding scaled to the screen, not the original file bytes.
							// The stored extension still names the original type.
							bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, data.Data);
							SetImage(bitmap);
							// set visibility
							selectedFileRL.Visibility = ViewStates.Visible;
							takePhotoRL.Visibility = ViewStates.Gone;
							uploadFileRL.Visibility = ViewStates.Gone;
							// enable continue button
							continueButton.Enabled = true;
							continueButton.Alpha = 1;
						}
						else
						{
							// Any other extension gets an error box, and the tiles and Continue
							// button stay as they were.
							CustomMessageBox messagebox = null;
							messagebox = new CustomMessageBox(
								this,
								"Error",
								"Please select a pdf or image to upload",
								CustomMessageBox.MessageType.Error,
								false,
								true,
								false,
								null,
								"Ok",
								true,
								null,
								() =>
								{
									messagebox.Close();
								}
							);
							messagebox.Show();
						}
					}

					// delete temp file after we use it (only if our device is not in the list of devices with problems)
					if (requestCode == CAPTURE_PHOTO && imageUri != null &&
						!DeviceHelper.IsGalaxyS4AndRunningLollipop())
						System.IO.File.Delete(imageUri.Path);
				}
			}
		}

		/// <summary>
		/// Copies the whole stream into memory in 1024-byte reads until Read returns 0. For
		/// example, a 2500-byte file is read as 1024, 1024 and 452 bytes. The result holds the full
		/// file, however large.
		/// </summary>
		private byte[] AndroidUriToByteArray(global::Android.Net.Uri uri)
		{

			System.IO.Stream stream = ContentResolver.OpenInputStream(uri);
			MemoryStream memoryStream = new MemoryStream();

			byte[] buffer = new byte[1024];
			int len = int.MaxValue;
			while ((len = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				memoryStream.Write(buffer, 0, len);
			}
			// Convert back to a byte array
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Order matters here. The thumbnail and bitmapData are both made from _bitmap before
		/// Recycle frees its pixels, and after that only the thumbnail is used. The caller's bitmap
		/// must not be used after this call.
		/// </summary>
		private void SetImage(Bitmap _bitmap)
		{
			// thumbnail is for rotation
			var thumbnail = CreateThumbnail(_bitmap, 200);
			// set the byta array for sending it to the web service
			bitmapData = PhotoBitmapToByteArray(_bitmap);

			// clear the old bit map
			if (_bitmap != null && !_bitmap.IsRecycled)
			{
				_bitmap.Recycle();
				_bitmap.Dispose();
				_bitmap = null;
				GC.Collect();
			}

			// RunOnUiThread runs the action at once when the caller is already on the UI thread.
			RunOnUiThread(() =>
			{
				selectedFileIV.SetImageBitmap(thumbnail);
				selectedFileIV.SetScaleType(ImageView.ScaleType.CenterCrop);
			});
		}

		/// <summary>
		/// Scales the bitmap to fit the size of the default display, then encodes it as PNG. PNG is
		/// lossless, so the quality argument of 100 has no effect.
		/// </summary>
		private byte[] PhotoBitmapToByteArray(Bitmap _bitmap)
		{
			// get device size
			Display display = this.WindowManager.DefaultDisplay;
			Point size = new Point();
			display.GetSize(size);
			int width = size.X;
			int height = size.Y;
			Bitmap thumnailNormal = ImageHelper.CreateScaledBitmap(_bitmap, height, width, ImageHelper.ScalingLogic.FIT);

			byte[] bitmap;
			using (var stream = new MemoryStream())
			{
				thumnailNormal.Compress(Bitmap.CompressFormat.Png, 100, stream);
				bitmap = stream.ToArray();
			}
			return bitmap;

		}

		/// <summary>
		/// Gives the target box the screen's aspect ratio. On a 1080 by 1920 display with width
		/// 200, the height is 1920 * 200 / 1080 = 355 after integer division. FIT scaling then
		/// places the bitmap within that box.
		/// </summary>
		private Bitmap CreateThumbnail(Bitmap bitmap, int width)
		{
			Display display = this.WindowManager.DefaultDisplay;
			Point size = new Point();
			display.GetSize(size);
			int height = size.Y * width / size.X;
			return ImageHelper.CreateScaledBitmap(bitmap, height, width, ImageHelper.ScalingLogic.FIT);
		}

		/// <summary>
		/// Maps the EXIF orientation tag to degrees: 6 gives 90, 3 gives 180 and 8 gives 270. Every
		/// other value, mirrored ones included, gives 0.
		/// </summary>
		private static float ExifOrientationToDegrees(int exifOrientation)
		{
			if (exifOrientation == 6)
			{
				return 90;
			}
			else if (exifOrientation == 3)
			{
				return 180;
			}
			else if (exifOrientation == 8)
			{
				return 270;
			}
			return 0;
		}

		/// <summary>
		/// Looks up every view once. SetupActions and SetupFonts depend on these fields being
		/// filled first.
		/// </summary>
		private void SetupLayout()
		{
			// Buttons
			cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
			backButton = FindViewById<Button>(Resource.Id.backButton);
			continueButton = FindViewById<Button>(Resource.Id.continueButton);
			// headers
			headerTV = FindViewById<TextView>(Resource.Id.headerTV);
			addTaxNoticeTV = FindViewById<TextView>(Resource.Id.addTaxNoticeTV);
			addTaxNoticeParagraphTV = FindViewById<TextView>(Resource.Id.addTaxNoticeParagraphTV);
			uploadTaxTV = FindViewById<TextView>(Resource.Id.uploadTaxTV);
			takePhotoTV = FindViewById<TextView>(Resource.Id.takePhotoTV);
			uploadFileTV = FindViewById<TextView>(Resource.Id.uploadFileTV);
			noticeTypeTV = FindViewById<TextView>(Resource.Id.noticeTypeTV);
			quarterTV = FindViewById<TextView>(Resource.Id.quarterTV);
			yearTV = FindViewById<TextView>(Resource.Id.yearTV);
			fileNameTV = FindViewById<TextView>(Resource.Id.fileNameTV);
			// field values
			noticeTypeValueTV = FindViewById<TextView>(Resource.Id.noticeTypeValueTV);
			quarterValueET = FindViewById<EditText>(Resource.Id.quarterValueET);
			yearValueET = FindViewById<EditText>(Resource.Id.yearValueET);
			// file list
			uploadFileRL = FindViewById<RelativeLayout>(Resource.Id.uploadFileRL);
			takePhotoRL = FindViewById<RelativeLayout>(Resource.Id.takePhotoRL);
			selectedFileRL = FindViewById<RelativeLayout>(Resource.Id.selectedFileRL);
			// image view
			deleteIB = FindViewById<ImageButton>(Resource.Id.deleteIB);
			selectedFileIV = FindViewById<ImageView>(Resource.Id.selectedFileIV);
			// linear layouts
			noticeTypeValueLL = FindViewById<LinearLayout>(Resource.Id.noticeTypeValueLL);
			yearValueLL = FindViewById<LinearLayout>(Resource.Id.yearValueLL);
			quarterValueLL = FindViewById<LinearLayout>(Resource.Id.quarterValueLL);

			// Select elements
			var arrowSelect = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.arrow_select, null);
			// SetCompoundDrawables draws with the bounds already on the drawable, so they are set
			// here, 40 and 25 pixels below the intrinsic size. The one drawable object is shared
			// by all three fields.
			arrowSelect.SetBounds(0, 0, (arrowSelect.IntrinsicWidth - 40), (arrowSelect.IntrinsicHeight - 25));

			noticeTypeValueTV.SetCompoundDrawables(null, null, arrowSelect, null);
			quarterValueET.SetCompoundDrawables(null, null, arrowSelect, null);
			yearValueET.SetCompoundDrawables(null, null, arrowSelect, null);
		}

		private void SetupFonts()
		{
			// Buttons
			cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			backButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			// headers
			headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			addTaxNoticeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			addTaxNoticeParagraphTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
			uploadTaxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			takePhotoTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			uploadFileTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			noticeTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			quarterTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			yearTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			// field values
			noticeTypeValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			quarterValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			yearValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
			// text view
			fileNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
		}

		/// <summary>
		/// Most taps are wrapped in Helper.Debounce. The text-view clicks only forward to their
		/// layout's click, so both open the same dialog.
		/// </summary>
		private void SetupActions()
		{
			cancelButton.Click += delegate
			{
				Helper.Debounce(() =>
				{
					this.Finish();
				});
			};

			backButton.Click += delegate
			{
				Helper.Debounce(() =>
				{
					this.Finish();
				});
			};

			continueButton.Click += delegate
			{
				// An empty field or the text Select leaves Quarter or Year null. The quarter text
				// is split on Q, so Q3 becomes an empty string and 3, which gives 3. The year text
				// is converted directly.
				Helper.Debounce(() =>
				{
					// set the quarter to the item
					if (!string.IsNullOrEmpty(quarterValueET.Text) && quarterValueET.Text != "Select")
						item.Quarter = Convert.ToInt32(quarterValueET.Text.Split("Q")[1]);
					else
						item.Quarter = null;
					// set the year to the item
					if (!string.IsNullOrEmpty(yearValueET.Text) && yearValueET.Text != "Select")
						item.Year = Convert.ToInt32(yearValueET.Text);
					else
						item.Year = null;

					Log.Debug("TryContinueButtonIntent", "Creating Intent");
					Intent taxIntent = new Intent();
					// Only the item travels in the intent, as JSON; the file bytes stay in the
					// static bitmapData.
					taxIntent.PutExtra("tax", item.ToJson());
					taxIntent.SetClass(this, typeof(SvPayrollNoticeStep2and3Activity));
					StartActivity(taxIntent);
				});
			};

			noticeTypeValueTV.Click += delegate
			{
				noticeTypeValueLL.PerformClick();
			};

			noticeTypeValueLL.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// The notice types come from a background task, so the fetch runs on a pool
					// thread, and ConfigureAwait(false) keeps the continuation off the UI thread.
					// The dialog is then built back on the UI thread and receives item and the
					// text view.
					ThreadPool.QueueUserWorkItem(async _ =>
					{
						List<Enumish> results = await TaxNoticeTask.GetTaxNoticeType().ConfigureAwait(false);
						RunOnUiThread(() =>
						{
							NoticeTypeCustomDialog dialog = null;
							dialog = new NoticeTypeCustomDialog(this, results, noticeTypeValueTV, item, () =>
							{
								dialog.Close();
							});
							dialog.Show();
						});
					});
				});
			};

			// Touch fires for every motion event, so QuarterTouchEvent opens the dialog only on
			// Down, and one tap gives one dialog. Taps on quarterValueLL open the same dialog
			// through CreateDialog.
			quarterValueET.Touch += QuarterTouchEvent;

			quarterValueLL.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// we create de dialog
					CreateDialog();
				});

			};

			yearValueET.Click += delegate
			{
				yearValueLL.PerformClick();
			};

			yearValueLL.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// The year list uses the server's date, not the device clock: the server year
					// Y comes first, then Y-1 down to Y-4, five entries in all.
					MyTimeCardService tmService = new MyTimeCardService();
					DateTime tempYear = tmService.GetServerDateTime();
					List<string> yearsList = new List<string>();

					yearsList.Add(tempYear.Year.ToString());
					for (int i = 0; i < 4; i++)
					{
						tempYear = tempYear.AddYears(-1);
						yearsList.Add(tempYear.Year.ToString());
					}

					// we create the custom dialog
					TallScreenOverlay dialog = null;
					// The overlay is given yearValueET, whose text the Continue handler later
					// converts to the year.
					dialog = new TallScreenOverlay(this, () =>
					{
						dialog.Close();
					}, yearsList.ToArray(), yearValueET, "Select Year");
					dialog.Show();

				});
			};

			uploadFileRL.Click += delegate
			{
				Helper.Debounce(() =>
				{
					// open file chooser of type image
					Intent intent = new Intent();
					// Any MIME type is offered; OnActivityResult filters by file extension
					// instead.
					intent.SetType("*/*");
					intent.SetAction(Intent.ActionGetContent);
					StartActivityForResult(Intent.CreateChooser(intent, "Select Photo"), UPLOAD_PHOTO);
				});
			};

			takePhotoRL.Click += delegate
			{
				Helper.Debounce(() =>
				{
					OpenCamera();
				});
			};

			deleteIB.Click += delegate
			{
				// Continue stays disabled until a new file is chosen, which enables it again in
				// OnActivityResult.
				Helper.Debounce(() =>
				{
					// hide de container with the image and file title and remove the image from the image view
					selectedFileRL.Visibility = ViewStates.Gone;
					// show take photo and uplad file containers, and disable them
					takePhotoRL.Visibility = ViewStates.Visible;
					uploadFileRL.Visibility = ViewStates.Visible;
					selectedFileIV.SetImageBitmap(null);
					// disable the button
					continueButton.Enabled = false;
					continueButton.Alpha = 0.4f;
				});
			};
		}

		private void QuarterTouchEvent(object sender, View.TouchEventArgs e)
		{
			if (e.Event.Action == global::Android.Views.MotionEventActions.Down)
			{
				CreateDialog();
			}
		}

		/// <summary>
		/// Offers Q1 to Q4 for quarterValueET. The Continue handler expects this Q-prefixed form
		/// when it splits the text.
		/// </summary>
		private void CreateDialog()
		{
			string[] quarters = { "Q1", "Q2", "Q3", "Q4" };
			// we create the custom dialog
			TallScreenOverlay dialog = null;
			dialog = new TallScreenOverlay(this, () =>
			{
				dialog.Close();
			}, quarters, quarterValueET, "Select Quarter");
			dialog.Show();
		}

		/// <summary>
		/// cameraOpenedMillis is stamped before the intent starts, so the MediaStore cleanup in
		/// OnActivityResult looks only at photos taken from this moment on. From API 24 the output
		/// goes through a FileProvider content URI, because file URIs cannot be handed to other
		/// apps there. If no camera app resolves, nothing starts. Below API 24 a file URI is used,
		/// and it is left out on the checked device.
		/// </summary>
		private void OpenCamera()
		{
			try
			{
				cameraOpenedMillis = Java.Lang.JavaSystem.CurrentTimeMillis();
				if (DeviceHelper.API24andHigher())
				{
					global::Android.Net.Uri output_file_uri = GetOutputMediaFileUri();
					Intent in2 = new Intent(MediaStore.ActionImageCapture);
					// specify camera facing on the intent first
					in2.PutExtra("android.intent.extras.CAMERA_FACING", 1);
					in2.PutExtra(MediaStore.ExtraOutput, output_file_uri);
					if (in2.ResolveActivity(PackageManager) != null)
					{
						StartActivityForResult(in2, CAPTURE_PHOTO);
					}
				}
				else
				{
					tempFileName = "";
					File tempFile = File.CreateTempFile("zalrotrophoto", ".png", ExternalCacheDir);
					// The temp file is made writable by all so the camera app can write the photo
					// into it.
					tempFile.SetWritable(true, false);
					tempFileName = ExternalCacheDir + "/" + tempFile.Name;

					Intent intent = new Intent(MediaStore.ActionImageCapture);
					intent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
					if (!DeviceHelper.IsGalaxyS4AndRunningLollipop()) // We check if the device is the phone that is causing problems     
						intent.PutExtra(MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(tempFile));

					StartActivityForResult(intent, CAPTURE_PHOTO);
				}
			}
			catch (Exception e)
			{
				// Any failure, such as no camera app being found on older APIs, is recorded and
				// shown as a generic error box.
				DataContext.AddDebugRecord(nameof(OpenCamera), nameof(OpenCamera), new { e });
				// we create and show the custom message box
				CustomMessageBox mesageBox = null;
				mesageBox = new CustomMessageBox(
					this,
					"Error",
					"An error occurred",
					CustomMessageBox.MessageType.Error,
					false,
					true,
					false,
					null,
					"OK",
					false,
					null,
					() =>
					{
						mesageBox.Close();
					}
				);
				mesageBox.Show();
			}

		}

		/// <summary>
		/// Creates a new empty temp PNG in the external cache and records its path in tempFileName
		/// for OnActivityResult. It returns a content URI whose authority is the package name plus
		/// .fileprovider, which must match a provider declared for the app.
		/// </summary>
		private global::Android.Net.Uri GetOutputMediaFileUri()
		{
			File tempFile = File.CreateTempFile("zalrotrophoto", ".png", ExternalCacheDir);
			tempFile.SetWritable(true, false);
			tempFileName = ExternalCacheDir + "/" + tempFile.Name;

			global::Android.Net.Uri fileURI = FileProvider.GetUriForFile(this, global::Android.App.Application.Context.PackageName + ".fileprovider", tempFile);

			return fileURI;
		}

		/// <summary>
		/// Content URIs read the MediaStore orientation column, which already holds degrees. File
		/// URIs read the EXIF tag and convert it. Any other scheme, an empty cursor or an
		/// unreadable file gives 0.
		/// </summary>
		public int RotationForImage(Context context, global::Android.Net.Uri uri)
		{
			if (uri.Scheme.Equals("content"))
			{
				string[] projection = { MediaStore.Images.ImageColumns.Orientation };
				ICursor c = context.ContentResolver.Query(uri, projection, null, null, null);
				if (c.MoveToFirst())
				{
					return c.GetInt(0);
				}
			}
			else if (uri.Scheme.Equals("file"))
			{
				try
				{
					ExifInterface exif = new ExifInterface(uri.Path);
					int rotation = (int)ExifOrientationToDegrees(exif.GetAttributeInt(ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Normal));
					return rotation;
				}
				catch (IOException e)
				{
					DataContext.SaveException(nameof(SvPayrollNoticeStep1Activity) + "." + nameof(RotationForImage), e);
				}
			}
			return 0;
		}

		#endregion
		/// <summary>
		/// Full path of the camera's output file. An empty value makes OnActivityResult use the
		/// small bitmap from the result extras instead.
		/// </summary>
		private string tempFileName = "";
		/// <summary>
		/// When the camera was last opened, in milliseconds since the epoch, as MediaStore's DateTaken;
		/// until it opens in this instance, no photo is that new.
		/// </summary>
		private long cameraOpenedMillis = long.MaxValue;

		#region Web Logging

		/// <summary>
		/// Shared by every instance. Start and finish entries are turned off for the wrapped steps.
		/// </summary>
		private static readonly CatchLogger logger = new CatchLogger(nameof(SvPayrollNoticeStep1Activity))
		{
			LogStart = false,
			LogFinish = false
		};

		#endregion
	}
}
