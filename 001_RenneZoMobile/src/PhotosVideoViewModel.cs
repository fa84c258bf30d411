/*
 * Backs a page where the user picks how listing photos and video are provided: hire a photographer
 * or upload their own. The constructor sets localized texts, seeds two options with the first
 * preselected, wires the back and next commands, and loads bottom tab data for the given parent
 * tab. On next, the code checks connectivity and login. It then identifies the checked option by
 * its label text and either calls the prelisting service and shows a confirmation page, or opens
 * the selection page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PhotosVideoViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the first item with IsSingleChecked set is acted on when next is tapped.
        /// </summary>
        List<WrappedListItem<PrelistingServiceModel>> _photosVideoData;
        string _photosVideoContent;
        private string _pageTitle;
        private ObservableCollection<BottomTabModel> _tabData;
        public List<WrappedListItem<PrelistingServiceModel>> PhotosVideoData
        {
            get { return _photosVideoData; }
            set { SetProperty(ref _photosVideoData, value); }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string PhotosVideoContent
        {
            get { return _photosVideoContent; }
            set
            {
                _photosVideoContent = value;
                OnPropertyChanged("PhotosVideoContent");
            }

        }

        public ObservableCollection<BottomTabModel> TabData
        {

            get
            {
                return _tabData;
            }

            set
            {
                _tabData = value;
                OnPropertyChanged("TabData");
            }

        }

        public ICommand BackCommand { private set; get; }
        public ICommand NextCommand { private set; get; }
        /// <summary>
        /// Resolved again on every access, falling back to the mock implementation when no service
        /// is registered.
        /// </summary>
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>() ?? new MockPreListingServices();
        public PhotosVideoViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = LocalizationResources.photoVideo;
            PhotosVideoContent = LocalizationResources.photosVideoContent;
            PhotosVideoData = new List<WrappedListItem<PrelistingServiceModel>>();
            // Hiring a photographer starts checked and shows its divider line, while the upload
            // option hides it.
            PhotosVideoData.Add(new WrappedListItem<PrelistingServiceModel>() { IsSingleChecked = true, Item = new PrelistingServiceModel() { ContentLabel = LocalizationResources.hirePhotographer, IsLineVisible=true } });
            PhotosVideoData.Add(new WrappedListItem<PrelistingServiceModel>() { IsSingleChecked = false, Item = new PrelistingServiceModel() { ContentLabel = LocalizationResources.uploadPhotoByOwn,IsLineVisible=false } });
            BackCommand = new Command(TapOnBackButton);
            NextCommand = new Command(TapOnNextButton);
            // Which sub-tabs appear depends on parentTab, which defaults to None.
            TabData = BottomTabNavigation.GetSubTabData(parentTab);


        }

        async void TapOnNextButton(object obj)
        {
            // Nothing else runs while offline.
            if (!Utility.IsInternetAvailable())
                return;
            if (!Settings.IsLoggedIn)
            {
#pragma warning disable 4014
                Utility.NonRenneZoUserMsg();
#pragma warning restore 4014
                return;
            }
            var checkedItem = PhotosVideoData.FirstOrDefault(x => x.IsSingleChecked);
            // With no option checked, tapping next does nothing.
            if (checkedItem!=null)
            {
                var isHired = false;
                // The option is matched by comparing its label with the localized resource string,
                // so both must stay identical, and ContentLabel must not be null.
                if (checkedItem.Item.ContentLabel.Equals(LocalizationResources.hirePhotographer))
                {
                    isHired = true;

                   var response = await PreListingServices.SaveHirePhotographer(isHired);

                    // A non-empty response counts as success, while null or empty leads to the
                    // failure page.
                    if (!string.IsNullOrEmpty(response))
                    {
                      await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.photographerRequestMsg, LocalizationResources.photographerRequestDesc, true, false, null, false, this));
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage, LocalizationResources.FailureMessageDesc, false, false,null,false,this));
                    }
                }
                else if (checkedItem.Item.ContentLabel.Equals(LocalizationResources.uploadPhotoByOwn))
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new PhotosVideoSelectionPage());

                }
            }
        }
        private void TapOnBackButton(object obj)
        {
            // The pop task is discarded, so the command returns before navigation finishes.
            _ = Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
