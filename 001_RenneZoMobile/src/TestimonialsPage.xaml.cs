/*
 * Shows a testimonials screen whose detail area follows the view model. The constructor binds a
 * new view model, fills the page title and details from the first ImageData entry, sets that
 * collection as the list's source, and subscribes to the view model's ItemClick event. Each click
 * copies the chosen entry's fields into the bound view model properties. A button opens the
 * current video URL in a modal viewer.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestimonialsPage : CustomPage
    {
        TestimonialsViewModel testimonialsViewModel;
        public TestimonialsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model must exist before BindingContext is set and before UpdateDefaultData,
            // which reads its ImageData and writes its properties.
            testimonialsViewModel = new TestimonialsViewModel(Settings.SelectedRole);
            BindingContext = testimonialsViewModel;
            SlideMenu = new SellerSlidingPanel();

            // Expects ImageData to hold at least one entry, because UpdateSelectedData reads the
            // first entry's fields directly.
            UpdateDefaultData();

            listSection.ItemsSource = testimonialsViewModel.ImageData;
            testimonialsViewModel.ItemClick += TestimonialsViewModel_ItemClick;
        }

        private void UpdateDefaultData()
        {
            testimonialsViewModel.PageTitle = string.Format(LocalizationResources.aboutUsPageTitle, LocalizationResources.testimonials);
            UpdateSelectedData(testimonialsViewModel.ImageData.FirstOrDefault());
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
            // Plays whichever VideoUrl was copied in last: the first entry's at startup, or the
            // most recently clicked item's.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new ImageVideoViewerPage(FileType.Video, testimonialsViewModel.VideoUrl));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void UpdateSelectedData(TestimonialsModel selectedItem)
        {
            testimonialsViewModel.Description = selectedItem.Description;
            testimonialsViewModel.CompanyName = selectedItem.CompanyName;
            testimonialsViewModel.Name = selectedItem.Name;
            testimonialsViewModel.Title = selectedItem.Title;
            testimonialsViewModel.SubTitle = selectedItem.SubTitle;
            testimonialsViewModel.VideoUrl = selectedItem.VideoUrl;
            testimonialsViewModel.VideoImage = selectedItem.VideoImage;
        }

        private void TestimonialsViewModel_ItemClick(TestimonialList selectedItem)
        {
            ChangeSelectionData(selectedItem);
        }

        /// <summary>
        /// Sets the same seven properties as UpdateSelectedData, but maps them from
        /// TestimonialList's own names: UserCompany, UserName, Header and Caption.
        /// </summary>
        private void ChangeSelectionData(TestimonialList selectedItem)
        {
            testimonialsViewModel.Description = selectedItem.Description;
            testimonialsViewModel.CompanyName = selectedItem.UserCompany;
            testimonialsViewModel.Name = selectedItem.UserName;
            testimonialsViewModel.Title = selectedItem.Header;
            testimonialsViewModel.SubTitle = selectedItem.Caption;
            testimonialsViewModel.VideoUrl = selectedItem.VideoUrl;
            testimonialsViewModel.VideoImage = selectedItem.VideoImage;
        }
    }
}
