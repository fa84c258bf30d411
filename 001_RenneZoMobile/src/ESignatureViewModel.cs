/*
 * Drives an e-signature screen that shows a formatted date and page title. On submit it sends a
 * user acceptance request through an IUserAcceptanceService and pushes a ConfirmationPage whose
 * text depends on whether the save succeeded. The date captured at construction is the one sent as
 * the signed date, and Notes is a bindable field that the submit flow never reads.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ESignatureViewModel: BaseViewModel
    {

        private string _date;
        private string _pagetitle;
        private string _note;

        public ICommand SubmitCommand { private set; get; }

        IUserAcceptanceService UserAcceptanceService
        {
            // Resolved on every access. When no platform implementation is registered,
            // DependencyService.Get returns null and a MockUserAcceptanceService is used instead.
            get { return DependencyService.Get<IUserAcceptanceService>() ?? new MockUserAcceptanceService(); }
        }
       
        public ESignatureViewModel()
        {
            // Captured once, in local time, when the view model is built. A page left open past
            // midnight therefore submits the earlier day as signedDate, while ActivityDate takes
            // UTC now at submit time.
            Date = DateTime.Now.ToString("MMMMM dd, yyyy");
            PageTitle = string.Format(AppResources.LocalizationResources.eSignaturePageTitle, 
                                      AppResources.LocalizationResources.esignature);
            SubmitCommand = new Command(TapOnSubmitBtn);
        }
        private async void TapOnSubmitBtn(object obj)
        {
            try
            {
                // With no connection nothing is sent and no page is pushed; only the finally block
                // runs.
                if(Utility.IsInternetAvailable())
                {
                    // The null-conditional operators make a missing ActivityByRoleModel produce
                    // null owner, activity id and role values instead of throwing.
                    UserAcceptanceRequest userAcceptanceRequest = new UserAcceptanceRequest
                    {
                        docType = "Document", 
                        PropertyId = Configuration.PropertyId,
                        OwnerId = Settings.ActivityByRoleModel?.OwnerId,
                        ListingId = Configuration.ListingId,
                        ActivityById = Settings.ActivityByRoleModel?.ActivityById,
                        ActivityByRole = Settings.ActivityByRoleModel?.ActivityByRole.ToString(),
                        ActivityDate = DateTime.UtcNow,
                        signedDate = this.Date
                    };
                    bool response = await UserAcceptanceService.SaveESignContract(userAcceptanceRequest);
                    // A true reply pushes the thank-you confirmation and a false reply pushes the
                    // localized failure message; the last ConfirmationPage argument carries the
                    // same true or false.
                    if (response)
                    {
                      
                        string title = "Thank you for using Meltavan.";
                        string desc = "";
                        Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(title, desc,true));

                    }
                    else
                    {                       

                        Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(AppResources.LocalizationResources.FailureMessage,
                                                                AppResources.LocalizationResources.FailureMessageDesc,  false));
                    }
                }
               
            }
            catch (Exception ex)
            {
                // The failure is logged under this class and command name and IsBusy is cleared;
                // the finally block then dismisses any loading dialog.
                ex.LogException(nameof(ESignatureViewModel), nameof(SubmitCommand));
                this.IsBusy = false;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }


        /// <summary>
        /// Date shown as the signing date.
        /// </summary>
        /// <value>The signing date.</value>
        public string Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }
        /// <summary>
        /// Page Title
        /// </summary>
        /// <value>The title.</value>
        public string PageTitle
        {
            get
            {
                return _pagetitle;
            }
            set
            {
                _pagetitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
       

        /// <summary>
        /// Notes determines the not of user which he entered.
        /// </summary>
        /// <value>Notes</value>
        public string Notes
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                OnPropertyChanged(nameof(Notes));
            }
        }
    }
}
