using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A favourite as saved: an empty Id adds it, IsDeleted true removes it.
    /// </summary>
    public class Favorites
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ExternalListingId { get; set; }
        public bool IsDeleted { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
