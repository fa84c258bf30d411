/*
 * Shows two payment rows, credit card and ACH. They start as placeholders, and for a logged-in
 * user the saved numbers are fetched from the direct-sales service. Each saved number is reduced
 * to its last four digits behind "xxxx". Replacing PaymentData with a new collection is what
 * updates the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The payment methods (credit card, ACH); each row shows the saved card or account number
    /// ending, read from the direct-sales service for the current role.
    /// </summary>
    public class FundingViewModel : BaseViewModel
    {
        private ObservableCollection<PaymentModel> _paymentData;

        IDirectSales DirectSalesService => DependencyService.Get<IDirectSales>();

        public FundingViewModel()
        {
            // These placeholder rows are what stays on screen when no user is logged in, or when
            // loading fails.
            PaymentData = new ObservableCollection<PaymentModel>
            {
                new PaymentModel { NameOnCard = LocalizationResources.creditCard },
                new PaymentModel { NameOnCard = LocalizationResources.ach }
            };
            if (Settings.IsLoggedIn)
            {
                LoadData();
            }
        }

        private async Task LoadData()
        {
            try
            {
                string role = Settings.ActivityByRoleModel?.ActivityByRole.ToString();
                // The two lookups run one after the other. If either throws, the catch only logs
                // the error and the placeholder rows stay.
                var card = await DirectSalesService.GetCreditCardDetails(Settings.LoggedInUserId, role);
                var ach = await DirectSalesService.GetACHDetails(Settings.LoggedInUserId, role);
                PaymentData = new ObservableCollection<PaymentModel>
                {
                    new PaymentModel { NameOnCard = LocalizationResources.creditCard, CardType = Ending(card?.CardDetails_DTO?.CardNumber) },
                    new PaymentModel { NameOnCard = LocalizationResources.ach, CardType = Ending(ach?.BankAccountDetails_DTO?.BankAccountNumber) }
                };
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// "xxxx1234" for a saved number, empty when none is saved.
        /// </summary>
        private static string Ending(string number)
        {
            // A number with fewer than four digits gives an empty string. For example, a number
            // whose digits end in 1234 gives "xxxx1234".
            string digits = Utility.GetDigits(number);
            return digits.Length < 4 ? string.Empty : "xxxx" + digits.Substring(digits.Length - 4);
        }

        public ObservableCollection<PaymentModel> PaymentData
        {
            get { return _paymentData; }
            set { SetProperty(ref _paymentData, value); }
        }

        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;

        public double ButtonCornerRadius => ButtonSize / 2;
    }
}
