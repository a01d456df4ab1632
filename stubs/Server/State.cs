// Stand-in for the app's back end: the company data (seeded from seed.json) and the work done on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Server
{
    public class SeedLookup { public int Id; public int Type; public string Code; public string Description; public string Other; public int? Group; }
    public class SeedAccrual { public int Policy; public decimal Allowed; public decimal Used; }
    public class SeedShift { public int[] Days; public string In; public string Out; public int? CostCenter1; public int? Job; }
    public class SeedDivision { public int Id; public string Name; }
    public class SeedPayCalendar { public DateTime FirstPeriodBegin; public int PeriodDays; public int CheckDelayDays; }
    public class SeedReport { public int Id; public string Code; public string Description; public int Category; }

    public class SeedEmployee
    {
        public int Id; public int Division; public string FirstName; public string LastName; public string Number; public string ClockNumber;
        public string JobTitle; public int? CostCenter1; public int? Job; public string PayType; public decimal AnnualSalary; public decimal Rate;
        public string Email; public string Phone; public string MobilePhone; public string Address; public string Address2; public string City; public string State; public string Zip; public string Gender;
        /// <summary>Job-site tracking: the employee's presentation turns location tracking and job fencing on.</summary>
        public bool LocationTracking;
        public List<SeedAccrual> Accruals = new List<SeedAccrual>();
        public List<SeedShift> Schedule = new List<SeedShift>();
        public string Name => FirstName + " " + LastName;
        /// <summary>When the record last changed: the cursor the app pages the employee list with (whole seconds, as the app keeps it to the millisecond).</summary>
        public DateTime Modified = Stamp();
        public static DateTime Stamp() { var now = DateTime.Now; return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)); }
    }

    public class SeedUser
    {
        public string Login; public string Password; public List<string> Types = new List<string>(); public int? Employee; public List<int> Divisions = new List<int>();
    }

    public class PunchRec
    {
        public Guid Id = Guid.NewGuid(); public int Employee; public DateTime Time; public int Type; public int? Cc1, Cc2, Cc3, Cc4, Cc5, Job, Task;
        public string Note; public string Details; public string Coordinates; public byte[] Photo; public int EntryType; public bool Edited; public DateTime Modified = DateTime.Now;
    }

    public class Approval { public bool Employee; public bool Supervisor; public bool Admin; public string Signature; }

    /// <summary>One company: the seeded data plus everything the app has changed since the server started.</summary>
    public class Company
    {
        public string Code; public string Name; public string TimeZone; public bool Require2Factor; public int HistoryDays;
        public string[] CostCenterLabels = new string[5];
        public List<SeedDivision> Divisions = new List<SeedDivision>();
        public List<SeedLookup> Lookups = new List<SeedLookup>();
        public SeedPayCalendar PayCalendar;
        public List<SeedEmployee> Employees = new List<SeedEmployee>();
        public List<SeedUser> Users = new List<SeedUser>();
        public List<string> EmployeeDeniedControls = new List<string>();
        public List<SeedReport> Reports = new List<SeedReport>();
        /// <summary>Dashboard announcements (published from the web portal): LookupEntity shape, code = title.</summary>
        public List<Newtonsoft.Json.Linq.JObject> Announcements = new List<Newtonsoft.Json.Linq.JObject>();
        /// <summary>Employees' benefit plans (BenefitPlanEmployee shape); without dates a plan runs through this calendar year.</summary>
        public List<Newtonsoft.Json.Linq.JObject> BenefitPlans = new List<Newtonsoft.Json.Linq.JObject>();
        /// <summary>Database pulls support has asked of a user's device (login -> request id), open until the device uploads for it.</summary>
        public Dictionary<string, Guid> DbPullRequests = new Dictionary<string, Guid>();

        [JsonIgnore] public List<PunchRec> Punches = new List<PunchRec>();
        [JsonIgnore] public List<EmployeeAbsence> Absences = new List<EmployeeAbsence>();
        [JsonIgnore] public List<EmployeeRequest> Requests = new List<EmployeeRequest>();
        [JsonIgnore] public List<EmployeeExpense> Expenses = new List<EmployeeExpense>();
        [JsonIgnore] public List<EmployeeContact> Contacts = new List<EmployeeContact>();
        [JsonIgnore] public List<EmployeeDependent> Dependents = new List<EmployeeDependent>();
        [JsonIgnore] public List<EmployeeDirectDeposit> Deposits = new List<EmployeeDirectDeposit>();
        [JsonIgnore] public List<EmployeeTax> Taxes = new List<EmployeeTax>();
        [JsonIgnore] public List<EmployeeAccrual> Accruals = new List<EmployeeAccrual>();
        [JsonIgnore] public List<ScheduleDetail> Shifts = new List<ScheduleDetail>();
        [JsonIgnore] public List<PayCalendar> Payrolls = new List<PayCalendar>();
        [JsonIgnore] public List<PayEntryHeader> PayEntries = new List<PayEntryHeader>();
        /// <summary>Checks: the seed's (paid before the pay calendar starts) and those of the payrolls processed since.</summary>
        public List<Check> Checks = new List<Check>();
        [JsonIgnore] public Dictionary<string, Approval> Approvals = new Dictionary<string, Approval>();
        [JsonIgnore] public Dictionary<int, byte[]> Images = new Dictionary<int, byte[]>();
        [JsonIgnore] public List<Tuple<string, int, DateTime>> Deleted = new List<Tuple<string, int, DateTime>>();
        [JsonIgnore] public Dictionary<string, DateTime> LastLogins = new Dictionary<string, DateTime>();
        [JsonIgnore] public List<Newtonsoft.Json.Linq.JObject> UserTasks = new List<Newtonsoft.Json.Linq.JObject>();
        [JsonIgnore] public Dictionary<string, bool> BioConsents = new Dictionary<string, bool>();
        [JsonIgnore] public Dictionary<string, string> Devices = new Dictionary<string, string>();
        [JsonIgnore] public Dictionary<int, int> ShiftDivisions = new Dictionary<int, int>();
        /// <summary>The publish flag each saved shift came with; seeded shifts are published.</summary>
        [JsonIgnore] public Dictionary<int, bool?> Published = new Dictionary<int, bool?>();
        public bool IsPublished(ScheduleDetail s) => !Published.TryGetValue(s.TimeClockScheduleID, out var p) || p == true;
        [JsonIgnore] public Dictionary<string, List<Newtonsoft.Json.Linq.JObject>> Records = new Dictionary<string, List<Newtonsoft.Json.Linq.JObject>>();
        [JsonIgnore] public Dictionary<Guid, Tuple<byte[], string>> Files = new Dictionary<Guid, Tuple<byte[], string>>();
        [JsonIgnore] public Dictionary<string, SeedUser> GoogleAccounts = new Dictionary<string, SeedUser>();
        public Dictionary<string, List<SeedLookup>> Enums = new Dictionary<string, List<SeedLookup>>();
        [JsonIgnore] public int NextId = 5000;
        public List<Newtonsoft.Json.Linq.JObject> RecordsOf(string kind) => Records.TryGetValue(kind, out var l) ? l : Records[kind] = new List<Newtonsoft.Json.Linq.JObject>();

        public SeedEmployee Emp(int id) => Employees.FirstOrDefault(e => e.Id == id);
        public IEnumerable<SeedLookup> Of(Enums.LookupType type) => Lookups.Where(l => l.Type == (int)type);
        public string LookupName(int? id) => id == null ? null : Lookups.FirstOrDefault(l => l.Id == id)?.Description;
        public void MarkDeleted(string kind, int id) => Deleted.Add(Tuple.Create(kind, id, DateTime.Now));
        public int[] DeletedSince(string kind, DateTime? since) => Deleted.Where(d => d.Item1 == kind && (since == null || d.Item3 >= since)).Select(d => d.Item2).ToArray();
    }

    /// <summary>Who is calling: the company, the user, the role asked for and the user's employee record.</summary>
    public class Caller
    {
        public Company Company; public SeedUser User; public string Type; public SeedEmployee Employee;
        public string FullName => Employee?.Name ?? User.Login;
        public bool IsSupervisor => Type == "Supervisor" || Type == "Administrator";
        /// <summary>Employees this caller may see and act for: an employee sees himself, a supervisor his divisions, an administrator all.</summary>
        public IEnumerable<SeedEmployee> Team => Type == "Administrator" ? Company.Employees
            : Type == "Supervisor" ? Company.Employees.Where(e => User.Divisions.Contains(e.Division))
            : Company.Employees.Where(e => e.Id == Employee?.Id);
        public bool MayActFor(int employeeId) => Team.Any(e => e.Id == employeeId);
        public int DivisionId => Employee?.Division ?? User.Divisions.FirstOrDefault();
    }

    public partial class State
    {
        public List<Company> Companies = new List<Company>();
        public readonly object Lock = new object();
        public Dictionary<string, Caller> Tokens = new Dictionary<string, Caller>();
        public Dictionary<string, string> TwoFactorCodes = new Dictionary<string, string>();

        public static State Load(string path)
        {
            var state = JsonConvert.DeserializeObject<State>(File.ReadAllText(path));
            foreach (var c in state.Companies)
            {
                Prepare(c);
                // Payrolls closed before the server started are processed now, so pay history has checks.
                foreach (var pc in c.Payrolls.Where(p => p.PayrollStatus == (int)Enums.PayrollStatus.Completed && p.PeriodBegin >= DateTime.Today.AddDays(-c.HistoryDays)))
                {
                    pc.PayrollStatus = (int)Enums.PayrollStatus.DataEntry;
                    foreach (var e in c.Employees) { var a = state.ApprovalOf(c, pc.PayrollID, e.Id); a.Employee = a.Supervisor = a.Admin = true; }
                    state.ProcessPayroll(c, pc.PayrollID);
                }
            }
            return state;
        }

        /// <summary>Derives the runtime records from the seed: accrual balances, taxes, schedules and the pay calendar.</summary>
        static void Prepare(Company c)
        {
            var today = DateTime.Today;
            foreach (var e in c.Employees)
            {
                foreach (var a in e.Accruals)
                    c.Accruals.Add(new EmployeeAccrual { EmployeId = e.Id, DivisionPTOAccrualId = a.Policy, Allowed = a.Allowed, Used = a.Used, Balance = a.Allowed - a.Used, LastModifiedDate = DateTime.Now });
                c.Taxes.Add(new EmployeeTax { EmployeeID = e.Id, EmployeeTaxID = e.Id * 10 + 1, TaxCode = "Federal Withholding", TaxCodeID = 1, FillingStatusID = 1, Exemptions = 1, UseExemtions = true, UseMultipleJobs = true, UseDependentCredit = true, UseOtherIncome = true, UseDeductions = true, ExemptionsLable = "Exemptions", MultipleJobsLable = "Multiple jobs", DependentCreditLable = "Dependent credit", OtherIncomeLable = "Other income", DeductionsLable = "Deductions", AvalibleFillingStatus = "1|Single,2|Married filing jointly,3|Head of household", ModifiedOn = DateTime.Now });
                c.Deposits.Add(new EmployeeDirectDeposit { EmployeeID = e.Id, EmployeeDirectDepositID = e.Id * 10 + 1, NickName = "Main account", BankName = "First Demo Bank", RoutingNumber = "021000021", AccountNumber = "0000" + e.Id, AccountType = 1, CalculationType = 2, Sequence = 1, ModifiedOn = DateTime.Now });
                for (var d = today.AddDays(-c.HistoryDays); d <= today.AddDays(42); d = d.AddDays(1))
                    foreach (var s in e.Schedule.Where(s => s.Days.Contains((int)d.DayOfWeek)))
                    {
                        var tin = d + TimeSpan.Parse(s.In); var tout = d + TimeSpan.Parse(s.Out);
                        if (tout <= tin) tout = tout.AddDays(1);
                        c.Shifts.Add(new ScheduleDetail { TimeClockScheduleID = c.NextId++, EmployeeID = e.Id, Date = d, ScheudleType = 0, TimeIn = tin, TimeOut = tout, CostCenter1ID = s.CostCenter1, JobID = s.Job });
                        // History: before today the employee worked the scheduled shift.
                        if (tout < today)
                        {
                            c.Punches.Add(new PunchRec { Employee = e.Id, Time = tin, Type = (int)Enums.PunchType.In, Cc1 = s.CostCenter1, Job = s.Job });
                            c.Punches.Add(new PunchRec { Employee = e.Id, Time = tout, Type = (int)Enums.PunchType.Out, Cc1 = s.CostCenter1, Job = s.Job });
                        }
                    }
            }
            foreach (var p in c.BenefitPlans) { p["startDate"] = p["startDate"] ?? new DateTime(today.Year, 1, 1); p["endDate"] = p["endDate"] ?? new DateTime(today.Year, 12, 31); }
            var begin = c.PayCalendar.FirstPeriodBegin;
            for (int id = 1; begin <= today.AddDays(c.PayCalendar.PeriodDays * 2); id++, begin = begin.AddDays(c.PayCalendar.PeriodDays))
            {
                var end = begin.AddDays(c.PayCalendar.PeriodDays - 1);
                var pc = new PayCalendar { PayrollID = id, PeriodBegin = begin, PeriodEnd = end, CheckDate = end.AddDays(c.PayCalendar.CheckDelayDays), RunNumber = 1, ModifiedOn = DateTime.Now, Details = new List<PayCalendarDetail>() };
                pc.PayrollStatus = (int)(end < today.AddDays(-c.PayCalendar.PeriodDays) ? Enums.PayrollStatus.Completed : end < today ? Enums.PayrollStatus.DataEntry : Enums.PayrollStatus.Scheduled);
                int seq = 1;
                foreach (var l in c.Of(Enums.LookupType.Earnings).Concat(c.Of(Enums.LookupType.Deductions)))
                    pc.Details.Add(new PayCalendarDetail { PayrollID = id, RecordID = id * 1000 + l.Id, CodeID = l.Id, PayCalendarDetailRecordType = l.Type == (int)Enums.LookupType.Earnings ? 0 : 1, ISScheduled = true, DisplaySequence = seq++ });
                c.Payrolls.Add(pc);
            }
        }

        // ---------- credentials ----------

        /// <summary>Checks "user@company", the password and the user type; null when any of them is wrong.</summary>
        public Caller Authenticate(string userAtCompany, string password, string userType)
        {
            if (string.IsNullOrEmpty(userAtCompany)) return null;
            var at = userAtCompany.LastIndexOf('@');
            if (at < 0) return null;
            var login = userAtCompany.Substring(0, at).Trim();
            var company = Companies.FirstOrDefault(c => string.Equals(c.Code, userAtCompany.Substring(at + 1).Trim(), StringComparison.OrdinalIgnoreCase));
            var user = company?.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password) return null;
            var type = user.Types.FirstOrDefault(t => string.Equals(t, userType?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (type == null) return null;
            return new Caller { Company = company, User = user, Type = type, Employee = user.Employee == null ? null : company.Emp(user.Employee.Value) };
        }

        /// <summary>The supervisor-side login: the user's highest role among Administrator and Supervisor.</summary>
        public Caller AuthenticateSupervisor(string userAtCompany, string password)
            => Authenticate(userAtCompany, password, "Administrator") ?? Authenticate(userAtCompany, password, "Supervisor");

        /// <summary>A user's id, stable for the login and company.</summary>
        public Guid UserId(Caller c)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(c.User.Login + "@" + c.Company.Code)));
        }

        public string IssueToken(Caller caller)
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            var token = Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
            lock (Lock)
            {
                Tokens[token] = caller;
                caller.Company.LastLogins[caller.User.Login] = DateTime.Now;
            }
            return token;
        }

        /// <summary>The file standing in for e-mail and SMS: every two-factor code sent is appended to it as a "to, code" line.</summary>
        public string Outbox;

        /// <summary>Makes the user's two-factor code and sends it to the employee's e-mail (the login when there is none) through the Outbox.</summary>
        public string SendCode(Caller c)
        {
            var code = NewCode();
            lock (Lock)
            {
                TwoFactorCodes[c.User.Login + "@" + c.Company.Code] = code;
                File.AppendAllText(Outbox, (c.Employee?.Email ?? c.User.Login + "@" + c.Company.Code) + ", " + code + Environment.NewLine);
            }
            return code;
        }

        public static string NewCode()
        {
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("D6");
        }

        // ---------- time ----------

        public PayCalendar PayrollFor(Company c, DateTime date) => c.Payrolls.FirstOrDefault(p => p.PeriodBegin <= date.Date && p.PeriodEnd >= date.Date) ?? c.Payrolls.Last();
        public PayCalendar Payroll(Company c, int id) => id == 0 ? PayrollFor(c, DateTime.Today) : c.Payrolls.FirstOrDefault(p => p.PayrollID == id);

        /// <summary>The employee's punches of one day, in time order.</summary>
        public List<PunchRec> PunchesOn(Company c, int emp, DateTime date)
            => c.Punches.Where(p => p.Employee == emp && p.Time.Date == date.Date).OrderBy(p => p.Time).ToList();

        public PunchRec LastPunch(Company c, int emp) => c.Punches.Where(p => p.Employee == emp).OrderBy(p => p.Time).LastOrDefault();

        /// <summary>"Clocked In" when the employee's last punch opened a segment (in or transfer), else "Clocked Out".</summary>
        public string LiveStatus(Company c, int emp)
        {
            var last = LastPunch(c, emp);
            return last != null && last.Type != (int)Enums.PunchType.Out ? "Clocked In" : "Clocked Out";
        }

        public PunchRec AddPunch(Company c, int emp, DateTime time, int type, string[] costCenters, string job, string task, string details, string note, string coordinates, byte[] photo, int entryType)
        {
            // The day views (TimeAdapter) read only in and out rows: a transfer (2 from SvPunchFragment, 4 from the
            // other punch screens) is kept as an out that ends one segment and an in that starts the next.
            var transfer = type == (int)Enums.PunchType.Transfer || type == 4;
            var p = new PunchRec
            {
                Employee = emp, Time = time, Type = transfer ? (int)Enums.PunchType.In : type, Cc1 = Id(c, 0, costCenters[0]), Cc2 = Id(c, 1, costCenters[1]), Cc3 = Id(c, 2, costCenters[2]), Cc4 = Id(c, 3, costCenters[3]), Cc5 = Id(c, 4, costCenters[4]),
                Job = Id(c, 5, job), Task = Id(c, 6, task), Details = details, Note = note, Coordinates = coordinates, Photo = photo, EntryType = entryType
            };
            lock (Lock)
            {
                if (transfer) c.Punches.Add(new PunchRec { Employee = emp, Time = time, Type = (int)Enums.PunchType.Out, Details = details, EntryType = entryType });
                c.Punches.Add(p);
            }
            return p;
        }

        /// <summary>A punch's pick: a lookup id, or (as the punch screens send it) a code of that lookup type.</summary>
        public static int? Id(Company c, int type, string s) => int.TryParse(s, out var v) ? (v != 0 ? v : (int?)null) : c.Of((Enums.LookupType)type).FirstOrDefault(l => l.Code == s)?.Id;

        /// <summary>
        /// Worked hours of a day from its in/out pairs: an In (or Transfer) opens a segment, the next punch closes it.
        /// Hours over 8 in a day are overtime; scheduled or used absences add absence hours.
        /// </summary>
        public Day BuildDay(Company c, int emp, DateTime date)
        {
            var day = new Day { Date = date.Date };
            var punches = PunchesOn(c, emp, date);
            decimal worked = 0;
            for (int i = 0; i < punches.Count; i++)
            {
                var p = punches[i];
                day.Punchs.Add(ToPunch(p));
                if (p.Type == (int)Enums.PunchType.Out) continue;
                if (i + 1 < punches.Count) worked += (decimal)(punches[i + 1].Time - p.Time).TotalHours;
                else if (date.Date < DateTime.Today)
                    day.Exceptions.Add(new PunchException { Date = p.Time, Code = "MO", Exception = "Missing out punch", Message = "The day ends without an out punch.", Severity = "Warning" });
            }
            worked = Math.Round(worked, 2);
            if (worked > 0) day.Hours.Add(new Hour { Date = day.Date, HourType = (int)Enums.HourType.Worked, Hours = Math.Min(worked, 8) });
            if (worked > 8) day.Hours.Add(new Hour { Date = day.Date, HourType = (int)Enums.HourType.Overtime, Hours = worked - 8 });
            foreach (var a in c.Absences.Where(a => a.EmployeeId == emp && a.Date.Date == date.Date && (a.Status == (int)Enums.AbsenceRequestStatus.Scheduled || a.Status == (int)Enums.AbsenceRequestStatus.Used)))
                day.Hours.Add(new Hour { Date = day.Date, HourType = (int)Enums.HourType.Absence, Hours = a.Hours });
            return day;
        }

        public static Punch ToPunch(PunchRec p) => new Punch
        {
            ID = p.Id, Date = p.Time.Date, PunchType = p.Type, TimePunch = p.Time, ActualTimePunch = p.Time, CostCenter1 = p.Cc1, CostCenter2 = p.Cc2, CostCenter3 = p.Cc3, CostCenter4 = p.Cc4, CostCenter5 = p.Cc5,
            Job = p.Job, Task = p.Task, Note = p.Note, Details = p.Details ?? "", EntryType = p.EntryType, IsEdited = p.Edited, CapturedPhoto = p.Photo != null ? p.Id : (Guid?)null
        };

        /// <summary>Applies a day edited on the phone: punches flagged IsAdd, IsEdit or IsDelete.</summary>
        public void UpdateDay(Company c, int emp, Day day)
        {
            lock (Lock)
                foreach (var p in day.Punchs)
                {
                    var rec = c.Punches.FirstOrDefault(x => x.Id == p.ID && x.Employee == emp);
                    if (p.IsDelete) { if (rec != null) c.Punches.Remove(rec); continue; }
                    if (rec == null && !(p.IsAdd || p.IsEdit)) continue;
                    if (rec == null) { rec = new PunchRec { Employee = emp }; if (p.ID != Guid.Empty) rec.Id = p.ID; c.Punches.Add(rec); }
                    rec.Time = p.TimePunch; rec.Type = p.PunchType; rec.Cc1 = p.CostCenter1; rec.Cc2 = p.CostCenter2; rec.Cc3 = p.CostCenter3; rec.Cc4 = p.CostCenter4; rec.Cc5 = p.CostCenter5;
                    rec.Job = p.Job; rec.Task = p.Task; rec.Note = p.Note; rec.Edited = true; rec.EntryType = 1; rec.Modified = DateTime.Now;
                }
        }

        public Approval ApprovalOf(Company c, int payroll, int emp)
        {
            var key = payroll + ":" + emp;
            lock (Lock)
            {
                if (!c.Approvals.TryGetValue(key, out var a)) c.Approvals[key] = a = new Approval();
                return a;
            }
        }

        public Payroll BuildPayroll(Company c, int payrollId, int emp)
        {
            var pc = Payroll(c, payrollId);
            var idx = c.Payrolls.IndexOf(pc);
            var a = ApprovalOf(c, pc.PayrollID, emp);
            var result = new Payroll
            {
                CurrentPayrollID = pc.PayrollID, PreviousPayrollID = idx > 0 ? c.Payrolls[idx - 1].PayrollID : 0, NextPayrollID = idx + 1 < c.Payrolls.Count ? c.Payrolls[idx + 1].PayrollID : 0,
                PeriodBegin = pc.PeriodBegin.Value, PeriodEnd = pc.PeriodEnd.Value, CheckDate = pc.CheckDate.Value,
                ISEmployeeApproved = a.Employee, IsSupervisorApproved = a.Supervisor, IsAdminApproved = a.Admin,
                IsLocaked = pc.PayrollStatus >= (int)Enums.PayrollStatus.Submitted && pc.PayrollStatus != (int)Enums.PayrollStatus.Hold, Days = new List<Day>()
            };
            for (var d = pc.PeriodBegin.Value; d <= pc.PeriodEnd.Value; d = d.AddDays(1)) result.Days.Add(BuildDay(c, emp, d));
            return result;
        }

        /// <summary>Hours of the period by type, summed over its days.</summary>
        public Dictionary<int, decimal> PeriodHours(Company c, int emp, DateTime begin, DateTime end)
        {
            var sums = new Dictionary<int, decimal>();
            for (var d = begin.Date; d <= end.Date; d = d.AddDays(1))
                foreach (var h in BuildDay(c, emp, d).Hours)
                    sums[h.HourType] = (sums.TryGetValue(h.HourType, out var v) ? v : 0) + h.Hours;
            return sums;
        }

        // ---------- payroll ----------

        /// <summary>Pay entry of one employee from the period's hours and the pay rate (salary: annual / 26 per period).</summary>
        public PayEntryHeader BuildPayEntry(Company c, PayCalendar pc, SeedEmployee e)
        {
            var h = new PayEntryHeader { PayEntryID = c.NextId++, PayrollID = pc.PayrollID, EmployeeID = e.Id, PayNumber = (c.PayEntries.Where(x => x.PayrollID == pc.PayrollID && x.EmployeeID == e.Id).Max(x => (int?)x.PayNumber) ?? 0) + 1, BaseRate = e.Rate, CheckDate = pc.CheckDate, PeriodBegin = pc.PeriodBegin, PeriodEnd = pc.PeriodEnd, LastModifiedDate = DateTime.Now, PayEntryDetails = new List<PayEntryDetail>() };
            var hours = PeriodHours(c, e.Id, pc.PeriodBegin.Value, pc.PeriodEnd.Value);
            decimal H(Enums.HourType t) => hours.TryGetValue((int)t, out var v) ? v : 0;
            void Add(int code, decimal? rate, decimal? hrs, decimal amount) => h.PayEntryDetails.Add(new PayEntryDetail { PayEntryID = h.PayEntryID, RecordID = c.NextId++, CodeID = code, PayEntryDetailRecordType = 0, CheckDate = pc.CheckDate, Rate = rate, Hours = hrs, Amount = Math.Round(amount, 2), DisplaySequence = h.PayEntryDetails.Count + 1 });
            if (e.PayType == "Salary") Add(74, null, null, e.AnnualSalary / 26m);
            else
            {
                if (H(Enums.HourType.Worked) > 0) Add(71, e.Rate, H(Enums.HourType.Worked), e.Rate * H(Enums.HourType.Worked));
                if (H(Enums.HourType.Overtime) > 0) Add(72, e.Rate * 1.5m, H(Enums.HourType.Overtime), e.Rate * 1.5m * H(Enums.HourType.Overtime));
                if (H(Enums.HourType.Absence) > 0) Add(73, e.Rate, H(Enums.HourType.Absence), e.Rate * H(Enums.HourType.Absence));
            }
            return h;
        }

        public void GeneratePayEntries(Company c, PayCalendar pc, IEnumerable<SeedEmployee> employees)
        {
            lock (Lock)
                foreach (var e in employees)
                {
                    c.PayEntries.RemoveAll(x => x.PayrollID == pc.PayrollID && x.EmployeeID == e.Id);
                    c.PayEntries.Add(BuildPayEntry(c, pc, e));
                }
        }

        /// <summary>
        /// Checks from the pay entries: earnings, the seeded deductions (percent, or a negative value for a flat amount)
        /// and the direct deposits. Taxes are not calculated by this server (no tax engine), so they are zero.
        /// </summary>
        public List<Check> CalculateChecks(Company c, PayCalendar pc, bool store)
        {
            var checks = new List<Check>();
            foreach (var pe in c.PayEntries.Where(x => x.PayrollID == pc.PayrollID && x.PayEntryDetails.Sum(d => d.Amount) > 0))
            {
                var ck = new Check { CheckHeaderID = store ? c.NextId++ : 0, EmployeeID = pe.EmployeeID, CheckDate = pc.CheckDate.Value, PeriodBegin = pc.PeriodBegin, PeriodEnd = pc.PeriodEnd, LastModifiedDate = DateTime.Now, CheckDetails = new List<CheckDetail>() };
                void Add(int type, string desc, decimal? hrs, decimal amount) => ck.CheckDetails.Add(new CheckDetail { CheckHeaderID = ck.CheckHeaderID, EmployeeID = pe.EmployeeID, RecordID = c.NextId++, Description = desc, CheckDetailRecordType = type, CheckDate = ck.CheckDate, Hours = hrs, Amount = amount, DisplaySequence = ck.CheckDetails.Count + 1 });
                foreach (var d in pe.PayEntryDetails) Add(0, c.LookupName(d.CodeID), d.Hours, d.Amount);
                ck.TotalEarnings = ck.GrossPay = pe.PayEntryDetails.Sum(d => d.Amount);
                ck.TotalHours = pe.PayEntryDetails.Sum(d => d.Hours ?? 0);
                foreach (var ded in c.Of(Enums.LookupType.Deductions))
                {
                    var v = decimal.Parse(ded.Other ?? "0", System.Globalization.CultureInfo.InvariantCulture);
                    var amount = Math.Min(Math.Round(v >= 0 ? ck.GrossPay * v / 100m : -v, 2), ck.GrossPay - ck.TotalDeductions);
                    if (amount > 0) { Add(2, ded.Description, null, amount); ck.TotalDeductions += amount; }
                }
                ck.NetPay = ck.NetCheck = ck.GrossPay - ck.TotalDeductions - ck.TotalEmployeeTaxes;
                foreach (var dd in c.Deposits.Where(d => d.EmployeeID == pe.EmployeeID).OrderBy(d => d.Sequence))
                {
                    var amount = dd.CalculationType == (int)Enums.DDCalculationType.Flat ? Math.Min(dd.Amount, ck.NetCheck) : dd.CalculationType == (int)Enums.DDCalculationType.Percent ? Math.Round(ck.NetPay * dd.Amount / 100m, 2) : ck.NetCheck;
                    Add(3, dd.BankName + " " + dd.NickName, null, amount);
                    ck.TotalDirectDeposit += amount; ck.NetCheck -= amount;
                }
                checks.Add(ck);
            }
            return checks;
        }

        public PayrollProcess ProcessPayroll(Company c, int payrollId)
        {
            var pc = Payroll(c, payrollId);
            lock (Lock)
            {
                if (pc.PayrollStatus == (int)Enums.PayrollStatus.Completed)
                    return new PayrollProcess { Sucess = false, ResultsMessage = "Payroll was already processed." };
                if (!c.PayEntries.Any(x => x.PayrollID == pc.PayrollID))
                    GeneratePayEntries(c, pc, c.Employees);
                var checks = CalculateChecks(c, pc, true);
                c.Checks.RemoveAll(x => x.CheckDate == pc.CheckDate && checks.Any(k => k.EmployeeID == x.EmployeeID));
                c.Checks.AddRange(checks);
                pc.PayrollStatus = (int)Enums.PayrollStatus.Completed; pc.ModifiedOn = DateTime.Now;
                return new PayrollProcess { Sucess = true, TotalCaseRequired = checks.Sum(k => k.NetPay), ResultsMessage = $"Payroll processed: {checks.Count} checks. Taxes are not calculated by this server." };
            }
        }
    }
}
