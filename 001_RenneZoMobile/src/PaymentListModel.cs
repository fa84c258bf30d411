/*
 * Holds a title, a subtitle and a new-item flag for one bindable list row; each setter stores the
 * value and raises OnPropertyChanged with the property's name, even when the value has not
 * changed.
 */
namespace RenneZo.Mobile
{
    public class PaymentListModel : BaseViewModel
    {
        private string _title;
        private string _subTitle;
        private bool _isNew;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string SubTitle
        {
            get { return _subTitle; }
            set
            {
                _subTitle = value;
                OnPropertyChanged("SubTitle");
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                OnPropertyChanged("IsNew");
            }
        }

    }
}
