/*
 * Records which document type was signed for a property listing and when, with signedDate as text,
 * plus the acting user, role and activity time.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A signed document (e-signature) of a property.
    /// </summary>
    public class UserAcceptanceRequest
    {
        public string docType { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string signedDate { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
