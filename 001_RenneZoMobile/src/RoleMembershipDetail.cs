/*
 * Holds a membership's active and trial flags, and an expiry date that may be null.
 */
using System;

namespace RenneZo.Mobile
{
    public class RoleMembershipDetail
    {
        public bool IsMembershipActive { get; set; }
        public bool IsTrial { get; set; }
        public DateTime? MembershipExpDate { get; set; }
    }
}
