namespace RenneZo.Mobile
{
    /// <summary>
    /// The buyer's offer in progress; the Url members are the uploaded letters.
    /// </summary>
    public class OffersRequest
    {
        public string Id { get; set; }
        public string OfferStatus { get; set; }
        public string OfferType { get; set; }
        public string PreApprovedUrl { get; set; }
        public string BuyerLetterUrl { get; set; }
        public string DetailedOfferLetterUrl { get; set; }
    }
}
