using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Base of the view models: change notification, the busy and title state, and alerts shown
    /// on the current main page.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool _isBusy;
        string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Stores the value and notifies only when it changed; returns whether it did.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The message under an alert title, with an OK button.
        /// </summary>
        public Task DisplayAlert(string message)
        {
            return Application.Current.MainPage.DisplayAlert(LocalizationResources.alert, message, LocalizationResources.ok);
        }

        public Task DisplayAlertWithoutTitle(string message)
        {
            return Application.Current.MainPage.DisplayAlert(string.Empty, message, LocalizationResources.ok);
        }

        /// <summary>
        /// Asks a yes/no question; true when the user answers yes.
        /// </summary>
        public Task<bool> DisplayAlertWithStatus(string message)
        {
            return Application.Current.MainPage.DisplayAlert(string.Empty, message, LocalizationResources.yes, LocalizationResources.no);
        }
    }
}
