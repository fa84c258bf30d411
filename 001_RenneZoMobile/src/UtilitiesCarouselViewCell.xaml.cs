/*
 * A Xamarin.Forms grid that lists a home's utility categories (cooling type, heating type, heating
 * fuel, rooms) and shows a text summary of the chosen values on each row. When the binding context
 * becomes a HomeDetailCarouselModel, it takes that model's Utilities object and builds each row's
 * summary from pipe-separated stored strings. It keeps only the values found in the category's
 * available list (GetAvailableData) and joins them into text (SetSelectedValues). Tapping a row
 * records the category and the row, then opens a HomeItemDetailPage. When that page raises
 * SelectedList, Page_SelectedList uses the recorded category to store the new list and rebuild the
 * summary, so the tap must come before the callback.
 */
using RenneZo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class UtilitiesCarouselViewCell : Grid
    {
        /// <summary>
        /// Set only in OnBindingContextChanged. The tap handler passes it to the detail page, and
        /// each summary method reads and writes it.
        /// </summary>
        private Utilities _utilities;
        /// <summary>
        /// The category from the last tap, which Page_SelectedList branches on. It starts as None
        /// and keeps its previous value if a tapped name matches none of the four categories.
        /// </summary>
        private HomeDetailType homeDetailType;
        /// <summary>
        /// Kept so that Page_SelectedList can label the rebuilt summary with this row's Name after
        /// the detail page returns.
        /// </summary>
        private HomeDetailListItem selectedItem;
        public UtilitiesCarouselViewCell()
        {
            // Must run first, because listView below is created by the XAML load.
            InitializeComponent();
            homeDetailType = HomeDetailType.None;
            listView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection at the end raises ItemSelected again with null, and this
                // check turns that second event into a no-op.
                if (listView.SelectedItem != null)
                {
                    try
                    {
                        selectedItem = e.SelectedItem as HomeDetailListItem;
                        if (selectedItem.Name == AppResources.LocalizationResources.coolingType)
                        {
                            homeDetailType = HomeDetailType.CoolingType;
                        }
                        else if (selectedItem.Name == AppResources.LocalizationResources.heatingType)
                        {
                            homeDetailType = HomeDetailType.HeatingType;
                        }
                        else if (selectedItem.Name == AppResources.LocalizationResources.heatingFuel)
                        {
                            homeDetailType = HomeDetailType.HeatingFuel;
                        }
                        else if (selectedItem.Name == AppResources.LocalizationResources.rooms)
                        {
                            homeDetailType = HomeDetailType.UtilitiesRooms;
                        }
                        // If the tapped name matched no category, the page opens with the previous
                        // category (or None).
                        HomeItemDetailPage homeItemDetailPage = new HomeItemDetailPage(homeDetailType, _utilities);
                        // Subscribed before the push so that a selection made on the page reaches
                        // Page_SelectedList.
                        homeItemDetailPage.SelectedList += Page_SelectedList;
                        // The push is not awaited, so the handler goes straight on to clear the
                        // selection.
                        Application.Current.MainPage.Navigation.PushAsync(homeItemDetailPage);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                    // Clearing the selection lets the same row be tapped again. It runs even after
                    // an exception has been logged.
                    listView.SelectedItem = null;
                }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type is ignored, and _utilities keeps its earlier value.
            if (BindingContext is HomeDetailCarouselModel)
            {
                HomeDetailCarouselModel homeDetailCarouselModel = (HomeDetailCarouselModel)BindingContext;
                _utilities = homeDetailCarouselModel.Utilities;
                var data = _utilities.UtilitiesItems;
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].Name == AppResources.LocalizationResources.coolingType)
                    {
                        if (StaticData.UtilitiesStatic != null)
                        {
                            if (!string.IsNullOrEmpty(StaticData.UtilitiesStatic.CoolingType))
                            {
                                // The stored string is lower-cased, then split on '|'. For
                                // example, "Central|Fan" becomes ["central", "fan"].
                                // GetAvailableData matches with exact ==, so only entries in the
                                // available list that are already lower case will match.
                                List<string> itemList = StaticData.UtilitiesStatic.CoolingType.ToLower().Split('|').ToList();
                                List<string> coolingTypeList = GetAvailableData(itemList, _utilities.CoolingTypeList);
                                SetSelectedValues(coolingTypeList, data[i].Name);
                            }
                        }
                    }
                    else if (data[i].Name == AppResources.LocalizationResources.heatingType)
                    {
                        if (StaticData.UtilitiesStatic != null)
                        {
                            if (!string.IsNullOrEmpty(StaticData.UtilitiesStatic.HeatingType))
                            {
                                List<string> itemList = StaticData.UtilitiesStatic.HeatingType.ToLower().Split('|').ToList();
                                List<string> heatingTypeList = GetAvailableData(itemList, _utilities.HeatingTypeList);
                                SetSelectedValues(heatingTypeList, data[i].Name);
                            }
                        }
                    }
                    else if (data[i].Name == AppResources.LocalizationResources.heatingFuel)
                    {
                        if (StaticData.UtilitiesStatic != null)
                        {
                            if (!string.IsNullOrEmpty(StaticData.UtilitiesStatic.HeatingFuel))
                            {
                                List<string> itemList = StaticData.UtilitiesStatic.HeatingFuel.ToLower().Split('|').ToList();
                                List<string> heatingFuelList = GetAvailableData(itemList, _utilities.HeatingFuelList);
                                SetSelectedValues(heatingFuelList, data[i].Name);
                            }
                        }
                    }
                    else if (data[i].Name == AppResources.LocalizationResources.rooms)
                    {
                        if (StaticData.UtilitiesStatic != null)
                        {
                            if (!string.IsNullOrEmpty(StaticData.UtilitiesStatic.Rooms))
                            {
                                List<string> itemList = StaticData.UtilitiesStatic.Rooms.ToLower().Split('|').ToList();
                                List<string> roomsList = GetAvailableData(itemList, _utilities.RoomsList);
                                SetSelectedValues(roomsList, data[i].Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the entries of dataList that also appear in itemList, in dataList order. An
        /// entry that appears twice in itemList is added twice. For an entry that starts with the
        /// localized "other" text, the first such entry in dataList is added instead, with "Other|"
        /// removed. For example, itemList ["fan"] and dataList ["fan", "gas"] give ["fan"].
        /// </summary>
        private List<string> GetAvailableData(List<string> itemList, List<string> dataList)
        {
            List<string> selectedItemList = new List<string>();
            for (int j = 0; j < dataList.Count; j++)
            {
                for (int k = 0; k < itemList.Count; k++)
                {
                    if (itemList[k] == dataList[j])
                    {
                        string text = string.Empty;
                        if (dataList[j].StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                        {
                            text = dataList.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                            // The removal is literal and case-sensitive, so only the exact prefix
                            // "Other|" is stripped.
                            text = text.Replace("Other|", "");
                            selectedItemList.Add(text);
                        }
                        else
                        {
                            selectedItemList.Add(dataList[j]);
                        }
                    }
                }
            }
            return selectedItemList;
        }

        /// <summary>
        /// The detail page's selection replaces the list of the category recorded at tap time. The
        /// summary is then rebuilt under the tapped row's Name.
        /// </summary>
        private void Page_SelectedList(List<string> itemList, string itemName)
        {
            try
            {
                if (homeDetailType == HomeDetailType.CoolingType)
                {
                    _utilities.CoolingTypeList = itemList;
                    SetSelectedValues(_utilities.CoolingTypeList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.HeatingType)
                {
                    _utilities.HeatingTypeList = itemList;
                    SetSelectedValues(_utilities.HeatingTypeList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.HeatingFuel)
                {
                    _utilities.HeatingFuelList = itemList;
                    SetSelectedValues(_utilities.HeatingFuelList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.UtilitiesRooms)
                {
                    _utilities.RoomsList = itemList;
                    SetSelectedValues(_utilities.RoomsList, selectedItem.Name);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void SetSelectedValues(List<string> list, string itemName)
        {
            try
            {
                // SelectedValues is shared by all categories, so it is reset here to hold only
                // this list's summary.
                _utilities.SelectedValues = string.Empty;
                foreach (var item in list)
                {
                    string text = string.Empty;
                    // Whichever "other" item is being added, the text used is that of the first
                    // "other" entry in the list, minus its "Other|" prefix.
                    if (item.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                    {
                        text = list.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                        text = text.Replace("Other|", "");
                        // A comma follows each value unless it equals the last element. For
                        // example, ["Fan", "Central"] gives "Fan, Central".
                        _utilities.SelectedValues += (item == list.LastOrDefault() ? text : text + ", ");
                    }
                    else
                    {
                        _utilities.SelectedValues += (item == list.LastOrDefault() ? item : item + ", ");
                    }
                }
                // Every row whose Name equals itemName receives the same summary text.
                for (int i = 0; i < _utilities.UtilitiesItems.Count; i++)
                {
                    if (itemName == _utilities.UtilitiesItems[i].Name)
                    {
                        _utilities.UtilitiesItems[i].Items = _utilities.SelectedValues;
                    }

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
