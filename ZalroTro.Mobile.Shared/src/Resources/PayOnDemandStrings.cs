/*
 * Supplies the status names and timeline sentences for pay-on-demand requests as static fields,
 * with no logic.
 */
namespace ZalroTro.Mobile.Shared.Resources
{
    /// <summary>
    /// Pay-on-demand status names and timeline messages; {0} and {1} are filled by string.Format.
    /// </summary>
    public class PayOnDemandStrings
    {
        /// <summary>
        /// Approved, Declined, Pending and Requested repeat the texts of the CommonStrings members
        /// with those names, but they are separate fields, so editing one does not change the
        /// other.
        /// </summary>
        public static readonly string Approved = "Approved";
        public static readonly string Cancelled = "Cancelled";
        public static readonly string Declined = "Declined";
        public static readonly string Drafted = "Drafted";
        public static readonly string EmployerNotification = "Your employer has been notified of your request.";
        public static readonly string Funded = "Funded";
        public static readonly string OnHold = "On Hold";
        public static readonly string Paid = "Paid";
        public static readonly string Pending = "Pending";
        public static readonly string Processing = "Processing";
        public static readonly string RequestOnHold = "Your request is on hold.";
        /// <summary>
        /// {0} sits right before the period, so the filler needs its own leading space; an empty
        /// argument gives Your request was approved.
        /// </summary>
        public static readonly string RequestWasApproved = "Your request was approved{0}.";
        public static readonly string RequestWasCancelled = "Your request was cancelled.";
        public static readonly string RequestWasDeclined = "Your request was declined";
        public static readonly string RequestWasReceivedFor = "Your request for {0} was received.";
        public static readonly string Requested = "Requested";
        /// <summary>
        /// Takes two arguments, {0} first and {1} second.
        /// </summary>
        public static readonly string SentDelivered = "{0} was sent to {1}.";
        public static readonly string SentDraft = "{0} was drafted from your employer.";
        public static readonly string TransactionBeingProcessed = "Your transaction is being processed.";
        public static readonly string TransactionCompleted = "Your transaction is completed.";
    }
}
