namespace RenneZo.Mobile
{
    /// <summary>
    /// Search for the sold comparables around a property.
    /// </summary>
    public class HomeValueParams
    {
        public Address Address { get; set; }
        public string ExternalPropertyId { get; set; }
        public int MileRadius { get; set; }
        public int NoOfBedRooms { get; set; }
        public int NoOfBaths { get; set; }
        public int NoOfMonths { get; set; }
        public int Sqft { get; set; }
    }
}
