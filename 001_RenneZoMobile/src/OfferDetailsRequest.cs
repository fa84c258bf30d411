/*
 * Plain get/set data for one offer: ids of the listing, property and parties, offer kind and
 * status, the money terms and escrow days, and the letter URLs. It also carries the agent's
 * details, a profile picture URL and a flat Address text. SQLite maps the public properties to
 * table columns.
 */
using System;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One offer as the offers API sends and reads it; GetOffers caches the list in SQLite.
    /// </summary>
    public class OfferDetailsRequest
    {
        public string Id { get; set; }
        public string OriginalOfferId { get; set; }
        public string OfferCategory { get; set; }
        public string ListingId { get; set; }
        public string PropertyId { get; set; }
        public string BuyerId { get; set; }
        public string BuyerAgentId { get; set; }
        public string SellerId { get; set; }
        public string SellerAgentId { get; set; }
        public string OfferBy { get; set; }
        public string OfferType { get; set; }
        public string OfferStatus { get; set; }
        public DateTime OfferDateTime { get; set; }
        public double OfferPrice { get; set; }
        public int EscrowPeriodDays { get; set; }
        public double DownPayment { get; set; }
        public double BalanceDueAtClosing { get; set; }
        public string InitialDepositToEscrow { get; set; }
        public string Financing { get; set; }
        public double FirstLoanAmount { get; set; }
        public string AdditionalFinancingTerms { get; set; }
        public string OtherTerms { get; set; }
        public string PreApprovedUrl { get; set; }
        public string BuyerLetterUrl { get; set; }
        public string DetailedOfferLetterUrl { get; set; }
        public string BuyerName { get; set; }
        public string AgentName { get; set; }
        public string AgentEmail { get; set; }
        public string AgentPhone { get; set; }
        public string AgentCompanyName { get; set; }
        public string AgentLicenseNbr { get; set; }
        public string AgentState { get; set; }
        public string ProfilePicUrl { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// [Ignore] keeps this object out of the SQLite table, so an offer read back from the cache
        /// has PropertyAddress null and only the flat Address text.
        /// </summary>
        [Ignore]
        public Address PropertyAddress { get; set; }
    }
}
