/*
 * Shows one employee's directory record as an Android fragment. It loads the record from the local
 * SQLite table, or from the time-card web service for the signed-in employee when the record is
 * not stored locally. It binds name, job, branch, address, phones and emails into the inflated
 * layout, and builds a tappable list of profile sections gated by payroll settings and role
 * rights. The photo is fetched on a thread-pool thread and posted back to the UI thread, while
 * _imageData and _isImageSet hold the photo state read by the tap, viewer, add-contact and
 * activity-result paths. OnAttach must run before OnCreateView, because every later step uses the
 * activity it stores, and SetEmployee must fill _employee before anything binds or tests it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Android.Graphics;
using Android.Graphics.Drawables;

using WebService.ZalroTroMobileTimeCardService;
using a = Android.Support;
using a1 = Android.Graphics;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using SQLite;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.UI.Views;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Activities;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public class EmployeeDirectoryDetail : Fragment
    {
        /// <summary>
        /// Request code for the edit screen. OnActivityResult compares against it to tell the edit
        /// result apart from camera and gallery results, which arrive with
        /// HomeFragmentResultHandler's request codes, so it must differ from them.
        /// </summary>
        const int _editContact = 500;

        /// <summary>
        /// The record being shown, set by SetEmployee and replaced after a successful edit.
        /// Binding, the section lists, the photo menu and EditOrAddContact all read it.
        /// </summary>
        private EmployeeDirectory _employee;
        /// <summary>
        /// Raw bytes of the current photo, taken from the server fetch or handed back by the result
        /// handler after a new photo. LoadPhoto decodes them and EditOrAddContact attaches them as
        /// the contact photo, and null means no photo.
        /// </summary>
        private byte[] _imageData;

        /// <summary>
        /// One service instance is shared by the employee lookup, the photo fetch, the photo
        /// delete, the reload after an edit and the directory sync task.
        /// </summary>
        private WebService.MyTimeCardService _timeCardService = new WebService.MyTimeCardService();

        /// <summary>
        /// Parsed from the "ID" argument string; the section-list lambdas read it when they are
        /// clicked, not when they are built.
        /// </summary>
        int _employeeId;
        /// <summary>
        /// The value "Menu" hides the back button and turns the other header button into a
        /// side-menu opener; any other value, including null, takes the back-button path.
        /// </summary>
        string _invokedFrom;
        /// <summary>
        /// Path of the temp file the camera writes into. It is reset to empty when the camera
        /// option starts and set once the file exists, then handed to the result handler.
        /// </summary>
        string _tempFileName = "";
        /// <summary>
        /// Chooses what a tap on the photo does: true opens the full-size viewer, false opens the
        /// photo menu. The server fetch and the result-handler callback set it, and Remove Photo
        /// clears it.
        /// </summary>
        bool _isImageSet = false;
        bool _result = false;

        /// <summary>
        /// Stored by OnAttach; all view inflation, intents, UI-thread posts and casts to the main
        /// activities go through it.
        /// </summary>
        Activity _mActivity;
        /// <summary>
        /// Root view returned by OnCreateView; every later FindViewById goes through it, so it must
        /// be inflated before SetupLayout or BindEmployee runs.
        /// </summary>
        View _mView;

        ImageView _profileImageButton;
        ImageView _progress;

        TextView _employeeEmail1;
        TextView _employeeEmail2;
        TextView _txtHeader;
        TextView _workPhoneTv;
        TextView _mobilePhoneTv;
        TextView _workEmailLabel;
        TextView _personallEmailLabel;
        Button _btnBack;
        /// <summary>
        /// Kept so OnActivityResult can close the photo menu once a camera or gallery result comes
        /// back.
        /// </summary>
        ActionTitlesCustomDialog _customDialog;

        /// <summary>
        /// Spinner shown while the photo loads; GetImageFromServer hides and stops it on the UI
        /// thread when the fetch returns, photo or not.
        /// </summary>
        global::Android.Graphics.Drawables.AnimationDrawable _progressAnimationDrawable;

        #region Employee Detail Pulic Overrides

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Cached here because OnCreateView and the click handlers use this reference rather
            // than asking the fragment for its activity.
            _mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The whole setup runs inside Helper.ActionWrapper; the method returns _mView as the
            // block left it.
            Helper.ActionWrapper(_mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                // attachToRoot is false because the fragment manager adds the returned view to the
                // container itself.
                _mView = inflater.Inflate(Resource.Layout.EmployeeDirectoryDetail, container, false);

                _employeeEmail1 = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeEmail1);
                _employeeEmail2 = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeEmail2);
                _txtHeader = _mView.FindViewById<TextView>(Resource.Id.txtHeader);
                _workPhoneTv = _mView.FindViewById<TextView>(Resource.Id.WorkPhoneTv);
                _mobilePhoneTv = _mView.FindViewById<TextView>(Resource.Id.MobilePhoneTv);
                _personallEmailLabel = _mView.FindViewById<TextView>(Resource.Id.PersonallEmailLabel);
                _workEmailLabel = _mView.FindViewById<TextView>(Resource.Id.WorkEmailLabel);
                _btnBack = _mView.FindViewById<Button>(Resource.Id.backBtn);
                _progress = _mView.FindViewById<ImageView>(Resource.Id.ProgressImage);

                var llEmployeeDetailHeader = _mView.FindViewById<RelativeLayout>(Resource.Id.llEmployeeDetailHeader);
                var lowerView = _mView.FindViewById<View>(Resource.Id.view5);

                // Started before any data loads so it plays while the photo fetch queued in
                // SetupLayout is running.
                _progressAnimationDrawable = (global::Android.Graphics.Drawables.AnimationDrawable)global::Android.Support.V4.Content.ContextCompat.GetDrawable(_mActivity, Resource.Drawable.loadinganimation);
                _progress.SetImageDrawable(_progressAnimationDrawable);
                _progressAnimationDrawable.Start();

                // Both branches do the same thing against a different host type: unless the host
                // already marks "PROFILE" as selected, the left menu is switched to show the
                // profile row as selected.
                if (GlobalContext.IsSupervisor)
                {
                    LeftMenuListAdapter adapterVariables = ((SvMainActivity)_mActivity).adapter;

                    if (!((SvMainActivity)_mActivity).selectedFragment.Equals("PROFILE"))
                    {
                        adapterVariables = ((SvMainActivity)_mActivity).adapter;
                        ChangeLeftMenuSelection(adapterVariables);
                    }
                }
                else
                {
                    LeftMenuListAdapter adapterVariables = ((EmMainActivity)_mActivity).adapter;

                    if (!((EmMainActivity)_mActivity).selectedFragment.Equals("PROFILE"))
                    {
                        adapterVariables = ((EmMainActivity)_mActivity).adapter;
                        ChangeLeftMenuSelection(adapterVariables);
                    }
                }

                // int.Parse throws when "ID" is missing or not numeric, so callers must pass the
                // employee ID as a string extra.
                _employeeId = int.Parse(Arguments.GetString("ID"));
                _invokedFrom = Arguments.GetString("InvokedFrom");

                // SetupLayout loads _employee through SetEmployee, so it must come before the
                // branch below, which reads _employee.EmployeeID.
                SetupLayout();

                // Supervisors get the section list for any employee. A non-supervisor gets the
                // header hidden and sees the list only on their own record; on another employee's
                // record the list is never given an adapter.
                if (GlobalContext.IsSupervisor)
                {
                    SetupSvEmployeeProfileListView();
                }
                else
                {
                    llEmployeeDetailHeader.Visibility = ViewStates.Gone;
                    lowerView.Visibility = ViewStates.Gone;

                    if (_employee.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
                    {
                        SetupEmployeeProfileListView();
                    }
                }
                // SetupActions unsubscribes before subscribing, so calling it again leaves one
                // email handler per field.
                SetupActions();
                FontSetup();

                // Uses the header's window token to close any soft keyboard still open on the
                // window.
                InputMethodManager imm = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(_txtHeader.WindowToken, HideSoftInputFlags.NotAlways);
            }, null, null);

            return _mView;
        }

        /// <summary>
        /// Shared between the two list builders and the item-click handler; a click position
        /// indexes this list, so it must be the same list that was handed to the adapter.
        /// </summary>
        private List<EmployeeProfileItem> employeeProfileListItems;

        /// <summary>
        /// Sizes the ListView to fit all its rows: the adapter builds the first row and it is
        /// measured, then Helper.GetListHeightReMastered turns the item count, that height and the
        /// divider height into the list height.
        /// </summary>
        private void SetupSvEmployeeProfileListView()
        {
            employeeProfileListItems = GetEmployeeSVProfileItemsList();

            //ListView options List
            ListView listViewEmployeeProfile = _mView.FindViewById<ListView>(Resource.Id.LvEmployeeTaskItems);

            EmployeeProfileListAdapter adapter = new EmployeeProfileListAdapter(_mActivity, employeeProfileListItems);

            var firstItemHeight = 0;
            // With no items the adapter is not asked for a row and the height passed on stays 0.
            if (employeeProfileListItems.Count != 0)
            {
                View listItem = adapter.GetView(0, null, listViewEmployeeProfile);
                if (listItem != null)
                {
                    // Measure(0, 0) passes UNSPECIFIED specs of size 0, so the row reports its
                    // natural height.
                    listItem.Measure(0, 0);
                    firstItemHeight += listItem.MeasuredHeight;
                }
            }

            listViewEmployeeProfile.LayoutParameters.Height = Helper.GetListHeightReMastered(employeeProfileListItems.Count, 0, firstItemHeight, listViewEmployeeProfile.DividerHeight);
            listViewEmployeeProfile.Adapter = adapter;

            // Forwards only the event args; the position is resolved against
            // employeeProfileListItems.
            listViewEmployeeProfile.ItemClick += (object o, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
            {
                EmployeeProfileItemsListView_ItemClick(e);
            };
            listViewEmployeeProfile.Focusable = false;
        }

        /// <summary>
        /// Builds the supervisor's sections for the viewed employee. Nothing is added unless
        /// payroll is enabled. Each entry needs its role-right control, Taxes Withholding also
        /// needs the W2 tax type, and Benefits needs only the UseBenefits flag. The order of the
        /// Add calls is both the display order and the click-position order.
        /// </summary>
        private List<EmployeeProfileItem> GetEmployeeSVProfileItemsList()
        {
            List<EmployeeProfileItem> svProfileListItems = new List<EmployeeProfileItem>();

            if (GlobalContext.PresentationManager.EnablePayroll)
            {
                if (Helper.IsAuthorizedWithControl(Constants.EmployeeContacts, GlobalContext.PresentationManager.RoleRights))
                {
                    svProfileListItems.Add(
                        new EmployeeProfileItem("Emergency Contacts", Resource.Drawable.profile_emergency_contact_icon, () => {

                            Intent emergencyContacts = new Intent();
                            emergencyContacts.SetClass(_mActivity, typeof(EmergencyContactActivity));
                            emergencyContacts.PutExtra("EmployeeID", _employeeId);
                            emergencyContacts.PutExtra("EmployeeName", _employee.FirstName + " " + _employee.LastName);
                            StartActivity(emergencyContacts);
                        }));
                }

                if (Helper.IsAuthorizedWithControl(Constants.EmployeeDependents, GlobalContext.PresentationManager.RoleRights))
                {
                    svProfileListItems.Add(
                        new EmployeeProfileItem("Dependents", Resource.Drawable.profile_dependents_icon, () => {

                            Intent dependents = new Intent();
                            dependents.SetClass(_mActivity, typeof(DependentsActivity));
                            dependents.PutExtra("EmployeeID", _employeeId);
                            dependents.PutExtra("EmployeeName", _employee.FirstName + " " + _employee.LastName);
                            StartActivity(dependents);
                        }));
                }

                // Exact, case-sensitive match; any other tax type, or null, drops the Taxes
                // Withholding entry.
                if (_employee.EETaxType == "W2")
                {
                    if (Helper.IsAuthorizedWithControl(Constants.EmployeeTaxCodes, GlobalContext.PresentationManager.RoleRights))
                    {
                        svProfileListItems.Add(
                            new EmployeeProfileItem("Taxes Withholding", Resource.Drawable.profile_taxes_icon, () => {

                                Intent taxesWithholdings = new Intent();
                                taxesWithholdings.SetClass(_mActivity, typeof(EmployeeTaxesWithholding));
                                taxesWithholdings.PutExtra("EmployeeID", _employeeId);
                                StartActivity(taxesWithholdings);
                            }));
                    }
                }

                if (Helper.IsAuthorizedWithControl(Constants.EmployeeDirectDeposit, GlobalContext.PresentationManager.RoleRights))
                {
                    svProfileListItems.Add(
                        new EmployeeProfileItem("Compensation/Pay", Resource.Drawable.profile_compensation_icon, () => {

                            Intent compensationAndPay = new Intent();
                            compensationAndPay.SetClass(_mActivity, typeof(EmployeeCompensationAndPay));
                            compensationAndPay.PutExtra("EmployeeID", _employeeId);
                            StartActivity(compensationAndPay);
                        }));
                }

                if (Helper.IsAuthorizedWithControl(Constants.EmployeePayHistory, GlobalContext.PresentationManager.RoleRights))
                {
                    svProfileListItems.Add(
                        new EmployeeProfileItem("Pay History", Resource.Drawable.profile_compensation_icon, () => {

                            Intent payHistory = new Intent();
                            payHistory.SetClass(_mActivity, typeof(SvPayHistoryActivity));
                            payHistory.PutExtra("EmployeeID", _employeeId);
                            StartActivity(payHistory);
                        }));
                }

                // Unlike the entries above, Benefits has no role-right check; the company-level
                // UseBenefits flag alone decides it.
                if (GlobalContext.PresentationManager.UseBenefits)
                {
                    svProfileListItems.Add(
                        new EmployeeProfileItem("Benefits", Resource.Drawable.profile_benefits_icon, () => {

                            Intent benefits = new Intent();
                            benefits.SetClass(_mActivity, typeof(SvBenefitsActivity));
                            benefits.PutExtra("EmployeeID", _employeeId);
                            StartActivity(benefits);
                        }));
                }
            }

            return svProfileListItems;
        }

        /// <summary>
        /// Marks "PROFILE" as the selected left-menu entry, then highlights the profile row (full
        /// alpha, arrow shown) and dims the preferences row to alpha 0.5 with its arrow hidden, so
        /// only one of the two looks active.
        /// </summary>
        private static void ChangeLeftMenuSelection(LeftMenuListAdapter adapterVariables)
        {
            Helper.ChangeLeftMenuSelection("PROFILE", adapterVariables.listViews);
            adapterVariables.profileLinearLayout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
            adapterVariables.profileImageView.Alpha = 1f;
            adapterVariables.profileArrow.Visibility = ViewStates.Visible;
            adapterVariables.preferencesLinearLayout.SetBackgroundColor(Color.Transparent);
            adapterVariables.preferencesImageView.Alpha = 0.5f;
            adapterVariables.preferencesArrow.Visibility = ViewStates.Gone;
        }

        private void SetupActions()
        {
            _employeeEmail1.Click -= SendToEmailEvent;
            _employeeEmail2.Click -= SendToEmailEvent;

            _employeeEmail1.Click += SendToEmailEvent;
            _employeeEmail2.Click += SendToEmailEvent;
        }

        /// <summary>
        /// One handler serves both email fields: the mailto: URI is built from the tapped
        /// TextView's own text, so whichever address is displayed is the one mailed.
        /// </summary>
        private void SendToEmailEvent(object sender, EventArgs e)
        {

            Intent intent = new Intent(global::Android.Content.Intent.ActionView);
            intent.SetData(global::Android.Net.Uri.Parse("mailto:" + ((TextView)sender).Text + ""));
            StartActivity(intent);
        }

        // FontSetup()
        private void FontSetup()
        {
            _txtHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _workPhoneTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _mobilePhoneTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _workEmailLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _workEmailLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Order matters: the record is loaded first, then the photo placeholder and its tap
        /// handlers, the edit or add button, and the back or menu button; the photo fetch is queued
        /// next and BindEmployee runs last.
        /// </summary>
        private void SetupLayout()
        {
            SetEmployee(_employeeId);

            _profileImageButton = _mView.FindViewById<ImageView>(Resource.Id.ibProfileImage);

            global::Android.Content.Res.Resources res = _mActivity.Resources;

            // The bundled placeholder is wrapped in a RoundedBitmapDrawable with Circular set, so
            // it draws clipped to a circle.
            Bitmap bitmap = BitmapFactory.DecodeResource(res, Resource.Drawable.profile_icon);

            var roundedBitmapDrawable = a.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(res, bitmap);
            roundedBitmapDrawable.Circular = true;

            _profileImageButton.SetImageDrawable(roundedBitmapDrawable);

            _profileImageButton.SetScaleType(ImageView.ScaleType.FitXy);

            // Each OnCreateView inflates a new view tree, so these += subscriptions land on new
            // views and do not stack.
            _profileImageButton.Click += profileImageButton_Click;
            _profileImageButton.LongClick += profileImageButton_LongClick;

            ImageButton editContact = _mView.FindViewById<ImageButton>(Resource.Id.ibEditEmployee);

            // For anyone other than the signed-in employee the button shows the add-contact icon,
            // matching EditOrAddContact, which inserts a device contact instead of opening the
            // edit screen.
            if (_employee.EmployeeID != GlobalContext.PresentationManager.SelectedEmployeeID)
            {
                editContact.SetImageResource(Resource.Drawable.nav_employee_add);
            }

            editContact.Click += (object sender, EventArgs e) =>
            {
                // Every tap handler in this class goes through Helper.Debounce with the same 350
                // value.
                Helper.Debounce(EditOrAddContact, 350);
            };

            Button editContactTigerText = _mView.FindViewById<Button>(Resource.Id.btnEditEmployeeTiger);

            // When opened from the menu there is no back-stack entry to return to, so the back
            // button is hidden and this button opens the side menu; that cast assumes an
            // EmMainActivity host.
            if (_invokedFrom == "Menu")
            {
                _btnBack.Visibility = ViewStates.Gone;
                editContactTigerText.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        ((EmMainActivity)_mActivity).OpenSideMenu();
                    }, 350);
                };
            }
            else
            {
                // In every other case this button is hidden and back pops this fragment off the
                // activity's back stack.
                editContactTigerText.Visibility = ViewStates.Gone;
                _btnBack.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        _mActivity.FragmentManager.PopBackStack();
                    }, 350);
                };
            }

            // Shows the plain profile_icon resource until GetImageFromServer replaces it with the
            // fetched photo.
            _profileImageButton.SetImageResource(Resource.Drawable.profile_icon);

            // The fetch runs on a pool thread so the web call does not block the UI; it reads
            // _employee, which SetEmployee has already set.
            System.Threading.ThreadPool.QueueUserWorkItem(o => Helper.ActionWrapper(_mActivity, GetImageFromServer, null, null));

            BindEmployee();
        }

        /// <summary>
        /// Fills the detail views from _employee and shows or hides each block based on which
        /// values are present. SetupLayout calls it, and OnActivityResult calls it again after an
        /// edit, so each branch sets visibility explicitly.
        /// </summary>
        private void BindEmployee()
        {
            TextView tvEmployeeHeader = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeNameHeader);
            tvEmployeeHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            if (string.IsNullOrEmpty(_employee.LastName) || string.IsNullOrEmpty(_employee.LastName))
            {
                // With no last name, Name is split on single spaces; a single part is shown as
                // is. "Ana Ruiz" shows as "Ruiz, Ana".
                var names = _employee.Name.Split(new[] { " " }, StringSplitOptions.None);

                var newFormat = names.Length > 1 ? names[1] + ", " + names[0] : _employee.Name;

                tvEmployeeHeader.Text = newFormat;
            }
            else
            {
                tvEmployeeHeader.Text = _employee.LastName + ", " + _employee.FirstName;
            }

            // By how the code below uses them, llAddress is the block hidden when both phones are
            // empty and llJob the block hidden when both emails are empty.
            var llJob = _mView.FindViewById<RelativeLayout>(Resource.Id.llJob);
            var llAddress = _mView.FindViewById<RelativeLayout>(Resource.Id.llAddress);

            TextView tvJobTitle = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeJobTitle);
            tvJobTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            if (string.IsNullOrEmpty(_employee.JobTitle))
            {

                tvJobTitle.Visibility = ViewStates.Gone;
            }
            else
            {
                tvJobTitle.Visibility = ViewStates.Visible;
                tvJobTitle.Text = _employee.JobTitle;
            }

            TextView tvBranch = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeBranch);
            tvBranch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // The branch line appears only when CostCenter1 is set.
            if (!string.IsNullOrEmpty(_employee.CostCenter1))
            {
                tvBranch.Visibility = ViewStates.Visible;
                // Description is read from the CostCenter1Lookup match; a code missing from the
                // lookup leaves the text empty.
                tvBranch.Text = GlobalContext.PresentationManager.CostCenter1Lookup.FirstOrDefault(a => a.Code == _employee.CostCenter1)?.Description;
            }
            else
            {
                tvBranch.Visibility = ViewStates.Gone;
            }

            TextView tvAddressLabel = _mView.FindViewById<TextView>(Resource.Id.tvAddressLabel);
            tvAddressLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            TextView tvEmployeeAddress = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeAddress);
            tvEmployeeAddress.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            // Both joins keep their separators even when a part is empty; an empty Address2 leaves
            // a trailing space, and the second line is formatted "City, State Zip".
            tvEmployeeAddress.Text = _employee.Address1 + " " + _employee.Address2;

            TextView tvEmployeeCityStateZip = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeCityStateZip);
            tvEmployeeCityStateZip.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            tvEmployeeCityStateZip.Text = _employee.City + ", " + _employee.State + " " + _employee.Zip;

            TextView workPhoneLabel = _mView.FindViewById<TextView>(Resource.Id.WorkPhoneLabel);
            var workPhoneDetailView = _mView.FindViewById<View>(Resource.Id.view2);
            workPhoneLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            TextView tvWorkPhoneCode = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeWorkPhone);
            TextView tvMobilePhoneCode = _mView.FindViewById<TextView>(Resource.Id.tvEmployeeMobilePhone);
            tvMobilePhoneCode.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            tvWorkPhoneCode.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // Three cases. With no phones, the block and its divider are hidden. With one phone,
            // only that number and its label show. With both, everything is made visible. The
            // one-phone branch leaves the block and divider as the layout or a previous bind left
            // them.
            if (string.IsNullOrEmpty(_employee.WorkPhone) && string.IsNullOrEmpty(_employee.MobilePhone))
            {
                llAddress.Visibility = ViewStates.Gone;
                workPhoneDetailView.Visibility = ViewStates.Gone;
            }
            else if (string.IsNullOrEmpty(_employee.WorkPhone) || string.IsNullOrEmpty(_employee.MobilePhone))
            {
                if (string.IsNullOrEmpty(_employee.WorkPhone))
                {
                    tvMobilePhoneCode.Text = _employee.MobilePhone;
                    tvMobilePhoneCode.Visibility = ViewStates.Visible;
                    tvWorkPhoneCode.Visibility = ViewStates.Gone;
                    _workPhoneTv.Visibility = ViewStates.Gone;
                }
                else
                {
                    // The extension follows the work number after a single space; an empty
                    // extension leaves a trailing space.
                    tvWorkPhoneCode.Text = _employee.WorkPhone + " " + _employee.WorkPhoneExt;
                    tvWorkPhoneCode.Visibility = ViewStates.Visible;
                    tvMobilePhoneCode.Visibility = ViewStates.Gone;
                    _mobilePhoneTv.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                llAddress.Visibility = ViewStates.Visible;
                workPhoneDetailView.Visibility = ViewStates.Visible;
                tvWorkPhoneCode.Text = _employee.WorkPhone + " " + _employee.WorkPhoneExt;
                tvMobilePhoneCode.Text = _employee.MobilePhone;
                tvWorkPhoneCode.Visibility = ViewStates.Visible;
                tvMobilePhoneCode.Visibility = ViewStates.Visible;
                _workPhoneTv.Visibility = ViewStates.Visible;
                _mobilePhoneTv.Visibility = ViewStates.Visible;
            }


            TextView workEmailLabel = _mView.FindViewById<TextView>(Resource.Id.WorkEmailLabel);
            var workEmailDetailView = _mView.FindViewById<View>(Resource.Id.view4);

            workEmailLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _employeeEmail1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeEmail2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // _employeeEmail1 holds the personal address and _employeeEmail2 the work address, and
            // each is shown with its own label. The same three cases as the phones apply, with the
            // single-email branch leaving llJob and its divider untouched.
            if (string.IsNullOrEmpty(_employee.WorkEmail) && string.IsNullOrEmpty(_employee.PersonalEmail))
            {
                llJob.Visibility = ViewStates.Gone;
                workEmailDetailView.Visibility = ViewStates.Gone;
            }
            else if (string.IsNullOrEmpty(_employee.WorkEmail) || string.IsNullOrEmpty(_employee.PersonalEmail))
            {
                if (string.IsNullOrEmpty(_employee.PersonalEmail))
                {
                    _employeeEmail2.Text = _employee.WorkEmail;
                    _employeeEmail2.Visibility = ViewStates.Visible;
                    _workEmailLabel.Visibility = ViewStates.Visible;
                    _employeeEmail1.Visibility = ViewStates.Gone;
                    _personallEmailLabel.Visibility = ViewStates.Gone;
                }
                else
                {
                    _employeeEmail1.Text = _employee.PersonalEmail;
                    _employeeEmail1.Visibility = ViewStates.Visible;
                    _personallEmailLabel.Visibility = ViewStates.Visible;
                    _employeeEmail2.Visibility = ViewStates.Gone;
                    _workEmailLabel.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                llJob.Visibility = ViewStates.Visible;
                workEmailDetailView.Visibility = ViewStates.Visible;
                _employeeEmail1.Text = _employee.PersonalEmail;
                _employeeEmail2.Text = _employee.WorkEmail;
                _employeeEmail1.Visibility = ViewStates.Visible;
                _employeeEmail2.Visibility = ViewStates.Visible;
                _personallEmailLabel.Visibility = ViewStates.Visible;
                _workEmailLabel.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Looks up the first local row with a matching EmployeeID. Only when nothing is stored
        /// locally and the ID is the signed-in employee's does it fall back to the service,
        /// synchronously on the calling thread, which during OnCreateView is the UI thread. In any
        /// other miss _employee becomes null. The using block disposes the connection after the
        /// service call as well.
        /// </summary>
        private void SetEmployee(int employeeID)
        {
            using (SQLiteConnection database = new DataContext().GetDataContextConnection())
            {
                EmployeeDirectory employee = database.Table<EmployeeDirectory>().Where(c => c.EmployeeID == employeeID).FirstOrDefault();
                // if the employee is not stored locally and is the selected employee, get the employee's info from the webservice.
                if (employee == null && employeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
                {
                    string employeeInfo = _timeCardService.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                    _employee = EmployeeDirectory.GetInstance(employeeInfo);
                }
                else
                {
                    _employee = employee;
                }
            }
        }

        /// <summary>
        /// ElementAt uses the click position to pick the entry, then runs its action, which starts
        /// the matching activity.
        /// </summary>
        private void EmployeeProfileItemsListView_ItemClick(global::Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            EmployeeProfileItem item = employeeProfileListItems.ElementAt(e.Position);
            item.ItemAction.Invoke();
        }

        /// <summary>
        /// Builds the signed-in employee's own sections, passing SelectedEmployeeID instead of the
        /// viewed ID. Compared with the supervisor list, Taxes Withholding depends only on the W2
        /// tax type, Compensation/Pay is added whenever payroll is on, Dependents passes no extras,
        /// and there is no Pay History or Benefits. The local list shadows the field; the caller
        /// assigns it.
        /// </summary>
        private List<EmployeeProfileItem> GetEmployeeProfileItemsList()
        {
            List<EmployeeProfileItem> employeeProfileListItems = new List<EmployeeProfileItem>();

            if (GlobalContext.PresentationManager.EnablePayroll)
            {
                if (Helper.IsAuthorizedWithControl(Constants.EmployeeContacts, GlobalContext.PresentationManager.RoleRights))
                {
                    employeeProfileListItems.Add(
                       new EmployeeProfileItem("Emergency Contacts", Resource.Drawable.profile_emergency_contact_icon, () => {

                           Intent emergencyContacts = new Intent();
                           emergencyContacts.SetClass(_mActivity, typeof(EmergencyContactActivity));
                           emergencyContacts.PutExtra("EmployeeID", GlobalContext.PresentationManager.SelectedEmployeeID);
                           StartActivity(emergencyContacts);
                       }));
                }

                if (Helper.IsAuthorizedWithControl(Constants.EmployeeDependents, GlobalContext.PresentationManager.RoleRights))
                {
                    employeeProfileListItems.Add(
                        new EmployeeProfileItem("Dependents", Resource.Drawable.profile_dependents_icon, () => {

                            Intent dependents = new Intent();
                            dependents.SetClass(_mActivity, typeof(DependentsActivity));
                            StartActivity(dependents);
                        }));
                }

                if (_employee.EETaxType == "W2")
                {
                    employeeProfileListItems.Add(
                        new EmployeeProfileItem("Taxes Withholding", Resource.Drawable.profile_taxes_icon, () => {

                            Intent taxesWithholdings = new Intent();
                            taxesWithholdings.SetClass(_mActivity, typeof(EmployeeTaxesWithholding));
                            taxesWithholdings.PutExtra("EmployeeID", GlobalContext.PresentationManager.SelectedEmployeeID);
                            StartActivity(taxesWithholdings);
                        }));
                }


                employeeProfileListItems.Add(
                    new EmployeeProfileItem("Compensation/Pay", Resource.Drawable.profile_compensation_icon, () => {

                        Intent compensationAndPay = new Intent();
                        compensationAndPay.SetClass(_mActivity, typeof(EmployeeCompensationAndPay));
                        compensationAndPay.PutExtra("EmployeeID", GlobalContext.PresentationManager.SelectedEmployeeID);
                        StartActivity(compensationAndPay);

                    }));
            }

            return employeeProfileListItems;
        }

        /// <summary>
        /// Sets the list height to Helper.GetDetailListHeight(_mActivity, 170) plus 30 dp per item
        /// converted to pixels. At density 2.0 with 4 items the rows add 4 × 60 = 240 px.
        /// Convert.ToInt32 rounds each 30 × density to the nearest integer, so density 1.33 gives
        /// 39.9, rounded to 40 per item.
        /// </summary>
        private void SetupEmployeeProfileListView()
        {
            employeeProfileListItems = GetEmployeeProfileItemsList();

            //ListView options List
            ListView listViewEmployeeProfile = _mView.FindViewById<ListView>(Resource.Id.LvEmployeeTaskItems);

            var displayMetrics = Resources.DisplayMetrics;
            // there is an issue in Xamarin. It always calculate the height without margin.
            // so we have to hard code the Density.
             
            listViewEmployeeProfile.LayoutParameters.Height = Helper.GetDetailListHeight(_mActivity, 170) + (employeeProfileListItems.Count * System.Convert.ToInt32((30) * displayMetrics.Density));

            EmployeeProfileListAdapter adapter = new EmployeeProfileListAdapter(_mActivity, employeeProfileListItems);
            listViewEmployeeProfile.Adapter = adapter;

            listViewEmployeeProfile.ItemClick += (object o, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
            {
                EmployeeProfileItemsListView_ItemClick(e);
            };
            listViewEmployeeProfile.Focusable = false;
        }

        /// <summary>
        /// Runs on a pool thread. It stores the returned bytes even when null, which clears any
        /// older photo, and decodes the bitmap and builds the circular drawable off the UI thread.
        /// Only the view changes are posted with RunOnUiThread, and the spinner is stopped in both
        /// cases.
        /// </summary>
        private void GetImageFromServer()
        {
            byte[] imageData = _timeCardService.GetEmployeeDirecotryImage(
                GlobalContext.UserName,
                GlobalContext.Password,
                GlobalContext.UserType,
                _employee.EmployeeID);

            _imageData = imageData;

            if (imageData != null)
            {
                Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

                var dr = a.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(_mActivity.Resources, bitmap);
                dr.Circular = true;
                _mActivity.RunOnUiThread(() =>
                {
                    Helper.ActionWrapper(_mActivity, () =>
                    {
                        _profileImageButton.SetImageDrawable(dr);
                        _profileImageButton.SetScaleType(ImageView.ScaleType.FitXy);
                    }, null, null);
                });

                // Set on the pool thread after the view update is posted, so a tap in between can
                // still open the photo menu.
                _isImageSet = true;
            }
            _mActivity.RunOnUiThread(() =>
            {
                _progress.Visibility = ViewStates.Gone;
                _progressAnimationDrawable.Stop();
            });
        }

        /// <summary>
        /// Only Result.Ok is handled; a cancelled camera, gallery or edit screen does nothing and
        /// leaves any photo menu open.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                #region RequestImageHandler

                if (requestCode == _editContact)
                {
                    // With the "CompanyDirectory" right, a DirectoryListSyncTask is started with
                    // the username, password and user type as Java strings, in that order, to
                    // refresh the directory.
                    if (Helper.IsAuthorizedWithControl("CompanyDirectory", GlobalContext.PresentationManager.RoleRights))
                    {
                        var asynckTask = new DirectoryListSyncTask(_mActivity, _timeCardService);
                        asynckTask.Execute(
                        new Java.Lang.String(GlobalContext.UserName), //Username
                        new Java.Lang.String(GlobalContext.Password),//Password
                        new Java.Lang.String(GlobalContext.UserType) //Usertype
                        );
                    }

                    // The reload always fetches the signed-in user's info; EditOrAddContact opens
                    // the edit screen only for that user's own record. The call runs synchronously
                    // on the UI thread before the rebind.
                    _employee = EmployeeDirectory.GetInstance(_timeCardService.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType));
                    BindEmployee();
                }
                else
                {
                    // The camera and gallery results come here. The handler reads _tempFileName
                    // and, through the callbacks, marks the image as set so the next tap opens the
                    // viewer, and keeps the stored image's bytes for it to show.
                    new HomeFragmentResultHandler(_mActivity, _mView, () => _isImageSet = true, imageData => _imageData = imageData, Resource.Id.ibProfileImage).HandleActivityResult(requestCode, data, _tempFileName);

                    if (_customDialog != null)
                    {
                        _customDialog.Close();
                    }
                }

                #endregion       
            }
        }

        /// <summary>
        /// Runs on a pool thread. DeleteUserImage takes only the credentials, so it removes the
        /// signed-in user's image, which is why Remove Photo is offered only on the user's own
        /// record.
        /// </summary>
        private void RemoveImageFromServer()
        {
            _timeCardService.DeleteUserImage(
                GlobalContext.UserName,
                GlobalContext.Password,
                GlobalContext.UserType);
            _result = true;
        }

        /// <summary>
        /// Opens the photo viewer dialog. The stored bytes, if any, are shown as a circular image;
        /// otherwise the layout's own image stays. Change Photo appears only on the user's own
        /// record, and it closes this dialog before opening the photo menu.
        /// </summary>
        private void LoadPhoto()
        {

            Dialog imageDialog = new Dialog(_mActivity, Resource.Style.EmployeeImageDialog);

            View view = _mActivity.LayoutInflater.Inflate(Resource.Layout.EmployeeDetailImageViewDialog, null);
            ImageView image = view.FindViewById<ImageView>(Resource.Id.EmployeeImageView);

            if (_imageData != null)
            {
                Bitmap bitmap = BitmapFactory.DecodeByteArray(_imageData, 0, _imageData.Length);

                var dr = a.V4.Graphics.Drawable.RoundedBitmapDrawableFactory.Create(_mActivity.Resources, bitmap);
                dr.Circular = true;
                image.SetImageDrawable(dr);
                image.SetScaleType(ImageView.ScaleType.FitXy);
            }

            imageDialog.SetContentView(view);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            Button btnChangePhoto = view.FindViewById<Button>(Resource.Id.btnChangePhoto);

            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnChangePhoto.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            btnCancel.Click += (object sender, EventArgs e) =>
            {
                UITools.SafelyDismissDialog(_mActivity, imageDialog);
            };
            if (
                _employee.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
            {
                btnChangePhoto.Visibility = ViewStates.Visible;
                btnChangePhoto.Click += delegate
                {
                    Helper.Debounce(() => {
                        UITools.SafelyDismissDialog(_mActivity, imageDialog);
                        LoadPhotoMenu();
                    }, 350);
                };
            }
            else
            {
                btnChangePhoto.Visibility = ViewStates.Gone;
            }

            imageDialog.SetContentView(view);
            imageDialog.Window.DecorView.Top = 100;
            imageDialog.Show();
            // The window layout is set after Show so the dialog spans the screen width and wraps
            // its content height.
            Window window = imageDialog.Window;
            window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Does nothing unless the record is the signed-in employee's. It builds a three-item menu
        /// titled "Add Photo" and stores it in _customDialog so OnActivityResult can close it.
        /// </summary>
        private void LoadPhotoMenu()
        {
            if (_employee.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
            {
                Helper.ActionWrapper(_mActivity, () => {
                    var menu = new List<ActionTitle>();

                    menu.Add(new ActionTitle { Title = "Camera", Action = () => {

                        // Records the time the camera was opened, stored on
                        // HomeFragmentResultHandler for its own use.
                        HomeFragmentResultHandler.CameraOpenedMillis = Java.Lang.JavaSystem.CurrentTimeMillis();
                        if (DeviceHelper.API24andHigher())
                        {
                            _tempFileName = "";
                            var photoURI = GetOutputMediaFileUri(1);
                            Intent it = new Intent(MediaStore.ActionImageCapture);
                            it.PutExtra(MediaStore.ExtraOutput, photoURI);
                            it.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                            // If no app handles ACTION_IMAGE_CAPTURE, nothing is started and no
                            // message is shown.
                            if (it.ResolveActivity(_mActivity.PackageManager) != null)
                                StartActivityForResult(it, HomeFragmentResultHandler.RequestImageCapture);
                        }
                        else
                        {
                            _tempFileName = "";
                            var _photo = Java.IO.File.CreateTempFile("zalrotrophoto", ".png", Application.Context.ExternalCacheDir);
                            _photo.SetWritable(true, false);
                            _tempFileName = Application.Context.ExternalCacheDir + "/" + _photo.Name;

                            Intent cameraIntent = new Intent(MediaStore.ActionImageCapture);

                            cameraIntent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                            // The DeviceHelper check decides whether the output URI extra is sent;
                            // when it is skipped, the result handler receives whatever the camera
                            // returns in the intent instead.
                            if (!DeviceHelper.IsGalaxyS4AndRunningLollipop())
                                cameraIntent.PutExtra(MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(_photo));
                            try
                            {
                                StartActivityForResult(cameraIntent, HomeFragmentResultHandler.RequestImageCapture);
                            }
                            catch (Exception ex)
                            {
                                // A failure to start the camera is logged through
                                // DataContext.SaveException and the menu stays as it is.
                                DataContext.SaveException<Exception>("EmployeeDirectoryDetail.LoadPhotoMenu", ex);
                                Console.WriteLine("Requests failed");
                            }
                        }
                    } });
                    menu.Add(new ActionTitle { Title = "Choose from Library", Action = () => {
                        Intent galleryIntent = new Intent();

                        galleryIntent.SetType("image/*");
                        galleryIntent.SetAction(Intent.ActionGetContent);
                        StartActivityForResult(global::Android.Content.Intent.CreateChooser(galleryIntent, "Select Photo"), HomeFragmentResultHandler.RequestImageContent);
                    } });
                    menu.Add(new ActionTitle { Title = "Remove Photo", Action = () => {
                        // The placeholder is put back at once in this view and in the static
                        // left-menu image, before the server delete finishes on a pool thread.
                        _profileImageButton.SetImageResource(Resource.Drawable.profile_icon);
                        LeftMenuListAdapter.userImageView.SetImageResource(Resource.Drawable.profile_icon);
                        System.Threading.ThreadPool.QueueUserWorkItem(o => Helper.ActionWrapper(_mActivity, RemoveImageFromServer, null, null));
                        // Cleared so the next tap on the photo opens this menu rather than the
                        // viewer.
                        _isImageSet = false;
                    } });

                    var actionMenu = menu;

                    _customDialog = new ActionTitlesCustomDialog(_mActivity, actionMenu, "Add Photo");

                    _customDialog.Show();
                }, null, null);
            }
        }

        /// <summary>
        /// Handles only type 1; any other value returns null. The public Pictures/"MyApplication"
        /// folder must exist or be creatable, or null is returned before any file is made. The
        /// photo file itself is created in the activity's external cache dir, and its path goes
        /// into _tempFileName.
        /// </summary>
        private global::Android.Net.Uri GetOutputMediaFileUri(int type)
        {
            Java.IO.File mediaStorageDir = new Java.IO.File(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures), "MyApplication");

            if (!mediaStorageDir.Exists())
            {
                if (!mediaStorageDir.Mkdirs())
                {
                    return null;
                }
            }
            Java.IO.File finalFile;

            if (type == 1)
            {
                finalFile = Java.IO.File.CreateTempFile("zalrotrophoto", ".png", _mActivity.ExternalCacheDir);
                finalFile.SetWritable(true, false);
                _tempFileName = _mActivity.ExternalCacheDir + "/" + finalFile.Name;
            }
            else
            {
                return null;
            }

            // The authority is the package name plus ".fileprovider"; it must match a FileProvider
            // declared in the app manifest, or GetUriForFile throws.
            var photoURI = global::Android.Support.V4.Content.FileProvider.GetUriForFile(_mActivity,
                                       Application.Context.PackageName + ".fileprovider",
                                       finalFile);
            return photoURI;

        }

        /// <summary>
        /// With a photo set the tap opens the viewer; otherwise it opens the photo menu. For
        /// another employee's record without a photo that menu does nothing, so the tap has no
        /// effect.
        /// </summary>
        void profileImageButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() => {
                if (_isImageSet)
                {
                    LoadPhoto();
                }
                else
                {
                    LoadPhotoMenu();
                }
            }, 350);
        }

        /// <summary>
        /// A long press skips the viewer and always goes to the photo menu, subject to the same
        /// own-record check inside LoadPhotoMenu.
        /// </summary>
        void profileImageButton_LongClick(object sender, View.LongClickEventArgs e)
        {
            Helper.Debounce(() => {
                LoadPhotoMenu();
            }, 350);
        }

        /// <summary>
        /// On the user's own record this opens the edit screen for a result under _editContact.
        /// Otherwise it starts a device-contacts insert prefilled from _employee: the work email
        /// and phone are marked as work, the personal email as other, and the mobile as mobile.
        /// </summary>
        private void EditOrAddContact()
        {
            if (_employee.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
            {
                Intent emergencyContacts = new Intent();
                emergencyContacts.SetClass(_mActivity, typeof(EmployeeDirectoryEdit));
                emergencyContacts.PutExtra("EmployeeID", GlobalContext.PresentationManager.SelectedEmployeeID);
                StartActivityForResult(emergencyContacts, _editContact);
            }
            else
            {
                Intent intent = new Intent();
                intent.SetType(global::Android.Provider.ContactsContract.Contacts.ContentType);
                intent.SetAction(Intent.ActionInsert);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.Name, _employee.FirstName + " " + _employee.LastName);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.Company, GlobalContext.PresentationManager.SelectedCompanyName);

                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.Email, _employee.WorkEmail);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.EmailType, (int)EmailDataKind.Work);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.SecondaryEmail, _employee.PersonalEmail);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.SecondaryEmailType, (int)EmailDataKind.Other);

                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.JobTitle, _employee.JobTitle);

                // The extension is appended after a comma, which dialers treat as a pause before
                // sending the following digits.
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.Phone, _employee.WorkPhone + "," + _employee.WorkPhoneExt);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.PhoneType, (int)PhoneDataKind.Work);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.SecondaryPhone, _employee.MobilePhone);
                intent.PutExtra(global::Android.Provider.ContactsContract.Intents.Insert.SecondaryPhoneType, (int)PhoneDataKind.Mobile);

                // Extra rows go through Insert.Data: a photo row only when bytes are held, and the
                // postal-address row every time.
                List<ContentValues> data = new List<ContentValues>();

                if (_imageData != null)
                {
                    ContentValues row0 = new ContentValues();
                    row0.Put(global::Android.Provider.ContactsContract.DataColumns.Mimetype, global::Android.Provider.ContactsContract.CommonDataKinds.Photo.ContentItemType);
                    row0.Put(global::Android.Provider.ContactsContract.DataColumns.Data15, _imageData);
                    data.Add(row0);
                }

                ContentValues row1 = new ContentValues();
                row1.Put(global::Android.Provider.ContactsContract.DataColumns.Mimetype, global::Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType);
                row1.Put(global::Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal.Street, _employee.Address1 + " " + _employee.Address2);
                row1.Put(global::Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal.City, _employee.City);
                row1.Put(global::Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal.Region, _employee.State);
                row1.Put(global::Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal.Postcode, _employee.Zip);
                data.Add(row1);

                intent.PutParcelableArrayListExtra(global::Android.Provider.ContactsContract.Intents.Insert.Data, data.ToArray());
                StartActivity(intent);
            }
        }

        #endregion
    }
}
