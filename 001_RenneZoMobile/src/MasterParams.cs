namespace RenneZo.Mobile
{
    /// <summary>
    /// Body of the unpost call; no caller fills it yet.
    /// </summary>
    public class MasterParams
    {
    }
}
