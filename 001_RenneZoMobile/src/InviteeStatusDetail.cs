/*
 * An invitee's role and status, with the status date.
 */
using System;

namespace RenneZo.Mobile
{
    public class InviteeStatusDetail
    {
        public string Role { get; set; }
        public string Status { get; set; }
        public DateTime StatusDate { get; set; }
    }
}
