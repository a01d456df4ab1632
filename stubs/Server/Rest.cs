// Stand-in for the back end's REST API (MobileApp/api/<Action>, JSON, JWT bearer tokens), working on the State's data.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Server
{
    /// <summary>One REST call: query, body and the caller its bearer token belongs to.</summary>
    public class Call
    {
        public NameValueCollection Query; public JToken Body; public Caller C;
        public Company Co => C.Company;
        public string Q(string name) => Query[name];
        public int? QI(string name) => int.TryParse(Query[name], out var v) ? v : (int?)null;
        /// <summary>The division a supervisor call is about: the given divisionID, or the caller's own when it is absent or 0 (none picked).</summary>
        public int Div => QI("divisionID") is int d && d != 0 ? d : C.DivisionId;
        public DateTime? QD(string name) => DateTime.TryParse(Query[name], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var v) ? v : (DateTime?)null;
        /// <summary>The employee a call is about: the given id when the caller may act for it, else the caller's own.</summary>
        public int Emp(int? id) => id != null && id != 0 ? (C.MayActFor(id.Value) ? id.Value : throw new AuthException()) : C.Employee?.Id ?? throw new AuthException();
    }

    /// <summary>A reply with a status other than 200.</summary>
    public class Status { public int Code; public object Body; public Status(int code, object body = null) { Code = code; Body = body; } }

    public partial class Rest
    {
        readonly State _s;
        readonly Dictionary<string, Func<Call, object>> _routes = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _anonymous = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly JsonSerializerSettings Json = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver(), NullValueHandling = NullValueHandling.Ignore };
        static readonly JsonSerializer Serializer = JsonSerializer.Create(Json);

        public Rest(State state)
        {
            _s = state;
            RegisterLogin();
            RegisterDashboard();
            RegisterPunch();
            RegisterRequests();
            RegisterProfile();
            RegisterSchedule();
            RegisterMore();
        }

        void On(string method, string action, Func<Call, object> f) => _routes[method + " " + action] = f;
        void Anon(string method, string action, Func<Call, object> f) { On(method, action, f); _anonymous.Add(method + " " + action); }

        public string Handle(string method, string action, NameValueCollection query, string authorization, string body, out int status)
        {
            var key = method + " " + action;
            if (!_routes.TryGetValue(key, out var f)) { status = 404; return JsonConvert.SerializeObject(new { message = $"No route {key}" }); }
            var call = new Call { Query = query, Body = string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body) };
            if (!_anonymous.Contains(key))
            {
                var token = authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
                lock (_s.Lock) call.C = token != null && _s.Tokens.TryGetValue(token, out var c) ? c : null;
                if (call.C == null) { status = 401; return JsonConvert.SerializeObject(new { message = "Authorization has been denied for this request." }); }
            }
            object result;
            try
            {
                lock (_s.Lock) result = f(call);
            }
            catch (AuthException) { status = 403; return JsonConvert.SerializeObject(new { message = "Not allowed for this user." }); }
            if (result is Status st) { status = st.Code; result = st.Body; }
            else status = 200;
            return JsonConvert.SerializeObject(result, Json);
        }

        static T Read<T>(JToken t) => t == null ? default(T) : t.ToObject<T>(Serializer);
        static int UserTypeOf(JToken t) => t == null ? (int)Enums.UserType.Employee : t.Type == JTokenType.Integer ? (int)t : (int)Enum.Parse(typeof(Enums.UserType), (string)t, true);

        // ---------- login ----------

        void RegisterLogin()
        {
            Func<Call, object> loginFor = c =>
            {
                var name = c.Q("userName") ?? "";
                var at = name.LastIndexOf('@');
                var login = at >= 0 ? name.Substring(0, at) : name;
                var matches = _s.Companies.Where(co => at < 0 || string.Equals(co.Code, name.Substring(at + 1), StringComparison.OrdinalIgnoreCase))
                    .SelectMany(co => co.Users.Where(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase)).Select(u => new { co, u })).ToList();
                if (matches.Count == 0) return new { valid = false, loginAs = "", companyCode = "" };
                var m = matches[0];
                var both = m.u.Types.Contains("Employee") && m.u.Types.Any(t => t != "Employee");
                return new { valid = true, loginAs = both ? "" : m.u.Types[0], companyCode = matches.Count == 1 ? m.co.Code : "" };
            };
            Anon("GET", "GetLoginForUser", loginFor);
            Anon("POST", "PostLoginForUser", loginFor);
            Anon("POST", "PostLogin", c =>
            {
                var b = c.Body ?? new JObject();
                var type = ((Enums.UserType)UserTypeOf(b["userType"])).ToString();
                var caller = _s.Authenticate((string)b["userName"], (string)b["password"], type);
                if (caller == null) return new Status(401, new { message = "Invalid credentials." });
                return new { jwtToken = _s.IssueToken(caller) };
            });
            Anon("POST", "LoginAdminSupervisor", c =>
            {
                var caller = _s.AuthenticateSupervisor(c.Q("username"), c.Q("password"));
                return new { success = caller != null, userType = caller == null ? 2 : caller.Type == "Administrator" ? 0 : 1, errorType = caller == null ? 1 : 0 };
            });
            Anon("POST", "ResetPassword", c => "This server sends no e-mail: ask your administrator to reset the password.");
            Anon("GET", "FetchForceUpdateInfo", c => new { forceUpdate = false, message = "No update." });
            On("GET", "GetLastLogin", c =>
            {
                var last = c.C.Employee == null ? null : _s.LastPunch(c.Co, c.C.Employee.Id);
                return new { item1 = last?.Time, item2 = last == null ? null : last.Type == (int)Enums.PunchType.Out ? "Out" : "In" };
            });
            On("POST", "Logout", c =>
            {
                foreach (var k in _s.Tokens.Where(t => t.Value == c.C).Select(t => t.Key).ToList()) _s.Tokens.Remove(k);
                return true;
            });
            On("GET", "PresMgr", c => JObject.FromObject(Soap.BuildPresentationManager(_s, c.C), Serializer));
            On("POST", "SendMultiFactorCode", c => { _s.SendCode(c.C); return new Status(c.Co.Require2Factor ? 200 : 201, c.C.Employee?.Email ?? ""); });
            On("POST", "ValidateMultiFactorCode", c =>
            {
                var key = c.C.User.Login + "@" + c.Co.Code;
                var given = (string)c.Body?["code"];
                if (!c.Co.Require2Factor) return null;
                if (string.IsNullOrEmpty(given)) return new Status(403, new { errorType = "MFAEmpty" });
                return _s.TwoFactorCodes.TryGetValue(key, out var code) && code == given ? null : new Status(401, new { errorType = "MFAInvalid" });
            });
            On("GET", "InternalEmployeeList", c => new
            {
                internalEmployeesList = c.C.Team.Where(e => e.Modified > (c.QD("lastUpdate") ?? DateTime.MinValue)).Select(e => new
                {
                    employeeID = e.Id, name = e.Name, firstName = e.FirstName, lastName = e.LastName, employeeNumber = e.Number, clokNumber = e.ClockNumber, clockStatus = _s.LiveStatus(c.Co, e.Id),
                    address1 = e.Address, address2 = e.Address2, city = e.City, state = e.State, zip = e.Zip, phone = e.Phone, workPhone = e.Phone, mobilePhone = e.MobilePhone, workEmail = e.Email, personalEmail = e.Email,
                    gender = e.Gender, job = c.Co.Lookups.FirstOrDefault(l => l.Id == e.Job)?.Code, jobTitle = e.JobTitle, costCenter1 = c.Co.Lookups.FirstOrDefault(l => l.Id == e.CostCenter1)?.Code, payType = e.PayType, payMethod = "DirectDeposit", eeTaxType = "W2", taxLocation = e.State, useNewW4 = true, modifiedOn = e.Modified
                }).ToList()
            });
            On("GET", "GetDbPullRequest", c => new { dbRequestID = c.Co.DbPullRequests.TryGetValue(c.C.User.Login, out var asked) ? asked : (Guid?)null });
            On("POST", "MultipleDb", c =>
            {
                // An upload with both database files answers the user's open pull request.
                if (c.Co.DbPullRequests.TryGetValue(c.C.User.Login, out var asked) && (Guid?)c.Body?["dbRequestID"] == asked && c.Body["files"]?.Count(f => f["bites"]?.Type == JTokenType.String) == 2)
                    c.Co.DbPullRequests.Remove(c.C.User.Login);
                return true;
            });
            On("GET", "GetServerDateTime", c => DateTime.Now);
            On("GET", "GetTime", c => DateTime.Now);
            On("GET", "GetTimeZone", c => c.Co.TimeZone);
            On("GET", "GetMobilePhone", c => c.C.Employee?.MobilePhone ?? "");
            On("POST", "UpdateMobilePhone", c => { if (c.C.Employee == null) return false; c.C.Employee.MobilePhone = c.Q("mobilePhone"); return true; });
            On("GET", "GetFeatureFlagsSettings", c => new { enableTeamChat = false });
        }

        // ---------- dashboard ----------

        void RegisterDashboard()
        {
            On("GET", "BioConsent", c => c.Co.BioConsents.TryGetValue(c.C.User.Login, out var v) && v);
            On("PUT", "BioConsent", c => { c.Co.BioConsents[c.C.User.Login] = c.Q("consent") == "true" || c.Q("consent") == "True"; return true; });
            // Announcements are published from the web portal, which this server does not have: the seed's stand in.
            On("GET", "DashboardAnnouncement", c => c.Co.Announcements);
            On("GET", "AnnouncementCount", c => c.Co.Announcements.Count);
            // The to-do list holds the system's tasks and the user's own ones (isUserTask), each opened, checked and deleted by userTaskID.
            On("GET", "SystemTask", c => { SyncSystemTasks(c); return c.Co.UserTasks.Where(t => (string)t["owner"] == c.C.User.Login).Select(t => (object)new
            {
                divisionID = (int)t["divisionID"], userID = t["userID"], taskType = 0, dueDate = t["dueDate"], title = (string)t["title"], description = (string)t["description"],
                isUserTask = (bool?)t["system"] != true, userTaskID = (int)t["userTaskID"], completed = (bool)t["completed"], completeDate = t["completeDate"],
            }).ToList(); });
            On("GET", "UserTasks", c => c.Co.UserTasks.FirstOrDefault(t => (int)t["userTaskID"] == c.QI("userTaskID") && (string)t["owner"] == c.C.User.Login) ?? (object)new Status(404));
            On("PUT", "UserTasks", c =>
            {
                var t = (JObject)c.Body;
                var id = (int?)t["userTaskID"] ?? 0;
                var old = c.Co.UserTasks.FirstOrDefault(x => (int)x["userTaskID"] == id && id != 0 && (string)x["owner"] == c.C.User.Login);
                if (old != null) c.Co.UserTasks.Remove(old);
                else t["userTaskID"] = c.Co.NextId++;
                t["system"] = old?["system"];
                t["owner"] = c.C.User.Login; t["userID"] = _s.UserId(c.C); t["divisionID"] = c.C.DivisionId; t["completed"] = (bool?)t["completed"] ?? false;
                if ((bool?)t["completed"] == true && t["completeDate"] == null) t["completeDate"] = DateTime.Now;
                c.Co.UserTasks.Add(t);
                return t;
            });
            On("DELETE", "UserTasks", c =>
            {
                // A deleted system task stays away while the data calls for the same to-do.
                c.Co.RecordsOf("DeletedTasks").AddRange(c.Co.UserTasks.Where(t => (int)t["userTaskID"] == c.QI("userTaskID") && (string)t["owner"] == c.C.User.Login && (bool?)t["system"] == true));
                return c.Co.UserTasks.RemoveAll(t => (int)t["userTaskID"] == c.QI("userTaskID") && (string)t["owner"] == c.C.User.Login) > 0;
            });
            On("GET", "TaskCount", c => { SyncSystemTasks(c); return c.Co.UserTasks.Count(t => (string)t["owner"] == c.C.User.Login && (bool?)t["completed"] != true); });
        }

        /// <summary>
        /// To-dos the data calls for: a supervisor's pending requests, an employee's unapproved last time card. Each is kept
        /// among the user's tasks (flagged system) while the data calls for it, so that it has a userTaskID as the user's own do.
        /// </summary>
        void SyncSystemTasks(Call c)
        {
            var list = new List<JObject>();
            void Task(string title, string text) => list.Add(new JObject { ["owner"] = c.C.User.Login, ["divisionID"] = c.C.DivisionId, ["userID"] = _s.UserId(c.C), ["title"] = title, ["description"] = text, ["completed"] = false, ["dueDate"] = DateTime.Today, ["system"] = true });
            if (c.C.IsSupervisor)
            {
                var team = c.C.Team.Select(e => e.Id).ToList();
                var abs = c.Co.Absences.Count(a => team.Contains(a.EmployeeId) && a.Status == (int)Enums.AbsenceRequestStatus.Pending);
                var req = c.Co.Requests.Count(a => team.Contains(a.EmployeeId) && a.Status == (int)Enums.EmployeeRequestStatus.Pending);
                var exp = c.Co.Expenses.Count(a => team.Contains(a.EmployeeId) && a.Status == (int)Enums.ExpenseRequestStatus.Requested);
                if (abs > 0) Task("Time-off requests", $"{abs} time-off requests wait for approval.");
                if (req > 0) Task("Requests", $"{req} requests wait for approval.");
                if (exp > 0) Task("Expenses", $"{exp} expenses wait for approval.");
            }
            else if (c.C.Employee != null)
            {
                var prev = _s.PayrollFor(c.Co, DateTime.Today.AddDays(-c.Co.PayCalendar.PeriodDays));
                if (!_s.ApprovalOf(c.Co, prev.PayrollID, c.C.Employee.Id).Employee)
                    Task("Approve time card", $"Approve your time card for {prev.PeriodBegin:MM/dd} - {prev.PeriodEnd:MM/dd}.");
            }
            bool Same(JObject a, JObject b) => (string)a["owner"] == (string)b["owner"] && (string)a["title"] == (string)b["title"] && (string)a["description"] == (string)b["description"];
            c.Co.UserTasks.RemoveAll(t => (string)t["owner"] == c.C.User.Login && (bool?)t["system"] == true && !list.Any(n => Same(n, t)));
            foreach (var n in list.Where(n => !c.Co.UserTasks.Concat(c.Co.RecordsOf("DeletedTasks")).Any(t => Same(n, t))))
            {
                n["userTaskID"] = c.Co.NextId++;
                c.Co.UserTasks.Add(n);
            }
        }

        // ---------- punch and location ----------

        void RegisterPunch()
        {
            On("GET", "LiveStatus", c => c.C.Team.Select(e =>
            {
                var last = _s.LastPunch(c.Co, e.Id);
                var ll = ParseCoordinates(last?.Coordinates);
                return new { firstName = e.FirstName, lastName = e.LastName, liveStatus = _s.LiveStatus(c.Co, e.Id), lastPunched = last?.Time, latitude = ll?.Item1, longitude = ll?.Item2 };
            }).Where(x => x.latitude != null).ToList());
            On("GET", "GetLiveStatusForEmloyeeDirectory", c => _s.LiveStatus(c.Co, c.Emp(c.QI("employeeID"))));
            On("GET", "JobCoordinates", c => c.Co.Of(Enums.LookupType.Job).Select(j => { var ll = ParseCoordinates(j.Other); return new { divisionJobID = j.Id, jobCode = j.Code, latitude = ll?.Item1, longitude = ll?.Item2 }; }).ToList());
            On("GET", "JobLocationTracking", c =>
            {
                var job = c.Co.Of(Enums.LookupType.Job).FirstOrDefault(j => j.Code == c.Q("jobCode"));
                var parts = job?.Other?.Split(',');
                return new { checkFrequency = 300, jobCoordinates = parts == null ? null : parts[0] + "," + parts[1], perimeter = parts == null ? 0 : int.Parse(parts[2]) };
            });
            // A tracked employee left the job site: the change is kept; one still clocked in is told so (action 1).
            On("POST", "JobLocationTracking", c =>
            {
                c.Co.RecordsOf("LocationChange").Add(new JObject { ["employeeID"] = c.C.Employee?.Id, ["coordinates"] = c.Body?["coordinates"], ["timeOfChange"] = c.Body?["timeOfChange"] });
                return new { action = c.C.Employee != null && _s.LiveStatus(c.Co, c.C.Employee.Id) == "Clocked In" ? 1 : 0 };
            });
            On("GET", "ServerAllowsTracking", c => false);
            On("GET", "GetCurrentGeocoderType", c => new { geocoderType = (int)Enums.GeocoderType.None });
            On("GET", "EmployeePunchImage", c =>
            {
                var p = c.Co.Punches.FirstOrDefault(x => x.Id.ToString() == c.Q("id"));
                if (p == null || !c.C.MayActFor(p.Employee)) return new Status(404);
                return new { punchImageBytes = p.Photo };
            });
        }

        static Tuple<double, double> ParseCoordinates(string s)
        {
            var parts = s?.Split(',');
            if (parts == null || parts.Length < 2) return null;
            return double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) ? Tuple.Create(lat, lng) : null;
        }

        // ---------- time off ----------

        void RegisterRequests()
        {
            On("GET", "GetEmployeeAccrualList", c => c.Co.Accruals.Where(a => a.EmployeId == c.C.Employee?.Id).ToList());
            On("GET", "GetBalanceForEmployee", c =>
            {
                var emp = c.Emp(c.QI("employeeID"));
                var policy = c.Co.Lookups.FirstOrDefault(l => l.Id == c.QI("absencePolicyID"));
                var acc = c.Co.Accruals.FirstOrDefault(a => a.EmployeId == emp && a.DivisionPTOAccrualId == (policy?.Group ?? -1));
                return new { balance = acc?.Balance ?? 0m };
            });
            On("POST", "EmployeePTOAccrual", c =>
            {
                foreach (var r in (JArray)c.Body)
                {
                    var emp = c.Emp((int?)r["employeeID"]);
                    var policy = c.Co.Lookups.FirstOrDefault(l => l.Id == (int?)r["absencePolicyID"] && l.Type == (int)Enums.LookupType.AbsencePolicies) ?? throw new InvalidOperationException("Unknown absence policy.");
                    c.Co.Absences.Add(new EmployeeAbsence
                    {
                        EmployeeAbsenceId = c.Co.NextId++, EmployeeId = emp, AbsencePolicyId = policy.Id, AccrualPolicyID = policy.Group ?? 0, Date = ((DateTime)r["date"]).Date,
                        StartTime = (DateTime?)r["startTime"], EndTime = (DateTime?)r["endTime"], Hours = (decimal?)r["hours"] ?? 0, Status = (int)Enums.AbsenceRequestStatus.Pending, Reason = (string)r["note"], LastModifiedDate = DateTime.Now
                    });
                }
                return true;
            });
            On("GET", "EmployeeAbsence", c =>
            {
                var a = c.Co.Absences.FirstOrDefault(x => x.EmployeeAbsenceId == c.QI("absenceID"));
                if (a == null) return new Status(404);
                if (!c.C.MayActFor(a.EmployeeId)) throw new AuthException();
                return SwagAbsence(a);
            });
            On("PUT", "EmployeeAbsence", c =>
            {
                var m = c.Body["employeeAbsence"];
                var id = (int?)m["timeClockEmployeeAbsenceID"] ?? 0;
                var a = c.Co.Absences.FirstOrDefault(x => x.EmployeeAbsenceId == id);
                if (a == null) return new Status(404);
                if (!c.C.MayActFor(a.EmployeeId)) throw new AuthException();
                var status = m["absenceRequestStatus"] == null ? a.Status : RestAbsenceStatus[(int)m["absenceRequestStatus"]];
                if (status != a.Status && !c.C.IsSupervisor) throw new AuthException();
                if (!c.C.IsSupervisor && a.Status != (int)Enums.AbsenceRequestStatus.Pending) return new Status(409, new { message = "Only a pending request can be changed." });
                SetAccrualUse(c.Co, a, -1);
                a.AbsencePolicyId = (int?)m["timeClockAbsencePolicyID"] ?? a.AbsencePolicyId;
                a.Date = ((DateTime?)m["date"])?.Date ?? a.Date; a.EndDate = (DateTime?)c.Body["endDate"] ?? a.EndDate;
                a.StartTime = (DateTime?)m["startTime"]; a.EndTime = (DateTime?)m["endTime"]; a.Hours = (decimal?)m["hours"] ?? a.Hours; a.Reason = (string)m["reason"] ?? a.Reason;
                a.Status = status; a.LastModifiedDate = DateTime.Now;
                SetAccrualUse(c.Co, a, +1);
                return SwagAbsence(a);
            });
            On("DELETE", "EmployeeAbsence", c =>
            {
                var a = c.Co.Absences.FirstOrDefault(x => x.EmployeeAbsenceId == c.QI("absenceID"));
                if (a == null) return false;
                if (!c.C.MayActFor(a.EmployeeId)) throw new AuthException();
                if (!c.C.IsSupervisor && a.Status != (int)Enums.AbsenceRequestStatus.Pending) return false;
                SetAccrualUse(c.Co, a, -1);
                c.Co.Absences.Remove(a); c.Co.MarkDeleted("absence", a.EmployeeAbsenceId);
                return true;
            });
        }

        /// <summary>A scheduled or used absence counts against its accrual balance (sign +1 to book, -1 to release).</summary>
        static void SetAccrualUse(Company co, EmployeeAbsence a, int sign)
        {
            if (a.Status != (int)Enums.AbsenceRequestStatus.Scheduled && a.Status != (int)Enums.AbsenceRequestStatus.Used) return;
            var acc = co.Accruals.FirstOrDefault(x => x.EmployeId == a.EmployeeId && x.DivisionPTOAccrualId == a.AccrualPolicyID);
            if (acc == null) return;
            acc.Used += sign * a.Hours; acc.Balance = acc.Allowed - acc.Used; acc.LastModifiedDate = DateTime.Now;
        }

        /// <summary>The REST status codes (ZalroTro.Mobile.Shared's AbsenceRequestStatusTS: 0 approved, 1 requested, 2 declined) as stored statuses.</summary>
        static readonly int[] RestAbsenceStatus = { (int)Enums.AbsenceRequestStatus.Scheduled, (int)Enums.AbsenceRequestStatus.Pending, (int)Enums.AbsenceRequestStatus.Decline };

        static object SwagAbsence(EmployeeAbsence a) => new
        {
            timeClockEmployeeAbsenceID = a.EmployeeAbsenceId, employeeID = a.EmployeeId, timeClockAbsencePolicyID = a.AbsencePolicyId, date = a.Date, startTime = a.StartTime, endTime = a.EndTime,
            hours = a.Hours, reason = a.Reason, absenceRequestStatus = a.Status == (int)Enums.AbsenceRequestStatus.Pending ? 1 : a.Status == (int)Enums.AbsenceRequestStatus.Decline ? 2 : 0, modifiedOn = a.LastModifiedDate, actualRequestDate = a.LastModifiedDate
        };

        // ---------- profile: contacts, dependents, compensation, taxes, pay history ----------

        void RegisterProfile()
        {
            On("GET", "EmployeeEmergencyContact", c => { var emp = c.Emp(c.QI("employeeID")); return new { emergencyContacts = c.Co.Contacts.Where(x => x.EmployeeID == emp).ToList(), relationships = Relationships(c) }; });
            On("GET", "GetEmergencyContactRelationships", c => Relationships(c));
            On("PUT", "EmployeeEmergencyContact", c => Put(c, c.Co.Contacts, Read<EmployeeContact>(c.Body), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeContactID, (x, v) => x.EmployeeContactID = v, x => { x.ModifiedOn = DateTime.Now; x.AvalibleRelationShips = string.Join(",", c.Co.Of(Enums.LookupType.ContactRelationShips).Select(l => l.Id + "|" + l.Description)); }));
            On("DELETE", "EmployeeEmergencyContact", c => Delete(c, c.Co.Contacts, "contact", c.QI("emergencyContactID"), x => x.EmployeeContactID, x => x.EmployeeID));
            On("GET", "EmployeeDependent", c => { var emp = c.Emp(c.QI("employeeID")); return new { dependents = c.Co.Dependents.Where(x => x.EmployeeID == emp).ToList(), deletedDependentIDs = c.Co.DeletedSince("dependent", c.QD("lastUpdated")) }; });
            On("GET", "GetEmployeeDependentsList", c => c.Co.Dependents.Where(x => x.EmployeeID == c.C.Employee?.Id).ToList());
            On("GET", "GetDeleteEmployeeDependentsForEmplyeeByDate", c => c.Co.DeletedSince("dependent", c.QD("lastUpdated")));
            On("PUT", "EmployeeDependent", c => Put(c, c.Co.Dependents, Read<EmployeeDependent>(c.Body), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeDependedID, (x, v) => x.EmployeeDependedID = v, x => x.ModifiedOn = DateTime.Now));
            On("DELETE", "EmployeeDependent", c => Delete(c, c.Co.Dependents, "dependent", c.QI("employeeDependentID"), x => x.EmployeeDependedID, x => x.EmployeeID));
            On("GET", "EmployeeCompensation", c => { var emp = c.Emp(c.QI("employeeID")); return new { directDeposits = c.Co.Deposits.Where(x => x.EmployeeID == emp).OrderBy(x => x.Sequence).ToList(), deletedDirectDepositIDs = c.Co.DeletedSince("deposit", c.QD("lastUpdated")) }; });
            On("PUT", "EmployeeCompensation", c => Put(c, c.Co.Deposits, Read<EmployeeDirectDeposit>(c.Body), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeDirectDepositID, (x, v) => x.EmployeeDirectDepositID = v, x => x.ModifiedOn = DateTime.Now));
            On("DELETE", "EmployeeCompensation", c => Delete(c, c.Co.Deposits, "deposit", c.QI("employeeDirectDepositID"), x => x.EmployeeDirectDepositID, x => x.EmployeeID));
            On("GET", "EmployeeTax", c => { var emp = c.Emp(c.QI("employeeID")); return new { employeeTaxes = c.Co.Taxes.Where(x => x.EmployeeID == emp).ToList(), deletedTaxIDs = c.Co.DeletedSince("tax", c.QD("lastUpdated")) }; });
            On("PUT", "EmployeeTax", c => Put(c, c.Co.Taxes, Read<EmployeeTax>(c.Body["employeeTax"]), x => x.EmployeeID, (x, v) => x.EmployeeID = v, x => x.EmployeeTaxID, (x, v) => x.EmployeeTaxID = v, x => x.ModifiedOn = DateTime.Now));
            On("DELETE", "EmployeeTax", c => Delete(c, c.Co.Taxes, "tax", c.QI("employeeTaxID"), x => x.EmployeeTaxID, x => x.EmployeeID));
            On("POST", "UpdateTaxCodesForAddressChange", c => { c.Emp(c.QI("employeeID")); return false; });
            On("GET", "EmployeePayHistory", c =>
            {
                var emp = c.Emp(c.QI("employeeID")); var from = c.QD("startDate"); var to = c.QD("endDate");
                return new { employeeChecks = c.Co.Checks.Where(k => k.EmployeeID == emp && (from == null || k.CheckDate >= from) && (to == null || k.CheckDate <= to)).ToList(), deletedCheckIDs = c.Co.DeletedSince("check", c.QD("lastUpdated")) };
            });
            On("GET", "GetEmployeePayHistoryList", c => c.Co.Checks.Where(k => k.EmployeeID == c.C.Employee?.Id).ToList());
            On("GET", "GetDeletePayHistoryChecksForEmplyeeByDate", c => c.Co.DeletedSince("check", c.QD("lastUpdated")));
            // The seeded benefit plans: current ones run today, history ones have ended, upcoming ones start later. No plan logos are seeded.
            On("GET", "GetEmployeeActiveBenfitPlans", c => Plans(c, c.C.Employee?.Id));
            On("GET", "GetActiveBenfitPlansForEmployee", c => Plans(c, c.Emp(c.QI("employeeId"))));
            On("GET", "GetLogoFiles", c => new object[0]);
            On("GET", "GetBeneficiaries", c => new object[0]);
            On("GET", "GetDependents", c => c.Co.Dependents.Where(x => x.EmployeeID == c.C.Employee?.Id).Select(d => new { employeeDependentID = d.EmployeeDependedID, employeeID = d.EmployeeID, firstName = d.FirstName, lastName = d.LastName, dateOfBirth = d.DateOfBirth }).ToList());
            On("GET", "GetScheduleDetailsFull", c =>
            {
                var emp = c.Emp(c.QI("employeeID")); var from = c.QD("startDate") ?? DateTime.Today; var to = c.QD("endDate") ?? DateTime.Today;
                return new { scheduleDetials = c.Co.Shifts.Where(s => s.EmployeeID == emp && s.Date >= from.Date && s.Date <= to.Date).ToList() };
            });
        }

        static List<JObject> Plans(Call c, int? emp) => c.Co.BenefitPlans.Where(p => (int)p["employeeID"] == emp && (c.Q("viewType") == "History" ? (DateTime)p["endDate"] < DateTime.Today
            : c.Q("viewType") == "Upcoming" ? (DateTime)p["startDate"] > DateTime.Today : (DateTime)p["startDate"] <= DateTime.Today && (DateTime)p["endDate"] >= DateTime.Today)).ToList();

        static List<object> Relationships(Call c) => c.Co.Of(Enums.LookupType.ContactRelationShips).Select(l => (object)new { id = l.Id, code = l.Code, description = l.Description, inActive = false, lookupType = l.Type }).ToList();

        static T Put<T>(Call c, List<T> items, T item, Func<T, int> emp, Action<T, int> setEmp, Func<T, int> id, Action<T, int> setId, Action<T> touch)
        {
            var employee = c.Emp(c.QI("employeeID") is int named && named != 0 ? named : emp(item));
            setEmp(item, employee);
            var old = items.FirstOrDefault(x => id(x) == id(item) && id(item) != 0);
            if (old != null) { if (emp(old) != employee) throw new AuthException(); items.Remove(old); }
            else setId(item, c.Co.NextId++);
            touch(item);
            items.Add(item);
            return item;
        }

        static bool Delete<T>(Call c, List<T> items, string kind, int? key, Func<T, int> id, Func<T, int> emp)
        {
            var item = items.FirstOrDefault(x => id(x) == key);
            if (item == null) return false;
            c.Emp(emp(item));
            items.Remove(item);
            c.Co.MarkDeleted(kind, key.Value);
            return true;
        }
    }
}
