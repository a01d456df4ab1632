/*
 * Plain data classes for time clock schedules and the requests made against them (request type 1,
 * open shift, cover and trade), plus three list wrappers that pair a batch of one request kind
 * with two lists of schedules. Every class derives from Java.Lang.Object, so its instances can be
 * handed to Android Java APIs that expect Java objects. The classes hold only auto-properties,
 * with no logic or validation, so any rule about which values go together is kept by the code that
 * fills them. Each request class links back to its schedule through TimeClockScheduleID.
 */
using System;
using System.Collections.Generic;

using Java.Lang;
using ZalroTro.Mobile.Android.UI.Tools;
using static Android.Provider.ContactsContract.CommonDataKinds;

namespace ZalroTro.Mobile.Android.UI.JavaModels
{
    /// <summary>
    /// One scheduled shift. The nullable ints (employee, job, task, the five cost centers and the
    /// policy and profile IDs) can each be unset, while TimeClockScheduleID, ScheduleType and
    /// DivisionID always hold a number, 0 by default.
    /// </summary>
    public class TimeClockSchedule : Java.Lang.Object
    {
        public int TimeClockScheduleID { get; set; }
        public int? EmployeeID { get; set; }
        /// <summary>
        /// StartTime and EndTime are DateTimeOffset, so each keeps its own UTC offset, and
        /// comparisons between them are made on the UTC instant.
        /// </summary>
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
        public int ScheduleType { get; set; }
        public int? JobID { get; set; }
        public int? TaskID { get; set; }
        public int? CostCenter1ID { get; set; }
        public int? CostCenter2ID { get; set; }
        public int? CostCenter3ID { get; set; }
        public int? CostCenter4ID { get; set; }
        public int? CostCenter5ID { get; set; }
        public decimal? TempRate { get; set; }
        public int? TempRateCodeID { get; set; }
        public int? TimeClockSchedulePolicyID { get; set; }
        public string Notes { get; set; }
        public int? TimeClockProfileID { get; set; }
        public int? TimeClockAbsencePolicyID { get; set; }
        public bool IsStrictScheduleEarly { get; set; }
        public bool IsStrictScheduleLate { get; set; }
        public bool StrictInOnClock { get; set; }
        public DateTimeOffset ModifiedOn { get; set; }
        /// <summary>
        /// Published, AllowTrade and AllowCover are bool?, so null is a third state distinct from
        /// false and must be handled separately when read.
        /// </summary>
        public bool? Published { get; set; }
        public string ColorCode { get; set; }
        public int DivisionID { get; set; }

        /// <summary>
        /// The four notification times are nullable, and null means no time is set for that
        /// notification.
        /// </summary>
        public DateTimeOffset? StartTimeNotification { get; set; }

        public DateTimeOffset? EndTimeNotification { get; set; }

        public DateTimeOffset? ClockNotificationTime { get; set; }

        public DateTimeOffset? PublishNotificationTime { get; set; }
        public bool? AllowTrade { get; set; }
        public bool? AllowCover { get; set; }
        /// <summary>
        /// None of the list properties has an initializer, so each stays null until assigned and
        /// must be checked before it is enumerated.
        /// </summary>
        public List<TimeClockScheduleRequest1> TimeClockScheduleRequest1s { get; set; }
        public List<TimeClockScheduleOpenShiftRequest> TimeClockScheduleOpenShiftRequests { get; set; }
        public List<TimeClockScheduleCoverRequest> TimeClockScheduleCoverRequests { get; set; }
        public List<TimeClockScheduleTradeRequest> TimeClockScheduleTradeRequests { get; set; }
        /// <summary>
        /// TimeClockScheduleTradeRequests and TimeClockScheduleTradeRequests1 share the same
        /// element type, so only the property a caller fills tells the two lists apart.
        /// </summary>
        public List<TimeClockScheduleTradeRequest> TimeClockScheduleTradeRequests1 { get; set; }
    }

    /// <summary>
    /// Request of a kind given by the RequestType integer. Unlike TimeClockScheduleTradeRequest,
    /// its trade target schedule and its employee IDs are nullable, and so is RequestTimeStamp.
    /// </summary>
    public class TimeClockScheduleRequest1 : Java.Lang.Object
    {
        public int TimeClockScheduleRequestID { get; set; }
        public int TimeClockScheduleID { get; set; }
        public int RequestType { get; set; }
        public int Status { get; set; }
        public DateTimeOffset ModifiedOn { get; set; }
        public Guid? ApprovedBySupervisorID { get; set; }
        public int? TradeWithTimeClockScheduleID { get; set; }

        public int? SubmittedEmployeeID { get; set; }

        public int? DestinationEmployeeID { get; set; }
        public string Notes { get; set; }

        public DateTimeOffset? RequestTimeStamp { get; set; }
        public DateTimeOffset? ApprovedTimeStamp { get; set; }
        public DateTimeOffset? PendingTimeStamp { get; set; }
    }

    public class TimeClockScheduleOpenShiftRequest : Java.Lang.Object
    {
        /// <summary>
        /// Open shift request made by one employee. EmployeeID and RequestTimeStamp are
        /// non-nullable here, so both default to 0 and DateTimeOffset.MinValue when not set.
        /// </summary>
        public int TimeClockScheduleOpenShiftRequestID { get; set; }
        public int TimeClockScheduleID { get; set; }
        public int Status { get; set; }
        public DateTimeOffset ModifiedOn { get; set; }
        public Guid? ApprovedBySupervisorID { get; set; }
        public int EmployeeID { get; set; }
        public string Notes { get; set; }
        public DateTimeOffset RequestTimeStamp { get; set; }
        public DateTimeOffset? ApprovedTimeStamp { get; set; }
        public DateTimeOffset? PendingTimeStamp { get; set; }
    }

    public class TimeClockScheduleCoverRequest : Java.Lang.Object
    {
        public int TimeClockScheduleCoverRequestID { get; set; }
        public int TimeClockScheduleID { get; set; }
        public int Status { get; set; }
        public DateTimeOffset ModifiedOn { get; set; }
        public Guid? ApprovedBySupervisorID { get; set; }
        public int EmployeeID { get; set; }
        public string Notes { get; set; }
        public DateTimeOffset RequestTimeStamp { get; set; }
        public DateTimeOffset? ApprovedTimeStamp { get; set; }
        public DateTimeOffset? PendingTimeStamp { get; set; }
        /// <summary>
        /// RequesterEmployeeID is kept alongside EmployeeID, so the employee who asks and the
        /// employee named on the cover can be different people.
        /// </summary>
        public int RequesterEmployeeID { get; set; }
    }

    public class TimeClockScheduleTradeRequest : Java.Lang.Object
    {
        public int TimeClockScheduleTradeRequestID { get; set; }
        public int TimeClockScheduleID { get; set; }
        public int Status { get; set; }
        public DateTimeOffset ModifiedOn { get; set; }
        public Guid? ApprovedBySupervisorID { get; set; }
        /// <summary>
        /// TradeWithTimeClockScheduleID and TradeWithEmployeeID are non-nullable, so a trade
        /// request always names both the other schedule and the other employee, with 0 as the
        /// default when not set.
        /// </summary>
        public int TradeWithTimeClockScheduleID { get; set; }
        public string Notes { get; set; }
        public DateTimeOffset RequestTimeStamp { get; set; }
        public DateTimeOffset? ApprovedTimeStamp { get; set; }
        public DateTimeOffset? PendingTimeStamp { get; set; }
        public int RequesterEmployeeID { get; set; }
        public int TradeWithEmployeeID { get; set; }
    }

    /// <summary>
    /// The three ContinuerListOf classes share one shape: a ContId string, the Items of one request
    /// kind, and two schedule lists, Scheds and OtherScheds, all null until assigned.
    /// </summary>
    public class ContinuerListOfTimeClockScheduleCoverRequest : Java.Lang.Object
    {
        public string ContId { get; set; }
        public List<TimeClockScheduleCoverRequest> Items { get; set; }
        public List<TimeClockSchedule> Scheds { get; set; }
        public List<TimeClockSchedule> OtherScheds { get; set; }
    }
    public class ContinuerListOfTimeClockScheduleTradeRequest : Java.Lang.Object
    {
        public string ContId { get; set; }
        public List<TimeClockScheduleTradeRequest> Items { get; set; }
        public List<TimeClockSchedule> Scheds { get; set; }
        public List<TimeClockSchedule> OtherScheds { get; set; }
    }
    public class ContinuerListOfTimeClockScheduleOpenShiftRequest : Java.Lang.Object
    {
        public string ContId { get; set; }
        public List<TimeClockScheduleOpenShiftRequest> Items { get; set; }
        public List<TimeClockSchedule> Scheds { get; set; }
        public List<TimeClockSchedule> OtherScheds { get; set; }
    }
}
