/*
 * Builds the mobile PayrollPreview from the proxy one. The check list goes through
 * SwagToMobileCheckList, validation messages through the method below, and TotalCaseRequired is
 * copied as is.
 */
using ZalroTro.Presentation.Mobile;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        /// <summary>
        /// The proxy preview's properties are read directly, so it must not be null.
        /// </summary>
        public static PayrollPreview SwagToMobilePayrollPreview(SwagProxy.PayrollPreview swagPayrollPreview)
        {
            return new PayrollPreview
            {
                CalculateChecks = SwagToMobileCheckList(swagPayrollPreview.CalculateChecks),
                TotalCaseRequired = swagPayrollPreview.TotalCaseRequired,
                ValidationMessages = SwagToMobilePayrollValidationMessageRecord(swagPayrollPreview.ValidationMessages),
            };
        }

        public static List<PayrollValidationMessageRecord> SwagToMobilePayrollValidationMessageRecord(List<SwagProxy.PayrollValidationMessageRecord> payrollValMessageRecord)
        {
            List<PayrollValidationMessageRecord> messageRecord = new List<PayrollValidationMessageRecord>();
            // A null list gives an empty list rather than null, so ValidationMessages built here
            // is never null; three records in give three out, in the same order.
            if (payrollValMessageRecord != null)
            {
                // Only Severity and Message are copied into each new record.
                foreach (SwagProxy.PayrollValidationMessageRecord message in payrollValMessageRecord)
                {
                    PayrollValidationMessageRecord mesRec = new PayrollValidationMessageRecord();
                    mesRec.Severity = message.Severity;
                    mesRec.Message = message.Message;
                    messageRecord.Add(mesRec);
                }
            }
            return messageRecord;
        }
    }
}
