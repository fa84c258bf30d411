/*
 * Holds a property with its listing, owner, agent, status and last activity, and keeps its nested
 * parts in SQLite as text. Each nested part is a pair: an object property marked [Ignore], which
 * sqlite-net leaves out of the table, and a string Blob property that becomes the column. Saving
 * reads the Blob getter, which turns the object into JSON, and loading calls the Blob setter,
 * which parses the text back. [JsonIgnore] keeps the Blob strings out of this type's own JSON, so
 * each part is sent once, as an object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A property with its listing, as saved and read by the property services. Cached in SQLite;
    /// the nested parts are kept as JSON text in their Blob columns.
    /// </summary>
    public class PropertyListingDetail
    {
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ExternalPropertyId { get; set; }
        public string OwnerId { get; set; }
        public string AgentId { get; set; }
        public string MainPicUrl { get; set; }
        public string PropertyListingStatus { get; set; }
        public DateTime? ListDate { get; set; }
        public string PackageName { get; set; }
        public string SearchResult { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        /// <summary>
        /// Unlike ListDate this is not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime ActivityDate { get; set; }

        [Ignore]
        public Address Address { get; set; }

        [JsonIgnore]
        public string AddressBlob
        {
            // The JSON is built again on each read, so changes made to Address after loading are
            // written on the next save.
            get { return JsonConvert.SerializeObject(Address); }
            // A null or empty column gives a null Address instead of being parsed.
            set { Address = string.IsNullOrEmpty(value) ? null : value.Deserialize<Address>(); }
        }

        [Ignore]
        public List<string> PhotosUrls { get; set; }

        /// <summary>
        /// For example, PhotosUrls holding a.jpg and b.jpg is stored as the text ["a.jpg","b.jpg"].
        /// </summary>
        [JsonIgnore]
        public string PhotosUrlsBlob
        {
            get { return JsonConvert.SerializeObject(PhotosUrls); }
            set { PhotosUrls = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<string>>(); }
        }

        [Ignore]
        public SaveHouseRequest House { get; set; }

        [JsonIgnore]
        public string HouseBlob
        {
            get { return JsonConvert.SerializeObject(House); }
            set { House = string.IsNullOrEmpty(value) ? null : value.Deserialize<SaveHouseRequest>(); }
        }

        [Ignore]
        public SaveRoomRequest Room { get; set; }

        [JsonIgnore]
        public string RoomBlob
        {
            get { return JsonConvert.SerializeObject(Room); }
            set { Room = string.IsNullOrEmpty(value) ? null : value.Deserialize<SaveRoomRequest>(); }
        }

        [Ignore]
        public SaveUtilitiesRequest Utilities { get; set; }

        [JsonIgnore]
        public string UtilitiesBlob
        {
            get { return JsonConvert.SerializeObject(Utilities); }
            set { Utilities = string.IsNullOrEmpty(value) ? null : value.Deserialize<SaveUtilitiesRequest>(); }
        }

        [Ignore]
        public SaveBuildingRequest Building { get; set; }

        [JsonIgnore]
        public string BuildingBlob
        {
            get { return JsonConvert.SerializeObject(Building); }
            set { Building = string.IsNullOrEmpty(value) ? null : value.Deserialize<SaveBuildingRequest>(); }
        }
    }
}
