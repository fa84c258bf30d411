/*
 * Shows the FAQ page, with one view model serving as its binding context and a seller sliding
 * panel as its slide menu. Tapping an FAQ entry opens a detail page for that entry and passes
 * along the view model's IsLibrary flag. Tapping an item in another list scrolls the FAQ list to
 * the matching group. Both handlers clear the selection afterwards.
 */
using SlideOverKit;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAQPage : CustomPage
    {
        public FAQPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            faqViewModel = new FAQViewModel();
            BindingContext = faqViewModel;
            SlideMenu = new SellerSlidingPanel();
        }

        private FAQViewModel faqViewModel;

        void FAQList_Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView lst = sender as ListView;
            if (lst.SelectedItem != null)
            {
                ListItemValue val = (ListItemValue)e.Item;
                Application.Current.MainPage.Navigation.PushAsync(new FAQDetailPage(val.Name, faqViewModel.IsLibrary));
                // Clearing the selection removes the highlight from the tapped row.
                lst.SelectedItem = null;
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ListView lst = sender as ListView;
                if (lst.SelectedItem != null)
                {
                    // Matches groups by case-insensitive prefix, so tapping "b" picks the first
                    // group whose title starts with "B". When no group matches, or the match is
                    // empty, nothing scrolls.
                    ListItemCollection group = faqViewModel.FAQList.FirstOrDefault(x => x.Title.StartsWith(e.Item.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (group != null && group.Count > 0)
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            // On iOS, the list scrolls so that the group's first item sits at the
                            // top.
                            this.faqListView.ScrollTo(group.FirstOrDefault(), group, ScrollToPosition.Start, true);
                        }
                        else
                        {
                            // Passes the group's position in FAQList and the position of its first
                            // item in ListItems.
                            this.faqListView.ScrollToGroup(this.faqViewModel.FAQList.IndexOf(group), this.faqViewModel.ListItems.IndexOf(group.FirstOrDefault()));
                        }
                    }
                    lst.SelectedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
