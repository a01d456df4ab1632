/*
 * Converts time-clock schedules and their open-shift, cover and trade requests between the
 * SwagProxy API types and the JavaModels types, copying field by field into newly built objects.
 * Schedule converters call the per-request list converters for each nested request list and pass
 * null lists through unchanged. The three ContinuerList overloads in turn call the request and
 * schedule-list converters. Inbound (Swagger to Java) covers single schedules, schedule lists, all
 * three request kinds and the three continuer types; outbound covers single schedules and the
 * three request lists. Every method is static and no state is kept between calls.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.JavaModels;
using Java.Lang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ContinuerListOfTimeClockScheduleCoverRequest = ZalroTro.Mobile.Android.UI.JavaModels.ContinuerListOfTimeClockScheduleCoverRequest;
using ContinuerListOfTimeClockScheduleOpenShiftRequest = ZalroTro.Mobile.Android.UI.JavaModels.ContinuerListOfTimeClockScheduleOpenShiftRequest;
using ContinuerListOfTimeClockScheduleTradeRequest = ZalroTro.Mobile.Android.UI.JavaModels.ContinuerListOfTimeClockScheduleTradeRequest;
using SwaggersAlias = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    /// <summary>
    /// Derives from Java.Lang.Object but has only static members, so it is used through its
    /// methods, not through instances.
    /// </summary>
    public class SvRequestAdapterHelper : Java.Lang.Object
    {
        /// <summary>
        /// Copies each scalar field straight across and rebuilds the four nested request lists
        /// through the matching SwaggerToJava list converter; a null list stays null, and an empty
        /// list becomes a new empty list. The argument must be non-null. A field added to the
        /// schedule types has to be added here, in TCSSJavaToSwagger and in the inline copy inside
        /// TCSListSwaggerToJava, or the conversion paths will disagree.
        /// </summary>
        public static TimeClockSchedule TCSSwaggerToJava(SwaggersAlias.TimeClockSchedule swaggerTCS)
        {
            var javaTCS = new TimeClockSchedule();
            javaTCS.TimeClockScheduleID = swaggerTCS.TimeClockScheduleID;
            javaTCS.EmployeeID = swaggerTCS.EmployeeID;
            javaTCS.StartTime = swaggerTCS.StartTime;
            javaTCS.EndTime = swaggerTCS.EndTime;
            javaTCS.ScheduleType = swaggerTCS.ScheduleType;
            javaTCS.JobID = swaggerTCS.JobID;
            javaTCS.TaskID = swaggerTCS.TaskID;
            javaTCS.CostCenter1ID = swaggerTCS.CostCenter1ID;
            javaTCS.CostCenter2ID = swaggerTCS.CostCenter2ID;
            javaTCS.CostCenter3ID = swaggerTCS.CostCenter3ID;
            javaTCS.CostCenter4ID = swaggerTCS.CostCenter4ID;
            javaTCS.CostCenter5ID = swaggerTCS.CostCenter5ID;
            javaTCS.TempRate = swaggerTCS.TempRate;
            javaTCS.TempRateCodeID = swaggerTCS.TempRateCodeID;
            javaTCS.TimeClockSchedulePolicyID = swaggerTCS.TimeClockSchedulePolicyID;
            javaTCS.Notes = swaggerTCS.Notes;
            javaTCS.TimeClockProfileID = swaggerTCS.TimeClockProfileID;
            javaTCS.TimeClockAbsencePolicyID = swaggerTCS.TimeClockAbsencePolicyID;
            javaTCS.IsStrictScheduleEarly = swaggerTCS.IsStrictScheduleEarly;
            javaTCS.IsStrictScheduleLate = swaggerTCS.IsStrictScheduleLate;
            javaTCS.StrictInOnClock = swaggerTCS.StrictInOnClock;
            javaTCS.ModifiedOn = swaggerTCS.ModifiedOn;
            javaTCS.Published = swaggerTCS.Published;
            javaTCS.ColorCode = swaggerTCS.ColorCode;
            javaTCS.DivisionID = swaggerTCS.DivisionID;
            javaTCS.StartTimeNotification = swaggerTCS.StartTimeNotification;
            javaTCS.EndTimeNotification = swaggerTCS.EndTimeNotification;
            javaTCS.ClockNotificationTime = swaggerTCS.ClockNotificationTime;
            javaTCS.PublishNotificationTime = swaggerTCS.PublishNotificationTime;
            javaTCS.AllowTrade = swaggerTCS.AllowTrade;
            javaTCS.AllowCover = swaggerTCS.AllowCover;
            // The null check is needed because the list converters run foreach on their argument
            // and would throw on null. For example, a schedule with no open-shift requests (null)
            // and two cover requests yields a null open-shift list and a two-item cover list.
            javaTCS.TimeClockScheduleOpenShiftRequests = swaggerTCS.TimeClockScheduleOpenShiftRequests == null ? null : OpenShiftRequestSwaggerToJava(swaggerTCS.TimeClockScheduleOpenShiftRequests);
            javaTCS.TimeClockScheduleCoverRequests = swaggerTCS.TimeClockScheduleCoverRequests == null ? null : CoverRequestSwaggerToJava(swaggerTCS.TimeClockScheduleCoverRequests);
            // Both trade-request lists go through the same TradeRequestSwaggerToJava converter,
            // each into its own field of the same name.
            javaTCS.TimeClockScheduleTradeRequests1 = swaggerTCS.TimeClockScheduleTradeRequests1 == null ? null : TradeRequestSwaggerToJava(swaggerTCS.TimeClockScheduleTradeRequests1);
            javaTCS.TimeClockScheduleTradeRequests = swaggerTCS.TimeClockScheduleTradeRequests == null ? null : TradeRequestSwaggerToJava(swaggerTCS.TimeClockScheduleTradeRequests);
            return javaTCS;
        }

        /// <summary>
        /// Reverse of TCSSwaggerToJava. It copies the same fields, but Java-side timestamps are
        /// reduced to DateTime values for the proxy, and nested request lists go through the
        /// JavaToSwagger list converters, with null staying null.
        /// </summary>
        public static SwaggersAlias.TimeClockSchedule TCSSJavaToSwagger(TimeClockSchedule javaTCS)
        {
            var swaggerTCS = new SwaggersAlias.TimeClockSchedule();
            swaggerTCS.TimeClockScheduleID = javaTCS.TimeClockScheduleID;
            swaggerTCS.EmployeeID = javaTCS.EmployeeID;
            // StartTime and EndTime are read with .DateTime and no null check, so they must hold a
            // value. Taking .DateTime keeps the clock time and drops any offset.
            swaggerTCS.StartTime = javaTCS.StartTime.DateTime;
            swaggerTCS.EndTime = javaTCS.EndTime.DateTime;
            swaggerTCS.ScheduleType = javaTCS.ScheduleType;
            swaggerTCS.JobID = javaTCS.JobID;
            swaggerTCS.TaskID = javaTCS.TaskID;
            swaggerTCS.CostCenter1ID = javaTCS.CostCenter1ID;
            swaggerTCS.CostCenter2ID = javaTCS.CostCenter2ID;
            swaggerTCS.CostCenter3ID = javaTCS.CostCenter3ID;
            swaggerTCS.CostCenter4ID = javaTCS.CostCenter4ID;
            swaggerTCS.CostCenter5ID = javaTCS.CostCenter5ID;
            swaggerTCS.TempRate = javaTCS.TempRate;
            swaggerTCS.TempRateCodeID = javaTCS.TempRateCodeID;
            swaggerTCS.TimeClockSchedulePolicyID = javaTCS.TimeClockSchedulePolicyID;
            swaggerTCS.Notes = javaTCS.Notes;
            swaggerTCS.TimeClockProfileID = javaTCS.TimeClockProfileID;
            swaggerTCS.TimeClockAbsencePolicyID = javaTCS.TimeClockAbsencePolicyID;
            swaggerTCS.IsStrictScheduleEarly = javaTCS.IsStrictScheduleEarly;
            swaggerTCS.IsStrictScheduleLate = javaTCS.IsStrictScheduleLate;
            swaggerTCS.StrictInOnClock = javaTCS.StrictInOnClock;
            // ModifiedOn follows the same rule as StartTime and EndTime: it must be set, and only
            // its clock time is sent.
            swaggerTCS.ModifiedOn = javaTCS.ModifiedOn.DateTime;
            swaggerTCS.Published = javaTCS.Published;
            swaggerTCS.ColorCode = javaTCS.ColorCode;
            swaggerTCS.DivisionID = javaTCS.DivisionID;
            // The four notification times use ?., so an unset Java value becomes null in the proxy
            // instead of throwing.
            swaggerTCS.StartTimeNotification = javaTCS.StartTimeNotification?.DateTime;
            swaggerTCS.EndTimeNotification = javaTCS.EndTimeNotification?.DateTime;
            swaggerTCS.ClockNotificationTime = javaTCS.ClockNotificationTime?.DateTime;
            swaggerTCS.PublishNotificationTime = javaTCS.PublishNotificationTime?.DateTime;
            swaggerTCS.AllowTrade = javaTCS.AllowTrade;
            swaggerTCS.AllowCover = javaTCS.AllowCover;
            // The JavaToSwagger list converters also iterate with foreach, so this check turns an
            // absent Java list into a null proxy list instead of an exception.
            swaggerTCS.TimeClockScheduleOpenShiftRequests = javaTCS.TimeClockScheduleOpenShiftRequests == null ? null : OpenShiftRequestJavaToSwagger(javaTCS.TimeClockScheduleOpenShiftRequests);
            swaggerTCS.TimeClockScheduleCoverRequests = javaTCS.TimeClockScheduleCoverRequests == null ? null : CoverRequestJavaToSwagger(javaTCS.TimeClockScheduleCoverRequests);
            swaggerTCS.TimeClockScheduleTradeRequests1 = javaTCS.TimeClockScheduleTradeRequests1 == null ? null : TradeRequestJavaToSwagger(javaTCS.TimeClockScheduleTradeRequests1);
            swaggerTCS.TimeClockScheduleTradeRequests = javaTCS.TimeClockScheduleTradeRequests == null ? null : TradeRequestJavaToSwagger(javaTCS.TimeClockScheduleTradeRequests);
            return swaggerTCS;
        }

        /// <summary>
        /// Builds one Java schedule per proxy schedule, in input order. The same field mapping as
        /// TCSSwaggerToJava is written out inline here rather than calling it, so a change to
        /// either mapping needs the same change in the other. An empty input gives an empty list;
        /// the input list itself must be non-null.
        /// </summary>
        public static List<TimeClockSchedule> TCSListSwaggerToJava(List<SwaggersAlias.TimeClockSchedule> swaggerTCS)
        {
            var javaReqs = new List<TimeClockSchedule>();

            foreach (var swaggerTCSItem in swaggerTCS)
            {
                var javaTCS = new TimeClockSchedule();
                javaTCS.TimeClockScheduleID = swaggerTCSItem.TimeClockScheduleID;
                javaTCS.EmployeeID = swaggerTCSItem.EmployeeID;
                javaTCS.StartTime = swaggerTCSItem.StartTime;
                javaTCS.EndTime = swaggerTCSItem.EndTime;
                javaTCS.ScheduleType = swaggerTCSItem.ScheduleType;
                javaTCS.JobID = swaggerTCSItem.JobID;
                javaTCS.TaskID = swaggerTCSItem.TaskID;
                javaTCS.CostCenter1ID = swaggerTCSItem.CostCenter1ID;
                javaTCS.CostCenter2ID = swaggerTCSItem.CostCenter2ID;
                javaTCS.CostCenter3ID = swaggerTCSItem.CostCenter3ID;
                javaTCS.CostCenter4ID = swaggerTCSItem.CostCenter4ID;
                javaTCS.CostCenter5ID = swaggerTCSItem.CostCenter5ID;
                javaTCS.TempRate = swaggerTCSItem.TempRate;
                javaTCS.TempRateCodeID = swaggerTCSItem.TempRateCodeID;
                javaTCS.TimeClockSchedulePolicyID = swaggerTCSItem.TimeClockSchedulePolicyID;
                javaTCS.Notes = swaggerTCSItem.Notes;
                javaTCS.TimeClockProfileID = swaggerTCSItem.TimeClockProfileID;
                javaTCS.TimeClockAbsencePolicyID = swaggerTCSItem.TimeClockAbsencePolicyID;
                javaTCS.IsStrictScheduleEarly = swaggerTCSItem.IsStrictScheduleEarly;
                javaTCS.IsStrictScheduleLate = swaggerTCSItem.IsStrictScheduleLate;
                javaTCS.StrictInOnClock = swaggerTCSItem.StrictInOnClock;
                javaTCS.ModifiedOn = swaggerTCSItem.ModifiedOn;
                javaTCS.Published = swaggerTCSItem.Published;
                javaTCS.ColorCode = swaggerTCSItem.ColorCode;
                javaTCS.DivisionID = swaggerTCSItem.DivisionID;
                javaTCS.StartTimeNotification = swaggerTCSItem.StartTimeNotification;
                javaTCS.EndTimeNotification = swaggerTCSItem.EndTimeNotification;
                javaTCS.ClockNotificationTime = swaggerTCSItem.ClockNotificationTime;
                javaTCS.PublishNotificationTime = swaggerTCSItem.PublishNotificationTime;
                javaTCS.AllowTrade = swaggerTCSItem.AllowTrade;
                javaTCS.AllowCover = swaggerTCSItem.AllowCover;
                // Nested request lists follow the same null rule as in TCSSwaggerToJava.
                javaTCS.TimeClockScheduleOpenShiftRequests = swaggerTCSItem.TimeClockScheduleOpenShiftRequests == null ? null : OpenShiftRequestSwaggerToJava(swaggerTCSItem.TimeClockScheduleOpenShiftRequests);
                javaTCS.TimeClockScheduleCoverRequests = swaggerTCSItem.TimeClockScheduleCoverRequests == null ? null : CoverRequestSwaggerToJava(swaggerTCSItem.TimeClockScheduleCoverRequests);
                javaTCS.TimeClockScheduleTradeRequests1 = swaggerTCSItem.TimeClockScheduleTradeRequests1 == null ? null : TradeRequestSwaggerToJava(swaggerTCSItem.TimeClockScheduleTradeRequests1);
                javaTCS.TimeClockScheduleTradeRequests = swaggerTCSItem.TimeClockScheduleTradeRequests == null ? null : TradeRequestSwaggerToJava(swaggerTCSItem.TimeClockScheduleTradeRequests);

                // Items are appended in input order, so index i of the result corresponds to index
                // i of the input.
                javaReqs.Add(javaTCS);
            }

            return javaReqs;
        }

        /// <summary>
        /// Maps each proxy open-shift request to a new Java one in input order, copying all ten
        /// fields as they are. The result has the same count as the input; for example, three
        /// requests in gives three out. The input must be non-null because foreach runs on it
        /// directly, and the callers in this class check for null before calling.
        /// </summary>
        public static List<TimeClockScheduleOpenShiftRequest> OpenShiftRequestSwaggerToJava(List<SwaggersAlias.TimeClockScheduleOpenShiftRequest> swaggerOpenShift)
        {
            var javaOSR = new List<TimeClockScheduleOpenShiftRequest>();

            foreach (var swaggerOSR in swaggerOpenShift)
            {
                var javaReq = new TimeClockScheduleOpenShiftRequest();

                javaReq.TimeClockScheduleOpenShiftRequestID = swaggerOSR.TimeClockScheduleOpenShiftRequestID;
                javaReq.TimeClockScheduleID = swaggerOSR.TimeClockScheduleID;
                javaReq.Status = swaggerOSR.Status;
                javaReq.ModifiedOn = swaggerOSR.ModifiedOn;
                javaReq.ApprovedBySupervisorID = swaggerOSR.ApprovedBySupervisorID;
                javaReq.EmployeeID = swaggerOSR.EmployeeID;
                javaReq.Notes = swaggerOSR.Notes;
                javaReq.RequestTimeStamp = swaggerOSR.RequestTimeStamp;
                javaReq.ApprovedTimeStamp = swaggerOSR.ApprovedTimeStamp;
                javaReq.PendingTimeStamp = swaggerOSR.PendingTimeStamp;

                javaOSR.Add(javaReq);
            }

            return javaOSR;
        }

        /// <summary>
        /// Outbound counterpart of OpenShiftRequestSwaggerToJava, building one proxy request per
        /// Java request in the same order.
        /// </summary>
        public static List<SwaggersAlias.TimeClockScheduleOpenShiftRequest> OpenShiftRequestJavaToSwagger(List<TimeClockScheduleOpenShiftRequest> javaOpenShift)
        {
            var swagOSR = new List<SwaggersAlias.TimeClockScheduleOpenShiftRequest>();

            foreach (var javaOSR in javaOpenShift)
            {
                var swagReq = new SwaggersAlias.TimeClockScheduleOpenShiftRequest();

                swagReq.TimeClockScheduleOpenShiftRequestID = javaOSR.TimeClockScheduleOpenShiftRequestID;
                swagReq.TimeClockScheduleID = javaOSR.TimeClockScheduleID;
                swagReq.Status = javaOSR.Status;
                // ModifiedOn and RequestTimeStamp are read with .DateTime and no null check, so
                // each Java request must have them set. ApprovedTimeStamp and PendingTimeStamp may
                // be unset, and then they go across as null.
                swagReq.ModifiedOn = javaOSR.ModifiedOn.DateTime;
                swagReq.ApprovedBySupervisorID = javaOSR.ApprovedBySupervisorID;
                swagReq.EmployeeID = javaOSR.EmployeeID;
                swagReq.Notes = javaOSR.Notes;
                swagReq.RequestTimeStamp = javaOSR.RequestTimeStamp.DateTime;
                swagReq.ApprovedTimeStamp = javaOSR.ApprovedTimeStamp?.DateTime;
                swagReq.PendingTimeStamp = javaOSR.PendingTimeStamp?.DateTime;

                swagOSR.Add(swagReq);
            }

            return swagOSR;
        }

        /// <summary>
        /// Copies each proxy cover request into a new Java one, in input order. Besides the fields
        /// shared with open-shift requests, it also carries RequesterEmployeeID. Callers here pass
        /// the list only after checking it for null.
        /// </summary>
        public static List<TimeClockScheduleCoverRequest> CoverRequestSwaggerToJava(List<SwaggersAlias.TimeClockScheduleCoverRequest> swaggerCover)
        {
            var javaCover = new List<TimeClockScheduleCoverRequest>();

            foreach (var swaggerReq in swaggerCover)
            {
                var javaReq = new TimeClockScheduleCoverRequest();

                javaReq.TimeClockScheduleCoverRequestID = swaggerReq.TimeClockScheduleCoverRequestID;
                javaReq.TimeClockScheduleID = swaggerReq.TimeClockScheduleID;
                javaReq.Status = swaggerReq.Status;
                javaReq.ModifiedOn = swaggerReq.ModifiedOn;
                javaReq.ApprovedBySupervisorID = swaggerReq.ApprovedBySupervisorID;
                javaReq.EmployeeID = swaggerReq.EmployeeID;
                javaReq.Notes = swaggerReq.Notes;
                javaReq.RequestTimeStamp = swaggerReq.RequestTimeStamp;
                javaReq.ApprovedTimeStamp = swaggerReq.ApprovedTimeStamp;
                javaReq.PendingTimeStamp = swaggerReq.PendingTimeStamp;
                javaReq.RequesterEmployeeID = swaggerReq.RequesterEmployeeID;

                javaCover.Add(javaReq);
            }

            return javaCover;
        }

        /// <summary>
        /// Copies each proxy trade request into a new Java one, in input order. No EmployeeID is
        /// copied; instead the request carries RequesterEmployeeID along with
        /// TradeWithTimeClockScheduleID and TradeWithEmployeeID. This converter serves both trade
        /// lists of a schedule.
        /// </summary>
        public static List<TimeClockScheduleTradeRequest> TradeRequestSwaggerToJava(List<SwaggersAlias.TimeClockScheduleTradeRequest> swaggerTrade)
        {
            var javaTrade = new List<TimeClockScheduleTradeRequest>();

            foreach (var swaggerReq in swaggerTrade)
            {
                var javaReq = new TimeClockScheduleTradeRequest();

                javaReq.TimeClockScheduleTradeRequestID = swaggerReq.TimeClockScheduleTradeRequestID;
                javaReq.TimeClockScheduleID = swaggerReq.TimeClockScheduleID;
                javaReq.Status = swaggerReq.Status;
                javaReq.ModifiedOn = swaggerReq.ModifiedOn;
                javaReq.ApprovedBySupervisorID = swaggerReq.ApprovedBySupervisorID;
                javaReq.TradeWithTimeClockScheduleID = swaggerReq.TradeWithTimeClockScheduleID;
                javaReq.Notes = swaggerReq.Notes;
                javaReq.RequestTimeStamp = swaggerReq.RequestTimeStamp;
                javaReq.ApprovedTimeStamp = swaggerReq.ApprovedTimeStamp;
                javaReq.PendingTimeStamp = swaggerReq.PendingTimeStamp;
                javaReq.RequesterEmployeeID = swaggerReq.RequesterEmployeeID;
                javaReq.TradeWithEmployeeID = swaggerReq.TradeWithEmployeeID;

                javaTrade.Add(javaReq);
            }

            return javaTrade;
        }

        /// <summary>
        /// Outbound counterpart of CoverRequestSwaggerToJava, with the same timestamp rule as
        /// OpenShiftRequestJavaToSwagger. ModifiedOn and RequestTimeStamp must be set, while
        /// ApprovedTimeStamp and PendingTimeStamp may be absent and then become null.
        /// </summary>
        public static List<SwaggersAlias.TimeClockScheduleCoverRequest> CoverRequestJavaToSwagger(List<TimeClockScheduleCoverRequest> javaCover)
        {
            var swagCover = new List<SwaggersAlias.TimeClockScheduleCoverRequest>();

            foreach (var javaReq in javaCover)
            {
                var swagReq = new SwaggersAlias.TimeClockScheduleCoverRequest();

                swagReq.TimeClockScheduleCoverRequestID = javaReq.TimeClockScheduleCoverRequestID;
                swagReq.TimeClockScheduleID = javaReq.TimeClockScheduleID;
                swagReq.Status = javaReq.Status;
                swagReq.ModifiedOn = javaReq.ModifiedOn.DateTime;
                swagReq.ApprovedBySupervisorID = javaReq.ApprovedBySupervisorID;
                swagReq.EmployeeID = javaReq.EmployeeID;
                swagReq.Notes = javaReq.Notes;
                swagReq.RequestTimeStamp = javaReq.RequestTimeStamp.DateTime;
                swagReq.ApprovedTimeStamp = javaReq.ApprovedTimeStamp?.DateTime;
                swagReq.PendingTimeStamp = javaReq.PendingTimeStamp?.DateTime;
                swagReq.RequesterEmployeeID = javaReq.RequesterEmployeeID;

                swagCover.Add(swagReq);
            }

            return swagCover;
        }

        /// <summary>
        /// Outbound counterpart of TradeRequestSwaggerToJava. Its timestamps are assigned directly,
        /// with no .DateTime step, so these lines compile only while the Java and proxy trade types
        /// hold their timestamps in mutually assignable types. Changing the timestamp type on
        /// either side means revisiting these assignments.
        /// </summary>
        public static List<SwaggersAlias.TimeClockScheduleTradeRequest> TradeRequestJavaToSwagger(List<TimeClockScheduleTradeRequest> javaTrade)
        {
            var swagTrade = new List<SwaggersAlias.TimeClockScheduleTradeRequest>();

            foreach (var javaReq in javaTrade)
            {
                var swagReq = new SwaggersAlias.TimeClockScheduleTradeRequest();

                swagReq.TimeClockScheduleTradeRequestID = javaReq.TimeClockScheduleTradeRequestID;
                swagReq.TimeClockScheduleID = javaReq.TimeClockScheduleID;
                swagReq.Status = javaReq.Status;
                swagReq.ModifiedOn = javaReq.ModifiedOn;
                swagReq.ApprovedBySupervisorID = javaReq.ApprovedBySupervisorID;
                swagReq.TradeWithTimeClockScheduleID = javaReq.TradeWithTimeClockScheduleID;
                swagReq.Notes = javaReq.Notes;
                swagReq.RequestTimeStamp = javaReq.RequestTimeStamp;
                swagReq.ApprovedTimeStamp = javaReq.ApprovedTimeStamp;
                swagReq.PendingTimeStamp = javaReq.PendingTimeStamp;
                swagReq.RequesterEmployeeID = javaReq.RequesterEmployeeID;
                swagReq.TradeWithEmployeeID = javaReq.TradeWithEmployeeID;

                swagTrade.Add(swagReq);
            }

            return swagTrade;
        }

        // ContinuerList
        public static ContinuerListOfTimeClockScheduleCoverRequest ContinuerListSwaggerToJava(SwaggersAlias.ContinuerListOfTimeClockScheduleCoverRequest swaggerCover)
        {
            // Three overloads share this name, and the compiler picks one by the proxy type passed
            // in. Each copies ContId, converts Items with the matching request-list converter, and
            // converts Scheds and OtherScheds with TCSListSwaggerToJava; any null list stays null.
            // For example, a cover result with two Items and a null Scheds gives two Java cover
            // requests and a null Scheds.
            var javaCover = new ContinuerListOfTimeClockScheduleCoverRequest();
            javaCover.ContId = swaggerCover.ContId;
            javaCover.Items = swaggerCover.Items == null ? null : CoverRequestSwaggerToJava(swaggerCover.Items);
            javaCover.Scheds = swaggerCover.Scheds == null ? null : TCSListSwaggerToJava(swaggerCover.Scheds);
            javaCover.OtherScheds = swaggerCover.OtherScheds == null ? null : TCSListSwaggerToJava(swaggerCover.OtherScheds);
            return javaCover;
        }

        public static ContinuerListOfTimeClockScheduleTradeRequest ContinuerListSwaggerToJava(SwaggersAlias.ContinuerListOfTimeClockScheduleTradeRequest swaggerTrade)
        {
            // Same pattern as the cover overload, but Items goes through
            // TradeRequestSwaggerToJava.
            var javaTrade = new ContinuerListOfTimeClockScheduleTradeRequest();
            javaTrade.ContId = swaggerTrade.ContId;
            javaTrade.Items = swaggerTrade.Items == null ? null : TradeRequestSwaggerToJava(swaggerTrade.Items);
            javaTrade.Scheds = swaggerTrade.Scheds == null ? null : TCSListSwaggerToJava(swaggerTrade.Scheds);
            javaTrade.OtherScheds = swaggerTrade.OtherScheds == null ? null : TCSListSwaggerToJava(swaggerTrade.OtherScheds);
            return javaTrade;
        }

        public static ContinuerListOfTimeClockScheduleOpenShiftRequest ContinuerListSwaggerToJava(SwaggersAlias.ContinuerListOfTimeClockScheduleOpenShiftRequest swaggerOpenShift)
        {
            // Same pattern again, but Items goes through OpenShiftRequestSwaggerToJava.
            var javaOpenShift = new ContinuerListOfTimeClockScheduleOpenShiftRequest();
            javaOpenShift.ContId = swaggerOpenShift.ContId;
            javaOpenShift.Items = swaggerOpenShift.Items == null ? null : OpenShiftRequestSwaggerToJava(swaggerOpenShift.Items);
            javaOpenShift.Scheds = swaggerOpenShift.Scheds == null ? null : TCSListSwaggerToJava(swaggerOpenShift.Scheds);
            javaOpenShift.OtherScheds = swaggerOpenShift.OtherScheds == null ? null : TCSListSwaggerToJava(swaggerOpenShift.OtherScheds);
            return javaOpenShift;
        }
    }
}
