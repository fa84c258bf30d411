namespace RenneZo.Mobile
{
    /// <summary>
    /// The property an agent works on; it has its own SQLite table.
    /// </summary>
    public class PropertyListingDetail_Agent : PropertyListingDetail
    {
    }
}
