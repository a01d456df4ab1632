/*
 * Converts employee schedule availability between the shared Swagger proxy types and local copies
 * that derive from Java.Lang.Object, so records can be cast from the arguments Telerik's IFunction
 * and IFunction2 callbacks receive. SwaggerToJavaAvailability builds the local list, and the two
 * JavaToSwaggerAvailability overloads build proxy objects from a list or from one record. Each
 * converter copies the parent fields and then rebuilds the detail list field by field into new
 * objects. The two descriptor classes read AvailabilityGroup to supply a grouping key and a group
 * order.
 */
using System;
using System.Collections.Generic;
using Com.Telerik.Android.Common;
using Java.Lang;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools
{
	public class EmployeeScheduleAvailability : Java.Lang.Object 
	{
		public int EmployeeScheduleAvailabilityID { get; set; }
		public int EmployeeID { get; set; }
		public DateTimeOffset StartDate { get; set; }
		/// <summary>
		/// Grouping key read by both descriptor classes; no converter here sets it, so a converted
		/// record holds null until a caller assigns it.
		/// </summary>
		public string AvailabilityGroup { get; set; }

		public List<EmployeeScheduleAvailabilityDetail> EmployeeScheduleAvailabilityDetails { get; set; }

		/// <summary>
		/// Builds one new local record per proxy record, in input order; an empty list gives an
		/// empty list, while a null list or null detail list throws NullReferenceException when
		/// enumerated.
		/// </summary>
		public static List<EmployeeScheduleAvailability> 
			SwaggerToJavaAvailability (List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability> swaggerAvailability)
		{
			var javaAvailability = new List<EmployeeScheduleAvailability>();

			foreach (var emp in swaggerAvailability) 
			{
				EmployeeScheduleAvailability empAvail = new EmployeeScheduleAvailability();

				empAvail.EmployeeID = emp.EmployeeID;
				empAvail.EmployeeScheduleAvailabilityID = emp.EmployeeScheduleAvailabilityID;
				// ToLocalTime keeps the instant but re-expresses it in the device offset, e.g.
				// 12:00 +00:00 becomes 07:00 -05:00 on a -05:00 device; the reverse converters
				// copy StartDate unchanged.
				empAvail.StartDate = emp.StartDate.ToLocalTime ();

				var details = new List<EmployeeScheduleAvailabilityDetail>();
				foreach (var detail in emp.EmployeeScheduleAvailabilityDetails) 
				{
					var detailAvail = new EmployeeScheduleAvailabilityDetail();
					detailAvail.EmployeeScheduleAvailabilityDetailID = detail.EmployeeScheduleAvailabilityDetailID;
					detailAvail.EmployeeScheduleAvailabilityID = detail.EmployeeScheduleAvailabilityID;
					detailAvail.WeekDay = detail.WeekDay;
					detailAvail.WorkStatus = detail.WorkStatus;
					detailAvail.StartTime = detail.StartTime;
					detailAvail.EndTime = detail.EndTime;
					detailAvail.Location = detail.Location;
					detailAvail.GpsCoordinates = detail.GpsCoordinates;
					detailAvail.TravelRadius = detail.TravelRadius;
					details.Add (detailAvail);
				}

				empAvail.EmployeeScheduleAvailabilityDetails = details;
				javaAvailability.Add (empAvail);
			}

			return javaAvailability;
		}

		/// <summary>
		/// List form of the reverse conversion; AvailabilityGroup is not carried over.
		/// </summary>
		public static List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability> JavaToSwaggerAvailability (List<EmployeeScheduleAvailability> javaAvailabilityList)
		{
			var swaggerAvailability = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability> ();

			foreach (var javaAvailability in javaAvailabilityList)
			{
				ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability avail = 
					new ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability ();

				avail.EmployeeID = javaAvailability.EmployeeID;
				avail.EmployeeScheduleAvailabilityID = javaAvailability.EmployeeScheduleAvailabilityID;
				avail.StartDate = javaAvailability.StartDate;

				var details = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail> ();

				foreach (var detail in javaAvailability.EmployeeScheduleAvailabilityDetails)
				{
					ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail detailAvail = 
						new ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail ();
					
					detailAvail.EmployeeScheduleAvailabilityDetailID = detail.EmployeeScheduleAvailabilityDetailID;
					detailAvail.EmployeeScheduleAvailabilityID = detail.EmployeeScheduleAvailabilityID;
					detailAvail.WeekDay = detail.WeekDay;
					detailAvail.WorkStatus = detail.WorkStatus;
					detailAvail.StartTime = detail.StartTime;
					detailAvail.EndTime = detail.EndTime;
					detailAvail.Location = detail.Location;
					detailAvail.GpsCoordinates = detail.GpsCoordinates;
					detailAvail.TravelRadius = detail.TravelRadius;
					details.Add (detailAvail);
				}

				avail.EmployeeScheduleAvailabilityDetails = details;
				swaggerAvailability.Add (avail);
			}

			return swaggerAvailability;
		}

		/// <summary>
		/// Single-record form with the same field copies; a null record or null detail list throws
		/// NullReferenceException.
		/// </summary>
		public static ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability JavaToSwaggerAvailability (EmployeeScheduleAvailability javaAvailabilityList)
		{
			ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability avail = new ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability ();

			avail.EmployeeID = javaAvailabilityList.EmployeeID;
			avail.EmployeeScheduleAvailabilityID = javaAvailabilityList.EmployeeScheduleAvailabilityID;
			avail.StartDate = javaAvailabilityList.StartDate;

			var details = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail> ();

			foreach (var detail in javaAvailabilityList.EmployeeScheduleAvailabilityDetails)
			{
				ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail detailAvail = new ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail ();
				detailAvail.EmployeeScheduleAvailabilityDetailID = detail.EmployeeScheduleAvailabilityDetailID;
				detailAvail.EmployeeScheduleAvailabilityID = detail.EmployeeScheduleAvailabilityID;
				detailAvail.WeekDay = detail.WeekDay;
				detailAvail.WorkStatus = detail.WorkStatus;
				detailAvail.StartTime = detail.StartTime;
				detailAvail.EndTime = detail.EndTime;
				detailAvail.Location = detail.Location;
				detailAvail.GpsCoordinates = detail.GpsCoordinates;
				detailAvail.TravelRadius = detail.TravelRadius;
				details.Add (detailAvail);
			}

			avail.EmployeeScheduleAvailabilityDetails = details;
			return avail;
		}
	}

	public class EmployeeScheduleAvailabilityDetail 
	{
		public int EmployeeScheduleAvailabilityDetailID { get; set; }
		public int EmployeeScheduleAvailabilityID { get; set; }
		public int WeekDay { get; set; }
		public int WorkStatus { get; set; }
		public TimeSpan StartTime { get; set; }
		public TimeSpan EndTime { get; set; }
		public string Location { get; set; }
		public string GpsCoordinates { get; set; }
		/// <summary>
		/// Nullable, so a detail without a radius stays null in both directions.
		/// </summary>
		public decimal? TravelRadius { get; set; }
	}

	/// <summary>
	/// Casts the item to EmployeeScheduleAvailability, so any other type throws
	/// InvalidCastException, and returns its AvailabilityGroup string as the group key.
	/// </summary>
	public class AvailabilitiesGroupDescriptor : Java.Lang.Object, IFunction
	{
		public Java.Lang.Object Apply (Java.Lang.Object p0)
		{
			var availability = (EmployeeScheduleAvailability)p0;
			return availability.AvailabilityGroup;
		}
	}

	/// <summary>
	/// Uses culture-sensitive string.CompareTo and returns the int result; a null group on the
	/// first item throws NullReferenceException, while a null on the second sorts the first after
	/// it.
	/// </summary>
	public class AvailabilitieskSortGroupDescriptor : Java.Lang.Object, IFunction2
	{
		public Java.Lang.Object Apply (Java.Lang.Object item, Java.Lang.Object item2)
		{
			var availability1 = (EmployeeScheduleAvailability)item;
			var availability2 = (EmployeeScheduleAvailability)item2;
			return availability1.AvailabilityGroup.CompareTo(availability2.AvailabilityGroup);
		}
	}
}
