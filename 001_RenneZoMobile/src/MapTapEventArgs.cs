using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The arguments of CustomMap.Clicked: the Id of the tapped pin.
    /// </summary>
    public class MapTapEventArgs : EventArgs
    {
        public MapTapEventArgs(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
