/*
 * Flattens a favourite and its listing for display. Address, photos and agents stay as objects and
 * lists, while price, bedrooms, baths and finished square feet are kept as strings, and nothing
 * here parses or converts them.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A favourite joined with its property: Id is the favourite's id.
    /// </summary>
    public class PropertyViewDetails
    {
        public string Id { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ExternalListingId { get; set; }
        public bool IsFavorite { get; set; }
        public Address Address { get; set; }
        public string Price { get; set; }
        public string BedRooms { get; set; }
        public string Baths { get; set; }
        public string FinishedSqFt { get; set; }
        public List<string> PhotosUrls { get; set; }
        public List<ListingAgent> AgentDetails { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
