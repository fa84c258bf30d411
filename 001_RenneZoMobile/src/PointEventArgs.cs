using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The arguments of CustomImage.TapEvent.
    /// </summary>
    public class PointEventArgs : EventArgs
    {
    }
}
