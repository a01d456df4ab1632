/*
 * Shows a read-only view of one employee request, with its type, long-form date, note and a status
 * icon, filled in by an EmployeeRequestPresenter through the IEmployeeRequestView properties. The
 * edit button either opens GeneralRequestDetailActivity for the same request id (non-supervisors)
 * or returns that id to the caller (supervisors). A delete button appears only when the role and
 * status checks in OnCreate allow it. Deleting asks for confirmation, shows progress and calls
 * GeneralRequestsTasks.Delete on a pool thread. The success and failure callbacks report back on
 * the UI thread through the shared overlay field.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Presenters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
 [Activity(Label = @"EmployeeRequestLocked", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
 public class GeneralRequestLockedActivity : MainActivity, IEmployeeRequestView
 {
  EmployeeRequestPresenter _presenter;
  /// <summary>
  /// Holds whichever message box is currently showing (confirmation, success or retry) so its
  /// callbacks can close it.
  /// </summary>
  private CustomMessageBox overlay;
  Button btnBack;
  Button deleteButton;
  ImageButton btnEdit;
  TextView mainText;
  AppCompatImageView statusIconIV;

  protected override void OnCreate(Bundle bundle)
  {
   base.OnCreate(bundle);

   SetContentView(Resource.Layout.EmployeeRequestDetailLocked);

   statusIconIV = FindViewById<AppCompatImageView>(Resource.Id.statusIconIV);
   deleteButton = FindViewById<Button>(Resource.Id.deleteButton);
   mainText = FindViewById<TextView>(Resource.Id.mainText);

   _presenter = new EmployeeRequestPresenter(this);
   _presenter.OnInitilizePreseneter();

   if (GlobalContext.IsSupervisor)
   {
    mainText.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).Name;
   }

   // By C# precedence this reads as (has Edit right on Requests and is supervisor) or (not
   // supervisor and status text is "Pending"). The status text is whatever was in txtStatus when
   // the presenter finished initializing.
   if (Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeRequestsAddress, "Edit", "Requests", GlobalContext.PresentationManager.RoleRights) && GlobalContext.IsSupervisor ||
    (!GlobalContext.IsSupervisor && txtStatus.Text == "Pending"))
   {
    ShowDeleteButton();
   }

   // SetupActions must run before SetupFonts because it assigns btnBack, which SetupFonts styles.
   SetupActions();
   SetupFonts();
  }

  private void SetupFonts()
  {
   var label4 = FindViewById<TextView>(Resource.Id.label4);
   var label1 = FindViewById<TextView>(Resource.Id.txtStatus);
   var label2 = FindViewById<TextView>(Resource.Id.label2);
   var label3 = FindViewById<TextView>(Resource.Id.label3);
   var label5 = FindViewById<TextView>(Resource.Id.txtDate);
   var label6 = FindViewById<TextView>(Resource.Id.label6);
   var label7 = FindViewById<TextView>(Resource.Id.txtNote);

   mainText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label4.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label3.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label6.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label7.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   btnPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
   label5.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
   label1.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
   deleteButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
  }

  private void SetupActions()
  {
   btnBack = FindViewById<Button>(Resource.Id.btnBack);
   btnEdit = FindViewById<ImageButton>(Resource.Id.btnEdit);

   btnBack.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     this.Finish();
    }, 350);
   };

   btnEdit.Visibility = ViewStates.Visible;

   btnEdit.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     // The same request id is passed on in both branches, and this screen closes in both.
     var time = new Intent();
     time.PutExtra("RequestID", EmployeeRequestID);

     if (!GlobalContext.IsSupervisor)
     {
      // A non-supervisor moves to the editable form, and the "Edit Request" label becomes its
      // heading.
      time.SetClass(this, typeof(GeneralRequestDetailActivity));
      time.PutExtra("Label", "Edit Request");

      StartActivity(time);
     }
     else
     {
      // A supervisor hands the id back to the calling activity as an Ok result instead of opening
      // the editor here.
      SetResult(Result.Ok, time);
     }
     Finish();
    }, 350);
   };
  }

  private void ShowDeleteButton()
  {
   deleteButton.Visibility = ViewStates.Visible;
   // The handler is attached inside ShowDeleteButton, and OnCreate calls that method at most once,
   // so one tap opens one confirmation.
   deleteButton.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     RunOnUiThread(() =>
     {
      overlay = new CustomMessageBox(this, "Delete Pending Request", "Would you like to delete this pending request?",
       CustomMessageBox.MessageType.Information, true, true, false, "No", "Yes", false, () =>
       {
        overlay.Close();
       }, () =>
       {
        overlay.Close();
        // The overlay is closed before DeleteRequest runs, because the delete callbacks put a new
        // box into the same field.
        DeleteRequest();
       });
      overlay.Show();
     });
    }, 350);
   };
  }

  private void DeleteRequest()
  {
   var _progressDialog = new CustomProgressDialog(this, "Deleting Request In Progress...");
   _progressDialog.Show();
   // The delete runs off the UI thread, so both callbacks switch back with RunOnUiThread before
   // touching dialogs.
   ThreadPool.QueueUserWorkItem(async _ =>
   {
    var id = EmployeeRequestID;

    Action Success = () =>
    {
     RunOnUiThread(() =>
     {
      UITools.SafelyDismissDialog(this, _progressDialog);
      overlay = new CustomMessageBox(this, "Success", "Successfully deleted your request.",
       CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () =>
       {
        overlay.Close();
       }, () =>
       {
        overlay.Close();
        // Only the OK button of the success box closes the screen. The other button just dismisses
        // the message.
        Finish();
       });
      overlay.Show();
     });
    };

    Action Failure = () =>
    {
     RunOnUiThread(() =>
     {
      UITools.SafelyDismissDialog(this, _progressDialog);
      overlay = new CustomMessageBox(this, "Error", "Unfortunately there was a server communication error while deleting your request, would you like to try again?",
       CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () =>
       {
        overlay.Close();
       },
       () =>
       {
        overlay.Close();
        // Retrying calls DeleteRequest again, which shows a fresh progress dialog and repeats the
        // whole delete.
        DeleteRequest();
       });
      overlay.Show();
     });
    };

    await GeneralRequestsTasks.Delete(id, Success, Failure);
   });
  }

  #region IEmployeeRequestView

  public int EmployeeRequestID => Intent.GetIntExtra("RequestID", 0);

  public void LoadView()
  {
   //do nothing
  }

  global::Android.Widget.Button btnPolicyType => this.FindViewById<global::Android.Widget.Button>(Resource.Id.btnPolicyType);
  TextView txtDate => this.FindViewById<global::Android.Widget.TextView>(Resource.Id.txtDate);
  TextView txtNote => this.FindViewById<global::Android.Widget.TextView>(Resource.Id.txtNote);
  TextView txtStatus => this.FindViewById<global::Android.Widget.TextView>(Resource.Id.txtStatus);

  public DateTime? Date
  {
   set
   {
    if (value != null)
    {
     // The long date format is shown here, and the getter parses that same text back. An empty
     // label gives null.
     txtDate.Text = ((DateTime)value).ToLongDateString();
    }
   }
   get
   {
    if (!string.IsNullOrEmpty(txtDate.Text))
    {
     return DateTime.Parse(txtDate.Text);
    }

    return null;
   }
  }
  public string Note
  {
   get
   {
    return txtNote.Text;
   }
   set
   {
    txtNote.Text = value;
   }
  }
  public string RequestType
  {
   get
   {
    return btnPolicyType.Text;
   }
   set
   {
    btnPolicyType.Text = value;
   }
  }
  public EmployeeRequestStatus Status
  {
   set
   {
    txtStatus.Text = Enum.GetName(typeof(EmployeeRequestStatus), value);
    // The icon is chosen from the enum name just written. "Scheduled" uses the approved icon and
    // "Used" the scheduled icon, and any other name keeps the current image.
    switch (txtStatus.Text)
    {
     case "Pending":
      statusIconIV.SetImageResource(Resource.Drawable.icon_employeerequest_pendingc);
      break;
     case "Scheduled":
      statusIconIV.SetImageResource(Resource.Drawable.icon_employeerequest_approvedc);
      break;
     case "Used":
      statusIconIV.SetImageResource(Resource.Drawable.icon_employeerequest_scheduledc);
      break;
     case "Decline":
      statusIconIV.SetImageResource(Resource.Drawable.icon_employeerequest_declinedc);
      break;
    }
   }

   get
   {
    return EmployeeRequestStatus.Pending;
   }
  }

  #endregion

  public void SubmitView()
  {
   //do nothing
  }
 }
}
