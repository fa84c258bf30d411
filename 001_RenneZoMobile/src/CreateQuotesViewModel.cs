/*
 * Backs the screen where a vendor quotes a price for an existing service request. The submit
 * command returns silently without internet, requires an amount and details, rejects a start date
 * after the end date, and parses the amount as a double. The quote is filled from the request held
 * by the given VendorRequestsDetailViewModel plus the logged-in vendor id, then sent through
 * IVendorService. A non-null result opens QuotesConfirmationPage with the client's mail and the
 * amount exactly as typed.
 */
using RenneZo.Mobile.AppResources;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public  class CreateQuotesViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _details;
        private string _comments;
        private string _quoteAmount;
        private DateTime _startDate, _endDate;

        /// <summary>
        /// Supplies the request ids for the quote and the client email passed to the confirmation
        /// page.
        /// </summary>
        private VendorRequestsDetailViewModel _vendorDetailViewModel;

        public ICommand SubmiteQuotes { get; private set; }

        private IVendorService VendorService = DependencyService.Get<IVendorService>();

        public CreateQuotesViewModel(VendorRequestsDetailViewModel vendorDetailViewModel)
        {
            _vendorDetailViewModel = vendorDetailViewModel;
            SubmiteQuotes = new Command(TapOnSubmiteQuote);

            // The page title is the createQuotesTitle format with the localized projects word
            // inserted.
            PageTitle = string.Format(LocalizationResources.createQuotesTitle, LocalizationResources.projects);
        }

        private async void TapOnSubmiteQuote(object obj)
        {
            // No alert is shown when offline; the tap simply does nothing.
            if (!Utility.IsInternetAvailable())
                return;

            if (string.IsNullOrEmpty(QuoteAmount))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.amount));
                return;
            }

            if (string.IsNullOrEmpty(Details))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.detail));
                return;
            }

            // Unlike the invoice screens, past dates are not rejected here; only an end date
            // before the start date is.
            if (StartDate.Date > EndDate.Date)
            {

                Application.Current.MainPage.DisplayAlert(LocalizationResources.error, LocalizationResources.VendorDateConf, LocalizationResources.ok);

                return;
            }

            Quote quote = new Quote();
            double amount;
            // Parsed with the current culture, so the group and decimal separators must match the
            // device's locale.
            if (!double.TryParse(QuoteAmount, out amount))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.amount));
                return;
            }
            quote.Amount = amount;
            quote.Details = Details;
            quote.HomeServiceId = _vendorDetailViewModel.RequestsList?.ServiceDocId;
            quote.ServiceRequestId = _vendorDetailViewModel.RequestsList?.Id;
            quote.ProspectId = _vendorDetailViewModel.RequestsList?.ProspectId;
            quote.ListingId = _vendorDetailViewModel.RequestsList?.ListingId;
            quote.PropertyId = _vendorDetailViewModel.RequestsList?.PropertyId;
            quote.ServiceTitle = _vendorDetailViewModel.RequestsList?.ServiceTitle;
            quote.VendorId = Settings.LoggedInUserId;
            quote.SubmittedDate = DateTime.UtcNow;
            quote.EstimatedStartDate = StartDate;
            quote.EstimatedEndDate = EndDate;
            var result = await VendorService.CreateVendorQuote(quote);
            // A null result keeps the user on this page without any message.
            if(result!=null)
                await Application.Current.MainPage.Navigation.PushAsync(new QuotesConfirmationPage(_vendorDetailViewModel.Email.Mail, QuoteAmount));
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
        }
        public string Details
        {
            get { return _details; }
            set { _details = value; OnPropertyChanged("Details"); }
        }

        public string Comments
        {
            get { return _comments; }
            set { _comments = value; OnPropertyChanged("Comments"); }
        }
        public string QuoteAmount
        {
            get { return _quoteAmount; }
            set { _quoteAmount = value; OnPropertyChanged("QuoteAmount"); }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; OnPropertyChanged("StartDate"); }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; OnPropertyChanged("EndDate"); }
        }
    }
}
