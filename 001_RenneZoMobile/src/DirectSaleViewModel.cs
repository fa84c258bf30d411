/*
 * Builds the three-page direct-sales carousel and the sizes for its round buttons. Each page gets
 * one freshly built part, and those constructors start their own service requests. Creating this
 * view model therefore starts loading the status, genealogy and payout data.
 */
using RenneZo.Mobile.AppResources;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    public class DirectSaleViewModel : BaseViewModel
    {
        #region --Constructor--
        public DirectSaleViewModel()
        {
            // The order of the adds fixes the carousel order: status, genealogy, then payout.
            // Pages is a field, not a property, and raises no change notice, so it is filled here
            // before any binding reads it.
            Pages = new ObservableCollection<DirectSaleModel>();
            Pages.Add(new DirectSaleModel() { Status = new Status() });
            Pages.Add(new DirectSaleModel() { Genealogy = new Genealogy() });
            Pages.Add(new DirectSaleModel() { PayoutCarousel = true, Payout = new Payout() });
            PageTitle = LocalizationResources.directSales;
        }
        #endregion

        #region --PublicFields--
        public ObservableCollection<DirectSaleModel> Pages;
        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }
        /// <summary>
        /// Tablets use a fixed 160. Other devices use a third of ScreenWidth minus 30, so a width
        /// of 360 gives 90.
        /// </summary>
        public double ButtonSize
        {
            get
            {
                if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet)
                    return 160;
                return ((ScreenSize.ScreenWidth) / 3) - 30;
            }
        }
        /// <summary>
        /// Half the size makes a square button of that size fully round. With the size of 90 from
        /// the example, the radius is 45.
        /// </summary>
        public double ButtonCornerRadius
        {
            get
            {
                return ButtonSize / 2;
            }
        }
        #endregion
    }
}
