// Stand-in for the back end's REST API, second part: schedules and shift requests, Google sign-in, tax notices, one-click payroll, benefits.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Server
{
    public partial class Rest
    {
        // ---------- schedules ----------

        int DivisionOf(Company co, ScheduleDetail s) => s.EmployeeID != 0 ? co.Emp(s.EmployeeID)?.Division ?? 0 : co.ShiftDivisions.TryGetValue(s.TimeClockScheduleID, out var d) ? d : 0;

        /// <summary>The shifts a caller sees: his own and his division's open shifts, or (team view, supervisors) the division's; an employee sees the assigned ones published.</summary>
        IEnumerable<ScheduleDetail> VisibleShifts(Call c, bool team)
        {
            var division = c.Div;
            if (c.C.IsSupervisor && !c.C.User.Divisions.Contains(division) && c.C.Type != "Administrator") throw new AuthException();
            return c.Co.Shifts.Where(s => (c.C.IsSupervisor || s.EmployeeID == 0 || c.Co.IsPublished(s)) && (c.C.IsSupervisor || team ? DivisionOf(c.Co, s) == division : s.EmployeeID == c.C.Employee?.Id || (s.EmployeeID == 0 && DivisionOf(c.Co, s) == division)));
        }

        JObject SwagShift(Company co, ScheduleDetail s) => JObject.FromObject(new
        {
            timeClockScheduleID = s.TimeClockScheduleID, employeeID = s.EmployeeID == 0 ? (int?)null : s.EmployeeID, startTime = s.TimeIn ?? s.Date.Value, endTime = s.TimeOut ?? s.Date.Value, scheduleType = s.ScheudleType,
            jobID = s.JobID, taskID = s.TaskID, costCenter1ID = s.CostCenter1ID, costCenter2ID = s.CostCenter2ID, costCenter3ID = s.CostCenter3ID, costCenter4ID = s.CostCenter4ID, costCenter5ID = s.CostCenter5ID,
            timeClockSchedulePolicyID = s.TimeClockSchedulePolicyID, notes = s.Note, timeClockProfileID = s.TimeClockProfileID, timeClockAbsencePolicyID = s.TimeClockAbsenceID,
            isStrictScheduleEarly = s.IsStrictIn, isStrictScheduleLate = s.IsStrictOut, strictInOnClock = false, modifiedOn = DateTime.Now, published = co.Published.TryGetValue(s.TimeClockScheduleID, out var p) ? p : true, divisionID = DivisionOf(co, s), allowTrade = true, allowCover = true
        }, Serializer);

        static readonly TimeZoneInfo NewYork = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");

        /// <summary>
        /// The time typed on the phone: ZalroTro.Mobile.Shared's ScheduleSyncTask.SaveSchedule sends it moved by the New York offset of the typed
        /// time (-5 h, -4 h in daylight saving), and the schedule screens show the times as they are read, so the shift is kept as typed.
        /// </summary>
        static DateTime Typed(DateTime sent) => sent - NewYork.BaseUtcOffset - TimeSpan.FromHours(NewYork.IsDaylightSavingTime(sent - NewYork.BaseUtcOffset) ? 1 : 0);

        void RegisterSchedule()
        {
            On("GET", "GetChunk", c =>
            {
                var from = c.QD("startDate") ?? DateTime.Today.AddDays(-7); var to = c.QD("endDate") ?? DateTime.Today.AddDays(7);
                var ids = (c.Q("fieldValues") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var byEmployee = c.Q("fieldType") == "EmployeeID" || c.Q("fieldType") == "2";
                // By EmployeeID without values: the caller's own shifts. The open-shift lists ask with the value 1 (the employee's by Time, the supervisor's by OpenShifts): unassigned shifts only.
                var openOnly = (c.Q("fieldType") == "Time" || c.Q("fieldType") == "OpenShifts") && ids.Contains(1);
                var lastId = c.QI("lastID") ?? 0; var size = c.QI("chunkSize") ?? 500;
                var all = VisibleShifts(c, c.Q("forTeamView") == "true" || c.Q("forTeamView") == "True")
                    .Where(s => s.TimeIn < to.Date.AddDays(1) && s.TimeOut >= from && (!byEmployee || (ids.Count == 0 ? s.EmployeeID == c.C.Employee?.Id : ids.Contains(s.EmployeeID))) && (!openOnly || s.EmployeeID == 0) && s.TimeClockScheduleID > lastId)
                    .OrderBy(s => s.TimeClockScheduleID).ToList();
                return new { schedules = all.Take(size).Select(s => SwagShift(c.Co, s)).ToList(), scheduleTaskResults = new object[0], remainingCount = Math.Max(0, all.Count - size) };
            });
            On("GET", "Schedule", c =>
            {
                var next = VisibleShifts(c, false).Where(s => s.EmployeeID == c.C.Employee?.Id && s.TimeOut >= DateTime.Now).OrderBy(s => s.TimeIn).FirstOrDefault();
                return new { schedule = next == null ? null : SwagShift(c.Co, next) };
            });
            On("PUT", "Schedule", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var b = c.Body;
                var emp = (int?)b["employeeID"] ?? 0;
                if (emp != 0 && !c.C.MayActFor(emp)) throw new AuthException();
                var id = (int?)b["timeClockScheduleID"] ?? 0;
                var s = c.Co.Shifts.FirstOrDefault(x => x.TimeClockScheduleID == id && id != 0);
                if (s == null) { s = new ScheduleDetail { TimeClockScheduleID = c.Co.NextId++ }; c.Co.Shifts.Add(s); }
                s.EmployeeID = emp; s.TimeIn = Typed((DateTime)b["startTime"]); s.TimeOut = Typed((DateTime)b["endTime"]); c.Co.Published[s.TimeClockScheduleID] = (bool?)b["published"]; s.Date = s.TimeIn.Value.Date; s.ScheudleType = (int?)b["scheduleType"] ?? 0;
                s.JobID = (int?)b["jobID"]; s.TaskID = (int?)b["taskID"]; s.CostCenter1ID = (int?)b["costCenter1ID"]; s.CostCenter2ID = (int?)b["costCenter2ID"]; s.CostCenter3ID = (int?)b["costCenter3ID"]; s.CostCenter4ID = (int?)b["costCenter4ID"]; s.CostCenter5ID = (int?)b["costCenter5ID"];
                s.Note = (string)b["notes"]; s.TimeClockProfileID = (int?)b["timeClockProfileID"]; s.TimeClockSchedulePolicyID = (int?)b["timeClockSchedulePolicyID"]; s.TimeClockAbsenceID = (int?)b["timeClockAbsencePolicyID"];
                s.IsStrictIn = (bool?)b["isStrictScheduleEarly"] ?? false; s.IsStrictOut = (bool?)b["isStrictScheduleLate"] ?? false;
                c.Co.ShiftDivisions[s.TimeClockScheduleID] = c.Div;
                return s.TimeClockScheduleID;
            });
            On("DELETE", "DeleteSchedules", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var b = c.Body;
                var only = (int?)b["onlyDeleteThisID"];
                var emps = b["employeeIDs"]?.ToObject<List<int>>() ?? new List<int>();
                var from = (DateTime?)b["overrideStartDate"]; var to = (DateTime?)b["overrideEndDate"];
                var gone = c.Co.Shifts.Where(s => (only != null ? s.TimeClockScheduleID == only : emps.Contains(s.EmployeeID) && (from == null || s.TimeIn >= from) && (to == null || s.TimeIn < to.Value.Date.AddDays(1)))
                    && (s.EmployeeID == 0 || c.C.MayActFor(s.EmployeeID))).ToList();
                foreach (var s in gone) c.Co.Shifts.Remove(s);
                return gone.Count > 0;
            });
            On("POST", "PostCopy", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var b = c.Body;
                var start = ((DateTime)b["copyStart"]).Date;
                var days = b["destinationDays"]?.ToObject<List<DateTime>>() ?? new List<DateTime>();
                var emps = b["fieldVals"]?.ToObject<List<int>>() ?? new List<int>();
                // The source is byDatePart days from copyStart (a day, a week, a month); each destination day gets the
                // shifts of the source day at the same place in that period. Employee -1 is the open shifts.
                var period = Math.Max(1, (int?)b["byDatePart"] ?? 1);
                var source = c.Co.Shifts.Where(s => s.Date >= start && s.Date < start.AddDays(period) && (emps.Count == 0 || emps.Contains(s.EmployeeID == 0 ? -1 : s.EmployeeID)) && (s.EmployeeID == 0 || c.C.MayActFor(s.EmployeeID))).ToList();
                int copied = 0;
                foreach (var day in days)
                    foreach (var s in source.Where(s => ((day.Date - s.Date.Value).Days % period + period) % period == 0))
                    {
                        var shift = day.Date - s.Date.Value;
                        var copy = ScheduleDetail.GetInstance(Soap.X(s));
                        copy.TimeClockScheduleID = c.Co.NextId++; copy.Date = s.Date + shift; copy.TimeIn = s.TimeIn + shift; copy.TimeOut = s.TimeOut + shift;
                        if (c.Co.ShiftDivisions.TryGetValue(s.TimeClockScheduleID, out var division)) c.Co.ShiftDivisions[copy.TimeClockScheduleID] = division;
                        c.Co.Shifts.Add(copy); copied++;
                    }
                return copied;
            });
            On("GET", "ScheduleSettings", c => new
            {
                weekStarts = 0, startHour = "06:00", endHour = "22:00", workingWeekDays = new[] { 1, 2, 3, 4, 5 }, showNonBusinessHours = false, title = c.Co.Name,
                teamScheduleView = new { allowScheduleView = true, allowAbsenceView = true, restrictJobView = false, restrictTaskView = false, restrictCostCenter1View = false, restrictCostCenter2View = false, restrictCostCenter3View = false, restrictCostCenter4View = false, restrictCostCenter5View = false },
                allowUserToTradeShifts = true, allowUserToCoverShifts = true, allowUserToTakeOpenShifts = true, tradeRequestMinutesBefore = 60, coverRequestMinutesBefore = 60, tradeShitsWithOtherShiftsHours = 24, maxShiftMinutesPerDay = 720,
                nullAsAvailable = true, allowAllCC1 = true, allowAllCC2 = true, allowAllCC3 = true, allowAllCC4 = true, allowAllCC5 = true, allowAllJobs = true, allowAllTasks = true, allowAvailabilityPositions = false,
                hideProfilePhoto = false, showShiftTaskProgress = false, allowEmployeeShiftNotes = true, requireEmployeeShiftAcknowledge = false
            });
            On("GET", "GetAll", c => c.Co.Of(Enums.LookupType.SchedulePolicies).Select(l => new { id = l.Id, code = l.Code, description = l.Description, inActive = false, lookupType = l.Type, otherValue = l.Other }).ToList());
            On("GET", "GetStartTimeEndTimeFromScheudlePolicy", c =>
            {
                var policy = c.Co.Lookups.FirstOrDefault(l => l.Id == c.QI("schedulePolicyID") && l.Type == (int)Enums.LookupType.SchedulePolicies);
                var parts = policy?.Other?.Split('-');
                if (parts == null) return new Status(404);
                var date = (c.QD("date") ?? DateTime.Today).Date;
                return new { startTime = date + TimeSpan.Parse(parts[0]), endTime = date + TimeSpan.Parse(parts[1]) };
            });
            // Shifts need no confirmation (requireEmployeeShiftAcknowledge is false), so none waits for it.
            On("GET", "ScheduleUnconfirmedShifts", c => new object[0]);
            On("GET", "ScheduleAvailableEmployees", c =>
            {
                var s = c.Co.Shifts.FirstOrDefault(x => x.TimeClockScheduleID == c.QI("scheduleId"));
                if (s == null) return new Status(404);
                if (c.Q("type") == "Trade")
                {
                    // A trade swaps with a co-worker's shift that starts within a day (tradeShitsWithOtherShiftsHours) of this one.
                    var theirs = c.Co.Shifts.Where(x => x.EmployeeID != 0 && x.EmployeeID != s.EmployeeID && DivisionOf(c.Co, x) == DivisionOf(c.Co, s) && Math.Abs((x.TimeIn - s.TimeIn).Value.TotalHours) <= 24).ToList();
                    return new { contId = "end", items = c.Q("contId") is string cont && cont != "" ? new List<int>() : theirs.Select(x => x.EmployeeID).Distinct().ToList(), scheds = theirs.Select(x => SwagShift(c.Co, x)).ToList() };
                }
                var busy = c.Co.Shifts.Where(x => x.TimeIn < s.TimeOut && x.TimeOut > s.TimeIn).Select(x => x.EmployeeID).ToList();
                return Page(c, c.Co.Employees.Where(e => e.Division == DivisionOf(c.Co, s) && !busy.Contains(e.Id)).Select(e => e.Id).ToList());
            });

            // shift cover, trade and open-shift requests
            foreach (var kind in new[] { "Cover", "Trade", "OpenShift" })
            {
                var k = kind; var idName = "timeClockSchedule" + k + "RequestID"; var path = k == "OpenShift" ? "ScheduleOpenShifts" : "Schedule" + k;
                On("GET", path, c => Requests(c, k, r => (int)r["requesterEmployeeID"] == c.Emp(c.QI("employeeID")) || (int?)r["employeeID"] == c.Emp(c.QI("employeeID")) || (int?)r["tradeWithEmployeeID"] == c.Emp(c.QI("employeeID"))));
                On("GET", "Get" + k + "RequestsForSchedule", c => Requests(c, k, r => (int)r["timeClockScheduleID"] == c.QI("scheduleID")));
                On("GET", "Get" + k + "RequestsForDivision", c =>
                {
                    if (!c.C.IsSupervisor) throw new AuthException();
                    var archive = c.Q("fromArchive") == "true" || c.Q("fromArchive") == "True";
                    // Archived: declined or closed (the archive adapters read status > 2) or approved by a supervisor.
                    return Requests(c, k, r => c.C.MayActFor((int)r["requesterEmployeeID"]) && ((int)r["status"] > 2 || r["approvedTimeStamp"] != null) == archive);
                });
                On("PUT", path, c =>
                {
                    foreach (JObject r in c.Body is JArray list ? list : new JArray(c.Body)) // an open-shift request comes alone
                    {
                        var shift = c.Co.Shifts.FirstOrDefault(s => s.TimeClockScheduleID == (int)r["timeClockScheduleID"]);
                        if (shift == null) return new Status(404);
                        r["requesterEmployeeID"] = c.C.Employee?.Id ?? throw new AuthException();
                        if (k == "OpenShift") r["employeeID"] = c.C.Employee.Id;
                        else if (shift.EmployeeID != c.C.Employee.Id) throw new AuthException();
                        r[idName] = c.Co.NextId++; r["status"] = 0; r["requestTimeStamp"] = r["modifiedOn"] = DateTime.Now;
                        c.Co.RecordsOf(k).Add(r);
                    }
                    return true;
                });
                On("DELETE", path, c =>
                {
                    var ids = (c.Q(k == "Cover" ? "coverRequestIDs" : k == "Trade" ? "tradeRequestIDs" : "openShiftRequestIDs") ?? "").Split(',').Where(x => x != "").Select(int.Parse).ToList();
                    return c.Co.RecordsOf(k).RemoveAll(r => ids.Contains((int)r[idName]) && ((int)r["requesterEmployeeID"] == c.C.Employee?.Id || c.C.IsSupervisor)) > 0;
                });
                // The asked employee's own list: requests waiting for his answer.
                if (k != "OpenShift") On("GET", k == "Cover" ? "ScheduleTeamRequests" : "GetTrade", c => Requests(c, k, r => (k == "Cover" ? (int?)r["employeeID"] : (int?)r["tradeWithEmployeeID"]) == c.Emp(c.QI("employeeId")) && (int)r["status"] == 0));
                On("POST", "Update" + k + "RequestStatus", c => SetRequestStatus(c, k, idName, c.QI("id") ?? 0, c.QI("status") ?? 0));
            }
            On("POST", "ValidateOpenShiftRequest", c =>
            {
                var r = c.Co.RecordsOf("OpenShift").FirstOrDefault(x => (int)x["timeClockScheduleOpenShiftRequestID"] == c.QI("id"));
                var s = r == null ? null : c.Co.Shifts.FirstOrDefault(x => x.TimeClockScheduleID == (int)r["timeClockScheduleID"]);
                if (s == null) return new { item1 = false, item2 = "Request not found." };
                if (s.EmployeeID != 0) return new { item1 = false, item2 = "The shift is already taken." };
                var emp = (int)r["employeeID"];
                var clash = c.Co.Shifts.Any(x => x.EmployeeID == emp && x.TimeIn < s.TimeOut && x.TimeOut > s.TimeIn);
                return new { item1 = !clash, item2 = clash ? "The employee has another shift at that time." : "" };
            });
            On("GET", "ScheduleRequestsCount", c =>
            {
                var emp = c.Emp(c.QI("employeeId"));
                object Count(Func<JObject, bool> f) => new { coverRequests = c.Co.RecordsOf("Cover").Count(f), openShifts = c.Co.RecordsOf("OpenShift").Count(f), tradeRequests = c.Co.RecordsOf("Trade").Count(f) };
                // item1 by employee id: requests naming him (asked to cover or trade, his open-shift requests); item2 by schedule: requests on his own shifts.
                return new { item1 = Count(r => ((int?)r["employeeID"] == emp || (int?)r["tradeWithEmployeeID"] == emp) && (int)r["status"] == 0), item2 = Count(r => (int)r["requesterEmployeeID"] == emp && (int)r["status"] <= 2 && r["approvedTimeStamp"] == null) };
            });
            On("GET", "GetScheduleRequestCountByDivision", c =>
            {
                int Count(string k) => c.Co.RecordsOf(k).Count(r => c.C.MayActFor((int)r["requesterEmployeeID"]) && ((int)r["status"] == 1 || (int)r["status"] == 2 && r["approvedTimeStamp"] == null) || k == "OpenShift" && (int)r["status"] == 0);
                return new { coverRequests = Count("Cover"), openShifts = Count("OpenShift"), tradeRequests = Count("Trade") };
            });

            // availability
            On("GET", "ScheduleAvailability", c => { var emp = c.Emp(c.QI("employeeID")); return c.Co.RecordsOf("Availability").Where(r => (int)r["employeeID"] == emp).ToList(); });
            On("PUT", "ScheduleAvailability", c =>
            {
                var list = c.Body is JArray arr ? arr.Cast<JObject>() : new[] { (JObject)c.Body };
                foreach (var a in list)
                {
                    var emp = c.Emp((int?)a["employeeID"]);
                    var id = (int?)a["employeeScheduleAvailabilityID"] ?? 0;
                    c.Co.RecordsOf("Availability").RemoveAll(r => (int)r["employeeScheduleAvailabilityID"] == id && id != 0);
                    if (id == 0) a["employeeScheduleAvailabilityID"] = id = c.Co.NextId++;
                    a["employeeID"] = emp;
                    foreach (JObject d in (JArray)a["employeeScheduleAvailabilityDetails"] ?? new JArray())
                    {
                        if (((int?)d["employeeScheduleAvailabilityDetailID"] ?? 0) == 0) d["employeeScheduleAvailabilityDetailID"] = c.Co.NextId++;
                        d["employeeScheduleAvailabilityID"] = id;
                    }
                    c.Co.RecordsOf("Availability").Add(a);
                }
                return true;
            });
            On("DELETE", "ScheduleAvailability", c => { var emp = c.Emp(c.QI("employeeID")); return c.Co.RecordsOf("Availability").RemoveAll(r => (int)r["employeeID"] == emp && (int)r["employeeScheduleAvailabilityID"] == c.QI("employeeScheduleAvailabilityID")) > 0; });
            On("GET", "ScheduleAvailabilityDetails", c => c.Co.RecordsOf("Availability").Where(r => c.C.MayActFor((int)r["employeeID"])).SelectMany(r => r["employeeScheduleAvailabilityDetails"] ?? new JArray()).Where(d => (int)d["employeeScheduleAvailabilityDetailID"] == c.QI("employeeScheduleAvailabilityDetailID")).ToList());
            On("DELETE", "ScheduleAvailabilityDetails", c =>
            {
                var emp = c.Emp(c.QI("employeeID"));
                var removed = false;
                foreach (var r in c.Co.RecordsOf("Availability").Where(r => (int)r["employeeID"] == emp))
                    foreach (var d in ((JArray)r["employeeScheduleAvailabilityDetails"] ?? new JArray()).Where(d => (int)d["employeeScheduleAvailabilityDetailID"] == c.QI("employeeScheduleAvailabilityDetailID")).ToList()) { d.Remove(); removed = true; }
                return removed;
            });
            // Availability positions are off (allowAvailabilityPositions is false in the schedule settings).
            On("GET", "ScheduleAvailabilityPositions", c => new object[0]);
            On("DELETE", "ScheduleAvailabilityPositions", c => false);
            On("GET", "GetAvatarForEmployees", c => Avatars(c, c.Q("employeeIds")));
            On("GET", "GetAvatarForMissingEmployees", c => Avatars(c, c.Q("employeeIds")));
        }

        List<object> Avatars(Call c, string ids)
        {
            var wanted = (ids ?? "").Split(',').Where(x => x != "").Select(int.Parse).ToList();
            return c.Co.Employees.Where(e => wanted.Count == 0 || wanted.Contains(e.Id)).Select(e => (object)new { employeeID = e.Id, firstName = e.FirstName, lastName = e.LastName, avatar = c.Co.Images.TryGetValue(e.Id, out var img) ? img : null }).ToList();
        }

        object Requests(Call c, string kind, Func<JObject, bool> filter)
        {
            var items = c.Q("contId") is string cont && cont != "" ? new List<JObject>() : c.Co.RecordsOf(kind).Where(filter).ToList();
            var shifts = items.Select(r => c.Co.Shifts.FirstOrDefault(s => s.TimeClockScheduleID == (int)r["timeClockScheduleID"])).Where(s => s != null).Select(s => SwagShift(c.Co, s)).ToList();
            var other = items.Where(r => r["tradeWithTimeClockScheduleID"] != null).Select(r => c.Co.Shifts.FirstOrDefault(s => s.TimeClockScheduleID == (int)r["tradeWithTimeClockScheduleID"])).Where(s => s != null).Select(s => SwagShift(c.Co, s)).ToList();
            return new { contId = "end", items, scheds = shifts, otherScheds = other };
        }

        /// <summary>The app pages until a page comes back empty: everything goes on the first page, the next one (with a contId) is empty.</summary>
        static object Page<T>(Call c, List<T> items) => new { contId = "end", items = c.Q("contId") is string cont && cont != "" ? new List<T>() : items };

        /// <summary>
        /// Moves a shift request on: the asked employee accepts (1, or 2 as his screen sends it) or declines (3), the supervisor approves (2), declines (4) or closes (5).
        /// Approval hands the shift over: a cover goes to the covering employee, a trade swaps the two shifts, an open shift goes to its requester.
        /// </summary>
        object SetRequestStatus(Call c, string kind, string idName, int id, int status)
        {
            var r = c.Co.RecordsOf(kind).FirstOrDefault(x => (int)x[idName] == id);
            if (r == null) return false;
            // The asked employee's screen sends Approved: from an employee that is his acceptance, kept as sent (the requester's
            // rows read 2 as waiting for manager approval), which the supervisor approves afterwards.
            var accepted = status == 2 && !c.C.IsSupervisor;
            var bySupervisor = !accepted && (status == 2 || status == 4 || status == 5);
            if (bySupervisor && (!c.C.IsSupervisor || !c.C.MayActFor((int)r["requesterEmployeeID"]))) throw new AuthException();
            if (!bySupervisor)
            {
                var asked = kind == "Trade" ? (int)r["tradeWithEmployeeID"] : (int?)r["employeeID"] ?? 0;
                if (kind == "Cover" && ((int?)r["employeeID"] ?? 0) == 0) { r["employeeID"] = asked = c.C.Employee?.Id ?? 0; }
                if (asked != c.C.Employee?.Id) throw new AuthException();
            }
            if (status == 2 && !accepted)
            {
                var shift = c.Co.Shifts.First(s => s.TimeClockScheduleID == (int)r["timeClockScheduleID"]);
                if (kind == "Trade")
                {
                    var other = c.Co.Shifts.First(s => s.TimeClockScheduleID == (int)r["tradeWithTimeClockScheduleID"]);
                    var e = shift.EmployeeID; shift.EmployeeID = other.EmployeeID; other.EmployeeID = e;
                }
                else shift.EmployeeID = (int)r["employeeID"];
                r["approvedTimeStamp"] = DateTime.Now;
            }
            if (status == 1 || accepted) r["pendingTimeStamp"] = DateTime.Now;
            r["status"] = status; r["modifiedOn"] = DateTime.Now;
            return true;
        }

        // ---------- Google sign-in, tax notices, one-click payroll, benefits ----------

        static JObject Defaults(string spec)
        {
            var o = new JObject();
            foreach (var p in spec.Split(','))
            {
                var nt = p.Split(':');
                o[nt[0]] = nt[1] == "bool" ? (JToken)false : nt[1] == "DateTime" ? (JToken)DateTime.Now : 0;
            }
            return o;
        }

        void RegisterMore()
        {
            // Google sign-in: the app links the Google account (id) to a user after a password login; later the id alone signs in.
            On("POST", "SetupNewSignIn", c =>
            {
                var id = (string)c.Body?["id"];
                if (string.IsNullOrEmpty(id)) return false;
                c.Co.GoogleAccounts[id] = c.C.User;
                return true;
            });
            Anon("POST", "SignInExisting", c =>
            {
                var id = (string)c.Body?["id"];
                foreach (var co in _s.Companies)
                    if (id != null && co.GoogleAccounts.TryGetValue(id, out var user))
                    {
                        var type = ((Enums.UserType)UserTypeOf(c.Body["credentials"]?["userType"])).ToString();
                        var caller = _s.Authenticate(user.Login + "@" + co.Code, user.Password, user.Types.Contains(type) ? type : user.Types[0]);
                        return new { jwtToken = _s.IssueToken(caller) };
                    }
                return new Status(401, new { message = "This Google account is not linked to a user." });
            });

            On("GET", "DigitalW2Consent", c => c.Co.BioConsents.TryGetValue("w2:" + c.C.User.Login, out var v) && v);
            On("GET", "TaxNoticeType", c => EnumList(c, "TaxNoticeTypes").Select(l => new { category = l.Description, intValue = l.Id, textValue = l.Code, description = l.Description }).ToList());
            On("GET", "TaxTypeLookup", c => EnumList(c, "TaxTypes").Select(l => new { id = l.Id, code = l.Code, description = l.Description, inActive = false, lookupType = 0 }).ToList());
            On("GET", "TaxCodes", c => EnumList(c, "TaxCodes").Select(l =>
            {
                var o = Defaults("taxCodeID:int,taxWitholdingType:int,useCompanyRate:bool,selfCorrectingTax:bool,processSequence:int,isLiability:bool,useStateTaxTable:bool,useSpecialExemptions:bool,displayOnGrid:bool,combineSpecialAndExemptionsForCalc:bool,useFederalExemptions:bool,useDependentCredit:bool,useOtherIncome:bool,useDeducitons:bool,useMultipleJobs:bool,usePSDTaxCode:bool");
                o["taxCodeID"] = l.Id; o["taxCode1"] = l.Code; o["description"] = l.Description; o["shortDescription"] = l.Code; o["taxTypeID"] = l.Group;
                return o;
            }).ToList());
            On("GET", "TaxNotices", c => { if (!c.C.IsSupervisor) throw new AuthException(); var d = c.Div; return c.Co.RecordsOf("TaxNotice").Where(n => (int)n["divisionID"] == d).ToList(); });
            On("POST", "TaxNotices", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var n = (JObject)c.Body;
                var id = (int?)n["divisionTaxNoticeID"] ?? 0;
                c.Co.RecordsOf("TaxNotice").RemoveAll(x => (int)x["divisionTaxNoticeID"] == id && id > 0);
                if (id <= 0) n["divisionTaxNoticeID"] = c.Co.NextId++; // the app sends a new notice as -1
                n["divisionID"] = c.Div; n["modifiedTime"] = DateTime.Now;
                c.Co.RecordsOf("TaxNotice").Add(n);
                return n;
            });
            On("POST", "PostForm", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var id = Guid.NewGuid();
                c.Co.Files[id] = Tuple.Create((byte[])c.Body["item1"] ?? (byte[])c.Body["file"] ?? new byte[0], (string)c.Body["item2"] ?? (string)c.Body["fileName"]);
                return id;
            });
            On("GET", "GetForm", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                // The upload carries the file's extension; the app reads the answer's second value as its MIME type.
                return Guid.TryParse(c.Q("fileId"), out var id) && c.Co.Files.TryGetValue(id, out var f) ? (object)new { item1 = f.Item1, item2 = System.Web.MimeMapping.GetMimeMapping("file." + f.Item2?.TrimStart('.')) } : new Status(404);
            });

            On("POST", "ProcessOneClickPayroll", c =>
            {
                if (!c.C.IsSupervisor) throw new AuthException();
                var pc = _s.Payroll(c.Co, c.QI("id") ?? 0);
                if (pc == null) return new Status(404);
                if (pc.PayrollStatus != (int)Enums.PayrollStatus.Completed) _s.GeneratePayEntries(c.Co, pc, c.C.Team);
                var result = _s.ProcessPayroll(c.Co, pc.PayrollID);
                var checks = c.Co.Checks.Where(k => k.CheckDate == pc.CheckDate && c.C.MayActFor(k.EmployeeID)).Select(k =>
                {
                    var o = Defaults("checkHeaderID:int,employeeID:int,divisionPayrollID:int,payNumber:int,checkNumber:int,totalHours:decimal,totalEarnings:decimal,totalDeductions:decimal,grossAmount:decimal,netCheckAmount:decimal,directDepositAmount:decimal,entryType:int,payMethod:int,totalTaxes:decimal,netPay:decimal,eeTaxType:int,blockAutoPay:bool,blockScheduledEarnings:bool,blockAllDeductions:bool,blockAllTaxes:bool,blockACH:bool,blockPTOAccruals:bool,blockAllocations:bool,useBonusTaxCalc:bool,grossUp:bool,doNotTakeArrears:bool,doNotAccumulateArrears:bool,documentSequence:int,printStub:bool,totalEmployeeTaxes:decimal,totalEmployerTaxes:decimal,modifiedOn:DateTime,totalWorkersComp:decimal,useNewW4:bool");
                    o["checkHeaderID"] = k.CheckHeaderID; o["employeeID"] = k.EmployeeID; o["divisionPayrollID"] = pc.PayrollID; o["payNumber"] = 1; o["checkDate"] = k.CheckDate; o["periodBegin"] = k.PeriodBegin; o["periodEnd"] = k.PeriodEnd;
                    o["totalHours"] = k.TotalHours; o["totalEarnings"] = k.TotalEarnings; o["totalDeductions"] = k.TotalDeductions; o["grossAmount"] = k.GrossPay; o["netCheckAmount"] = k.NetCheck; o["directDepositAmount"] = k.TotalDirectDeposit; o["netPay"] = k.NetPay;
                    return o;
                }).ToList();
                return new { item1 = checks, item2 = new[] { new { severity = (int)Enums.SystemMessageSeverity.Information, message = "Taxes are not calculated by this server (no tax engine): tax amounts are zero." } }, item3 = result.Sucess, item4 = result.ResultsMessage, item5 = result.TotalCaseRequired };
            });

            On("GET", "GetBenefitQLETypes", c => Described(c, "QLETypes"));
            On("GET", "GetBenefitQLEChangeTypes", c => Described(c, "QLEChangeTypes"));
            On("GET", "GetBenefitQLEDocumentTypes", c => Described(c, "QLEDocumentTypes"));
            On("GET", "GetBenefitQLERequestStatuses", c => Described(c, "QLERequestStatuses"));
            On("GET", "GetQualifiedLifeEvents", c => c.Co.RecordsOf("QLE").Where(q => c.C.MayActFor((int)q["employeeID"]) || (int)q["employeeID"] == c.C.Employee?.Id).Select(q => { var o = (JObject)q.DeepClone(); o["files"] = new JArray(q["files"].Select(f => new JObject { ["fileID"] = f["id"], ["fileName"] = f["fileName"] })); return o; }).ToList());
            On("GET", "GetQualifiedLifeEventById", c => c.Co.RecordsOf("QLE").FirstOrDefault(q => (string)q["id"] == c.Q("id") && (c.C.MayActFor((int)q["employeeID"]) || (int)q["employeeID"] == c.C.Employee?.Id)) ?? (object)new Status(404));
            On("GET", "GetBenefitQualifiedLifeEventFiles", c =>
            {
                var q = c.Co.RecordsOf("QLE").FirstOrDefault(x => (string)x["id"] == c.Q("benefitQualifiedLifeEventId") && ((int)x["employeeID"] == c.C.Employee?.Id || c.C.MayActFor((int)x["employeeID"])));
                return q?["files"] ?? new JArray();
            });
            On("POST", "UpdateBenefitQualifiedLifeEvents", c =>
            {
                var q = (JObject)c.Body["qualifiedLifeEvent"];
                var emp = c.Emp((int?)q["employeeID"]);
                var e = c.Co.Emp(emp);
                var id = (string)q["id"];
                var old = c.Co.RecordsOf("QLE").FirstOrDefault(x => (string)x["id"] == id && id != null);
                if (old != null) c.Co.RecordsOf("QLE").Remove(old);
                else q["id"] = Guid.NewGuid().ToString();
                q["employeeID"] = emp; q["employeeNumber"] = e.Number; q["employeeFirstLast"] = e.Name; q["requestDate"] = q["requestDate"] ?? DateTime.Now;
                // An edit keeps the stored files the event still lists and adds the new ones.
                var kept = (old?["files"] ?? new JArray()).Where(f => (q["files"] ?? new JArray()).Any(k => (string)k["fileID"] == (string)f["id"]));
                q["files"] = new JArray(kept.Concat((c.Body["files"] ?? new JArray()).Select(f => new JObject { ["id"] = Guid.NewGuid().ToString(), ["fileName"] = f["fileName"], ["image"] = f["file"] })));
                c.Co.RecordsOf("QLE").Add(q);
                return true;
            });
            On("DELETE", "DeleteBenefitQualifiedLifeEvent", c => c.Co.RecordsOf("QLE").RemoveAll(q => (string)q["id"] == c.Q("id") && (int)q["employeeID"] == c.C.Employee?.Id && (int)q["status"] == 0) > 0);
        }

        static IEnumerable<SeedLookup> EnumList(Call c, string name) => c.Co.Enums.TryGetValue(name, out var l) ? l : new List<SeedLookup>();
        static List<object> Described(Call c, string name) => EnumList(c, name).Select(l => (object)new { id = l.Id, name = l.Code, description = l.Description }).ToList();
    }
}
