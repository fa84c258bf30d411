/*
 * Plain data for one invitee: the inviting user's id and role, the invitee's first and last name,
 * contact and invite time, plus property and listing ids. It also carries a deleted flag, a list
 * of status records, and DocType and PartitionKey strings carried as they arrive.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One invitee of a user, with the history of the invitation's status.
    /// </summary>
    public class MeltaVanInvite
    {
        public string Id { get; set; }
        public string InvitorUserId { get; set; }
        public string InviterRole { get; set; }
        public string InvitedFirstName { get; set; }
        public string InvitedLastName { get; set; }
        public Contact InvitedContact { get; set; }
        public DateTime InvitedDateTime { get; set; }
        public List<InviteeStatusDetail> InviteeStatusDetails { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public bool IsDeleted { get; set; }
        public string DocType { get; set; }
        public string PartitionKey { get; set; }
    }
}
