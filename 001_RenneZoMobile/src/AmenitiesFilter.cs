/*
 * Amenity criteria: yes/no flags, a basement type, a less-than/more-than bound on stories and a
 * min/max range of parking spaces.
 */
namespace RenneZo.Mobile
{
    public class AmenitiesFilter
    {
        public bool Fireplace { get; set; }
        public bool Waterfront { get; set; }
        public bool Parking { get; set; }
        public bool View { get; set; }
        public bool Pool { get; set; }
        public bool Porch { get; set; }
        public string BasementType { get; set; }
        public LessThanMoreThanFilter BuildingStories { get; set; }
        public MinMaxFilter ParkingSpaces { get; set; }
    }
}
