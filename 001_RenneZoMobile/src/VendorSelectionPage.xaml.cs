/*
 * Drives a vendor list where tapping an unchecked row clears every row's check flag and then
 * checks that row. The list's selection is reset to null after each tap so the same row can be
 * tapped again.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendorSelectionPage : CustomPage
	{
		VendorSelectionViewModel vendorSelectionViewModel;
		public VendorSelectionPage()
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);
			vendorSelectionViewModel = new VendorSelectionViewModel(null, this);
			this.BindingContext = vendorSelectionViewModel;
			this.SlideMenu = new SellerSlidingPanel();
			listVendor.ItemSelected += ListVendor_ItemSelected;
		}

		private void ListVendor_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// The reset at the end of this handler fires the event again with null, which returns
			// here.
			if (e.SelectedItem == null)
			{
				return;
			}
			else {
				var item = (WrappedListItem<PrelistingServiceModel>)e.SelectedItem;
				var isChecked = item.IsSingleChecked;
				// Tapping an already checked row leaves it checked.
				if (!isChecked)
				{
					vendorSelectionViewModel.VendorData = vendorSelectionViewModel.VendorData.Select(x =>

					   {
						   x.IsSingleChecked = false;
						   return x;
					   }).ToList();
					// Set after the clearing pass so the tapped row ends up checked.
					item.IsSingleChecked = !isChecked;
				}
			}
			((ListView)sender).SelectedItem = null;
		}
	}
}
