using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The room part of a property; values are the lower-cased options of RoomStatic.
    /// </summary>
    public class SaveRoomRequest
    {
        public List<string> Appliances { get; set; }
        public string Basement { get; set; }
        public List<string> FloorCovering { get; set; }
        public List<string> Rooms { get; set; }
        public List<string> IndoorFeatures { get; set; }
    }
}
