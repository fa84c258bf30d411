/*
 * Backs a free-trial notice page with a title, the notice text and two commands. Pay now opens the
 * join page for the stored activity id and role, and back signs the user out to the
 * pre-registration page.
 */
using System.Windows.Input;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;
using static RenneZo.Mobile.AppResources.LocalizationResources;
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class FreeTrialAlertViewModel : BaseViewModel
    {
        #region Private Properties
        string _pageTitle;
        string _freeTrialAlert;
        #endregion

        #region Property Initialization
        public ICommand PayNowCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        #endregion

        #region Constructor
        public FreeTrialAlertViewModel()
        {
            this.BackCommand = new Command(TapOnBackBtn);
            this.PayNowCommand = new Command(TapOnPayNowCommand);
            this.PageTitle = freeTrial;
            this.FreeTrialAlert = LocalizationResources.freeTrialAlert;
        }
        #endregion

        #region Private Methods
        private void TapOnPayNowCommand(object obj)
        {
            // Reads Settings.ActivityByRoleModel without a null check, so it must be set before
            // this command runs.
            Utility.OpenJoinNowpageLoggedUser(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.ActivityByRole);
        }

        private void TapOnBackBtn(object obj)
        {
            // Stored data is cleared and the theme reapplied before the root page is replaced, so
            // the new page starts with the reset theme and no back stack remains.
            Utility.ClearAllData();
            App.SetAppThemeResourse();
            Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
        }
        #endregion

        #region Public Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                this.OnPropertyChanged("PageTitle");

            }
        }

        public string FreeTrialAlert
        {
            get { return _freeTrialAlert; }
            set
            {
                _freeTrialAlert = value;
                this.OnPropertyChanged("FreeTrialAlert");

            }
        }
        #endregion
    }
}
