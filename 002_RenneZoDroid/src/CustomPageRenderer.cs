/*
 * Paints a page's background as a vertical gradient beneath its content. The two colors are copied
 * from the custom page once, when the element is attached, and DispatchDraw reads those copies on
 * every draw.
 */
using Android.Content;
using Android.Graphics;
using SlideOverKit.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CustomPage = RenneZo.Mobile.CustomPage;

[assembly: ExportRenderer(typeof(RenneZo.Mobile.CustomPage), typeof(RenneZo.Droid.CustomPageRenderer))]
namespace RenneZo.Droid
{
    public class CustomPageRenderer : MenuContainerPageDroidRenderer
    {
        public Xamarin.Forms.Color StartColor { get; set; }

        public Xamarin.Forms.Color EndColor { get; set; }

        public CustomPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            var field = (CustomPage)this.Element;
            if (field is CustomPage)
            {
                this.StartColor = field.StartColor;
                this.EndColor = field.EndColor;
            }
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient runs from y = 0 to the view's Height, so StartColor sits at the top and
            // EndColor at the bottom; Mirror only matters outside that range.
            var gradient = new LinearGradient(0, 0, 0, Height,
                    StartColor.ToAndroid(),
                    EndColor.ToAndroid(),
                    Android.Graphics.Shader.TileMode.Mirror);
            var paint = new Paint();
            paint.Dither = true;
            paint.SetShader(gradient);
            canvas.DrawPaint(paint);
            // The gradient is drawn first so that the children the base class draws end up on top
            // of it.
            base.DispatchDraw(canvas);
        }
    }
}
