using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventConfirmationPage : CustomPage
	{
        private EventConfirmationViewModel confirmationViewModel;

        /// <summary>
        /// Constructor EventConfirmationPage Class
        /// </summary>
        /// <param name="confirmMessage">Event Title</param>
        /// <param name="confirmDescription">Event Description</param>
        /// <param name="ConfirmImage">Event Image - Success(True) or Error(False)</param>
        /// <param name="classType">Object Type is Class Call</param>
        public EventConfirmationPage (string confirmMessage, string confirmDescription, bool ConfirmImage, Object classType = null)
		{
            this.InitializeComponent();

            // An empty title means any page pushed on top of this one shows its back button with
            // no text.
            NavigationPage.SetBackButtonTitle(this, "");
            // The page is full-screen with no navigation bar, so the Continue button bound in XAML
            // is the only way forward on the page itself.
            NavigationPage.SetHasNavigationBar(this, false);

            confirmationViewModel = new EventConfirmationViewModel(confirmMessage, confirmDescription, ConfirmImage, classType);
            // The image, message, description and ContinueCommand bindings in XAML all resolve
            // against this view model.
            BindingContext = confirmationViewModel;
        }
	}
}
