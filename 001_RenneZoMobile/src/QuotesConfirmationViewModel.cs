/*
 * Backs the confirmation screen shown after a quote is submitted. It displays the client's email,
 * the quoted amount as typed, a localized message and description, and a completion icon. Its
 * continue command navigates to VendorRequestsPage through Utility.GoToPage. The button size
 * follows the same tablet rule as the invoice screen, but on other devices it subtracts 20 instead
 * of 45.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class QuotesConfirmationViewModel : BaseViewModel
    {
        private string _email;
        private string _amount;
        private string _confirmMsg;
        private string _confirmDesc;
        private string _confirmBindImage;

        public ICommand ContinueCommand { get; set; }

        /// <summary>
        /// Email and amount are shown as given; the amount is not reformatted.
        /// </summary>
        public QuotesConfirmationViewModel(string email, string amount)
        {
            ConfirmBindImage = "ic_complete_white.png";
            Email = email;
            Amount = amount;
            ContinueCommand = new Command(TapOnContinueBtn);

            ConfirmMessage = LocalizationResources.quoteConfirmationMessage;
            ConfirmDescription = LocalizationResources.quoteConfirmationDesc;
        }

        private async void TapOnContinueBtn(object obj)
        {
            await Utility.GoToPage(typeof(VendorRequestsPage));
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("Email"); }
        }

        public string Amount
        {
            get { return _amount; }
            set { _amount = value; OnPropertyChanged("Amount"); }
        }

        public string ConfirmMessage
        {
            get { return _confirmMsg; }
            set { _confirmMsg = value; OnPropertyChanged("ConfirmMessage"); }
        }

        public string ConfirmDescription
        {
            get { return _confirmDesc; }
            set { _confirmDesc = value; OnPropertyChanged("ConfirmDescription"); }
        }

        public string ConfirmBindImage
        {
            get { return _confirmBindImage; }
            set { _confirmBindImage = value; OnPropertyChanged("ConfirmBindImage"); }
        }

        /// <summary>
        /// Tablets use 160; otherwise the size is a third of the screen width minus 20, so a width
        /// of 360 gives 100 and the radius below is then 50.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 160;
                else
                    return ((ScreenSize.ScreenWidth) / 3) - 20;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
    }
}
