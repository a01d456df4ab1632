namespace ZalroTro.Mobile.Shared
{
    public static class Constants2
    {
        /// <summary>
        /// Expense statuses in the order an approver works through them; Approved and Pending
        /// (requested) match Presentation.Mobile.Enums.ExpenseRequestStatus.
        /// </summary>
        public enum Statuses
        {
            Approved = 0,
            Pending = 1,
            Incomplete = 3,
        }
    }
}
