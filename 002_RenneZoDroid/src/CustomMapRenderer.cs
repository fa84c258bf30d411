/*
 * Renders the shared CustomMap on Google Maps and lets the user outline an area with one finger.
 * Touch start and move events from the Forms map are projected to coordinates, appended both to a
 * local list and to the map's DrawlatLongs, and redrawn as a red line. Touch end turns the outline
 * into a grey mask over the whole world with the outline cut out as a hole. The mDrawFinished flag
 * then blocks further drawing until ClearView resets everything, and DrawPloygon rebuilds the mask
 * from saved settings when the map is ready or the pins change. A transparent TouchableWrapper
 * overlay keeps the parent view from taking over touches.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Color = Android.Graphics.Color;
using Object = Java.Lang.Object;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using RenneZo.Mobile;
using RenneZo.Droid;

[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
namespace RenneZo.Droid


{
    public class CustomMapRenderer : MapRenderer, GoogleMap.IInfoWindowAdapter
    {
        List<CustomPin> customPins;
        CustomMap formsMap;
        GoogleMap mGoogleMap;
        PolylineOptions mPolylineOptions;
        /// <summary>
        /// Holds the points of the outline being drawn, in touch order; on touch end they become
        /// the hole of the mask polygon.
        /// </summary>
        List<Android.Gms.Maps.Model.LatLng> mLatlngs = new List<Android.Gms.Maps.Model.LatLng>();
        /// <summary>
        /// True while a new outline may be drawn. It is set false once a mask is on the map, by
        /// touch end or DrawPloygon, and back to true by ClearView.
        /// </summary>
        bool mDrawFinished = true;
        PolygonOptions mPolygonOptions;
        GestureDetector mGestureDetector;

        public CustomMapRenderer(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            // A transparent full-size overlay is placed over the map view to observe every touch
            // without consuming it.
            var nativeMain = new TouchableWrapper(Context);
            nativeMain.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
            this.Control.AddView(nativeMain, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            formsMap = Element as CustomMap;
            var scrollView = Control.Parent;
            // While a finger is down, the map's parent is told not to intercept touches, so a
            // surrounding scroll container does not take over the drawing gesture. The lock is
            // released on up or cancel.
            nativeMain.TouchUp += () =>
            {
                if (scrollView != null)
                {
                    scrollView.RequestDisallowInterceptTouchEvent(false);
                }
            };
            nativeMain.TouchDown += () =>
            {
                if (scrollView != null)
                {
                    scrollView.RequestDisallowInterceptTouchEvent(true);
                }
            };


            // When the element is replaced, the marker handler is detached, drawn shapes and
            // outline state are cleared and the Forms touch events are unsubscribed, so handlers
            // are not attached twice.
            if (e.OldElement != null)
            {
                // NativeMap and mGoogleMap are null if the map never became ready.
                if (NativeMap != null)
                    NativeMap.MarkerClick -= NativeMap_MarkerClick;
                mGoogleMap?.Clear();

                mLatlngs.Clear();
                mPolylineOptions = null;
                mPolygonOptions = null;

                formsMap.TouchStarted -= FormsMap_TouchStarted;
                formsMap.TouchMoving -= FormsMap_TouchMoving;
                formsMap.TouchEnded -= FormsMap_TouchEnded;
                formsMap.ClearView -= FormsMap_ClearView;
            }

            if (e.NewElement != null)
            {
                customPins = formsMap.CustomPins;
                // GetMapAsync calls OnMapReady later; until then mGoogleMap is null.
                Control.GetMapAsync(this);

                ((CustomMap)Element).TouchStarted += FormsMap_TouchStarted;
                formsMap.TouchMoving += FormsMap_TouchMoving;
                formsMap.TouchEnded += FormsMap_TouchEnded;
                formsMap.ClearView += FormsMap_ClearView;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // A new CustomPins list is taken over and the saved mask redrawn. DrawPloygon clears
            // the map, so it re-adds the pins itself.
            if (e.PropertyName == CustomMap.CustomPinsProperty.PropertyName)
            {
                if (formsMap == null)
                {
                    formsMap = Element as CustomMap;
                }

                customPins = formsMap.CustomPins;
                DrawPloygon();
            }
        }

        /// <summary>
        /// Stores the map for the drawing handlers, routes marker clicks and info windows to this
        /// renderer, and draws any saved mask. This must run before any touch handler, because each
        /// of them dereferences mGoogleMap.
        /// </summary>
        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);


            mGoogleMap = map;

            mGoogleMap.MyLocationEnabled = true;
            mGoogleMap.UiSettings.ScrollGesturesEnabled = false;
            mGoogleMap.UiSettings.ZoomGesturesEnabled = true;
            mGoogleMap.UiSettings.SetAllGesturesEnabled(true);

            NativeMap.MarkerClick += NativeMap_MarkerClick;

            NativeMap.SetInfoWindowAdapter(this);
            NativeMap.UiSettings.ZoomControlsEnabled = false;

            DrawPloygon();

        }

        /// <summary>
        /// Builds a marker whose icon is the geopin drawable with the pin label drawn on it.
        /// </summary>
        protected override MarkerOptions CreateMarker(Pin pin)
        {
            var marker = new MarkerOptions();

            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);

            marker.SetIcon(BitmapDescriptorFactory.FromBitmap(drawTextOnBitmap(Xamarin.Forms.Forms.Context,
                                                                                  Resource.Drawable.geopin,
                                                                                  pin.Label)));
            return marker;
        }
        /// <summary>
        /// Decodes the resource and copies it into a mutable bitmap, because decoded resource
        /// bitmaps cannot be drawn on. The text is drawn on it in white, centred. The text box is
        /// the bitmap width minus 16 dp: at density 2 with a 100-pixel bitmap, widthText is 68 and
        /// textX is (100 - 68) / 2 = 16. Wrapped labels grow up and down from the middle.
        /// </summary>
        public Bitmap drawTextOnBitmap(Context context, int resId, string text)
        {
            Resources resources = context.Resources;
            float scale = resources.DisplayMetrics.Density;
            Bitmap bitmap = BitmapFactory.DecodeResource(resources, resId);

            Android.Graphics.Bitmap.Config bitmapConfig = bitmap.GetConfig();

            // GetConfig can return null for formats without a public config, and Copy needs one,
            // so ARGB_8888 is used in that case.
            if (bitmapConfig == null)
            {
                bitmapConfig = Android.Graphics.Bitmap.Config.Argb8888;
            }

            bitmap = bitmap.Copy(bitmapConfig, true);
            Canvas canvas = new Canvas(bitmap);
            var textPaint = new Android.Text.TextPaint(PaintFlags.AntiAlias);
            textPaint.Color = Color.White;
            textPaint.TextSize = 22;
            textPaint.SetShadowLayer(1f, 0f, 1f, Color.White);
            textPaint.AntiAlias = true;
            textPaint.TextAlign = Android.Graphics.Paint.Align.Left;
            int widthText = canvas.Width - (int)(16 * scale);

            StaticLayout textLayout = new StaticLayout(text, textPaint, widthText,
Android.Text.Layout.Alignment.AlignCenter,
 1, 0.0f, false);



            int textHeight = textLayout.Height;
            // The division is done on integers before the float assignment, so an odd difference
            // loses half a pixel.
            float textX = (bitmap.Width - widthText) / 2;
            float textY = (bitmap.Height - textHeight) / 2;
            canvas.Save();
            canvas.Translate(textX, textY);
            textLayout.Draw(canvas);
            canvas.Restore();


            return bitmap;
        }

        /// <summary>
        /// Finds the custom pin at the clicked marker's position and reports its Id to the Forms
        /// map. Markers with no matching pin are ignored.
        /// </summary>
        private void NativeMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            var customPin = GetCustomPin(e.Marker);

            if (customPin != null)
                ((CustomMap)(Element)).OnTap(customPin.Id);

        }

        /// <summary>
        /// Both adapter methods return null, so the map falls back to its default info window
        /// showing the marker's title and snippet.
        /// </summary>
        public global::Android.Views.View GetInfoContents(Marker marker)
        {
            var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;
            if (inflater != null)
            {
                global::Android.Views.View view = null;
                return view;
            }

            return null;
        }

        public global::Android.Views.View GetInfoWindow(Marker marker)
        {
            return null;
        }

        /// <summary>
        /// Matches on exact latitude and longitude equality and returns the first hit, or null. Two
        /// pins at the same spot resolve to the earlier one in customPins.
        /// </summary>
        CustomPin GetCustomPin(Marker marker)
        {

            var position = new Xamarin.Forms.Maps.Position(marker.Position.Latitude, marker.Position.Longitude);
            foreach (var pin in customPins)
            {
                if (pin.Position == position)
                {
                    return pin;
                }
            }
            return null;
        }
        /// <summary>
        /// Starts an outline only while mDrawFinished is true. The screen point is truncated to
        /// whole pixels, projected to a coordinate with the map's current projection and stored in
        /// both lists. A red line of width 4 is then drawn through all points so far.
        /// </summary>
        private void FormsMap_TouchStarted(Xamarin.Forms.Point firstPoint)
        {
            if (!mDrawFinished)
                return;
            Android.Graphics.Point point = new Android.Graphics.Point();

            point.X = (int)firstPoint.X;
            point.Y = (int)firstPoint.Y;

            var touchedLocation = mGoogleMap.Projection.FromScreenLocation(point);
            mLatlngs.Add(touchedLocation);

            this.formsMap.DrawlatLongs.Add(new RenneZo.Mobile.GeoLocation()
            {
                lng = touchedLocation.Longitude,
                lat = touchedLocation.Latitude
            });

            mPolylineOptions = new PolylineOptions();
            foreach (var p in mLatlngs)
            {
                mPolylineOptions.Add(p);
            }

            mPolylineOptions.InvokeWidth(4);
            mPolylineOptions.InvokeColor((int)Color.Red);

            var polyline = mGoogleMap.AddPolyline(mPolylineOptions);
            mGoogleMap.AddPolyline(mPolylineOptions);
        }
        /// <summary>
        /// Each move appends one point and draws a new line through every point collected so far.
        /// Earlier lines stay on the map until TouchEnded clears it.
        /// </summary>
        private void FormsMap_TouchMoving(Xamarin.Forms.Point firstPoint)
        {
            if (mDrawFinished)
            {
                Android.Graphics.Point point = new Android.Graphics.Point();

                point.X = (int)firstPoint.X;
                point.Y = (int)firstPoint.Y;

                var touchedLocation = mGoogleMap.Projection.FromScreenLocation(point);
                mLatlngs.Add(touchedLocation);

                this.formsMap.DrawlatLongs.Add(new RenneZo.Mobile.GeoLocation()
                {
                    lng = touchedLocation.Longitude,
                    lat = touchedLocation.Latitude
                });


                mPolylineOptions = new PolylineOptions();

                foreach (var p in mLatlngs)
                {
                    mPolylineOptions.Add(p);
                }


                mPolylineOptions.InvokeWidth(4);
                mPolylineOptions.InvokeColor((int)Color.Red);

                var polyline = mGoogleMap.AddPolyline(mPolylineOptions);
                mGoogleMap.AddPolyline(mPolylineOptions);
            }
        }

        /// <summary>
        /// Adds the last point, clears the lines and markers from the map, and turns gestures back
        /// on. It then draws the mask: the outer ring comes from createOuterBounds and the drawn
        /// points form its hole, so everything outside the outline is shaded. Setting mDrawFinished
        /// false makes later touches do nothing until ClearView.
        /// </summary>
        private void FormsMap_TouchEnded(Xamarin.Forms.Point firstPoint)
        {
            if (!mDrawFinished)
                return;
            Android.Graphics.Point point = new Android.Graphics.Point();

            point.X = (int)firstPoint.X;
            point.Y = (int)firstPoint.Y;

            var touchedLocation = mGoogleMap.Projection.FromScreenLocation(point);
            mLatlngs.Add(touchedLocation);


            this.formsMap.DrawlatLongs.Add(new RenneZo.Mobile.GeoLocation()
            {
                lng = touchedLocation.Longitude,
                lat = touchedLocation.Latitude
            });

            mGoogleMap.Clear();
            mPolylineOptions = null;

            mGoogleMap.UiSettings.ZoomGesturesEnabled = true;
            mGoogleMap.UiSettings.SetAllGesturesEnabled(true);

            mPolygonOptions = new PolygonOptions();

            mPolygonOptions.AddAll(createOuterBounds());

            mPolygonOptions.InvokeStrokeColor((int)Color.Red);
            mPolygonOptions.InvokeStrokeWidth(3);
            mPolygonOptions.InvokeFillColor((int)Color.ParseColor("#A6a6a6a6"));

            var innerBound = new Java.Util.ArrayList(mLatlngs);

            mPolygonOptions.AddHole(innerBound);
            mGoogleMap.AddPolygon(mPolygonOptions);

            mDrawFinished = false;
        }

        /// <summary>
        /// Returns a closed ring along the edges of the world, pulled 0.01 degrees in from the
        /// poles and the ±180 meridian. Extra points at latitude 0 and longitude 0 split each side,
        /// so no single edge spans half the globe. The ninth point repeats the first to close the
        /// ring.
        /// </summary>
        Java.Util.ArrayList createOuterBounds()
        {
            const float offset = 0.01f;

            List<LatLng> maskPoints = new List<LatLng>();
            maskPoints.Add(new LatLng(90 - offset, -180 + offset));
            maskPoints.Add(new LatLng(0, -180 + offset));
            maskPoints.Add(new LatLng(-90 + offset, -180 + offset));
            maskPoints.Add(new LatLng(-90 + offset, 0));
            maskPoints.Add(new LatLng(-90 + offset, 180 - offset));
            maskPoints.Add(new LatLng(0, 180 - offset));
            maskPoints.Add(new LatLng(90 - offset, 180 - offset));
            maskPoints.Add(new LatLng(90 - offset, 0));
            maskPoints.Add(new LatLng(90 - offset, -180 + offset));
            Java.Util.ArrayList emptyBounds = new Java.Util.ArrayList(maskPoints);

            return emptyBounds;
        }

        /// <summary>
        /// Removes everything from the map, including markers, empties both point lists and allows
        /// drawing again. A mask comes back only from a new outline or from DrawPloygon.
        /// </summary>
        void FormsMap_ClearView()
        {
            mGoogleMap.Clear();
            mLatlngs.Clear();
            formsMap.DrawlatLongs.Clear();
            mPolylineOptions = null;
            mPolygonOptions = null;
            mDrawFinished = true;
        }

        /// <summary>
        /// Rebuilds the mask from Settings.SelectedDrawData and does nothing when that list is null
        /// or empty. Otherwise the map is cleared, the saved points become the hole, every Forms
        /// pin is re-added through CreateMarker, and drawing is locked. If this runs before
        /// OnMapReady, mGoogleMap is null and the resulting exception is caught and logged.
        /// </summary>
        void DrawPloygon()
        {
            try
            {
                var listLocation = Settings.SelectedDrawData;
                if (listLocation != null && listLocation.Count > 0)
                {
                    mGoogleMap.Clear();

                    mPolylineOptions = null;
                    mPolygonOptions = null;
                    mDrawFinished = true;

                    List<Android.Gms.Maps.Model.LatLng> mDrawLatLongs = new List<Android.Gms.Maps.Model.LatLng>();

                    foreach (var data in listLocation)
                    {
                        mDrawLatLongs.Add(new LatLng(data.lat, data.lng));
                    }
                    mPolygonOptions = new PolygonOptions();

                    mPolygonOptions.AddAll(createOuterBounds());

                    mPolygonOptions.InvokeStrokeColor((int)Color.Red);
                    mPolygonOptions.InvokeStrokeWidth(3);
                    mPolygonOptions.InvokeFillColor((int)Color.ParseColor("#A6a6a6a6"));

                    var innerBound = new Java.Util.ArrayList(mDrawLatLongs);

                    mPolygonOptions.AddHole(innerBound);
                    mGoogleMap.AddPolygon(mPolygonOptions);
                    // Clear also took off the pins' markers, so they are put back.
                    foreach (var pin in formsMap.Pins)
                    {
                        mGoogleMap.AddMarker(CreateMarker(pin));
                    }

                    mDrawFinished = false;
                }
            }
            catch (Exception Ex)
            {
                RenneZo.Mobile.Extensions.LogException(Ex);
            }
        }
    }

    /// <summary>
    /// A frame layout over the map that raises TouchDown when the first finger goes down and
    /// TouchUp on up or cancel. It always passes the event on to the base class, so the map still
    /// receives it.
    /// </summary>
    public class TouchableWrapper : FrameLayout
    {
        /// <summary>
        /// This is the constructor the Java runtime uses to wrap an existing native instance.
        /// </summary>
        protected TouchableWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public TouchableWrapper(Context context) : this(context, null)
        {

        }
        public TouchableWrapper(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TouchableWrapper(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (TouchDown != null)
                        TouchDown();
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (TouchUp != null)
                        TouchUp();
                    break;
            }
            return base.DispatchTouchEvent(e);
        }

        /// <summary>
        /// These are plain delegate fields set by the renderer; when null, no callback runs.
        /// </summary>
        public Action TouchDown;
        public Action TouchUp;
    }
}
