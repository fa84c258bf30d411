/*
 * Drives the screen where a seller or buyer chooses between bringing their own agent and using a
 * RenneZo agent, then collects and submits the details of their own agent. The constructor fixes
 * the agent type, which then decides the intro text, the role sent to the server and the route
 * taken after the choice. NextCommand reads whichever option is checked in AgentData and opens
 * either the agent details page, which is handed this same view model, or the agent engagement
 * page. OwnAgentNextCommand then validates the entered details and posts them through the user
 * agent service, showing a confirmation page when a response comes back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using static RenneZo.Mobile.AppResources.LocalizationResources;

namespace RenneZo.Mobile
{
    public class EngageAgentListingViewModel : BaseViewModel
    {
        #region Fields

        private List<WrappedListItem<PrelistingServiceModel>> _agentData;
        private string _agentContent;
        private string _pageTitle;
        #region RennezoAgentFields

        private string _name;
        private string _brokerage;
        private string _emailAddress;
        private string _phone;
        /// <summary>
        /// Set once in the constructor; it picks the intro text, becomes the UserRole string of the
        /// submitted agent record and is forwarded to EngageAgentPage.
        /// </summary>
        readonly EngageAgentType _agentType;
        #endregion

        #endregion
        #region Properties
        public ICommand NextCommand { get; private set; }
        #region RennezoAgentProperties

        public ICommand OwnAgentNextCommand { get; private set; }
        #endregion

        IUserAgentService UserAgentService
        {
            get
            {
                // Resolved from the dependency service on every access rather than cached.
                return Xamarin.Forms.DependencyService.Get<IUserAgentService>();
            }
        }

        #endregion
        #region Constructor

        public EngageAgentListingViewModel(EngageAgentType agentType)
        {
            _agentType = agentType;
            PageTitle = LocalizationResources.engageAgent;
            // Only SELLER and BUYER set AgentContent; any other agent type leaves it null.
            if (_agentType == EngageAgentType.SELLER)
            {
                AgentContent = LocalizationResources.engageSellerAgent;
            }
            else if (_agentType == EngageAgentType.BUYER)
            {
                AgentContent = LocalizationResources.engageBuyerAgent;
            }
            // Two options, with "use own agent" checked at start; TapOnNextButton later identifies
            // the choice by comparing the checked item's label text.
            AgentData = new List<WrappedListItem<PrelistingServiceModel>>()
            {
                new WrappedListItem<PrelistingServiceModel>(){ IsSingleChecked= true,
                    Item = new PrelistingServiceModel(){ContentLabel= LocalizationResources.useOwnAgent,
                    IsLineVisible = true }},
                new WrappedListItem<PrelistingServiceModel>(){IsSingleChecked= false,
                    Item = new PrelistingServiceModel(){ContentLabel= LocalizationResources.useRennezoAgent,
                    IsLineVisible = false }}
            };

            /* Initialisation of commands */
            NextCommand = new Command(TapOnNextButton);
            OwnAgentNextCommand = new Command(TapOnOwnAgentNextButton);

        }
        #endregion

        #region CommandMethods
        private async void TapOnOwnAgentNextButton(object obj)
        {
            // Nothing is validated or sent while offline.
            if (!Utility.IsInternetAvailable())
                return;

            // Checks run in a fixed order and only the first failure is shown: name, then email
            // present, then email format, then phone.
            if (string.IsNullOrEmpty(Name))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.name.ToLower()));
                return;
            }
            else if (string.IsNullOrEmpty(EmailAddress))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress.ToLower()));
                return;

            }
            else if (!Utility.IsValidEmail(EmailAddress))
            {
                DisplayAlert(LocalizationResources.emailValidation);
                return;
            }
            else if (!string.IsNullOrEmpty(Phone))
            {
                // An entered phone must hold exactly 10 digits once non-digits are stripped, so
                // "(555) 123-4567" passes and a 9 or 11 digit number fails; an empty phone is
                // allowed.
                if (Utility.GetDigits(Phone).Length < 10 || Utility.GetDigits(Phone).Length > 10)
                {
                    DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.phone.ToLower()));
                    return;

                }
            }
            UserOwnAgent model = new UserOwnAgent();
            model.UserId = Settings.LoggedInUserId;
            // The logged-in user id doubles as the partition key, so the record is stored with
            // that user's data.
            model.PartitionKey = model.UserId;
            model.AgentName = Name;
            // The email is sent upper-cased.
            model.AgentEmailId = EmailAddress?.ToUpper();
            model.InviteSentDate = System.DateTime.UtcNow;
            model.Brokerage = Brokerage;
            model.UserRole = _agentType.ToString();
            model.AgentPhone = Phone;
            model.PropertyId = Configuration.PropertyId;
            model.ListingId = Configuration.ListingId;

            var response = await UserAgentService.CreateUserOwnAgent(model);
            // A null response shows nothing; only a non-null result leads to the confirmation
            // page.
            if (response != null)
            {
                Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.agentsuccessfullynotified, "", true, false, null, false, this));
            }
           
        }
        private void TapOnNextButton(object obj)
        {
            // The branch is decided by matching the checked option's localized label against
            // useOwnAgent.
            if (AgentData.FirstOrDefault(x => x.IsSingleChecked).Item.ContentLabel.Equals(LocalizationResources.useOwnAgent))
            {
                // This view model is passed on, so the details page works with the same Name,
                // Email and Phone values and OwnAgentNextCommand.
                Application.Current.MainPage.Navigation.PushAsync(new EngageAgentInfomationPage(this));
            }
            else
            {
                Application.Current.MainPage.Navigation.PushAsync(new EngageAgentPage(_agentType, true, ParentTab.None));
            }
        }

        #endregion

        #region PropertyChangedSetters

        public List<WrappedListItem<PrelistingServiceModel>> AgentData
        {
            get
            {
                return _agentData;
            }
            set
            {
                SetProperty(ref _agentData, value);
            }
        }
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                SetProperty(ref _pageTitle, value);
            }
        }
        public string AgentContent
        {
            get
            {
                return _agentContent;
            }
            set
            {
                _agentContent = value;
                OnPropertyChanged(nameof(AgentContent));

            }
        }

        #region RenneZoAgentSetters
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));

            }
        }
        public string Brokerage
        {
            get
            {
                return _brokerage;
            }
            set
            {
                _brokerage = value;
                OnPropertyChanged(nameof(Brokerage));

            }
        }
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));

            }
        }
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
                OnPropertyChanged(nameof(Phone));

            }

        }
        #endregion
        #endregion
    }
}
