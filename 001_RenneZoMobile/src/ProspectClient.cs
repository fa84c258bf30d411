namespace RenneZo.Mobile
{
    /// <summary>
    /// A client or prospect of an agent or vendor.
    /// </summary>
    public class ProspectClient
    {
        public string UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhotoUrl { get; set; }
        public Contact Contact { get; set; }
        public Address Address { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string UserRole { get; set; }
    }
}
