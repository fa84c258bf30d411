/*
 * A reusable DataTemplate whose layout InitializeComponent loads when each instance is
 * constructed.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class HomeExpertCarouselViewCell : DataTemplate
    {
        public HomeExpertCarouselViewCell()
        {
            InitializeComponent();
        }
    }
}
