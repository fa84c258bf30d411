/*
 * Asks for one user's aggregated commission for a given month and year.
 */
namespace RenneZo.Mobile
{
    public class UserAggregateCommissionRequest
    {
        public string userId { get; set; }
        public string TransactionMonth { get; set; }
        public string TransactionYear { get; set; }
    }
}
