using System;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class NewUserPage : CustomPage
    {
        /// <summary>
        /// Set once in the constructor and also used as the binding context, so bindings and the
        /// tap handler share one instance.
        /// </summary>
        NewUserViewModel viewModel;
        public NewUserPage(string navigatedFrom)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel = new NewUserViewModel(navigatedFrom);
            BindingContext = viewModel;
        }
        private void Handle_Tapped(object sender, EventArgs e)
        {
            // Each tap flips the selection flag on the bound view model.
            viewModel.IsSelected = !(viewModel.IsSelected);
        }
    }
}
