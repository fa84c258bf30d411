namespace RenneZo.Mobile
{
    /// <summary>
    /// One row of the seller checklist; CheckedStatus is the tick image.
    /// </summary>
    public class CheckListItem
    {
        public string Id { get; set; }
        public string ItemName { get; set; }
        public string Service { get; set; }
        public bool IsSelected { get; set; }
        public string CheckedStatus { get; set; }
    }
}
