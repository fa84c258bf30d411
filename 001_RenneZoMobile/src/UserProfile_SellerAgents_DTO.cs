namespace RenneZo.Mobile
{
    /// <summary>
    /// Reply of MockUserService.GetAgentsListToEngage; nothing reads a member of it.
    /// </summary>
    public class UserProfile_SellerAgents_DTO
    {
    }
}
