/*
 * Shows a confirmation page without a navigation bar, bound to a view model built from the
 * message, description, image flag and upload counts, with a seller sliding panel as its slide
 * menu.
 */
using RenneZo.Mobile.AppResources;

using SlideOverKit;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	public partial class UploadConfirmationPage : CustomPage
	{
		private UploadConfirmationViewModel confirmationViewModel;

		public UploadConfirmationPage(string confirmMessage, string confirmDescription, bool ConfirmImage, int photouploaded, int videouploaded)
		{
			InitializeComponent();
			// Pages pushed on top of this one show a back button with no text.
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);
			confirmationViewModel = new UploadConfirmationViewModel(confirmMessage, confirmDescription, ConfirmImage, photouploaded, videouploaded);
			BindingContext = confirmationViewModel;
			SlideMenu = new SellerSlidingPanel();
		}
	}
}
