/*
 * Code-behind for a role-selection page: it hides the back button and navigation bar, binds to a
 * SelecteRoleViewModel, sets a SellerSlidingPanel as its slide menu, and copies each checkbox
 * change into the matching view-model flag.
 */
using Newtonsoft.Json;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectRolePage : CustomPage
	{
		SelecteRoleViewModel viewModel;
		public SelectRolePage()
		{
			InitializeComponent();          
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new SelecteRoleViewModel();
            // The XAML bindings and the handlers below share this one view-model instance.
            BindingContext = viewModel;
			SlideMenu = new SellerSlidingPanel();
		}

		/// <summary>
		/// Each handler stores the new state and nothing else.
		/// </summary>
		void Handle_OnCheckChanged_HomeOwner(bool isSelected)
		{
			viewModel.IsCheckedHomeowner = isSelected;
		}

		void Handle_OnCheckChanged_Buyer(bool isSelected)
		{
			viewModel.IsCheckedBuyer = isSelected;
		}

		void Handle_OnCheckChanged_Professional(bool isSelected)
		{
			viewModel.IsCheckedProfessional = isSelected;
		}

		void Handle_OnCheckChanged_Agent(bool isSelected)
		{
			viewModel.IsCheckedAgent = isSelected;
		}

		void Handle_OnCheckChanged_KeeXpert(bool isSelected)
		{
			viewModel.IsCheckedKeeXpert = isSelected;
		}

    }
}
