/*
 * Code-behind for a XAML-defined ContentView that only loads its markup.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class CallCarouselViewCell : ContentView
    {
        public CallCarouselViewCell()
        {
            // Builds the XAML-declared children, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
