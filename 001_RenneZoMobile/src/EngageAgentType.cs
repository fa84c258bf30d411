namespace RenneZo.Mobile
{
    /// <summary>
    /// Whose agent is engaged. The name is sent as the user role.
    /// </summary>
    public enum EngageAgentType
    {
        BUYER,
        SELLER
    }
}
