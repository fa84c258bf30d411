using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The agents a user tags for a property and the one assigned.
    /// </summary>
    public class HomeValueVerificationRequest
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string UserRole { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public List<string> SelectedAgentIds { get; set; }
        public string AssignedAgentId { get; set; }
    }
}
