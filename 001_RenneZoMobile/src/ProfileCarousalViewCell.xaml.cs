/*
 * A profile card in a carousel that takes its RegistrationViewModel from a
 * UserProfileCarouselModel binding context and registers itself with that model so the model can
 * push new profile images to it. Role picks are copied back into the model. Leaving the zip code
 * entry looks up city and state and writes them into the model.
 */
using FFImageLoading.Transformations;

using RenneZo.Mobile.AppResources;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class ProfileCarousalViewCell : ContentView, IUpdateImage
    {
        /// <summary>
        /// Set only when the binding context is a UserProfileCarouselModel; the handlers below
        /// dereference it without a null check.
        /// </summary>
        private RegistrationViewModel _profileViewModel;
        public ProfileCarousalViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is UserProfileCarouselModel)
            {
                UserProfileCarouselModel profileCarousalModel = (UserProfileCarouselModel)BindingContext;
                _profileViewModel = profileCarousalModel.ProfileViewModel;
                _profileViewModel.UpdateImageObject(this);

                rolesPicker.Completed += (sender, e) =>
                {
                    _profileViewModel.SelectedRoleIndex = rolesPicker.SelectedIndex;
                    // SelectedItem can be null when nothing is picked, which leaves SelectedRole
                    // null while the index is still copied.
                    _profileViewModel.SelectedRole = rolesPicker.SelectedItem?.ToString();
                };

                profilePic.Transformations = new List<FFImageLoading.Work.ITransformation> { new CircleTransformation() };
                // In edit mode, rows 13 and 14 collapse to zero height; otherwise they are 20 and
                // 45 units tall.
                gridLayout.RowDefinitions[13].Height = _profileViewModel._isInEditMode ? new GridLength(0) : new GridLength(20);
                gridLayout.RowDefinitions[14].Height = _profileViewModel._isInEditMode ? new GridLength(0) : new GridLength(45);
            }
        }

        /// <summary>
        /// Called through IUpdateImage after UpdateImageObject registered this view; the null check
        /// covers calls before the image control exists.
        /// </summary>
        public void UpdateImage(ImageSource imageSource)
        {
            if (profilePic != null)
            {
                profilePic.Source = imageSource;
            }
        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            (sender as Entry).BorderColor = Color.FromHex(ColorResources.white);
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Entry entry = sender as Entry;
                // A null ClassId would throw here, and that exception ends up in the catch below.
                if (entry != null && entry.ClassId.Equals("zipcode"))
                {
                    string zipcode = entry.Text;
                    if (!string.IsNullOrEmpty(zipcode))
                    {
                        Dictionary<string, string> cityState = await Utility.GetCityStateByZipCode(zipcode);
                        // A missing key makes the indexer throw, and the catch below logs it,
                        // leaving City and SelectedState unchanged.
                        string city = cityState["city"] != null ? cityState["city"] : "";
                        string state = cityState["state"] != null ? cityState["state"] : "";
                        // If either part is blank or the city is "failed", both fields are
                        // cleared, so the model never keeps a city without a state.
                        if (city == "" || state == "")
                        {
                            _profileViewModel.City = "";
                            _profileViewModel.SelectedState = "";
                        }
                        else if (city == "failed")
                        {
                            _profileViewModel.City = "";
                            _profileViewModel.SelectedState = "";
                        }
                        else
                        {
                            _profileViewModel.City = city;
                            _profileViewModel.SelectedState = state;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so an error in this async void handler
                // does not escape to the caller.
                ex.LogException();
            }
        }

        public void DisplayAlert(string alert)
        {
            // The alert is not awaited, so this returns before the user closes it.
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LocalizationResources.error, alert, LocalizationResources.ok);
        }
    }
}
