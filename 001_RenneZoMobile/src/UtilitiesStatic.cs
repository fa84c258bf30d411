namespace RenneZo.Mobile
{
    /// <summary>
    /// Utility options, each a '|'-separated list.
    /// </summary>
    public class UtilitiesStatic
    {
        public string CoolingType { get; set; }
        public string HeatingType { get; set; }
        public string HeatingFuel { get; set; }
        public string Rooms { get; set; }
    }
}
