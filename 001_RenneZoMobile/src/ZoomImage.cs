using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An image the user can zoom with two fingers, between its own size and four times it.
    /// </summary>
    public class ZoomImage : Xamarin.Forms.Image
    {
        public ZoomImage()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += (s, e) =>
            {
                if (e.Status == GestureStatus.Running)
                    Scale = Math.Min(4, Math.Max(1, Scale * e.Scale));
            };
            GestureRecognizers.Add(pinch);
        }
    }
}
