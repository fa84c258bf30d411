/*
 * Displays the document at the given URL on a page with no navigation bar or back button, binding
 * it to a view model built from that URL. The view model's page title is then chosen by letter
 * type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebDocumentPage : ContentPage
    {
        LetterType _letterType;

        WebDocumentViewModel webDocumentViewModel;
        public WebDocumentPage(LetterType letterType, string url)
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            _letterType = letterType;
            webDocumentViewModel = new WebDocumentViewModel(url);
            this.BindingContext = webDocumentViewModel;
            // SetTitle must run after the view model is created, because it writes PageTitle on
            // that instance; if called earlier, it would reach a null field.
            SetTitle();
        }

        void SetTitle()
        {
            if (_letterType.Equals(LetterType.BUYER))
            {
                webDocumentViewModel.PageTitle = AppResources.LocalizationResources.buyersLetter;
            }
            else if (_letterType.Equals(LetterType.PreApproval))
            {
                webDocumentViewModel.PageTitle = AppResources.LocalizationResources.preapproveLetter;
            }
            else if (_letterType.Equals(LetterType.Offer))
            {
                webDocumentViewModel.PageTitle = AppResources.LocalizationResources.offerLetter;
            }
            else
            {
                // Any letter type other than the three checked above gets the offer title format,
                // filled with the offer detail string.
                webDocumentViewModel.PageTitle = string.Format(AppResources.LocalizationResources.offerTitle, AppResources.LocalizationResources.offerDetail);
            }
        }
    }
}
