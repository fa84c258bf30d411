/*
 * Display-ready values for one offer row. Title, address, price, escrow period and letter links
 * are kept as text, alongside the offerer's profile, role and user name. Down stays a double and
 * Date a DateTime, and IsOriginalOffer is a plain flag.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One row of the offer lists, built from an OfferDetailsRequest.
    /// </summary>
    public class OfferDetailsModel
    {
        public string Id { get; set; }
        public string PropertyId { get; set; }
        public bool IsOriginalOffer { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Address { get; set; }
        public string Profile { get; set; }
        public string Role { get; set; }
        public string Username { get; set; }
        public string PurchasePrice { get; set; }
        public DateTime Date { get; set; }
        public string OfferStatus { get; set; }
        public double Down { get; set; }
        public string EscrowPeriod { get; set; }
        public string BuyerLetter { get; set; }
        public string PreApproveLetter { get; set; }
        public string InitialDepositToEscrow { get; set; }
    }
}
