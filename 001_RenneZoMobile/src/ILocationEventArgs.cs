/*
 * Coordinates carried by ILocation's locationObtained event, read as lat and lng.
 */
namespace RenneZo.Mobile
{
    public interface ILocationEventArgs
    {
        double lat { get; }

        double lng { get; }
    }
}
