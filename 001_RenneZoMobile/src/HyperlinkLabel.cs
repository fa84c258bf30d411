namespace RenneZo.Mobile
{
    /// <summary>
    /// Label here means RenneZo.Mobile.Label, so this class has its extra bindable properties.
    /// </summary>
    public class HyperlinkLabel : Label
    {
        public HyperlinkLabel()
        {
        }
    }
}
