namespace RenneZo.Mobile
{
    /// <summary>
    /// The seller part of a user profile: the property and listing being sold.
    /// </summary>
    public class SellerDetails
    {
        public string CurrentPropertyId { get; set; }
        public string CurrentListingId { get; set; }
    }
}
