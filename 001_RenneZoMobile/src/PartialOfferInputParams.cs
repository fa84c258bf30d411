/*
 * Plain request data for an offer file: the ids of the offer, listing, property and every party,
 * the offer kind, and the file itself as raw bytes.
 */
namespace RenneZo.Mobile
{
    /// <summary>
    /// The form fields of an offer letter upload (or delete, through DeleteFileName).
    /// </summary>
    public class PartialOfferInputParams
    {
        public string OfferId { get; set; }
        public string DeleteFileName { get; set; }
        public string ListingId { get; set; }
        public string PropertyId { get; set; }
        public string BuyerId { get; set; }
        public string OfferBy { get; set; }
        public string OfferType { get; set; }
        public string SellerAgentId { get; set; }
        public string SellerId { get; set; }
        public string BuyerAgentId { get; set; }
        public string UploadingFileType { get; set; }
        /// <summary>
        /// The byte array carries no name or type, so FileExtension and UploadingFileType travel
        /// beside it.
        /// </summary>
        public byte[] File { get; set; }
        public string FileExtension { get; set; }
    }
}
