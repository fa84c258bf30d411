/*
 * A data template whose layout comes from its paired XAML markup.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class MessageCarouselViewCell : DataTemplate
    {
        public MessageCarouselViewCell()
        {
            // Loads that XAML into this template when it is constructed.
            InitializeComponent();
        }
    }
}
