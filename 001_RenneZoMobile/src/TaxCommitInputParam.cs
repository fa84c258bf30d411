/*
 * Names an invoice and a prior transaction id for a tax commit.
 */
namespace RenneZo.Mobile
{
    public class TaxCommitInputParam
    {
        public string InvoiceNumber { get; set; }
        public string PriorTransactionId { get; set; }
    }
}
