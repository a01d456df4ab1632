/*
 * Drives the pay-on-demand screens for either an employee or a supervisor, using a flag fixed at
 * construction to choose between the division-level task calls and the employee-level task calls.
 * Construction first has the view set up its layout, fonts and actions, and then starts
 * AssignDataValues on the thread pool. AssignDataValues fills one shared PayOnDemandModel and
 * hands it back to the view, or reports an error to the view and offers itself as the retry. Other
 * methods wrap single service calls with optional success and failure callbacks, keep cached
 * transaction and enrollment lists, and build a status timeline for one transaction.
 */
#nullable enable
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.BackgroundTasks.PayOnDemand;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Extensions;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static ZalroTro.Mobile.Shared.DataAccess.DataContext;
using LookupEntity = ZalroTro.Mobile.Shared.SwagProxy.LookupEntity;

namespace ZalroTro.Mobile.Shared.Controllers.PayOnDemand
{
    public class PayOnDemandController
    {
        /// <summary>
        /// The view that is built and then filled; every call on it is null-conditional, so a null
        /// view only skips the UI steps.
        /// </summary>
        private readonly IPresenterView _payOnDemandInterface;
        /// <summary>
        /// Fixed for the controller's lifetime; it picks the division or employee variant in
        /// GetApplicationStatus, ApplyForPayOnDemand, GetPayOnDemandTx, AcceptTC and the branch
        /// inside AssignDataValues.
        /// </summary>
        private readonly bool _isSupervisor;
        /// <summary>
        /// Written by LoadPayTransactions on a pool thread and read by GetTransactionsSortedData.
        /// </summary>
        private List<EmployeeAdvancePayTransaction>? _payTransactions;
        /// <summary>
        /// Payroll lookup entries loaded in LoadPayTransactions; PayrollDateForID finds an item by
        /// Id here and yields an empty string while this is still null.
        /// </summary>
        private List<LookupEntity>? _lookupEntities;
        /// <summary>
        /// Written by LoadEnrollments and returned unchanged by GetEnrollmentsSortedData.
        /// </summary>
        private List<EmployeeAdvancePay>? _enrollments;

        /// <summary>
        /// The single model instance that AssignDataValues fills and that SetupValues and the view
        /// receive; it is created once and never replaced.
        /// </summary>
        private readonly PayOnDemandModel _podObject;

        private readonly string _logStringClass = "PayOnDemandController";
        /// <summary>
        /// Static, so every controller instance shares this one logger.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger("PayOnDemandController") { LogStart = false, LogFinish = false };

        /// <summary>
        /// The view steps run in a fixed order: layout, fonts, actions, and then the data load.
        /// Each step goes through CatchAndLog with its own label and step number from 1 to 4.
        /// </summary>
        public PayOnDemandController(IPresenterView payOnDemandInterface, bool isSupervisor = false)
        {
            _payOnDemandInterface = payOnDemandInterface;
            _isSupervisor = isSupervisor;
            _podObject = new PayOnDemandModel();
            _payTransactions = new List<EmployeeAdvancePayTransaction>();
            _enrollments = new List<EmployeeAdvancePay>();

            string logStringMethod = _logStringClass + "IPresenterView - ";
            _logger.CatchAndLog(logStringMethod + nameof(IPresenterView.SetupLayout),
                1,
                () => _payOnDemandInterface?.SetupLayout());

            _logger.CatchAndLog(logStringMethod + nameof(IPresenterView.SetupFonts),
                2,
                () => _payOnDemandInterface?.SetupFonts());

            _logger.CatchAndLog(logStringMethod + nameof(IPresenterView.SetupActions),
                3,
                () => _payOnDemandInterface?.SetupActions());

            // AssignDataValues only queues work and returns, so the constructor finishes before
            // any data has arrived.
            _logger.CatchAndLog(_logStringClass + nameof(AssignDataValues), 4,
                AssignDataValues);
        }
        public PayOnDemandModel GetPayOnDemandModel() => _podObject;

        /// <summary>
        /// Returns (status, date applied, agreed to terms). When no active application is found,
        /// the defaults are ApplyNow, the current local time converted to a DateTimeOffset, and
        /// false.
        /// </summary>
        public async Task<(int, DateTimeOffset, bool)> GetApplicationStatus()
        {
            var status = (int)AdvancePayEmployeeApplicationStatus.ApplyNow;
            var dateApplied = DateTime.Now;
            var agreed = false;
            if (_isSupervisor)
            {
                // Supervisors read the division application, taking its RequestDate and
                // TermsAggrement; employees read their own application, taking DateApplied and
                // AggreedToTerms.
                var task = await SVAPayOnDemandTask.GetActivePayOnDemandDivisionApplication().ConfigureAwait(false);
                if (task != null)
                {
                    status = task.Status;
                    dateApplied = task.RequestDate;
                    agreed = task.TermsAggrement;
                }
            }
            else
            {
                var task = await EmployeePayOnDemandTask.GetActivePayOnDemandEmployeeApplication().ConfigureAwait(false);
                if (task != null)
                {
                    status = task.Status;
                    dateApplied = task.DateApplied;
                    agreed = task.AggreedToTerms;
                }
            }

            return (status, dateApplied, agreed);
        }

        /// <summary>
        /// Always reads the division application, whatever the supervisor flag is. On an exception
        /// it logs, calls failed and returns null; success is skipped in that case.
        /// </summary>
        public async Task<DivisionAdvancePay?> GetAdminSettings(Action<DivisionAdvancePay?>? success = null, Action? failed = null)
        {
            DivisionAdvancePay? resp = null;
            try
            {
                resp = await SVAPayOnDemandTask.GetActivePayOnDemandDivisionApplication().ConfigureAwait(false);
                success?.Invoke(resp);

            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(GetAdminSettings), ex);
                failed?.Invoke();
            }
            return resp;
        }
        /// <summary>
        /// Chooses the division or employee application call by the supervisor flag and returns
        /// that call's result unchanged.
        /// </summary>
        public async Task<TupleOfBooleanAndString?> ApplyForPayOnDemand()
        {
            if (_isSupervisor)
            {
                return await SVAPayOnDemandTask.ApplyForPayOnDemandDivision().ConfigureAwait(false);
            }

            return await EmployeePayOnDemandTask.ApplyForPayOnDemand().ConfigureAwait(false);
        }

        /// <summary>
        /// Transactions for the whole division when the user is a supervisor, otherwise only the
        /// current employee's transactions.
        /// </summary>
        public async Task<List<EmployeeAdvancePayTransaction>> GetPayOnDemandTx()
        {
            if (_isSupervisor)
            {
                return await SVAPayOnDemandTask.GetPayOnDemandTransactionsByDivision().ConfigureAwait(false);
            }

            return await EmployeePayOnDemandTask.GetPayOnDemandTransactionsByEmployee().ConfigureAwait(false);
        }

        public async Task<PayOnDemanEmployeeRequest> GetEmployeeRequestMetaData()
        {
            return await EmployeePayOnDemandTask.GetPayOnDemandEmployeeRequestMetaData().ConfigureAwait(false);
        }

        public async Task<EmployeeAdvancePay?> GetActivePayOnDemandEmployee()
        {
            return await EmployeePayOnDemandTask.GetActivePayOnDemandEmployeeApplication().ConfigureAwait(false);
        }

        public async Task<List<LookupEntity>> GetNotifiedUsers()
        {
            return await SVAPayOnDemandTask.GetNotifiedUsers().ConfigureAwait(false);
        }

        /// <summary>
        /// The list from GetEmployeeAdvancePayTransactionList is assigned at once, before the
        /// background work starts. The server fetch runs only if that list is null or empty, or if
        /// forceReload is set. Lookups are always refetched first, so payroll dates can be
        /// resolved. finishLoad runs on the pool thread.
        /// </summary>
        public void LoadPayTransactions(bool forceReload = false, Action? finishLoad = null)
        {
            _payTransactions = GetEmployeeAdvancePayTransactionList();
            ThreadPool.QueueUserWorkItem(async o =>
            {
                _lookupEntities = await MobileLookupTask.MobileGetDataSourceFieldLookup().ConfigureAwait(false);
                if ((_payTransactions == null || _payTransactions.Count == 0) || forceReload)
                {
                    _payTransactions = await GetPayOnDemandTx().ConfigureAwait(false);
                }

                finishLoad?.Invoke();
            });
        }

        /// <summary>
        /// Unlike LoadPayTransactions, no work is queued when the list from
        /// GetEmployeeAdvancePayList has items and forceReload is false; finishLoad then runs
        /// synchronously on the caller's thread.
        /// </summary>
        public void LoadEnrollments(bool forceReload = false, bool pendingOnly = true, Action? finishLoad = null)
        {
            _enrollments = GetEmployeeAdvancePayList();
            if ((_enrollments == null || _enrollments.Count == 0) || forceReload)
            {
                ThreadPool.QueueUserWorkItem(async o =>
                {
                    var resp = await GetPayOnDemandEmployeeApplications().ConfigureAwait(false);
                    // With pendingOnly set, only enrollments whose Status is PendingApproval are kept.
                    // Otherwise the full server list replaces the cache.
                    _enrollments = pendingOnly ? resp?.FindAll(x => x.Status == (int)AdvanceEmployeeStatus.PendingApproval) : resp;
                    finishLoad?.Invoke();
                });
            }
            else
            {
                finishLoad?.Invoke();
            }
        }

        /// <summary>
        /// Turns a payout method into a direct-deposit record through two conversions, so the
        /// Funded entry can show the account's NickName; with no method, the account number is
        /// shown instead.
        /// </summary>
        public List<StatusDetail> StatusList(EmployeeAdvancePayTransaction tx, PayOnDemandPayoutPaymentMethod? ppm, List<LookupEntity>? users = null)
        {
            ZalroTro.Presentation.Mobile.EmployeeDirectDeposit? dd = null;
            if (ppm != null)
            {
                dd = SwagToMobileJobEmployeeDirectDeposit(SwagPayoutPaymentMethodToEmployeeDirectDeposit(ppm));
            }

            return StatusList(tx, users, dd);
        }

        /// <summary>
        /// Builds the timeline step by step by comparing the numeric status with the enum values,
        /// so the order of the enum defines which steps appear. A status equal to Pending yields a
        /// Requested entry, plus a Pending entry when Pending's value is above Requested's.
        /// </summary>
        public List<StatusDetail> StatusList(EmployeeAdvancePayTransaction tx, List<LookupEntity>? users = null, ZalroTro.Presentation.Mobile.EmployeeDirectDeposit? dd = null)
        {
            var details = new List<StatusDetail>();
            // The approver is matched by comparing the string forms of the two Ids, so the ids
            // only need to print the same, not share a type.
            var user = tx.ApprovedDeclinedByUserID != null
                ? users?.Find(x => x.Id.ToString()!.Equals(tx.ApprovedDeclinedByUserID.ToString()))
                : null;

            details.Add(new StatusDetail
            {
                Status = AdvancePayTransactionStatus.Requested,
                StatusDetails = string.Format(PayOnDemandStrings.RequestWasReceivedFor, tx.AmountRequested.ToDefaultCurrency()),
                StatusText = tx.DateOfRequest.ToString("ddd, MMM d, yyyy h:mm tt")
            });
            // Each step below is added only when the status has moved past the previous one, so
            // entries appear in timeline order.
            if (tx.Status > (int)AdvancePayTransactionStatus.Requested)
            {
                details.Add(new StatusDetail
                {
                    Status = AdvancePayTransactionStatus.Pending,
                    StatusDetails = PayOnDemandStrings.EmployerNotification
                });
            }

            // Past Pending, Cancelled and Declined each end the timeline with one entry. Every
            // other status is treated as approved and can go on through the later steps.
            if (tx.Status > (int)AdvancePayTransactionStatus.Pending)
            {
                // The cancellation entry takes its timestamp from DeliverByDate and falls back to
                // an empty string when that date is absent.
                if (tx.Status == (int)AdvancePayTransactionStatus.Cancelled)
                {
                    details.Add(new StatusDetail
                    {
                        Status = AdvancePayTransactionStatus.Cancelled,
                        StatusDetails = PayOnDemandStrings.RequestWasCancelled,
                        StatusText = tx.DeliverByDate?.ToString("ddd, MMM d, yyyy h:mm tt") ?? ""
                    });
                }
                else if (tx.Status == (int)AdvancePayTransactionStatus.Declined)
                {
                    details.Add(new StatusDetail
                    {
                        Status = AdvancePayTransactionStatus.Declined,
                        StatusDetails = PayOnDemandStrings.RequestWasDeclined + ( (user != null) ? (" by " + user.Description) : ""),
                        StatusText = tx.ApprovedDeclinedTimeStamp?.ToString("ddd, MMM d, yyyy h:mm tt") ?? "",
                    });
                }
                else
                {
                    // The approval entry names the approver only when a matching user was found in
                    // the lookup list.
                    details.Add(new StatusDetail
                    {
                        Status = AdvancePayTransactionStatus.Approved,
                        StatusDetails = string.Format(PayOnDemandStrings.RequestWasApproved, (user != null) ? (" by " + user.Description) : ""),
                        StatusText = tx.ApprovedDeclinedTimeStamp?.ToString("ddd, MMM d, yyyy h:mm tt") ?? "",
                    });

                    if (tx.Status >= (int)AdvancePayTransactionStatus.Processing)
                    {
                        details.Add(new StatusDetail
                        {
                            Status = AdvancePayTransactionStatus.Processing,
                            StatusDetails = PayOnDemandStrings.TransactionBeingProcessed
                        });
                    }

                    // On hold
                    if (tx.Status == (int)AdvancePayTransactionStatus.OnHold)
                    {
                        details.Add(new StatusDetail
                        {
                            Status = AdvancePayTransactionStatus.OnHold,
                            StatusDetails = PayOnDemandStrings.RequestOnHold
                        });
                    }
                    else
                    {
                        if (tx.Status >= (int)AdvancePayTransactionStatus.Funded)
                        {
                            // Amounts here are always formatted as en-US currency, for example 50
                            // gives "$50.00". The Funded entry's date has no time part, unlike the
                            // other entries.
                            details.Add(new StatusDetail
                            {
                                Status = AdvancePayTransactionStatus.Funded,
                                StatusDetails = string.Format(PayOnDemandStrings.SentDelivered, tx.AmountRequested.ToString("C", CultureInfo.CreateSpecificCulture("en-US")), dd != null ? dd.NickName : tx.AccountNumber),
                                StatusText = tx.DeliverByDate?.ToString("ddd, MMM d, yyyy") ?? ""
                            });
                        }

                        if (tx.Status >= (int)AdvancePayTransactionStatus.Drafted)
                        {
                            details.Add(new StatusDetail
                            {
                                Status = AdvancePayTransactionStatus.Drafted,
                                StatusDetails = string.Format(PayOnDemandStrings.SentDraft, tx.AmountRequested.ToString("C", CultureInfo.CreateSpecificCulture("en-US"))),
                                StatusText = tx.DraftDate?.ToString("ddd, MMM d, yyyy h:mm tt") ?? ""
                            });
                        }

                        if (tx.Status >= (int)AdvancePayTransactionStatus.Paid)
                        {
                            details.Add(new StatusDetail
                            {
                                Status = AdvancePayTransactionStatus.Paid,
                                StatusDetails = PayOnDemandStrings.TransactionCompleted,
                                StatusText = (tx.ScheduleToPayWithDivisionPayrollID != null) ? PayrollDateForID((int)tx.ScheduleToPayWithDivisionPayrollID) : ""
                            });
                        }
                    }
                }
            }
            return details;
        }

        /// <summary>
        /// Finds the first lookup whose Id, printed and parsed as an int, equals id. An Id that
        /// does not parse throws inside the query, which is logged, and an empty string is
        /// returned.
        /// </summary>
        private string PayrollDateForID(int id)
        {
            var result = "";
            try
            {
                var entity = _lookupEntities?.Where(x => int.Parse(x.Id.ToString()!) == id)
                    .FirstOrDefault();
                if (entity != null && entity.CodeAndDescription != null)
                    result = entity.CodeAndDescription;
            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(PayrollDateForID), ex);
            }

            return result;
        }

        /// <summary>
        /// Loads the employee's compensation data with a fixed 1990-01-01 date argument and returns
        /// its DirectDeposits. On an exception it returns the empty list created at the start and
        /// calls failed.
        /// </summary>
        public static async Task<List<SwagProxy.EmployeeDirectDeposit>> FetchDD
            (int? employeeID, Action<List<SwagProxy.EmployeeDirectDeposit>>? success = null, Action? failed = null)
        {
            var resp = new List<SwagProxy.EmployeeDirectDeposit>();
            try
            {
                var defaultDate = new DateTime(1990, 1, 1);
                var ddResp = await (new ApiProxy()).EmployeeCompensation_GetAsync(employeeID, defaultDate).ConfigureAwait(false);

                resp = ddResp.DirectDeposits;
                success?.Invoke(resp);

            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(FetchDD), ex);
                failed?.Invoke();
            }
            return resp;
        }

        /// <summary>
        /// Casts without any range check, so an int outside the enum reaches the switch and maps to
        /// Pending.
        /// </summary>
        public static AdvancePayTransactionStatus MappedStatus(int status) => MappedStatus((AdvancePayTransactionStatus)status);

        /// <summary>
        /// Collapses the detailed statuses into five groups. Cancelled, Declined, Paid and Approved
        /// map to themselves; Requested, Processing, OnHold, Funded, Drafted and any other value
        /// map to Pending.
        /// </summary>
        public static AdvancePayTransactionStatus MappedStatus(AdvancePayTransactionStatus status)
        {
            return status switch
            {
                AdvancePayTransactionStatus.Cancelled => AdvancePayTransactionStatus.Cancelled,
                AdvancePayTransactionStatus.Declined => AdvancePayTransactionStatus.Declined,
                AdvancePayTransactionStatus.Paid => AdvancePayTransactionStatus.Paid,
                AdvancePayTransactionStatus.Approved => AdvancePayTransactionStatus.Approved,
                _ => AdvancePayTransactionStatus.Pending
            };
        }

        /// <summary>
        /// Returns every employee application for the division, with no status filter; callers such
        /// as LoadEnrollments and AssignDataValues filter the result themselves.
        /// </summary>
        public async Task<List<EmployeeAdvancePay>> GetPayOnDemandEmployeeApplications()
        {
            return await SVAPayOnDemandTask.GetPayOnDemandEmployeeApplicationsByDivision()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// success runs whenever the call returns without throwing, whatever the returned tuple
        /// says. failed runs only on an exception, and null is then returned.
        /// </summary>
        public async Task<TupleOfBooleanAndString?> ApproveDeclinePayOnDemandApplications(List<int> enrollmentIds, bool approved, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndString? resp = null;
            try
            {
                resp = await SVAPayOnDemandTask
                    .ApproveDeclinePayOnDemandApplicationsDivision(enrollmentIds, approved)
                    .ConfigureAwait(false);
                success?.Invoke();
            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(ApproveDeclinePayOnDemandApplications), ex);
                failed?.Invoke();
            }
            return resp;
        }

        /// <summary>
        /// The same ids-plus-flag pattern applied to transactions; paidBy is passed through to the
        /// division task.
        /// </summary>
        public async Task<TupleOfBooleanAndString?> ApproveDeclinePayOnDemandTransactions(List<int> enrollmentIds, bool approved, int paidBy, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndString? resp = null;
            try
            {
                resp = await SVAPayOnDemandTask
                    .ApproveDeclinePayOnDemandTransactions(enrollmentIds, approved, paidBy)
                    .ConfigureAwait(false);
                success?.Invoke();

            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(ApproveDeclinePayOnDemandTransactions), ex);
                failed?.Invoke();
            }
            return resp;
        }

        /// <summary>
        /// Always goes through the division task, whatever the supervisor flag is.
        /// </summary>
        public async Task<EmployeeAdvancePayTransaction?> GetPayOnDemandTransactionByID(int id)
        {
            return await SVAPayOnDemandTask.GetPayOnDemandTransactionByID(id).ConfigureAwait(false);
        }

        /// <summary>
        /// Packs the direct-deposit id and the amount into one request object. success and failed
        /// follow the same exception-only rule as the approve methods.
        /// </summary>
        public async Task<TupleOfBooleanAndStringAndString?> AddPayOnDemandTx(int directDepositID, decimal requestedAmount, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndStringAndString? resp = null;

            var requestedParam = new EmployeeTransactionRequestParam
            {
                DirectDepositID = directDepositID,
                RequestedAmount = requestedAmount
            };

            try
            {
                resp = await EmployeePayOnDemandTask.AddPayOnDemandTransaction(requestedParam).ConfigureAwait(false);
                success?.Invoke();
            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(AddPayOnDemandTx), ex);
                failed?.Invoke();
            }
            return resp;
        }

        /// <summary>
        /// Sends the same request shape as AddPayOnDemandTx to the validation call, so a request
        /// can be checked before it is submitted.
        /// </summary>
        public async Task<TupleOfBooleanAndString?> ValidatePOD(int directDepositID, decimal requestedAmount, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndString? resp = null;

            var requestedParam = new EmployeeTransactionRequestParam
            {
                DirectDepositID = directDepositID,
                RequestedAmount = requestedAmount
            };

            try
            {
                resp = await EmployeePayOnDemandTask.ValidatePOD(requestedParam).ConfigureAwait(false);
                success?.Invoke();

            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(ValidatePOD), ex);
                failed?.Invoke();
            }
            return resp;
        }

        public async Task<TupleOfBooleanAndString?> CancelEmployeeTx(int txID, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndString? resp = null;
            try
            {
                // This await has no ConfigureAwait(false), so the callbacks resume on the captured
                // context when one exists.
                resp = await EmployeePayOnDemandTask.CancelPayOnDemandTransaction(txID);
                success?.Invoke();

            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(CancelEmployeeTx), ex);
                failed?.Invoke();
            }
            return resp;
        }

        /// <summary>
        /// Supervisors pass the auto-approve, paid-by, notify and supervisor values to the division
        /// call. The employee path ignores every argument except the two callbacks.
        /// </summary>
        public async Task<TupleOfBooleanAndString?> AcceptTC(bool autoApprove = false, int paidBy = (int)
            AdvancePayTransactionStatusChangedBy.SystemProcess,
            bool sendSV = false, Guid? supervisorId = null, Action? success = null, Action? failed = null)
        {
            TupleOfBooleanAndString? resp = null;

            try
            {
                if (_isSupervisor)
                {
                    resp = await SVAPayOnDemandTask.AgreeToTermsPayOnDemandDivision(autoApprove, paidBy, sendSV, supervisorId).ConfigureAwait(false);
                }
                else
                {
                    resp = await EmployeePayOnDemandTask.AcceptTermsPayOnDemandEmployee().ConfigureAwait(false);
                }

                success?.Invoke();
            }
            catch (Exception ex)
            {
                SaveException(nameof(PayOnDemandController) + "." + nameof(AcceptTC), ex);
                failed?.Invoke();
            }

            return resp;
        }

        /// <summary>
        /// Returns the message only for a failed tuple that carries text: (false, "Over limit")
        /// returns "Over limit", while (true, "x") or (false, "") returns null.
        /// </summary>
        public static string? CheckWarnLocPOD(TupleOfBooleanAndString? tuple)
        {
            if (tuple != null && tuple.Item1 == false && tuple.Item2.Length > 0)
            {
                return tuple.Item2;
            }

            return null;
        }

        /// <summary>
        /// Records an App Center event on each call. Transactions are returned newest first by
        /// DateOfRequest; null items sort through the null-safe key. A new empty list is returned
        /// when nothing is cached or when sorting throws.
        /// </summary>
        public  List<EmployeeAdvancePayTransaction> GetTransactionsSortedData()
        {
            try
            {
                TrackAppCenterEvent(nameof(PayOnDemandController), nameof(GetTransactionsSortedData));
                if (_payTransactions != null && _payTransactions.Any())
                {
                    return _payTransactions.OrderByDescending(x => x?.DateOfRequest).ToList();
                }
            }
            catch (Exception ex)
            {
                SaveAppCenterException(ex, nameof(PayOnDemandController), "");
            }

            return new List<EmployeeAdvancePayTransaction>();
        }

        /// <summary>
        /// Despite its name, this returns the cached list in its stored order and may return null.
        /// </summary>
        public List<EmployeeAdvancePay>? GetEnrollmentsSortedData()
        {
            return _enrollments;
        }

        /// <summary>
        /// Requires LastPayPeriodEnd to have a value whenever EmployeeRequest exists. The date is
        /// shown in device-local time as MM/dd/yyyy, and an empty string is returned while no
        /// request is loaded.
        /// </summary>
        public string EmLastPayDate() => _podObject.EmployeeRequest != null
            ? _podObject.EmployeeRequest.LastPayPeriodEnd!.Value.ToLocalTime().Date.ToString("MM/dd/yyyy")
            : "";

        /// <summary>
        /// Always formats as en-US currency, so 1234.5 shows as "$1,234.50" and the no-data case
        /// shows "$0.00".
        /// </summary>
        public string EmUnpaidWages() => _podObject.EmployeeRequest != null
            ? EmUnpaidWageDecimal().ToString("C", CultureInfo.CreateSpecificCulture("en-US"))
            : default(decimal).ToString("C", CultureInfo.CreateSpecificCulture("en-US"));

        /// <summary>
        /// Each Em*Decimal method returns zero until AssignDataValues has loaded the employee
        /// request.
        /// </summary>
        public decimal EmUnpaidWageDecimal() => _podObject.EmployeeRequest != null
                ? _podObject.EmployeeRequest.TotalUnPaidWages
                : default(decimal);

        public string EmAvailable() => _podObject.EmployeeRequest != null
                ? EmAvailableDecimal().ToString("C", CultureInfo.CreateSpecificCulture("en-US"))
                : default(decimal).ToString("C", CultureInfo.CreateSpecificCulture("en-US"));

        public decimal EmAvailableDecimal() => _podObject.EmployeeRequest != null
                ? _podObject.EmployeeRequest.AvalibleBalance
                : default(decimal);
        public string EmLimit() => _podObject.EmployeeRequest != null
                ? _podObject.EmployeeRequest.TransactionLimit.ToString("C", CultureInfo.CreateSpecificCulture("en-US"))
                : default(decimal).ToString("C", CultureInfo.CreateSpecificCulture("en-US"));

        /// <summary>
        /// The largest amount that can be requested is the smaller of the per-transaction limit and
        /// the available balance; a limit of 200 with 150.75 available shows "$150.75".
        /// </summary>
        public string EmMax() => _podObject.EmployeeRequest != null
                ? Math.Min(_podObject.EmployeeRequest.TransactionLimit, _podObject.EmployeeRequest.AvalibleBalance)
                    .ToString("C", CultureInfo.CreateSpecificCulture("en-US"))
                : default(decimal).ToString("C", CultureInfo.CreateSpecificCulture("en-US"));

        /// <summary>
        /// Pushes the model to the view again without refetching anything.
        /// </summary>
        public void SetupValues()
        {
            _payOnDemandInterface?.SetupValues(_podObject);
        }

        /// <summary>
        /// Runs entirely on a pool thread, so the view's SetupValues and DataFetchError are called
        /// off the UI thread.
        /// </summary>
        public void AssignDataValues()
        {
            ThreadPool.QueueUserWorkItem(async o =>
            {
                try
                {
                    var dataFromStatus = await GetApplicationStatus().ConfigureAwait(false);
                    _podObject.Status = dataFromStatus.Item1;
                    _podObject.DateApplied = dataFromStatus.Item2;
                    _podObject.AgreedTerms = dataFromStatus.Item3;

                    // Only an approved application loads transactions and other data; any other
                    // status goes straight to the view with just the status fields set.
                    if(_podObject.Status == (int)PayOnDemandEmployeeStatus.Approved)
                    {
                        // This queues a separate fill of the transaction cache that runs alongside
                        // the direct fetch into the model on the next line.
                        LoadPayTransactions();

                        _podObject.Transactions = await GetPayOnDemandTx().ConfigureAwait(false);
                        _podObject.NotifyUsers = await GetNotifiedUsers().ConfigureAwait(false);

                        if (_isSupervisor)
                        {
                            LoadEnrollments(false, true);
                            var enrolls = await GetPayOnDemandEmployeeApplications().ConfigureAwait(false);
                            _podObject.Enrollments = enrolls.FindAll(x => x.Status == (int)AdvanceEmployeeStatus.PendingApproval);

                            // History is taken from the unfiltered list before the next line
                            // narrows Transactions to Pending and Requested; reversing the two
                            // lines would leave the history empty.
                            _podObject.TransactionHistory = _podObject.Transactions.FindAll(x => x.Status != (int)AdvancePayTransactionStatus.Pending && x.Status != (int)AdvancePayTransactionStatus.Requested);
                            _podObject.Transactions = _podObject.Transactions.FindAll(x => x.Status == (int)AdvancePayTransactionStatus.Pending || x.Status == (int)AdvancePayTransactionStatus.Requested);
                        }
                        else
                        {
                            // Employees get their request limits and balances here, which the Em*
                            // helpers read.
                            _podObject.EmployeeRequest = await GetEmployeeRequestMetaData().ConfigureAwait(false);
                            _podObject.ActivePayOnDemand = await GetActivePayOnDemandEmployee().ConfigureAwait(false);
                        }    
                    }

                    _payOnDemandInterface?.SetupValues(_podObject);
                }
                catch (Exception ex)
                {
                    SaveException(_logStringClass, ex);
                    // Passing AssignDataValues as the callback lets the view retry the whole load
                    // from the start.
                    _payOnDemandInterface?.DataFetchError(CommonStrings.Error, BenefitsStrings.Benefits_ErrorMessage, AssignDataValues);
                }
            });
        }

        /// <summary>
        /// One timeline row; Status marks the step. Rows for Pending, Processing and OnHold leave
        /// StatusText unset.
        /// </summary>
        public class StatusDetail
        {
            public AdvancePayTransactionStatus Status { get; set; }
            public string StatusText { get; set; }
            public string StatusDetails { get; set; }
        }
    }
}
