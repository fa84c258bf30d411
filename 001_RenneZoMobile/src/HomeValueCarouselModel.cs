/*
 * Holds the view models of the value, verification and appraisal tabs so that one binding context
 * can reach all three. Each tab setter raises a change notification under its own property name,
 * so replacing a tab model refreshes the bindings to it.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class HomeValueCarouselModel : BaseViewModel
    {
        ValueTabModel _valueTab;
        VerificationTabModel _verificationTab;
        AppraisalTabModel _appraisalTabModel;

        /// <summary>
        /// Plain auto-property: changing it raises no change notification.
        /// </summary>
        public bool IsComparableTab { get; set; }

        #region Observable Properties

        public ValueTabModel ValueTab
        {
            get { return _valueTab; }
            set
            {
                _valueTab = value;
                OnPropertyChanged(nameof(ValueTab));
            }
        }

        public VerificationTabModel VerificationTab
        {
            get { return _verificationTab; }
            set
            {
                _verificationTab = value;
                OnPropertyChanged(nameof(VerificationTab));
            }
        }

        public AppraisalTabModel AppraisalTabModel
        {
            get { return _appraisalTabModel; }
            set
            {
                _appraisalTabModel = value;
                OnPropertyChanged(nameof(AppraisalTabModel));
            }
        }
        #endregion
    }
}
