/*
 * Static helpers for an Android app: role-right lookups, reading and writing values in one private
 * shared-preferences store (plain strings, plus JSON for fingerprint and Google sign-in users),
 * success and error dialogs, and screen and list-height arithmetic. ActionWrapper is the central
 * failure path. It runs a task and records any exception through DataContext. It then runs the
 * caller's failure callback, and HandleFailure chooses between a connectivity message and a
 * server-error dialog whose Yes button reruns the task through ActionWrapper. The error dialogs
 * share the static _overlay field, and the two Debounce overloads share one static timestamp.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Models;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Color = Android.Graphics.Color;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using RoleRight = ZalroTro.Presentation.Mobile.RoleRight;

namespace ZalroTro.Mobile.Android
{
    public static class Helper
    {
        /// <summary>
        /// The error dialog most recently shown by ServerErrorMessage or ShowErrorMessage. Each of
        /// them closes the one held here before storing its own, so at most one of these dialogs is
        /// tracked. Success and Failed use local dialogs and never touch this field.
        /// </summary>
        private static CustomMessageBox _overlay;

        //Role Right Helper Methods
        public static bool IsAuthorizedWithAction(string address, string action, List<RoleRight> roleRights)
        {
            // Find returns the first rule whose address and action both match, so if rules are
            // duplicated the earliest one in the list decides.
            var right = roleRights.Find(right => right.Address == address && right.Action == action);
            // With no matching rule the action is allowed. For example, an empty list authorizes
            // every address and action.
            return right != null ? right.Allowed : true;
        }

        public static bool IsAuthorizedWithActionAndControl(string address, string action, string controlName, List<RoleRight> roleRights)
        {
            // All three keys must match. A rule with the same address and action but another
            // control name is ignored, and the default of allowed applies.
            var right = roleRights.Find(right => right.Address == address && right.Action == action && right.ControlName == controlName);
            return right != null ? right.Allowed : true;
        }

        public static bool IsAuthorizedWithControl(string controlName, List<RoleRight> roleRights)
        {
            // Only the control name is compared, so the first rule with that name decides whatever
            // its address or action.
            var right = roleRights.Find(right => right.ControlName == controlName);
            return right != null ? right.Allowed : true;
        }

        public static void LogSettings()
        {
            var sp = Application.Context.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);

            // Copies every stored preference into a dictionary that becomes the payload of one
            // debug record.
            var settings = sp.All.ToDictionary(k => k.Key, v =>
            {
                if (v.Value == null) return null;
                // Any key containing "password", in any letter case, has its value masked before
                // the type check, so that value never reaches the record.
                if (v.Key.Contains("password", StringComparison.OrdinalIgnoreCase)) return "<removed>";
                // Values whose .NET type name contains "java." are turned into their string form,
                // so the record holds text rather than wrapped Java objects.
                if (v.Value.GetType().FullName.Contains("java.", StringComparison.OrdinalIgnoreCase)) return v.Value.ToString();
                return v.Value as object;
            });

            DataContext.AddDebugRecord(nameof(Helper),
                            nameof(LogSettings),
                            new { settings });
        }

        public static void RegisterPushNotification(bool enabled, Activity context)
        {
            // When disabled, a record with an empty token and enabled set to false is stored for
            // the current user. When enabled, registration goes through the FCM service instead.
            if (!enabled)
            {
                DataContext.AddPushNotificationRecord(GlobalContext.UserName, string.Empty, enabled);
            }
            else
            {
                MyFcmFirebaseInstanceIdService.Register();
            }
            // The fingerprint sign-in check runs in both branches, after the push setting has been
            // handled.
            FingerprintSignInContext.Check(context);
        }

        public static string RetrieveSettings(string name)
        {
            // Uses the application context, so it can be called where no activity is at hand.
            var c = Application.Context;
            return RetrieveSettings(c, name);
        }

        public static string RetrieveSettings(Context activity, string name)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);
            // A missing key yields the default empty string.
            return sp.GetString(name, "");
        }

        public static void SaveSetting(Activity activity, string name, string value)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);

            var editor = sp.Edit();
            // Remove and PutString sit in the same editor and take effect together when it is
            // committed.
            editor.Remove(name);
            editor.PutString(name, value);
            // Commit writes synchronously, so the value is on disk when this returns. The
            // fingerprint and Google saves below use Apply, which updates memory at once but
            // writes later.
            editor.Commit();
        }

        public static FingerprintUser RetrieveFingerprintUser(Activity activity)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);
            var savedFpUsers = sp.GetString(Constants.FingerprintUser, "");
            // With nothing stored, a placeholder user with empty strings and false is returned
            // instead of deserializing.
            if (string.IsNullOrWhiteSpace(savedFpUsers))
                return new FingerprintUser("", "", "", "", false);
            return JsonConvert.DeserializeObject<FingerprintUser>(savedFpUsers);
        }

        public static void SaveFingerprintUser(Activity activity, FingerprintUser fingerprintUser)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);
            var editor = sp.Edit();
            // Removing the key first and then putting it again replaces the single stored
            // fingerprint user.
            editor.Remove(Constants.FingerprintUser);
            editor.PutString(Constants.FingerprintUser, JsonConvert.SerializeObject(fingerprintUser));
            editor.Apply();
        }

        public static void SaveGoogleUser(Activity activity, List<GoogleSignInUser> googleUser)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);
            var editor = sp.Edit();
            // The whole list is serialized and overwrites any earlier one, so callers must pass
            // the complete list and not just a changed entry.
            editor.PutString(Constants.GoogleSignInUser, JsonConvert.SerializeObject(googleUser));
            editor.Apply();
        }

        public static List<GoogleSignInUser> RetrieveGoogleUser(Activity activity)
        {
            ISharedPreferences sp = activity.GetSharedPreferences(Constants.ZalroTroSettings, FileCreationMode.Private);
            var savedGoogleUsers = sp.GetString(Constants.GoogleSignInUser, "");
            // Nothing stored gives an empty list, so callers can add to the result and save it
            // back.
            if (string.IsNullOrWhiteSpace(savedGoogleUsers))
                return new List<GoogleSignInUser>();
            return JsonConvert.DeserializeObject<List<GoogleSignInUser>>(savedGoogleUsers);
        }

        public static void CheckChangeInGoogleEmail(Activity mActivity)
        {
            // Does work only right after a Google sign-in. Clearing the flag first means later
            // calls do nothing until Login sets it again.
            if (Login.isGoogleSignIn)
            {
                Login.isGoogleSignIn = false;

                var userName = RetrieveSettings(mActivity, Constants.UserName);
                var company = RetrieveSettings(mActivity, Constants.Company);
                var password = RetrieveSettings(mActivity, Constants.Password);
                var userType = RetrieveSettings(mActivity, Constants.UserType);

                var googleLinkedEmail = GlobalContext.PresentationManager.Email;

                var savedGoogleUsers = RetrieveGoogleUser(mActivity);
                // A saved entry matches on the username, company and user type held in settings.
                // The first such entry is taken.
                var googleUserToBeUpdated = savedGoogleUsers?.Where(x => x.Username == userName && x.Company == company && x.UserType == userType).FirstOrDefault();

                // This is also true when no entry matched and the linked email is not null,
                // because the null-conditional gives null. For example, a first Google sign-in
                // with email a@b adds a new entry, and Remove(null) below changes nothing.
                if (googleUserToBeUpdated?.GoogleLinkedEmail != googleLinkedEmail)
                {
                    // Drops the outdated entry, so one entry per user, company and user type
                    // remains once the new one is added.
                    savedGoogleUsers.Remove(googleUserToBeUpdated);

                    // The new entry copies the password and other values from settings, together
                    // with the email from the presentation manager.
                    savedGoogleUsers.Add(new GoogleSignInUser(userName, company, password, userType, googleLinkedEmail, true));
                    SaveGoogleUser(mActivity, savedGoogleUsers);
                }
            }
        }

        /// <summary>
        /// Extension method that never rethrows. On an exception it saves it with context, writes
        /// it to the console, runs the failure callback and then shows a dialog. The callback
        /// therefore runs before the user sees any message.
        /// </summary>
        public static void ActionWrapper(this Activity activity, Action task, Action failure = null, object loginfo = null)
        {
            try
            {
                task();
            }
            catch (Exception ex)
            {
                // The saved context holds the activity's type name, its serialized intent and the
                // caller's loginfo object.
                DataContext.SaveException(
                            $"{nameof(Helper)}.{nameof(ActionWrapper)}",
                            ex,
                            new { ActivityClass = activity?.GetType()?.Name, Intent = activity?.Intent?.Serializable(), login = loginfo });

                Console.WriteLine(ex);
                failure?.Invoke();

                HandleFailure(activity, task, failure, ex);
            }
        }

        public static void CloseMessageOverlay()
        {
            // Closes whichever error dialog is tracked. The field keeps its reference afterwards.
            _overlay?.Close();
        }

        public static void ServerErrorMessage(Activity activity, Action act)
        {
            try
            {
                // Closes any earlier tracked dialog before replacing it, so two error dialogs from
                // this field are not left open together.
                _overlay?.Close();
                // Two buttons: "No" closes the dialog and finishes the activity, "Yes" closes it
                // and runs act. Unlike ShowErrorMessage this does not switch to the UI thread.
                // HandleFailure already calls it from there.
                _overlay = new CustomMessageBox(activity, Constants.SevereErrorTitle, Constants.SevereErrorMessage, CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, cancelEvent: () =>
                {
                    // The handler closes whatever dialog _overlay refers to when the button is
                    // pressed.
                    _overlay.Close();
                    activity.Finish();
                }, okEvent: () =>
                {
                    _overlay.Close();
                    act?.Invoke();
                });

                _overlay.Show();
            }
            catch (Exception ex)
            {
                // Errors raised while building or showing the dialog are logged and saved, then
                // swallowed.
                Console.WriteLine("{0} - ShowErrorMessage - Exception: {1}", DateTime.Now, ex);
                DataContext.SaveException(
                            $"{nameof(Helper)}.{nameof(ServerErrorMessage)}",
                            ex,
                            new { ActivityClass = activity?.GetType()?.Name, Intent = activity?.Intent?.Serializable() });
            }
        }

        public static void ShowErrorMessage(Activity activity, string title, string message, Action act = null)
        {
            try
            {
                // The dialog is built on the UI thread. The surrounding try covers only the
                // posting of this work, so exceptions thrown inside the posted code are not caught
                // here.
                activity.RunOnUiThread(() =>
                {
                    _overlay?.Close();
                    // A single OK button. Pressing it closes the dialog and then runs act, if one
                    // was given.
                    _overlay = new CustomMessageBox(activity, title, message, CustomMessageBox.MessageType.Error, false, true, false, string.Empty, "OK", false, okEvent: () =>
                    {
                        _overlay.Close();
                        act?.Invoke();
                    });

                    _overlay.Show();
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} - ShowErrorMessage - Exception: {1}", DateTime.Now, ex);
                DataContext.SaveException(
                            $"{nameof(Helper)}.{nameof(ShowErrorMessage)}",
                            ex,
                            new { ActivityClass = activity?.GetType()?.Name, Intent = activity?.Intent?.Serializable(), Title = title, Message = message });
            }
        }

        private static void HandleFailure(Activity activity, Action task, Action failure, Exception ex)
        {
            activity.RunOnUiThread(() =>
            {
                // Only a WebException with status NameResolutionFailure counts here. Other network
                // errors fall through to the server-error branch unless the device is offline.
                var isWebException = ex is System.Net.WebException && ((System.Net.WebException)ex).Status == System.Net.WebExceptionStatus.NameResolutionFailure;
                var isOnline = AppStatusTools.IsOnline();
                if (isWebException || !isOnline)
                {
                    // For example, a DNS failure while online gives the re-establish-connection
                    // text. Being offline gives the no-wifi text, whatever the exception was.
                    string message = isWebException && isOnline ? Constants.ReEstablishInternetConnectionMessage : Constants.NoWifiRequestCouldNotBeProcessedMessage;

                    // In power-saving mode a note about it is appended after a space.
                    if (AppStatusTools.IsPowerSavingMode())
                    {
                        message += " " + Constants.PowerSavingModeMessage;
                    }

                    // Without a failure callback, pressing OK finishes the activity. With one, the
                    // dialog only closes and the callback, which has already run, is left to
                    // decide what happens next.
                    if (failure == null)
                    {
                        ShowErrorMessage(activity, Constants.NoInternetConnectionTitle, message, activity.Finish);
                    }
                    else
                    {
                        ShowErrorMessage(activity, Constants.NoInternetConnectionTitle, message);
                    }
                }
                else
                {
                    // Other errors offer a retry. "Yes" reruns the same task and failure callback
                    // through ActionWrapper, without the original loginfo, so a repeated failure
                    // comes back here.
                    ServerErrorMessage(activity, () =>
                    {
                        ActionWrapper(activity, task, failure);
                    });
                }
            });
        }

        /// <summary>
        /// Extension that dismisses the progress dialog, if one is given, then shows a success box
        /// with one OK button that runs customAction after closing.
        /// </summary>
        public static void Success(this Activity activity, string msg, CustomProgressDialog _progressDialog = null, Action customAction = null)
        {
            activity.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(activity, _progressDialog);

                // The variable is declared before it is assigned so that the button lambdas can
                // capture it and close the very box they belong to.
                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(activity, title: "Success", message: msg, messageType: CustomMessageBox.MessageType.Success, showCancelButton: false, showOkButton: true, showNeutralButton: false, cancelButtonText: string.Empty, okButtonText: "OK", allowClose: false, cancelEvent: () =>
                {
                    overlay.Close();
                }, okEvent: () =>
                {
                    overlay.Close();
                    customAction?.Invoke();
                });

                overlay.Show();
            });
        }

        /// <summary>
        /// Same flow as Success, but with Cancel and OK buttons. Only OK runs customAction, and
        /// Cancel just closes the box.
        /// </summary>
        public static void Failed(this Activity activity, string msg, CustomProgressDialog _progressDialog = null, Action customAction = null)
        {
            activity.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(activity, _progressDialog);

                CustomMessageBox overlay = null;
                overlay = new CustomMessageBox(activity, title: "Error", message: msg, messageType: CustomMessageBox.MessageType.Error, showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "OK", allowClose: false, cancelEvent: () =>
                {
                    overlay.Close();
                }, okEvent: () =>
                {
                    overlay.Close();
                    customAction?.Invoke();
                });

                overlay.Show();
            });
        }

        /// <summary>
        /// Turns a schedule's cost-center, job and task IDs into label/description pairs, always in
        /// this order: cost centers 1 to 5, then Job, then Task. A null schedule, null IDs or empty
        /// lookups add nothing.
        /// </summary>
        public static List<MenuEntity> GetEntityList(TimeClockSchedule sDetail)
        {
            List<MenuEntity> entityList = new List<MenuEntity>();

            if (sDetail != null)
            {
                if (GlobalContext.PresentationManager.CostCenter1Lookup.Count > 0 && sDetail.CostCenter1ID != null)
                {
                    // Every lookup item with the matching Id is added. Duplicate Ids in a lookup
                    // give duplicate rows, and no match adds no row.
                    foreach (var item in GlobalContext.PresentationManager.CostCenter1Lookup)
                    {
                        if (item.Id == sDetail.CostCenter1ID)
                        {
                            entityList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable1, item.Description));
                        }
                    }
                }

                if (GlobalContext.PresentationManager.CostCenter2Lookup.Count > 0 && sDetail.CostCenter2ID != null)
                {
                    foreach (var item in GlobalContext.PresentationManager.CostCenter2Lookup)
                    {
                        if (item.Id == sDetail.CostCenter2ID)
                        {
                            entityList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable2, item.Description));
                        }
                    }
                }

                if (GlobalContext.PresentationManager.CostCenter3Lookup.Count > 0 && sDetail.CostCenter3ID != null)
                {
                    foreach (var item in GlobalContext.PresentationManager.CostCenter3Lookup)
                    {
                        if (item.Id == sDetail.CostCenter3ID)
                        {
                            entityList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable3, item.Description));
                        }
                    }
                }

                if (GlobalContext.PresentationManager.CostCenter4Lookup.Count > 0 && sDetail.CostCenter4ID != null)
                {
                    foreach (var item in GlobalContext.PresentationManager.CostCenter4Lookup)
                    {
                        if (item.Id == sDetail.CostCenter4ID)
                        {
                            entityList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable4, item.Description));
                        }
                    }
                }

                if (GlobalContext.PresentationManager.CostCenter5Lookup.Count > 0 && sDetail.CostCenter5ID != null)
                {
                    foreach (var item in GlobalContext.PresentationManager.CostCenter5Lookup)
                    {
                        if (item.Id == sDetail.CostCenter5ID)
                        {
                            entityList.Add(new MenuEntity(GlobalContext.PresentationManager.CostCenterLable5, item.Description));
                        }
                    }
                }

                if (GlobalContext.PresentationManager.JobLookup.Count > 0 && sDetail.JobID != null)
                {
                    // Unlike the loops, SingleOrDefault throws if two job lookups share the Id.
                    var x = GlobalContext.PresentationManager.JobLookup.SingleOrDefault(s => s.Id == (sDetail.JobID));
                    if (x != null)
                        entityList.Add(new MenuEntity("Job", x.Description));
                }

                if (GlobalContext.PresentationManager.TaskLookup.Count > 0 && sDetail.TaskID != null)
                {
                    foreach (var item in GlobalContext.PresentationManager.TaskLookup)
                    {
                        if (item.Id == (sDetail.TaskID))
                        {
                            entityList.Add(new MenuEntity("Task", item.Description));
                        }
                    }
                }
            }

            return entityList;
        }

        public static int GetNextPayroll(int currentPayrollID)
        {
            // Codes are compared after Convert.ToInt32, and SingleOrDefault throws if two payrolls
            // convert to the same number. An unknown ID returns 0.
            var current = DroidGlobalContext.PayrollList.SingleOrDefault(a => Convert.ToInt32(a.Code) == currentPayrollID);
            if (current == null)
                return 0;

            for (int i = 0; i < DroidGlobalContext.PayrollList.Count(); i++)
            {
                if (DroidGlobalContext.PayrollList[i].Code == current.Code)
                {
                    // The last payroll has no next one. For example, with codes 10, 20 and 30, the
                    // ID 20 returns 30 and the ID 30 returns 0.
                    if (i == DroidGlobalContext.PayrollList.Count() - 1)
                        return 0;
                    else
                        return Convert.ToInt32(DroidGlobalContext.PayrollList[i + 1].Code);
                }
            }
            return 0;
        }


        public static int GetPreviusPayroll(int currentPayrollID)
        {
            var current = DroidGlobalContext.PayrollList.SingleOrDefault(a => Convert.ToInt32(a.Code) == currentPayrollID);
            if (current == null)
                return 0;

            for (int i = 0; i < DroidGlobalContext.PayrollList.Count(); i++)
            {
                if (DroidGlobalContext.PayrollList[i].Code == current.Code)
                {
                    // The first payroll has no previous one. With codes 10, 20 and 30, the ID 20
                    // returns 10 and the ID 10 returns 0.
                    if (i == 0)
                        return 0;
                    else
                        return Convert.ToInt32(DroidGlobalContext.PayrollList[i - 1].Code);
                }
            }
            return 0;
        }

        public static void ChangeLeftMenuSelection(string currentScreen, Dictionary<int, LeftMenuListAdapter.ViewHolder> listViews)
        {
            // Every row is first reset to a dimmed icon, a transparent background and a hidden
            // arrow. Rows whose title equals currentScreen are then highlighted, so several rows
            // with that title are all highlighted.
            for (int i = 0; i < listViews.Count; i++)
            {
                listViews.ElementAt(i).Value.Icon.Alpha = 0.5f;
                listViews.ElementAt(i).Value.Layout.SetBackgroundColor(Color.Transparent);
                listViews.ElementAt(i).Value.ArrowIcon.Visibility = ViewStates.Invisible;

                if (listViews.ElementAt(i).Value.Title.Text == currentScreen)
                {
                    listViews.ElementAt(i).Value.Icon.Alpha = 1f;
                    listViews.ElementAt(i).Value.Layout.SetBackgroundColor(Color.ParseColor("#45C3F4"));
                    listViews.ElementAt(i).Value.ArrowIcon.Visibility = ViewStates.Visible;
                }
            }
        }

        //Converts dp to pixels for proper height placement
        public static int ConvertDpToPixel(Context c, float dpValue)
        {
            // Multiplies by the screen density and truncates. For example, 24 dp at density 2.0
            // gives 48 px, and 10 dp at 1.5 gives 15.
            return (int)(dpValue * c.Resources.DisplayMetrics.Density);
        }

        //Converts pixels to dp for proper height placement
        public static int ConvertPixelsToDp(Context c, float pixelValue)
        {
            // Divides by the density and truncates. For example, 1080 px at density 2.625 gives
            // 411.43, which becomes 411.
            return (int)(pixelValue / c.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Reads the XML list the SOAP services return, through the presentation library's reader.
        /// </summary>
        public static List<T> DeSerializeGenericList<T>(string listString) => ZalroTro.Presentation.Mobile.Helper.DeSerializeGenericList<T>(listString);

        /// <summary>
        /// Shared by both Debounce overloads, so a call of either kind holds back the other for the
        /// delay. Starting at MinValue lets the first call always run.
        /// </summary>
        private static DateTime lastHit = DateTime.MinValue;

        public static void Debounce(Action func, double delayInMilliseconds = 350)
        {
            // The gap is measured from when the last accepted call finished. For example, with the
            // default 350 ms, a call 200 ms after that is dropped and one 400 ms after it runs. If
            // func throws, the timestamp is not updated.
            var delta = (DateTime.UtcNow - lastHit);
            if (delta.TotalMilliseconds > delayInMilliseconds)
            {
                func();
                lastHit = DateTime.UtcNow;
            }
        }

        public static async Task Debounce(Func<Task> func, double delayInMilliseconds = 350)
        {
            var delta = (DateTime.UtcNow - lastHit);

            if (delta.TotalMilliseconds > delayInMilliseconds)
            {
                // The timestamp is held at its maximum while the awaited work runs, so calls that
                // arrive meanwhile fail the check. It is set to the current time once the work ends.
                lastHit = DateTime.MaxValue;
                try
                {
                    // ConfigureAwait(false) lets the rest of the method, including the finally,
                    // run off the captured context.
                    await func().ConfigureAwait(false);
                }
                finally
                {
                    lastHit = DateTime.UtcNow;
                }
            }
        }

        public static int GetDetailListHeight(Activity c, int? value = null)
        {
            var displayMetrics = c?.Resources?.DisplayMetrics;

            var dpWidth = ConvertPixelsToDp(c, displayMetrics.WidthPixels);
            var dpHeight = ConvertPixelsToDp(c, displayMetrics.HeightPixels);
            // Build.VERSION.Sdk is the API level as a string, converted here for the comparisons
            // below.
            var sdkNumber = Convert.ToInt32(Build.VERSION.Sdk);

            // API level 17 or later with a height over 569 dp gets a fixed 500. Taller screens on
            // older levels use value, or 50 dp in pixels plus 20 (170 at density 3). Short screens
            // get 85.
            if (sdkNumber >= 17 && dpHeight > 569)
            {
                return 500;
            }
            else if (dpHeight > 569)
            {
                return value ?? Convert.ToInt32(50 * displayMetrics.Density) + 20;
            }
            else
            {
                return 85;
            }
        }

        public static string GetEnumDescription(Enum value)
        {
            // Finds the enum's own field by its name so that its DescriptionAttribute can be read.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            var attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            // Returns the first Description attribute's text, or the enum name when there is none.
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        public static int GetListHeight(Context c, double elementHeight, int fallbackNumTall = 110, int fallbackNumShort = 75)
        {
            var displayMetrics = c?.Resources?.DisplayMetrics;

            var dpWidth = ConvertPixelsToDp(c, displayMetrics.WidthPixels);
            var dpHeight = ConvertPixelsToDp(c, displayMetrics.HeightPixels);
            var sdkNumber = Convert.ToInt32(Build.VERSION.Sdk);

            // Same screen rules as GetDetailListHeight. On tall screens at API level 17 or later,
            // elementHeight is scaled by density plus 20, for example 40 at 2.0 gives 100.
            // Convert.ToInt32 rounds rather than truncates.
            if (sdkNumber >= 17 && dpHeight > 569)
            {
                return Convert.ToInt32(elementHeight * displayMetrics.Density) + 20;
            }
            else if (dpHeight > 569)
            {
                return fallbackNumTall;
            }
            else
            {
                return fallbackNumShort;
            }
        }

        public static int GetListHeightReMastered(int itemCount, int sectionCount, int listItemHeight, int listItemDividerHeight)
        {
            // Sections are counted at the item height. For example, 4 items and 2 sections with
            // height 50 and divider 2 give 200 + 8 + 100 = 308.
            var listHeight = (itemCount * listItemHeight) + (itemCount * listItemDividerHeight) + (sectionCount * listItemHeight);

            return listHeight;
        }

        public static int GetExpandableListViewHeight(int itemCount, int sectionCount, int listItemHeight, int listItemDividerHeight, int sectionHeight)
        {
            // Like GetListHeightReMastered, but it also adds a section height for each section.
            // The same example with section height 30 gives 308 + 60 = 368.
            var listHeight = (itemCount * listItemHeight) + (itemCount * listItemDividerHeight) + (sectionCount * listItemHeight) + (sectionCount * sectionHeight);

            return listHeight;
        }

        /// <summary>
        /// Builds one "Select" row for each cost center that has a label and a non-empty lookup,
        /// then Job and Task when their lookups have entries.
        /// </summary>
        public static List<MenuEntity> GetList(Activity activity)
        {
            var menuEntity = new List<MenuEntity>();

            // Errors go through ActionWrapper. The list is still returned, holding only the rows
            // added before the exception.
            ActionWrapper(activity, () =>
            {
                var pContext = GlobalContext.PresentationManager;

                // With no presentation manager the list comes back empty.
                if (pContext != null)
                {
                    if (!String.IsNullOrEmpty(pContext.CostCenterLable1) && pContext.CostCenter1Lookup.Any())
                    {
                        menuEntity.Add(new MenuEntity(pContext.CostCenterLable1, "Select"));
                    }

                    if (!String.IsNullOrEmpty(pContext.CostCenterLable2) && pContext.CostCenter2Lookup.Any())
                    {
                        menuEntity.Add(new MenuEntity(pContext.CostCenterLable2, "Select"));
                    }

                    if (!String.IsNullOrEmpty(pContext.CostCenterLable3) && pContext.CostCenter3Lookup.Any())
                    {
                        menuEntity.Add(new MenuEntity(pContext.CostCenterLable3, "Select"));
                    }

                    if (!String.IsNullOrEmpty(pContext.CostCenterLable4) && pContext.CostCenter4Lookup.Any())
                    {
                        menuEntity.Add(new MenuEntity(pContext.CostCenterLable4, "Select"));
                    }

                    if (!String.IsNullOrEmpty(pContext.CostCenterLable5) && pContext.CostCenter5Lookup.Any())
                    {
                        menuEntity.Add(new MenuEntity(pContext.CostCenterLable5, "Select"));
                    }

                    if (pContext.JobLookup.Any())
                    {
                        var item = new MenuEntity("Job", "Select");

                        menuEntity.Add(item);
                    }

                    if (pContext.TaskLookup.Any())
                    {
                        var item = new MenuEntity("Task", "Select");

                        menuEntity.Add(item);
                    }
                }
            });

            return menuEntity;
        }

        public static string GetVersionNumber(Activity activity)
        {
            // Reads the version name of this app's own package.
            return activity.PackageManager.GetPackageInfo(activity.PackageName, 0).VersionName;
        }
        public static List<EmployeeDirectory> GetEmployeeDirectoryList()
        {
            // Opens a connection for each call. ToList runs the query, ordered by last name,
            // before the connection is disposed.
            using (var db = new DataContext().GetDataContextConnection())
            {
                return db.Table<EmployeeDirectory>().OrderBy(a => a.LastName).ToList();
            }
        }
    }
}
