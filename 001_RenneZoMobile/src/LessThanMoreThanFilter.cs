namespace RenneZo.Mobile
{
    /// <summary>
    /// Type says how Number compares ("less than", "more than").
    /// </summary>
    public class LessThanMoreThanFilter
    {
        public string Type { get; set; }
        public int Number { get; set; }
    }
}
