/*
 * Holds an invited agent's name, email, phone and brokerage, together with the inviting user and
 * role, the property, listing and partition key, and the time the invite was sent.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An agent the user brings in, invited by mail.
    /// </summary>
    public class UserOwnAgent
    {
        public string AgentName { get; set; }
        public string AgentEmailId { get; set; }
        public string AgentPhone { get; set; }
        public string Brokerage { get; set; }
        public string UserId { get; set; }
        public string UserRole { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public DateTime InviteSentDate { get; set; }
    }
}
