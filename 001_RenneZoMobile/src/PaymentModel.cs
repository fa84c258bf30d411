namespace RenneZo.Mobile
{
    /// <summary>
    /// One payout method row of the funding list; NameOnCard is the method's label.
    /// </summary>
    public class PaymentModel
    {
        public string NameOnCard { get; set; }
        public string CardType { get; set; }
    }
}
