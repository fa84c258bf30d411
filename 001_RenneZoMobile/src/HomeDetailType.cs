/*
 * Kinds of home detail a value can belong to, with None meaning no kind.
 */
namespace RenneZo.Mobile
{
    public enum HomeDetailType
    {
        None,
        Rooms,
        Appliances,
        ArchitecturalStyle,
        Basement,
        BuildingAmenities,
        CoolingType,
        Exterior,
        FloorCovering,
        HeatingFuel,
        HeatingType,
        IndoorFeatures,
        OutdoorAmenities,
        Parking,
        Roof,
        UtilitiesRooms,
        View
    }
}
