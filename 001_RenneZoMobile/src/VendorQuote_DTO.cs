/*
 * Two quote shapes bound through Newtonsoft attributes. VendorQuote_DTO joins the service and
 * quote fields with the prospect's contact, address, picture, display name and roles. Quote
 * carries the linking IDs, the amount, the estimated dates, the status and a deletion flag. The
 * key names differ between the two, so the same kind of value can sit under different names in
 * each.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class VendorQuote_DTO
    {
        [JsonProperty("serviceTitle")]
        public string ServiceTitle { get; set; }

        [JsonProperty("quoteSubmittedDate")]
        public DateTime QuoteSubmittedDate { get; set; }

        /// <summary>
        /// Amount is float here but double in Quote, so copying a value from Quote narrows it to
        /// about seven significant digits.
        /// </summary>
        [JsonProperty("amount")]
        public float Amount { get; set; }

        [JsonProperty("estimatedStartDate")]
        public DateTime EstimatedStartDate { get; set; }

        /// <summary>
        /// The keys from here on mix capitalised names (EstimatedEndDate, Details, Address) with
        /// camel-case ones. Newtonsoft matches either case when reading but writes these names
        /// exactly as spelled.
        /// </summary>
        [JsonProperty("EstimatedEndDate")]
        public DateTime EstimatedEndDate { get; set; }

        [JsonProperty("Details")]
        public string Details { get; set; }

        [JsonProperty("Address")]
        public Address Address { get; set; }

        [JsonProperty("prospectId")]
        public string ProspectId { get; set; }

        [JsonProperty("prospectContact")]
        public Contact ProspectContact { get; set; }

        [JsonProperty("profilePicUrl")]
        public string ProfilePicUrl { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("roles")]
        public List<string> Roles { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("serviceRequestId")]
        public string ServiceRequestId { get; set; }

        [JsonProperty("homeServiceId")]
        public string HomeServiceId { get; set; }
    }

    public class Quote
    {
        /// <summary>
        /// Id and QuoteId are separate keys, and nothing here keeps them equal.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("quoteId")]
        public string QuoteId { get; set; }

        [JsonProperty("partitionKey")]
        public string PartitionKey { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("vendorId")]
        public string VendorId { get; set; }

        [JsonProperty("prospectId")]
        public string ProspectId { get; set; }

        [JsonProperty("homeServiceId")]
        public string HomeServiceId { get; set; }

        [JsonProperty("serviceRequestId")]
        public string ServiceRequestId { get; set; }

        /// <summary>
        /// This binds to the key quoteDate, not submittedDate, because the property name and the
        /// JSON key differ.
        /// </summary>
        [JsonProperty("quoteDate")]
        public DateTime SubmittedDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("details")]
        public string Details { get; set; }

        /// <summary>
        /// These dates are non-nullable, so a payload missing a key leaves DateTime.MinValue, and
        /// callers must test for that value rather than for null.
        /// </summary>
        [JsonProperty("estimatedStartDate")]
        public DateTime EstimatedStartDate { get; set; }

        [JsonProperty("estimatedEndDate")]
        public DateTime EstimatedEndDate { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty("serviceTitle")]
        public string ServiceTitle { get; set; }

    }
}
