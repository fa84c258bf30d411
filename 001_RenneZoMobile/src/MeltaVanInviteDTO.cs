/*
 * Puts the inviting user's id, email and names beside that user's invitees. NewUserViewModel
 * treats a null or empty Invitees list as an invite that was not found.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A user's invitation of others.
    /// </summary>
    public class MeltaVanInviteDTO
    {
        public string InvitorUserId { get; set; }
        public string InvitorEmail { get; set; }
        public string InvitorFirstName { get; set; }
        public string InvitorLastName { get; set; }
        public List<MeltaVanInvite> Invitees { get; set; }
    }
}
