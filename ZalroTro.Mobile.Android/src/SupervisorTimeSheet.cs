/*
 * Shows one employee's time card for a pay period to a supervisor and lets them approve or decline
 * it, recalculate it, move between pay periods and open a single day. OnCreate binds the views,
 * hides the approval control when approval is not required or the role lacks the right, starts a
 * SupervisorPayrollTask and wires the click handlers. ReloadTimeCard rebuilds the screen from
 * GlobalContext.ActivePayrollObject: hour totals by type plus one row per day. Payroll, employee
 * and credential state lives in GlobalContext and its PresentationManager, so moving between
 * periods means changing CurrentPayrollID there and starting another load task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using WebService;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "SupervisorTimeSheet", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupervisorTimeSheet : Activity
    {
        /// <summary>
        /// Used both as the request code when a day is opened and as the "RequestCode" extra sent
        /// with it; OnActivityResult reloads only for results that come back with this code.
        /// </summary>
        public const int SupervisorRequestCode = 999;
        /// <summary>
        /// Created lazily and shared by every task this screen starts; OnCreate, the approve
        /// handler and both payroll-navigation methods each create it if it is still null.
        /// </summary>
        private MyTimeCardService _timeCardService;
        private Button btnBack;
        private Button btnNext;
        private Button btnPrevoius;
        private RelativeLayout btnApproved;
        private ImageButton btnRecalculate;

        private TextView txtHeader;
        private TextView txtPayPeriod;
        TextView approveTV;
        private TextView txtHours;
        private TextView txtHourType;

        private ListView listView;
        #region Methods
        /// <summary>
        /// Builds one row per hour type from the active payroll's totals, with the type's enum name
        /// as the title and the formatted hours as the description.
        /// </summary>
        private List<ListItem> GetHoursList()
        {
            List<ListItem> list = new List<ListItem>();
            foreach (SumHour hour in GlobalContext.ActivePayrollObject.GetTotalHoursByType())
            {
                // In minutes mode the decimal hours go through
                // TimeTools.GetHoursAndMinutesFromDecimalHours; otherwise they are rounded to two
                // places, so 7.456 becomes "7.46".
                var item = new ListItem(Enum.GetName(typeof(HourType), hour.HourType), (TimeTools.GetHourFormat() == (int)HourFormat.Minutes ? TimeTools.GetHoursAndMinutesFromDecimalHours(hour.Hours) : Math.Round(hour.Hours, 2).ToString()));
                list.Add(item);
            }

            return list;
        }

        private List<ListItem> GetList()
        {
            List<ListItem> list = new List<ListItem>();
            foreach (Day day in GlobalContext.ActivePayrollObject.Days)
            {
                // The title is the formatted date, and listView_ItemClick later sends this exact
                // string as the "Date" extra, so changing the format here changes what the day
                // screen receives.
                var item = new ListItem(day.Date.ToString("ddd MM/dd/yyyy"), day.GetDateHourDisplay(TimeTools.GetHourFormat()), day.Exceptions);
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Refreshes every data-bound part of the screen from the active payroll, and runs again
        /// after a day screen returns Ok.
        /// </summary>
        public void ReloadTimeCard()
        {
            // The payroll is matched by comparing its Code to the current payroll ID as a string;
            // with no match the period text is left as it was.
            var currentPayroll = DroidGlobalContext.PayrollList.SingleOrDefault(c => c.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());
            if (currentPayroll != null)
            {
                txtPayPeriod.Text = currentPayroll.Description;
            }

            var totalsHours = FindViewById<ListView>(Resource.Id.TotalsHours);

            var dataHours = GetHoursList();
            var hours = Enum.GetName(typeof(HourType), HourType.Total);
            // The Total row feeds the header figure; if there is no Total row the text is set to
            // null.
            txtHours.Text = dataHours.Where(s => s.Title.Equals(hours)).Select(x => x.Description).FirstOrDefault();
            // With more than one row the Total row is taken out and the rest are listed, e.g.
            // Regular, Overtime and Total leave two rows in the list; with one row or none the
            // list is hidden.
            if (dataHours.Count > 1)
            {
                var item = dataHours.Where(x => x.Title.Equals(Enum.GetName(typeof(HourType), HourType.Total))).First();
                dataHours.Remove(item);

                totalsHours.Visibility = ViewStates.Visible;
                totalsHours.Adapter = new HoursAdapter(this, dataHours);

                // Only the first row is measured; its height, the row count and the divider height
                // go to Helper.GetListHeightReMastered to size the list.
                int totalHeight = 0;

                if (dataHours.Count != 0)
                {
                    View listItem = totalsHours.Adapter.GetView(0, null, totalsHours);
                    if (listItem != null)
                    {
                        listItem.Measure(0, 0);
                        totalHeight += listItem.MeasuredHeight;
                    }
                }


                totalsHours.LayoutParameters.Height = Helper.GetListHeightReMastered(dataHours.Count, 0, totalHeight, totalsHours.DividerHeight);
            }
            else
            {
                totalsHours.Visibility = ViewStates.Gone;
            }
            
            var data = GetList();
            listView.Adapter = new TimeSheetAdapter(this, data);

            // Same sizing as for the totals list: the first day row's measured height, the row
            // count and the divider height set the list's height.
            int totalHeight1 = 0;

            if (data.Count != 0)
            {
                View listItem = listView.Adapter.GetView(0, null, listView);
                if (listItem != null)
                {
                    listItem.Measure(0, 0);
                    totalHeight1 += listItem.MeasuredHeight;
                }
            }


            listView.LayoutParameters.Height = Helper.GetListHeightReMastered(data.Count, 0, totalHeight1, listView.DividerHeight);

            // Removing the handler before adding it keeps one subscription no matter how often the
            // time card is reloaded.
            listView.ItemClick -= listView_ItemClick;
            listView.ItemClick += listView_ItemClick;

            // The approval label is refreshed from the payroll's supervisor-approved flag each
            // time.
            UpdateButton(GlobalContext.ActivePayrollObject.IsSupervisorApproved);
        }

        /// <summary>
        /// The label text also serves as the approval state: the approve click handler compares
        /// against "Time Card Is Approved", so both strings must stay in step.
        /// </summary>
        public void UpdateButton(bool approved)
        {
            if (approved)
            {
                approveTV.Text = "Time Card Is Approved";
            }
            else
            {
                approveTV.Text = "Approve Time Card";
            }
        }
        #endregion

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an Ok result from a day screen opened with SupervisorRequestCode triggers a
            // reload, and Ok is passed on to this screen's own caller.
            if (resultCode == Result.Ok && requestCode == SupervisorRequestCode)
            {
                ReloadTimeCard();
                SetResult(Result.Ok);
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SupervisorTimeSheet);
            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
            btnNext = FindViewById<Button>(Resource.Id.btnNext);
            btnPrevoius = FindViewById<Button>(Resource.Id.btnPrevious);
            btnRecalculate = FindViewById<ImageButton>(Resource.Id.btnRecalculate);
            btnApproved = FindViewById<RelativeLayout>(Resource.Id.btnApproved);
            txtPayPeriod = FindViewById<TextView>(Resource.Id.txtPayPeroid);
            approveTV = FindViewById<TextView>(Resource.Id.approveTV);
            listView = FindViewById<ListView>(Resource.Id.ApprovalListView);
            txtHours = FindViewById<TextView>(Resource.Id.txtHours);
            txtHourType = FindViewById<TextView>(Resource.Id.txtHourType);

            // The header shows the selected employee's name only for a supervisor and only when
            // that ID matches an employee in the list.
            if (GlobalContext.IsSupervisor)
            {
                var selectedEmployee = GlobalContext.EmployeeList.Employees.SingleOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID);
                if (selectedEmployee != null)
                {
                    txtHeader.Text = selectedEmployee.Name;
                }
            }

            if (_timeCardService == null)
            {
                _timeCardService = new MyTimeCardService();
            }

            // The approve control is hidden when the time sheet needs no supervisor approval or
            // when the user's role rights do not include the SupervisorTimeCardApprove action.
            if (!GlobalContext.PresentationManager.TimeSheetSupervisorNeedApproval || !Helper.IsAuthorizedWithAction(typeof(SupervisorTimeCardApprove).Name, "", GlobalContext.PresentationManager.RoleRights))
            {
                btnApproved.Visibility = ViewStates.Gone;
            }

            // The payroll load is started with the stored credentials, the current payroll ID and
            // the selected employee ID.
            SupervisorPayrollTask task = new SupervisorPayrollTask(this, _timeCardService);
            task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.CurrentPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);
            SetupActions();
            SetupFonts();
        }

        #region DefaultMethods
        private void SetupFonts()
        {
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            approveTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtPayPeriod.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtHours.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtHourType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

        }

        private void SetupActions()
        {

            // Each period direction has two click targets, a layout and a button, that call the
            // same method.
            var previousPayrollLayout = FindViewById<RelativeLayout>(Resource.Id.btnDown);
            var nextPayrollLayout = FindViewById<RelativeLayout>(Resource.Id.BtnNextBG);

            // Every handler here goes through Helper.Debounce with 350 ms.
            btnBack.Click +=
                delegate
                {
                    Helper.Debounce(() => Finish(), 350);
                };

            previousPayrollLayout.Click +=
                delegate
                {
                    Helper.Debounce(() => PreviousPayroll(), 350);
                };

            btnPrevoius.Click +=
                delegate
                {
                    Helper.Debounce(() => PreviousPayroll(), 350);
                };

            nextPayrollLayout.Click +=
               delegate
               {
                   Helper.Debounce(() => NextPayroll(), 350);
               };

            btnNext.Click +=
                delegate
                {
                    Helper.Debounce(() => NextPayroll(), 350);
                };

            btnRecalculate.Click +=
            delegate
            {
                Helper.Debounce(() =>
                {
                    // The payroll is looked up from the shared list at click time; if none
                    // matches, the null-conditional split yields null and OK only closes the
                    // dialog.
                    var currentPayroll =
                    DroidGlobalContext.PayrollList.SingleOrDefault(c => c.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());
                    CustomMessageBox messagebox = null;

                    messagebox = new CustomMessageBox(this, "Recalculate", "Are you sure you want to recalculate the entire data selection? \n\n " +
                                "Please note this process may take a few minutes!", CustomMessageBox.MessageType.Information, true, true, false, "Cancel", "OK", true
                        , () =>
                        {
                            messagebox.Close();

                        }, () =>
                        {
                            SupervisorRecalculateTask supervisorRecalculateTask = new SupervisorRecalculateTask(this, _timeCardService);
                            // The period description is split on '-' into a start and an end date.
                            // For "A-B" this sends "A" and "B". The description must contain at
                            // least one '-', otherwise nothing is sent. The payroll is looked up when the dialog opens, not
                            // when OK is pressed.
                            var dates = currentPayroll?.Description?.Split('-');
                            if (dates == null || dates.Length < 2)
                            {
                                messagebox.Close();
                                return;
                            }
                            supervisorRecalculateTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, dates[0],
                                                    dates[1], GlobalContext.PresentationManager.SelectedEmployeeID); //date start, date end

                            messagebox.Close();
                        });

                    messagebox.Show();
                    // The caller is told Ok as soon as the dialog is shown, whether the user then
                    // picks Cancel or OK.
                    SetResult(Result.Ok);



                }, 350);

            };


            btnApproved.Click += delegate
            {
                Helper.Debounce(() => {
                    // The request is the opposite of the shown state: a label of "Time Card Is
                    // Approved" sends false (decline), any other label sends true (approve).
                    bool approved = true;
                    if (approveTV.Text == "Time Card Is Approved")
                    {
                        approved = false;
                    }

                    // A payroll ID of 0 means no payroll is selected, so a message is shown and
                    // nothing is sent.
                    if (GlobalContext.ActivePayrollObject.CurrentPayrollID == 0)
                    {
                        CustomMessageBox messagebox = null;
                        messagebox = new CustomMessageBox(this, "Payroll Selection", "No Payroll Selected!", CustomMessageBox.MessageType.Information, false, true, false, null, "OK", false
                            , null, () =>
                            {
                                messagebox.Close();
                            });
                        messagebox.Show();

                    }
                    else
                    {
                        if (_timeCardService == null)
                        {
                            _timeCardService = new MyTimeCardService();
                        }

                        // The progress text follows the request, and the employee ID goes in a
                        // one-element array.
                        SupervisorApproveTask task = new SupervisorApproveTask(this, _timeCardService, (approved == true ? "Approve In Progress" : "Decline In Progress"), false);
                        task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.CurrentPayrollID, approved, new[] { GlobalContext.PresentationManager.SelectedEmployeeID });


                        SetResult(Result.Ok);
                    }

                }, 350);
            };
        }
        #endregion

        #region ListViewMethods

        //Next Payroll
        void NextPayroll()
        {
            // A result of 0 from Helper.GetPreviusPayroll means there is no further payroll, so a
            // message is shown and the current ID is kept.
            if (Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
            {
                CustomMessageBox messagebox = null;
                messagebox = new CustomMessageBox(this, "Payroll Selection", "This is the last payroll available.",
                                CustomMessageBox.MessageType.Information, false, true, false, null, "OK", true, null,
                        () =>
                        {
                            messagebox.Close();
                        });
                messagebox.Show();

                return;
            }
            // Changing the shared CurrentPayrollID is what moves the screen; the load task that
            // follows uses the new ID.
            GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID);
            if (_timeCardService == null)
            {
                _timeCardService = new MyTimeCardService();
            }
            SupervisorPayrollTask task = new SupervisorPayrollTask(this, _timeCardService);
            task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.CurrentPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);

        }

        //Previous Payroll
        void PreviousPayroll()
        {
            // A result of 0 from Helper.GetNextPayroll means no earlier payroll is available, so
            // the ID stays as it is.
            if (Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
            {
                CustomMessageBox messagebox = null;
                messagebox = new CustomMessageBox(this, "Payroll Selection", "This is the 1st payroll available.",
                                CustomMessageBox.MessageType.Information, false, true, false, null, "OK", true, null,
                        () =>
                        {
                            messagebox.Close();
                        });
                messagebox.Show();
                return;
            }

            // As with NextPayroll, the shared ID is updated first and the load task then fetches
            // that payroll for the selected employee.
            GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID);
            if (_timeCardService == null)
            {
                _timeCardService = new MyTimeCardService();
            }
            SupervisorPayrollTask task = new SupervisorPayrollTask(this, _timeCardService);
            task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.CurrentPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);

        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // The row is read back from the adapter by position, and its title (the formatted
                // day date) is what gets passed on.
                var item = ((TimeSheetAdapter)listView.Adapter).GetItemAtPosition(e.Position);
                Intent intent = new Intent();
                intent.SetClass(this, typeof(TimeSheetDay));
                intent.PutExtra("Date", item.Title);
                intent.PutExtra("RequestCode", SupervisorRequestCode);
                // The day screen's result returns through OnActivityResult, which reloads the time
                // card when it is Ok.
                StartActivityForResult(intent, SupervisorRequestCode);
            }, 350);
        }
        #endregion
    }
}
