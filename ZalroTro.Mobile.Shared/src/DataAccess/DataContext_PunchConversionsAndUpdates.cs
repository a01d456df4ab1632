/*
 * Converts data objects between the service proxy types under SwagProxy and the app-side types
 * under Presentation.Mobile, in both directions, and writes several kinds of records to the local
 * SQLite store. The converters come in pairs: a per-item method that returns null for null input
 * and copies fields one by one into a new object, and a list or array wrapper that turns a null
 * collection into an empty one and calls the per-item method for each element. The day converters
 * nest the exception, hour and punch converters, and the payroll converters nest the day list, so
 * one payroll call converts its whole tree. Each update method opens its own connection through
 * GetDataContextConnection and disposes it at the end of a using block, so no connection is shared
 * between calls.
 */
namespace ZalroTro.Mobile.Shared.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using SQLite;
    using ZalroTro.Mobile.Shared.Models;
    using ZalroTro.Mobile.Shared.Tools;
    using Microsoft.AppCenter.Crashes;
    using PunchException = ZalroTro.Presentation.Mobile.PunchException;
    using SwagException = ZalroTro.Mobile.Shared.SwagProxy.PunchException;
    using SwagDay = ZalroTro.Mobile.Shared.SwagProxy.Day;
    using SwagReport = ZalroTro.Mobile.Shared.SwagProxy.Report;

    public partial class DataContext
    {
        #region "Employee Accruals"

        /// <summary>
        /// Builds a new proxy list from app-side accruals. A null input list yields an empty list,
        /// not null. A null element becomes a null entry, because MobileToSwagEmployeeAccrual
        /// returns null for it, so the output keeps the input's count and order. For example, [a,
        /// null, b] gives [a', null, b'].
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeAccrual> MobileToSwagEmployeeAccrualList(List<ZalroTro.Presentation.Mobile.EmployeeAccrual> employeeAccruals)
        {
            List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeAccrual> proxy = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeAccrual>();
            if (employeeAccruals != null)
            {
                foreach (var item in employeeAccruals)
                {
                    proxy.Add(MobileToSwagEmployeeAccrual(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies the six accrual fields into a fresh proxy object. The input object is only read,
        /// and null input gives null output rather than an empty accrual.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.EmployeeAccrual MobileToSwagEmployeeAccrual(ZalroTro.Presentation.Mobile.EmployeeAccrual e)
        {
            if (e == null)
            {
                return null;
            }

            // The proxy side's property is spelled EmployeId and is matched to the same spelling
            // on the app side, so renaming either side breaks this mapping.
            return new ZalroTro.Mobile.Shared.SwagProxy.EmployeeAccrual()
            {
                Allowed = e.Allowed,
                DivisionPTOAccrualId = e.DivisionPTOAccrualId,
                LastModifiedDate = e.LastModifiedDate,
                EmployeId = e.EmployeId,
                Balance = e.Balance,
                Used = e.Used
            };
        }

        #endregion // Employee Accrual
        #region "Report"

        /// <summary>
        /// Same contract as the other list wrappers: a null list gives an empty list, and each
        /// element goes through SwagToMobileReport, with null entries kept as null and the order
        /// preserved.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.Report> SwagToMobileReportList(List<SwagReport> reports)
        {
            List<ZalroTro.Presentation.Mobile.Report> proxy = new List<ZalroTro.Presentation.Mobile.Report>();
            if (reports != null)
            {
                foreach (var item in reports)
                {
                    proxy.Add(SwagToMobileReport(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies thirteen report properties into a new app-side Report. MobileToSwagReport copies
        /// the same thirteen in the other direction, so a property added to only one of them is
        /// lost on a round trip.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.Report SwagToMobileReport(SwagReport r)
        {
            if (r == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.Report
            {
                Category = r.Category,
                Code = r.Code,
                ReportID = r.ReportID,
                DataRangeDateDisplay = r.DataRangeDateDisplay,
                DefaultDateRangeSelection = r.DefaultDateRangeSelection,
                ExportType = r.ExportType,
                HideDateRow = r.HideDateRow,
                Description = r.Description,
                HideEmployeeSelecter = r.HideEmployeeSelecter,
                HidePayrollSelection = r.HidePayrollSelection,
                HideStartEndDates = r.HideStartEndDates,
                IsSystem = r.IsSystem,
                LongDescription = r.LongDescription,
            };
        }

        /// <summary>
        /// Reverse of SwagToMobileReportList. It gives an empty list for null input and keeps null
        /// elements as null entries.
        /// </summary>
        public static List<SwagReport> MobileToSwagReportList(List<ZalroTro.Presentation.Mobile.Report> reports)
        {
            List<SwagReport> proxy = new List<SwagReport>();
            if (reports != null)
            {
                foreach (var item in reports)
                {
                    proxy.Add(MobileToSwagReport(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Mirror of SwagToMobileReport. Any report property not named in this initializer keeps
        /// the proxy type's default value.
        /// </summary>
        public static SwagReport MobileToSwagReport(ZalroTro.Presentation.Mobile.Report r)
        {
            if (r == null)
            {
                return null;
            }

            return new SwagReport
            {
                Category = r.Category,
                Code = r.Code,
                ReportID = r.ReportID,
                DataRangeDateDisplay = r.DataRangeDateDisplay,
                DefaultDateRangeSelection = r.DefaultDateRangeSelection,
                ExportType = r.ExportType,
                HideDateRow = r.HideDateRow,
                Description = r.Description,
                HideEmployeeSelecter = r.HideEmployeeSelecter,
                HidePayrollSelection = r.HidePayrollSelection,
                HideStartEndDates = r.HideStartEndDates,
                IsSystem = r.IsSystem,
                LongDescription = r.LongDescription,
            };
        }


        #endregion

        #region "Payroll"

        /// <summary>
        /// Converts a payroll together with its days. Days goes through SwagToMobileDayList, which
        /// never returns null, so the result's Days is an empty list even when the proxy's Days is
        /// null.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.Payroll SwagToMobilePayroll(ZalroTro.Mobile.Shared.SwagProxy.Payroll r)
        {
            if (r == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.Payroll
            {
                CheckDate = r.CheckDate,
                ISEmployeeApproved = r.IsEmployeeApproved,
                CurrentPayrollID = r.CurrentPayrollID,
                Days = SwagToMobileDayList(r.Days),
                IsAdminApproved = r.IsAdminApproved,
                IsLocaked = r.IsLocaked,
                IsSupervisorApproved = r.IsSupervisorApproved,
                NextPayrollID = r.NextPayrollID,
                PeriodBegin = r.PeriodBegin,
                PeriodEnd = r.PeriodEnd,
                PreviousPayrollID = r.PreviousPayrollID,

            };
        }

        /// <summary>
        /// Reverse of SwagToMobilePayroll. MobileToSwagDayList also turns a null day list into an
        /// empty one, so the proxy payroll always carries a non-null Days list.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.Payroll MobileToSwagPayroll(ZalroTro.Presentation.Mobile.Payroll r)
        {
            if (r == null)
            {
                return null;
            }

            return new ZalroTro.Mobile.Shared.SwagProxy.Payroll
            {
                CheckDate = r.CheckDate,
                IsEmployeeApproved = r.ISEmployeeApproved,
                CurrentPayrollID = r.CurrentPayrollID,
                Days = MobileToSwagDayList(r.Days),
                IsAdminApproved = r.IsAdminApproved,
                IsLocaked = r.IsLocaked,
                IsSupervisorApproved = r.IsSupervisorApproved,
                NextPayrollID = r.NextPayrollID,
                PeriodBegin = r.PeriodBegin,
                PeriodEnd = r.PeriodEnd,
                PreviousPayrollID = r.PreviousPayrollID,

            };
        }

        #endregion

        #region "YearEnd"

        /// <summary>
        /// Wraps SwagToMobileYearEndPayrollForm over a list. A null list gives an empty list, and
        /// null forms stay as null entries.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.YearEndPayrollForm> SwagToMobileYearEndPayrollFormList(List<ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm> yearEndPayrollForms)
        {
            List<ZalroTro.Presentation.Mobile.YearEndPayrollForm> proxy = new List<ZalroTro.Presentation.Mobile.YearEndPayrollForm>();
            if (yearEndPayrollForms != null)
            {
                foreach (var item in yearEndPayrollForms)
                {
                    proxy.Add(SwagToMobileYearEndPayrollForm(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies the ten form fields, including the file identifiers and the Year and Quarter
        /// values, into a new app-side object. It returns null for null input.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.YearEndPayrollForm SwagToMobileYearEndPayrollForm(ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm y)
        {
            if (y == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.YearEndPayrollForm
            {
                Description = y.Description,
                EmployeeID = y.EmployeeID,
                EmployeePayrollFormID = y.EmployeePayrollFormID,
                FileExtention = y.FileExtention,
                FileID = y.FileID,
                FileName = y.FileName,
                FormType = y.FormType,
                ModifiedOn = y.ModifiedOn,
                Quarter = y.Quarter,
                Year = y.Year
            };

        }

        /// <summary>
        /// Reverse list wrapper with the same null handling: an empty list for null input and null
        /// entries for null forms.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm> MobileToSwagYearEndPayrollFormList(List<ZalroTro.Presentation.Mobile.YearEndPayrollForm> yearEndPayrollForms)
        {
            List<ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm> proxy = new List<ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm>();
            if (yearEndPayrollForms != null)
            {
                foreach (var item in yearEndPayrollForms)
                {
                    proxy.Add(MobileToSwagYearEndPayrollForm(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Mirror of SwagToMobileYearEndPayrollForm, copying the same ten fields in the other
        /// direction.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm MobileToSwagYearEndPayrollForm(ZalroTro.Presentation.Mobile.YearEndPayrollForm y)
        {
            if (y == null)
            {
                return null;
            }

            return new ZalroTro.Mobile.Shared.SwagProxy.YearEndPayrollForm
            {
                Description = y.Description,
                EmployeeID = y.EmployeeID,
                EmployeePayrollFormID = y.EmployeePayrollFormID,
                FileExtention = y.FileExtention,
                FileID = y.FileID,
                FileName = y.FileName,
                FormType = y.FormType,
                ModifiedOn = y.ModifiedOn,
                Quarter = y.Quarter,
                Year = y.Year
            };

        }

        #endregion

        #region "Day and Punch"

        /// <summary>
        /// Builds an app-side Day. Its three child lists are made by their list wrappers, so
        /// Exceptions, Hours and Punchs are never null on the result, even when the proxy's lists
        /// are null.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.Day SwagToMobileDay(SwagDay day)
        {
            if (day == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.Day()
            {
                Date = SharedHelper.SetDateTimeKindUnspecified(day.Date),
                Exceptions = SwagToMobilePunchExceptionList(day.Exceptions),
                Hours = SwagToMobileHourList(day.Hours),
                Punchs = SwagToMobilePunchList(day.Punchs),
            };
        }

        /// <summary>
        /// Null list gives an empty list; each day, with its nested lists, is converted in order.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.Day> SwagToMobileDayList(List<SwagDay> days)
        {
            List<ZalroTro.Presentation.Mobile.Day> proxy = new List<ZalroTro.Presentation.Mobile.Day>();
            if (days != null)
            {
                foreach (var item in days)
                {
                    proxy.Add(SwagToMobileDay(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Reverse of SwagToMobileDay. Here Date is copied as is, with no SharedHelper call, while
        /// the nested punch and hour converters still apply the helper to their own dates.
        /// </summary>
        public static SwagDay MobileToSwagDay(ZalroTro.Presentation.Mobile.Day day)
        {
            if (day == null)
            {
                return null;
            }

            return new SwagDay()
            {
                Date = day.Date,
                Exceptions = MobileToSwagPunchExceptionList(day.Exceptions),
                Hours = MobileToSwagHourList(day.Hours),
                Punchs = MobileToSwagPunchList(day.Punchs),
            };
        }

        /// <summary>
        /// Reverse list wrapper for days. It is also the entry point MobileToSwagPayroll uses for a
        /// payroll's days.
        /// </summary>
        public static List<SwagDay> MobileToSwagDayList(List<ZalroTro.Presentation.Mobile.Day> days)
        {
            List<SwagDay> proxy = new List<SwagDay>();
            if (days != null)
            {
                foreach (var item in days)
                {
                    proxy.Add(MobileToSwagDay(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Converts punch exceptions for SwagToMobileDay. A null list gives an empty list, and null
        /// items stay null.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.PunchException> SwagToMobilePunchExceptionList(List<SwagException> punchs)
        {
            List<ZalroTro.Presentation.Mobile.PunchException> proxy = new List<ZalroTro.Presentation.Mobile.PunchException>();
            if (punchs != null)
            {
                foreach (var item in punchs)
                {
                    proxy.Add(SwagToMobilePunchException(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies the six exception fields. The return type is written out in full, but the object
        /// built below uses the PunchException alias.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.PunchException SwagToMobilePunchException(SwagException h)
        {
            if (h == null)
            {
                return null;
            }

            // The alias PunchException at the top of the namespace refers to the
            // Presentation.Mobile type, not the proxy one, which is why this object matches the
            // return type.
            return new PunchException
            {
                Date = h.Date,
                Code = h.Code,
                Exception = h.Exception,
                Message = h.Message,
                Reviewed = h.Reviewed,
                Severity = h.Severity,
            };
        }

        /// <summary>
        /// Reverse list wrapper for exceptions, used by MobileToSwagDay.
        /// </summary>
        public static List<SwagException> MobileToSwagPunchExceptionList(List<ZalroTro.Presentation.Mobile.PunchException> punchs)
        {
            List<SwagException> proxy = new List<SwagException>();
            if (punchs != null)
            {
                foreach (var item in punchs)
                {
                    proxy.Add(MobileToSwagPunchException(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// SwagException is the alias for the proxy exception type. The same six fields as
        /// SwagToMobilePunchException are copied back.
        /// </summary>
        public static SwagException MobileToSwagPunchException(ZalroTro.Presentation.Mobile.PunchException h)
        {
            if (h == null)
            {
                return null;
            }

            return new SwagException
            {
                Date = h.Date,
                Code = h.Code,
                Exception = h.Exception,
                Message = h.Message,
                Reviewed = h.Reviewed,
                Severity = h.Severity,
            };
        }

        /// <summary>
        /// Converts a day's punches in order. A null list gives an empty list.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.Punch> SwagToMobilePunchList(List<ZalroTro.Mobile.Shared.SwagProxy.Punch> punchs)
        {
            List<ZalroTro.Presentation.Mobile.Punch> proxy = new List<ZalroTro.Presentation.Mobile.Punch>();
            if (punchs != null)
            {
                foreach (var item in punchs)
                {
                    proxy.Add(SwagToMobilePunch(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Reverse list wrapper for punches, used by MobileToSwagDay.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.Punch> MobileToSwagPunchList(List<ZalroTro.Presentation.Mobile.Punch> punchs)
        {
            List<ZalroTro.Mobile.Shared.SwagProxy.Punch> proxy = new List<ZalroTro.Mobile.Shared.SwagProxy.Punch>();
            if (punchs != null)
            {
                foreach (var item in punchs)
                {
                    proxy.Add(MobileToSwagPunch(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies every punch field into a new app-side Punch. Date and TimePunch pass through
        /// SharedHelper.SetDateTimeKindUnspecified, while ActualTimePunch is copied unchanged.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.Punch SwagToMobilePunch(ZalroTro.Mobile.Shared.SwagProxy.Punch h)
        {
            if (h == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.Punch
            {
                Date = SharedHelper.SetDateTimeKindUnspecified(h.Date),
                ActualTimePunch = h.ActualTimePunch,
                IsAdd = h.IsAdd,
                Details = h.Details,
                CapturedPhoto = h.CapturedPhoto,
                CapturedPhotoVerificationLevel = h.CapturedPhotoVerificationLevel,
                CostCenter1 = h.CostCenter1,
                CostCenter2 = h.CostCenter2,
                CostCenter3 = h.CostCenter3,
                CostCenter4 = h.CostCenter4,
                CostCenter5 = h.CostCenter5,
                IsEdit = h.IsEdit,
                ID = h.Id,
                IsDelete = h.IsDelete,
                IsEdited = h.IsEdited,
                Job = h.Job,
                Note = h.Note,
                PunchType = h.PunchType,
                EntryType = h.EntryType,
                Task = h.Task,
                TimePunch = SharedHelper.SetDateTimeKindUnspecified(h.TimePunch),
            };
        }

        /// <summary>
        /// Mirror of SwagToMobilePunch. It applies the same SharedHelper call to Date and
        /// TimePunch, and copies ActualTimePunch as is.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.Punch MobileToSwagPunch(ZalroTro.Presentation.Mobile.Punch h)
        {
            if (h == null)
            {
                return null;
            }

            return new ZalroTro.Mobile.Shared.SwagProxy.Punch
            {
                Date = SharedHelper.SetDateTimeKindUnspecified(h.Date),
                ActualTimePunch = h.ActualTimePunch,
                IsAdd = h.IsAdd,
                Details = h.Details,
                CapturedPhoto = h.CapturedPhoto,
                CapturedPhotoVerificationLevel = h.CapturedPhotoVerificationLevel,
                CostCenter1 = h.CostCenter1,
                CostCenter2 = h.CostCenter2,
                CostCenter3 = h.CostCenter3,
                CostCenter4 = h.CostCenter4,
                CostCenter5 = h.CostCenter5,
                IsEdit = h.IsEdit,
                Id = h.ID,
                IsDelete = h.IsDelete,
                IsEdited = h.IsEdited,
                Job = h.Job,
                Note = h.Note,
                PunchType = h.PunchType,
                EntryType = h.EntryType,
                Task = h.Task,
                TimePunch = SharedHelper.SetDateTimeKindUnspecified(h.TimePunch),
            };
        }

        #endregion // Day and Punch
        #region "Hour"

        /// <summary>
        /// Converts a day's hour entries. A null list gives an empty list, and null entries stay
        /// null.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.Hour> SwagToMobileHourList(List<ZalroTro.Mobile.Shared.SwagProxy.Hour> hours)
        {
            List<ZalroTro.Presentation.Mobile.Hour> proxy = new List<ZalroTro.Presentation.Mobile.Hour>();
            if (hours != null)
            {
                foreach (var item in hours)
                {
                    proxy.Add(SwagToMobileHour(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Reverse list wrapper for hours, used by MobileToSwagDay.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.Hour> MobileToSwagHourList(List<ZalroTro.Presentation.Mobile.Hour> hours)
        {
            List<ZalroTro.Mobile.Shared.SwagProxy.Hour> proxy = new List<ZalroTro.Mobile.Shared.SwagProxy.Hour>();
            if (hours != null)
            {
                foreach (var item in hours)
                {
                    proxy.Add(MobileToSwagHour(item));
                }
            }

            return proxy;
        }


        /// <summary>
        /// Copies the hour fields. Date passes through SharedHelper.SetDateTimeKindUnspecified, and
        /// ExcludeFromTotalHours is carried across unchanged.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.Hour SwagToMobileHour(ZalroTro.Mobile.Shared.SwagProxy.Hour h)
        {
            if (h == null)
            {
                return null;
            }

            return new ZalroTro.Presentation.Mobile.Hour
            {
                Date = SharedHelper.SetDateTimeKindUnspecified(h.Date),
                Hours = h.Hours,
                HourType = h.HourType,
                ExcludeFromTotalHours = h.ExcludeFromTotalHours,
            };
        }


        /// <summary>
        /// Mirror of SwagToMobileHour, applying the same Date handling in the proxy direction.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.Hour MobileToSwagHour(ZalroTro.Presentation.Mobile.Hour h)
        {
            if (h == null)
            {
                return null;
            }

            return new ZalroTro.Mobile.Shared.SwagProxy.Hour
            {
                Date = SharedHelper.SetDateTimeKindUnspecified(h.Date),
                Hours = h.Hours,
                HourType = h.HourType,
                ExcludeFromTotalHours = h.ExcludeFromTotalHours,
            };
        }

        #endregion // Hour

        #region "Lookup"

        //SwagProxy.LookupEntity2
        //Presentation.Mobile.LookupEntity

        public static ZalroTro.Presentation.Mobile.LookupEntity[] SwagToMobileLookupEntity2Array(ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2[] lookupEntity)
        {
            // The array is sized from the input, and a null input gives a zero-length array rather
            // than null. For example, three proxy entries give an array of length three, filled by
            // index.
            ZalroTro.Presentation.Mobile.LookupEntity[] le = new ZalroTro.Presentation.Mobile.LookupEntity[lookupEntity?.Length ?? 0];
            if (lookupEntity != null)
            {
                for (int i = 0; i < lookupEntity.Length; i++)
                {
                    // The fully qualified call resolves to the SwagToMobileLookupEntity2 method
                    // defined below. A null element leaves a null slot at the same index.
                    le[i] = ZalroTro.Mobile.Shared.DataAccess.DataContext.SwagToMobileLookupEntity2(lookupEntity[i]);
                }
            }

            return le;
        }

        /// <summary>
        /// List form of the lookup conversion. A null list gives an empty list.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.LookupEntity> SwagToMobileLookupEntity2List(List<ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2> les)
        {
            List<ZalroTro.Presentation.Mobile.LookupEntity> proxy = new List<ZalroTro.Presentation.Mobile.LookupEntity>();
            if (les != null)
            {
                foreach (var item in les)
                {
                    proxy.Add(ZalroTro.Mobile.Shared.DataAccess.DataContext.SwagToMobileLookupEntity2(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Reverse list form. It maps each app-side LookupEntity to a proxy LookupEntity2 in order.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2> MobileToSwagLookupEntity2List(List<ZalroTro.Presentation.Mobile.LookupEntity> les)
        {
            List<ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2> proxy = new List<ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2>();
            if (les != null)
            {
                foreach (var item in les)
                {
                    proxy.Add(ZalroTro.Mobile.Shared.DataAccess.DataContext.MobileToSwagLookupEntity2(item));
                }
            }

            return proxy;
        }

        /// <summary>
        /// Copies the seven lookup fields, including InActive, GroupID and OtherValue. It returns
        /// null for null input.
        /// </summary>
        public static ZalroTro.Presentation.Mobile.LookupEntity SwagToMobileLookupEntity2(ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2 lookupEntity)
        {
            if (lookupEntity == null)
            {
                return null;
            }
            return new ZalroTro.Presentation.Mobile.LookupEntity
            {
                InActive = lookupEntity.InActive,
                Code = lookupEntity.Code,
                Description = lookupEntity.Description,
                GroupID = lookupEntity.GroupID,
                Id = lookupEntity.Id,
                LookupType = lookupEntity.LookupType,
                OtherValue = lookupEntity.OtherValue,
            };
        }

        /// <summary>
        /// Array counterpart of MobileToSwagLookupEntity2List, with the same sizing rule: a null
        /// array gives an empty array of LookupEntity2.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2[] MobileToSwagLookupEntity2Array(ZalroTro.Presentation.Mobile.LookupEntity[] lookupEntity)
        {
            ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2[] le = new ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2[lookupEntity?.Length ?? 0];
            if (lookupEntity != null)
            {
                for (int i = 0; i < lookupEntity.Length; i++)
                {
                    le[i] = ZalroTro.Mobile.Shared.DataAccess.DataContext.MobileToSwagLookupEntity2(lookupEntity[i]);
                }
            }

            return le;
        }

        /// <summary>
        /// Mirror of SwagToMobileLookupEntity2, copying the same seven fields back into a proxy
        /// object.
        /// </summary>
        public static ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2 MobileToSwagLookupEntity2(ZalroTro.Presentation.Mobile.LookupEntity lookupEntity)
        {
            if (lookupEntity == null)
            {
                return null;
            }
            return new ZalroTro.Mobile.Shared.SwagProxy.LookupEntity2
            {
                InActive = lookupEntity.InActive,
                Code = lookupEntity.Code,
                Description = lookupEntity.Description,
                GroupID = lookupEntity.GroupID,
                Id = lookupEntity.Id,
                LookupType = lookupEntity.LookupType,
                OtherValue = lookupEntity.OtherValue,
            };
        }

        #endregion // Lookup
        #region "SystemModuleDataUpdated"

        /// <summary>
        /// Replaces the stored attachment bytes and file extension of every local expense row whose
        /// AttachmentID matches a dictionary key. Each key maps to a (bytes, extension) pair. The
        /// dictionary must not be null, since its Keys are read without a check. Keys that match no
        /// row change nothing.
        /// </summary>
        public static void UpdateExpenseImages(Dictionary<Guid, Tuple<byte[], string>> dictionary)
        {
            using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
            {
                // The keys are copied to an array, so the loop can index them by position while
                // the connection deletes and inserts rows.
                Guid[] keys = dictionary.Keys.ToArray<Guid>();
                int count = keys.Count();
                for (int i = 0; i < count; i++)
                {
                    Guid key = keys[i];
                    // The query finds every expense row with this attachment ID, so one attachment
                    // can update several expenses.
                    var employeeExpensesList = dataContext.Table<ZalroTro.Presentation.Mobile.EmployeeExpense>().Where(e => e.AttachmentID == key);
                    foreach (var item in employeeExpensesList)
                    {
                        // The row is deleted with raw SQL by its EmployeeExpenseId, and then the
                        // same object is inserted again with the new attachment data. The update
                        // therefore happens as a delete followed by an insert, not through Update.
                        string sql = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.EmployeeExpense, Constants.EmployeeExpenseId);
                        dataContext.Execute(sql, item.EmployeeExpenseId);

                        // keys[i] is the same value as key, so both Item1 and Item2 come from the
                        // tuple for this attachment.
                        item.Attachment = dictionary[keys[i]].Item1;
                        item.FileExtention = dictionary[keys[i]].Item2;
                        
                        dataContext.Insert(item);
                    }

                }
            }

        }

        /// <summary>
        /// Turns the proxy's string-keyed map into a Guid-keyed one. Each key must parse as a Guid,
        /// or the Guid constructor throws. Two strings that parse to the same Guid, for example the
        /// same value in upper and lower case, make Add throw a duplicate-key error. A null map
        /// gives an empty dictionary.
        /// </summary>
        public static Dictionary<Guid, Tuple<byte[], string>> SwagToMobileExpenseDict(Dictionary<string, ZalroTro.Mobile.Shared.SwagProxy.TupleOfByteOfAndString> dictionary)
        {
            Dictionary<Guid, Tuple<byte[], string>> mobileDictionary = new Dictionary<Guid, Tuple<byte[], string>>();
            if (dictionary != null)
            {
                foreach (var item in dictionary)
                {
                    // Each value is read through Item1 and Item2, so a null value in the proxy map
                    // throws here.
                    mobileDictionary.Add(new Guid(item.Key), new Tuple<byte[], string>(item.Value.Item1, item.Value.Item2));
                }
            }

            return mobileDictionary;
        }


        /// <summary>
        /// Overload for the proxy map. It converts the keys to Guids first and then runs the
        /// Guid-keyed update above, so both overloads share one update path.
        /// </summary>
        public static void UpdateExpenseImages(Dictionary<string, ZalroTro.Mobile.Shared.SwagProxy.TupleOfByteOfAndString> dictionary)
        {
            var newDictionary = SwagToMobileExpenseDict(dictionary);
            UpdateExpenseImages(newDictionary);
        }

        /// <summary>
        /// Stores one dependent in the local EmployeeDependentModel table. Any existing row with
        /// the same EmployeeDependedID is deleted, and a new row is inserted with the copied
        /// fields. Calling it twice with the same ID therefore leaves one row, not two.
        /// </summary>
        public static int UpdateInsert(ZalroTro.Presentation.Mobile.EmployeeDependent employeeDependentList)
        {
            EmployeeDependentModel employeeDependent = new EmployeeDependentModel();
            using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
            {
                // The delete runs before the fields are copied, and it goes by the incoming
                // EmployeeDependedID. A dependent whose ID is not yet stored simply skips the
                // delete and is inserted.
                string sql = string.Format("delete from \"{0}\" where \"{1}\" = ?", Constants.EmployeeDependentModel, Constants.EmployeeDependedID);
                dataContext.Execute(sql, employeeDependentList.EmployeeDependedID);
                employeeDependent.Address1 = employeeDependentList.Address1;
                employeeDependent.Address2 = employeeDependentList.Address2;
                employeeDependent.City = employeeDependentList.City;
                employeeDependent.DateOfBirth = employeeDependentList.DateOfBirth;
                employeeDependent.Email = employeeDependentList.Email;
                employeeDependent.EmployeeDependedID = employeeDependentList.EmployeeDependedID;
                employeeDependent.EmployeeID = employeeDependentList.EmployeeID;
                employeeDependent.FirstName = employeeDependentList.FirstName;
                employeeDependent.LastName = employeeDependentList.LastName;
                // MiddleInitial is stored as a string, so whatever type the app side uses is
                // turned into text with ToString.
                employeeDependent.MiddleInitial = employeeDependentList.MiddleInitial.ToString();
                employeeDependent.ModifiedOn = employeeDependentList.ModifiedOn;
                employeeDependent.Phone = employeeDependentList.Phone;
                employeeDependent.Relationship = employeeDependentList.Relationship;
                employeeDependent.SSN = employeeDependentList.SSN;
                employeeDependent.State = employeeDependentList.State;
                employeeDependent.Zip = employeeDependentList.Zip;
                employeeDependent.Gender = employeeDependentList.Gender;
                dataContext.Insert(employeeDependent);
                // The returned value is the model's EmployeeDependedID, read after the insert has
                // run.
                return employeeDependent.EmployeeDependedID;
            }
        }

        /// <summary>
        /// Replaces all stored LookupEntity rows with the manager's OtherLookups. The table is
        /// emptied first and then refilled, so lookups missing from OtherLookups are removed.
        /// </summary>
        public static void UpdateLookups(ZalroTro.Presentation.Mobile.PresentationManager manger)
        {
                using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
                {
                    dataContext.DeleteAll<ZalroTro.Presentation.Mobile.LookupEntity>();
                    // The second argument asks sqlite-net to run the inserts inside one
                    // transaction. The DeleteAll above runs before it, outside that transaction.
                    dataContext.InsertAll(manger.OtherLookups, true);
                }
        }

        /// <summary>
        /// Stores the last-update time for one module type. It finds the first SystemModule row
        /// with that ModuleType, inserts one if none exists, and otherwise updates it in place.
        /// </summary>
        public static void UpdateSystemModuleDataUpdated(SystemModuleType type, DateTime lastUpdated)
        {
            using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
            {
                var module = dataContext.Table<SystemModule>().Where(a => a.ModuleType == (int)type).FirstOrDefault();
                if (module == null)
                {
                    module = new SystemModule();
                    module.ModuleType = (int)type;
                    // The time is rebuilt without seconds or fractions. For example, 14:37:52.5 is
                    // stored as 14:37:00. The new DateTime has Kind Unspecified, whatever the Kind
                    // of lastUpdated.
                    module.LastUpdate = new DateTime(lastUpdated.Year, lastUpdated.Month, lastUpdated.Day, lastUpdated.Hour, lastUpdated.Minute, 0);
                    dataContext.Insert(module);
                }
                else
                {
                    // The same minute truncation is applied on the update path, so stored values
                    // are minute-precision in both branches.
                    module.LastUpdate = new DateTime(lastUpdated.Year, lastUpdated.Month, lastUpdated.Day, lastUpdated.Hour, lastUpdated.Minute, 0);
                    dataContext.Update(module);
                }
            }
        }

        /// <summary>
        /// Records when a module type was entered. It uses the same find-or-insert pattern as
        /// UpdateSystemModuleDataUpdated, but it writes TimeEntered and leaves LastUpdate
        /// untouched.
        /// </summary>
        public static void UpdateSystemModuleEntered(SystemModuleType type)
        {
            using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
            {
                var module = dataContext.Table<SystemModule>().Where(a => a.ModuleType == (int)type).FirstOrDefault();
                if (module == null)
                {
                    module = new SystemModule();
                    module.ModuleType = (int)type;
                    // DateTime.Now gives local time at full precision. Unlike LastUpdate, this
                    // value is not truncated to the minute.
                    module.TimeEntered = DateTime.Now;
                    dataContext.Insert(module);
                }
                else
                {
                    module.TimeEntered = DateTime.Now;
                    dataContext.Update(module);
                }
            }
        }

        /// <summary>
        /// Keeps one SystemRecord describing the signed-in user. It creates the record on first
        /// use, and on later calls it refreshes the record. When the user changes, it also clears
        /// the local records through ClearDatabaseRecords.
        /// </summary>
        public static void UpdateSystemRecords(DateTime entered, string userName, string userType)
        {
            using (SQLiteConnection dataContext = new DataContext().GetDataContextConnection())
            {
                SystemRecord record = null;
                // When the table has no rows, a record is built from scratch. Otherwise only the
                // first row is read and updated, so any further rows are never touched.
                if (dataContext.Table<SystemRecord>().Count() <= 0)
                {
                    record = new SystemRecord();
                    record.AppName = "ZalroTro Mobile";
                    // Entered is truncated to the minute, the same way as the module times. For
                    // example, 09:15:48 becomes 09:15:00.
                    record.Entered = new DateTime(entered.Year, entered.Month, entered.Day, entered.Hour, entered.Minute, 0);
                    record.UserType = userType;
                    record.UserName = userName;
                    dataContext.Insert(record);
                }
                else
                {
                    // The existing record is loaded here, so the previous user name and type can
                    // be compared before they are overwritten.
                    record = dataContext.Table<SystemRecord>().FirstOrDefault();
                    record.Entered = new DateTime(entered.Year, entered.Month, entered.Day, entered.Hour, entered.Minute, 0);

                    // The comparison must come before the two assignments below. Once they run,
                    // the record would always match, and a change of user or user type would no
                    // longer trigger ClearDatabaseRecords.
                    if (userName != record.UserName || record.UserType != userType)
                        ClearDatabaseRecords(false);

                    // The new user values are written and saved after any clearing has run, so the
                    // stored record always describes the current user.
                    record.UserName = userName;
                    record.UserType = userType;
                    dataContext.Update(record);
                }
            }
        }

        #endregion
    }
}
