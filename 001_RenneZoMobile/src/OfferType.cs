/*
 * Two values, Accept (0) and Reject (1), in declaration order.
 */
namespace RenneZo.Mobile
{
    public enum OfferType
    {
        Accept,
        Reject
    }
}
