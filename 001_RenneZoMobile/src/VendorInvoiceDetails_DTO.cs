namespace RenneZo.Mobile
{
    /// <summary>
    /// An invoice with the client it was sent to.
    /// </summary>
    public class VendorInvoiceDetails_DTO
    {
        public VendorInvoiceRequest VendorInvoice { get; set; }
        public ProspectClient ProspectClient { get; set; }
    }
}
