/*
 * Keeps each of the three nested values in two forms. SQLite skips the object property marked
 * [Ignore], and JSON skips its string twin marked [JsonIgnore], so the table stores JSON text
 * while serialized JSON carries the objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A listing's detail as shown to buyers. Cached in SQLite; Address, Photos and AgentDetails are
    /// kept as JSON text in their Blob columns.
    /// </summary>
    public class PropertyDetailsRequest
    {
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ExternalListingId { get; set; }
        public string SellerId { get; set; }
        public string SellerAgentId { get; set; }
        public string Price { get; set; }
        public string BedRooms { get; set; }
        public string Baths { get; set; }
        public string FinishedSqFt { get; set; }
        public bool IsFavorite { get; set; }
        public string AdditionalInfo { get; set; }
        public string ListingUrl { get; set; }

        [Ignore]
        public Address Address { get; set; }

        /// <summary>
        /// SQLite reads this getter when it writes the row and calls the setter when it loads one,
        /// so the column always matches Address at the time of the write.
        /// </summary>
        [JsonIgnore]
        public string AddressBlob
        {
            // Serialized afresh on every read; a null Address becomes the text null, not an empty
            // column.
            get { return JsonConvert.SerializeObject(Address); }
            // An empty or null column sets Address to null without calling Deserialize.
            set { Address = string.IsNullOrEmpty(value) ? null : value.Deserialize<Address>(); }
        }

        [Ignore]
        public List<string> Photos { get; set; }

        [JsonIgnore]
        public string PhotosBlob
        {
            // The photo list follows the same rule: a null list is stored as the text null, and an
            // empty column gives a null list.
            get { return JsonConvert.SerializeObject(Photos); }
            set { Photos = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<string>>(); }
        }

        [Ignore]
        public List<ListingAgent> AgentDetails { get; set; }

        [JsonIgnore]
        public string AgentDetailsBlob
        {
            // The agent list is stored as one JSON array in a single column, so it is never split
            // into rows.
            get { return JsonConvert.SerializeObject(AgentDetails); }
            set { AgentDetails = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<ListingAgent>>(); }
        }
    }
}
