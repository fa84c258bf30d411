using RenneZo.Mobile.AppResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Shows the vendor's business profile: name, billing address, hours, contact, photo,
    /// description and services.
    /// </summary>
    public class VendorProfessionViewModel : BaseViewModel
    {
        #region Private Declaration

        private string _pageTitle;
        private string _description, _email, _contact, _address, _time, _name, _mainPhotoUrl;
        private ObservableCollection<string> _serviceData;
        private ObservableCollection<BottomTabModel> _tabData;
        private int _listHeight;
        #endregion

        /// <summary>
        /// Intializes the services, page title, tab data and placeholder photo
        /// </summary>
        public VendorProfessionViewModel()
        {
            PageTitle = LocalizationResources.myprofession;
            ServiceData = new ObservableCollection<string>();
            TabData = BottomTabNavigation.GetTabData(false);
            // Each service row is given 20 units of height. The list is empty here, so this starts
            // at 0.
            ListHeight = ServiceData.Count * 20;
            // The placeholder stays until BindData finds a non-empty photo URL.
            MainPhotoUrl = "HomePlaceholder.png";
        }

        /// <summary>
        /// Binds the vendor profile data.
        /// </summary>
        public void BindData()
        {
            // This reads the locally stored profile. Without a user or VendorDetail nothing
            // changes and the defaults remain.
            var user = SQLClient<UserProfileRequest>.Instance.Get();
            if (user != null && user.VendorDetail != null)
            {
                var profess = user.VendorDetail;
                Name = profess.BusinessName;
                // The street is on the first line and city, state and zip on the second, e.g. "12
                // Main St" newline "Springfield,IL,62701".
                Address = String.Format("{0}{1}{2},{3},{4}", profess.BillingAddress?.StreetAddress, Environment.NewLine, profess.BillingAddress?.City, profess.BillingAddress?.StateProvince, profess.BillingAddress?.ZipCode5);
                // Time is only replaced when hours exist; otherwise it keeps its prior value.
                if (profess.HoursOfOperation != null && profess.HoursOfOperation.Count > 0)
                {
                    string hoursText = string.Empty;
                    for (var i = 0; i < profess.HoursOfOperation.Count; i++)
                    {
                        var hours = profess.HoursOfOperation[i];
                        // Each day gets one line. A newline follows every entry except the last,
                        // and each line ends with a space, e.g. "Monday Open 9:00 Closes 17:00 ".
                        hoursText += String.Format("{0} Open {1} Closes {2} {3}", hours.DayOfWeek, hours.StartTime, hours.EndTime, i != profess.HoursOfOperation.Count - 1 ? Environment.NewLine : string.Empty);
                    }
                    Time = hoursText;
                }
                // Formats the phone with the ###-###-#### mask.
                Contact = Utility.FormatPhoneNumber(user.Contact?.Phone, "###-###-####");
                Email = user.Contact?.Email;
                // A null or empty PhotoUrl falls back to the placeholder.
                MainPhotoUrl = !string.IsNullOrEmpty(profess.PhotoUrl) ? Utility.ValidateURL(profess.PhotoUrl) : "HomePlaceholder.png";
                Description = profess.BusinessProfile;

                // Null entries are skipped and the rest are trimmed. A fresh collection replaces
                // the old one so the setter notifies the view. With no services, ServiceData and
                // ListHeight keep their previous values.
                if (profess.Services != null && profess.Services.Count > 0)
                {
                    List<string> serviceData = new List<string>();
                    foreach (var data in profess.Services)
                    {
                        if (data != null)
                        {
                            serviceData.Add(data.Trim().ToString());
                        }
                    }
                    ServiceData = new ObservableCollection<string>(serviceData);
                    // Three services give 3 * 20 = 60.
                    ListHeight = ServiceData.Count * 20;
                }
            }
        }

        #region Getters and Setters

        /// <summary>
        /// Gets or sets the page title.
        /// </summary>
        /// <value>The page title.</value>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Gets or sets the Service.
        /// </summary>
        /// <value>The service data.</value>
        public ObservableCollection<string> ServiceData
        {
            set
            {
                _serviceData = value;
                OnPropertyChanged(nameof(ServiceData));
            }
            get { return _serviceData; }
        }

        /// <summary>
        /// Gets or sets the business name.
        /// </summary>
        /// <value>The business name.</value>
        public string Name
        {
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
            get { return _address; }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
            get { return _email; }
        }

        /// <summary>
        /// Gets or sets the contact.
        /// </summary>
        /// <value>The contact.</value>
        public string Contact
        {
            set
            {
                _contact = value;
                OnPropertyChanged(nameof(Contact));
            }
            get { return _contact; }
        }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public string Time
        {
            set
            {
                _time = value;
                OnPropertyChanged(nameof(Time));
            }
            get { return _time; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
            get { return _description; }
        }

        /// <summary>
        /// Gets or sets the data for bottom tab view.
        /// </summary>
        /// <value>The data.</value>
        public ObservableCollection<BottomTabModel> TabData
        {
            set
            {
                _tabData = value;
                OnPropertyChanged(nameof(TabData));

            }
            get { return _tabData; }
        }

        /// <summary>
        /// Gets or sets the profile image url.
        /// </summary>
        /// <value>The main photo URL.</value>
        public string MainPhotoUrl
        {
            get
            {
                return _mainPhotoUrl;
            }
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged(nameof(MainPhotoUrl));
            }
        }

        /// <summary>
        /// Gets or sets the height of the services list.
        /// </summary>
        /// <value>The list height.</value>
        public int ListHeight
        {
            set
            {
                _listHeight = value;
                OnPropertyChanged(nameof(ListHeight));
            }
            get { return _listHeight; }
        }
        #endregion
    }
}
