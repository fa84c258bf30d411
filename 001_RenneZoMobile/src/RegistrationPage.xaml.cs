/*
 * Code-behind for a page that registers a user or, in edit mode, edits their profile. The
 * constructor creates the view model, binds it and adjusts the layout for the chosen mode. It then
 * subscribes to a photo message. The view model is the shared state: the role picker, the photo
 * message and the zip code lookup all write into it. Losing focus on the zip code entry looks up
 * city and state. UpdateImage (from IUpdateImage) and DisplayAlert are public entry points for
 * other code.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : CustomPage, IUpdateImage
    {
        RegistrationViewModel viewModel;

        /// <summary>
        /// IsInEditMode defaults to false, so a call with no argument opens the page for a new
        /// registration. All setup runs inside one try block. If any step throws, the exception is
        /// logged and the later steps, including the message subscription, never run.
        /// </summary>
        public RegistrationPage(bool IsInEditMode = false)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                viewModel = new RegistrationViewModel(this, IsInEditMode);
                BindingContext = viewModel;
                // When the picker is done, both the index and the text of the selection are copied
                // into the view model. With no item selected, the role becomes null.
                rolesPicker.Completed += (sender, e) =>
                {
                    (this.BindingContext as RegistrationViewModel).SelectedRoleIndex = rolesPicker.SelectedIndex;
                    (this.BindingContext as RegistrationViewModel).SelectedRole = rolesPicker.SelectedItem?.ToString();
                };

                profilePic.Transformations = new List<ITransformation>() { new CircleTransformation() };

                // These rows are hidden in edit mode by giving them zero height. Otherwise row 13
                // is 20 units high and row 14 is 45. The mode is read back from the view model
                // rather than from the constructor parameter.
                gridLayout.RowDefinitions[13].Height = (this.BindingContext as RegistrationViewModel)._isInEditMode ? new GridLength(0, GridUnitType.Absolute) : new GridLength(20, GridUnitType.Absolute);
                gridLayout.RowDefinitions[14].Height = (this.BindingContext as RegistrationViewModel)._isInEditMode ? new GridLength(0, GridUnitType.Absolute) : new GridLength(45, GridUnitType.Absolute);
                emailEntry.IsEnabled = !IsInEditMode;
                userNameEntry.IsEnabled = !IsInEditMode;
                emailEntry.BackgroundColor = IsInEditMode ? Color.FromHex(ColorResources.disableEntryOpacity30) : Color.FromHex(ColorResources.whiteOpacity30);
                userNameEntry.BackgroundColor = IsInEditMode ? Color.FromHex(ColorResources.disableEntryOpacity30) : Color.FromHex(ColorResources.whiteOpacity30);
                emailEntry.DisableTextColor = Color.FromHex(ColorResources.white);
                userNameEntry.DisableTextColor = Color.FromHex(ColorResources.white);

                // Subscribed as this page, so a page that is gone stops handling the message and
                // the profile page's own handler for it stays.
                MessagingCenter.Unsubscribe<App, List<string>>(this, "RegistrationMeltavanPhoto");
                MessagingCenter.Subscribe<App, List<string>>(this, "RegistrationMeltavanPhoto", (s, selectedPhotos) =>
                {
                    // The message can arrive off the UI thread, so the bound property is set on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Only the first photo is used. A null or empty list leaves the current
                        // picture unchanged.
                        if (selectedPhotos != null && selectedPhotos.Count > 0)
                        {
                            viewModel.UserProfilePic = selectedPhotos[0];
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void UpdateImage(ImageSource imageSource)
        {
            profilePic.Source = imageSource;
        }

        void Handle_Focused(object sender, FocusEventArgs e)
        {
            (sender as Entry).BorderColor = Color.FromHex(ColorResources.white);
        }

        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;
                // The zip code entry is recognised by its ClassId. Unfocusing any other entry does
                // nothing here.
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    string zipcode = entry.Text;
                    if (!string.IsNullOrEmpty(zipcode))
                    {
                        var result = await Utility.GetCityStateByZipCode(zipcode);
                        // A missing city or state becomes an empty string.
                        string city = result["city"] != null ? result["city"] : "";
                        string state = result["state"] != null ? result["state"] : "";
                        // If either value is empty, both are cleared, so the form never shows a
                        // city without its state. A city of "failed" clears them too.
                        if (city == "" || state == "")
                        {
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }
                        else if (city == "failed")
                        {
                            viewModel.City = "";
                            viewModel.SelectedState = "";
                            return;
                        }
                        viewModel.City = city;
                        viewModel.SelectedState = state;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void DisplayAlert(string alert)
        {
            // The alert is shown on the app's current main page with a localized title and OK
            // button, and is not awaited.
            Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
