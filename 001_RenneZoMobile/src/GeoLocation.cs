/*
 * A geographic point held as its lat and lng values.
 */
namespace RenneZo.Mobile
{
    public class GeoLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }
}
