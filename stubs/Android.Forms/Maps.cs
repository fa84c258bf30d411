// Stand-in for Xamarin.Forms.Maps.Android and Google Play services' Android.Gms.Maps: the members the Droid head calls. The map keeps what is put on it, its markers follow the element's pins and a finger's tap on one clicks it; its camera looks at the element's visible region.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only the flag is set. The activity and bundle are ignored here, whereas the real Init
        /// also initializes the Google Maps SDK with the activity.
        /// </summary>
        public static void Init(global::Android.App.Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        readonly List<(Pin Pin, Marker Marker)> markers = new List<(Pin, Marker)>();

        public MapRenderer(Context context) : base(context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                ((INotifyCollectionChanged)e.OldElement.Pins).CollectionChanged -= OnPinsChanged;
            }
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    // Unlike the real renderer, this stub calls neither OnCreate nor GetMapAsync
                    // on the new view, so NativeMap stays null and pins get no markers until
                    // GetMapAsync is called.
                    SetNativeControl(new MapView(Context));
                }
                ((INotifyCollectionChanged)e.NewElement.Pins).CollectionChanged += OnPinsChanged;
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map) => OnMapReady(map);

        /// <summary>
        /// Puts a marker on the map for each of the element's pins.
        /// </summary>
        protected virtual void OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            (map.Projection.Region, map.Projection.View) = (() => Element.VisibleRegion, Control);
            AddMarkers(Element.Pins);
        }

        /// <summary>
        /// Once the map is ready its markers follow the element's pins: added, removed, and all
        /// made anew when the pins are cleared.
        /// </summary>
        void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NativeMap == null)
            {
                return;
            }
            foreach (var (pin, marker) in markers.ToList())
            {
                if (e.Action == NotifyCollectionChangedAction.Reset || e.OldItems?.Contains(pin) == true)
                {
                    marker.Remove();
                    markers.Remove((pin, marker));
                }
            }
            AddMarkers(e.Action == NotifyCollectionChangedAction.Reset ? (IEnumerable)Element.Pins : e.NewItems ?? new Pin[0]);
        }

        void AddMarkers(IEnumerable pins)
        {
            foreach (Pin pin in pins)
            {
                markers.Add((pin, NativeMap.AddMarker(CreateMarker(pin))));
            }
        }

        protected virtual MarkerOptions CreateMarker(Pin pin)
        {
            return new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address);
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : FrameLayout
    {
        GoogleMap map;
        float downX, downY;

        public MapView(Context context) : base(context)
        {
        }

        /// <summary>
        /// A finger lifted where it went down (within 8 dp) taps the map there.
        /// </summary>
        public override bool OnTouchEvent(global::Android.Views.MotionEvent e)
        {
            var slop = 8 * Resources.DisplayMetrics.Density;
            if (e.Action == global::Android.Views.MotionEventActions.Down)
            {
                (downX, downY) = (e.GetX(), e.GetY());
            }
            else if (e.Action == global::Android.Views.MotionEventActions.Up && Math.Abs(e.GetX() - downX) <= slop && Math.Abs(e.GetY() - downY) <= slop)
            {
                map?.Tap(e.GetX(), e.GetY(), Resources.DisplayMetrics.Density);
            }
            return true;
        }

        /// <summary>
        /// The map is ready once the main looper runs.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            new Handler().Post(() => callback.OnMapReady(map ??= new GoogleMap()));
        }
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ScrollGesturesEnabled { get; set; } = true;
        public bool ZoomGesturesEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; }

        /// <summary>
        /// Only scroll and zoom are set, the two gestures this stub models; the real method also
        /// turns tilt and rotate gestures on or off.
        /// </summary>
        public void SetAllGesturesEnabled(bool enabled) => ScrollGesturesEnabled = ZoomGesturesEnabled = enabled;
    }

    /// <summary>
    /// The camera looks at the element's visible region: its centre in the middle of the map view
    /// (the screen's size until the view is laid out), its radius to the nearer edge.
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        internal Func<Xamarin.Forms.Maps.MapSpan> Region;
        internal global::Android.Views.View View;

        public LatLng FromScreenLocation(Point point)
        {
            var region = Region?.Invoke();
            if (region == null)
            {
                // With no region the stub falls back to a fixed scale of 1000 pixels per degree
                // about 0,0. With a region it uses a flat scale. The real projection follows the
                // map's camera on a Web Mercator map.
                return new LatLng(-point.Y / 1000.0, point.X / 1000.0);
            }
            var (width, height, degrees, cos) = Scale(region);
            var latitude = region.Center.Latitude - (point.Y - height / 2) * degrees;
            return new LatLng(latitude, region.Center.Longitude + (point.X - width / 2) * degrees / cos);
        }

        /// <summary>Where a place is on the map view, in pixels (the reverse of FromScreenLocation).</summary>
        internal (double X, double Y) ToScreenLocation(LatLng place)
        {
            var region = Region?.Invoke();
            if (region == null)
            {
                return (place.Longitude * 1000, -place.Latitude * 1000);
            }
            var (width, height, degrees, cos) = Scale(region);
            return (width / 2 + (place.Longitude - region.Center.Longitude) * cos / degrees, height / 2 - (place.Latitude - region.Center.Latitude) / degrees);
        }

        (double Width, double Height, double Degrees, double Cos) Scale(Xamarin.Forms.Maps.MapSpan region)
        {
            var metrics = View.Resources.DisplayMetrics;
            double width = View.Width > 0 ? View.Width : metrics.WidthPixels, height = View.Height > 0 ? View.Height : metrics.HeightPixels;
            return (width, height, region.Radius.Meters / 111320.0 / (Math.Min(width, height) / 2), Math.Cos(region.Center.Latitude * Math.PI / 180));
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public bool MyLocationEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public Projection Projection { get; } = new Projection();

        public List<Marker> Markers { get; } = new List<Marker>();

        public List<PolylineOptions> Polylines { get; } = new List<PolylineOptions>();

        public List<PolygonOptions> Polygons { get; } = new List<PolygonOptions>();

        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options, this);
            Markers.Add(marker);
            return marker;
        }

        /// <summary>
        /// A tap at a pixel of the map clicks the top marker whose icon (anchored at its position by
        /// the middle of its bottom edge) is within a fingertip (24 dp) of it.
        /// </summary>
        internal void Tap(float x, float y, float density)
        {
            var finger = 24 * density;
            var marker = Markers.LastOrDefault(m =>
            {
                var (mx, my) = Projection.ToScreenLocation(m.Position);
                // A marker without an icon counts as zero-sized here, so only the fingertip margin
                // around its position is hit; the real map draws and hit-tests its default pin.
                double width = m.Icon?.Bitmap?.Width ?? 0, height = m.Icon?.Bitmap?.Height ?? 0;
                return x >= mx - width / 2 - finger && x <= mx + width / 2 + finger && y >= my - height - finger && y <= my + finger;
            });
            if (marker != null)
            {
                MarkerClick?.Invoke(this, new MarkerClickEventArgs(true, marker));
            }
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            Polylines.Add(options);
            // The returned Polyline is an empty object not tied to the map, unlike the real one,
            // which can later change or remove the drawn line.
            return new Polyline();
        }

        public Polygon AddPolygon(PolygonOptions options)
        {
            Polygons.Add(options);
            return new Polygon();
        }

        public void Clear()
        {
            Markers.Clear();
            Polylines.Clear();
            Polygons.Clear();
        }

        public interface IInfoWindowAdapter
        {
            global::Android.Views.View GetInfoContents(Marker marker);

            global::Android.Views.View GetInfoWindow(Marker marker);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }

            public Marker Marker { get; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Values are stored as given; the real LatLng clamps latitude to -90..90 and wraps
        /// longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal Bitmap Bitmap;
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor { Bitmap = image };
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;

        internal Marker(MarkerOptions options, GoogleMap map)
        {
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
            this.map = map;
        }

        public LatLng Position { get; }
        public string Title { get; }
        public string Snippet { get; }
        internal BitmapDescriptor Icon { get; }

        internal void Remove() => map.Markers.Remove(this);
    }

    public class PolylineOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
        /// <summary>
        /// Width and Color start at 0 here, where the real options default to a 10-pixel black
        /// line.
        /// </summary>
        public float Width { get; private set; }
        public int Color { get; private set; }

        public PolylineOptions Add(LatLng point)
        {
            Points.Add(point);
            return this;
        }

        public PolylineOptions InvokeWidth(float width)
        {
            Width = width;
            return this;
        }

        public PolylineOptions InvokeColor(int color)
        {
            Color = color;
            return this;
        }
    }

    public class PolygonOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
        public List<List<LatLng>> Holes { get; } = new List<List<LatLng>>();
        /// <summary>
        /// Stroke colour and width start at 0 here; the real options default to a 10-pixel black
        /// stroke, with a transparent fill as here.
        /// </summary>
        public int StrokeColor { get; private set; }
        public float StrokeWidth { get; private set; }
        public int FillColor { get; private set; }

        public PolygonOptions AddAll(Java.Lang.IIterable points)
        {
            foreach (LatLng point in (IEnumerable)points)
            {
                Points.Add(point);
            }
            return this;
        }

        public PolygonOptions AddHole(Java.Lang.IIterable points)
        {
            var hole = new List<LatLng>();
            foreach (LatLng point in (IEnumerable)points)
            {
                hole.Add(point);
            }
            Holes.Add(hole);
            return this;
        }

        public PolygonOptions InvokeStrokeColor(int color)
        {
            StrokeColor = color;
            return this;
        }

        public PolygonOptions InvokeStrokeWidth(float width)
        {
            StrokeWidth = width;
            return this;
        }

        public PolygonOptions InvokeFillColor(int color)
        {
            FillColor = color;
            return this;
        }
    }

    public class Polyline : Java.Lang.Object
    {
    }

    public class Polygon : Java.Lang.Object
    {
    }
}
