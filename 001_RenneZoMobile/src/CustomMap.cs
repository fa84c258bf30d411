using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Map of listing pins. CustomPins holds the pins with their listing data (the same pins go
    /// into Pins to be shown); a tap on a pin is reported through Clicked with the pin's Id. The
    /// platform reports the touches of a drawn search area and adds its points to DrawlatLongs.
    /// </summary>
    public class CustomMap : Map
    {
        public static readonly BindableProperty CustomPinsProperty = BindableProperty.Create(nameof(CustomPins), typeof(List<CustomPin>), typeof(CustomMap), null,
                                                                                             defaultValueCreator: b => new List<CustomPin>());

        public List<CustomPin> CustomPins
        {
            get { return (List<CustomPin>)GetValue(CustomPinsProperty); }
            set { SetValue(CustomPinsProperty, value); }
        }

        /// <summary>
        /// The points of the area being drawn, in drawing order.
        /// </summary>
        public List<GeoLocation> DrawlatLongs { get; } = new List<GeoLocation>();

        public event EventHandler<MapTapEventArgs> Clicked;

        public event Action<Point> TouchStarted;

        public event Action<Point> TouchMoving;

        public event Action<Point> TouchEnded;

        /// <summary>
        /// Asks the platform to remove the drawn area from the map.
        /// </summary>
        public event Action ClearView;

        public void OnTap(string id)
        {
            Clicked?.Invoke(this, new MapTapEventArgs(id));
        }

        /// <summary>
        /// The platform's overlay reports a finger's down, moves and up over the map, in pixels.
        /// </summary>
        public void SendTouchStarted(Point point) => TouchStarted?.Invoke(point);

        public void SendTouchMoving(Point point) => TouchMoving?.Invoke(point);

        public void SendTouchEnded(Point point) => TouchEnded?.Invoke(point);

        /// <summary>
        /// Forgets the drawn area and has the platform remove it.
        /// </summary>
        public void ClearOverlayViews()
        {
            DrawlatLongs.Clear();
            ClearView?.Invoke();
        }
    }
}
