/*
 * Backs the about-us screen. The constructor loads the description text, icon file names, a
 * platform-specific App Center key and the link rows from the local store, then sets up four
 * commands. The company, team and contact-us commands look up a URL in the loaded rows by icon
 * name and open it in the browser. The testimonials command pushes a page onto the main navigation
 * stack. The button, border-radius and layout sizes all derive from one width chosen per device
 * idiom, and the setters raise change notifications so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZo.Models;
using Xamarin.Forms;
using System.Linq;

namespace RenneZo.Mobile.ViewModels
{
    /// <summary>
    /// Provides about us page view model.
    /// </summary>
    public class AboutUsViewModel : BaseViewModel
    {
        /// <summary>
        /// Icon file names for the view, assigned once in the constructor.
        /// </summary>
        public string _iconCompany,
                      _iconTeam,
                      _iconTestimonials,
                      _iconContactUs;

        public string _description,
                      _appcenterKey;
        /// <summary>
        /// Link rows read once in the constructor. The handlers search this list by IconName, so
        /// rows added to the store later are not seen by this instance.
        /// </summary>
        List<AboutUsLinks> aboutData;
        #region Properties

        public string AppCenterKey
        {
            get
            {
                return _appcenterKey;
            }
            set
            {
                _appcenterKey = value;
                OnPropertyChanged("AppCenterKey");
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }
        public string IconCompany
        {
            get
            {
                return _iconCompany;
            }
            set
            {
                _iconCompany = value;
                OnPropertyChanged("IconCompany");
            }
        }

        public string IconTeam
        {
            get
            {
                return _iconTeam;
            }
            set
            {
                _iconTeam = value;
                OnPropertyChanged("IconTeam");
            }
        }

        public string IconTestimonials
        {
            get
            {
                return _iconTestimonials;
            }
            set
            {
                _iconTestimonials = value;
                OnPropertyChanged("IconTestimonials");
            }
        }

        public string IconContactUs
        {
            get
            {
                return _iconContactUs;
            }
            set
            {
                _iconContactUs = value;
                OnPropertyChanged("IconContactUs");
            }
        }

        /// <summary>
        /// Tablets get a fixed 110. Other devices get a third of the screen width minus 30, so a
        /// 360-wide screen gives 90.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return 110;
                }
                return ScreenSize.ScreenWidth / 3 - 30;
            }
        }

        /// <summary>
        /// Half of ButtonSize, so a 90 button gives 45 and a tablet gives 55.
        /// </summary>
        public double ImageBorderRadius
        {
            get { return ButtonSize / 2; }
        }

        /// <summary>
        /// ButtonSize plus 40, so 90 gives 130 and a tablet gives 150.
        /// </summary>
        public double LayoutSize
        {
            get { return ButtonSize + 40; }
        }
        #endregion

        #region Commands
        public ICommand CompanyCommand
        {
            private set;
            get;
        }
        public ICommand TeamCommand
        {
            private set;
            get;
        }
        public ICommand TestimonialsCommand
        {
            private set;
            get;
        }
        public ICommand ContactUsCommand
        {
            private set;
            get;
        }
        #endregion

        #region Constructors
        public AboutUsViewModel()
        {
            Description = StaticData.AboutUs.Description;
            IconCompany = "ic_company.png";
            IconTeam = "ic_team.png";
            IconTestimonials = "ic_testimonials.png";
            IconContactUs = "ic_about_as.png";


            // Only iOS and Android assign the key, so on any other platform AppCenterKey stays
            // null.
            if (Device.RuntimePlatform == "iOS")
            {
                AppCenterKey = Configuration.AppCenterIOSKey;
            }

            if (Device.RuntimePlatform == "Android")
            {
                AppCenterKey = Configuration.AppCenterAndroidKey;
            }

            // Loaded before the commands are created, because every link handler reads aboutData.
            aboutData = SQLClient<RenneZo.Models.AboutUsLinks>.Instance.GetAll();
            // The company and team commands share TapOnCompanyBtn and differ only in the AboutType
            // they pass.
            CompanyCommand = new Command((obj) =>
            {
                TapOnCompanyBtn(Models.AboutType.Company);
            });

            TeamCommand = new Command((obj) =>
            {
                TapOnCompanyBtn(Models.AboutType.Management);
            });

            TestimonialsCommand = new Command(TapOnTestimonialsBtn);

            ContactUsCommand = new Command(TapOnContactUsBtn);
        }
        #endregion


        #region Command handler

        private void TapOnContactUsBtn(object obj)
        {
            // Takes the first row whose IconName is "ContactUs". If the list or the match is
            // missing, url is null and nothing opens.
            var url = aboutData?.FirstOrDefault(x => x.IconName.Equals("ContactUs"))?.Url;
            if (!string.IsNullOrEmpty(url))
            {
                Utility.OpenBrowserLink(url);
            }
        }

        private void TapOnTestimonialsBtn(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new TestimonialsPage());
        }

        /// <summary>
        /// Company maps to the "Company" row and Management to the "Team" row. Any other type
        /// pushes HowItWorksPage and leaves url empty, so no browser link opens.
        /// </summary>
        private void TapOnCompanyBtn(AboutType aboutType)
        {
            var url = string.Empty;
            if (aboutType == AboutType.Company)
            {
                url = aboutData?.FirstOrDefault(x => x.IconName.Equals("Company"))?.Url;
            }
            else if (aboutType == AboutType.Management)
            {
                url = aboutData?.FirstOrDefault(x => x.IconName.Equals("Team"))?.Url;
            }
            else
            {
                Application.Current.MainPage.Navigation.PushAsync(new HowItWorksPage(false, aboutType));
            }

            // Skips both a null url from a missing row and an empty one.
            if (!string.IsNullOrEmpty(url))
                Utility.OpenBrowserLink(url);
        }
        #endregion
    }
}
