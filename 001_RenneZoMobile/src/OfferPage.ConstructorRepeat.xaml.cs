/*
 * Sets up the offer page without a navigation bar and binds it to a new Offer. One tap opens a
 * modal page that shows a gradient view, and the agent tap changes the title view's color type.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using System.Net.Http;
using Newtonsoft.Json;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : CustomPage
    {
        public OfferPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each page instance binds to its own new Offer.
            this.BindingContext = new Offer();
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            GradientContentView gradientView = new GradientContentView();
            ContentPage profile = new CustomPage();
            profile.Content = gradientView;
            // The push is not awaited, so the handler returns before the modal appears.
            this.Navigation.PushModalAsync(profile);

        }

        void Handle_Tapped_Agent(object sender, System.EventArgs e)
        {
            TitleView.ColorViewType = ColorViewType.Right;
        }
    }
}
