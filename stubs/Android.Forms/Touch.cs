// Stand-in for the device's touch screen: a finger's down, moves and up on a view on screen, delivered as the system delivers input, through the main looper to the view's renderer.
using Android.OS;
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public partial class Platform
    {
        /// <summary>
        /// A finger put down on the view at the first point (in the view's units from its top
        /// left), moved through the others and lifted at the last. The view's page is rendered
        /// first, as it is on screen.
        /// </summary>
        public static void Touch(VisualElement view, params Point[] path)
        {
            Element page = view;
            while (page != null && !(page is Page))
            {
                page = page.Parent;
            }
            GetRenderer((VisualElement)page ?? view);
            var target = GetRenderer(view).View;
            var density = Forms.Context.Resources.DisplayMetrics.Density;
            var handler = new Handler(Looper.MainLooper);
            for (int i = 0; i < path.Length; i++)
            {
                var action = i == 0 ? MotionEventActions.Down : i == path.Length - 1 ? MotionEventActions.Up : MotionEventActions.Move;
                var touch = MotionEvent.Obtain(0, i, action, (float)(path[i].X * density), (float)(path[i].Y * density), 0);
                handler.Post(() => target.DispatchTouchEvent(touch));
            }
        }
    }
}
