/*
 * Shows a detail page built from one list item, with the back button and navigation bar hidden and
 * a sliding panel attached.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgentDetailpage : CustomPage
	{
		AgentDetailViewModel viewModel;
		public AgentDetailpage(HomeValueListItem data)
		{
			InitializeComponent();
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			// The view model wraps the passed item and is set as the binding context.
			viewModel = new AgentDetailViewModel(data);
			BindingContext = this.viewModel = viewModel;
			SlideMenu = new SellerSlidingPanel();
		}
	}
}
