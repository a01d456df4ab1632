/*
 * Converts payroll records between the mobile app's model types and the SwagProxy types, with one
 * static method for each direction and record kind. Some kinds map both ways; employee expenses
 * map only toward SwagProxy and accruals only toward the mobile model. Each single-record
 * converter returns null for null input and otherwise builds a new object by copying properties
 * one for one. Each list converter returns a new list, empty when its input is null. Parent
 * records (calendars, pay entry headers, checks) convert their child collections through the
 * matching list converter. No state is shared, so calls can be made in any order.
 */
using System.Collections.Generic;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        #region EmployeeExpense State mapping


        /// <summary>
        /// Builds the SwagProxy expense from a mobile expense; several names differ between the two
        /// sides (AttachmentID becomes AttachmentFileID, EmployeeExpenseId becomes
        /// TimeClockEmployeeExpenseID, TaskID becomes TimeClockDivisionTaskID). LastModifiedDate is
        /// read through .Value. The input must therefore carry a modified date, or the call throws
        /// before any object is returned.
        /// </summary>
        public static SwagProxy.TimeClockEmployeeExpense MobileToSwagTimeClockEmployeeExpense(EmployeeExpense e)
        {
            // A null expense maps to null instead of an empty proxy object, so callers must check
            // the result before using it.
            if (e == null)
            {
                return null;
            }
            return new SwagProxy.TimeClockEmployeeExpense
            {
                Amount = e.Amount,
                AttachmentFileID = e.AttachmentID,
                CostCenter1ID = e.CostCenter1ID,
                CostCenter2ID = e.CostCenter2ID,
                CostCenter3ID = e.CostCenter3ID,
                CostCenter4ID = e.CostCenter4ID,
                CostCenter5ID = e.CostCenter5ID,
                Date = e.Date,
                TimeClockEmployeeExpenseID = e.EmployeeExpenseId,
                EmployeeID = e.EmployeeId,
                JobID = e.JobID,
                ModifiedOn = e.LastModifiedDate.Value,
                MerchantName = e.MerchantName,
                Note = e.Note,
                Quantity = e.Quantity,
                Rate = e.Rate,
                Status = e.Status,
                TimeClockDivisionTaskID = e.TaskID,
                ProcessWithDivisionPayrollID = e.ProcessWithDivisionPayrollID
            };
        }
        #endregion

        #region PayCalendar State Mapping

        /// <summary>
        /// Converts each SwagProxy calendar with SwagToMobilePayCalendar, keeping the input order.
        /// A null input list gives an empty list, never null, so callers can enumerate the result
        /// without a check.
        /// </summary>
        public static List<PayCalendar> SwagToMobilePayCalendarList(List<SwagProxy.PayCalendar> payCalendar)
        {
            List<PayCalendar> _pcList = new List<PayCalendar>();
            if (payCalendar != null)
            {
                foreach (SwagProxy.PayCalendar p in payCalendar)
                {
                    // A null element in the input comes back as a null entry at the same position;
                    // nulls are kept, not filtered out.
                    _pcList.Add(SwagToMobilePayCalendar(p));
                }
            }
            return _pcList;
        }

        /// <summary>
        /// Mirror of SwagToMobilePayCalendarList. A null list gives an empty list, and each element
        /// goes through MobileToSwagPayCalendar, so null entries stay null.
        /// </summary>
        public static List<SwagProxy.PayCalendar> MobileToSwagPayCalendarList(List<PayCalendar> payCalendar)
        {
            List<SwagProxy.PayCalendar> _pcList = new List<SwagProxy.PayCalendar>();
            if (payCalendar != null)
            {
                foreach (PayCalendar p in payCalendar)
                {
                    _pcList.Add(MobileToSwagPayCalendar(p));
                }
            }
            return _pcList;
        }

        /// <summary>
        /// Used by SwagToMobilePayCalendar to convert a calendar's Details. Because a null list
        /// becomes an empty one, a calendar received with no Details ends up with an empty Details
        /// list.
        /// </summary>
        public static List<PayCalendarDetail> SwagToMobilePayCalendarDetailList(List<SwagProxy.PayCalendarDetail> payCalendarDetail)
        {
            List<PayCalendarDetail> _pcdList = new List<PayCalendarDetail>();
            if (payCalendarDetail != null)
            {
                foreach (SwagProxy.PayCalendarDetail p in payCalendarDetail)
                {
                    _pcdList.Add(SwagToMobilePayCalendarDetail(p));
                }
            }
            return _pcdList;
        }

        /// <summary>
        /// Copies the nine detail fields directly. The mobile property is spelled ISScheduled and
        /// the SwagProxy one IsScheduled, so a renamed field on either side must be updated here
        /// and in MobileToSwagPayCalendarDetail.
        /// </summary>
        public static PayCalendarDetail SwagToMobilePayCalendarDetail(SwagProxy.PayCalendarDetail p)
        {
            if (p == null)
            {
                return null;
            }
            return new PayCalendarDetail
            {
                IsAdd = p.IsAdd,
                CodeID = p.CodeID,
                PayCalendarDetailRecordType = p.PayCalendarDetailRecordType,
                PayrollID = p.PayrollID,
                DisplaySequence = p.DisplaySequence,
                IsDelete = p.IsDelete,
                IsEdit = p.IsEdit,
                ISScheduled = p.IsScheduled,
                RecordID = p.RecordID,
            };
        }

        /// <summary>
        /// Used by MobileToSwagPayCalendar. A null mobile Details list becomes an empty SwagProxy
        /// list, and null elements stay null entries.
        /// </summary>
        public static List<SwagProxy.PayCalendarDetail> MobileToSwagPayCalendarDetailList(List<PayCalendarDetail> payCalendarDetail)
        {
            List<SwagProxy.PayCalendarDetail> _pcdList = new List<SwagProxy.PayCalendarDetail>();
            if (payCalendarDetail != null)
            {
                foreach (PayCalendarDetail p in payCalendarDetail)
                {
                    _pcdList.Add(MobileToSwagPayCalendarDetail(p));
                }
            }
            return _pcdList;
        }

        /// <summary>
        /// Inverse of SwagToMobilePayCalendarDetail, with the same field set. ISScheduled on the
        /// mobile side feeds IsScheduled on the proxy side.
        /// </summary>
        public static SwagProxy.PayCalendarDetail MobileToSwagPayCalendarDetail(PayCalendarDetail p)
        {
            if (p == null)
            {
                return null;
            }
            return new SwagProxy.PayCalendarDetail
            {
                IsAdd = p.IsAdd,
                CodeID = p.CodeID,
                PayCalendarDetailRecordType = p.PayCalendarDetailRecordType,
                PayrollID = p.PayrollID,
                DisplaySequence = p.DisplaySequence,
                IsDelete = p.IsDelete,
                IsEdit = p.IsEdit,
                IsScheduled = p.ISScheduled,
                RecordID = p.RecordID
            };
        }


        /// <summary>
        /// Copies the calendar's scalar fields and converts Details through
        /// SwagToMobilePayCalendarDetailList. A round trip therefore turns null Details into an
        /// empty list, not back into null.
        /// </summary>
        public static PayCalendar SwagToMobilePayCalendar(SwagProxy.PayCalendar payCalendar)
        {
            if (payCalendar == null)
            {
                return null;
            }
            // The IsAdd, IsEdit and IsDelete flags are copied as given, with no check that only
            // one of them is set.
            return new PayCalendar
            {
                BlockDirectDeposit = payCalendar.BlockDirectDeposit,
                CheckDate = payCalendar.CheckDate,
                Details = SwagToMobilePayCalendarDetailList(payCalendar.Details),
                IsDelete = payCalendar.IsDelete,
                IsAdd = payCalendar.IsAdd,
                IsEdit = payCalendar.IsEdit,
                ModifiedOn = payCalendar.ModifiedOn,
                PayrollID = payCalendar.PayrollID,
                PayrollStatus = payCalendar.PayrollStatus,
                PeriodBegin = payCalendar.PeriodBegin,
                PeriodEnd = payCalendar.PeriodEnd,
                RunNumber = payCalendar.RunNumber,
            };
        }

        /// <summary>
        /// Inverse of SwagToMobilePayCalendar. Details go through
        /// MobileToSwagPayCalendarDetailList, so the proxy calendar always gets a list object,
        /// empty when the mobile Details was null.
        /// </summary>
        public static SwagProxy.PayCalendar MobileToSwagPayCalendar(PayCalendar payCalendar)
        {
            if (payCalendar == null)
            {
                return null;
            }
            return new SwagProxy.PayCalendar
            {
                BlockDirectDeposit = payCalendar.BlockDirectDeposit,
                CheckDate = payCalendar.CheckDate,
                Details = MobileToSwagPayCalendarDetailList(payCalendar.Details),
                IsDelete = payCalendar.IsDelete,
                IsAdd = payCalendar.IsAdd,
                IsEdit = payCalendar.IsEdit,
                ModifiedOn = payCalendar.ModifiedOn,
                PayrollID = payCalendar.PayrollID,
                PayrollStatus = payCalendar.PayrollStatus,
                PeriodBegin = payCalendar.PeriodBegin,
                PeriodEnd = payCalendar.PeriodEnd,
                RunNumber = payCalendar.RunNumber,
            };
        }



        #endregion

        #region PayEntry State Mapping

        /// <summary>
        /// Maps each SwagProxy header to a mobile header through SwagToMobilePayEntryHeader, in
        /// input order. A null input gives an empty list.
        /// </summary>
        public static List<PayEntryHeader> SwagToMobilePayEntryHeaderList(List<SwagProxy.PayEntryHeader> payEntryHeader)
        {
            List<PayEntryHeader> payEntryHeaderList = new List<PayEntryHeader>();
            if (payEntryHeader != null)
            {
                foreach (SwagProxy.PayEntryHeader p in payEntryHeader)
                {
                    payEntryHeaderList.Add(DataContext.SwagToMobilePayEntryHeader(p));
                }
            }
            return payEntryHeaderList;
        }

        /// <summary>
        /// Mobile-to-SwagProxy counterpart of SwagToMobilePayEntryHeaderList. The result is never
        /// null, and a null header stays a null entry.
        /// </summary>
        public static List<SwagProxy.PayEntryHeader> MobileToSwagPayEntryHeaderList(List<PayEntryHeader> payEntryHeader)
        {
            List<SwagProxy.PayEntryHeader> payEntryHeaderList = new List<SwagProxy.PayEntryHeader>();
            if (payEntryHeader != null)
            {
                foreach (PayEntryHeader p in payEntryHeader)
                {
                    payEntryHeaderList.Add(MobileToSwagPayEntryHeader(p));
                }
            }
            return payEntryHeaderList;
        }

        /// <summary>
        /// Copies the header fields and converts PayEntryDetails with
        /// SwagToMobilePayEntryDetailList. A header with null details ends up with an empty detail
        /// list.
        /// </summary>
        public static PayEntryHeader SwagToMobilePayEntryHeader(SwagProxy.PayEntryHeader r)
        {
            if (r == null)
            {
                return null;
            }
            // BaseRate, PayNumber and the period dates are copied unchanged; nothing is
            // recalculated from the detail lines.
            return new PayEntryHeader()
            {
                IsAdd = r.IsAdd,
                BaseRate = r.BaseRate,
                CheckDate = r.CheckDate,
                EmployeeID = r.EmployeeID,
                IsDelete = r.IsDelete,
                IsEdit = r.IsEdit,
                PayEntryDetails = SwagToMobilePayEntryDetailList(r.PayEntryDetails),
                PayEntryID = r.PayEntryID,
                PayNumber = r.PayNumber,
                PayrollID = r.PayrollID,
                PeriodBegin = r.PeriodBegin,
                PeriodEnd = r.PeriodEnd,
                LastModifiedDate = r.LastModifiedDate
            };
        }

        /// <summary>
        /// Converts entry detail lines one by one with SwagToMobilePayEntryDetail. A null input
        /// yields an empty list, and a null line yields a null entry.
        /// </summary>
        public static List<PayEntryDetail> SwagToMobilePayEntryDetailList(List<SwagProxy.PayEntryDetail> r)
        {
            List<PayEntryDetail> payEntryDetailList = new List<PayEntryDetail>();
            if (r != null)
            {
                foreach (SwagProxy.PayEntryDetail payEntryDetail in r)
                {
                    payEntryDetailList.Add(SwagToMobilePayEntryDetail(payEntryDetail));
                }
            }
            return payEntryDetailList;
        }

        /// <summary>
        /// Reverse list conversion, used by MobileToSwagPayEntryHeader for PayEntryDetails. An
        /// empty list comes back for null input.
        /// </summary>
        public static List<SwagProxy.PayEntryDetail> MobileToSwagPayEntryDetailList(List<PayEntryDetail> r)
        {
            List<SwagProxy.PayEntryDetail> _payEntryDetailList = new List<SwagProxy.PayEntryDetail>();
            if (r != null)
            {
                foreach (PayEntryDetail p in r)
                {
                    _payEntryDetailList.Add(MobileToSwagPayEntryDetail(p));
                }
            }
            return _payEntryDetailList;
        }

        /// <summary>
        /// Inverse of SwagToMobilePayEntryHeader with the same thirteen fields. Details pass
        /// through MobileToSwagPayEntryDetailList, so null details become an empty list.
        /// </summary>
        public static SwagProxy.PayEntryHeader MobileToSwagPayEntryHeader(PayEntryHeader r)
        {
            if (r == null)
            {
                return null;
            }
            return new SwagProxy.PayEntryHeader
            {
                IsAdd = r.IsAdd,
                BaseRate = r.BaseRate,
                CheckDate = r.CheckDate,
                EmployeeID = r.EmployeeID,
                IsDelete = r.IsDelete,
                IsEdit = r.IsEdit,
                PayEntryDetails = MobileToSwagPayEntryDetailList(r.PayEntryDetails),
                PayEntryID = r.PayEntryID,
                PayNumber = r.PayNumber,
                PayrollID = r.PayrollID,
                PeriodBegin = r.PeriodBegin,
                PeriodEnd = r.PeriodEnd,
                LastModifiedDate = r.LastModifiedDate,
            };
        }
        /// <summary>
        /// Copies all thirteen line fields as is. Amount, Hours and Rate are kept separate, so
        /// Amount is not derived from Hours times Rate here.
        /// </summary>
        public static PayEntryDetail SwagToMobilePayEntryDetail(SwagProxy.PayEntryDetail p)
        {
            if (p == null)
            {
                return null;
            }
            return new PayEntryDetail
            {
                Amount = p.Amount,
                IsAdd = p.IsAdd,
                CheckDate = p.CheckDate,
                PayEntryDetailRecordType = p.PayEntryDetailRecordType,
                PayEntryID = p.PayEntryID,
                CodeID = p.CodeID,
                DisplaySequence = p.DisplaySequence,
                Hours = p.Hours,
                IsDelete = p.IsDelete,
                IsEdit = p.IsEdit,
                IsMemo = p.IsMemo,
                Rate = p.Rate,
                RecordID = p.RecordID
            };
        }

        /// <summary>
        /// Inverse of SwagToMobilePayEntryDetail. If a field is added to one side, it has to be
        /// added to both converters for round trips to keep it.
        /// </summary>
        public static SwagProxy.PayEntryDetail MobileToSwagPayEntryDetail(PayEntryDetail p)
        {
            if (p == null)
            {
                return null;
            }
            return new SwagProxy.PayEntryDetail
            {
                Amount = p.Amount,
                IsAdd = p.IsAdd,
                CheckDate = p.CheckDate,
                PayEntryDetailRecordType = p.PayEntryDetailRecordType,
                PayEntryID = p.PayEntryID,
                CodeID = p.CodeID,
                DisplaySequence = p.DisplaySequence,
                Hours = p.Hours,
                IsDelete = p.IsDelete,
                IsEdit = p.IsEdit,
                IsMemo = p.IsMemo,
                Rate = p.Rate,
                RecordID = p.RecordID,
            };
        }


        #endregion

        #region Check State Mapping


        /// <summary>
        /// Maps SwagProxy checks to mobile checks in input order through SwagToMobileCheck. A null
        /// list gives an empty list.
        /// </summary>
        public static List<Check> SwagToMobileCheckList(List<SwagProxy.Check> check)
        {
            List<Check> _checkList = new List<Check>();
            if (check != null)
            {
                foreach (SwagProxy.Check c in check)
                {
                    _checkList.Add(DataContext.SwagToMobileCheck(c));
                }
            }
            return _checkList;
        }


        /// <summary>
        /// Copies the check header and converts CheckDetails with SwagToMobileCheckDetailList. The
        /// ?? null on PeriodBegin and PeriodEnd yields the source value unchanged, so a missing
        /// period stays null. Totals such as GrossPay, NetPay and TotalDeductions are copied as
        /// stored, not summed from the details.
        /// </summary>
        public static Check SwagToMobileCheck(SwagProxy.Check c)
        {
            if (c == null)
            {
                return null;
            }
            return new Check
            {
                CheckDate = c.CheckDate,
                CheckDetails = DataContext.SwagToMobileCheckDetailList(c.CheckDetails),
                CheckHeaderID = c.CheckHeaderID,
                EmployeeID = c.EmployeeID,
                GrossPay = c.GrossPay,
                LastModifiedDate = c.LastModifiedDate,
                NetCheck = c.NetCheck,
                NetPay = c.NetPay,
                PeriodBegin = c.PeriodBegin ?? null,
                PeriodEnd = c.PeriodEnd ?? null,
                TotalDeductions = c.TotalDeductions,
                TotalDirectDeposit = c.TotalDirectDeposit,
                TotalEarnings = c.TotalEarnings,
                TotalEmployeeTaxes = c.TotalEmployeeTaxes,
                TotalEmployerTaxes = c.TotalEmployerTaxes,
                TotalHours = c.TotalHours,
            };
        }

        /// <summary>
        /// Reverse of SwagToMobileCheckList. Null input gives an empty SwagProxy list, and null
        /// checks stay null entries.
        /// </summary>
        public static List<SwagProxy.Check> MobileToSwagCheckList(List<Check> check)
        {
            List<SwagProxy.Check> _checkList = new List<SwagProxy.Check>();
            if (check != null)
            {
                foreach (Check c in check)
                {
                    _checkList.Add(MobileToSwagCheck(c));
                }
            }
            return _checkList;
        }

        /// <summary>
        /// Inverse of SwagToMobileCheck. The period dates are assigned directly and CheckDetails go
        /// through MobileToSwagCheckDetailList, so null details become an empty list.
        /// </summary>
        public static SwagProxy.Check MobileToSwagCheck(Check c)
        {
            if (c == null)
            {
                return null;
            }
            return new SwagProxy.Check
            {
                CheckDate = c.CheckDate,
                CheckDetails = DataContext.MobileToSwagCheckDetailList(c.CheckDetails),
                CheckHeaderID = c.CheckHeaderID,
                EmployeeID = c.EmployeeID,
                GrossPay = c.GrossPay,
                LastModifiedDate = c.LastModifiedDate,
                NetCheck = c.NetCheck,
                NetPay = c.NetPay,
                PeriodBegin = c.PeriodBegin,
                PeriodEnd = c.PeriodEnd,
                TotalDeductions = c.TotalDeductions,
                TotalDirectDeposit = c.TotalDirectDeposit,
                TotalEarnings = c.TotalEarnings,
                TotalEmployeeTaxes = c.TotalEmployeeTaxes,
                TotalEmployerTaxes = c.TotalEmployerTaxes,
                TotalHours = c.TotalHours,
            };
        }


        /// <summary>
        /// Used by SwagToMobileCheck for CheckDetails. Each line is converted with
        /// SwagToMobileCheckDetail, and a null list gives an empty list.
        /// </summary>
        public static List<CheckDetail> SwagToMobileCheckDetailList(List<SwagProxy.CheckDetail> check)
        {
            List<CheckDetail> _checkDetailList = new List<CheckDetail>();
            if (check != null)
            {
                foreach (SwagProxy.CheckDetail c in check)
                {
                    _checkDetailList.Add(SwagToMobileCheckDetail(c));
                }
            }
            return _checkDetailList;
        }


        /// <summary>
        /// Copies the ten check-line fields one for one, including CheckHeaderID and EmployeeID.
        /// The line keeps its own link to its check and employee independently of the parent.
        /// </summary>
        public static CheckDetail SwagToMobileCheckDetail(SwagProxy.CheckDetail d)
        {
            if (d == null)
            {
                return null;
            }
            return new CheckDetail
            {
                Amount = d.Amount,
                CheckDate = d.CheckDate,
                CheckDetailRecordType = d.CheckDetailRecordType,
                Description = d.Description,
                DisplaySequence = d.DisplaySequence,
                CheckHeaderID = d.CheckHeaderID,
                Hours = d.Hours,
                IsMemo = d.IsMemo,
                RecordID = d.RecordID,
                EmployeeID = d.EmployeeID,
            };
        }

        /// <summary>
        /// Mirror of SwagToMobileCheckDetailList, used by MobileToSwagCheck. It never returns null.
        /// </summary>
        public static List<SwagProxy.CheckDetail> MobileToSwagCheckDetailList(List<CheckDetail> check)
        {

            List<SwagProxy.CheckDetail> _checkDetailList = new List<SwagProxy.CheckDetail>();
            if (check != null)
            {
                foreach (CheckDetail c in check)
                {
                    _checkDetailList.Add(MobileToSwagCheckDetail(c));
                }
            }
            return _checkDetailList;
        }


        /// <summary>
        /// Inverse of SwagToMobileCheckDetail with the identical field set.
        /// </summary>
        public static SwagProxy.CheckDetail MobileToSwagCheckDetail(CheckDetail d)
        {
            if (d == null)
            {
                return null;
            }
            return new SwagProxy.CheckDetail
            {
                Amount = d.Amount,
                CheckDate = d.CheckDate,
                CheckDetailRecordType = d.CheckDetailRecordType,
                Description = d.Description,
                DisplaySequence = d.DisplaySequence,
                CheckHeaderID = d.CheckHeaderID,
                Hours = d.Hours,
                IsMemo = d.IsMemo,
                RecordID = d.RecordID,
                EmployeeID = d.EmployeeID
            };
        }

        #endregion

        #region Request State Mapping

        /// <summary>
        /// Converts employee requests one by one through SwagToMobileEmployeeRequest. A null list
        /// gives an empty list, and null requests stay null entries.
        /// </summary>
        public static List<EmployeeRequest> SwagToMobileEmployeeRequestList(List<SwagProxy.EmployeeRequest> er)
        {
            List<EmployeeRequest> _erList = new List<EmployeeRequest>();
            if (er != null)
            {
                foreach (SwagProxy.EmployeeRequest e in er)
                {
                    _erList.Add(DataContext.SwagToMobileEmployeeRequest(e));
                }
            }
            return _erList;
        }

        /// <summary>
        /// Reverse of SwagToMobileEmployeeRequestList, with the same empty-on-null and
        /// null-preserving behaviour.
        /// </summary>
        public static List<SwagProxy.EmployeeRequest> MobileToSwagEmployeeRequestList(List<EmployeeRequest> er)
        {
            List<SwagProxy.EmployeeRequest> _erList = new List<SwagProxy.EmployeeRequest>();
            if (er != null)
            {
                foreach (EmployeeRequest e in er)
                {
                    _erList.Add(DataContext.MobileToSwagEmployeeRequest(e));
                }
            }
            return _erList;
        }


        /// <summary>
        /// Copies the seven request fields. The ?? null on LastModifiedDate returns the source
        /// value unchanged, so an absent date stays absent.
        /// </summary>
        public static EmployeeRequest SwagToMobileEmployeeRequest(SwagProxy.EmployeeRequest e)
        {
            if (e == null)
            {
                return null;
            }
            return new EmployeeRequest
            {
                Date = e.Date,
                EmployeeId = e.EmployeeId,
                EmployeeRequestId = e.EmployeeRequestId,
                LastModifiedDate = e.LastModifiedDate ?? null,
                Reason = e.Reason,
                RequestTypeId = e.RequestTypeId,
                Status = e.Status,
            };
        }

        /// <summary>
        /// Inverse of SwagToMobileEmployeeRequest. LastModifiedDate is assigned directly, so a null
        /// date stays null.
        /// </summary>
        public static SwagProxy.EmployeeRequest MobileToSwagEmployeeRequest(EmployeeRequest e)
        {
            if (e == null)
            {
                return null;
            }
            return new SwagProxy.EmployeeRequest
            {
                Date = e.Date,
                EmployeeId = e.EmployeeId,
                EmployeeRequestId = e.EmployeeRequestId,
                LastModifiedDate = e.LastModifiedDate,
                Reason = e.Reason,
                RequestTypeId = e.RequestTypeId,
                Status = e.Status,
            };
        }

        #endregion

        #region PTO state mapping

        /// <summary>
        /// Maps SwagProxy absences through SwagToMobileEmployeeAbsence in input order. A null list
        /// gives an empty list.
        /// </summary>
        public static List<EmployeeAbsence> SwagToMobileEmployeeAbsenceList(List<SwagProxy.EmployeeAbsence> employeeAbsences)
        {
            List<EmployeeAbsence> _absenceList = new List<EmployeeAbsence>();
            if (employeeAbsences != null)
            {
                foreach (SwagProxy.EmployeeAbsence e in employeeAbsences)
                {
                    _absenceList.Add(DataContext.SwagToMobileEmployeeAbsence(e));
                }
            }
            return _absenceList;
        }

        /// <summary>
        /// Copies policy ids, dates, times, hours and status. The ?? null on EndDate, EndTime,
        /// LastModifiedDate and StartTime passes each value through unchanged, so unset values stay
        /// null. Hours are copied, not computed from StartTime and EndTime.
        /// </summary>
        public static EmployeeAbsence SwagToMobileEmployeeAbsence(SwagProxy.EmployeeAbsence e)
        {
            if (e == null)
            {
                return null;
            }
            return new EmployeeAbsence
            {
                AccrualPolicyID = e.AccrualPolicyID,
                AbsencePolicyId = e.AbsencePolicyId,
                EmployeeAbsenceId = e.EmployeeAbsenceId,
                Date = e.Date,
                EmployeeId = e.EmployeeId,
                EndDate = e.EndDate ?? null,
                Reason = e.Reason,
                EndTime = e.EndTime ?? null,
                Hours = e.Hours,
                LastModifiedDate = e.LastModifiedDate ?? null,
                StartTime = e.StartTime ?? null,
                Status = e.Status,
            };
        }
        /// <summary>
        /// Inverse of SwagToMobileEmployeeAbsence with the same twelve fields assigned directly.
        /// The optional dates and times carry over as they are, null included.
        /// </summary>
        public static SwagProxy.EmployeeAbsence MobileToSwagEmployeeAbsence(EmployeeAbsence e)
        {
            if (e == null)
            {
                return null;
            }
            return new SwagProxy.EmployeeAbsence
            {
                AccrualPolicyID = e.AccrualPolicyID,
                AbsencePolicyId = e.AbsencePolicyId,
                EmployeeAbsenceId = e.EmployeeAbsenceId,
                Date = e.Date,
                EmployeeId = e.EmployeeId,
                EndDate = e.EndDate,
                Reason = e.Reason,
                EndTime = e.EndTime,
                Hours = e.Hours,
                LastModifiedDate = e.LastModifiedDate,
                StartTime = e.StartTime,
                Status = e.Status,
            };
        }

        /// <summary>
        /// Reverse of SwagToMobileEmployeeAbsenceList. It returns an empty SwagProxy list for null
        /// input and keeps null absences as null entries.
        /// </summary>
        public static List<SwagProxy.EmployeeAbsence> MobileToSwagEmployeeAbsenceList(List<EmployeeAbsence> employeeAbsences)
        {
            List<SwagProxy.EmployeeAbsence> _absenceList = new List<SwagProxy.EmployeeAbsence>();
            if (employeeAbsences != null)
            {
                foreach (EmployeeAbsence e in employeeAbsences)
                {
                    _absenceList.Add(DataContext.MobileToSwagEmployeeAbsence(e));
                }
            }
            return _absenceList;
        }

        /// <summary>
        /// Converts accrual records through SwagToMobileEmployeeAccrual. A null input list gives an
        /// empty list, never null.
        /// </summary>
        public static List<EmployeeAccrual> SwagToMobileEmployeeAccrualList(List<SwagProxy.EmployeeAccrual> employeeAccruals)
        {
            List<EmployeeAccrual> _accrualList = new List<EmployeeAccrual>();
            if (employeeAccruals != null)
            {
                foreach (SwagProxy.EmployeeAccrual e in employeeAccruals)
                {
                    _accrualList.Add(DataContext.SwagToMobileEmployeeAccrual(e));
                }
            }
            return _accrualList;
        }

        /// <summary>
        /// Copies Allowed, Used and Balance exactly as received; Balance is not derived from the
        /// other two here. The mobile property is spelled EmployeId on both sides, and the ?? null
        /// on LastModifiedDate leaves the value unchanged.
        /// </summary>
        public static EmployeeAccrual SwagToMobileEmployeeAccrual(SwagProxy.EmployeeAccrual e)
        {
            if (e == null)
            {
                return null;
            }
            return new EmployeeAccrual
            {
                Allowed = e.Allowed,
                DivisionPTOAccrualId = e.DivisionPTOAccrualId,
                LastModifiedDate = e.LastModifiedDate ?? null,
                EmployeId = e.EmployeId,
                Balance = e.Balance,
                Used = e.Used,

            };
        }
        #endregion



    }
}
