namespace RenneZo.Mobile
{
    /// <summary>
    /// Inside this namespace, this type hides Xamarin.Forms.WebView; it adds nothing.
    /// </summary>
    public class WebView : Xamarin.Forms.WebView
    {
    }
}
