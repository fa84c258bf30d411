/*
 * Describes a saved property search. Scalar fields map straight to SQLite columns, and each nested
 * range or amenity object sits in a property marked [Ignore] with a string twin that carries it as
 * JSON. The Blob getters serialize on every read and the setters rebuild the object, so SQLite
 * sees only text while JSON serialization of the class sees only the objects. An empty or null
 * column sets the nested object to null.
 */
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A saved property search. Cached in SQLite; the nested ranges are kept as JSON text in their
    /// Blob columns.
    /// </summary>
    public class PropertyFilter
    {
        /// <summary>
        /// Id is the table's primary key, so saving a filter with an Id that already exists refers
        /// to that same row.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }
        public string UserId { get; set; }
        public string FilterName { get; set; }
        public string PropertyType { get; set; }
        public string ListingStatus { get; set; }
        public int MaxHoaFee { get; set; }
        /// <summary>
        /// MileRadius is nullable but MaxHoaFee is not, so an unset HOA fee reads as 0 rather than
        /// as absent.
        /// </summary>
        public int? MileRadius { get; set; }
        public bool ForeClosures { get; set; }
        public string SortBy { get; set; }

        [Ignore]
        public Address Address { get; set; }

        [JsonIgnore]
        public string AddressBlob
        {
            // The address text is rebuilt from the current Address on every read, so changing
            // Address alone is enough before a save.
            get { return JsonConvert.SerializeObject(Address); }
            set { Address = string.IsNullOrEmpty(value) ? null : value.Deserialize<Address>(); }
        }

        [Ignore]
        public PriceMinMax Price { get; set; }

        [JsonIgnore]
        public string PriceBlob
        {
            get { return JsonConvert.SerializeObject(Price); }
            // For example, a Price with Min 100000 and Max null is stored as
            // {"Min":100000.0,"Max":null}, and reading it back gives the same two bounds.
            set { Price = string.IsNullOrEmpty(value) ? null : value.Deserialize<PriceMinMax>(); }
        }

        /// <summary>
        /// The five range filters from here to YearBuilt all use MinMaxFilter, so a change to that
        /// type changes the JSON of all five columns.
        /// </summary>
        [Ignore]
        public MinMaxFilter BedRooms { get; set; }

        [JsonIgnore]
        public string BedRoomsBlob
        {
            get { return JsonConvert.SerializeObject(BedRooms); }
            set { BedRooms = string.IsNullOrEmpty(value) ? null : value.Deserialize<MinMaxFilter>(); }
        }

        [Ignore]
        public MinMaxFilter BathRooms { get; set; }

        [JsonIgnore]
        public string BathRoomsBlob
        {
            get { return JsonConvert.SerializeObject(BathRooms); }
            set { BathRooms = string.IsNullOrEmpty(value) ? null : value.Deserialize<MinMaxFilter>(); }
        }

        [Ignore]
        public MinMaxFilter HomeSizeSqFt { get; set; }

        [JsonIgnore]
        public string HomeSizeSqFtBlob
        {
            get { return JsonConvert.SerializeObject(HomeSizeSqFt); }
            // Home size and lot size follow the same pair pattern as bedrooms and bathrooms, with
            // one text column each.
            set { HomeSizeSqFt = string.IsNullOrEmpty(value) ? null : value.Deserialize<MinMaxFilter>(); }
        }

        [Ignore]
        public MinMaxFilter LotSize { get; set; }

        [JsonIgnore]
        public string LotSizeBlob
        {
            get { return JsonConvert.SerializeObject(LotSize); }
            set { LotSize = string.IsNullOrEmpty(value) ? null : value.Deserialize<MinMaxFilter>(); }
        }

        [Ignore]
        public MinMaxFilter YearBuilt { get; set; }

        [JsonIgnore]
        public string YearBuiltBlob
        {
            get { return JsonConvert.SerializeObject(YearBuilt); }
            // An empty YearBuilt column gives a null filter, not a range with both bounds empty.
            set { YearBuilt = string.IsNullOrEmpty(value) ? null : value.Deserialize<MinMaxFilter>(); }
        }

        /// <summary>
        /// TimeOnMarket uses LessThanMoreThanFilter instead of MinMaxFilter, so its JSON has a
        /// shape of its own.
        /// </summary>
        [Ignore]
        public LessThanMoreThanFilter TimeOnMarket { get; set; }

        [JsonIgnore]
        public string TimeOnMarketBlob
        {
            get { return JsonConvert.SerializeObject(TimeOnMarket); }
            set { TimeOnMarket = string.IsNullOrEmpty(value) ? null : value.Deserialize<LessThanMoreThanFilter>(); }
        }

        [Ignore]
        public AmenitiesFilter Amenities { get; set; }

        [JsonIgnore]
        public string AmenitiesBlob
        {
            get { return JsonConvert.SerializeObject(Amenities); }
            // The last pair follows the same rule: the amenities object is stored as one JSON
            // text, and an empty column leaves Amenities null.
            set { Amenities = string.IsNullOrEmpty(value) ? null : value.Deserialize<AmenitiesFilter>(); }
        }
    }
}
