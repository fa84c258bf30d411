/*
 * Shows one building's detail categories as a list inside a carousel cell, and lets the user edit
 * each category on a separate page. When the binding context becomes a HomeDetailCarouselModel,
 * each row's summary text is filled by matching the building's stored values against that
 * category's pipe-separated, lowercased option list. Tapping a row maps its localized name to a
 * HomeDetailType and pushes a HomeItemDetailPage. When that page raises SelectedList, the picks
 * are written back to the same Building instance and the row summary is rebuilt. The tap handler
 * sets homeDetailType and selectedItem, and the callback later reads them, so the callback always
 * acts on the most recently tapped row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BuildingCarouselViewCell : Grid
    {
        #region Fields
        /// <summary>
        /// The building from the current binding context; both the row summaries and the detail
        /// page read and mutate this same instance.
        /// </summary>
        Building _building;
        /// <summary>
        /// Set by the tap handler and read later in Page_SelectedList to choose which building
        /// property receives the picks; a row name matching no branch leaves the previous value in
        /// place.
        /// </summary>
        HomeDetailType homeDetailType;
        /// <summary>
        /// Kept after the list selection is cleared so the callback can still find the tapped row
        /// by its Name.
        /// </summary>
        HomeDetailListItem selectedItem;
        #endregion

        #region Methods

        /// <summary>
        /// Method to initialize the component
        /// </summary>
        public BuildingCarouselViewCell()
        {
            // Must run before the handler below is attached, because listView is created by the
            // XAML load.
            InitializeComponent();

            homeDetailType = HomeDetailType.None;
            listView.ItemSelected += (sender, e) =>
                                     {
                                         // Clearing SelectedItem further down raises ItemSelected
                                         // again with a null item; this guard makes that second
                                         // call do nothing.
                                         if (listView.SelectedItem != null)
                                         {
                                             try
                                             {
                                                 selectedItem = e.SelectedItem as HomeDetailListItem;
                                                 // Rows are identified by comparing their display
                                                 // name with localized resource strings, so row names
                                                 // must come from the same resources.
                                                 if (selectedItem.Name == AppResources.LocalizationResources.buildingAmenities)
                                                 {
                                                     homeDetailType = HomeDetailType.BuildingAmenities;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.architecturalStyle)
                                                 {
                                                     homeDetailType = HomeDetailType.ArchitecturalStyle;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.exterior)
                                                 {
                                                     homeDetailType = HomeDetailType.Exterior;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.outdoorAmenities)
                                                 {
                                                     homeDetailType = HomeDetailType.OutdoorAmenities;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.parking)
                                                 {
                                                     homeDetailType = HomeDetailType.Parking;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.roof)
                                                 {
                                                     homeDetailType = HomeDetailType.Roof;
                                                 }
                                                 else if (selectedItem.Name == AppResources.LocalizationResources.view)
                                                 {
                                                     homeDetailType = HomeDetailType.View;
                                                 }

                                                 // A new page is created and subscribed on every tap;
                                                 // it receives the shared building so it can see the
                                                 // current values.
                                                 HomeItemDetailPage page = new HomeItemDetailPage(homeDetailType, _building);
                                                 page.SelectedList += Page_SelectedList;
                                                 // The push is not awaited, so the selection is
                                                 // cleared right away; only exceptions thrown
                                                 // synchronously reach the catch below.
                                                 Application.Current.MainPage.Navigation.PushAsync(page);
                                             }
                                             catch (Exception ex)
                                             {
                                                 ex.LogException();
                                             }

                                             // Removes the highlight so the same row can be tapped
                                             // again.
                                             listView.SelectedItem = null;
                                         }
                                     };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context leaves the rows as they are.
            if (BindingContext is HomeDetailCarouselModel)
            {
                try 
                {
                    HomeDetailCarouselModel vm = (HomeDetailCarouselModel)BindingContext;
                    _building = vm.Building;

                    // Each row is dispatched by name to the option list for its category; a row
                    // with an unrecognized name is skipped.
                    ObservableCollection<HomeDetailListItem> items = _building.BuildingItems;
                    for (int j = 0; j < items.Count; j++)
                    {
                        if (items[j].Name == AppResources.LocalizationResources.buildingAmenities)
                        {
                            // Option lists are lowercased before splitting, and GetAvailableData
                            // compares exactly, so stored values must also be lowercase to match;
                            // for example "Pool|Gym" becomes ["pool", "gym"].
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.BuildingAmenities.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.BuildingAmenitiesList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.architecturalStyle)
                        {                     
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.ArchitecturalStyle.ToLower().Split('|'));
                            string value = string.Empty;

							// Architectural style is a single value rather than a list, so the row
							// text is set directly, and only when the stored style equals one of
							// the options; with no match the row keeps its previous text.
							for (int i = 0; i < allValues.Count; i++)
							{
                                if (_building.ArchitecturalStyle == allValues[i])
                                {
                                    // For a style beginning with the localized "other" word, the
                                    // case-sensitive Replace removes the literal "Other|" text so
                                    // that only the part after it is shown.
                                    if (_building.ArchitecturalStyle.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
									{
										value = _building.ArchitecturalStyle;
										value = value.Replace("Other|", "");
										items[j].Items = value;
									}
									else
									{
										items[j].Items = allValues[i];
									}
                                }
							}
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.exterior)
                        {
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.Exterior.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.ExteriorList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.outdoorAmenities)
                        {
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.OutdoorAmenities.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.OutdoorAmenitiesList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.parking)
                        {
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.Parking.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.ParkingList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.roof)
                        {
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.Roof.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.RoofList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                        else if (items[j].Name == AppResources.LocalizationResources.view)
                        {
                            List<string> allValues = Enumerable.ToList(StaticData.BuildingStatic.View.ToLower().Split('|'));
                            List<string> selectedValues = GetAvailableData(allValues, _building.ViewList);
                            SetSelectedValues(selectedValues, items[j].Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }

            }
        }


        /// <summary>
        /// Returns the entries of dataList that also occur in itemList, in dataList order. For
        /// example, itemList ["pool", "gym"] and dataList ["gym", "spa", "pool"] give ["gym",
        /// "pool"], and "spa" is dropped. An entry is added once for every equal option, so
        /// duplicates in either list repeat it.
        /// </summary>
        List<string> GetAvailableData(List<string> itemList, List<string> dataList)
        {
            List<string> list = new List<string>();
            string strOther;

            for (int i = 0; i < dataList.Count; i++)
			{
                for (int j = 0; j < itemList.Count; j++)
			    {
			        if (itemList[j] == dataList[i])
			        {
						strOther = string.Empty;
						if (dataList[i].StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
						{
							// Find returns the first "other" entry in dataList, so if several
							// "other" entries match, each of them is added with that first entry's
							// text.
							strOther = dataList.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
							strOther = strOther.Replace("Other|", "");
							list.Add(strOther);
						}
						else
						{
							list.Add(dataList[i]);
						}
					}
			    }
			}
            return list;
        }

        /// <summary>
        /// Works on picker selected item funtionality
        /// </summary>
        void Page_SelectedList(List<string> itemList, string itemName)
        {
            try 
            {
                // The category comes from the last tapped row. Each list branch replaces the
                // building's list with the page's picks and then rebuilds that row's summary.
                if (homeDetailType == HomeDetailType.BuildingAmenities)
                {
                    _building.BuildingAmenitiesList = itemList;
                    SetSelectedValues(_building.BuildingAmenitiesList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.ArchitecturalStyle)
                {
                    // Architectural style is a single choice, so it takes itemName instead of the
                    // list and writes the row text here without calling SetSelectedValues.
                    _building.ArchitecturalStyle = itemName;
                    _building.SelectedValues = _building.ArchitecturalStyle;
                    // Updates every row whose name equals the tapped row's name.
                    for (int i = 0; i < _building.BuildingItems.Count; i++)
                    {
                        if (selectedItem.Name == _building.BuildingItems[i].Name)
                        {
                            _building.BuildingItems[i].Items = _building.SelectedValues;
                        }
                    }
                }
                else if (homeDetailType == HomeDetailType.Exterior)
                {
                    _building.ExteriorList = itemList;
                    SetSelectedValues(_building.ExteriorList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.OutdoorAmenities)
                {
                    _building.OutdoorAmenitiesList = itemList;
                    SetSelectedValues(_building.OutdoorAmenitiesList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.Parking)
                {
                    _building.ParkingList = itemList;
                    SetSelectedValues(_building.ParkingList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.Roof)
                {
                    _building.RoofList = itemList;
                    SetSelectedValues(_building.RoofList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.View)
                {
                    _building.ViewList = itemList;
                    SetSelectedValues(_building.ViewList, selectedItem.Name);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Joins list into _building.SelectedValues with ", " between entries and copies the result
        /// to every row whose Name equals itemName; for example ["pool", "gym"] gives "pool, gym".
        /// An empty list leaves those rows with empty text.
        /// </summary>
        void SetSelectedValues(List<string> list, string itemName)
        {
            try 
            {
                string strOther;
                // Reset first, because the loop below appends with +=.
                _building.SelectedValues = string.Empty;
                foreach (string item in list)
                {
                    strOther = string.Empty;
                    // An "other" entry is shown using the first "other" entry in the list, with
                    // the literal "Other|" removed.
                    if (item.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
					{
                        strOther = list.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                        strOther = strOther.Replace("Other|", "");
						// The separator is left off when the item equals the list's last element;
						// the comparison is by string value, not by position.
						_building.SelectedValues += item == list.LastOrDefault() ? strOther : (strOther + ", ");
					}
					else
					{
						_building.SelectedValues += item == list.LastOrDefault() ? item : (item + ", ");
					}
                }

                // Rows whose name matches none of the building's items are left unchanged.
                for (int i = 0; i < _building.BuildingItems.Count; i++)
                {
                    if (itemName == _building.BuildingItems[i].Name)
                    {
                        _building.BuildingItems[i].Items = _building.SelectedValues;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
