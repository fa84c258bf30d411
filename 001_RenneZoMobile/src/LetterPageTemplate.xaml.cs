/*
 * Builds a letter page whose bindings come from a view model made of the caller's offer-services
 * model, letter type and listing item, with the navigation bar hidden and a seller sliding panel
 * attached.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Plugin.FilePicker;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LetterPageTemplate : CustomPage
    {
        private LetterTemplateViewModel letterTemplateViewModel;
        LetterType _letterType;
		public LetterPageTemplate (OfferServicesViewModel offerServicesViewModel, LetterType letterType, ForSaleListItem listItem)
		{
			InitializeComponent ();
            // An empty back-button title leaves only the arrow on any page pushed after this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _letterType = letterType;
            letterTemplateViewModel = new LetterTemplateViewModel(offerServicesViewModel, _letterType, listItem);
            // XAML bindings resolve against this view model only from this point on.
            this.BindingContext = letterTemplateViewModel;
            SlideMenu = new SellerSlidingPanel();
        }
	}
}
