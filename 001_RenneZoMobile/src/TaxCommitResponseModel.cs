namespace RenneZo.Mobile
{
    /// <summary>
    /// Reply of the tax commit call; no caller reads a member of it yet.
    /// </summary>
    public class TaxCommitResponseModel
    {
    }
}
