using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inside this namespace, Label means RenneZo.Mobile.Label and not Xamarin.Forms.Label, so
    /// this class has the extra bindable properties.
    /// </summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
        }
    }
}
