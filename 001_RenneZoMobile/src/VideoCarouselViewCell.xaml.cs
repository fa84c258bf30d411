/*
 * Code-behind for a data template whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCarouselViewCell : DataTemplate
    {
 
        public VideoCarouselViewCell()
		{
			// Loads the template's XAML-defined content.
			InitializeComponent();
		}
    }
}
