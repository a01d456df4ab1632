/*
 * Lists the states an advance-pay transaction can move through, numbered explicitly from 0 to 9,
 * each with a Description attribute for display text; the enum sits outside any namespace.
 */
using System.ComponentModel;

public enum AdvancePayTransactionStatus
{
    [Description("Requested")]
    Requested = 0,
    [Description("Pending")]
    Pending = 1,
    [Description("Employee Canceled Request")]
    Cancelled = 2,
    [Description("Approved By Employer")]
    Approved = 3,
    [Description("Declined By Employer")]
    Declined = 4,
    [Description("Processing Transaction")]
    Processing = 5,
    [Description("On Hold By System")]
    OnHold = 6,
    [Description("Funded - Sent To Employee's Account")]
    Funded = 7,
    [Description("Drafted - Funds Drafted From Employer")]
    Drafted = 8,
    [Description("Paid Back")]
    Paid = 9,
}
