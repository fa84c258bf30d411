/*
 * Creates this page; its only setup is loading the layout defined in its XAML markup.
 */
using FFImageLoading;
using FFImageLoading.Transformations;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferOverViewPage : CustomPage
    {
        public OfferOverViewPage()
        {
            // Elements named in the markup stay null until this call has run.
            InitializeComponent();
        }
    }
}
