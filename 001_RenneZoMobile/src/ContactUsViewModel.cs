/*
 * Builds the contact-us screen: a two-page carousel, the first page offering a phone call and the
 * second offering email, plus icon names and sizing for the view. Each page is a CarousalModel
 * that carries one channel object. The Call object picks the phone number to show from static
 * contact data, from the view model that created it, or from an explicit number. When tapped, it
 * asks for confirmation before dialing through the Plugin.Messaging phone dialer.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.StaticData;
using RenneZo.Mobile.ViewModels;
using Plugin.Messaging;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ContactUsViewModel : BaseViewModel
    {
        /// <summary>
        /// A public field rather than a property, so it raises no change notification; it is filled
        /// once in the constructor.
        /// </summary>
        public ObservableCollection<CarousalModel> Pages;
        private string _name;
        private string _address;
        private string _iconMessage;
        private string _iconMail;
        private string _iconCall;
        private string _iconVideo;
        private string _iconDevice;
        private string _userProfile;
        private string _pageTitle;
        public ContactUsViewModel(string pageTitle , string phoneNumber = "",string email = "")
        {
            this.Pages = new ObservableCollection<CarousalModel>()
            {
                new CarousalModel(){
                    // Call receives this view model as classType, so neither of its
                    // request-specific branches applies; it uses the phoneNumber argument when
                    // that is non-empty, and the static contact entry otherwise.
                    Call = new Call(this,phoneNumber)},
                new CarousalModel(){
                    Email = new Email(pageTitle,email,this)}
            };


            // The call icon starts with its selected image while the other channels use their
            // plain images.
            IconMessage = "ic_message.png";
            IconMail = "ic_mail.png";
            IconCall = "ic_call_selected.png";
            IconDevice = "ic_device.png";
            IconVideo = "ic_videoContact.png";

        }
        #region Properties
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        /// <summary>
        /// Tablets use 110; other idioms use a third of the screen width less 40, so a 360-wide
        /// screen gives 80, and ImageBorderRadius halves that to 40 for a round image.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    return 110;

				return ScreenSize.ScreenWidth / 3 - 40;
            }
        }
        
        public double ImageBorderRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }
        public string IconMessage
        {
            get => _iconMessage;
            set
            {
                _iconMessage = value;
                OnPropertyChanged("IconMessage");
            }
        }
        public string UserProfile
        {
            get => _userProfile;
            set
            {
                _userProfile = value;
                OnPropertyChanged("UserProfile");
            }
        }
        public string IconMail
        {
            get => _iconMail;
            set
            {
                _iconMail = value;
                OnPropertyChanged("IconMail");
            }
        }
        public string IconCall
        {
            get => _iconCall;
            set
            {
                _iconCall = value;
                OnPropertyChanged("IconCall");
            }
        }
        public string IconDevice
        {
            get => _iconDevice;
            set
            {
                _iconDevice = value;
                OnPropertyChanged("IconDevice");
            }
        }
        public string IconVideo
        {
            get => _iconVideo;
            set
            {
                _iconVideo = value;
                OnPropertyChanged("IconVideo");
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds the channel for one carousel page; each page that ContactUsViewModel creates sets only
    /// Call or only Email and leaves the other properties null.
    /// </summary>
    public class CarousalModel : BaseViewModel
    {
        private Call _call;
        private Email _email;
        private Phone _phone;
        private Message _message;
        private Video _video;
        public event PropertyChangedEventHandler PropertyChanged;

        
        public Call Call
        {
            get => _call;
            set
            {
                _call = value;
                OnPropertyChanged("Call");
            }
        }
        public Phone Phone
        {
            get => _phone;
            set
            {
                _phone = value;
                OnPropertyChanged("Phone");
            }
        }
        public Video Video
        {
            get => _video;
            set
            {
                _video = value;
                OnPropertyChanged("Video");
            }
        }
        public Message Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }
        public Email Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }
    }

    /// <summary>
    /// Phone channel of the carousel: works out the number to show and places the call when its
    /// command runs.
    /// </summary>
    public class Call : BaseViewModel
    {

       
        private string _phoneNo;
        private string _phoneLabel;
        #region Command
        public ICommand PlaceCallCommand { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Works out the number in steps, with later steps overwriting earlier ones. The first
        /// static contact entry supplies the number and the label. Then the two request-related
        /// view models supply their request's phone number; otherwise the phoneNumber argument is
        /// used when non-empty. The label only ever comes from the static entry.
        /// </summary>
        public Call(object classType, string phoneNumber = "")
        {
            PlaceCallCommand = new Command(TapOnPlaceCallBtn);
            try
            {
                var item = StaticData.ContactUs.ItemDetail.FirstOrDefault();
                if (item != null)
                {
                    // Every number shown is passed through the same 3-3-4 digit mask.
                    PhoneNo = Utility.FormatPhoneNumber(item.Phone , "###-###-####");
                    PhoneLabel = item.Title;
                }
                if (classType is VendorRequestsDetailViewModel)
                {
                    var viewModel = classType as VendorRequestsDetailViewModel;
                    PhoneNo = Utility.FormatPhoneNumber(viewModel.RequestsList?.PhoneNumber , "###-###-####");
                }
                else if (classType is CreateInvoiceUserViewModel)
                {
                    var viewModel = classType as CreateInvoiceUserViewModel;
                    // The null-conditional chain hands null to the formatter when the invoice view
                    // model has no request detail loaded.
                    PhoneNo = Utility.FormatPhoneNumber(viewModel._requestsDetailViewModel?.RequestsList?.PhoneNumber , "###-###-####");
                }
                else if(!string.IsNullOrEmpty(phoneNumber))
                {
                    PhoneNo = Utility.FormatPhoneNumber(phoneNumber , "###-###-####");
                }
                
            }
            catch (Exception ex)
            {
                // A logged exception leaves the properties holding whatever was set before it.
                ex.LogException();
            }
        }
        #endregion

        #region Properties        

        public string PhoneNo
        {
            get => _phoneNo;
            set
            {
                _phoneNo = value;
                OnPropertyChanged("PhoneNo");
            }
        }
        public string PhoneLabel
        {
            get => _phoneLabel;
            set
            {
                _phoneLabel = value;
                OnPropertyChanged("PhoneLabel");
            }
        }
        #endregion

        #region TapEvent
        /// <summary>
        /// Does nothing when there is no main page. Otherwise it asks the user to confirm the
        /// number, and dials only on Yes and only when the device reports it can make calls. Any
        /// exception is caught and dropped, so a failed dial shows no message.
        /// </summary>
        async void TapOnPlaceCallBtn(object obj)
        {
            try
            {
                if (Application.Current.MainPage == null)
                    return;
                if (await Application.Current.MainPage.DisplayAlert("Dial a Number", "Would you like to call " + this.PhoneNo + "?", "Yes", "No"))
                {
                    var phoneCallTask = CrossMessaging.Current.PhoneDialer;
                    if (phoneCallTask.CanMakePhoneCall)
                        phoneCallTask.MakePhoneCall(this.PhoneNo);
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion        
    }
}
