/*
 * A bindable holder for one page of the direct-sales carousel. DirectSaleViewModel fills one part
 * per page (Status, Genealogy or Payout) and sets PayoutCarousel on the payout page. Every setter
 * raises PropertyChanged, so a part can be filled in after binding.
 */
namespace RenneZo.Mobile
{
    public class DirectSaleModel:BaseViewModel
    {
        #region --PrivateFields--
        private Status _status;
        private Genealogy _genealogy;
        /// <summary>
        /// It is nullable, so pages other than the payout page leave it null rather than false.
        /// </summary>
        private bool? _payoutCarousel;
        private Payout _payout;
        #endregion

        #region --PublicFields--
        /// <summary>
        /// It stays null on pages that carry a different part.
        /// </summary>
        public Status Status 
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }
        public Genealogy Genealogy
        {
            get
            {
                return _genealogy;
            }
            set
            {
                _genealogy = value;
                OnPropertyChanged(nameof(Genealogy));
            }
        }

        public bool? PayoutCarousel
        {
            get
            {
                return _payoutCarousel;
            }
            set
            {
                _payoutCarousel = value;
                OnPropertyChanged(nameof(PayoutCarousel));
            }
        }

        public Payout Payout
        {
            get
            {
                return _payout;
            }
            set
            {
                _payout = value;
                OnPropertyChanged(nameof(Payout));
            }
        }
        #endregion
    }
}
