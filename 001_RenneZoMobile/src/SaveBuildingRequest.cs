using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The building part of a property; values are the lower-cased options of BuildingStatic.
    /// </summary>
    public class SaveBuildingRequest
    {
        public List<string> BuildingAmenities { get; set; }
        public string ArchitecturalStyle { get; set; }
        public List<string> Exterior { get; set; }
        public List<string> OutdoorAmenities { get; set; }
        public List<string> Parking { get; set; }
        public List<string> Roof { get; set; }
        public List<string> View { get; set; }
    }
}
