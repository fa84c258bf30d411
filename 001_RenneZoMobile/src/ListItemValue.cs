namespace RenneZo.Mobile
{
    /// <summary>
    /// A question in the FAQ and library lists.
    /// </summary>
    public class ListItemValue
    {
        public string Name { get; set; }
    }
}
