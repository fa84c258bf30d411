/*
 * Card payment data: the holder's name (whole and split), card number, expiry text, billing
 * address and a type id.
 */
namespace RenneZo.Mobile
{
    public class PaymentDetailsRequest
    {
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CardNumber { get; set; }
        public string ExpirationDate { get; set; }
        public BillingAddress BillingAddress { get; set; }
        public string TypeId { get; set; }
    }
}
