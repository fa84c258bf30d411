/*
 * Shows sold comparable properties as map pins for either a ValueTabModel or a
 * ForSaleListingViewModel, picked by the runtime type of the object passed to the constructor. The
 * constructor loads that model's pins into the map and then centers a one-mile region on the first
 * custom pin. Tapping a pin finds the pin with the same Id in that model's list and builds a
 * ForSaleListItem from it. It stores that item as the model's CurrentHomeListItem and shows the
 * overlay, which the close tap hides again.
 */
using System;
using System.Linq;
using FFImageLoading;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    public partial class HomeValueMapViewPage : CustomPage
    {
        ValueTabModel valueTabModel;
        ForSaleListingViewModel forSaleListingViewModel;
        /// <summary>
        /// For any other type, no branch matches, so the map gets no pins and both typed model
        /// fields stay null.
        /// </summary>
        object _classType;
        /// <summary>
        /// Latitude and longitude stay 0 when there are no custom pins, so the map then centers on
        /// position (0, 0).
        /// </summary>
        double latitude;
        double longitude;

        public HomeValueMapViewPage(object classType)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            _classType = classType;
            // This must run before CustomPins is read below, because it is what fills CustomPins.
            SetComparableData();
            SlideMenu = new SellerSlidingPanel();
            if (customMap.CustomPins.Count > 0 && customMap.CustomPins[0] != null)
            {
                latitude = customMap.CustomPins[0].Position.Latitude;
                longitude = customMap.CustomPins[0].Position.Longitude;
            }

            customMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(latitude, longitude), Xamarin.Forms.Maps.Distance.FromMiles(1)));
        }

        void SetComparableData()
        {
            if (_classType is ValueTabModel)
            {
                valueTabModel = _classType as ValueTabModel;
                BindingContext = valueTabModel;
                lblProperty.Text = string.Format(AppResources.LocalizationResources.totalProperties, valueTabModel.SoldPropertyNumber);
                // Existing pins are cleared so only this model's pins show. CustomPins gets a new
                // list, while Pins gets the same pin objects.
                customMap.Pins.Clear();
                customMap.CustomPins = valueTabModel.MapPins.ToList();

                for (int i = 0; i < valueTabModel.MapPins.Count; i++)
                    customMap.Pins.Add(valueTabModel.MapPins[i]);
            }
            else if (_classType is ForSaleListingViewModel)
            {
                forSaleListingViewModel = _classType as ForSaleListingViewModel;
                BindingContext = forSaleListingViewModel;

                // With no sold comparables, the label and the pins are left untouched, and the map
                // centers on (0, 0).
                if (forSaleListingViewModel.SoldComparableProperties != null)
                {
                    lblProperty.Text = string.Format(AppResources.LocalizationResources.totalProperties, forSaleListingViewModel.SoldPropertyNumber);
                    customMap.CustomPins = forSaleListingViewModel.SoldComparableProperties.ToList();
                    for (int i = 0; i < forSaleListingViewModel.SoldComparableProperties.Count; i++)
                        customMap.Pins.Add(forSaleListingViewModel.SoldComparableProperties[i]);
                }
            }
        }

        /// <summary>
        /// e.Id is matched against the model's pin Id values. If no pin matches, nothing changes,
        /// and the overlay keeps its current visibility.
        /// </summary>
        void Handle_Clicked(object sender, MapTapEventArgs e)
        {
            if (_classType is ValueTabModel)
            {

                var model = valueTabModel.MapPins.FirstOrDefault(x => x.Id == e.Id);
                if (model != null)
                {
                    ForSaleListItem item = new ForSaleListItem();
                    item.Image = "HomePlaceholder_sold.png";
                    item.Address = model.Address;
                    item.Money = Utility.FormatPrice(model.Price);
                    item.MapPin = model;
                    item.Items = model.Items;
                    item.PropertyId = model.PropertyId;
                    item.ListingId = model.ListingId;
                    item.SoldDate = string.Format("Sales Date : {0}", model.Date);
                    // The item goes to the same object that is the page's BindingContext, and only
                    // then is the overlay made visible.
                    valueTabModel.CurrentHomeListItem = item;
                    layout.IsVisible = true;
                }
            }
            else if (_classType is ForSaleListingViewModel)
            {
                var model = forSaleListingViewModel.SoldComparableProperties.FirstOrDefault(x => x.Id == e.Id);
                if (model != null)
                {
                    ForSaleListItem item = new ForSaleListItem();
                    item.Image = "HomePlaceholder_sold.png";
                    item.Address = model.Address;
                    item.Money = Utility.FormatPrice(model.Price);
                    item.MapPin = model;
                    item.Items = model.Items;
                    item.PropertyId = model.PropertyId;
                    item.ListingId = model.ListingId;
                    item.SoldDate = string.Format("Sales Date : {0}", model.Date);
                    forSaleListingViewModel.CurrentHomeListItem = item;
                    layout.IsVisible = true;
                }
            }
        }

        void Handle_ItemTapped(object sender, EventArgs e)
        {
        }


        void Handle_Tapped_Close(object sender, EventArgs e)
        {
            // Only the overlay is hidden. CurrentHomeListItem keeps the last tapped item until
            // another pin is tapped.
            layout.IsVisible = false;
        }
    }
}
