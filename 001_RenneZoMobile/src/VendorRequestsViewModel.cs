/*
 * Lists the service requests sent to the logged-in vendor, newest first, and supports searching
 * and deleting them. The constructor sets the title and tab bar and starts the load without
 * awaiting it, so RequestsList stays null until the service answers. After loading, RequestsList
 * and FilterList refer to the same collection. A search replaces RequestsList with a filtered
 * copy, while FilterList keeps the full set to restore when the text is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZo.Mobile.AppResources;
using System.Windows.Input;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Vendor requests view model.
    /// </summary>
    public class VendorRequestsViewModel : BaseViewModel
    {
        #region Private Variables

        string pageTitle;
        string searchText;
        ObservableCollection<RequestsList> _requestsList;
        ObservableCollection<RequestsList> FilterList { get; set; }
        /// <summary>
        /// Expression-bodied, so the service is looked up again on every access instead of once at
        /// construction.
        /// </summary>
        IVendorService VendorService => DependencyService.Get<IVendorService>();
        ObservableCollection<BottomTabModel> tabData;
        #endregion
        #region Constructor
        public VendorRequestsViewModel(ParentTab parentTab = ParentTab.None)
        {
            PageTitle = string.Format(LocalizationResources.projectsTitle, LocalizationResources.requests);
            GetVendorServiceRequestData();
            if (parentTab != ParentTab.None)
            {
                TabData = BottomTabNavigation.GetSubTabData(parentTab);
            }
            else
            {
                TabData = BottomTabNavigation.GetTabData();
            }

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Gets the vendor service request data.
        /// </summary>
        /// <returns>The vendor service request data.</returns>
        public async Task GetVendorServiceRequestData()
        {
            // Any exception from the service or the mapping is logged and leaves the current lists
            // unchanged; a null result also changes nothing.
            try
            {
                var result = await VendorService.GetVendorServiceRequests(Settings.LoggedInUserId);
                if (result != null)
                {
                    // The sort key is nullable through the ?. chain, and null keys compare lowest,
                    // so requests without a ServiceRequest sort last.
                    result = result.OrderByDescending(x => x.ServiceRequest?.requestDate).ToList();
                    List<RequestsList> requestsListTempData = new List<RequestsList>();
                    foreach (var item in result)
                    {
                        // In the address, street and city are joined by a comma, then state and
                        // five-digit ZIP follow with spaces; missing parts become empty strings.
                        // The unquoted slashes in the Time format use the current culture's date
                        // separator.
                        requestsListTempData.Add(new RequestsList
                        {
                            Id = item.ServiceRequest?.Id,
                            Image = (item.ProspectClient?.PhotoUrl != null ? item.ProspectClient?.PhotoUrl : "no_profile_gray.png"),
                            Name = item.ProspectClient?.FirstName + " " + item.ProspectClient?.LastName,
                            Address = item.ProspectClient?.Address?.StreetAddress + "," + item.ProspectClient?.Address?.City + " " + item.ProspectClient?.Address?.StateProvince+" "+ item.ProspectClient?.Address?.ZipCode5,
                            ServiceTitle = item.ServiceRequest?.ServiceTitle,
                            ServiceDescription = !string.IsNullOrEmpty(item.ServiceRequest?.ServiceDescription) ? item.ServiceRequest?.ServiceDescription : string.Empty,
                            ServiceType = item.ServiceRequest?.ServiceType,
                            Photos = item.ServiceRequest?.Photos,
                            Time = item.ServiceRequest?.requestDate.ToString("MM/dd/yyyy"),
                            PhoneNumber = item.ProspectClient?.Contact?.Phone,
                            PropertyId = item.ServiceRequest?.PropertyId,
                            ListingId = item.ServiceRequest?.ListingId,
                            ProspectId = item.ServiceRequest?.ProspectId,
                            PartitionKey = item.ServiceRequest?.PartitionKey,
                            ServiceDocId = item.ServiceRequest?.ServiceDocId,
                            VendorId = item.ServiceRequest?.VendorId,
                            UserRole = item.ProspectClient?.UserRole
                        });
                    }
                    // Built in a temporary list and assigned once, so the binding sees one change
                    // instead of one per item.
                    RequestsList = new ObservableCollection<RequestsList>(requestsListTempData);
                    FilterList = RequestsList;

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Marks the request deleted on the server by sending a ServiceRequest copy with IsDeleted
        /// set and the current UTC time as requestDate. Without an internet connection it returns
        /// silently. A non-empty reply counts as success; an empty or null reply shows the failure
        /// alert and keeps the row.
        /// </summary>
        public async Task DeleteVendorServiceRequest(RequestsList requestsList)
        {
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            var serviceRequest = new ServiceRequest();
            serviceRequest.Id = requestsList.Id;
            serviceRequest.ServiceType = requestsList.ServiceType;
            serviceRequest.ServiceTitle = requestsList.ServiceTitle;
            serviceRequest.Photos = requestsList.Photos;
            serviceRequest.PropertyId = requestsList.PropertyId;
            serviceRequest.ListingId = requestsList.ListingId;
            serviceRequest.PartitionKey = requestsList.PartitionKey;
            serviceRequest.ServiceDocId = requestsList.ServiceDocId;
            serviceRequest.VendorId = requestsList.VendorId;
            serviceRequest.ProspectId = requestsList.ProspectId;
            serviceRequest.IsDeleted = true;
            serviceRequest.requestDate = DateTime.UtcNow;
            var result = await VendorService.DeleteVendorServiceRequest(serviceRequest);

            if (!string.IsNullOrEmpty(result))
            {
                // Removed from both. When no search is active they are the same collection and the
                // second Remove finds nothing. During a search it also drops the row from the full
                // set, so clearing the search does not bring it back.
                RequestsList.Remove(requestsList);
                FilterList.Remove(requestsList);
            }
            else
            {
                DisplayAlert(LocalizationResources.FailureMessageDesc);
            }

        }

        /// <summary>
        /// Keeps rows whose name, service title or description contains the text, ignoring case,
        /// and assigns a new collection to RequestsList. While FilterList is null or empty, a
        /// non-empty search changes nothing; clearing the text restores the full set.
        /// </summary>
        void SearchData()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (FilterList != null && FilterList.Count > 0)
                {
                    var data = FilterList.Where(x => (x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower())) ||
           (x.ServiceTitle != null && x.ServiceTitle.ToLower().Contains(SearchText.ToLower()) ||
           (x.ServiceDescription != null && x.ServiceDescription.ToLower().Contains(SearchText.ToLower())))).ToList();
                    RequestsList = new ObservableCollection<RequestsList>(data);
                }
            }
            else
            {
                RequestsList = FilterList;
            }

        }
        #endregion
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                SetProperty(ref pageTitle, value);
            }
        }
        public double ButtonSize
        {
            get
            {
                // Tablets use 160; otherwise a third of the screen width minus 45, for example 80
                // for a width of 375.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;
            }
        }
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
                // Runs after the notification, so every change of text, including clearing it,
                // immediately rebuilds RequestsList.
                SearchData();
            }
        }
        public ObservableCollection<RequestsList> RequestsList
        {
            get
            {
                return _requestsList;
            }
            set
            {
                _requestsList = value;
                OnPropertyChanged("RequestsList");
            }
        }
        public ObservableCollection<BottomTabModel> TabData
        {
            get
            {
                return tabData;
            }
            set
            {
                tabData = value;
                OnPropertyChanged("TabData");
            }
        }

    }
}
