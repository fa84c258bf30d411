/*
 * Lists the three sign-up kinds a payment can be for.
 */
namespace RenneZo.Mobile
{
    public enum PaymentRoles
    {
        AgentSignUp,
        VendorSignUp,
        DirectSalesSignUp
    }
}
