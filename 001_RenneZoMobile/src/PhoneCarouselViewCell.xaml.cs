/*
 * Code-behind for a data template whose layout is defined in XAML compiled at build time.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneCarouselViewCell : DataTemplate
    {
        public PhoneCarouselViewCell()
        {
            // Applies the XAML markup to this template; without this call the markup is never
            // loaded.
            InitializeComponent();
        }
    }
}
