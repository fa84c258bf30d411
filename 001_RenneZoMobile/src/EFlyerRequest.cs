/*
 * The payload EFlyerViewModel builds on save and passes to SaveEFlyerDetails: listing and property
 * ids, the flyer's text and image URLs, contact and agent details, and the address.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class EFlyerRequest
    {
        public string EFlyerId { get; set; }
        public string Headline { get; set; }
        public string Description { get; set; }
        public string MainImageUrl { get; set; }
        /// <summary>
        /// Holds only the non-empty sub-image slots, kept in slot order.
        /// </summary>
        public List<string> SubImagesList { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// EFlyerViewModel passes ContactNumber and AgentNumber through Utility.GetDigits before
        /// setting them here.
        /// </summary>
        public string ContactNumber { get; set; }
        public string AgentName { get; set; }
        public string AgentNumber { get; set; }
        public string Address { get; set; }
        public string Apt { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string eFlyerUrl { get; set; }
        public string eFlyerPdfUrl { get; set; }
        public string ListingId { get; set; }
        public string PropertyId { get; set; }
    }
}
