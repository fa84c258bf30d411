using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The list cell of the search pages; a plain ViewCell.
    /// </summary>
    public class CustomViewCell : ViewCell
    {
    }
}
