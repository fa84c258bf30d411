namespace RenneZo.Mobile
{
    /// <summary>
    /// The listing agent shown with a property's details and favourites.
    /// </summary>
    public class ListingAgent
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string ProfilePicUrl { get; set; }
        public string BrokerName { get; set; }
        public string OfficePhone { get; set; }
    }
}
