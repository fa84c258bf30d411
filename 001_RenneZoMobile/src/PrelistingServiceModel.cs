/*
 * Bindable row holding a content label and a flag for showing a line. Each setter stores its value
 * and then raises a change notification through BaseViewModel.
 */
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class PrelistingServiceModel : BaseViewModel
    {
        private string _contentLabel;
        private bool _isLineVisible;

        public string ContentLabel
        {
            get { return _contentLabel; }
            set {
                _contentLabel = value;
                OnPropertyChanged("ContentLabel");
            }
        }

        public bool IsLineVisible
        {
            get { return _isLineVisible; }
            set {
                _isLineVisible = value;
                OnPropertyChanged("IsLineVisible");
            }
        }
    }
}
