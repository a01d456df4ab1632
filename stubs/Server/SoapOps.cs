// Stand-in for the back end's SOAP operations (ClockService and TimeCardService), working on the State's data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Server
{
    public partial class Soap
    {
        static readonly object None = Void.Instance;
        const string Punch = Cred + ",clockSerialNumber,userID,punchTime,punchType,costCenter1,costCenter2,costCenter3,costCenter4,costCenter5,job,task,quantiy,entryType,details,note";

        void RegisterClock()
        {
            Val("GetServerDateTime", "", a => DateTime.Now);
            Val("GetTime", Cred, a => { var _ = a.C; return DateTime.Now; });
            Val("Login", Cred, a => _s.Authenticate(a.S(0), a.S(1), a.S(2)) != null);
            Val("LoginAdminSupervisor", "userName,password", a =>
            {
                var c = _s.AuthenticateSupervisor(a.S(0), a.S(1));
                return new LoginResult { Success = c != null, UserType = c == null ? (int)Enums.UserType.Employee : c.Type == "Administrator" ? (int)Enums.UserType.Administrator : (int)Enums.UserType.Supervisor };
            });
            Str("Send2FactorCode", Cred, a => _s.SendCode(a.C));
            Str("ResetPassword", "userName,companyCode", a =>
            {
                var co = _s.Companies.FirstOrDefault(c => string.Equals(c.Code, a.S(1), StringComparison.OrdinalIgnoreCase));
                var user = co?.Users.FirstOrDefault(u => string.Equals(u.Login, a.S(0), StringComparison.OrdinalIgnoreCase));
                return user == null ? "User not found." : "Reset Password request received. This server sends no e-mail: ask your administrator for the new password.";
            });
            Str("GetMobilePresentationManager", Cred, a => X(BuildPresentationManager(_s, a.C)));
            Str("GetActiveEmployees", Cred, a => X(new EmployeeCollection { Employees = a.C.Team.Select(e => new Employee { EmployeeID = e.Id, Name = e.Name, EmployeeNumer = e.Number, CostCenter1 = a.Co.LookupName(e.CostCenter1), Job = a.Co.LookupName(e.Job) }).ToList() }));
            Val("RegisterDeviceForUser", Cred + ",deviceID,deviceType,uniqueDeviceID,deviceName", a => { a.Co.Devices[a.C.User.Login] = a.S(3); return true; });
            Str("PunchWithNote", Punch, a => DoPunch(a, null, null));
            Str("PunchWithNoteAndCoordinates", Punch + ",coordinates", a => DoPunch(a, a.S(18), null));
            Str("PunchWithNoteAndPhoto", Punch + ",base64Photo", a => DoPunch(a, null, a.Bytes(18)));
            Str("PunchWithNoteAndCoordinatesAndPhoto", Punch + ",coordinates,base64Photo", a => DoPunch(a, a.S(18), a.Bytes(19)));
            Str("SupervisorPunchWithNote", Punch.Replace("userID", "employeeID"), a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                var ids = a.Ints(4);
                if (ids.Length == 0) return "No employee selected.";
                if (ids.Any(id => !a.C.MayActFor(id))) throw new AuthException();
                var msgs = ids.Select(id => PunchOne(a, id, null, null));
                return string.Join("\n", msgs);
            });
        }

        public static PresentationManager BuildPresentationManager(State s, Caller c)
        {
            var co = c.Company;
            List<LookupEntity> L(int type) => co.Of((Enums.LookupType)type).Select(l => new LookupEntity(l.Id, l.Code, l.Description, l.Type, l.Other, false) { GroupID = l.Group }).ToList();
            var pm = new PresentationManager
            {
                AllowMobilePunch = c.Employee != null, CurrentPayrollID = s.PayrollFor(co, DateTime.Today).PayrollID,
                CostCenterLable1 = co.CostCenterLabels[0], CostCenterLable2 = co.CostCenterLabels[1], CostCenterLable3 = co.CostCenterLabels[2], CostCenterLable4 = co.CostCenterLabels[3], CostCenterLable5 = co.CostCenterLabels[4],
                Email = c.Employee?.Email, MobilePhone = c.Employee?.MobilePhone, EnableHR = true, EnablePayroll = true, EnableJobFencing = c.Employee?.LocationTracking == true, EnableLocationTracking = c.Employee?.LocationTracking == true, DoNotRequireGPSOnMobile = c.Employee?.LocationTracking != true,
                Require2Factor = co.Require2Factor, SelectedCompanyName = co.Name, SelectedEmployeeID = c.Employee?.Id ?? 0, SelectedDivisionID = c.DivisionId,
                UseNewSchedule = true, UseBenefits = true, ApplicationUserID = s.UserId(c),
                TimeSheetEmployeeNeedApproval = true, TimeSheetEmployeeNeedSignature = true, TimeSheetSupervisorNeedApproval = true, TimeZone = co.TimeZone, UniqueMobileID = c.User.Login + "@" + co.Code, UserFullName = c.FullName,
                DivisionList = co.Divisions.Where(d => c.Type == "Administrator" || c.User.Divisions.Contains(d.Id) || d.Id == c.DivisionId).Select(d => new KeyValuePair<int, string>(d.Id, d.Name)).ToList(),
                OtherLoginUserType = c.User.Types.Where(t => t != c.Type).Select(t => (int?)(int)Enum.Parse(typeof(Enums.UserType), t)).FirstOrDefault(),
                CostCenter1Lookup = L(0), CostCenter2Lookup = L(1), CostCenter3Lookup = L(2), CostCenter4Lookup = L(3), CostCenter5Lookup = L(4), JobLookup = L(5), TaskLookup = L(6),
                OtherLookups = new[] { 7, 8, 9, 10, 11, 12, 13, 14, 15 }.SelectMany(L).ToList(),
                RoleRights = c.Type == "Employee" ? co.EmployeeDeniedControls.Select(n => new RoleRight { ControlName = n, Address = n, Action = "", Allowed = false }).ToList() : new List<RoleRight>()
            };
            return pm;
        }

        string DoPunch(Args a, string coordinates, byte[] photo)
        {
            var id = a.I(4);
            if (id != 0 && id != a.C.Employee?.Id && !a.C.MayActFor(id)) throw new AuthException();
            if (a.C.Employee == null && id == 0) return "This user has no employee record to punch for.";
            return PunchOne(a, id != 0 ? id : a.C.Employee.Id, coordinates, photo);
        }

        string PunchOne(Args a, int emp, string coordinates, byte[] photo)
        {
            var type = a.I(6);
            var time = a.D(5) ?? DateTime.Now;
            var p = _s.AddPunch(a.Co, emp, time, type, new[] { a.S(7), a.S(8), a.S(9), a.S(10), a.S(11) }, a.S(12), a.S(13), a.S(16), a.S(17), coordinates, photo, a.I(15));
            var name = type == 0 ? "In" : type == 1 ? "Out" : "Transfer";
            return $"Successful punch. {a.Co.Emp(emp).Name}: {name} punch recorded at {p.Time.ToString("g", CultureInfo.InvariantCulture)}.";
        }

        // ---------- TimeCardService ----------

        void RegisterTimeCard()
        {
            const string Since = Cred + ",lastUpdated";

            // server and self
            Val("GetCurrentGeocoderType", "", a => new GeocoderTypeModel { GeocoderType = Enums.GeocoderType.None });
            Str("GetEmployeeInfo", Cred, a => X(Directory(a.Co, a.C.Employee ?? throw new AuthException())));
            Val("UpdateEmployeeInfo", Cred + ",employeeDirectory", a =>
            {
                var d = a.Xml<EmployeeDirectory>(3);
                if (!a.C.MayActFor(d.EmployeeID) && d.EmployeeID != a.C.Employee?.Id) throw new AuthException();
                var e = a.Co.Emp(d.EmployeeID);
                e.FirstName = d.FirstName ?? e.FirstName; e.LastName = d.LastName ?? e.LastName; e.Address = d.Address1; e.Address2 = d.Address2; e.City = d.City; e.State = d.State; e.Zip = d.Zip;
                e.Phone = d.WorkPhone ?? d.Phone; e.MobilePhone = d.MobilePhone; e.Email = d.PersonalEmail ?? e.Email; e.Gender = d.Gender ?? e.Gender; e.Modified = SeedEmployee.Stamp();
                return true;
            });
            Val("GetLastLogin", Cred, a =>
            {
                var last = a.C.Employee == null ? null : _s.LastPunch(a.Co, a.C.Employee.Id);
                return new Out { Result = last?.Time, Name = "status", Value = last == null ? null : last.Type == (int)Enums.PunchType.Out ? "Out" : "In" };
            });
            Str("GetPaidHoursCurrentPay", Cred, a =>
            {
                var pc = _s.PayrollFor(a.Co, DateTime.Today);
                var hours = _s.PeriodHours(a.Co, a.C.Employee?.Id ?? 0, pc.PeriodBegin.Value, pc.PeriodEnd.Value);
                return X(new EmployeeDashboardHours { Title = $"{pc.PeriodBegin:MM/dd} - {pc.PeriodEnd:MM/dd}", Hours = hours.Select(h => new SumHour { HourType = h.Key, Hours = h.Value }).ToList() });
            });
            Val("GetUserImage", Cred, a => a.C.Employee != null && a.Co.Images.TryGetValue(a.C.Employee.Id, out var img) ? img : null);
            Val("UploadUserImage", Cred + ",base64Image", a => { a.Co.Images[a.C.Employee?.Id ?? throw new AuthException()] = a.Bytes(3); return true; });
            Val("DeleteUserImage", Cred, a => a.C.Employee != null && a.Co.Images.Remove(a.C.Employee.Id));
            Val("GetEmployeeDirecotryImage", Cred + ",employeeID", a => a.Co.Images.TryGetValue(a.I(3), out var img) && a.C != null ? img : null);
            Str("GetCompanyDirecotry", Since, a => X(new EmployeeDirectoryCollection { Employees = a.Co.Employees.Where(e => e.Division == a.C.DivisionId || a.C.Type == "Administrator").Select(e => Directory(a.Co, e)).ToList() }));
            Val("GetDeleteEmployeesByDate", Since, a => a.Co.DeletedSince("employee", a.D(3)));
            Str("GetLiveStausForEmloyeeDirectory", Cred + ",employeeID", a => { var _ = a.C; return _s.LiveStatus(a.Co, a.I(3)); });

            // contacts, dependents, direct deposits
            Str("GetEmployeeContactList", Since, a => X(a.Co.Contacts.Where(x => x.EmployeeID == a.C.Employee?.Id).ToList()));
            Str("UpdateEmployeeContact", Cred + ",employeeContact", a => X(Upsert(a, a.Co.Contacts, a.Xml<EmployeeContact>(3), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeContactID, (x, v) => x.EmployeeContactID = v, x => { x.ModifiedOn = DateTime.Now; x.AvalibleRelationShips = string.Join(",", a.Co.Of(Enums.LookupType.ContactRelationShips).Select(l => l.Id + "|" + l.Description)); })));
            Str("DeleteEmployeeContact", Cred + ",employeeContactID", a => Delete(a, a.Co.Contacts, "contact", a.I(3), x => x.EmployeeContactID, x => x.EmployeeID));
            Str("GetEmergencyContactRelationShips", Cred, a => { var _ = a.C; return X(a.Co.Of(Enums.LookupType.ContactRelationShips).Select(l => new LookupEntity(l.Id, l.Code, l.Description, l.Type)).ToList()); });
            Str("GetEmployeeDependentsList", Since, a => X(a.Co.Dependents.Where(x => x.EmployeeID == a.C.Employee?.Id).ToList()));
            Str("UpdateEmployeeDependent", Cred + ",employeeDependent", a => X(Upsert(a, a.Co.Dependents, a.Xml<EmployeeDependent>(3), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeDependedID, (x, v) => x.EmployeeDependedID = v, x => x.ModifiedOn = DateTime.Now)));
            Str("DeleteEmployeeDependent", Cred + ",employeeDependentID", a => Delete(a, a.Co.Dependents, "dependent", a.I(3), x => x.EmployeeDependedID, x => x.EmployeeID));
            Val("GetDeleteEmployeeDependentsForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("dependent", a.D(3)); });
            Str("GetEmployeeDirectDepositList", Since, a => X(a.Co.Deposits.Where(x => x.EmployeeID == a.C.Employee?.Id).OrderBy(x => x.Sequence).ToList()));
            Str("UpdateEmployeeDirectDeposits", Cred + ",employeeDirectDeposit", a => X(Upsert(a, a.Co.Deposits, a.Xml<EmployeeDirectDeposit>(3), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeDirectDepositID, (x, v) => x.EmployeeDirectDepositID = v, x => x.ModifiedOn = DateTime.Now)));
            Str("DeleteEmployeeDirectDeposit", Cred + ",employeeDirectDepositID", a => Delete(a, a.Co.Deposits, "deposit", a.I(3), x => x.EmployeeDirectDepositID, x => x.EmployeeID));
            Val("GetDeleteDirectDepositsForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("deposit", a.D(3)); });

            // time card
            Str("GetDayFull", Cred + ",date,employeeID", a => X(_s.BuildDay(a.Co, a.Emp(4), a.D(3) ?? DateTime.Today)));
            Val("SupervisorUpdateTimeCardDayFull", Cred + ",employeeID,dayObject", a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                _s.UpdateDay(a.Co, a.Emp(3), Day.GetInstance(a.S(4)));
                return None;
            });
            // Hours are built from the punches whenever a day is read, so a recalculation only checks who asks.
            Val("SupervisorRecalculateTimeCard", Cred + ",startDate,endDate,employeeID", a => { if (!a.C.IsSupervisor) throw new AuthException(); a.Emp(5); return None; });
            Str("GetDayStatus", Cred + ",date", a =>
            {
                var st = DayStatusOf(a, a.D(3) ?? DateTime.Today);
                return X(new DayStatus { InCount = st.InCount, OutCount = st.OutCount, AbsenceCount = st.AbsenceCount });
            });
            Str("GetDayStatusFullV1", Cred + ",date", a => X(DayStatusOf(a, a.D(3) ?? DateTime.Today)));
            Val("UpdateTimeCardApproved", Cred + ",payrollID,approved", a => { Approve(a, a.I(3), a.B(4), new[] { a.C.Employee?.Id ?? throw new AuthException() }, null); return None; });
            Val("UpdateTimeCardApprovedWithSignature", Cred + ",payrollID,approved,base64Signature", a => { Approve(a, a.I(3), a.B(4), new[] { a.C.Employee?.Id ?? throw new AuthException() }, a.S(5)); return None; });
            Val("SupervisorUpdateTimeCardApproved", Cred + ",payrollID,approved,employeeIDs", a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                Approve(a, a.I(3), a.B(4), a.Ints(5), null);
                return None;
            });
            Str("GetTotalPaidHoursByDate", Cred + ",startDate,endDate,payrollID", a =>
            {
                var pc = _s.Payroll(a.Co, a.I(5));
                return X(a.C.Team.Select(e =>
                {
                    var days = Enumerable.Range(0, (int)((a.D(4) ?? DateTime.Today) - (a.D(3) ?? DateTime.Today)).TotalDays + 1).Select(i => _s.BuildDay(a.Co, e.Id, (a.D(3) ?? DateTime.Today).AddDays(i))).ToList();
                    var ap = _s.ApprovalOf(a.Co, pc.PayrollID, e.Id);
                    return new TimeCardList { EmployeeID = e.Id, Hours = days.SelectMany(d => d.Hours).Sum(h => h.Hours), Approved = a.C.Type == "Administrator" ? ap.Admin : ap.Supervisor, ExceptionCount = days.Sum(d => d.Exceptions.Count) };
                }).ToList());
            });
            Val("GetPunchImage", Cred + ",punchID", a => { var p = a.Co.Punches.FirstOrDefault(x => x.Id == a.G(3)); if (p == null || !a.C.MayActFor(p.Employee)) return null; return p.Photo; });
            Str("GetPayroll", Cred + ",payrollID,employeeID", a => X(_s.BuildPayroll(a.Co, a.I(3), a.Emp(4))));
            Str("GetPayrollFull", Cred + ",payrollID,employeeID", a => X(_s.BuildPayroll(a.Co, a.I(3), a.Emp(4))));

            // schedule
            Str("GetScheduleDetailsFull", Cred + ",startDate,endDate,employeeID", a =>
            {
                var emp = a.Emp(5);
                var from = (a.D(3) ?? DateTime.Today).Date; var to = (a.D(4) ?? DateTime.Today).Date;
                return X(new ScheduleFull { ScheduleDetials = a.Co.Shifts.Where(s => s.EmployeeID == emp && s.Date >= from && s.Date <= to && (a.C.IsSupervisor || a.Co.IsPublished(s))).OrderBy(s => s.TimeIn).ToList() });
            });
            Val("SupervisorUpdateSchedule", Cred + ",employeeID,scheduleDetailObject", a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                var emp = a.Emp(3);
                var d = ScheduleDetail.GetInstance(a.S(4));
                d.EmployeeID = emp;
                a.Co.Shifts.RemoveAll(s => s.TimeClockScheduleID == d.TimeClockScheduleID && s.EmployeeID == emp);
                if (!d.IsDelete)
                {
                    if (d.TimeClockScheduleID == 0) d.TimeClockScheduleID = a.Co.NextId++;
                    d.IsAdd = d.IsEdit = false;
                    a.Co.Shifts.Add(d);
                }
                return None;
            });

            // absences and accruals
            Str("GetEmployeeAccrualList", Cred, a => X(a.Co.Accruals.Where(x => x.EmployeId == a.C.Employee?.Id).ToList()));
            Str("GetEmployeeAbsenceList", Cred + ",accrualIDs,lastUpdated", a => X(a.Co.Absences.Where(x => x.EmployeeId == a.C.Employee?.Id).ToList()));
            Val("GetDeleteAbsenceForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("absence", a.D(3)); });
            Str("DeleteAbsenceRequest", Cred + ",absenceRequestID", a => Delete(a, a.Co.Absences, "absence", a.I(3), x => x.EmployeeAbsenceId, x => x.EmployeeId, x => x.Status == (int)Enums.AbsenceRequestStatus.Pending || a.C.IsSupervisor));
            Str("GetSupervisorEmployeeAbsenceList", Cred + ",startDate,endDate,status,lastUpdated", a => X(Filter(a, a.Co.Absences, x => x.EmployeeId, x => x.Date, x => x.Status)));
            Val("GetSupervisortDeleteAbsenceForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("absence", a.D(3)); });

            // general requests
            Str("GetEmployeeRequestList", Since, a => X(a.Co.Requests.Where(x => x.EmployeeId == a.C.Employee?.Id).ToList()));
            Val("GetDeleteRequestForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("request", a.D(3)); });
            Str("UpdateEmployeeRequest", Cred + ",employeeRequest", a =>
            {
                var r = EmployeeRequest.GetInstance(a.S(3));
                var old = a.Co.Requests.FirstOrDefault(x => x.EmployeeRequestId == r.EmployeeRequestId && r.EmployeeRequestId != 0);
                if (old != null && old.Status != (int)Enums.EmployeeRequestStatus.Pending) return "Error: only a pending request can be changed.";
                r.Status = (int)Enums.EmployeeRequestStatus.Pending;
                return X(Upsert(a, a.Co.Requests, r, x => x.EmployeeId, (x, v) => x.EmployeeId = v, x => x.EmployeeRequestId, (x, v) => x.EmployeeRequestId = v, x => x.LastModifiedDate = DateTime.Now));
            });
            Str("SupervisorUpdateEmployeeRequest", Cred + ",employeeRequest", a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                return X(Upsert(a, a.Co.Requests, EmployeeRequest.GetInstance(a.S(3)), x => x.EmployeeId, (x, v) => x.EmployeeId = v, x => x.EmployeeRequestId, (x, v) => x.EmployeeRequestId = v, x => x.LastModifiedDate = DateTime.Now));
            });
            Str("DeleteGeneralRequest", Cred + ",requestID", a => Delete(a, a.Co.Requests, "request", a.I(3), x => x.EmployeeRequestId, x => x.EmployeeId, x => x.Status == (int)Enums.EmployeeRequestStatus.Pending || a.C.IsSupervisor));
            Str("GetSupervisorEmployeeRequestList", Cred + ",startDate,endDate,status,lastUpdated", a => X(Filter(a, a.Co.Requests, x => x.EmployeeId, x => x.Date, x => x.Status)));
            Val("GetSupervisortDeleteRequestForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("request", a.D(3)); });

            // expenses
            Str("GetEmployeeExpenseListWithoutAttachments", Since, a => X(a.Co.Expenses.Where(x => x.EmployeeId == a.C.Employee?.Id).Select(WithoutAttachment).ToList()));
            Val("GetDeleteExpensesForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("expense", a.D(3)); });
            Str("UpdateEmployeeExpense", Cred + ",employeeExpense", a =>
            {
                var x = EmployeeExpense.GetInstance(a.S(3));
                var old = a.Co.Expenses.FirstOrDefault(e => e.EmployeeExpenseId == x.EmployeeExpenseId && x.EmployeeExpenseId != 0);
                if (old != null && old.Status != (int)Enums.ExpenseRequestStatus.Requested) return "Error: only a requested expense can be changed.";
                x.Status = (int)Enums.ExpenseRequestStatus.Requested;
                if (x.Attachment != null) x.AttachmentID = x.AttachmentID ?? Guid.NewGuid();
                else if (old != null) { x.Attachment = old.Attachment; x.AttachmentID = old.AttachmentID; x.FileExtention = old.FileExtention; }
                return X(WithoutAttachment(Upsert(a, a.Co.Expenses, x, e => e.EmployeeId, (e, v) => e.EmployeeId = v, e => e.EmployeeExpenseId, (e, v) => e.EmployeeExpenseId = v, e => e.LastModifiedDate = DateTime.Now)));
            });
            Str("SupervisorUpdateEmployeeExpense", Cred + ",employeeExpense", a =>
            {
                if (!a.C.IsSupervisor) throw new AuthException();
                var x = EmployeeExpense.GetInstance(a.S(3));
                var old = a.Co.Expenses.FirstOrDefault(e => e.EmployeeExpenseId == x.EmployeeExpenseId);
                if (old == null) return "Error: expense not found.";
                if (!a.C.MayActFor(old.EmployeeId)) throw new AuthException();
                old.Status = x.Status; old.Note = x.Note ?? old.Note; old.LastModifiedDate = DateTime.Now;
                return X(WithoutAttachment(old));
            });
            Str("DeleteEmployeeExpense", Cred + ",employeeExpenseID", a => Delete(a, a.Co.Expenses, "expense", a.I(3), x => x.EmployeeExpenseId, x => x.EmployeeId, x => x.Status == (int)Enums.ExpenseRequestStatus.Requested || a.C.IsSupervisor));
            Str("DownloadEmployeeExpenseAttachments", Cred + ",employeeExpenseIDs", a =>
            {
                var ids = a.Guids(3);
                return JsonConvert.SerializeObject(a.Co.Expenses.Where(x => x.AttachmentID != null && ids.Contains(x.AttachmentID.Value) && a.C.MayActFor(x.EmployeeId))
                    .ToDictionary(x => x.AttachmentID.Value, x => Tuple.Create(x.Attachment, x.FileExtention)));
            });
            Str("GetSupervisorEmployeeExpensesListWithoutAttachments", Cred + ",startDate,endDate,status,lastUpdated", a => X(Filter(a, a.Co.Expenses, x => x.EmployeeId, x => x.Date, x => x.Status).Select(WithoutAttachment).ToList()));

            RegisterPayroll();
        }

        void RegisterPayroll()
        {
            const string Since = Cred + ",lastUpdated";
            Val("GetPayrollLookup", Cred, a => { var _ = a.C; return a.Co.Payrolls.Select(p => new LookupEntity(p.PayrollID, p.PayrollID.ToString(), $"{p.PeriodBegin:MM/dd/yyyy} - {p.PeriodEnd:MM/dd/yyyy}", (int)Enums.LookupType.Payroll, p.CheckDate?.ToString("yyyy-MM-dd"))).ToArray(); });
            Str("GetPayrollList", Since, a => { Sv(a); return X(a.Co.Payrolls.ToList()); });
            Str("GetPayrolEarningsAndDeductionlList", Since, a => { Sv(a); return X(a.Co.Payrolls.SelectMany(p => p.Details).ToList()); });
            Val("GetDeletePayrollsByDate", Since, a => { Sv(a); return a.Co.DeletedSince("payroll", a.D(3)); });
            Val("GetDeletePayrollEarningsByDate", Since, a => { Sv(a); return a.Co.DeletedSince("earning", a.D(3)); });
            Val("GetDeletePayrollDeductionsByDate", Since, a => { Sv(a); return a.Co.DeletedSince("deduction", a.D(3)); });
            Str("GetPayEntriesForPayroll", Cred + ",payrollID,lastUpdated", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                var team = a.C.Team.Select(e => e.Id).ToList();
                if (!a.Co.PayEntries.Any(x => x.PayrollID == pc.PayrollID)) _s.GeneratePayEntries(a.Co, pc, a.C.Team);
                return X(a.Co.PayEntries.Where(x => x.PayrollID == pc.PayrollID && team.Contains(x.EmployeeID)).ToList());
            });
            Str("UpdatePayEntry", Cred + ",payEntryHeader", a =>
            {
                Sv(a);
                var h = PayEntryHeader.GetInstance(a.S(3));
                if (!a.C.MayActFor(h.EmployeeID)) throw new AuthException();
                foreach (var d in h.PayEntryDetails) { if (d.RecordID == 0) d.RecordID = a.Co.NextId++; d.PayEntryID = h.PayEntryID; d.IsAdd = d.IsEdit = false; }
                h.PayEntryDetails.RemoveAll(d => d.IsDelete);
                h.IsAdd = h.IsEdit = false; h.LastModifiedDate = DateTime.Now;
                a.Co.PayEntries.RemoveAll(x => x.PayEntryID == h.PayEntryID);
                a.Co.PayEntries.Add(h);
                return X(h);
            });
            Str("AddNewPayEntriesForEmployees", Cred + ",payrollID,employees", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                var emps = a.Ints(4).Where(a.C.MayActFor).Select(a.Co.Emp).ToList();
                foreach (var e in emps) a.Co.PayEntries.Add(_s.BuildPayEntry(a.Co, pc, e));
                return $"Success: {emps.Count} pay entries added.";
            });
            Str("DeletePayEntry", Cred + ",payrollID,payEntryID", a =>
            {
                Sv(a);
                var n = a.Co.PayEntries.RemoveAll(x => x.PayrollID == a.I(3) && x.PayEntryID == a.I(4) && a.C.MayActFor(x.EmployeeID));
                return n > 0 ? "Success" : "Error: pay entry not found.";
            });
            Str("RegeneratePayrollEntries", Cred + ",payrollID", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                if (pc.PayrollStatus == (int)Enums.PayrollStatus.Completed) return "Error: payroll already processed.";
                _s.GeneratePayEntries(a.Co, pc, a.C.Team);
                return "Success";
            });
            Str("UpdatePayrollCalendar", Cred + ",payrollObject", a =>
            {
                Sv(a);
                var p = PayCalendar.GetInstance(a.S(3));
                var old = _s.Payroll(a.Co, p.PayrollID);
                if (old == null) return "Error: payroll not found.";
                old.CheckDate = p.CheckDate ?? old.CheckDate; old.PeriodBegin = p.PeriodBegin ?? old.PeriodBegin; old.PeriodEnd = p.PeriodEnd ?? old.PeriodEnd; old.BlockDirectDeposit = p.BlockDirectDeposit;
                if (p.Details != null)
                {
                    foreach (var d in p.Details.Where(d => d.IsDelete)) { old.Details.RemoveAll(x => x.RecordID == d.RecordID); a.Co.MarkDeleted(d.PayCalendarDetailRecordType == 0 ? "earning" : "deduction", d.RecordID); }
                    foreach (var d in p.Details.Where(d => d.IsAdd || d.IsEdit)) { old.Details.RemoveAll(x => x.RecordID == d.RecordID && d.RecordID != 0); if (d.RecordID == 0) d.RecordID = a.Co.NextId++; d.IsAdd = d.IsEdit = false; d.PayrollID = old.PayrollID; old.Details.Add(d); }
                }
                old.ModifiedOn = DateTime.Now;
                return X(old);
            });
            Str("GetPreviewPayroll", Cred + ",payrollID", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                var checks = _s.CalculateChecks(a.Co, pc, false);
                return X(new PayrollPreview { CalculateChecks = checks, TotalCaseRequired = checks.Sum(c => c.NetPay), ValidationMessages = new List<PayrollValidationMessageRecord> { new PayrollValidationMessageRecord { Severity = (int)Enums.SystemMessageSeverity.Information, Message = "Taxes are not calculated by this server (no tax engine): tax amounts are zero." } } });
            });
            Val("GetPreviewPayrollReport", Cred + ",payrollID", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                return Text(CheckText(a.Co, _s.CalculateChecks(a.Co, pc, false), $"Payroll preview {pc.PeriodBegin:MM/dd/yyyy} - {pc.PeriodEnd:MM/dd/yyyy}"));
            });
            // The app takes the reply as the total cash required (Step4 shows it), or a failure when it starts with "Error".
            Str("ProcessPayroll", Cred + ",payrollID", a => { Sv(a); var r = _s.ProcessPayroll(a.Co, a.I(3)); return r.Sucess ? r.TotalCaseRequired.ToString(CultureInfo.InvariantCulture) : "Error: " + r.ResultsMessage; });
            // The app cancels a processed payroll (the latest one, or the one it just processed): its checks go and the period reopens.
            Str("CancelPayroll", Cred + ",payrollID", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                if (pc?.PayrollStatus != (int)Enums.PayrollStatus.Completed) return "Error: only a processed payroll can be cancelled.";
                var removed = a.Co.Checks.Where(c => c.CheckDate == pc.CheckDate).ToList();
                foreach (var c in removed) { a.Co.Checks.Remove(c); a.Co.MarkDeleted("check", c.CheckHeaderID); }
                pc.PayrollStatus = (int)Enums.PayrollStatus.DataEntry; pc.ModifiedOn = DateTime.Now;
                return $"Success: payroll {pc.PayrollID} cancelled, {removed.Count} checks withdrawn.";
            });
            Str("SkipPayrollProcess", Cred + ",payrollID", a => SetStatus(a, Enums.PayrollStatus.Completed, Enums.PayrollStatus.Completed, "skipped"));
            Str("RestartPayrollProcess", Cred + ",payrollID", a =>
            {
                Sv(a);
                var pc = _s.Payroll(a.Co, a.I(3));
                var removed = a.Co.Checks.Where(c => c.CheckDate == pc.CheckDate).ToList();
                foreach (var c in removed) { a.Co.Checks.Remove(c); a.Co.MarkDeleted("check", c.CheckHeaderID); }
                pc.PayrollStatus = (int)Enums.PayrollStatus.DataEntry; pc.RunNumber++; pc.ModifiedOn = DateTime.Now;
                return $"Success: payroll restarted, {removed.Count} checks withdrawn.";
            });

            // pay history, forms, reports
            Str("GetEmployeePayHistoryList", Cred + ",startDate,endDate,lastUpdated", a => X(a.Co.Checks.Where(c => c.EmployeeID == a.C.Employee?.Id && (a.D(3) == null || c.CheckDate >= a.D(3)) && (a.D(4) == null || c.CheckDate <= a.D(4))).ToList()));
            Val("GetDeletePayHistoryChecksForEmplyeeByDate", Since, a => { var _ = a.C; return a.Co.DeletedSince("check", a.D(3)); });
            Val("GetPayStub", Cred + ",employeeID,checkDate,checkHeaderID", a =>
            {
                var emp = a.Emp(3);
                var ck = a.Co.Checks.Where(c => c.EmployeeID == emp && c.CheckHeaderID == a.I(5)).ToList();
                return new Out { Result = ck.Count == 0 ? null : Text(CheckText(a.Co, ck, "Pay stub")), Name = "fileName", Value = $"PayStub_{a.I(5)}.txt" };
            });
            Str("GetEmployeeAnnualPayrollFormsList", Since, a => X(a.Co.Checks.Where(c => c.EmployeeID == a.C.Employee?.Id).Select(c => c.CheckDate.Year).Distinct().Where(y => y < DateTime.Today.Year)
                .Select(y => new YearEndPayrollForm { EmployeePayrollFormID = y, EmployeeID = a.C.Employee.Id, FormType = 0, Year = y, FileName = $"W2_{y}", FileExtention = ".txt", Description = $"Wage summary {y}", ModifiedOn = DateTime.Now }).ToList()));
            Val("GetPayrollForm", Cred + ",employeeID,payrollFormID", a =>
            {
                var emp = a.Emp(3); var year = a.I(4);
                var ck = a.Co.Checks.Where(c => c.EmployeeID == emp && c.CheckDate.Year == year).ToList();
                return new Out { Result = Text($"Wage summary {year} for {a.Co.Emp(emp).Name}\nGross pay: {ck.Sum(c => c.GrossPay):0.00}\nDeductions: {ck.Sum(c => c.TotalDeductions):0.00}\nNet pay: {ck.Sum(c => c.NetPay):0.00}\nTaxes are not calculated by this server and no official form is rendered.\n"), Name = "fileName", Value = $"W2_{year}.txt" };
            });
            Str("GetReportList", Since, a => { Sv(a); return X(a.Co.Reports.Select(r => new Report { ReportID = r.Id, Code = r.Code, Description = r.Description, LongDescription = r.Description, Category = r.Category, IsSystem = true, ExportType = (int)Enums.ExportType.CSV, DefaultDateRangeSelection = (int)Enums.ReportDataRange.CurrentPayrollCycle }).ToList()); });
            Val("GetDeleteReportsByDate", Since, a => { Sv(a); return a.Co.DeletedSince("report", a.D(3)); });
            Val("GetReportExport", Cred + ",startDate,endDate,employeeIDs,reportID", a =>
            {
                Sv(a);
                var report = a.Co.Reports.FirstOrDefault(r => r.Id == a.I(6));
                if (report == null) return new Out { Result = null, Name = "fileName", Value = null };
                var ids = a.Ints(5); var from = (a.D(3) ?? DateTime.Today).Date; var to = (a.D(4) ?? DateTime.Today).Date;
                var emps = a.C.Team.Where(e => ids.Length == 0 || ids.Contains(e.Id)).ToList();
                var sb = new StringBuilder();
                if (report.Code == "ABS")
                {
                    sb.AppendLine("Employee,Date,Policy,Hours,Status");
                    foreach (var x in a.Co.Absences.Where(x => emps.Any(e => e.Id == x.EmployeeId) && x.Date >= from && x.Date <= to))
                        sb.AppendLine($"{a.Co.Emp(x.EmployeeId).Name},{x.Date:yyyy-MM-dd},{a.Co.LookupName(x.AbsencePolicyId)},{x.Hours},{(Enums.AbsenceRequestStatus)x.Status}");
                }
                else if (report.Code == "PAY")
                {
                    sb.AppendLine("Employee,Check date,Gross,Deductions,Net");
                    foreach (var c in a.Co.Checks.Where(c => emps.Any(e => e.Id == c.EmployeeID) && c.CheckDate >= from && c.CheckDate <= to))
                        sb.AppendLine($"{a.Co.Emp(c.EmployeeID).Name},{c.CheckDate:yyyy-MM-dd},{c.GrossPay},{c.TotalDeductions},{c.NetPay}");
                }
                else
                {
                    sb.AppendLine("Employee,Worked,Overtime,Absence");
                    foreach (var e in emps)
                    {
                        var h = _s.PeriodHours(a.Co, e.Id, from, to);
                        decimal H(int t) => h.TryGetValue(t, out var v) ? v : 0;
                        sb.AppendLine($"{e.Name},{H(0)},{H(1)},{H(3)}");
                    }
                }
                return new Out { Result = Text(sb.ToString()), Name = "fileName", Value = $"{report.Code}_{from:yyyyMMdd}_{to:yyyyMMdd}" }; // the base name: the app adds the extension of the export type
            });
        }

        // ---------- helpers ----------

        static byte[] Text(string s) => Encoding.UTF8.GetBytes(s);

        static void Sv(Args a) { if (!a.C.IsSupervisor) throw new AuthException(); }

        string SetStatus(Args a, Enums.PayrollStatus blockedAt, Enums.PayrollStatus to, string what)
        {
            Sv(a);
            var pc = _s.Payroll(a.Co, a.I(3));
            if (pc == null) return "Error: payroll not found.";
            if (pc.PayrollStatus == (int)blockedAt) return $"Error: payroll already processed, it cannot be {what}.";
            pc.PayrollStatus = (int)to; pc.ModifiedOn = DateTime.Now;
            return $"Success: payroll {pc.PayrollID} {what}.";
        }

        string CheckText(Company co, List<Check> checks, string title)
        {
            var sb = new StringBuilder(title + " (plain text: this server renders no PDF; taxes are not calculated)\n");
            foreach (var c in checks)
            {
                sb.AppendLine($"\n{co.Emp(c.EmployeeID).Name}  check date {c.CheckDate:MM/dd/yyyy}  period {c.PeriodBegin:MM/dd/yyyy} - {c.PeriodEnd:MM/dd/yyyy}");
                foreach (var d in c.CheckDetails) sb.AppendLine($"  {(Enums.CheckDetailRecordType)d.CheckDetailRecordType,-15} {d.Description,-30} {d.Hours,8} {d.Amount,10:0.00}");
                sb.AppendLine($"  Gross {c.GrossPay:0.00}  Deductions {c.TotalDeductions:0.00}  Net {c.NetPay:0.00}");
            }
            return sb.ToString();
        }

        static EmployeeExpense WithoutAttachment(EmployeeExpense x)
        {
            var copy = EmployeeExpense.GetInstance(X(x));
            copy.Attachment = null;
            return copy;
        }

        EmployeeDirectory Directory(Company co, SeedEmployee e) => new EmployeeDirectory
        {
            EmployeeID = e.Id, Name = e.Name, FirstName = e.FirstName, LastName = e.LastName, EmployeeNumber = e.Number, ClokNumber = e.ClockNumber, Address1 = e.Address, Address2 = e.Address2, City = e.City, State = e.State, Zip = e.Zip,
            Phone = e.Phone, WorkPhone = e.Phone, MobilePhone = e.MobilePhone, WorkEmail = e.Email, PersonalEmail = e.Email, Gender = e.Gender, Job = co.Lookups.FirstOrDefault(l => l.Id == e.Job)?.Code, JobTitle = e.JobTitle, CostCenter1 = co.Lookups.FirstOrDefault(l => l.Id == e.CostCenter1)?.Code,
            PayType = e.PayType, PayMethod = co.Deposits.Any(d => d.EmployeeID == e.Id) ? "DirectDeposit" : "Check", EETaxType = "W2", TaxLocation = e.State, UseNewW4 = true,
            ClockStatus = _s.LiveStatus(co, e.Id)
        };

        DayStatusFull DayStatusOf(Args a, DateTime date)
        {
            var full = new DayStatusFull { Details = new List<DayStatusDetail>() };
            foreach (var e in a.C.Team)
            {
                var punches = _s.PunchesOn(a.Co, e.Id, date);
                var last = punches.LastOrDefault();
                var absent = a.Co.Absences.Any(x => x.EmployeeId == e.Id && x.Date.Date == date.Date && x.Status != (int)Enums.AbsenceRequestStatus.Decline && x.Status != (int)Enums.AbsenceRequestStatus.Pending);
                var status = last != null ? (last.Type == (int)Enums.PunchType.Out ? "Out" : "In") : absent ? "Absence" : "No Punch";
                // The dashboard shows AbsenceCount as "No Punch", the count DAILY DETAILS makes of that status.
                if (status == "In") full.InCount++; else if (status == "Out") full.OutCount++; else if (status == "No Punch") full.AbsenceCount++;
                full.Details.Add(new DayStatusDetail
                {
                    Employee = new Employee { EmployeeID = e.Id, Name = e.Name, EmployeeNumer = e.Number, CostCenter1 = a.Co.LookupName(e.CostCenter1), Job = a.Co.LookupName(e.Job) },
                    Status = status, LastPunched = last?.Time, CostCenter1ID = last?.Cc1, CostCenter2ID = last?.Cc2, CostCenter3ID = last?.Cc3, CostCenter4ID = last?.Cc4, CostCenter5ID = last?.Cc5, JobID = last?.Job, TaskID = last?.Task
                });
            }
            return full;
        }

        void Approve(Args a, int payrollId, bool approved, int[] employees, string signature)
        {
            var pc = _s.Payroll(a.Co, payrollId) ?? throw new InvalidOperationException("Payroll not found.");
            foreach (var id in employees)
            {
                if (!a.C.MayActFor(id) && id != a.C.Employee?.Id) throw new AuthException();
                var ap = _s.ApprovalOf(a.Co, pc.PayrollID, id);
                if (a.C.Type == "Administrator") ap.Admin = approved;
                else if (a.C.Type == "Supervisor") ap.Supervisor = approved;
                else { ap.Employee = approved; ap.Signature = approved ? signature : null; }
            }
        }

        /// <summary>Supervisors see their team's records, filtered by date range and status when given.</summary>
        List<T> Filter<T>(Args a, List<T> items, Func<T, int> emp, Func<T, DateTime> date, Func<T, int> status)
        {
            if (!a.C.IsSupervisor) throw new AuthException();
            var team = a.C.Team.Select(e => e.Id).ToList();
            int? st = a.S(5) == null ? (int?)null : a.I(5);
            return items.Where(x => team.Contains(emp(x)) && (a.D(3) == null || date(x) >= a.D(3)) && (a.D(4) == null || date(x) <= a.D(4)) && (st == null || status(x) == st)).ToList();
        }

        /// <summary>Adds (id 0) or replaces a record of the caller or of an employee the caller may act for.</summary>
        static T Upsert<T>(Args a, List<T> items, T item, Func<T, int> emp, Action<T, int> setEmp, Func<T, int> id, Action<T, int> setId, Action<T> touch)
        {
            if (emp(item) == 0) setEmp(item, a.C.Employee?.Id ?? throw new AuthException());
            if (emp(item) != a.C.Employee?.Id && !a.C.MayActFor(emp(item))) throw new AuthException();
            var old = items.FirstOrDefault(x => id(x) == id(item) && id(item) != 0);
            if (old != null)
            {
                if (emp(old) != emp(item)) throw new AuthException();
                items.Remove(old);
            }
            else setId(item, a.Co.NextId++);
            touch(item);
            items.Add(item);
            return item;
        }

        static string Delete<T>(Args a, List<T> items, string kind, int key, Func<T, int> id, Func<T, int> emp, Func<T, bool> allowed = null)
        {
            var item = items.FirstOrDefault(x => id(x) == key);
            if (item == null) return "Error: record not found.";
            if (emp(item) != a.C.Employee?.Id && !a.C.MayActFor(emp(item))) throw new AuthException();
            if (allowed != null && !allowed(item)) return "Error: the record can no longer be deleted.";
            items.Remove(item);
            a.Co.MarkDeleted(kind, key);
            return "Success";
        }
    }
}
