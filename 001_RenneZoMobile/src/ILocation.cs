using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Platform location source. ObtainMyLocation starts updates, which arrive through
    /// locationObtained.
    /// </summary>
    public interface ILocation
    {
        event EventHandler<ILocationEventArgs> locationObtained;

        void ObtainMyLocation();
    }
}
