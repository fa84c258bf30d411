// Stand-in for Xamarin.Forms.Maps.Android and Google Play services' Android.Gms.Maps: the members the Droid head calls. The map keeps what is put on it; its camera looks at the element's visible region.
using System;
using System.Collections;
using System.Collections.Generic;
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

        public static void Init(global::Android.App.Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        public MapRenderer(Context context) : base(context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new MapView(Context));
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
            foreach (var pin in Element.Pins)
            {
                map.AddMarker(CreateMarker(pin));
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

        public MapView(Context context) : base(context)
        {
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
                return new LatLng(-point.Y / 1000.0, point.X / 1000.0);
            }
            var metrics = View.Resources.DisplayMetrics;
            double width = View.Width > 0 ? View.Width : metrics.WidthPixels, height = View.Height > 0 ? View.Height : metrics.HeightPixels;
            var degrees = region.Radius.Meters / 111320.0 / (Math.Min(width, height) / 2);
            var latitude = region.Center.Latitude - (point.Y - height / 2) * degrees;
            return new LatLng(latitude, region.Center.Longitude + (point.X - width / 2) * degrees / Math.Cos(region.Center.Latitude * Math.PI / 180));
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
            var marker = new Marker(options);
            Markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            Polylines.Add(options);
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
        internal Marker(MarkerOptions options)
        {
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
        }

        public LatLng Position { get; }
        public string Title { get; }
        public string Snippet { get; }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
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
