/*
 * Provides the device location to shared code through the dependency service. ObtainMyLocation
 * registers this object for network-provider updates, and each non-null fix is raised as
 * locationObtained with its latitude and longitude. Updates keep arriving until the object is
 * finalized.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using RenneZo.Mobile;
using System;
using Xamarin.Forms;

[assembly: Dependency(typeof(RenneZo.Droid.MyLocations))]
namespace RenneZo.Droid
{
    public class LocationEventArgs : EventArgs, ILocationEventArgs
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class MyLocations : Java.Lang.Object, ILocation, ILocationListener
    {
        LocationManager lm;
        public event EventHandler<ILocationEventArgs> locationObtained;

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, global::Android.Locations.Availability status, Bundle extras)
        {
        }

        public void ObtainMyLocation()
        {
            lm = (LocationManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.LocationService);
            // A minimum time and distance of zero ask for every update the provider delivers.
            lm.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);
        }

        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                LocationEventArgs args = new LocationEventArgs();
                args.lat = location.Latitude;
                args.lng = location.Longitude;
                locationObtained?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Stops location updates when the object is finalized; lm is null if ObtainMyLocation
        /// never ran.
        /// </summary>
        ~MyLocations()
        {
            lm?.RemoveUpdates(this);
        }
    }
}
