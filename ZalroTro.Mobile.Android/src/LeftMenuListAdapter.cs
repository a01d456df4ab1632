/*
 * Drives the navigation drawer's list: each position becomes either a menu row or a section row,
 * and is inflated only once and cached in views, so later GetView calls return the same view. A
 * section titled "Logo" shows a logo, and any other section becomes a profile header filled from
 * the time-card service or from GlobalContext. SetupLayout binds the header's child views to
 * fields, and SetupActions, SetupFonts and GetImageFromServer then use those fields, so that order
 * is required. Header clicks open a settings or profile fragment, log out, switch profile, or
 * start a camera or gallery pick for result. Static fields share the photo, image and switch state
 * across instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using Android.Support.V4.Content;
using Android.Provider;
using Java.IO;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Also acts as the pending-request notifier: UpdateSupervisorRequestsMenuItem registers this
    /// instance in LoginTask.PendingRequestNotifier.
    /// </summary>
    public class LeftMenuListAdapter : BaseAdapter, IPendingRequestNotifier
    {
        /// <summary>
        /// Set to true as soon as the logout confirmation box is shown, whether or not the user
        /// then confirms; this class never sets it back to false.
        /// </summary>
        public static bool logoutClicked = false;

        /// <summary>
        /// Reassigned by SetupLayout each time a profile header is created, so it points at the
        /// newest header's picture; the Remove Photo action also writes to it.
        /// </summary>
        public static ImageView userImageView;
        /// <summary>
        /// Set to false when logout is clicked and to true once the switch-profile progress dialog
        /// is shown on the login screen.
        /// </summary>
        public static bool switchUser = false;
        public static CustomProgressDialog switchUserDialog = null;
        /// <summary>
        /// Bytes last fetched from the service for the profile picture; null means no picture, and
        /// LoadPhoto reads it for the full-screen view.
        /// </summary>
        byte[] userImage;

        public ListView m_DrawerList;
        public ImageView profileImageView;
        public ImageView preferencesImageView;
        public ImageView profileArrow;
        public ImageView preferencesArrow;
        public ImageView arrowImageView;
        public ImageView profileDropdownArrow;

        /// <summary>
        /// True after ImageLoad receives non-null bytes, false after null bytes or Remove Photo;
        /// the picture-change click uses it to choose the full-screen view or the add-photo menu.
        /// </summary>
        public static bool isImageSet = false;
        public RelativeLayout profileLinearLayout;
        public RelativeLayout preferencesLinearLayout;
        public RelativeLayout relativeLayoutRoundBackground;
        public RelativeLayout switchUserAccountLayout;
        public RelativeLayout relativeLayout;
        public RelativeLayout profilePictureChangeRL;

        /// <summary>
        /// Path of the temporary PNG made for a camera capture, built as ExternalCacheDir + "/" +
        /// file name; it is cleared to "" before each capture attempt.
        /// </summary>
        public static string tempFileName = "";
        /// <summary>
        /// Holds the first ViewHolder built for each menu-item position;
        /// Helper.ChangeLeftMenuSelection gets this map to change which row is highlighted.
        /// </summary>
        public Dictionary<int, LeftMenuListAdapter.ViewHolder> listViews = new Dictionary<int, LeftMenuListAdapter.ViewHolder>();

        public ActionTitlesCustomDialog customDialog;

        /// <summary>
        /// One service instance is shared by every call in this class, and each call runs
        /// synchronously on the thread that makes it.
        /// </summary>
        WebService.MyTimeCardService _timeCardService = new WebService.MyTimeCardService();

        private EmployeeDirectory employee;
        private Fragment fragment;
        private readonly bool isSupervisor;
        private string loginAs;
        private LinearLayout logoutLinearLayout;

        private Activity m_Context;
        private DrawerLayout m_Drawer;

        private List<LeftMenuItem> menuItems;
        private readonly string name;
        private Button switchUserButton;
        private Button profileButton;
        private Button preferencesButton;
        private Button logoutButton;
        private Button profilePicChangeButton;
        private TextView txtTitle;
        private TextView jobTextView;
        private TextView companyNameTv;
        /// <summary>
        /// Row cache from position to (title, view); the title lets
        /// UpdateSupervisorRequestsMenuItem find a row by its text.
        /// </summary>
        private Dictionary<int, Tuple<string, View>> views;
        private ViewGroup parentView;

        /// <summary>
        /// ToList copies the caller's list, so later changes to that list do not alter Count or
        /// what a position maps to; rows are built lazily in GetView.
        /// </summary>
        public LeftMenuListAdapter(Activity context, List<LeftMenuItem> menuItems, DrawerLayout m_Drawer, ListView m_DrawerList, string name, bool isSupervisor)
        {
            m_Context = context;
            this.menuItems = menuItems.ToList();
            this.m_Drawer = m_Drawer;
            this.m_DrawerList = m_DrawerList;
            views = new Dictionary<int, Tuple<string, View>>();
            this.name = name;
            this.isSupervisor = isSupervisor;
        }

        public override int Count
        {
            get { return menuItems.Count; }
        }

        public override int ViewTypeCount
        {
            // Matches the two cell types GetView switches on: 0 for a menu item, 1 for a section.
            get { return 2; }
        }

        /// <summary>
        /// Fetches the directory picture by EmployeeID when not a supervisor and the employee has
        /// been loaded, and otherwise the logged-in user's own picture. The bytes are kept in
        /// userImage and passed to ImageLoad, which posts the view changes to the UI thread.
        /// </summary>
        void GetImageFromServer(ImageView userImageView, bool supervisor)
        {
            userImage = null;
            if (!supervisor && this.employee != null)
            {
                userImage = _timeCardService.GetEmployeeDirecotryImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, employee.EmployeeID);
            }
            else
                userImage = _timeCardService.GetUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);

            ImageLoad(userImageView, userImage);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The list has no item objects, so the position itself is returned as the item.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            // getCellType must return 0 or 1; Android requires a view type between 0 and
            // ViewTypeCount - 1.
            return menuItems[position].getCellType();
        }

        /// <summary>
        /// The recycled view argument is ignored: each position is created once and then served
        /// from views. Example: the first call for position 3 with cell type 0 runs CreateItem,
        /// which stores views[3], and the next call for 3 returns views[3].Item2. A view type other
        /// than 0 or 1 is neither built nor cached, so null is returned.
        /// </summary>
        public override View GetView(int position, View crap, ViewGroup parent)
        {
            if (position < 0)
                return null;

            // Kept only as a field; nothing else in this class reads it.
            parentView = parent;

            View convertView = null;

            int viewType = GetItemViewType(position);

            if (!views.ContainsKey(position))
            {
                switch (viewType)
                {
                    case 0://menu item
                        convertView = CreateItem(position, parent);
                        break;
                    case 1://section
                        convertView = CreateSection(position, parent);
                        break;
                }
            }
            else
            {
                convertView = views[position].Item2;
            }

            return convertView;
        }

        /// <summary>
        /// Only changes anything once a row titled exactly "Approve Requests" has been created. Its
        /// badge shows the sum of the three pending counts. Example: 2 requests, 0 absences and 1
        /// expense give a visible "3", while three zeros hide the badge with Gone.
        /// </summary>
        public void UpdateSupervisorRequestsMenuItem()
        {
            LoginTask.PendingRequestNotifier = this;

            // Compares the cached titles with case-sensitive ==; FirstOrDefault yields null for a
            // Tuple when no row matches, which skips the update.
            var requestsMenuTitle = views.Where(k => k.Value.Item1 == "Approve Requests").Select(l => l.Value).FirstOrDefault();

            if (requestsMenuTitle != null)
            {
                TextView notificationCount = requestsMenuTitle.Item2.FindViewById<TextView>(Resource.Id.notificationMenuCount);

                int pendingRequests = 0;

                pendingRequests += DataContext.GetPendingRequestsCount();

                pendingRequests += DataContext.GetPendingAbsenceCount();

                pendingRequests += DataContext.GetPendingExpensesCount();

                if (pendingRequests > 0)
                {
                    notificationCount.Visibility = ViewStates.Visible;
                    notificationCount.Text = pendingRequests.ToString();
                }
                else
                {
                    notificationCount.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Inflates one menu row, styles it by title, stores the child views in a ViewHolder, and
        /// records the row in both listViews and views.
        /// </summary>
        View CreateItem(int position, ViewGroup parent)
        {
            View convertView = m_Context.LayoutInflater.Inflate(
                    Resource.Layout.LeftMenuListItem, parent, false);

            ViewHolder viewHolder = new ViewHolder();

            viewHolder.Layout = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            TextView title = convertView.FindViewById<TextView>(Resource.Id.txtTitle);
            ImageView icon = convertView.FindViewById<ImageView>(Resource.Id.imgLogo);

            ImageView arrowIcon = convertView.FindViewById<ImageView>(Resource.Id.arrowImageView);

            // Rows other than HOME draw their icon at half opacity, while HOME keeps full opacity,
            // the highlight colour and a visible arrow, so HOME starts out as the selected row.
            if (!menuItems[position].getTitle().Equals("HOME"))
            {
                icon.Alpha = 0.5f;
            }

            if (menuItems[position].getTitle().Equals("HOME"))
            {
                viewHolder.Layout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
                arrowIcon.Visibility = ViewStates.Visible;
            }


            // Only while building the last position, and only when the stored quick-punch setting
            // is non-empty and converts to true, is PUNCH made the selection. Convert.ToBoolean
            // accepts only "True" or "False" text, ignoring case, and throws on anything else.
            if (!string.IsNullOrEmpty(Helper.RetrieveSettings(m_Context, Constants.SettingQuickPunch)))
            {
                if (position == menuItems.Count() - 1)
                {
                    if (Convert.ToBoolean(Helper.RetrieveSettings(m_Context, Constants.SettingQuickPunch)))
                    {
                        Helper.ChangeLeftMenuSelection("PUNCH", listViews);
                    }
                }
                

            }


            title.Text = menuItems[position].getTitle();
            if (icon != null)
            {
                icon.SetImageResource(menuItems[position].getIcon());
            }

            viewHolder.Title = title;
            viewHolder.Icon = icon;
            viewHolder.Layout = viewHolder.Layout;

            // The plain Tag holds the title for every row; HOME and PUNCH also get a keyed tag
            // whose key is their fragment layout id.
            viewHolder.Layout.Tag = title.Text;

            switch (title.Text)
            {
                case "HOME":
                    viewHolder.Layout.SetTag(Resource.Layout.TimeCardsView, title.Text);
                    break;
                case "PUNCH":
                    viewHolder.Layout.SetTag(Resource.Layout.PunchView, title.Text);
                    break;
            }
            viewHolder.ArrowIcon = arrowIcon;

            viewHolder.Title.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);

            // listViews keeps the first holder for a position, while views is simply overwritten.
            if (!listViews.ContainsKey(position))
                listViews.Add(position, viewHolder);

            views[position] = new Tuple<string, View>(title.Text, convertView);

            return convertView;
        }

        /// <summary>
        /// A section titled "Logo" inflates the logo layout; any other section becomes the profile
        /// header, which makes network calls on the thread that called GetView.
        /// </summary>
        View CreateSection(int position, ViewGroup parent)
        {
            View convertView = null;
            ViewHolder viewHolder = null;
            string itemTitle = "";

            if (menuItems.ElementAt(position).getTitle().Equals("Logo"))
            {
                convertView = m_Context.LayoutInflater.Inflate(Resource.Layout.LeftMenuListSection, parent, false);
                viewHolder = new ViewHolder();

                ImageView logo = (ImageView)convertView.FindViewById(Resource.Id.imgSectionLogo);
                viewHolder.Logo = logo;
                itemTitle = menuItems[position].getTitle();
            }
            else
            {
                convertView = m_Context.LayoutInflater.Inflate(Resource.Layout.RightMenuListSection, parent, false);
                viewHolder = new ViewHolder();
                // SetupLayout must come first, because every header field used below is filled by
                // it for this freshly inflated view.
                SetupLayout(convertView);
                if (!isSupervisor)
                {
                    // The employee record arrives as a string and is parsed by
                    // EmployeeDirectory.GetInstance; GetImageFromServer later uses its EmployeeID.
                    string emp = _timeCardService.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                    employee = EmployeeDirectory.GetInstance(emp);
                    itemTitle = menuItems[position].getTitle();
                    txtTitle.Text = employee.Name;

                    // An empty job title hides the job line instead of leaving a blank gap.
                    if (string.IsNullOrEmpty(employee.JobTitle))
                    {
                        jobTextView.Visibility = ViewStates.Gone;
                    }

                    else
                    {
                        jobTextView.Text = employee.JobTitle;
                    }

                    companyNameTv.Text = GlobalContext.PresentationManager.SelectedCompanyName;
                    GetImageFromServer(userImageView, false);
                }
                else
                {
                    // For supervisors the profile entry is hidden and the role line reads
                    // "Supervisor" only when UserType is exactly "Supervisor"; any other type
                    // reads "Admin".
                    profileLinearLayout.Visibility = ViewStates.Gone;

                    txtTitle.Text = GlobalContext.PresentationManager.UserFullName;

                    if (GlobalContext.UserType.Equals("Supervisor"))
                    {
                        jobTextView.Text = "Supervisor";
                    }

                    else
                    {
                        jobTextView.Text = "Admin";
                    }

                    companyNameTv.Text = GlobalContext.PresentationManager.SelectedCompanyName;
                    GetImageFromServer(userImageView, true);
                }

                viewHolder.Title = txtTitle;
                viewHolder.Job = jobTextView;



                // SetupActions is called for every header creation; it removes each named handler
                // before adding it again, so repeats do not stack them.
                SetupActions();

                SetupFonts();
            }

            // In the supervisor branch itemTitle stays "", so that header is cached with an empty
            // title.
            views[position] = new Tuple<string, View>(itemTitle, convertView);

            return convertView;
        }

        /// <summary>
        /// Holds a row's child views: CreateItem sets Layout, Title, Icon and ArrowIcon, and
        /// CreateSection sets Logo, or Title and Job.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ArrowIcon { get; set; }
            public ImageView Icon { get; set; }

            public TextView Job { get; set; }
            public RelativeLayout Layout { get; set; }

            public ImageView Logo { get; set; }
            public Button NotificationButton { get; set; }
            public TextView Title { get; set; }
        }

        /// <summary>
        /// Shows userImage as a circle in a full-screen dialog; if userImage is null the image view
        /// keeps its layout default. Close dismisses the dialog, and Edit, after a 350 ms debounce,
        /// dismisses it and opens LoadPhotoMenu.
        /// </summary>
        void LoadPhoto()
        {
            Helper.ActionWrapper(m_Context, () =>
            {
                // Dialog with full screen (black)
                Dialog imageDialog = new Dialog(m_Context, global::Android.Resource.Style.ThemeBlackNoTitlebarFullscreen);
                View v = m_Context.LayoutInflater.Inflate(Resource.Layout.ProfileImageFullDialog, null);
                ImageView im = v.FindViewById<ImageView>(Resource.Id.profile_iv);
                if (userImage != null)
                {
                    Bitmap bmp = BitmapFactory.DecodeByteArray(userImage, 0, userImage.Length);
                    RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(m_Context.Resources, bmp);
                    dr.Circular = true;
                    im.SetImageDrawable(dr);
                    im.SetScaleType(ImageView.ScaleType.FitXy);
                }
                imageDialog.SetContentView(v);
                var closeButton = v.FindViewById<Button>(Resource.Id.closeImageDialogBtn);
                var editButton = v.FindViewById<Button>(Resource.Id.editImageDialogBtn);

                closeButton.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
                editButton.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);

                closeButton.Click += (a, b) => { UITools.SafelyDismissDialog(m_Context, imageDialog); };
                editButton.Visibility = ViewStates.Visible;
                editButton.Click += (object a, EventArgs b) => {
                    Helper.Debounce(
                        ()=>
                        {
                            UITools.SafelyDismissDialog(m_Context, imageDialog);
                            LoadPhotoMenu();
                        },350);
                  };

                imageDialog.SetContentView(v);
                imageDialog.Window.DecorView.Top = 100;
                imageDialog.Show();
                Window window = imageDialog.Window;
                // Sizing the window after Show makes it full width and only as tall as its
                // content.
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
            },null,null);
        }

        /// <summary>
        /// Offers three actions in a dialog titled "Add Photo". Camera and gallery results come
        /// back through StartActivityForResult under HomeFragmentResultHandler's request codes.
        /// </summary>
        void LoadPhotoMenu()
        {
            Helper.ActionWrapper(m_Context, () =>
            {
                var actionTitles = new List<ActionTitle>();
                actionTitles.Add(new ActionTitle { Title = "Camera", Action = new Action(() =>
                    {
                        // Stores the moment the camera is opened in a static of
                        // HomeFragmentResultHandler before anything is launched.
                        HomeFragmentResultHandler.CameraOpenedMillis = Java.Lang.JavaSystem.CurrentTimeMillis();
                        if (DeviceHelper.API24andHigher())
                        {
                            tempFileName = "";
                            // Also sets tempFileName; it returns null when the pictures directory
                            // cannot be created, and the extra is then null.
                            global::Android.Net.Uri profilePicFileUri = GetOutputMediaFileUri(1);
                            Intent intent = new Intent(MediaStore.ActionImageCapture);
                            intent.PutExtra(MediaStore.ExtraOutput, profilePicFileUri);
                            intent.PutExtra("android.intent.extras.CAMERA_FACING", 1); //front camera
                            // When no app can handle the capture intent, nothing is started and
                            // the user sees no response.
                            if (intent.ResolveActivity(m_Context.PackageManager) != null)
                            {
                                m_Context.StartActivityForResult(intent, HomeFragmentResultHandler.RequestImageCapture);
                            }
                        }
                        else
                        {
                                tempFileName = "";
                             //Set the filename for image/video capture:
                             File file = File.CreateTempFile("zalrotrophoto", ".png", global::Android.App.Application.Context.ExternalCacheDir);
                            file.SetWritable(true, false);

                            tempFileName = $"{ (global::Android.App.Application.Context.ExternalCacheDir)}/" + $"{ file.Name }";

                            //Open the device's camera:
                            Intent cameraIntent = new Intent(MediaStore.ActionImageCapture);
                             cameraIntent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
                            // On the device this check matches, no output Uri is passed, so the
                            // camera does not write to the temp file even though tempFileName is
                            // set.
                            if (!DeviceHelper.IsGalaxyS4AndRunningLollipop())
                                cameraIntent.PutExtra(MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(file));
                            try
                            {
                                     m_Context.StartActivityForResult(cameraIntent, HomeFragmentResultHandler.RequestImageCapture);
                            }
                            catch (Exception ex)
                            {
                                    DataContext.SaveException(nameof(LeftMenuListAdapter) + "." + nameof(LoadPhotoMenu), ex);
                                System.Console.WriteLine("Requests failed");
                            }
                        }
                    })
                });
                actionTitles.Add(new ActionTitle { Title = "Choose from Library", Action = new Action(() =>
                    {
                        Intent photoPickIntent = new Intent();
                        photoPickIntent.SetType("image/*");
                        photoPickIntent.SetAction(Intent.ActionGetContent);
                        m_Context.StartActivityForResult(Intent.CreateChooser(photoPickIntent, "Select Photo"), HomeFragmentResultHandler.RequestImageContent);
                    }) });
                actionTitles.Add(new ActionTitle { Title = "Remove Photo", Action = new Action(() =>
                    {
                        // The default picture appears at once and isImageSet is cleared at once,
                        // while the server deletion runs on a thread-pool worker and finishes
                        // later.
                        userImageView.SetImageResource(Resource.Drawable.profileImageDefaultNoBorders);
                        ThreadPool.QueueUserWorkItem(o =>
                        {
                            Helper.ActionWrapper(m_Context, RemoveImageFromServer, null, null);
                        });
                        isImageSet = false;
                    }) });
                customDialog = new ActionTitlesCustomDialog(m_Context, actionTitles, "Add Photo");
                customDialog.Show();
            },null,null);
        }

        /// <summary>
        /// Ensures the Pictures/MyApplication directory exists, returning null if it cannot be
        /// made, but creates the temp file in ExternalCacheDir. Only type 1 is handled; any other
        /// type returns null.
        /// </summary>
        private global::Android.Net.Uri GetOutputMediaFileUri(int type)//1- image //2-video
        {
            File _dir;
            _dir = new File(
                      $"{ (global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures)) }/MyApplication");

            if (!_dir.Exists())
            {
                if (!_dir.Mkdirs())
                {
                    return null;
                }
            }

            File file;
            if (type == 1)
            {
                file = File.CreateTempFile("zalrotrophoto", ".png", m_Context.ExternalCacheDir);
                file.SetWritable(true, false);
                tempFileName = $"{ m_Context.ExternalCacheDir}/" + $"{file.Name}";
            }
            else
                return null;

            // The authority must equal a FileProvider declared in the app manifest, here the
            // package name followed by ".fileprovider".
            global::Android.Net.Uri uri = FileProvider.GetUriForFile(m_Context,$"{ (global::Android.App.Application.Context.PackageName) }.fileprovider", file);

            return uri;
        }

        /// <summary>
        /// Sets isImageSet and decodes the picture on the calling thread, then posts the view
        /// changes to the UI thread. Non-null bytes get the overlay background and a circular
        /// drawable; null bytes remove the background.
        /// </summary>
        void ImageLoad(ImageView userImageView, byte[] userImage)
        {
            if (userImage != null)
            {
                isImageSet = true;
                Bitmap bmp = BitmapFactory.DecodeByteArray(userImage, 0, userImage.Length);
                RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(m_Context.Resources, bmp);
                dr.Circular = true;
                m_Context.RunOnUiThread(() => {
                    Helper.ActionWrapper(m_Context, () =>
                    {
                        relativeLayoutRoundBackground.SetBackgroundResource(Resource.Drawable.profile_picture_overlay_shape);
                        userImageView.SetImageDrawable(dr);
                        userImageView.SetScaleType(ImageView.ScaleType.FitXy);
                    },null,null);
                });
            }
            else
            {
                isImageSet = false;
                m_Context.RunOnUiThread(() => {

                    // Resource id 0 removes the background.
                    relativeLayoutRoundBackground.SetBackgroundResource(0);
                });
            }
        }

        /// <summary>
        /// Clears switchUser, then after a 350 ms debounce asks for confirmation; Yes finishes the
        /// activity and Cancel only closes the box.
        /// </summary>
        private void LogOutButtonOrLayout_Click(object sender, EventArgs e)
        {
            switchUser = false;
            Helper.Debounce(() =>
            {
                CustomMessageBox message = null;
                message = new CustomMessageBox(m_Context,
                    "Logout",
                    "Are you sure you want to logout?",
                    CustomMessageBox.MessageType.Information,
                    showCancelButton: true,
                    showOkButton: true,
                    showNeutralButton: false,
                    cancelButtonText: "Cancel",
                    okButtonText: "Yes",
                    allowClose: true,
                    cancelEvent: () => { message.Close(); },
                    okEvent: () => { m_Context.Finish(); },
                    neutralEvent: null,
                    showInputField: false);

                message.Show();
                logoutClicked = true;
            }, 350);
        }

        /// <summary>
        /// Picks the employee or supervisor settings fragment, passes an empty title to
        /// ChangeLeftMenuSelection, highlights preferences, dims profile, and swaps content_frame
        /// with a back-stack entry before closing the drawer.
        /// </summary>
        private void PreferencesButtonOrLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (!isSupervisor)
                {
                    fragment = new EmSettingsFragment();
                }
                else
                {
                    fragment = new SvSettingsFragment();
                }
                Helper.ChangeLeftMenuSelection("", listViews);
                profileLinearLayout.SetBackgroundColor(Color.Transparent);
                profileImageView.Alpha = 0.5f;
                profileArrow.Visibility = ViewStates.Gone;
                preferencesLinearLayout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
                preferencesImageView.Alpha = 1f;
                preferencesArrow.Visibility = ViewStates.Visible;
                m_Context.FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment, "Preferences").AddToBackStack("tag").Commit();
                m_Drawer.CloseDrawer(m_DrawerList);
            }, 350);
        }

        /// <summary>
        /// When a picture is set, fetches the current user's image synchronously before showing it
        /// full-screen; otherwise goes straight to the add-photo menu. SetupActions binds this
        /// handler only when GlobalContext.IsSupervisor is true.
        /// </summary>
        private void ProfilePictureChangeButtonOrLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (isImageSet)
                {
                    userImage = _timeCardService.GetUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                    LoadPhoto();
                }
                else
                {
                    LoadPhotoMenu();
                }
            }, 350);
        }

        /// <summary>
        /// Opens the employee detail with InvokedFrom "Menu" and the selected employee ID, then
        /// makes the reverse of the preferences highlight swap; this fragment is also tagged
        /// "Preferences".
        /// </summary>
        private void ProfileButtonOrLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                fragment = new EmployeeDirectoryDetail();
            
                Bundle args = new Bundle();
                args.PutString("InvokedFrom", "Menu");
                args.PutString("ID", GlobalContext.PresentationManager.SelectedEmployeeID.ToString());

                fragment.Arguments = args;
            

                Helper.ChangeLeftMenuSelection("", listViews);
                preferencesLinearLayout.SetBackgroundColor(Color.Transparent);
                preferencesImageView.Alpha = 0.5f;
                preferencesArrow.Visibility = ViewStates.Gone;
                profileLinearLayout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
                profileImageView.Alpha = 1f;
                profileArrow.Visibility = ViewStates.Visible;
                m_Context.FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment, "Preferences").AddToBackStack("tag").Commit();
                m_Drawer.CloseDrawer(m_DrawerList);
            }, 350);
        }
        /// <summary>
        /// Each named handler is removed and then added, which leaves exactly one subscription per
        /// view even if this runs more than once on the same views. The header toggle lambda is
        /// added on every call, and each call follows a fresh inflate.
        /// </summary>
        private void SetupActions()
        {
            // Unbind events
            profileLinearLayout.Click -= ProfileButtonOrLayout_Click;
            profileButton.Click -= ProfileButtonOrLayout_Click;
            preferencesLinearLayout.Click -= PreferencesButtonOrLayout_Click;
            preferencesButton.Click -= PreferencesButtonOrLayout_Click;
            logoutButton.Click -= LogOutButtonOrLayout_Click;
            logoutLinearLayout.Click -= LogOutButtonOrLayout_Click;
            switchUserButton.Click -= SwitchUserLayout_Click;
            switchUserAccountLayout.Click -= SwitchUserLayout_Click;
            if (GlobalContext.IsSupervisor)
            {
                profilePictureChangeRL.Click -= ProfilePictureChangeButtonOrLayout_Click;
                profilePicChangeButton.Click -= ProfilePictureChangeButtonOrLayout_Click;
                profilePictureChangeRL.Click += ProfilePictureChangeButtonOrLayout_Click;
                profilePicChangeButton.Click += ProfilePictureChangeButtonOrLayout_Click;
            }
            //Bind events
            profileLinearLayout.Click += ProfileButtonOrLayout_Click;
            profileButton.Click += ProfileButtonOrLayout_Click;
            preferencesLinearLayout.Click += PreferencesButtonOrLayout_Click;
            preferencesButton.Click += PreferencesButtonOrLayout_Click;
            logoutButton.Click += LogOutButtonOrLayout_Click;
            logoutLinearLayout.Click += LogOutButtonOrLayout_Click;
            switchUserButton.Click += SwitchUserLayout_Click;
            switchUserAccountLayout.Click += SwitchUserLayout_Click;

            relativeLayout.Click += (a, b) =>
            {
                // The visibility of the preferences row serves as the open or closed state of the
                // dropdown; closing hides every entry and shows the down arrow again.
                if (preferencesLinearLayout.Visibility == ViewStates.Visible)
                {
                    relativeLayout.SetBackgroundColor(Color.Transparent);
                    profileLinearLayout.Visibility = ViewStates.Gone;
                    preferencesLinearLayout.Visibility = ViewStates.Gone;
                    logoutLinearLayout.Visibility = ViewStates.Gone;

                    arrowImageView.Visibility = ViewStates.Gone;
                    switchUserAccountLayout.Visibility = ViewStates.Gone;
                    if (isSupervisor)
                    {
                        profilePictureChangeRL.Visibility = ViewStates.Gone;
                    }
                    profileDropdownArrow.Visibility = ViewStates.Visible;
                }
                else
                {
                    // GlobalContext.IsSupervisor and the constructor's isSupervisor are checked
                    // separately; when both are true the profile row stays Invisible, keeping its
                    // space, and the picture-change row is shown.
                    if (GlobalContext.IsSupervisor)
                    {
                        profileLinearLayout.Visibility = ViewStates.Invisible;
                    }
                    

                    relativeLayout.SetBackgroundResource(Resource.Drawable.DrawerArrowUpBg);

                    if (!isSupervisor)
                    {
                        profileLinearLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        profilePictureChangeRL.Visibility = ViewStates.Visible;

                    }
                    preferencesLinearLayout.Visibility = ViewStates.Visible;
                    logoutLinearLayout.Visibility = ViewStates.Visible;
                    switchUserAccountLayout.Visibility = ViewStates.Visible;
                    // The switch entry appears only when another login type exists; loginAs is
                    // taken from it for SwitchUserAccountLayoutAsync, and a value matching none of
                    // the three cases keeps the previous loginAs.
                    if (GlobalContext.PresentationManager.OtherLoginUserType != null)
                    {
                        int? userType = GlobalContext.PresentationManager.OtherLoginUserType;
                        switch (userType)
                        {
                            case (int)Enums.UserType.Administrator: loginAs = "Administrator"; break;
                            case (int)Enums.UserType.Supervisor: loginAs = "Supervisor"; break;
                            case (int)Enums.UserType.Employee: loginAs = "Employee"; break;
                        }

                        switchUserAccountLayout.Visibility = ViewStates.Visible;
                        switchUserButton.Text = GlobalContext.PresentationManager.GetOtherLoginText();
                    }
                    else
                    {
                        switchUserAccountLayout.Visibility = ViewStates.Gone;
                    }
                    arrowImageView.Visibility = ViewStates.Visible;
                    profileDropdownArrow.Visibility = ViewStates.Gone;
                }
            };
        }


        /// <summary>
        /// The picture-change button is styled under the same GlobalContext.IsSupervisor condition
        /// that SetupActions binds it under.
        /// </summary>
        private void SetupFonts()
        {
            txtTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            jobTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            profileButton.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            preferencesButton.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            logoutButton.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            companyNameTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            switchUserButton.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            if (GlobalContext.IsSupervisor)
            {
                profilePicChangeButton.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Rebinds every header field, including the static userImageView, to the children of the
        /// header view just inflated.
        /// </summary>
        private void SetupLayout(View convertView)
        {
            txtTitle = (TextView)convertView.FindViewById(Resource.Id.txtSectionTitle);
            userImageView = convertView.FindViewById<ImageView>(Resource.Id.userImageView);

            jobTextView = (TextView)convertView.FindViewById(Resource.Id.txtjobtitle);
            profileButton = convertView.FindViewById<Button>(Resource.Id.profileButton);
            preferencesButton = convertView.FindViewById<Button>(Resource.Id.preferencesButton);
            logoutButton = convertView.FindViewById<Button>(Resource.Id.logoutButton);
            relativeLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            relativeLayoutRoundBackground = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutRoundBackground);
            profilePictureChangeRL = convertView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout5);
            profilePicChangeButton = convertView.FindViewById<Button>(Resource.Id.profilePictureChangeButton);
            profileLinearLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.profileLinearLayout);
            profileImageView = convertView.FindViewById<ImageView>(Resource.Id.profileImageView);
            profileArrow = convertView.FindViewById<ImageView>(Resource.Id.profileArrow);
            preferencesArrow = convertView.FindViewById<ImageView>(Resource.Id.preferencesArrow);
            preferencesLinearLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.preferencesLinearLayout);
            preferencesImageView = convertView.FindViewById<ImageView>(Resource.Id.preferencesImageView);

            switchUserAccountLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.switchUserAccountLayout);
            switchUserButton = convertView.FindViewById<Button>(Resource.Id.switchUserButton);
            logoutLinearLayout = convertView.FindViewById<LinearLayout>(Resource.Id.logoutLinearLayout);

            arrowImageView = convertView.FindViewById<ImageView>(Resource.Id.arrowImageView);
            profileDropdownArrow = convertView.FindViewById<ImageView>(Resource.Id.profileDropdownArrow);

            companyNameTv = convertView.FindViewById<TextView>(Resource.Id.companyNameTv);
        }

        /// <summary>
        /// Runs on the calling thread, and only the logout is queued to the thread pool. The
        /// credentials are read before Finish, and LoginTask is started without waiting for that
        /// logout to finish.
        /// </summary>
        private void SwitchUserAccountLayoutAsync()
        {
            WebService.MyClockService _myClockService = new WebService.MyClockService();
            LoginTask _loginTask = new LoginTask(m_Context, _myClockService, null);
            string username = ZalroTro.Mobile.Shared.GlobalContext.UserName;

            // Splits at the last '@', so "a@b@c" gives "a@b" and "c"; the user name must contain
            // an '@'.
            int atSymbolIndex = username.LastIndexOf("@");

            string usernameOnly = username.Substring(0, atSymbolIndex);
            string emailOnly = username.Substring(atSymbolIndex + 1);

            string passwordOnly = ZalroTro.Mobile.Shared.GlobalContext.Password;
            string remember = Helper.RetrieveSettings(m_Context, Constants.Remember);

            // Finishes this activity before the progress dialog is shown on the login screen's
            // context.
            m_Context.Finish();

            System.Threading.ThreadPool.QueueUserWorkItem(async (_) =>
            {
                await LogoutSessionTask.Logout().ConfigureAwait(false);
            });

            // The dialog belongs to Login.loginContext and is shown on that activity's UI thread;
            // switchUser becomes true only after Show.
            switchUserDialog = new CustomProgressDialog(Login.loginContext, "Switching Profiles....please wait");

            Login.loginContext.RunOnUiThread(() => {
                switchUserDialog.Show();
                switchUser = true;
            });

            // The final false is passed to LoginTask together with the split name, the password,
            // loginAs and the stored remember setting.
            _loginTask.Execute(usernameOnly, emailOnly, passwordOnly, loginAs, remember, false);
        }

        /// <summary>
        /// After a 350 ms debounce asks for confirmation; Yes starts the switch and then closes the
        /// box, while Cancel only closes it.
        /// </summary>
        private void SwitchUserLayout_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                CustomMessageBox message = null;
                message = new CustomMessageBox(m_Context,
                    "Switch Profile",
                    "Are you sure you want to switch profile?",
                    CustomMessageBox.MessageType.Information,
                    showCancelButton: true,
                    showOkButton: true,
                    showNeutralButton: false,
                    cancelButtonText: "Cancel",
                    okButtonText: "Yes",
                    allowClose: true,
                    cancelEvent: () => { message.Close(); },
                    okEvent: () =>
                    {
                        SwitchUserAccountLayoutAsync();
                        message.Close();
                    },
                    neutralEvent: null,
                    showInputField: false);

                message.Show();
            }, 350);
        }

        void RemoveImageFromServer()
        {
            // Runs on a thread-pool worker through ActionWrapper, so this blocking service call
            // does not hold the UI thread.
            _timeCardService.DeleteUserImage(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
        }
    }
}
