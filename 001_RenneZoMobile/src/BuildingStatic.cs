/*
 * Building option lists stored as raw strings; callers split each one on '|' to get the choices,
 * so "A|B" gives two.
 */
namespace RenneZo.Mobile
{
    /// <summary>
    /// Building options, each a '|'-separated list.
    /// </summary>
    public class BuildingStatic
    {
        public string BuildingAmenities { get; set; }
        public string ArchitecturalStyle { get; set; }
        public string Exterior { get; set; }
        public string OutdoorAmenities { get; set; }
        public string Parking { get; set; }
        public string Roof { get; set; }
        public string View { get; set; }
    }
}
