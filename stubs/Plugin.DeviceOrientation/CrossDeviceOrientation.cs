// Stand-in for Xam.Plugin.DeviceOrientation (not served by any registry here): the members the app calls. Headless, the screen never turns, so OrientationChanged is never raised.
using System;
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait,
        LandscapeFlipped,
        PortraitFlipped
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public DeviceOrientations Orientation { get; set; }
    }

    public interface IDeviceOrientation
    {
        event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        void LockOrientation(DeviceOrientations orientation);

        void UnlockOrientation();
    }
}

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static IDeviceOrientation Current { get; } = new FixedOrientation();
    }

    class FixedOrientation : IDeviceOrientation
    {
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// LockOrientation does nothing in this stub, whereas the plugin locks the screen to the
        /// given orientation.
        /// </summary>
        public void LockOrientation(DeviceOrientations orientation)
        {
        }

        public void UnlockOrientation()
        {
        }
    }
}
