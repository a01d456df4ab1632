/*
 * Static conversion helpers on the partial DataContext class translate between the Swagger proxy
 * types in SwagProxy and the mobile presentation types, in both directions. They cover
 * presentation manager settings, role rights, schedules, supervisor day status, direct deposits,
 * time card summaries and dependents. Each single-item converter builds a new object and copies
 * fields one by one, renaming some on the way. List converters loop over their input and call the
 * single-item converter for each element, so nested data such as a schedule's details or a
 * presentation manager's role rights flows through the same path. Most converters return null for
 * null input, and most list converters return an empty list, though some return null. Three
 * methods open a local SQLite connection to read cached lookup and employee rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using SQLite;
using DayStatusDetail = ZalroTro.Presentation.Mobile.DayStatusDetail;
using DayStatusFull = ZalroTro.Presentation.Mobile.DayStatusFull;
using EmployeeDependentSwagger = ZalroTro.Mobile.Shared.SwagProxy.EmployeeDependent;
using Employee = ZalroTro.Presentation.Mobile.Employee;
using EmployeeDirectDeposit = ZalroTro.Presentation.Mobile.EmployeeDirectDeposit;
using EmployeeDirectDepositSwagger = ZalroTro.Mobile.Shared.SwagProxy.EmployeeDirectDeposit;
using EmployeeDependent = ZalroTro.Presentation.Mobile.EmployeeDependent;
using KeyValuePairOfInt32AndString = ZalroTro.Mobile.Shared.SwagProxy.KeyValuePairOfInt32AndString;
using PayOnDemandPayoutPaymentMethod = ZalroTro.Mobile.Shared.SwagProxy.PayOnDemandPayoutPaymentMethod;
using RoleRight = ZalroTro.Presentation.Mobile.RoleRight;
using RoleRightSwagger = ZalroTro.Mobile.Shared.SwagProxy.RoleRight;
using ScheduleDetail = ZalroTro.Presentation.Mobile.ScheduleDetail;
using ScheduleDetailSwagger = ZalroTro.Mobile.Shared.SwagProxy.ScheduleDetail;
using ScheduleFull = ZalroTro.Presentation.Mobile.ScheduleFull;
using ScheduleFullSwagger = ZalroTro.Mobile.Shared.SwagProxy.ScheduleFull;
using TimeCardList = ZalroTro.Presentation.Mobile.TimeCardList;
using TimeCardListSwagger = ZalroTro.Mobile.Shared.SwagProxy.TimeCardList;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        #region Pair-KeyValuePair

        /// <summary>
        /// Converts framework KeyValuePair&lt;int,string&gt; entries into the proxy pair type by
        /// calling the single-pair helper once per entry, keeping their order. A null list yields
        /// an empty list rather than null, so MobileToSwagPresentationManager always sends a
        /// DivisionList.
        /// </summary>
        public static List<KeyValuePairOfInt32AndString> ListKeyValuePairOfIntAndStringToPair32(List<KeyValuePair<int, string>> lkvp)
        {
            // Created before the null check so that the empty list doubles as the result for null
            // input.
            List<KeyValuePairOfInt32AndString> returnList = new List<KeyValuePairOfInt32AndString>();
            if (lkvp != null)
            {
                foreach (KeyValuePair<int, string> eKVP in lkvp)
                {
                    returnList.Add(KeyValuePairOfIntAndStringToPair32(eKVP));
                }
            }
            return returnList;
        }
        /// <summary>
        /// Reverse of ListKeyValuePairOfIntAndStringToPair32: turns proxy pairs back into framework
        /// KeyValuePair&lt;int,string&gt; in the same order. Null input gives an empty list.
        /// SwagToMobilePresentationManager uses it for DivisionList.
        /// </summary>
        public static List<KeyValuePair<int, string>> ListKeyValuePairOfInt32AndStringToPair(List<KeyValuePairOfInt32AndString> lkvp)
        {
            List<KeyValuePair<int, string>> returnList = new List<KeyValuePair<int, string>>();
            if (lkvp != null)
            {
                foreach (KeyValuePairOfInt32AndString eKVP in lkvp)
                {
                    returnList.Add(KeyValuePairOfInt32AndStringToPair(eKVP));
                }
            }
            return returnList;
        }

        #endregion

        #region PresentationManager
        /// <summary>
        /// Builds the mobile presentation manager from the proxy one. Scalar settings are copied
        /// directly, and each collection goes through its list converter: the five cost center
        /// lookups and the job, task and other lookups through SwagToMobileLookupEntity2List,
        /// divisions through the pair converter, and role rights through SwagToMobileRoleRightList.
        /// The token property is ApiToken on the proxy and APIToken here. Null input returns null.
        /// </summary>
        public static Presentation.Mobile.PresentationManager SwagToMobilePresentationManager(Mobile.Shared.SwagProxy.PresentationManager pm)
        {
            if (pm == null) return null;
            // DivisionList and RoleRights go through converters that return an empty list for
            // null, so the result has non-null lists for those two even when the proxy's lists are
            // null.
            return new Presentation.Mobile.PresentationManager()
            {
                AllowMobilePunch = pm.AllowMobilePunch,
                APIToken = pm.ApiToken,
                CostCenter1Lookup = DataContext.SwagToMobileLookupEntity2List(pm.CostCenter1Lookup),
                CostCenter2Lookup = DataContext.SwagToMobileLookupEntity2List(pm.CostCenter2Lookup),
                CostCenter3Lookup = DataContext.SwagToMobileLookupEntity2List(pm.CostCenter3Lookup),
                CostCenter4Lookup = DataContext.SwagToMobileLookupEntity2List(pm.CostCenter4Lookup),
                CostCenter5Lookup = DataContext.SwagToMobileLookupEntity2List(pm.CostCenter5Lookup),
                CostCenterLable1 = pm.CostCenterLable1,
                CostCenterLable2 = pm.CostCenterLable2,
                CostCenterLable3 = pm.CostCenterLable3,
                CostCenterLable4 = pm.CostCenterLable4,
                CostCenterLable5 = pm.CostCenterLable5,
                CurrentPayrollID = pm.CurrentPayrollID,
                DivisionList = DataContext.ListKeyValuePairOfInt32AndStringToPair(pm.DivisionList),
                DoNotRequireGPSOnMobile = pm.DoNotRequireGPSOnMobile,
                Email = pm.Email,
                EnableHR = pm.EnableHR,
                EnableJobFencing = pm.EnableJobFencing,
                EnableLocationTracking = pm.EnableLocationTracking,
                EnablePayroll = pm.EnablePayroll,
                JobLookup = DataContext.SwagToMobileLookupEntity2List(pm.JobLookup),
                OtherLoginUserType = pm.OtherLoginUserType,
                OtherLookups = DataContext.SwagToMobileLookupEntity2List(pm.OtherLookups),
                PlanType = pm.PlanType,
                RequireJobOnPunch = pm.RequireJobOnPunch,
                Require2Factor = pm.Require2Factor,
                RoleRights = DataContext.SwagToMobileRoleRightList(pm.RoleRights),
                SelectedCompanyName = pm.SelectedCompanyName,
                SelectedEmployeeID = pm.SelectedEmployeeID,
                TakePhotoOnPunch = pm.TakePhotoOnPunch,
                TaskLookup = DataContext.SwagToMobileLookupEntity2List(pm.TaskLookup),
                TimeSheetEmployeeNeedApproval = pm.TimeSheetEmployeeNeedApproval,
                TimeSheetEmployeeNeedSignature = pm.TimeSheetEmployeeNeedSignature,
                TimeSheetSupervisorNeedApproval = pm.TimeSheetSupervisorNeedApproval,
                TimeZone = pm.TimeZone,
                UniqueMobileID = pm.UniqueMobileID,
                UseBenefits = pm.UseBenefits,
                UseNewSchedule = pm.UseNewSchedule,
                UseMobileTranslation = pm.UseMobileTranslation,
                UserFullName = pm.UserFullName,
                ShowPayStubPriorCheckDate = pm.ShowPayStubPriorCheckDate,
                ApplicationUserID = pm.ApplicationUserID,
                SelectedDivisionID = pm.SelectedDivisionID,
                AuthenticatedMidSession = pm.AuthenticatedMidSession,
                UseChatBotIntents=pm.UseChatBotIntents
            };
        }
        /// <summary>
        /// Converts in the opposite direction to SwagToMobilePresentationManager, for sending
        /// settings back. Mobile APIToken becomes proxy ApiToken, lookups go through
        /// MobileToSwagLookupEntity2List, divisions through ListKeyValuePairOfIntAndStringToPair32,
        /// and role rights through MobileToSwagRoleRightList. Each property assigned below is
        /// copied as is. Null input returns null.
        /// </summary>
        public static Mobile.Shared.SwagProxy.PresentationManager MobileToSwagPresentationManager(Presentation.Mobile.PresentationManager pm)
        {
            if (pm == null) return null;
            return new Mobile.Shared.SwagProxy.PresentationManager()
            {
                AllowMobilePunch = pm.AllowMobilePunch,
                ApiToken = pm.APIToken,
                CostCenter1Lookup = DataContext.MobileToSwagLookupEntity2List(pm.CostCenter1Lookup),
                CostCenter2Lookup = DataContext.MobileToSwagLookupEntity2List(pm.CostCenter2Lookup),
                CostCenter3Lookup = DataContext.MobileToSwagLookupEntity2List(pm.CostCenter3Lookup),
                CostCenter4Lookup = DataContext.MobileToSwagLookupEntity2List(pm.CostCenter4Lookup),
                CostCenter5Lookup = DataContext.MobileToSwagLookupEntity2List(pm.CostCenter5Lookup),
                CostCenterLable1 = pm.CostCenterLable1,
                CostCenterLable2 = pm.CostCenterLable2,
                CostCenterLable3 = pm.CostCenterLable3,
                CostCenterLable4 = pm.CostCenterLable4,
                CostCenterLable5 = pm.CostCenterLable5,
                CurrentPayrollID = pm.CurrentPayrollID,
                DivisionList = DataContext.ListKeyValuePairOfIntAndStringToPair32(pm.DivisionList),
                DoNotRequireGPSOnMobile = pm.DoNotRequireGPSOnMobile,
                Email = pm.Email,
                EnableHR = pm.EnableHR,
                EnableJobFencing = pm.EnableJobFencing,
                EnableLocationTracking = pm.EnableLocationTracking,
                EnablePayroll = pm.EnablePayroll,
                JobLookup = DataContext.MobileToSwagLookupEntity2List(pm.JobLookup),
                OtherLoginUserType = pm.OtherLoginUserType,
                OtherLookups = DataContext.MobileToSwagLookupEntity2List(pm.OtherLookups),
                PlanType = pm.PlanType,
                RequireJobOnPunch = pm.RequireJobOnPunch,
                Require2Factor = pm.Require2Factor,
                RoleRights = DataContext.MobileToSwagRoleRightList(pm.RoleRights),
                SelectedCompanyName = pm.SelectedCompanyName,
                SelectedEmployeeID = pm.SelectedEmployeeID,
                TakePhotoOnPunch = pm.TakePhotoOnPunch,
                TaskLookup = DataContext.MobileToSwagLookupEntity2List(pm.TaskLookup),
                TimeSheetEmployeeNeedApproval = pm.TimeSheetEmployeeNeedApproval,
                TimeSheetEmployeeNeedSignature = pm.TimeSheetEmployeeNeedSignature,
                TimeSheetSupervisorNeedApproval = pm.TimeSheetSupervisorNeedApproval,
                TimeZone = pm.TimeZone,
                UniqueMobileID = pm.UniqueMobileID,
                UseBenefits = pm.UseBenefits,
                UseMobileTranslation = pm.UseMobileTranslation,
                UseNewSchedule = pm.UseNewSchedule,
                UserFullName = pm.UserFullName,
                ShowPayStubPriorCheckDate = pm.ShowPayStubPriorCheckDate,
                ApplicationUserID = pm.ApplicationUserID,
                SelectedDivisionID = pm.SelectedDivisionID,
                UseChatBotIntents=pm.UseChatBotIntents
            };
        }
        #endregion

        #region RoleRight
        /// <summary>
        /// Copies the four role right fields (Action, Address, Allowed, ControlName) into the
        /// mobile type. Null in gives null out.
        /// </summary>
        public static RoleRight SwagToMobileRoleRight(RoleRightSwagger rr)
        {
            if (rr == null) return null;
            return new RoleRight()
            {
                Action = rr.Action,
                Address = rr.Address,
                Allowed = rr.Allowed,
                ControlName = rr.ControlName
            };
        }
        /// <summary>
        /// Converts each proxy role right in order. A null list gives an empty list. A null element
        /// becomes a null entry, because SwagToMobileRoleRight returns null for it, so the output
        /// count always equals the input count.
        /// </summary>
        public static List<RoleRight> SwagToMobileRoleRightList(List<RoleRightSwagger> rrs)
        {
            List<RoleRight> newRoles = new List<RoleRight>();
            if (rrs != null)
            {
                foreach (RoleRightSwagger eRR in rrs)
                {
                    newRoles.Add(DataContext.SwagToMobileRoleRight(eRR));
                }
            }

            return newRoles;
        }
        /// <summary>
        /// Same four-field copy as SwagToMobileRoleRight, in the proxy direction.
        /// </summary>
        public static RoleRightSwagger MobileToSwagRoleRight(RoleRight rr)
        {
            if (rr == null) return null;
            return new RoleRightSwagger()
            {
                Action = rr.Action,
                Address = rr.Address,
                Allowed = rr.Allowed,
                ControlName = rr.ControlName
            };
        }
        /// <summary>
        /// Converts role rights in the proxy direction under the same rules: an empty list for a
        /// null list, and null entries kept in place.
        /// </summary>
        public static List<RoleRightSwagger> MobileToSwagRoleRightList(List<RoleRight> rrs)
        {
            List<RoleRightSwagger> newRoles = new List<RoleRightSwagger>();
            if (rrs != null)
            {
                foreach (RoleRight eRR in rrs)
                {
                    newRoles.Add(DataContext.MobileToSwagRoleRight(eRR));
                }
            }

            return newRoles;
        }
        #endregion

        #region 	Schedule details
        
        /// <summary>
        /// Copies a mobile schedule detail to the proxy type field by field. This includes the
        /// IsAdd, IsEdit and IsDelete flags and the strict in/out flags. The property ScheudleType
        /// has that name on both sides. Date, TimeIn and TimeOut are assigned directly.
        /// </summary>
        public static ScheduleDetailSwagger MobileToSwagScheduleDetail(ScheduleDetail sch)
        {
            if (sch == null) return null;
            return new ScheduleDetailSwagger()
            {
                CostCenter1ID = sch.CostCenter1ID,
                CostCenter2ID = sch.CostCenter2ID,
                CostCenter3ID = sch.CostCenter3ID,
                CostCenter4ID = sch.CostCenter4ID,
                CostCenter5ID = sch.CostCenter5ID,
                Date = sch.Date,
                EmployeeID = sch.EmployeeID,
                IsAdd = sch.IsAdd,
                IsDelete = sch.IsDelete,
                IsEdit = sch.IsEdit,
                IsStrictIn = sch.IsStrictIn,
                IsStrictOut = sch.IsStrictOut,
                JobID = sch.JobID,
                Note = sch.Note,
                ScheudleType = sch.ScheudleType,
                TaskID = sch.TaskID,
                TimeClockAbsenceID = sch.TimeClockAbsenceID,
                TimeClockProfileID = sch.TimeClockProfileID,
                TimeClockScheduleID = sch.TimeClockScheduleID,
                TimeClockSchedulePolicyID = sch.TimeClockSchedulePolicyID,
                TimeIn = sch.TimeIn,
                TimeOut = sch.TimeOut
            };
        }
        /// <summary>
        /// Copies a proxy schedule detail to the mobile type. Date, TimeIn and TimeOut are nullable
        /// on the proxy, so each is tested for null and otherwise its Value is taken, which keeps a
        /// missing time null. For example, a detail with TimeIn set and TimeOut null yields the
        /// same pair on the mobile object.
        /// </summary>
        public static ScheduleDetail SwagToMobileScheduleDetail(ScheduleDetailSwagger sch)
        {
            if (sch == null) return null;
            return new ScheduleDetail()
            {
                CostCenter1ID = sch.CostCenter1ID,
                CostCenter2ID = sch.CostCenter2ID,
                CostCenter3ID = sch.CostCenter3ID,
                CostCenter4ID = sch.CostCenter4ID,
                CostCenter5ID = sch.CostCenter5ID,
                Date = ((sch.Date == null) ? (DateTime?)null : sch.Date.Value),
                EmployeeID = sch.EmployeeID,
                IsAdd = sch.IsAdd,
                IsDelete = sch.IsDelete,
                IsEdit = sch.IsEdit,
                IsStrictIn = sch.IsStrictIn,
                IsStrictOut = sch.IsStrictOut,
                JobID = sch.JobID,
                Note = sch.Note,
                ScheudleType = sch.ScheudleType,
                TaskID = sch.TaskID,
                TimeClockAbsenceID = sch.TimeClockAbsenceID,
                TimeClockProfileID = sch.TimeClockProfileID,
                TimeClockScheduleID = sch.TimeClockScheduleID,
                TimeClockSchedulePolicyID = sch.TimeClockSchedulePolicyID,
                TimeIn = ((sch.TimeIn == null) ? (DateTime?)null : sch.TimeIn.Value),
                TimeOut = ((sch.TimeOut == null) ? (DateTime?)null : sch.TimeOut.Value)
            };
        }
        /// <summary>
        /// Converts every detail in order through MobileToSwagScheduleDetail. A null list gives an
        /// empty list, and null elements stay null entries.
        /// </summary>
        public static List<ScheduleDetailSwagger> MobileToSwagScheduleDetailList(List<ScheduleDetail> sch)
        {
            List<ScheduleDetailSwagger> ret = new List<ScheduleDetailSwagger>();
            if (sch != null)
            {
                foreach (ScheduleDetail eds in sch)
                {
                    ret.Add(DataContext.MobileToSwagScheduleDetail(eds));
                }
            }
            return ret;
        }
        /// <summary>
        /// Converts every detail in order through SwagToMobileScheduleDetail, with the same
        /// empty-for-null rule.
        /// </summary>
        public static List<ScheduleDetail> SwagToMobileScheduleDetailList(List<ScheduleDetailSwagger> sch)
        {
            List<ScheduleDetail> ret = new List<ScheduleDetail>();
            if (sch != null)
            {
                foreach (ScheduleDetailSwagger eds in sch)
                {
                    ret.Add(DataContext.SwagToMobileScheduleDetail(eds));
                }
            }
            return ret;
        }
        /// <summary>
        /// Wraps the converted detail list in a new proxy ScheduleFull. ScheduleDetials is the
        /// property name on both types. A null details list becomes an empty one, because the list
        /// converter never returns null.
        /// </summary>
        public static ScheduleFullSwagger MobileToSwagScheduleFull(ScheduleFull sch)
        {
            if (sch == null) return null;
            return new ScheduleFullSwagger()
            {
                ScheduleDetials = DataContext.MobileToSwagScheduleDetailList(sch.ScheduleDetials)
            };
        }
        /// <summary>
        /// Wraps proxy details in a new mobile ScheduleFull; a null details list again becomes an
        /// empty one.
        /// </summary>
        public static ScheduleFull SwagToMobileScheduleFull(ScheduleFullSwagger sch)
        {
            if (sch == null) return null;
            return new ScheduleFull()
            {
                ScheduleDetials = DataContext.SwagToMobileScheduleDetailList(sch.ScheduleDetials)
            };
        }
        #endregion

        #region Dashboard - Supervisor
        /// <summary>
        /// Copies the absence, in and out counts, then converts each detail through
        /// MobileToSwagDayStatusDetail into a new list. The argument has no null check, so it must
        /// be non-null: reading AbsenceCount on null throws.
        /// </summary>
        public static Mobile.Shared.SwagProxy.DayStatusFull MobileToSwagDayStatusFull(DayStatusFull dayStatusFullSwag)
        {
            var retItem = new Mobile.Shared.SwagProxy.DayStatusFull();
            retItem.AbsenceCount = dayStatusFullSwag.AbsenceCount;
            retItem.InCount = dayStatusFullSwag.InCount;
            retItem.OutCount = dayStatusFullSwag.OutCount;
            // Details is always a fresh list, so it is empty rather than null when the source has
            // no details.
            retItem.Details = new List<Mobile.Shared.SwagProxy.DayStatusDetail>();
            if (dayStatusFullSwag.Details != null)
            {
                foreach (var item in dayStatusFullSwag.Details)
                {
                    retItem.Details.Add(MobileToSwagDayStatusDetail(item));
                }
            }
            return retItem;
        }
        /// <summary>
        /// Same steps as MobileToSwagDayStatusFull in the mobile direction, with the same non-null
        /// precondition on the argument.
        /// </summary>
        public static DayStatusFull SwagToMobileDayStatusFull(Mobile.Shared.SwagProxy.DayStatusFull dayStatusFullSwag)
        {
            var retItem = new DayStatusFull();
            retItem.AbsenceCount = dayStatusFullSwag.AbsenceCount;
            retItem.InCount = dayStatusFullSwag.InCount;
            retItem.OutCount = dayStatusFullSwag.OutCount;
            retItem.Details = new List<DayStatusDetail>();
            if (dayStatusFullSwag.Details != null)
            {
                foreach (var item in dayStatusFullSwag.Details)
                {
                    retItem.Details.Add(SwagToMobileDayStatusDetail(item));
                }
            }
            return retItem;
        }
        
        /// <summary>
        /// Builds a proxy detail whose nested Employee2 carries only five employee fields. Mobile
        /// Name goes into FirstName and EmployeeNumer into EmployeeNumber, alongside CostCenter1,
        /// EmployeeID and Job. Status, the five cost center ids, JobID, TaskID and LastPunched are
        /// copied as is. A null item gives null, but item.Employee is read without a check and must
        /// be non-null.
        /// </summary>
        public static Mobile.Shared.SwagProxy.DayStatusDetail MobileToSwagDayStatusDetail(DayStatusDetail item)
        {
            if (item == null) return null;
            return new Mobile.Shared.SwagProxy.DayStatusDetail()
            {
                Employee = new Mobile.Shared.SwagProxy.Employee2()
                {
                    FirstName = item.Employee.Name,
                    CostCenter1 = item.Employee.CostCenter1,
                    EmployeeID = item.Employee.EmployeeID,
                    EmployeeNumber = item.Employee.EmployeeNumer,
                    Job = item.Employee.Job
                },
                Status = item.Status,
                CostCenter1ID = item.CostCenter1ID,
                CostCenter2ID = item.CostCenter2ID,
                CostCenter3ID = item.CostCenter3ID,
                CostCenter4ID = item.CostCenter4ID,
                CostCenter5ID = item.CostCenter5ID,
                JobID = item.JobID,
                TaskID = item.TaskID,
                LastPunched=item.LastPunched
            };
        }
        /// <summary>
        /// Reverse field mapping of MobileToSwagDayStatusDetail: proxy FirstName becomes mobile
        /// Name, and EmployeeNumber becomes EmployeeNumer. The same non-null requirement holds for
        /// item.Employee.
        /// </summary>
        public static DayStatusDetail SwagToMobileDayStatusDetail(Mobile.Shared.SwagProxy.DayStatusDetail item)
        {
            if (item == null) return null;
            return new DayStatusDetail()
            {
                Employee = new Employee()
                {
                    Name = item.Employee.FirstName,
                    CostCenter1 = item.Employee.CostCenter1,
                    EmployeeID = item.Employee.EmployeeID,
                    EmployeeNumer = item.Employee.EmployeeNumber,
                    Job = item.Employee.Job
                },
                Status = item.Status,
                CostCenter1ID = item.CostCenter1ID,
                CostCenter2ID = item.CostCenter2ID,
                CostCenter3ID = item.CostCenter3ID,
                CostCenter4ID = item.CostCenter4ID,
                CostCenter5ID = item.CostCenter5ID,
                JobID = item.JobID,
                TaskID = item.TaskID,
                LastPunched=item.LastPunched
            };
        }
        /// <summary>
        /// Unlike the role right, schedule and time card list converters, null input returns null
        /// rather than an empty list. Null entries come back as null through
        /// SwagToMobileDayStatusDetail.
        /// </summary>
        public static List<DayStatusDetail> SwagToMobileDayStatusDetailList(List < Mobile.Shared.SwagProxy.DayStatusDetail> items)
        {
            if (items == null) return null;
            var retItems = new List<DayStatusDetail>();
            foreach (var item in items)
            {
                retItems.Add(DataContext.SwagToMobileDayStatusDetail(item));
            }
            return retItems;
        }
        #endregion
        
        /// <summary>
        /// Also returns null for a null list. Each deposit is converted in order through
        /// SwagToMobileJobEmployeeDirectDeposit.
        /// </summary>
        public static List<EmployeeDirectDeposit> SwagToMobileJobEmployeeDirectDepositList(List<EmployeeDirectDepositSwagger> swagProxyDeposits)
        {
			if (swagProxyDeposits == null) return null;
			var returnList = new List<EmployeeDirectDeposit>();
			foreach (EmployeeDirectDepositSwagger ee in swagProxyDeposits)
			{
				returnList.Add(DataContext.SwagToMobileJobEmployeeDirectDeposit(ee));
			}
			return returnList;
		}

        /// <summary>
        /// Copies all eleven deposit fields to the mobile type unchanged, including routing and
        /// account numbers, amount, calculation type and sequence. Null in gives null out.
        /// </summary>
        public static EmployeeDirectDeposit SwagToMobileJobEmployeeDirectDeposit(EmployeeDirectDepositSwagger swagProxyDeposit)
		{
			if (swagProxyDeposit == null) return null;
			return new EmployeeDirectDeposit()
			{
				NickName = swagProxyDeposit.NickName,
				EmployeeID = swagProxyDeposit.EmployeeID,
				EmployeeDirectDepositID = swagProxyDeposit.EmployeeDirectDepositID,
				BankName = swagProxyDeposit.BankName,
				RoutingNumber = swagProxyDeposit.RoutingNumber,
				AccountNumber = swagProxyDeposit.AccountNumber,
				AccountType = swagProxyDeposit.AccountType,
				CalculationType = swagProxyDeposit.CalculationType,
				Amount = swagProxyDeposit.Amount,
				Sequence = swagProxyDeposit.Sequence,
				ModifiedOn = swagProxyDeposit.ModifiedOn
			};
		}

        /// <summary>
        /// Maps a proxy direct deposit onto a pay-on-demand payout method, both of them proxy
        /// types. RoutingNumber becomes AbaNumber, AccountType becomes AccountTypeID and
        /// AccountNumber becomes BankAccountNumber, while the deposit id and nickname are copied.
        /// Bank name, amount, sequence and employee id are not carried over.
        /// </summary>
        public static PayOnDemandPayoutPaymentMethod SwagEmployeeDirectDepositToPayoutPaymentMethod(EmployeeDirectDepositSwagger edd)
        {
            if (edd == null) return null;
            return new PayOnDemandPayoutPaymentMethod()
            {
                AbaNumber=edd.RoutingNumber,
                AccountTypeID=edd.AccountType,
                BankAccountNumber=edd.AccountNumber,
                EmployeeDirectDepositID=edd.EmployeeDirectDepositID,
                NickName=edd.NickName
            };
        }
        /// <summary>
        /// Inverse of SwagEmployeeDirectDepositToPayoutPaymentMethod. It rebuilds a direct deposit
        /// from only those five fields, so BankName, Amount, EmployeeID and the rest keep their
        /// default values on the result.
        /// </summary>
        public static EmployeeDirectDepositSwagger SwagPayoutPaymentMethodToEmployeeDirectDeposit(PayOnDemandPayoutPaymentMethod ppm)
        {
            if (ppm == null) return null;
            return new EmployeeDirectDepositSwagger()
            {
                AccountNumber = ppm.BankAccountNumber,
                AccountType = ppm.AccountTypeID,
                EmployeeDirectDepositID = ppm.EmployeeDirectDepositID,
                NickName = ppm.NickName,
                RoutingNumber = ppm.AbaNumber
            };
        }

        #region TimeCardList
        /// <summary>
        /// Copies the four time card summary fields (Approved, EmployeeID, ExceptionCount, Hours).
        /// Null in gives null out.
        /// </summary>
        public static TimeCardListSwagger MobileToSwagTimeCardList(TimeCardList tcl)
        {
            if (tcl == null) return null;
            return new TimeCardListSwagger()
            {
                Approved = tcl.Approved,
                EmployeeID = tcl.EmployeeID,
                ExceptionCount = tcl.ExceptionCount,
                Hours = tcl.Hours
            };
        }
        /// <summary>
        /// Same four-field copy as MobileToSwagTimeCardList, in the mobile direction.
        /// </summary>
        public static TimeCardList SwagToMobileTimeCardList(TimeCardListSwagger tcl)
        {
            if (tcl == null) return null;
            return new TimeCardList()
            {
                Approved = tcl.Approved,
                EmployeeID = tcl.EmployeeID,
                ExceptionCount = tcl.ExceptionCount,
                Hours = tcl.Hours
            };
        }
        /// <summary>
        /// Converts each time card summary in order. A null list gives an empty list.
        /// </summary>
        public static List<TimeCardListSwagger> MobileToSwagTimeCardListList(List<TimeCardList> tcl)
        {
            List<TimeCardListSwagger> ret = new List<TimeCardListSwagger>();
            if (tcl != null)
            {
                foreach (TimeCardList ptr in tcl)
                {
                    ret.Add(DataContext.MobileToSwagTimeCardList(ptr));
                }
            }
            return ret;
        }
        /// <summary>
        /// Mobile-direction version of MobileToSwagTimeCardListList, also returning an empty list
        /// for null.
        /// </summary>
        public static List<TimeCardList> SwagToMobileTimeCardListList(List<TimeCardListSwagger> tcl)
        {
            List<TimeCardList> ret = new List<TimeCardList>();
            if (tcl != null)
            {
                foreach (TimeCardListSwagger ptr in tcl)
                {
                    ret.Add(DataContext.SwagToMobileTimeCardList(ptr));
                }
            }
            return ret;
        }
        #endregion

        #region EmployeeDependent
        /// <summary>
        /// Turns the dependent view model into the mobile dependent object, field by field.
        /// MiddleInitial is a string on the model but a char on the object, so only its first
        /// character is kept: "Jo" gives 'J', and null or empty gives a space.
        /// </summary>
        public static EmployeeDependent EmployeeDependentModelToObject(Mobile.Shared.Models.EmployeeDependentModel model)
		{
            if (model == null)
            {
                return null;
            }
			return new EmployeeDependent()
			{
				Address1 = model.Address1,
				Address2 = model.Address2,
				City = model.City,
				DateOfBirth = model.DateOfBirth,
				Email = model.Email,
				EmployeeDependedID = model.EmployeeDependedID,
				EmployeeID = model.EmployeeID,
				FirstName = model.FirstName,
				Gender = model.Gender,
				LastName = model.LastName,
				MiddleInitial = !string.IsNullOrEmpty(model.MiddleInitial) ? model.MiddleInitial.ToCharArray()[0] : ' ',
				ModifiedOn = model.ModifiedOn,
				Phone = model.Phone,
				Relationship = model.Relationship,
				SSN = model.SSN,
				State = model.State,
				Zip = model.Zip
			};
		}

        /// <summary>
        /// Reverse of EmployeeDependentModelToObject. The char MiddleInitial is turned into a
        /// one-character string through ToString, so 'J' becomes "J" and a space becomes " ". All
        /// other fields are copied unchanged.
        /// </summary>
        public static Mobile.Shared.Models.EmployeeDependentModel EmployeeDependentObjectToModel(EmployeeDependent obj)
		{
            if (obj == null)
            {
                return null;
            }
			return new Mobile.Shared.Models.EmployeeDependentModel()
			{
				Address1 = obj.Address1,
				Address2 = obj.Address2,
				City = obj.City,
				DateOfBirth = obj.DateOfBirth,
				Email = obj.Email,
				EmployeeDependedID = obj.EmployeeDependedID,
				EmployeeID = obj.EmployeeID,
				FirstName = obj.FirstName,
				Gender = obj.Gender,
				LastName = obj.LastName,
				MiddleInitial = obj.MiddleInitial.ToString(),
				ModifiedOn = obj.ModifiedOn,
				Phone = obj.Phone,
				Relationship = obj.Relationship,
				SSN = obj.SSN,
				State = obj.State,
                Zip = obj.Zip
			};
		}
        #endregion

        /// <summary>
        /// Returns the Absence Policy Display based on id from LookupEntity list
        /// </summary>
        public static string GetAbsenceDisplay(int absencePolicyID)
        {
            // Each call opens its own connection from a new DataContext. The using block disposes
            // it when the method returns, and the query runs inside the block.
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                // Filters on the lookup type as well as the Id, so only absence policy rows can
                // match. FirstOrDefault yields null when no row matches.
                var lookup = conn.Table<Presentation.Mobile.LookupEntity>()
                        .Where(l => l.LookupType == (int)Mobile.Shared.Enums.LookupEntityType.AbsencePolicy && l.Id == absencePolicyID)
                        .FirstOrDefault();
                if (lookup != null)
                {
                    return lookup.Description;
                }
                else
                {
                    // Returns the resource "not found" text instead of null when no absence policy
                    // row has that id.
                    return CommonStrings.NotFound;
                }
            }
        }

        /// <summary>
        /// Reads every cached internal employee from the local database, sorted by FirstName.
        /// </summary>
        public static List<Mobile.Shared.SwagProxy.InternalEmployee> GetEmployeeList()
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                // ToList runs the query while the connection is still open, so the returned list
                // does not depend on the connection that using then disposes.
                return conn.Table<Mobile.Shared.SwagProxy.InternalEmployee>().Select(a => a).OrderBy(x=>x.FirstName).ToList();
            }
        }

        /// <summary>
        /// Returns the first cached employee whose EmployeeID equals id, or null when there is
        /// none. FirstOrDefault runs before the connection is disposed.
        /// </summary>
        public static Mobile.Shared.SwagProxy.InternalEmployee GetInternalEmployee(int id)
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                return conn.Table<Mobile.Shared.SwagProxy.InternalEmployee>().Select(a => a).Where(x => x.EmployeeID == id).FirstOrDefault();
            }

        }
	}
}
