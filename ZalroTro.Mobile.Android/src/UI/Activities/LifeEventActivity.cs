/*
 * Lets a user fill in and submit a benefits life-event request, either a new one or an existing
 * one passed in as JSON through the intent for editing. OnCreate builds a working request in
 * _benefitRequest, shows a loading dialog and creates the controller; SetupValues later fills the
 * labels, restores any edit values, builds the plan switches and dismisses that dialog. The option
 * screens, the camera and the file chooser report back through OnActivityResult under request
 * codes 0, 2 and 3, which either update a field or append an attachment to _benefitRequest.Files
 * and to the _tempFiles and _tempFileViewsOnAdd maps, both keyed by _tempPosition. Plan switches
 * add or remove entries in the request's BenefitTypes. On submit, LifeEventsValueSetup copies the
 * form into a fresh request, PreCheckValues validates it, and Submit sends it from a thread-pool
 * thread, finishing with Result.Ok on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.BackgroundTasks.Benefits;
using ZalroTro.Mobile.Shared.Controllers;
using ZalroTro.Mobile.Shared.Controllers.Benefits;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources.Values;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using File = Java.IO.File;
using Uri = Android.Net.Uri;
using static ZalroTro.Mobile.Android.UI.Fragments.EmBenefitsFragment;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// Locked to portrait, so turning the device does not recreate the activity and rerun OnCreate,
    /// which would drop the attachments held only in fields.
    /// </summary>
    [Activity(Label = "LifeEventActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LifeEventActivity : Activity, IPresenterView
    {
        /// <summary>
        /// Shared by all instances and used only by OnCreate's CatchAndLog call, with its start and
        /// finish entries switched off.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger("LifeEventActivity") { LogStart = false, LogFinish = false };

        //vars
        Button _backButton;
        /// <summary>
        /// Label views: SetupLayout finds them, SetupFonts styles them and SetupValues sets their
        /// text, so they are null until SetupLayout has run.
        /// </summary>
        TextView _headertext, _lifeEventRequestTitle, _lifeEventInstructionsDescTV, _typeOfQLETV,
            _qleDateTV, _changesToMakeTV, _noteTV, _documents1TV, _documents2TV, _qleUploadTypeTV,
            _takePhotoTV, _uploadFileTV, _plansToChangeTV;
        /// <summary>
        /// Starts the submit flow through SubmitLifeEvent.
        /// </summary>
        ImageButton _submitIB;
        /// <summary>
        /// The type and changes fields act as pickers, and their displayed Description text is
        /// later matched back to an Id in LifeEventsValueSetup, so that text is the only record of
        /// the choice.
        /// </summary>
        EditText _typeOfQLEValueET, _dueDateValueET,
            _changesToMakeValueET, _noteValueET;
        /// <summary>
        /// _plansToChangeLL receives the plan switch rows, _extraFilesLL holds one row per
        /// attachment, and _newLifeEventMsgBoxLL is hidden in edit mode.
        /// </summary>
        LinearLayout _plansToChangeLL, _newLifeEventMsgBoxLL, _extraFilesLL;
        RelativeLayout _takePhotoRL, _uploadFileRL;
        /// <summary>
        /// Supplies the option lists in LifeEventsObject, document descriptions and the edit-mode
        /// file lookups; created last in OnCreate.
        /// </summary>
        private EmLifeEventsController _lifeEvents;
        /// <summary>
        /// Reassigned by Submit, so the success and failure callbacks and the dismiss calls in
        /// SubmitLifeEvent act on whichever dialog was created most recently.
        /// </summary>
        CustomProgressDialog _progressDialog;
        /// <summary>
        /// Read from the intent; it decides which file list PreCheckValues checks, whether Id and
        /// Status are kept, and whether the switches start pre-checked.
        /// </summary>
        private bool _isEdit = false;
        /// <summary>
        /// Working copy of the form: new attachments go into Files, switch changes into
        /// QualifiedLifeEvent.BenefitTypes, and in edit mode QualifiedLifeEvent.Files holds the
        /// existing files; LifeEventsValueSetup copies these list references into each submitted
        /// request.
        /// </summary>
        private BenefitQualifiedLifeEventRequest _benefitRequest;
        /// <summary>
        /// Header text taken from the "TopTitle" intent extra.
        /// </summary>
        private string _headerTitleStr;
        /// <summary>
        /// Path of the file the camera is asked to write; OnActivityResult takes the thumbnail
        /// branch while it is null or blank, and it keeps its value across later camera launches.
        /// </summary>
        private string _tempFileNamePath;
        // When the camera was last opened, in milliseconds since the epoch as the media store's
        // datetaken; until it opens in this instance, no photo is that new.
        private long _cameraOpenedMillis = long.MaxValue;
        /// <summary>
        /// Becomes FileName only for camera pictures read from the temp file; the thumbnail branch
        /// leaves FileName unset.
        /// </summary>
        private string _tempFileName;
        /// <summary>
        /// Encoded bytes of the attachment being processed in OnActivityResult, overwritten at each
        /// step (load, optional rotation) and finally stored in file.File.
        /// </summary>
        private byte[] _bitmapData;
        /// <summary>
        /// Built by PreCheckValues and shown by SubmitLifeEvent when validation fails.
        /// </summary>
        private string _submitErrorMessage;
        /// <summary>
        /// Next key for a new attachment; it only grows, so keys are never reused. Adding three
        /// files gives keys 0, 1 and 2; deleting key 1 and adding again gives key 3.
        /// </summary>
        private int _tempPosition;
        /// <summary>
        /// Attachment row views by key, so the delete button can find the row to remove from
        /// _extraFilesLL.
        /// </summary>
        private Dictionary<int, View> _tempFileViewsOnAdd;
        /// <summary>
        /// Attachment models by the same key, so the delete button removes the matching model from
        /// _benefitRequest.Files as well.
        /// </summary>
        private Dictionary<int, QualifiedLifeEventFileRequest> _tempFiles;


        /// <summary>
        /// Builds the working request and both maps before the controller exists, and leaves the
        /// loading dialog open; it is dismissed only in SetupValues.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_life_event);
            Helper.ActionWrapper(this, () => {
                // The saved bundle is serialized into the log context only when present.
                _logger.CatchAndLog("LifeEventActivity.OnCreate", new { bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), requestCode = 1 }, () => {
                    base.OnCreate(savedInstanceState);
                    SetContentView(Resource.Layout.activity_life_event);
                    _headerTitleStr = Intent.GetStringExtra("TopTitle");
                    // Defaults to a new request when the "IsEdit" extra is absent.
                    _isEdit = Intent.GetBooleanExtra("IsEdit", false);
                    _benefitRequest = new BenefitQualifiedLifeEventRequest();
                    // Holds only attachments added in this screen; in edit mode the files already
                    // saved are tracked separately in QualifiedLifeEvent.Files.
                    _benefitRequest.Files = new List<QualifiedLifeEventFileRequest>();
                    _tempFileViewsOnAdd = new Dictionary<int, View>();
                    _tempFiles = new Dictionary<int, QualifiedLifeEventFileRequest>();
                    if (_isEdit) {
                        // In edit mode the whole QualifiedLifeEvent, including its saved Files and
                        // BenefitTypes, comes from the "QLEToEdit" JSON extra.
                        _benefitRequest.QualifiedLifeEvent = JsonConvert.DeserializeObject<BenefitQualifiedLifeEventPOCO>(Intent.GetStringExtra("QLEToEdit"));
                    }
                    else {
                        _benefitRequest.QualifiedLifeEvent = new BenefitQualifiedLifeEventPOCO();
                        _benefitRequest.QualifiedLifeEvent.Files = new List<BenefitQualifiedLifeEventFilePOCO>();
                        // -1 marks "not chosen"; PreCheckValues reports it as required, and
                        // LifeEventsValueSetup produces it when no description matches.
                        _benefitRequest.QualifiedLifeEvent.QleType = -1;
                        _benefitRequest.QualifiedLifeEvent.ChangeType = -1;
                    }
                    // Stays on screen until SetupValues dismisses it, covering the time the option
                    // lists are loading.
                    _progressDialog = new CustomProgressDialog(this, BenefitsStrings.BenefitsQLE_LoadingLifeEventsProgressDialogMessage);
                    _progressDialog.Show();
                    _lifeEvents = new EmLifeEventsController(this);
                });
            });
        }

        /// <summary>
        /// Handles request code 0 for the option screens, 2 for the camera and 3 for the file
        /// chooser; any result other than Result.Ok, such as a cancel, changes nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                // spinner activity
                if (requestCode == 0)
                {
                    // Names which field the chosen option belongs to.
                    var typeToChange = data.GetStringExtra("typeToChange");
                    var enumDisplayString = data.GetStringExtra("type");
                    // The raw "type" extra is compared with "None" as it stands, while the parsed
                    // object supplies the Description and Id used below.
                    var enumData = JsonConvert.DeserializeObject<EnumWithDescription>(data.GetStringExtra("type"));

                    // A value containing "Changes" goes to the changes field; anything else,
                    // including a null or empty value, goes to the QLE type field.
                    if (!string.IsNullOrEmpty(typeToChange) && typeToChange.Contains("Changes"))
                    {
                        // "Select" matches no Description in the option lists unless one is named
                        // that, so LifeEventsValueSetup turns it back into -1.
                        _changesToMakeValueET.Text = enumDisplayString == "None" ? "Select" : enumData.Description;
                    }
                    else
                    {
                        _typeOfQLEValueET.Text = enumDisplayString == "None" ? "Select" : enumData.Description;
                        // Choosing a QLE type also refreshes the list of documents to upload for
                        // that type.
                        _qleUploadTypeTV.Text = _lifeEvents.DocDescription(enumData.Id);
                    }
                }

                // camera (2) or file chooser (3)
                if (requestCode == 2 || requestCode == 3)
                {
                    // get holding view
                    var fileHolder = LayoutInflater.Inflate(Resource.Layout.benefit_generic_photo_list_item, null);

                    // get views to populate
                    ImageView selectedFileIV = fileHolder.FindViewById<ImageView>(Resource.Id.generic_image_iv);
                    // The name label gets the file name at the end of this branch.
                    TextView fileNameTV = fileHolder.FindViewById<TextView>(Resource.Id.name_tv);
                    ImageView syncAnimationIV = fileHolder.FindViewById<ImageView>(Resource.Id.sync_animation_imageview);
                    // Only LoadFileImagesOnEdit shows the sync animation; locally added rows hide
                    // it.
                    syncAnimationIV.Visibility = ViewStates.Gone;

                    // get delete button
                    ImageButton deleteIB = fileHolder.FindViewById<ImageButton>(Resource.Id.delete_multiple_pto_request_ib);

                    // setup name and delete button
                    fileNameTV.Typeface = ZalroTroFonts.CeraMedium();

                    // set tag for delete button
                    deleteIB.SetTag(Resource.Id.delete_multiple_pto_request_ib, _tempPosition);

                    // Removes one attachment from the layout, the maps and _benefitRequest.Files;
                    // the model is removed from the list by reference, so only that object goes.
                    deleteIB.Click += (a, b) =>
                    {
                        // The tag holds the key this row was created with, which stays valid
                        // because keys are never reused.
                        var tempPosition = (int)deleteIB.GetTag(Resource.Id.delete_multiple_pto_request_ib);
                        var QLEViewToRemove = _tempFileViewsOnAdd[tempPosition];
                        var QLEObjectToRemove = _tempFiles[tempPosition];

                        //remove the view from parent
                        _extraFilesLL.RemoveView(QLEViewToRemove);

                        //remove the view and model from the maps
                        _tempFileViewsOnAdd.Remove(tempPosition);
                        _benefitRequest.Files.Remove(QLEObjectToRemove);
                        _tempFiles.Remove(tempPosition);
                    };

                    // rotation stays 0 unless a rotation source is found, and photoUri stays null
                    // except in the camera temp-file branch, which is the only case where the temp
                    // file is deleted below.
                    Bitmap bitmap = null;
                    int rotation = 0;
                    Uri photoUri = null;
                    // Filled with a name and bytes, then added to both the map and
                    // _benefitRequest.Files at the end.
                    var file = new QualifiedLifeEventFileRequest();

                    if (requestCode == 2)
                    {
                        // Without a temp path, or on the device matched by
                        // IsGalaxyS4AndRunningLollipop, the camera was launched without an output
                        // file, so only the small bitmap in the "data" extra is available.
                        if (string.IsNullOrWhiteSpace(_tempFileNamePath) || DeviceHelper.IsGalaxyS4AndRunningLollipop())
                        {
                            // FileName is not set in this branch, so the row's name label stays
                            // empty.
                            bitmap = (Bitmap)data.Extras.Get("data");

                            // remove the copy the camera saved to the gallery
                            string[] projection = { "_id", "_data", "bucket_display_name", "datetaken", "mime_type" };
                            // Rows taken since OpenCamera are sorted newest first, so the first row
                            // is taken to be the picture the camera just stored; older photos are
                            // never touched. Column 1 is "_data" in the projection above, which is
                            // the file path.
                            ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, projection, "datetaken >= ?", new[] { _cameraOpenedMillis.ToString() }, "datetaken DESC");
                            // If no image was taken since the camera opened, no row comes back and
                            // nothing is deleted.
                            if (cursor.MoveToFirst())
                            {
                                // Deletes the file on disk first, then its media store row; a
                                // failure on the row is recorded, and the file stays deleted.
                                string imagePath = cursor.GetString(1);
                                File imageFile = new File(imagePath);
                                if (imageFile.Exists())
                                {
                                    imageFile.Delete();
                                    try
                                    {
                                        // The id column is looked up by name, while the path above
                                        // is read by its fixed position in the projection.
                                        long imageId = cursor.GetLong(cursor.GetColumnIndexOrThrow("_id"));
                                        Uri imageUri = ContentUris.WithAppendedId(MediaStore.Images.Media.ExternalContentUri, imageId);
                                        ContentResolver.Delete(imageUri, null, null);
                                    }
                                    catch (Exception ex)
                                    {
                                        DataContext.SaveException("LifeEventActivity.OnActivityResult", ex);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The camera wrote its full-size picture to the temp file; a file Uri
                            // makes RotationForImage read the EXIF orientation.
                            File photoFile = new File(_tempFileNamePath);
                            photoUri = Uri.FromFile(photoFile);
                            file.FileName = _tempFileName;
                            bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, photoUri);
                            rotation = RotationForImage(this, photoUri);
                        }
                        // Shows the bitmap in the row and returns its encoded bytes, which become
                        // the attachment data.
                        _bitmapData = ImageHelper.SetImageBitmap(this, bitmap, selectedFileIV, null);
                    }
                    else
                    {
                        // Queries the picked Uri only for its display name; the extension of that
                        // name decides how the file is handled.
                        ICursor cursor = ContentResolver.Query(data.Data, null, (Bundle)null, null);
                        string displayName = "";
                        cursor.MoveToFirst();
                        displayName = cursor.GetString(cursor.GetColumnIndexOrThrow("_display_name"));
                        cursor.Close();

                        // For "scan.final.PDF" the parts are "scan", "final" and "PDF", so the
                        // extension is "pdf"; for "scan" there is one part and the error below is
                        // shown.
                        string[] nameParts = displayName.Split(".", StringSplitOptions.None);
                        if (nameParts.Count() < 2)
                        {
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(this, "Error", "Please verify that your document specifies the format or extension.", MessageType.Error, false, true, false,
                                null, "Ok", true, null, () =>
                                {
                                    messageBox.Close();
                                });
                            messageBox.Show();
                            // Returning here adds no row and leaves _tempPosition unchanged; the
                            // inflated row is simply dropped.
                            return;
                        }

                        file.FileName = displayName;
                        // Read before the type check, so documents go through the same rotation
                        // lookup as images.
                        rotation = RotationForImage(this, data.Data);
                        string extension = nameParts[nameParts.Length - 1].ToLower();
                        // Contains("doc") accepts both "doc" and "docx"; the comparison is
                        // case-insensitive because the extension was lower-cased.
                        if (extension == "pdf" || extension == "csv" || extension == "xlsx" || extension == "txt" || extension.Contains("doc"))
                        {
                            // Documents are stored as their raw bytes and shown with a generic
                            // icon.
                            _bitmapData = AndroidUriToByteArray(data.Data);
                            AttachDocumentToUI(selectedFileIV);
                        }
                        else if (extension == "png" || extension == "jpg" || extension == "jpeg" || extension == "bmp")
                        {
                            // Images are decoded and then re-encoded through ImageHelper, so the
                            // stored bytes are its encoding, not the original file.
                            bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, data.Data);
                            _bitmapData = ImageHelper.SetImageBitmap(this, bitmap, selectedFileIV, null);
                        }
                        else
                        {
                            CustomMessageBox messageBox = null;
                            // Any other extension, such as "gif", stops here without adding a row.
                            messageBox = new CustomMessageBox(this, "Error", "Please select a pdf or image to upload", MessageType.Error, false, true, false,
                                null, "Ok", true, null, () =>
                                {
                                    messageBox.Close();
                                });
                            messageBox.Show();
                            return;
                        }
                    }

                    // Only 90, 180 and 270 add a turn to the matrix; any other non-zero value
                    // decodes and re-encodes the image unchanged.
                    if (rotation != 0)
                    {
                        Matrix matrix = new Matrix();
                        if (rotation == 90)
                        {
                            matrix.PostRotate(90f);
                        }
                        else if (rotation == 180)
                        {
                            matrix.PostRotate(180f);
                        }
                        else if (rotation == 270)
                        {
                            matrix.PostRotate(270f);
                        }
                        // The bitmap was recycled once encoded, so the rotation is applied to the encoded image.
                        bitmap = BitmapFactory.DecodeByteArray(_bitmapData, 0, _bitmapData.Length);
                        // The rotated copy replaces both the shown image and _bitmapData; the
                        // filter flag smooths the result.
                        _bitmapData = ImageHelper.SetImageBitmap(this, Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true), selectedFileIV, null);
                    }

                    // Only the camera temp-file branch sets photoUri, so the temp file is removed
                    // once its bytes are in _bitmapData.
                    if (requestCode == 2 && photoUri != null && !DeviceHelper.IsGalaxyS4AndRunningLollipop())
                    {
                        System.IO.File.Delete(photoUri.Path);
                    }

                    // From here on the attachment is the bytes alone; no path or Uri is kept.
                    file.File = _bitmapData;
                    fileNameTV.Text = file.FileName;

                    // store "temp file info"
                    _tempFileViewsOnAdd.Add(_tempPosition, fileHolder);
                    // Post-increment: both maps use the current key, then _tempPosition moves on,
                    // so a first attachment is stored under 0 and the next one gets 1.
                    _tempFiles.Add(_tempPosition++, file);

                    // add to list
                    _extraFilesLL.AddView(fileHolder);
                    // This list is what LifeEventsValueSetup hands on as request.Files.
                    _benefitRequest.Files.Add(file);
                }
            }
        }

        /// <summary>
        /// function to set content view
        /// </summary>
        public void SetupLayout()
        {
            // Every other setup method dereferences these fields, so this must run before
            // SetupFonts, SetupValues and SetupActions.
            _backButton = FindViewById<Button>(Resource.Id.back_button);
            _headertext = FindViewById<TextView>(Resource.Id.header_text);
            _lifeEventRequestTitle = FindViewById<TextView>(Resource.Id.new_life_event_title);
            _lifeEventInstructionsDescTV = FindViewById<TextView>(Resource.Id.new_life_event_description);
            _typeOfQLETV = FindViewById<TextView>(Resource.Id.type_of_life_event_title);
            _qleDateTV = FindViewById<TextView>(Resource.Id.life_event_date_title);
            _changesToMakeTV = FindViewById<TextView>(Resource.Id.changes_to_make_title);
            _noteTV = FindViewById<TextView>(Resource.Id.note_title);
            _documents1TV = FindViewById<TextView>(Resource.Id.qle_of_life_event_title);
            _documents2TV = FindViewById<TextView>(Resource.Id.qle_of_life_event_title_two);
            _qleUploadTypeTV = FindViewById<TextView>(Resource.Id.doc_type_title);
            _takePhotoTV = FindViewById<TextView>(Resource.Id.take_photo_tv);
            _uploadFileTV = FindViewById<TextView>(Resource.Id.upload_file_tv);
            _submitIB = FindViewById<ImageButton>(Resource.Id.submit_new_life_event_request_button_ib);
            _typeOfQLEValueET = FindViewById<EditText>(Resource.Id.type_of_life_event_value);
            _dueDateValueET = FindViewById<EditText>(Resource.Id.life_event_date_value);
            _changesToMakeValueET = FindViewById<EditText>(Resource.Id.changes_to_make_value);
            _noteValueET = FindViewById<EditText>(Resource.Id.note_value);
            _takePhotoRL = FindViewById<RelativeLayout>(Resource.Id.take_photo_intent_rl);
            _uploadFileRL = FindViewById<RelativeLayout>(Resource.Id.upload_file_intent_rl);

            _plansToChangeLL = FindViewById<LinearLayout>(Resource.Id.plans_to_change_like_add_spouse_child_cost_of_living_health_life_ll);
            _plansToChangeTV = FindViewById<TextView>(Resource.Id.add_spouse_yes_or_no_cost_of_living_health_life);

            _newLifeEventMsgBoxLL = FindViewById<LinearLayout>(Resource.Id.new_life_event_msg_box_ll);

            _extraFilesLL = FindViewById<LinearLayout>(Resource.Id.photos_ll);

            Drawable img = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.blue_arrow_down, null);
            // SetCompoundDrawables uses the bounds set here, so the arrow is drawn 40 pixels
            // narrower and 25 pixels shorter than its natural size.
            img.SetBounds(0, 0, (img.IntrinsicWidth - 40), (img.IntrinsicHeight - 25));
            _typeOfQLEValueET.SetCompoundDrawables(null, null, img, null);
            // The same drawable instance is used by both picker fields.
            _changesToMakeValueET.SetCompoundDrawables(null, null, img, null);
        }

        /// <summary>
        /// Function to setup the font
        /// </summary>
        public void SetupFonts()
        {
            // Medium weight for titles and values; the description and note text use the regular
            // Cera face.
            _backButton.Typeface = ZalroTroFonts.CeraMedium();
            _headertext.Typeface = ZalroTroFonts.CeraMedium();
            _lifeEventRequestTitle.Typeface = ZalroTroFonts.CeraMedium();
            _lifeEventInstructionsDescTV.Typeface = ZalroTroFonts.Cera();
            _typeOfQLETV.Typeface = ZalroTroFonts.CeraMedium();
            _qleDateTV.Typeface = ZalroTroFonts.CeraMedium();
            _changesToMakeTV.Typeface = ZalroTroFonts.CeraMedium();
            _documents1TV.Typeface = ZalroTroFonts.CeraMedium();
            _documents2TV.Typeface = ZalroTroFonts.CeraMedium();
            _qleUploadTypeTV.Typeface = ZalroTroFonts.CeraMedium();
            _takePhotoTV.Typeface = ZalroTroFonts.CeraMedium();
            _uploadFileTV.Typeface = ZalroTroFonts.CeraMedium();
            _typeOfQLEValueET.Typeface = ZalroTroFonts.CeraMedium();
            _dueDateValueET.Typeface = ZalroTroFonts.CeraMedium();
            _changesToMakeValueET.Typeface = ZalroTroFonts.CeraMedium();
            _noteValueET.Typeface = ZalroTroFonts.Cera();
            _noteTV.Typeface = ZalroTroFonts.CeraMedium();
            _plansToChangeTV.Typeface = ZalroTroFonts.CeraMedium();
        }

        /// <summary>
        /// Function to setup dynamic or calculated values
        /// </summary>
        public void SetupValues<T>(T model) where T : class
        {
            // Runs on the UI thread because it touches views and may be called from another
            // thread.
            RunOnUiThread(() => {
                var view = (model as LifeEventsModel);
                _headertext.Text = _headerTitleStr;
                _lifeEventRequestTitle.Text = BenefitsStrings.BenefitsQLE_NewLifeEvent;
                _lifeEventInstructionsDescTV.Text = BenefitsStrings.BenefitsQLE_NewLifeEventDescription;
                _typeOfQLETV.Text = BenefitsStrings.BenefitsQLE_TypeOfQLE;
                _qleDateTV.Text = BenefitsStrings.BenefitsQLE_DateOfQLE;
                _changesToMakeTV.Text = BenefitsStrings.BenefitsQLE_ChangesToMake;
                _noteTV.Text = BenefitsStrings.BenefitsQLE_AnythingElseWeShouldKnow;
                _documents1TV.Text = BenefitsStrings.BenefitsQLE_WeNeedFollowingDocs;
                _documents2TV.Text = BenefitsStrings.BenefitsQLE_DocumentUploadDesc;
                _takePhotoTV.Text = CommonStrings.TakeAPhoto;
                _uploadFileTV.Text = CommonStrings.UploadAFile;
                _plansToChangeTV.Text = BenefitsStrings.BenefitsQLE_PlansToChange;
                if (_isEdit)
                {
                    // Fills the fields from the saved event; its lookups use First(), so the saved
                    // type ids must exist in the controller's lists.
                    LifeEventsEditValueSetup(_benefitRequest.QualifiedLifeEvent);
                }
                // Comes after the edit values, so the switches can pre-check the saved
                // BenefitTypes.
                SetupPlansToChangeView();
                // Closes the loading dialog opened in OnCreate.
                _progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// function to setup actions
        /// </summary>
        public void SetupActions()
        {
            // Each action goes through Helper.Debounce, so a burst of taps is not expected to open
            // several screens or submissions.
            _backButton.Click += (a, b) => { Helper.Debounce(Finish); };
            _submitIB.Click += (a, b) => { Helper.Debounce(SubmitLifeEvent); };
            // Touch events fire for several phases of a touch, such as down and up, and each
            // handler passes through Helper.Debounce.
            _typeOfQLEValueET.Touch += TypeOfQLE_Event;
            _dueDateValueET.Touch += DatePicker_Event;
            _changesToMakeValueET.Touch += ChangesToMake_Event;
            _takePhotoRL.Click += (a, b) => { Helper.Debounce(OpenCamera); };
            _uploadFileRL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    // Any type may be picked here; OnActivityResult filters by the name's
                    // extension and rejects the rest.
                    intent.SetType("*/*");
                    intent.SetAction("android.intent.action.GET_CONTENT");
                    // The result comes back under request code 3.
                    StartActivityForResult(Intent.CreateChooser(intent, "Select Photo"), 3);
                });
            };
        }

        /// <summary>
        /// Get the rotation in degrees of the image behind the given uri
        /// </summary>
        public int RotationForImage(Activity context, Uri uri)
        {
            // Content Uris use the media store's "orientation" column, file Uris use EXIF, and any
            // other scheme, or a query with no row, gives 0.
            if (uri.Scheme.Equals("content"))
            {
                string[] projection = { "orientation" };
                ICursor cursor = context.ContentResolver.Query(uri, projection, null, null, null);
                if (cursor.MoveToFirst())
                {
                    return cursor.GetInt(0);
                }
            }
            else if (uri.Scheme.Equals("file"))
            {
                try
                {
                    ExifInterface exif = new ExifInterface(uri.Path);
                    // EXIF value 6 gives 90; a missing tag defaults to 1, which gives 0.
                    return (int)ExifOrientationToDegrees(exif.GetAttributeInt("Orientation", 1));
                }
                catch (IOException ex)
                {
                    // An unreadable file is recorded and treated as having no rotation.
                    DataContext.SaveException("LifeEventActivity.RotationForImage", ex);
                }
            }
            return 0;
        }

        public void DataFetchError(string errorTitle, string errorMessage, Action tryAgainAction)
        {
            // Shows the standard server error message on the UI thread, with tryAgainAction as the
            // retry.
            RunOnUiThread(() => { Helper.ServerErrorMessage(this, tryAgainAction); });
        }

        /// <summary>
        /// Sets the time stamp before launching, so the media store query in OnActivityResult only
        /// considers pictures taken after this moment.
        /// </summary>
        private void OpenCamera()
        {
            try
            {
                _cameraOpenedMillis = Java.Lang.JavaSystem.CurrentTimeMillis();
                // From API 24 the output location is passed as a FileProvider content Uri, because
                // file Uris passed to other apps are rejected on those versions.
                if (DeviceHelper.API24andHigher())
                {
                    Uri photoUri = GetOutputMediaFileUri();
                    var intent = new Intent("android.media.action.IMAGE_CAPTURE");
                    intent.PutExtra("output", photoUri);
                    intent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                    // If no camera app can handle the intent, nothing is started and nothing
                    // happens.
                    if (intent.ResolveActivity(PackageManager) != null)
                    {
                        StartActivityForResult(intent, 2);
                    }
                }
                else
                {
                    // CreateTempFile adds random digits between the prefix and suffix, so every
                    // launch gets a new file in the external cache.
                    File photoFile = File.CreateTempFile("zalrotrophoto", ".png", ExternalCacheDir);
                    // Writable by all, so the camera app can write to the file through the file
                    // Uri.
                    photoFile.SetWritable(true, false);
                    _tempFileNamePath = photoFile.AbsolutePath;
                    _tempFileName = photoFile.Name;
                    var intent = new Intent("android.media.action.IMAGE_CAPTURE");
                    intent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                    // On that device no output is requested, so OnActivityResult takes the
                    // thumbnail branch and deletes the gallery copy.
                    if (!DeviceHelper.IsGalaxyS4AndRunningLollipop())
                    {
                        intent.PutExtra("output", Uri.FromFile(photoFile));
                    }
                    StartActivityForResult(intent, 2);
                }
            }
            catch (Exception ex)
            {
                // Any failure while preparing the file or launching is recorded and reported to
                // the user, and no result will arrive.
                DataContext.AddDebugRecord("OpenCamera", "OpenCamera", new { exception = ex });
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, "Error", "An error occurred", MessageType.Error, false, true, false,
                    null, "OK", false, null, () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
            }
        }

        /// <summary>
        /// Creates the temp file and returns a content Uri for it; the authority must match the
        /// FileProvider declared for this package.
        /// </summary>
        private Uri GetOutputMediaFileUri()
        {
            File photoFile = File.CreateTempFile("zalrotrophoto", ".png", ExternalCacheDir);
            photoFile.SetWritable(true, false);
            // Gives the same location as the file's absolute path, since the file was created
            // directly in ExternalCacheDir.
            _tempFileNamePath = ExternalCacheDir?.ToString() + "/" + photoFile.Name;
            _tempFileName = photoFile.Name;
            return FileProvider.GetUriForFile(this, Application.Context.PackageName + ".fileprovider", photoFile);
        }

        /// <summary>
        /// Maps the EXIF orientation codes 6, 3 and 8 to clockwise degrees; 1 and any other value,
        /// including the mirrored codes, give 0.
        /// </summary>
        private float ExifOrientationToDegrees(int exifOrientation)
        {
            if (exifOrientation == 6)
            {
                return 90f;
            }
            else if (exifOrientation == 3)
            {
                return 180f;
            }
            else if (exifOrientation == 8)
            {
                return 270f;
            }
            return 0f;
        }

        /// <summary>
        /// Copies the Uri's content in 1024-byte chunks until Read returns 0, so a 2500-byte file
        /// takes three reads of 1024, 1024 and 452 bytes.
        /// </summary>
        private byte[] AndroidUriToByteArray(Uri uri)
        {
            System.IO.Stream inputStream = ContentResolver.OpenInputStream(uri);
            var outputStream = new Java.IO.ByteArrayOutputStream();
            byte[] buffer = new byte[1024];
            int bytesRead;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
            }
            return outputStream.ToByteArray();
        }

        private void ChangesToMake_Event(object sender, View.TouchEventArgs e)
        {
            // Opens the option screen with the change types; the label text becomes its title and
            // the choice returns under request code 0.
            Helper.Debounce(() => { EnumWithDescriptionLookup(_lifeEvents.LifeEventsObject.ChangesToMakeType, _changesToMakeTV.Text); });
        }

        private void DatePicker_Event(object sender, View.TouchEventArgs e)
        {
            Helper.Debounce(() => { ShowDatePicker(_dueDateValueET); });
        }

        private void TypeOfQLE_Event(object sender, View.TouchEventArgs e)
        {
            // Opens the option screen with the QLE types; the choice returns under request code 0
            // and also updates the document description.
            Helper.Debounce(() => { EnumWithDescriptionLookup(_lifeEvents.LifeEventsObject.QLETypes, _typeOfQLETV.Text); });
        }

        /// <summary>
        /// Function used to submit a life event action 
        /// </summary>
        private void SubmitLifeEvent()
        {
            // Builds a fresh request from the current form on every attempt, so retries pick up
            // later edits.
            var request = LifeEventsValueSetup();
            if (PreCheckValues(request))
            {
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(this, BenefitsStrings.BenefitsQLE_Request, BenefitsStrings.BenefitsQLE_RequestText, MessageType.Information, true, true, false,
                    CommonStrings.Cancel, CommonStrings.Ok, false, () =>
                    {
                        // Cancel only closes the message; the form stays as it is.
                        _progressDialog.Dismiss();
                        messageBox.Close();
                    }, () =>
                    {
                        // Confirming hands this exact request to Submit.
                        Submit(request);
                    });
                messageBox.Show();
            }
            else
            {
                CustomMessageBox messageBox = null;
                // Lists every missing field at once, taken from _submitErrorMessage.
                messageBox = new CustomMessageBox(this, BenefitsStrings.Benefits_ErrorTitle, _submitErrorMessage, MessageType.Error, false, true, false,
                    null, CommonStrings.Ok, true, null, () =>
                    {
                        _progressDialog.Dismiss();
                        messageBox.Close();
                    });
                messageBox.Show();
            }
        }

        /// <summary>
        /// Function used to send the life event request to the server
        /// </summary>
        /// <param name="request"></param>
        private void Submit(BenefitQualifiedLifeEventRequest request)
        {
            RunOnUiThread(() => {
                // A new dialog replaces the reference, so the success or failure helper closes
                // this one.
                _progressDialog = new CustomProgressDialog(this, BenefitsStrings.BenefitsQLE_SubmitProgressDialogMessage);
                _progressDialog.Show();
            });

            // The upload runs on a thread-pool thread so the UI thread is not blocked.
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
                await BenefitsLifeEventsTask.UpdateBenefitQualifiedLifeEvents(
                    request,
                    () =>
                    {
                        Helper.Success(this, BenefitsStrings.BenefitsQLE_SuccessMessage, _progressDialog,
                            () =>
                            {
                                // Result.Ok tells the calling screen that a request was sent.
                                SetResult(Result.Ok);
                                Finish();
                            });
                    },
                    () => { Helper.Failed(this, BenefitsStrings.BenefitsQLE_ErrorSubmitMessage, _progressDialog, SubmitLifeEvent); }).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Checks every rule without stopping at the first failure, adding one "label Required"
        /// line per missing value; missing type and date give two lines joined by "&lt;br&gt;".
        /// </summary>
        private bool PreCheckValues(BenefitQualifiedLifeEventRequest request)
        {
            var assert = true;
            var newLine = "<br>";
            var QLE = request.QualifiedLifeEvent;

            _submitErrorMessage = "";
            if (QLE.QleType == -1)
            {
                _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_TypeOfQLE + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                assert = false;
            }

            // An unset date keeps the default DateTimeOffset, which happens when the date field
            // was never filled.
            if (QLE.QleDate == default(DateTimeOffset))
            {
                _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_DateOfQLE + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                assert = false;
            }

            if (QLE.ChangeType == -1)
            {
                _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_ChangesToMake + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                assert = false;
            }

            if (QLE.BenefitTypes == null || !QLE.BenefitTypes.Any())
            {
                _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_PlansToChange + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                assert = false;
            }

            // In edit mode only the existing files in QualifiedLifeEvent.Files count, and new
            // attachments in request.Files are not considered; a new request needs at least one
            // new attachment.
            if (_isEdit)
            {
                if (QLE.Files == null || !QLE.Files.Any())
                {
                    _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_File + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                    assert = false;
                }
            }
            else
            {
                if (request.Files == null || !request.Files.Any())
                {
                    _submitErrorMessage = _submitErrorMessage + BenefitsStrings.BenefitsQLE_File + " " + BenefitsStrings.BenefitsQLE_Required + newLine;
                    assert = false;
                }
            }

            if (!string.IsNullOrEmpty(_submitErrorMessage))
            {
                // TrimEnd treats "<br>" as a set of characters and removes any trailing run of
                // '<', 'b', 'r' and '>'.
                _submitErrorMessage = _submitErrorMessage.TrimEnd(newLine.ToCharArray());
            }

            return assert;
        }

        /// <summary>
        /// Gather the values and setup the model
        /// </summary>
        /// <returns></returns>
        private BenefitQualifiedLifeEventRequest LifeEventsValueSetup()
        {
            var request = new BenefitQualifiedLifeEventRequest();
            request.QualifiedLifeEvent = new BenefitQualifiedLifeEventPOCO();
            // Only the first employee in the controller's data is used; with none, the name
            // becomes a single space and EmployeeID becomes 0.
            var emp = _lifeEvents.LifeEventsObject.Employees.FirstOrDefault();

            request.QualifiedLifeEvent.BenefitTypes = _benefitRequest.QualifiedLifeEvent.BenefitTypes;
            request.QualifiedLifeEvent.Comments = _noteValueET.Text;
            request.QualifiedLifeEvent.EmployeeFirstLast = emp?.FirstName + " " + emp?.LastName;
            request.QualifiedLifeEvent.EmployeeID = emp?.EmployeeID ?? 0;
            request.QualifiedLifeEvent.EmployeeNumber = emp?.EmployeeNumber;
            request.QualifiedLifeEvent.Files = _benefitRequest.QualifiedLifeEvent.Files;
            // A new request gets no Id and Pending status; an edit keeps the Id and Status it was
            // loaded with.
            request.QualifiedLifeEvent.Id = _isEdit ? _benefitRequest.QualifiedLifeEvent.Id : null;
            request.QualifiedLifeEvent.Status = _isEdit ? _benefitRequest.QualifiedLifeEvent.Status : (int)BenefitStatusType.Pending;
            request.Files = _benefitRequest.Files;

            // Options are found by their displayed Description, so two options with the same text
            // would resolve to the first one.
            var ChangesToMakeEnum = _lifeEvents.LifeEventsObject.ChangesToMakeType.FirstOrDefault(x =>
                x.Description == _changesToMakeValueET.Text);
            var TypeOfQLEouEnum = _lifeEvents.LifeEventsObject.QLETypes.FirstOrDefault(x =>
                x.Description == _typeOfQLEValueET.Text);
            // No match, for example with "Select" still shown, gives -1, which PreCheckValues
            // reports.
            request.QualifiedLifeEvent.ChangeType = ChangesToMakeEnum?.Id ?? -1;
            request.QualifiedLifeEvent.QleType = TypeOfQLEouEnum?.Id ?? -1;
            // The field holds text in the "ddd MMM dd, yyyy" form written by ShowDatePicker and
            // LifeEventsEditValueSetup, and Convert.ToDateTime parses it with the current culture.
            if (!string.IsNullOrEmpty(_dueDateValueET.Text) && _dueDateValueET.Text != "Select")
            {
                request.QualifiedLifeEvent.QleDate = Convert.ToDateTime(_dueDateValueET.Text);
                // The request date is set to the same value as the event date.
                request.QualifiedLifeEvent.RequestDate = Convert.ToDateTime(_dueDateValueET.Text);
            }

            return request;
        }

        /// <summary>
        /// Show a date picker dialog and write the chosen date into the field
        /// </summary>
        /// <param name="editText"></param>
        private void ShowDatePicker(EditText editText)
        {
            // Starts on today unless the field already holds a date other than "Select".
            DateTime currentDate = DateTime.Now;
            if (!string.IsNullOrEmpty(editText.Text) && editText.Text != "Select")
            {
                DateTime.TryParse(editText.Text, out currentDate);
            }

            // init dialog
            Dialog dialog = new Dialog(this);

            // create ViewSwitcher
            var view = LayoutInflater.Inflate(Resource.Layout.switcher_pto_request_view, null);
            // Only the date page is added to the switcher, so the date and time buttons below are
            // hidden.
            ViewSwitcher switcher = (ViewSwitcher)view.FindViewById(Resource.Id.switcher_pto_request);

            // add datepicker to viewswitcher
            var datePickerView = LayoutInflater.Inflate(Resource.Layout.pto_request_datepicker, null);
            DatePicker datePicker = (DatePicker)datePickerView.FindViewById(Resource.Id.pto_datepicker);
            // DatePicker months count from 0, so month 3 is passed as 2 and the Set handler adds 1
            // back.
            datePicker.UpdateDate(currentDate.Year, currentDate.Month - 1, currentDate.Day);

            //get datepicker buttons
            Button btnDate = view.FindViewById<Button>(Resource.Id.btn_date);
            Button btnTime = view.FindViewById<Button>(Resource.Id.btn_time);
            btnDate.Visibility = ViewStates.Invisible;
            btnTime.Visibility = ViewStates.Invisible;

            //get action buttons
            Button configButton = view.FindViewById<Button>(Resource.Id.btnDialogSet);
            Button cancelButton = view.FindViewById<Button>(Resource.Id.btnDialogCancel);

            configButton.Typeface = ZalroTroFonts.Cera();
            cancelButton.Typeface = ZalroTroFonts.Cera();

            configButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Writes the same "ddd MMM dd, yyyy" form that LifeEventsValueSetup parses
                    // later.
                    editText.Text = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToString("ddd MMM dd, yyyy");
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };
            cancelButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };
            // Index 0 makes the date picker the page the switcher shows first.
            switcher.AddView(datePickerView, 0);

            // setup and show dialog
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetContentView(view);
            dialog.Show();
        }

        /// <summary>
        /// Open the selection screen for the given list of options
        /// </summary>
        /// <param name="list"></param>
        /// <param name="screenTitle"></param>
        private void EnumWithDescriptionLookup(List<EnumWithDescription> list, string screenTitle)
        {
            //start activity
            var intent = new Intent(this, typeof(EnumWithDescriptionActivity));
            // The options travel as JSON in the intent, together with the title sent under
            // "TopLable".
            intent.PutExtra("EnumWithDescriptionList", JsonConvert.SerializeObject(list));
            intent.PutExtra("TopLable", screenTitle);
            // Request code 0 routes the choice back to the option branch of OnActivityResult.
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// Fills the working copy and the visible fields from the saved event, then loads its files
        /// in the background.
        /// </summary>
        private void LifeEventsEditValueSetup(BenefitQualifiedLifeEventPOCO QLEModel)
        {
            _benefitRequest.QualifiedLifeEvent.BenefitTypes = QLEModel.BenefitTypes;
            _benefitRequest.QualifiedLifeEvent.ChangeType = QLEModel.ChangeType;
            _benefitRequest.QualifiedLifeEvent.EmployeeFirstLast = QLEModel.EmployeeFirstLast;
            _benefitRequest.QualifiedLifeEvent.EmployeeID = QLEModel.EmployeeID;
            _benefitRequest.QualifiedLifeEvent.EmployeeNumber = QLEModel.EmployeeNumber;
            _benefitRequest.QualifiedLifeEvent.Files = QLEModel.Files;
            _benefitRequest.QualifiedLifeEvent.Id = QLEModel.Id;
            _benefitRequest.QualifiedLifeEvent.QleDate = QLEModel.QleDate;
            _benefitRequest.QualifiedLifeEvent.QleType = QLEModel.QleType;
            _benefitRequest.QualifiedLifeEvent.RequestDate = QLEModel.RequestDate;
            _benefitRequest.QualifiedLifeEvent.Status = QLEModel.Status;

            // First() throws if the saved ChangeType is missing from the list, and the shown
            // Description is what LifeEventsValueSetup later matches back.
            _changesToMakeValueET.Text = _lifeEvents.LifeEventsObject.ChangesToMakeType.Where(x => x.Id == QLEModel.ChangeType).First().Description;
            _noteValueET.Text = QLEModel.Comments;
            // Same text format as the date picker, so an untouched date parses back to the saved
            // day.
            _dueDateValueET.Text = QLEModel.QleDate.ToString("ddd MMM dd, yyyy");
            _typeOfQLEValueET.Text = _lifeEvents.LifeEventsObject.QLETypes.Where(x => x.Id == QLEModel.QleType).First().Description;
            // Shows the documents needed for the saved QLE type.
            _qleUploadTypeTV.Text = _lifeEvents.DocDescription(QLEModel.QleType);
            // The new-event message box is hidden in edit mode.
            _newLifeEventMsgBoxLL.Visibility = ViewStates.Gone;

            //load images
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
                // The file contents and the full event are fetched in turn off the UI thread; the
                // rows are built on the UI thread.
                var fileImages = await _lifeEvents.GetLifeEventFiles(QLEModel.Id).ConfigureAwait(false);
                var qle = await _lifeEvents.GetQualifiedLifeEventById(QLEModel.Id).ConfigureAwait(false);
                RunOnUiThread(() => { LoadFileImagesOnEdit(fileImages, qle); });
            });
        }

        private void LoadFileImagesOnEdit(List<QualifiedLifeEventFileResponse> fileImages, EmployeeBenefitQualifiedLifeEvent qle)
        {
            // Each file is decoded on its own pool thread, so rows are appended as decoding
            // finishes and their order can differ from the list order.
            foreach (var QLEFile in fileImages)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Bitmap bitmapImage = ImageHelper.ByteArrayToBitmap(QLEFile.Image);

                    RunOnUiThread(() =>
                    {
                        //view variables init
                        var fileView = LayoutInflater.Inflate(Resource.Layout.benefit_generic_photo_list_item, null);
                        ImageView generic_image_iv = fileView.FindViewById<ImageView>(Resource.Id.generic_image_iv);
                        RelativeLayout progressBarRL = fileView.FindViewById<RelativeLayout>(Resource.Id.progress_bar_holder_RL);
                        LinearLayout progressbarContainerLL = fileView.FindViewById<LinearLayout>(Resource.Id.progress_bar_container);
                        TextView nameTV = fileView.FindViewById<TextView>(Resource.Id.name_tv);
                        ImageButton deleteIB = fileView.FindViewById<ImageButton>(Resource.Id.delete_multiple_pto_request_ib);
                        ImageView syncAnimationIV = fileView.FindViewById<ImageView>(Resource.Id.sync_animation_imageview);

                        //get delete button and setup delete button action
                        deleteIB.SetTag(Resource.Id.delete_multiple_pto_request_ib, QLEFile.Id);
                        deleteIB.Click += (g, b) =>
                        {
                            string fileId = (string)deleteIB.GetTag(Resource.Id.delete_multiple_pto_request_ib);
                            string tag = (string)deleteIB.GetTag(Resource.Id.delete_multiple_pto_request_ib);
                            // Finds the saved file whose FileID text equals the tag, then removes
                            // the entry with that FileID from the working copy; First() throws if
                            // either lookup finds nothing.
                            var file = qle.EmployeeBenefitQualifiedLifeEventFiles.Where(x => x.FileID.ToString() == fileId).First();
                            var fileToDelete = _benefitRequest.QualifiedLifeEvent.Files.Where(x => x.FileID == file.FileID).First();
                            // Removing it here is what makes PreCheckValues fail in edit mode once
                            // every saved file is gone.
                            _benefitRequest.QualifiedLifeEvent.Files.Remove(fileToDelete);
                            _extraFilesLL.RemoveView(fileView);
                        };

                        //setup images
                        nameTV.Typeface = ZalroTroFonts.CeraMedium();
                        // The progress holders are shown while the image is being set.
                        progressBarRL.Visibility = ViewStates.Visible;
                        progressbarContainerLL.Visibility = ViewStates.Visible;
                        // A decoded bitmap is shown with a running animation that the completion
                        // callback stops; a null bitmap is shown as a document icon.
                        if (bitmapImage != null)
                        {
                            var progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.progress_animation);
                            syncAnimationIV.SetImageDrawable(progressAnimationDrawable);
                            progressAnimationDrawable.Start();
                            ImageHelper.SetImageBitmap(this, bitmapImage, generic_image_iv, () => { StopFileAnimation(syncAnimationIV, progressAnimationDrawable); });
                        }
                        else
                        {
                            syncAnimationIV.Visibility = ViewStates.Gone;
                            AttachDocumentToUI(generic_image_iv);
                        }

                        _extraFilesLL.AddView(fileView);
                    });
                });
            }
        }

        private void AttachDocumentToUI(ImageView selectedFileIV)
        {
            // Fit-center keeps the whole icon visible inside the row's image area.
            selectedFileIV.SetImageResource(Resource.Drawable.document_icon);
            selectedFileIV.SetScaleType(ImageView.ScaleType.FitCenter);
        }
        
        private void StopFileAnimation(ImageView syncAnimationIV, AnimationDrawable progressAnimationDrawable)
        {
            // Invisible keeps the animation's space in the layout, so the row does not shift when
            // loading ends.
            syncAnimationIV.Visibility = ViewStates.Invisible;
            progressAnimationDrawable.Stop();
        }

        private void SetupPlansToChangeView()
        {
            // These five benefit type values are the rows offered when nothing is saved, and the
            // reference list for the unchecked rows in edit mode.
            List<int> switches = new List<int> { 0, 1, 2, 8, 9 };
            // In edit mode with saved types, the saved ones come first and checked, then the
            // remaining values unchecked; saved [2, 8] gives rows 2 and 8 checked, then 0, 1 and 9
            // unchecked.
            if (_isEdit && _benefitRequest.QualifiedLifeEvent.BenefitTypes.Any())
            {
                foreach (var item in _benefitRequest.QualifiedLifeEvent.BenefitTypes)
                {
                    SetupPlanSwitchViewOnEdit(item);
                }

                //check the difference (if changes have happened to the types)
                var diff = switches.Where(x => !_benefitRequest.QualifiedLifeEvent.BenefitTypes.Contains(x)).ToList();
                foreach (var item in diff)
                {
                    SetupPlanSwitchViewOnEdit(item, true);
                }
            }
            else
            {
                // Without saved types every row starts unchecked, and BenefitTypes stays null
                // until the first switch change.
                foreach (var item in switches)
                {
                    SetupPlanSwitchViewOnEdit(item, true);
                }
            }
        }

        /// <summary>
        /// Builds one switch row; the row is not added here directly, but handed with
        /// _plansToChangeLL to GetAndAddBenefitPlantypeIcon.
        /// </summary>
        private void SetupPlanSwitchViewOnEdit(int benefitTypesInt, bool isDifference = false)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.benefit_plan_switch_item_view, null);

            GetAndAddBenefitPlantypeIcon(this, benefitTypesInt, view, _plansToChangeLL);

            var switchView = view.FindViewById<SwitchCompat>(Resource.Id.plan_switch);
            var nameTV = view.FindViewById<TextView>(Resource.Id.name);

            // The row's label is the Category of the CategoryAttribute on that BenefitType value.
            nameTV.Text = _lifeEvents.GetAttribute<CategoryAttribute>((BenefitType)benefitTypesInt).Category;
            nameTV.Typeface = ZalroTroFonts.CeraMedium();
            // Switch_CheckChange reads this tag to know which type to add or remove.
            switchView.SetTag(Resource.Id.isEnabled, benefitTypesInt);

            switchView.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.switch_thumb_off_white_border);
            switchView.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.switch_off_light_gray_border);

            // The initial checked state is set before the handler is attached below, so
            // pre-checking saved types does not toggle them out of BenefitTypes.
            if (!isDifference)
            {
                switchView.Selected = true;
                switchView.Checked = true;
            }

            // Selected is flipped on each click, separately from Checked.
            switchView.Click += (a, b) => { switchView.Selected = !switchView.Selected; };

            // From here on, every change of the checked state toggles this type in BenefitTypes.
            switchView.CheckedChange += Switch_CheckChange;
        }

        /// <summary>
        /// Switch state change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_CheckChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Toggles by membership, not by e.IsChecked, so the list stays correct only while each
            // switch's checked state and the list agree, as they do after SetupPlansToChangeView.
            // Unchecking a saved type 8 removes it; checking type 1 adds it.
            SwitchCompat switchview = (SwitchCompat)sender;
            // The tag was set as an int in SetupPlanSwitchViewOnEdit.
            int type = (int)switchview.GetTag(Resource.Id.isEnabled);
            //create a BenefitTypes lists if its null
            if (_benefitRequest.QualifiedLifeEvent.BenefitTypes == null) { _benefitRequest.QualifiedLifeEvent.BenefitTypes = new List<int>(); }
            //to check if the type is in the list already, 
            if (_benefitRequest.QualifiedLifeEvent.BenefitTypes.Contains(type))
            {
                //if its already in store, this means we are removing the type
                _benefitRequest.QualifiedLifeEvent.BenefitTypes.Remove(type);
            }
            else
            {
                //the type is not in the list, so we are adding it to the list
                _benefitRequest.QualifiedLifeEvent.BenefitTypes.Add(type);
            }
        }
    }
}
