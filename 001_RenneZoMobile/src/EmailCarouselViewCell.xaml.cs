/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailCarouselViewCell : ContentView
    {
        public EmailCarouselViewCell ()
        {
            // Builds the child elements declared in the XAML; named elements are unset until this
            // runs.
            InitializeComponent ();
        }
    }
}
