/*
 * Supplies fixed display texts through static fields, with no logic: short labels for statuses,
 * time types, benefits and deductions, plus full sentences for login failures and
 * push-notification prompts. Callers read the fields directly and need no instance.
 */
namespace ZalroTro.Mobile.Shared.Resources
{
    /// <summary>
    /// Texts shared by the data layer and the screens; status and type names are compared back to these when parsing, so a change here must keep them distinct.
    /// </summary>
    public class CommonStrings
    {
        /// <summary>
        /// Fields are static readonly rather than const, so other assemblies read the value at run
        /// time and see edits without recompiling, but the fields cannot serve as switch case
        /// labels or attribute arguments.
        /// </summary>
        public static readonly string Absence = "Absence";
        public static readonly string Administrator = "Administrator";
        public static readonly string All = "All";
        public static readonly string Amount = "Amount";
        public static readonly string Approved = "Approved";
        public static readonly string Available = "Available";
        public static readonly string Break = "Break";
        public static readonly string Child = "Child";
        public static readonly string CommuterBenefits = "Commuter Benefits";
        public static readonly string CompTime = "Comp Time";
        /// <summary>
        /// Decline and Declined differ only by the final letter, so a prefix test such as
        /// StartsWith(Decline) matches both, while an equality test tells them apart.
        /// </summary>
        public static readonly string Decline = "Decline";
        public static readonly string Declined = "Declined";
        public static readonly string Deductions = "Deductions";
        public static readonly string Dental = "Dental";
        public static readonly string DependentCareFSA = "Dependent Care FSA";
        public static readonly string DirectDeposits = "Direct Deposits";
        /// <summary>
        /// The text reads Long Term Disability, the reverse of the member name's word order, so any
        /// text lookup must use this wording and not the name.
        /// </summary>
        public static readonly string DisabilityLongTerm = "Long Term Disability";
        public static readonly string DisabilityShortTerm = "Short Term Disability";
        public static readonly string DomesticPartner = "Domestic Partner";
        public static readonly string Earnings = "Earnings";
        public static readonly string Employee = "Employee";
        public static readonly string Enrolled = "Enrolled";
        public static readonly string Error = "Error";
        public static readonly string First = "First";
        public static readonly string Flat = "Flat";
        public static readonly string GroupTermLife = "Group Term Life";
        public static readonly string HealthCareFSA = "Health Care FSA";
        public static readonly string HealthSavingsAccount = "Health Savings Account";
        public static readonly string Holiday = "Holiday";
        public static readonly string Job = "Job";
        public static readonly string Last = "Last";
        /// <summary>
        /// The three login messages are full sentences ending in a period, unlike the short labels
        /// around them, so they are meant to be shown whole rather than combined with other text.
        /// </summary>
        public static readonly string LoginErrorLockedCompanyMsg = "Your company's account is locked. Please contact your administrator.";
        public static readonly string LoginErrorLockedMsg = "Your account is locked. Please contact your administrator.";
        public static readonly string LoginErrorMsg = "The user name or password is incorrect.";
        public static readonly string Meal = "Meal";
        public static readonly string Medical = "Medical";
        public static readonly string Misc = "Misc";
        public static readonly string Name_Full = "Name";
        public static readonly string None = "None";
        public static readonly string NotFound = "Not Found";
        public static readonly string Overtime = "Overtime";
        public static readonly string Pending = "Pending";
        public static readonly string Percent = "Percent";
        public static readonly string Preferred = "Preferred";
        public static readonly string Premium = "Premium";
        /// <summary>
        /// This and the next string carry a {0} placeholder that string.Format fills with one
        /// argument; any literal brace added to the wording would have to be doubled, or formatting
        /// throws a FormatException.
        /// </summary>
        public static readonly string PushNotificationRegister = "Would you like {0} to receive push notifications on this device?";
        public static readonly string PushNotificationRegistered = "This device receives push notifications for another user. Would you like {0} to receive them too?";
        public static readonly string RemainOnCheck = "Remain On Check";
        public static readonly string Requested = "Requested";
        public static readonly string Scheduled = "Scheduled";
        public static readonly string Spouse = "Spouse";
        public static readonly string Started = "Started";
        public static readonly string Supervisor = "Supervisor";
        public static readonly string Taxes = "Taxes";
        public static readonly string Unavailable = "Unavailable";
        public static readonly string Vision = "Vision";
        public static readonly string VoluntaryLife = "Voluntary Life";
        public static readonly string Worked = "Worked";
    }
}
