/*
 * Holds a payment card and its holder's billing details as plain settable properties. Nothing here
 * checks that CardType is 1-based or that ExpDate is in MMYY form.
 */
namespace RenneZo.Mobile
{
    /// <summary>
    /// CardType is the 1-based card kind; ExpDate is MMYY.
    /// </summary>
    public class CardDetails_DTO
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string NameOnCard { get; set; }
        public string CardNumber { get; set; }
        public int CardType { get; set; }
        public string ExpDate { get; set; }
        public int CVV { get; set; }
        public Address CardBillingAddress { get; set; }
        public string Role { get; set; }
        public string Email { get; set; }
    }
}
