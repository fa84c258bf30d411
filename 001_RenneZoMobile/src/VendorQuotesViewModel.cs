/*
 * Loads the quotes the logged-in vendor has submitted and exposes them for binding, together with
 * the title, tab bar and layout values. The constructor fixes the title, creates an empty
 * QuotesData collection and selects the Prospects sub-tabs. It then starts an unawaited fetch that
 * appends one row per quote. Search works differently from the sibling list models: setting
 * SearchText invokes the filterTextChanged delegate, and the view runs FilterRecords as a per-item
 * predicate instead of the model rebuilding a collection.
 */
using System;
using System.Collections.ObjectModel;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;
using System.Linq;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Vendor quotes view model.
    /// </summary>
    public class VendorQuotesViewModel : BaseViewModel
    {
        #region Private Variables

        float _vendorOpacity;
        float _statusOpacity;
        float _amountOpacity;
        string pageTitle;
        string searchText;
        ObservableCollection<BottomTabModel> tabData;
        ObservableCollection<RequestsList> _quotesList;
        /// <summary>
        /// Resolved once at construction and used by GetQuotesData.
        /// </summary>
        IVendorService VendorService = DependencyService.Get<IVendorService>();
        #endregion

        #region Constructor
        public VendorQuotesViewModel()
        {
            // The three column opacities start fully transparent; nothing in this class raises
            // them.
            VendorOpacity = 0f;
            StatusOpacity = 0f;
            AmountOpacity = 0f;
            PageTitle = string.Format(LocalizationResources.quotesPageTitle, LocalizationResources.submitted);
            QuotesData = new ObservableCollection<RequestsList>();
            TabData = BottomTabNavigation.GetSubTabData(ParentTab.Prospects);
            // Called last, after QuotesData exists, because the fetch appends straight into that
            // collection.
            GetQuotesData();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Fills QuotesData from the vendor service; a null result adds nothing. Dates use a format
        /// whose slashes are quoted, so they are literal slashes under any culture, with a
        /// two-digit month and an unpadded day. The address puts the street on its own line and
        /// joins city, state and five-digit ZIP with commas; missing parts become empty strings.
        /// Roles are joined with commas, or left empty when there are none. The amount is prefixed
        /// with the localized currency unit.
        /// </summary>
        async void GetQuotesData()
        {
            var result = await VendorService.GetQuotesByVendor(Settings.LoggedInUserId);
            if (result != null)
            {
                foreach (var item in result)
                {
                    QuotesData.Add(new RequestsList()
                    {
                        EstimatedStartDate = item.EstimatedStartDate.ToString("MM'/'d'/'yyyy"),
                        EstimatedEndDate = item.EstimatedEndDate.ToString("MM'/'d'/'yyyy"),
                        DateSubmitted = item.QuoteSubmittedDate.ToString("MM'/'d'/'yyyy"),
                        ServiceTitle = item.ServiceTitle,
                        Address = item.Address?.StreetAddress + Environment.NewLine + item.Address?.City + "," + item.Address?.StateProvince + "," + item.Address?.ZipCode5,
                        ServiceDescription = item.Details,
                        Name = item.DisplayName,
                        ProspectId = item.ProspectId,
                        Id = item.ServiceRequestId,
                        Image = item.ProfilePicUrl,
                        UserRole = (item.Roles != null && item.Roles.Count > 0) ? string.Join(",", item.Roles) : "",
                        Amount = LocalizationResources.moneyUnit + Utility.FormatPrice(Convert.ToString(item.Amount)),
                        PhoneNumber = item.ProspectContact?.Phone,
                        Mail = item.ProspectContact?.Email,
                        PropertyId = item.PropertyId,
                        ListingId = item.ListingId,
                        VendorId = Settings.LoggedInUserId,
                        ServiceDocId = item.HomeServiceId,

                    });
                }
            }
        }
        #endregion
        #region Public Variable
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
        public ObservableCollection<RequestsList> QuotesData
        {
            get
            {
                return _quotesList;
            }
            set
            {
                _quotesList = value;
                OnPropertyChanged("QuotesData");
            }
        }


        public float VendorOpacity
        {
            get
            {
                return _vendorOpacity;
            }
            set
            {
                _vendorOpacity = value;
                OnPropertyChanged("VendorOpacity");
            }
        }
        public float StatusOpacity
        {
            get
            {
                return _statusOpacity;
            }
            set
            {
                _statusOpacity = value;
                OnPropertyChanged("StatusOpacity");
            }
        }
        public float AmountOpacity
        {
            get
            {
                return _amountOpacity;
            }
            set
            {
                _amountOpacity = value;
                OnPropertyChanged("AmountOpacity");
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
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                // Runs before the property-changed notification, so the filter is triggered with
                // the new text already stored.
                OnFilterTextChanged();
                OnPropertyChanged("SearchText");
            }
        }
        #endregion
        /// <summary>
        /// The delegate is invoked without a null check, so filterTextChanged must be assigned
        /// before SearchText is first set.
        /// </summary>
        void OnFilterTextChanged()
        {
            filterTextChanged();
        }
        internal FilterChanged filterTextChanged;
        public delegate void FilterChanged();
        /// <summary>
        /// Predicate for a filtered view. An empty search text accepts every RequestsList item;
        /// otherwise only items whose ServiceTitle contains the text, ignoring case, pass. Any
        /// other object type is rejected. A null SearchText throws inside the try, is logged, and
        /// the item is rejected.
        /// </summary>
        public bool FilterRecords(object o)
        {
            try
            {
                double number;
                double.TryParse(SearchText, out number);
                // Checked before the title match, so an empty search also keeps items that have no
                // ServiceTitle.
                if ((o as RequestsList) != null && SearchText.Equals(""))
                {
                    return true;
                }
                if ((o as RequestsList) != null && (o as RequestsList).ServiceTitle != null && (o as RequestsList).ServiceTitle.ToLower().Contains(SearchText.ToLower()))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return false;
        }
    }
}
