/*
 * String-only quote row, so Amount and DateSubmitted are held as text and are never parsed here.
 */
namespace RenneZo.Mobile
{
    public class QuotesModel
    {
        public string Vendor { get; set; }

        public string VendorType { get; set; }

        public string Amount { get; set; }

        public string DateSubmitted { get; set; }

        public string Status { get; set; }

        public string Address { get; set; }
    }
}
