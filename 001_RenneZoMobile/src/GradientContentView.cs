/*
 * A ContentView that paints its Background as a two-stop linear gradient. A change to StartColor
 * or EndColor calls UpdateGradient, which either builds the brush or clears Background so that
 * BackgroundColor shows. Orientation and IsHeaderView are only stored.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A content view whose background is a gradient from StartColor to EndColor. While both
    /// colours are unset, BackgroundColor shows instead.
    /// </summary>
    public class GradientContentView : ContentView
    {
        /// <summary>
        /// Both colour properties share the same callback, so a change to either one redraws with
        /// the current pair.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientContentView), Color.Default,
                                                                                             propertyChanged: (b, o, n) => ((GradientContentView)b).UpdateGradient());

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientContentView), Color.Default,
                                                                                           propertyChanged: (b, o, n) => ((GradientContentView)b).UpdateGradient());

        /// <summary>
        /// This property has no change callback, and UpdateGradient does not read it, so its value
        /// has no effect on what is drawn.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(GradientOrientation), typeof(GradientContentView), GradientOrientation.Vertical);

        /// <summary>
        /// Marks the coloured header block of a page; only stored.
        /// </summary>
        public static readonly BindableProperty IsHeaderViewProperty = BindableProperty.Create(nameof(IsHeaderView), typeof(bool), typeof(GradientContentView), false);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        public GradientOrientation Orientation
        {
            get { return (GradientOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool IsHeaderView
        {
            get { return (bool)GetValue(IsHeaderViewProperty); }
            set { SetValue(IsHeaderViewProperty, value); }
        }

        /// <summary>
        /// With StartColor red and EndColor blue, the top edge (offset 0) is red and the bottom
        /// edge (offset 1) is blue. The brush is rebuilt from scratch on every colour change.
        /// </summary>
        void UpdateGradient()
        {
            // This branch is taken only when both colours are Default. If just one is set, the
            // other, Default, colour still becomes a gradient stop.
            if (StartColor == Color.Default && EndColor == Color.Default)
            {
                ClearValue(BackgroundProperty);
                return;
            }
            // Vertical runs from top to bottom, the only orientation the app uses.
            Background = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(StartColor, 0),
                new GradientStop(EndColor, 1)
            }, new Point(0, 0), new Point(0, 1));
        }
    }
}
