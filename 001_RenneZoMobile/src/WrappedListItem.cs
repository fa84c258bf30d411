/*
 * Pairs one item of a single-choice list with whether it is checked, and exposes the matching
 * radio-button image for binding.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Wraps an item of a single-choice list with its checked state.
    /// </summary>
    public class WrappedListItem<T> : BaseViewModel
    {
        bool _isSingleChecked;

        public T Item { get; set; }

        public bool IsSingleChecked
        {
            get { return _isSingleChecked; }
            set
            {
                _isSingleChecked = value;
                OnPropertyChanged();
                // The image is derived from IsSingleChecked, so without this second notice a bound
                // image would keep showing the old state.
                OnPropertyChanged(nameof(CheckedStatusSingle));
            }
        }

        public ImageSource CheckedStatusSingle
        {
            get { return IsSingleChecked ? "ic_radio_selected.png" : "ic_radio_unselected.png"; }
        }
    }
}
