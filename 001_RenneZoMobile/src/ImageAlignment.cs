namespace RenneZo.Mobile
{
    /// <summary>
    /// The side of an Entry that shows its Image.
    /// </summary>
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
