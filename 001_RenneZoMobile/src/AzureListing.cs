using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A listing document of the search index. Cached in SQLite; photoUrls and location are kept as
    /// JSON text in their Blob columns.
    /// </summary>
    public class AzureListing
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ExternalListingId { get; set; }
        public string AddressLine { get; set; }
        public string Apt { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string ZipCode5 { get; set; }
        public double? price { get; set; }
        public int? bedRooms { get; set; }
        public double? baths { get; set; }
        public double? finishedSqFt { get; set; }
        public string mainPicUrl { get; set; }
        public DateTime? listDate { get; set; }

        [Ignore]
        public List<string> photoUrls { get; set; }

        [JsonIgnore]
        public string PhotoUrlsBlob
        {
            get { return JsonConvert.SerializeObject(photoUrls); }
            set { photoUrls = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<string>>(); }
        }

        [Ignore]
        public GeoPoint location { get; set; }

        [JsonIgnore]
        public string LocationBlob
        {
            get { return JsonConvert.SerializeObject(location); }
            set { location = string.IsNullOrEmpty(value) ? null : value.Deserialize<GeoPoint>(); }
        }

        /// <summary>
        /// Set by the app from the user's favourites, not by the index.
        /// </summary>
        public bool IsFavorite { get; set; }
        public string FavoriteId { get; set; }
        public string SearchResult { get; set; }

        /// <summary>
        /// GeoJSON point: coordinates are [longitude, latitude].
        /// </summary>
        public class GeoPoint
        {
            public string type { get; set; }
            public List<double> coordinates { get; set; }
        }
    }
}
