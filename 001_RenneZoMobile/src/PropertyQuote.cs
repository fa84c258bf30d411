/*
 * Maps a vendor's quote reply from JSON. QuotesViewModel turns each quote into a list row,
 * formatting the three dates and putting the money unit before the amount.
 */
using System;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A vendor's quote on a property, with the vendor's profile details attached.
    /// </summary>
    public class PropertyQuote
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("profilePicUrl")]
        public string ProfilePicUrl { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("serviceTitle")]
        public string ServiceTitle { get; set; }

        /// <summary>
        /// Keys differ in case, as with "Details" beside "displayName". JsonProperty sets the key
        /// that is written, and Newtonsoft.Json falls back to a case-insensitive match when
        /// reading.
        /// </summary>
        [JsonProperty("Details")]
        public string Details { get; set; }

        [JsonProperty("Address")]
        public Address Address { get; set; }

        [JsonProperty("quoteSubmittedDate")]
        public DateTime QuoteSubmittedDate { get; set; }

        [JsonProperty("estimatedStartDate")]
        public DateTime EstimatedStartDate { get; set; }

        [JsonProperty("EstimatedEndDate")]
        public DateTime EstimatedEndDate { get; set; }

        [JsonProperty("amount")]
        public float Amount { get; set; }
    }
}
