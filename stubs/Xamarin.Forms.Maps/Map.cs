// Stand-in for Xamarin.Forms.Maps (not served by any registry here): the map view, its pins and the value types the app uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street,
        Hybrid
    }

    public enum PinType
    {
        Place
    }

    public struct Position
    {
        /// <summary>
        /// Values are stored as given, whereas the Xamarin.Forms.Maps Position clamps latitude to
        /// -90..90 and longitude to -180..180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);

        public override bool Equals(object obj) => obj is Position other && other.Latitude == Latitude && other.Longitude == Longitude;

        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
    }

    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapType MapType { get; set; }

        public bool HasZoomEnabled { get; set; } = true;

        public bool HasScrollEnabled { get; set; } = true;

        public bool IsShowingUser { get; set; }

        /// <summary>The region the map shows: the last one it was moved to.</summary>
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// VisibleRegion is set at once here, whereas in Xamarin.Forms.Maps the native map renderer
        /// updates it after the map has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }
}
