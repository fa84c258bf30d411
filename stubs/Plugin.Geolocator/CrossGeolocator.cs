// Stand-in for Xam.Plugin.Geolocator (not served by any registry here): the members the app calls. Until the Android host sets the device's own (Forms.Init), there is no location service, so no position is known.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        Task<Position> GetLastKnownLocationAsync();

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; set; } = new NoGeolocator();
    }

    class NoGeolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;

        public bool IsGeolocationAvailable => false;

        public bool IsGeolocationEnabled => false;

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult<Position>(null);

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) => Task.FromResult<Position>(null);
    }
}
