/*
 * A postal address with optional coordinates; Latitude and Longitude are null when no position is
 * known.
 */
namespace RenneZo.Mobile
{
    public class Address
    {
        public string StreetAddress { get; set; }
        public string Apt { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string County { get; set; }
        public string ZipCode5 { get; set; }
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }
    }
}
