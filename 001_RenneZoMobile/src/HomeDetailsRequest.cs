/*
 * Wraps one property listing detail for a home details request.
 */
namespace RenneZo.Mobile
{
    public class HomeDetailsRequest
    {
        public PropertyListingDetail PropertyListingDetail { get; set; }
    }
}
