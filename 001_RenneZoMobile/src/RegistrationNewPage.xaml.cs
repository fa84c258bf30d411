/*
 * Registration page that builds its view model from an invite result, then lets that view model
 * drive the UI. The page listens for the view model's focus requests and role-picker completion,
 * and draws the profile image as a circle. It collapses the role rows in the grid. It also exposes
 * UpdateImage and DisplayAlert so callers can push a new picture or an error message into the
 * page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;

namespace RenneZo.Mobile
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class RegistrationNewPage : CustomPage, IUpdateImage
    {
        private RegistrationNewViewModel viewModel;
        private MeltaVanInviteDTO _result;
        public RegistrationNewPage (MeltaVanInviteDTO result)
		{
			try
			{
				InitializeComponent();
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
                // The view model gets this page along with the invite result; FocusView is
                // subscribed right after, so focus requests raised by the view model move the
                // cursor to the matching entry.
                viewModel = new RegistrationNewViewModel(this, result);
                BindingContext = viewModel;
                viewModel.FocusView += ViewModel_FocusView;
                rolesPicker.Completed += (sender, e) =>
                {
                    var picker = sender as Picker;

                    // SelectedIndex is -1 when nothing was chosen, so closing the picker without a
                    // choice leaves SelectedRole unchanged; the index is used directly on
                    // RolesList, which must list roles in the picker's order.
                    if (picker.SelectedIndex >= 0)
                    {
                        viewModel.SelectedRole = viewModel.RolesList[picker.SelectedIndex];

                    }
                };

                    profilePic.Transformations = new List<FFImageLoading.Work.ITransformation> {
                        new CircleTransformation ()
                    };
                // IsVisibleRole is set false just before the check, so the else branch runs and
                // grid rows 15 and 16 get zero height; gridLayout needs at least 17 rows or the
                // indexer throws.
                viewModel.IsVisibleRole = false;
                if (viewModel.IsVisibleRole)
                {
                    gridLayout.RowDefinitions[15].Height = new GridLength(30);
                    gridLayout.RowDefinitions[16].Height = new GridLength(40);
                }
                else
                {
                    gridLayout.RowDefinitions[15].Height = new GridLength(0);
                    gridLayout.RowDefinitions[16].Height = new GridLength(0);
                }
                
            }
            catch (Exception ex)
			{
				// Any setup failure is only logged, so the page can still appear partly
				// initialized.
				ex.LogException();
			}
            
		}

        #region IUpdateImage implementation
        /// <summary>
        /// The new image goes to the view model's ProfilePic, not straight to profilePic.
        /// </summary>
        public void UpdateImage(ImageSource imageSource)
        {
            viewModel.ProfilePic = imageSource;
        }
        #endregion

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            (sender as Entry).BorderColor = Color.FromHex(AppResources.ColorResources.white);
        }
        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// The alert is shown on Application.Current.MainPage rather than this page, and is not
        /// awaited.
        /// </summary>
        public void DisplayAlert(string alert)
        {
            Application.Current.MainPage.DisplayAlert(AppResources.LocalizationResources.error, alert, AppResources.LocalizationResources.ok);
        }

        /// <summary>
        /// Each field value focuses its own entry; Address leaves focus unchanged.
        /// </summary>
        private void ViewModel_FocusView(RegistrationNewViewModel.EntryView entryView)
        {
            switch(entryView)
            {
                case RegistrationNewViewModel.EntryView.Email:
                    email.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.ConfirmEmail:
                    confirmEmail.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.Password:
                    password.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.ConfirmPassword:
                    confirmPassword.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.FirstName:
                    firstName.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.LastName:
                    lastName.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.Phone:
                    phone.Focus();
                    break;
                case RegistrationNewViewModel.EntryView.Address:
                    break;
                
            }
        }
    }
}
