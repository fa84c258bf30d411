/*
 * Bundles a HomeServiceRequest with a UserOwnVendor record so that both travel in one JSON object
 * under the keys homeService and userOwnVendor. UserOwnVendor is a flat record, and Newtonsoft
 * binds each of its properties to the camel-case key named in its attribute.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZo.Mobile
{
    public class HomeServiceWithOwnVendor
    {
        [JsonProperty("homeService")]
        public HomeServiceRequest HomeService { get; set; }

        [JsonProperty("userOwnVendor")]
        public UserOwnVendor UserOwnVendor { get; set; }
    }

    public class UserOwnVendor
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("userRole")]
        public string UserRole { get; set; }

        [JsonProperty("partitionKey")]
        public string PartitionKey { get; set; }

        /// <summary>
        /// partitionKey and docType are plain strings, and nothing in this class fills them in or
        /// checks them.
        /// </summary>
        [JsonProperty("docType")]
        public string DocType { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }

        [JsonProperty("serviceDocId")]
        public string ServiceDocId { get; set; }

        [JsonProperty("vendorName")]
        public string VendorName { get; set; }

        [JsonProperty("vendorCompany")]
        public string VendorCompany { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        /// <summary>
        /// This is non-nullable, so a payload without inviteSentDate leaves DateTime.MinValue
        /// rather than null.
        /// </summary>
        [JsonProperty("inviteSentDate")]
        public DateTime InviteSentDate { get; set; }
    }
}
