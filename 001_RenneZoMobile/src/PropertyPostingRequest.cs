/*
 * Records one posting of a property's listing to a channel: the owner, when it was posted, whether
 * it is still active, and who last acted on it, in which role and when.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A property's posting to one channel (PostingType).
    /// </summary>
    public class PropertyPostingRequest
    {
        public string PostingType { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string OwnerId { get; set; }
        public DateTime PostingDate { get; set; }
        public bool IsActive { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
