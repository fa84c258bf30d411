namespace RenneZo.Mobile
{
    /// <summary>
    /// A user's payout account: a card or a bank account (ACH).
    /// </summary>
    public class Payment_DTO
    {
        public string UserId { get; set; }
        public CardDetails_DTO CardDetails_DTO { get; set; }
        public BankAccountDetails_DTO BankAccountDetails_DTO { get; set; }
    }
}
