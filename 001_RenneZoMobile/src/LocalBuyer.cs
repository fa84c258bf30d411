/*
 * Holds only a buyer's ID, as a string.
 */
namespace RenneZo.Mobile
{
    public class LocalBuyer
    {
        public string BuyerId { get; set; }
    }
}
