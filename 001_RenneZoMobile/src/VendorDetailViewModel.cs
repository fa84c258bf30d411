/*
 * Turns one HomeValueListItem into the text fields of a vendor profile page. The constructor does
 * all the work once. It copies the photo, business text, name and contact details from the item
 * and its VendorDetail. It splits the comma-separated Items string into ServiceData with a
 * matching ListHeight, and joins the opening hours into one multi-line Time string. The properties
 * only store values and raise change notifications, and nothing recomputes them later.
 */
using System;
using System.Collections.ObjectModel;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class VendorDetailViewModel :BaseViewModel
    {
        string _pageTitle;
        string _description;
        string _email;
        string _contact;
        string _address;
        string _time;
        string _name;
        string _mainPhotoUrl;
        ObservableCollection<string> _serviceData;
        int _listHeight;

        /// <summary>
        /// listdata itself is dereferenced directly, while its VendorDetail and the nested parts
        /// are read with null-conditional access.
        /// </summary>
        public VendorDetailViewModel(HomeValueListItem listdata)
        {
            // The appended query of current ticks makes the URL differ each time this model is
            // built. A missing URL uses a bundled placeholder image instead.
            MainPhotoUrl = listdata.VendorDetail?.PhotoUrl != null ? listdata.VendorDetail?.PhotoUrl + "?" + DateTime.Now.Ticks : "HomePlaceholder.png";
            Description = listdata.VendorDetail?.BusinessProfile;
            Name = listdata.VendorDetail?.BusinessName;
            // Null parts concatenate as empty strings, so with no billing address the text is a
            // newline followed by ",,". For example "1 Main St", "Springfield", "IL", "62701"
            // gives "1 Main St" and then a new line reading "Springfield,IL,62701".
            Address = listdata.VendorDetail?.BillingAddress?.StreetAddress + Environment.NewLine + listdata.VendorDetail?.BillingAddress?.City + "," + listdata.VendorDetail?.BillingAddress?.StateProvince + "," + listdata.VendorDetail?.BillingAddress?.ZipCode5;
            Email = listdata.Email;
            Contact = listdata.Phone;
            ServiceData = new ObservableCollection<string>();
            if (listdata.Items != null)
            {
                // Pieces are not trimmed, so "Plumbing, Roofing" yields "Plumbing" and " Roofing".
                var services = listdata.Items.Split(',');
                foreach (var item in services)
                {
                    ServiceData.Add(item);
                }
                // Allots 20 units per service row, so three services give a height of 60. When
                // Items is null, ListHeight stays 0 and ServiceData is empty.
                ListHeight = ServiceData.Count * 20;
            }
            if (listdata.HourofOperation != null && listdata.HourofOperation.Count > 0)
            {
                string hourData = string.Empty;
                for (int i = 0; i < listdata.HourofOperation.Count; i++)
                {
                    var day = listdata.HourofOperation[i];
                    // Each day becomes "DayOfWeek Open start Closes end " followed by a newline,
                    // except after the last day. Two days therefore give two lines with no
                    // trailing newline. With no hours, Time stays null.
                    hourData += $"{day.DayOfWeek} Open {day.StartTime} Closes {day.EndTime} {(i != listdata.HourofOperation.Count - 1 ? Environment.NewLine : string.Empty)}";
                }
                Time = hourData;
            }
            PageTitle = LocalizationResources.vendorProfile;
        }

        #region Public Properties

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public  ObservableCollection<string> ServiceData
        {
            get
            {
                return _serviceData;
            }
            set
            {
                _serviceData = value;
                OnPropertyChanged(nameof(ServiceData));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }
        public string Contact
        {
            get => _contact;
            set
            {
                _contact = value;
                OnPropertyChanged(nameof(Contact));
            }
        }
        public string Time
        {
            get => _time;
            set
            {
                _time = value;
                OnPropertyChanged(nameof(Time));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string MainPhotoUrl
        {
            get => _mainPhotoUrl;
            set
            {
                _mainPhotoUrl = value;
                OnPropertyChanged(nameof(MainPhotoUrl));
            }
        }

        public int ListHeight
        {
            get => _listHeight;
            set
            {
                _listHeight = value;
                OnPropertyChanged(nameof(ListHeight));
            }
        }
        #endregion
    }
}
