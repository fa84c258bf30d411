namespace RenneZo.Mobile
{
    /// <summary>
    /// Reply of MockUserService.GetSellerAgentsToEngage; nothing reads a member of it.
    /// </summary>
    public class userProfileSellerAgents
    {
    }
}
