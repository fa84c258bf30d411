using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Option lists of the home details editor. Cached in SQLite; room, utilities and building are
    /// kept as JSON text in their Blob columns.
    /// </summary>
    public class HomeDetailsStaticContent
    {
        public string Id { get; set; }
        public string CultureInfo { get; set; }
        public string Doctype { get; set; }

        [Ignore]
        public RoomStatic room { get; set; }

        [JsonIgnore]
        public string RoomBlob
        {
            get { return JsonConvert.SerializeObject(room); }
            set { room = string.IsNullOrEmpty(value) ? null : value.Deserialize<RoomStatic>(); }
        }

        [Ignore]
        public UtilitiesStatic utilities { get; set; }

        [JsonIgnore]
        public string UtilitiesBlob
        {
            get { return JsonConvert.SerializeObject(utilities); }
            set { utilities = string.IsNullOrEmpty(value) ? null : value.Deserialize<UtilitiesStatic>(); }
        }

        [Ignore]
        public BuildingStatic building { get; set; }

        [JsonIgnore]
        public string BuildingBlob
        {
            get { return JsonConvert.SerializeObject(building); }
            set { building = string.IsNullOrEmpty(value) ? null : value.Deserialize<BuildingStatic>(); }
        }
    }
}
