namespace RenneZo.Mobile
{
    /// <summary>
    /// Room options, each a '|'-separated list.
    /// </summary>
    public class RoomStatic
    {
        public string Appliances { get; set; }
        public string Basement { get; set; }
        public string FloorCovering { get; set; }
        public string Rooms { get; set; }
        public string IndoorFeatures { get; set; }
    }
}
