namespace RenneZo.Mobile
{
    /// <summary>
    /// What a profile save answers: the saved UserProfileRequest, which derives from this.
    /// </summary>
    public class UserProfileResponse
    {
    }
}
