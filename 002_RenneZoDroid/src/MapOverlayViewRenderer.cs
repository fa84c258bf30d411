using Android.Content;
using Android.Views;
using RenneZo.Droid;
using RenneZo.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MapOverlayView), typeof(MapOverlayViewRenderer))]
namespace RenneZo.Droid
{
    /// <summary>
    /// The drawing overlay over the map: while it is shown, a finger's down, moves and up on it
    /// reach its map as TouchStarted, TouchMoving and TouchEnded, at the touch's pixel position
    /// (the overlay covers the map, so the map's own).
    /// </summary>
    public class MapOverlayViewRenderer : ViewRenderer<MapOverlayView, Android.Views.View>
    {
        public MapOverlayViewRenderer(Context context) : base(context)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            var map = Element?.MapRef;
            if (map == null || !Element.IsVisible)
            {
                return false;
            }
            var point = new Xamarin.Forms.Point(e.GetX(), e.GetY());
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    Element.DrawFinished = false;
                    map.SendTouchStarted(point);
                    break;
                case MotionEventActions.Move:
                    map.SendTouchMoving(point);
                    break;
                case MotionEventActions.Up:
                    map.SendTouchEnded(point);
                    Element.DrawFinished = true;
                    break;
            }
            return true;
        }
    }
}
