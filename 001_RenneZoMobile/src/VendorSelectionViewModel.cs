/*
 * A view model for a vendor choice screen: it offers two options, using one's own vendor or a
 * RenneZo vendor, and then a form that collects a vendor's name, company, email and phone.
 * NextCommand opens VendorInfomationPage and passes this same instance, so that form binds to the
 * properties here and OwnVendorNextCommand checks them. After the checks pass, the runtime type of
 * the caller object given to the constructor picks the record to build. For an inspection caller,
 * a new home inspection plus a vendor invite goes to the pre-listing service. For a
 * service-request caller, the supplied request plus an invite goes to the vendor service.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;
using System;

namespace RenneZo.Mobile
{
    public class VendorSelectionViewModel : BaseViewModel
    {
        #region Fields and Properties
        private List<WrappedListItem<PrelistingServiceModel>> _vendorData;
        private string _vendorContent;
        private string _pageTitle;
        private string _name;
        private string _company;
        private string _emailAddress;
        private string _phone;
        /// <summary>
        /// The object that opened this screen. Only its runtime type is tested, to choose the save
        /// path, and it is handed on to every ConfirmationPage. If it is neither of the two tested
        /// types, the own-vendor button does nothing once validation passes.
        /// </summary>
        private object _classType;
        /// <summary>
        /// In the inspection path only SelectedVendorIds is read from this, through a
        /// null-conditional. In the service path the whole object is sent as the HomeService.
        /// </summary>
        private HomeServiceRequest _homeImprovementRequest;

        public ICommand NextCommand { private set; get; }
        public ICommand OwnVendorNextCommand { private set; get; }
        /// <summary>
        /// These three services are fetched from DependencyService each time the property is read;
        /// they are not cached in a field.
        /// </summary>
        private IUserService UserService => DependencyService.Get<IUserService>();
        private IVendorService VendorService => DependencyService.Get<IVendorService>();
        private IPreListingServices PreListingServices => DependencyService.Get<IPreListingServices>();

        /// <summary>
        /// The constructor fills this with exactly two options. TapOnNextButton reads the first
        /// entry whose IsSingleChecked is true.
        /// </summary>
        public List<WrappedListItem<PrelistingServiceModel>> VendorData
        {
            get
            {
                return _vendorData;
            }
            set
            {
                SetProperty(ref _vendorData, value);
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

        /// <summary>
        /// This setter and the four text setters below raise change notification on every
        /// assignment, including when the value does not change.
        /// </summary>
        public string VendorContent
        {
            get
            {
                return _vendorContent;
            }
            set
            {
                _vendorContent = value;
                OnPropertyChanged(nameof(VendorContent));
            }
        }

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

        public string Company
        {
            get
            {
                return _company;
            }
            set
            {
                _company = value;
                OnPropertyChanged(nameof(Company));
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

        #region Constructor
        /// <summary>
        /// Sets the title, header text and the two options, then wires both commands. A fresh
        /// instance always starts with the own-vendor option checked.
        /// </summary>
        public VendorSelectionViewModel(HomeServiceRequest objHomeImprovementRequest, object classType)
        {
            _classType = classType;
            PageTitle = LocalizationResources.selectYourOwnVendorTitle;
            VendorContent = LocalizationResources.vendorSelectionPageHeader;
            _homeImprovementRequest = objHomeImprovementRequest;

            // The first entry starts checked and shows its separator line. The second entry starts
            // unchecked with its line hidden.
            VendorData = new List<WrappedListItem<PrelistingServiceModel>>
            {
                new WrappedListItem<PrelistingServiceModel>
                {
                    IsSingleChecked = true,
                    Item = new PrelistingServiceModel
                    {
                        ContentLabel = LocalizationResources.useOwnVendor,
                        IsLineVisible = true
                    }
                },
                new WrappedListItem<PrelistingServiceModel>
                {
                    IsSingleChecked = false,
                    Item = new PrelistingServiceModel
                    {
                        ContentLabel = LocalizationResources.useRennezoVendor,
                        IsLineVisible = false
                    }
                }
            };

            NextCommand = new Command(TapOnNextButton);
            OwnVendorNextCommand = new Command(TapOnOwnVendorNextButton);
        }

        #endregion

        #region TapOnOwnVendorNextButton method
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. With no internet it returns
        /// silently and shows no alert. Name and email are required, and the email must pass
        /// Utility.IsValidEmail. Phone is optional. Company is never checked.
        /// </summary>
        private async void TapOnOwnVendorNextButton(object obj)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }

            if (string.IsNullOrEmpty(Name))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.name.ToLower()));
                return;
            }

            if (string.IsNullOrEmpty(EmailAddress))
            {
                DisplayAlert(string.Format(LocalizationResources.validateField, LocalizationResources.emailAddress.ToLower()));
                return;
            }

            if (!Utility.IsValidEmail(EmailAddress))
            {
                DisplayAlert(LocalizationResources.emailValidation);
                return;
            }

            // An empty phone is skipped. A phone that is entered must hold at least 10 digits
            // after GetDigits. For example, "(555) 123-456" gives 9 digits and is rejected, while
            // "555-123-4567" gives 10 and passes.
            if (!string.IsNullOrEmpty(Phone) && Utility.GetDigits(Phone).Length < 10)
            {
                DisplayAlert(string.Format(LocalizationResources.validatevalidField, LocalizationResources.phone.ToLower()));
                return;
            }

            if (_classType is HomeInspectionViewModel)
            {
                // Builds a new inspection that is already marked as ordered and stamped with the
                // current UTC time. It is saved together with the vendor invite in one call.
                HomeInspectionWithOwnVendor objWithOwnVendor = new HomeInspectionWithOwnVendor();
                HomeInspection objHomeInspection = new HomeInspection();
                objHomeInspection.IsOrdered = true;
                objHomeInspection.OwnerId = Settings.ActivityByRoleModel.OwnerId;
                objHomeInspection.ActivityById = Settings.ActivityByRoleModel.ActivityById;
                objHomeInspection.ActivityByRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                objHomeInspection.ActivityDate = DateTime.UtcNow;
                // The role decides where the property and listing ids come from. An agent uses the
                // ids stored in the activity model; any other role uses Configuration. In both
                // cases the partition key is the property id.
                if (Settings.ActivityByRoleModel?.ActivityByRole == Roles.AGENT)
                {
                    objHomeInspection.PropertyId = Settings.ActivityByRoleModel.PropertyId;
                    objHomeInspection.ListingId = Settings.ActivityByRoleModel.ListingId;
                    objHomeInspection.PartitionKey = Settings.ActivityByRoleModel.PropertyId;
                }
                else
                {
                    objHomeInspection.PropertyId = Configuration.PropertyId;
                    objHomeInspection.ListingId = Configuration.ListingId;
                    objHomeInspection.PartitionKey = Configuration.PropertyId;
                }
                objHomeInspection.SelectedVendorIds = _homeImprovementRequest?.SelectedVendorIds;
                objWithOwnVendor.HomeInspection = objHomeInspection;
                // The invite record is partitioned by the logged-in user's id. Its property and
                // listing ids always come from Configuration, whatever the role, unlike the
                // inspection above.
                UserOwnVendor objOwnVendor = new UserOwnVendor();
                objOwnVendor.UserId = Settings.LoggedInUserId;
                objOwnVendor.PartitionKey = objOwnVendor.UserId;
                objOwnVendor.VendorName = Name;
                objOwnVendor.VendorCompany = Company;
                objOwnVendor.UserRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                objOwnVendor.Contact = new Contact { Phone = Phone, Email = EmailAddress };
                objOwnVendor.InviteSentDate = DateTime.UtcNow;
                objOwnVendor.PropertyId = Configuration.PropertyId;
                objOwnVendor.ListingId = Configuration.ListingId;
                objWithOwnVendor.UserOwnVendor = objOwnVendor;
                // A non-null result from the service counts as success. Either way a
                // ConfirmationPage is pushed without awaiting it, carrying the caller object.
                if (await PreListingServices.SaveHomeInspectionWithOwnVendor(objWithOwnVendor) != null)
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.homeInspectionYesConfirmMsg, "", true, false, null, false, _classType));
                }
                else
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage,
                        LocalizationResources.FailureMessageDesc, false, false, null, false, _classType));
                }
            }
            else if (_classType is HomeServiceRequestViewModel)
            {
                // Here the caller's request object is reused as it was given, instead of building
                // a new record.
                HomeServiceWithOwnVendor objWithOwnVendor = new HomeServiceWithOwnVendor();
                objWithOwnVendor.HomeService = _homeImprovementRequest;
                UserOwnVendor objOwnVendor = new UserOwnVendor();
                objOwnVendor.UserId = Settings.LoggedInUserId;
                objOwnVendor.PartitionKey = objOwnVendor.UserId;
                objOwnVendor.VendorName = Name;
                objOwnVendor.VendorCompany = Company;
                objOwnVendor.UserRole = Settings.ActivityByRoleModel.ActivityByRole.ToString();
                objOwnVendor.Contact = new Contact { Phone = Phone, Email = EmailAddress };
                objOwnVendor.InviteSentDate = DateTime.UtcNow;
                objOwnVendor.PropertyId = Configuration.PropertyId;
                objOwnVendor.ListingId = Configuration.ListingId;
                objWithOwnVendor.UserOwnVendor = objOwnVendor;
                // For this service, success means a non-empty string comes back. Null or empty
                // shows the same failure page as the inspection path.
                if (!string.IsNullOrEmpty(await VendorService.SaveOwnVendor(objWithOwnVendor)))
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.requestSent, LocalizationResources.requestSentDesc, true, false, null, false, _classType));
                }
                else
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ConfirmationPage(LocalizationResources.FailureMessage,
                        LocalizationResources.FailureMessageDesc, false, false, null, false, _classType));
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares the checked option's localized label with useOwnVendor. Only when they match is
        /// the vendor form opened; when the RenneZo vendor option is checked, this command does
        /// nothing.
        /// </summary>
        private void TapOnNextButton(object obj)
        {
            if (VendorData.FirstOrDefault(x => x.IsSingleChecked).Item.ContentLabel.Equals(LocalizationResources.useOwnVendor))
            {
                // Passes this instance, so the form edits the same Name, Company, EmailAddress and
                // Phone that OwnVendorNextCommand later validates.
                Application.Current.MainPage.Navigation.PushAsync(new VendorInfomationPage(this));
            }
        }
    }
}
