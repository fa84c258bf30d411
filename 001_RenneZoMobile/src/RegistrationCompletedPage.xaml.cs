using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationCompletedPage : CustomPage
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationCompletedPage" /> class.
        /// </summary>
        /// <param name="roles">List of roles given to a user inside group.</param>
        public RegistrationCompletedPage(List<string> roles)
        {
            this.InitializeComponent();
            // Hide the navigation bar so the gradient fills the whole screen.
            NavigationPage.SetHasNavigationBar(this, false);
            // The XAML bindings, including ContinueCommand, resolve against this view model, which
            // receives the roles.
            this.BindingContext = new RegistrationCompletedViewModel(roles);
        }
        #endregion
    }
}
