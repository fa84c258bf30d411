namespace RenneZo.Mobile
{
    /// <summary>
    /// Body of the unpost call: the listing to un-post.
    /// </summary>
    public class MasterParams
    {
        public string PropertyId { get; set; }

        public string ListingId { get; set; }
    }
}
