namespace RenneZo.Mobile
{
    /// <summary>
    /// Reply of the payment details calls; no caller reads a member of it.
    /// </summary>
    public class UserSettingsRequest
    {
    }
}
