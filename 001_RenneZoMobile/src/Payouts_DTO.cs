namespace RenneZo.Mobile
{
    /// <summary>
    /// A user's direct sales commissions, in total and for one month; amounts are text.
    /// </summary>
    public class Payouts_DTO
    {
        public string TotalCommission { get; set; }
        public string TotalEarned { get; set; }
        public string TotalPaid { get; set; }
        public string TotalPending { get; set; }
        public string MonthWiseCommission { get; set; }
        public string MonthWiseEarned { get; set; }
    }
}
