/*
 * Holds the house part of a listing. Price is the only nullable number, so an unset price stays
 * null while unset counts and sizes are 0; the year fields are text.
 */
namespace RenneZo.Mobile
{
    /// <summary>
    /// The house part of a property.
    /// </summary>
    public class SaveHouseRequest
    {
        public string HomeType { get; set; }
        public long? Price { get; set; }
        public int BedRooms { get; set; }
        public int Baths { get; set; }
        public int FinishedSqFt { get; set; }
        public int LotSize { get; set; }
        public int MonthlyHoaDues { get; set; }
        public string YearBuilt { get; set; }
        public string RemodelYear { get; set; }
        public string AdditionalInformation { get; set; }
    }
}
