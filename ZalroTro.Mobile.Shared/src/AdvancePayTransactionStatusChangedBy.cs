/// <summary>
/// Who moved a pay-on-demand transaction to its status. Like AdvancePayTransactionStatus, this
/// enum has no namespace.
/// </summary>
public enum AdvancePayTransactionStatusChangedBy
{
    SystemProcess = 0,
}
