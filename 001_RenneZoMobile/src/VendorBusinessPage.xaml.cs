/*
 * Sets up a page with no back button or navigation bar, bound to a new VendorBusinessViewModel
 * with a SellerSlidingPanel menu, and on iOS scrolls when the detail editor gains focus.
 */
using FFImageLoading.Forms;
using RenneZo.Mobile.AppResources;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendorBusinessPage : CustomPage
	{
		VendorBusinessViewModel viewModel;
		public VendorBusinessPage()
		{
			InitializeComponent();
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			viewModel = new VendorBusinessViewModel();
			BindingContext = viewModel;
			SlideMenu = new SellerSlidingPanel();
		}

		void Handle_Focused(object sender, FocusEventArgs e)
		{
			if (Device.RuntimePlatform == Device.iOS)
			{
				var y = (detailEditor.Parent as StackLayout).Y + detailEditor.Height;
				// Scrolls to half of the editor's bottom edge, taken as the parent StackLayout's Y
				// plus the editor's height.
				scrollView.ScrollToAsync(0, y / 2, true);
			}
		}
	}
}
