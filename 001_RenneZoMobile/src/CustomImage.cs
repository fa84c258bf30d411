using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An image that raises TapEvent when tapped.
    /// </summary>
    public class CustomImage : Xamarin.Forms.Image
    {
        public event EventHandler<PointEventArgs> TapEvent;

        public CustomImage()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => TapEvent?.Invoke(this, new PointEventArgs());
            GestureRecognizers.Add(tap);
        }
    }
}
