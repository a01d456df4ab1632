/*
 * Shows an editable form for an employee request: a date button, a request-type button that opens
 * a lookup screen, a note field and a status label. OnCreate builds an EmployeeRequestPresenter
 * over this activity, and the presenter reads and writes the form through the IEmployeeRequestView
 * properties. The type comes back through OnActivityResult and the date through a picker dialog.
 * The done button runs SubmitView, which validates through the presenter and then sends the
 * request to the time card web service on a pool thread. Success returns Result.Ok to the caller
 * and closes the screen, while a failure leaves it open with an error message.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Presenters;
using System.Linq;
using ZalroTro.Mobile.Android.Tools;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Android.UI.Tools;
using System.Threading;
using Android.Support.V4.Content.Res;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Presentation.Mobile;
using Android.Content;
using Android.Graphics;

namespace ZalroTro.Mobile.Android
{
 [Activity(Label = @"EmployeeRequest", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
 public class GeneralRequestDetailActivity : MainActivity, IEmployeeRequestView
 {
  EmployeeRequestPresenter _presenter;
  WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;

  /// <summary>
  /// Read from the starting intent on each access. It is 0 when no RequestID extra was passed, and
  /// the Date setter treats that as a new request.
  /// </summary>
  public int EmployeeRequestID => Intent.GetIntExtra("RequestID", 0);

  TextView mainText;
  Button btnBack;

  public void LoadView()
  {
   //do nothing
  }

  protected override void OnCreate(Bundle bundle)
  {
   base.OnCreate(bundle);

   SetContentView(Resource.Layout.EmployeeRequestDetailAdd);

   _presenter = new EmployeeRequestPresenter(this);
   _presenter.OnInitilizePreseneter();

   mainText = FindViewById<TextView>(Resource.Id.mainText);

   // A supervisor sees the name of the selected employee, looked up in the cached employee list by
   // SelectedEmployeeID.
   if (GlobalContext.IsSupervisor)
   {
    mainText.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).Name;
   }

   var labelFromIntent = Intent.GetStringExtra("Label");
   // The intent label replaces the heading only for non-supervisors, so a supervisor keeps the
   // employee name even when a label was passed.
   if (!GlobalContext.IsSupervisor && labelFromIntent != null)
   {
    mainText.Text = labelFromIntent;
   }

   // SetupFonts must run first because it assigns btnBack, which SetupActions then subscribes to.
   SetupFonts();
   SetupActions();

   var icon = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.triangular_chevron, null);
   // Shrinks the chevron to 40 px narrower and 25 px shorter than its natural size.
   // SetCompoundDrawables draws a drawable at the bounds already set on it, so the size has to be
   // fixed before the call.
   icon.SetBounds(0, 0, icon.IntrinsicWidth - 40, icon.IntrinsicHeight - 25);
   btnPolicyType.SetCompoundDrawables(null, null, icon, null);
  }

  private void SetupFonts()
  {
   var label1 = FindViewById<TextView>(Resource.Id.label1);
   var label2 = FindViewById<TextView>(Resource.Id.txtStatus);
   var lableStatus = FindViewById<TextView>(Resource.Id.label6);
   var label4 = FindViewById<TextView>(Resource.Id.label4);
   var label5 = FindViewById<TextView>(Resource.Id.label5);
   var txtNt = FindViewById<EditText>(Resource.Id.txtNote);
   btnBack = FindViewById<Button>(Resource.Id.btnBack);

   txtStartDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   lableStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label4.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   label5.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   txtNt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   mainText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   btnPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
  }

  private void SetupActions()
  {
   var btnDone = FindViewById<ImageButton>(Resource.Id.btnDone);
   btnDone.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     // Clearing focus from the note before hiding the keyboard leaves no focused text field to
     // bring the keyboard back.
     txtNote.ClearFocus();
     HideKeyboard();
     SubmitView();
    }, 350);
   };

   btnBack.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     txtNote.ClearFocus();
     HideKeyboard();
     this.Finish();
    }, 350);
   };

   txtStartDate.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     ShowDate(txtStartDate);
    }, 350);
   };

   btnPolicyType.Click += (sender, e) =>
   {
    Helper.Debounce(() => { ShowLookupForm(); }, 350);
   };
  }

  void HideKeyboard()
  {
   // The keyboard is hidden through the window token of the focused view, so nothing happens when
   // no view has focus.
   var view = CurrentFocus;
   if (view != null)
   {
    var inputMethodManager = (InputMethodManager)this.GetSystemService(Service.InputMethodService);
    inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
   }
  }

  #region IEmployeeRequestView

  /// <summary>
  /// These view properties call FindViewById on every access and return the current widget rather
  /// than a cached one.
  /// </summary>
  public global::Android.Widget.Button btnPolicyType => this.FindViewById<global::Android.Widget.Button>(Resource.Id.btnPolicyType);
  public global::Android.Widget.EditText txtNote => this.FindViewById<global::Android.Widget.EditText>(Resource.Id.txtNote);
  public global::Android.Widget.Button txtStartDate => this.FindViewById<global::Android.Widget.Button>(Resource.Id.txtStartDate);
  public global::Android.Widget.TextView txtStatus => this.FindViewById<global::Android.Widget.TextView>(Resource.Id.txtStatus);

  public DateTime? Date
  {
   set
   {
    // The date is shown only when editing an existing request (non-zero id). For a new request the
    // button stays blank until the user picks a date.
    if (EmployeeRequestID != 0)
    {
     if (value != null)
     {
      txtStartDate.Text = ((DateTime)value).ToShortDateString();
     }
    }
   }
   get
   {
    if (!string.IsNullOrEmpty(txtStartDate.Text))
    {
     // Reads back the short date text that the setter or the picker wrote. Empty text yields null,
     // meaning no date chosen.
     return DateTime.Parse(txtStartDate.Text);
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
    // The status is kept only as the enum member name in the label, and the getter parses that
    // name back. Any other text in the label makes Enum.Parse throw.
    txtStatus.Text = Enum.GetName(typeof(EmployeeRequestStatus), value);
   }

   get
   {
    return (EmployeeRequestStatus)Enum.Parse(typeof(EmployeeRequestStatus), txtStatus.Text);
   }
  }

  #endregion

  #region Methods

  void ShowDate(Button buttonCalled)
  {
   // Opens the picker on the date already on the button, or on today when the button is empty or
   // its text does not parse.
   var selectedDateTime = DateTime.Now;

   if (!string.IsNullOrEmpty(buttonCalled.Text))
   {
    DateTime.TryParse(buttonCalled.Text, out selectedDateTime);
   }

   var dialog = new global::Android.App.Dialog(this);

   var viewDialogLayout = LayoutInflater.Inflate(Resource.Layout.DialogDate, null);
   var viewSwitcher = (ViewSwitcher)viewDialogLayout.FindViewById(Resource.Id.viewSwitcher);
   var viewSwitcherLayout = LayoutInflater.Inflate(Resource.Layout.ViewSwitcherDate, null);
   var datePicker = (DatePicker)viewSwitcherLayout.FindViewById(Resource.Id.datePicker);

   // DatePicker months are zero-based, so March (3) is passed as 2, and the Click handler below
   // adds 1 back.
   datePicker.UpdateDate(selectedDateTime.Year, selectedDateTime.Month - 1, selectedDateTime.Day);

   var btnClose = viewDialogLayout.FindViewById<Button>(Resource.Id.btn_close);
   var btnDone = viewDialogLayout.FindViewById<Button>(Resource.Id.btn_done);

   // The generic close and done buttons of the dialog layout are hidden; btn_clear and btn_cancel
   // act instead.
   btnClose.Visibility = ViewStates.Invisible;
   btnDone.Visibility = ViewStates.Invisible;

   var btnClear = viewDialogLayout.FindViewById<Button>(Resource.Id.btn_clear);
   var btnCancel = viewDialogLayout.FindViewById<Button>(Resource.Id.btn_cancel);

   btnClear.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
   btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

   btnClear.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     // btn_clear writes the picked date to the calling button as a short date string and then
     // dismisses the dialog.
     buttonCalled.Text = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToShortDateString();
     UITools.SafelyDismissDialog(this, dialog);
    }, 350);
   };

   btnCancel.Click += (sender, e) =>
   {
    Helper.Debounce(() =>
    {
     UITools.SafelyDismissDialog(this, dialog);
    }, 350);
   };

   viewSwitcher.AddView(viewSwitcherLayout, 0);

   // Feature id 1 is Window.FEATURE_NO_TITLE and must be requested before SetContentView.
   dialog.RequestWindowFeature(1);
   dialog.SetContentView(viewDialogLayout);
   dialog.Show();
  }

  void ShowLookupForm()
  {
   var codeLookup = new Intent();

   codeLookup.SetClass(this, typeof(LookupEntityForm));
   codeLookup.PutExtra("TopLable", "Request Type");
   // The "Select Type" placeholder is sent as an empty selection so the lookup screen starts with
   // nothing chosen.
   codeLookup.PutExtra("Selected", btnPolicyType.Text == "Select Type" ? "" : btnPolicyType.Text);

   this.StartActivityForResult(codeLookup, 0);
  }

  public void SubmitView()
  {
   // PostView runs before ValidateView so the presenter validates what is currently on the form.
   _presenter.PostView();

   String message;

   if (!_presenter.ValidateView(out message))
   {
    // Declared as null before it is created so the Ok callback can refer to the same box and close
    // it.
    CustomMessageBox messageBox = null;
    messageBox = new CustomMessageBox(this, "Validation Errors", message,
     CustomMessageBox.MessageType.Error, false,
     true, false, null, "Ok", false, null, () =>
     {
      messageBox.Close();
     });
    messageBox.Show();
   }
   else
   {
    var _progressDialog = new CustomProgressDialog(this, "Updating Request In Progress...");
    _progressDialog.Show();

    ThreadPool.QueueUserWorkItem(_ =>
    {
     // The service client is created on first submit and reused by later submits from this
     // activity.
     if (_timeCardService == null)
     {
      _timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService();
     }
     try
     {
      if (!GlobalContext.IsSupervisor)
      {
       _timeCardService.UpdateEmployeeRequest(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, _presenter.GetRequestForSaving());
      }
      else
      {
       _timeCardService.SupervisorUpdateEmployeeRequest(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, _presenter.GetRequestForSaving());
      }
     }
     catch (Exception)
     {
      // Any exception from the service call lands here. The progress dialog is dismissed on the UI
      // thread, and the message depends on whether the device is online.
      RunOnUiThread(() =>
      {
       UITools.SafelyDismissDialog(this, _progressDialog);

       if (!AppStatusTools.IsOnline())
       {
        Helper.ShowErrorMessage(this, Constants.NoInternetConnectionTitle, Constants.NoInternetConnectionMessage, null);
       }
       else
       {
        Helper.ShowErrorMessage(this, Constants.BadConnectionTitle, Constants.BadConnectionMessage, null);
       }
      });
      // Returning skips the success branch, so the activity stays open for another attempt.
      return;
     }

     RunOnUiThread(() =>
     {
      if (_progressDialog != null)
      {
       UITools.SafelyDismissDialog(this, _progressDialog);

       var time = new Intent();
       // An empty intent with Result.Ok tells the caller that the request was saved.
       SetResult(Result.Ok, time);
       Finish();
      }
     });
    });
   }
  }

  #endregion

  #region Handling On Activity Result

  protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
  {
   base.OnActivityResult(requestCode, resultCode, data);

   // requestCode is not checked, so any Ok result is treated as a lookup selection.
   if (resultCode == Result.Ok)
   {
    // A missing code or "{none}" resets the button to its placeholder. Otherwise the text becomes
    // "Code - Description", for example "X1" and "Leave" give "X1 - Leave".
    if (data.GetStringExtra("Code") == null || data.GetStringExtra("Code") == "{none}")
    {
     btnPolicyType.Text = "Select Type";
    }
    else
    {
     btnPolicyType.Text = data.GetStringExtra("Code") + " - " + data.GetStringExtra("Description");
    }
   }
  }

  #endregion
 }
}
