namespace RenneZo.Mobile
{
    /// <summary>
    /// A vendor's quote on a property; no caller reads a member of it yet.
    /// </summary>
    public class PropertyQuote
    {
    }
}
