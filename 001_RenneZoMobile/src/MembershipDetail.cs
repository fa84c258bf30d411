/*
 * Holds a cancelled-subscription flag and a RoleMembershipDetail for each of the vendor, MLM and
 * agent roles.
 */
namespace RenneZo.Mobile
{
    public class MembershipDetail
    {
        public bool IsSubscriptionCancelled { get; set; }
        public RoleMembershipDetail VendorMembershipDetail { get; set; }
        public RoleMembershipDetail MLMMembershipDetail { get; set; }
        public RoleMembershipDetail AgentMembershipDetail { get; set; }
    }
}
