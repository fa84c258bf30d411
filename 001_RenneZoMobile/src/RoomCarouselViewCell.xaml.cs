/*
 * A grid cell in a carousel lists one room's detail rows and keeps each row's summary text (its
 * Items) in step with the room's stored selections. When the binding context becomes a
 * HomeDetailCarouselModel, it reads the Room, matches each row by its localized name to a
 * pipe-separated static option list, and writes the matching values into that row. Tapping a row
 * records the row and its category in shared fields, then opens HomeItemDetailPage for the room.
 * The page's SelectedList callback reads those fields to store the new choices on the room and
 * rebuild the summary.
 */
using System;
using System.Collections.Generic;

using RenneZo.Models;

using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public partial class RoomCarouselViewCell : Grid
    {
        Room _room;
        HomeDetailType homeDetailType;
        HomeDetailListItem selectedItem;
        /// <summary>
        /// Setting SelectedItem back to null raises ItemSelected again with a null item, which the
        /// null check skips; clearing it lets the same row be tapped again.
        /// </summary>
        public RoomCarouselViewCell()
        {
            InitializeComponent();
            homeDetailType = HomeDetailType.None;
            listView.ItemSelected += (sender, e) =>
            {
                if (listView.SelectedItem != null)
                {
                    ItemTap(e.SelectedItem as HomeDetailListItem);
                    listView.SelectedItem = null;
                }
            };
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HomeDetailCarouselModel)
            {
                // The returned task is not awaited, so the row update runs after this override
                // returns, and its exceptions are caught and logged inside SetRoomData.
                SetRoomData();
            }
        }
        async Task SetRoomData()
        {
            // Only on Android, the work is deferred by 100 ms; elsewhere the method runs
            // synchronously up to its end.
            if (Device.RuntimePlatform == "Android")
            {
                await Task.Delay(100);
            }
            try
            {
                _room = (BindingContext as HomeDetailCarouselModel).Room;
                var allItemsList = _room.RoomItems;
                for (int i = 0; i < allItemsList.Count; i++)
                {
                    if (allItemsList[i].Name == AppResources.LocalizationResources.appliances)
                    {
                        // Options are lowercased before matching, so only room values stored in
                        // lowercase can match them.
                        var dataList = StaticData.RoomStatic.Appliances.ToLower().Split('|').ToList();
                        var filteredList = GetAvailableData(dataList, _room.ApplianceList);
                        SetSelectedValues(filteredList, allItemsList[i].Name);
                    }
                    else if (allItemsList[i].Name == AppResources.LocalizationResources.basement)
                    {
                        var dataList = StaticData.RoomStatic.Basement.ToLower().Split('|').ToList();
                        var other = string.Empty;

                        // Basement holds a single value, not a list: the row gets the matching
                        // option, or the value with the "Other|" prefix removed. If nothing
                        // matches, the row's Items keep their earlier value.
                        for (int j = 0; j < dataList.Count; j++)
                        {
                            if (_room.Basement == dataList[j])
                            {
                                if (_room.Basement.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                                {
                                    other = _room.Basement;
                                    other = other.Replace("Other|", "");
                                    allItemsList[i].Items = other;
                                }
                                else
                                {
                                    allItemsList[i].Items = dataList[j];
                                }
                            }
                        }
                    }
                    else if (allItemsList[i].Name == AppResources.LocalizationResources.floorCovering)
                    {
                        var dataList = StaticData.RoomStatic.FloorCovering.ToLower().Split('|').ToList();
                        var filteredList = GetAvailableData(dataList, _room.FloorCoveringList);
                        SetSelectedValues(filteredList, allItemsList[i].Name);
                    }
                    else if (allItemsList[i].Name == AppResources.LocalizationResources.rooms)
                    {
                        var dataList = StaticData.RoomStatic.Rooms.ToLower().Split('|').ToList();
                        var filteredList = GetAvailableData(dataList, _room.RoomsList);
                        SetSelectedValues(filteredList, allItemsList[i].Name);
                    }
                    else if (allItemsList[i].Name == AppResources.LocalizationResources.indoorFeatures)
                    {
                        var dataList = StaticData.RoomStatic.IndoorFeatures.ToLower().Split('|').ToList();
                        var filteredList = GetAvailableData(dataList, _room.IndoorFeaturesList);
                        SetSelectedValues(filteredList, allItemsList[i].Name);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps the values in dataList (the room's values) that exactly equal an entry of itemList
        /// (the options), in dataList order. A value that matches once per duplicate option is
        /// added once per match. Example: options ["tile","carpet"] and room ["carpet","wood"] give
        /// ["carpet"].
        /// </summary>
        List<string> GetAvailableData(List<string> itemList, List<string> dataList)
        {
            var selectedItemList = new List<string>();
            for (int i = 0; i < dataList.Count; i++)
            {
                for (int j = 0; j < itemList.Count; j++)
                {
                    if (itemList[j] == dataList[i])
                    {
                        var other = string.Empty;
                        // For a value starting with the localized "other" text (ignoring case),
                        // the first such room value is added with "Other|" stripped, rather than
                        // the value itself.
                        if (dataList[i].StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                        {
                            other = dataList.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                            other = other.Replace("Other|", "");
                            selectedItemList.Add(other);
                        }
                        else
                        {
                            selectedItemList.Add(dataList[i]);
                        }
                    }
                }
            }
            return selectedItemList;
        }

        /// <summary>
        /// Callback for the detail page. It uses homeDetailType and selectedItem as ItemTap left
        /// them, so it applies the choices to the last tapped row. List categories take itemList;
        /// Basement takes the single itemName.
        /// </summary>
        void Page_SelectedList(List<string> itemList, string itemName)
        {


            try
            {
                if (homeDetailType == HomeDetailType.Appliances)
                {
                    _room.ApplianceList = itemList;
                    SetSelectedValues(_room.ApplianceList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.Basement)
                {
                    _room.Basement = itemName;
                    _room.SelectedValues = _room.Basement;
                    // Every row whose name equals the tapped row's name gets the new basement
                    // value.
                    for (int i = 0; i < _room.RoomItems.Count; i++)
                    {
                        if (selectedItem.Name == _room.RoomItems[i].Name)
                        {
                            _room.RoomItems[i].Items = _room.SelectedValues;
                        }
                    }
                }
                else if (homeDetailType == HomeDetailType.FloorCovering)
                {
                    _room.FloorCoveringList = itemList;
                    SetSelectedValues(_room.FloorCoveringList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.Rooms)
                {
                    _room.RoomsList = itemList;
                    SetSelectedValues(_room.RoomsList, selectedItem.Name);
                }
                else if (homeDetailType == HomeDetailType.IndoorFeatures)
                {
                    _room.IndoorFeaturesList = itemList;
                    SetSelectedValues(_room.IndoorFeaturesList, selectedItem.Name);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Joins the list into _room.SelectedValues and copies it into every row named itemName.
        /// Example: ["tile","carpet"] becomes "tile, carpet". The ", " separator is left out after
        /// any item equal to the list's last element. An empty list gives an empty string.
        /// </summary>
        void SetSelectedValues(List<string> list, string itemName)
        {
            try
            {
                // SelectedValues is shared by all categories on the room, so it is reset before
                // each rebuild.
                _room.SelectedValues = string.Empty;
                foreach (var item in list)
                {
                    var other = string.Empty;
                    if (item.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                    {
                        // An "other" entry is replaced by the first entry with that prefix, with
                        // "Other|" removed.
                        other = list.Find(x => x.StartsWith(AppResources.LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                        other = other.Replace("Other|", "");
                        _room.SelectedValues += item == list.LastOrDefault() ? other : (other + ", ");
                    }
                    else
                    {
                        _room.SelectedValues += item == list.LastOrDefault() ? item : (item + ", ");
                    }
                }
                for (int i = 0; i < _room.RoomItems.Count; i++)
                {
                    if (itemName == _room.RoomItems[i].Name)
                    {
                        _room.RoomItems[i].Items = _room.SelectedValues;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Maps the tapped row's localized name to a category. A name that matches none keeps the
        /// previous homeDetailType (None before the first tap).
        /// </summary>
        void ItemTap(HomeDetailListItem clickedItem)
        {
            try
            {
                selectedItem = clickedItem;
                if (selectedItem.Name == AppResources.LocalizationResources.appliances)
                {
                    homeDetailType = HomeDetailType.Appliances;
                }
                else if (selectedItem.Name == AppResources.LocalizationResources.basement)
                {
                    homeDetailType = HomeDetailType.Basement;
                }
                else if (selectedItem.Name == AppResources.LocalizationResources.floorCovering)
                {
                    homeDetailType = HomeDetailType.FloorCovering;
                }
                else if (selectedItem.Name == AppResources.LocalizationResources.rooms)
                {
                    homeDetailType = HomeDetailType.Rooms;
                }
                else if (selectedItem.Name == AppResources.LocalizationResources.indoorFeatures)
                {
                    homeDetailType = HomeDetailType.IndoorFeatures;
                }
                // A new page is created and subscribed on every tap. The push is not awaited, so
                // only exceptions thrown before it returns reach the catch.
                var homeDetailItemPage = new HomeItemDetailPage(homeDetailType, _room);
                homeDetailItemPage.SelectedList += Page_SelectedList;
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(homeDetailItemPage);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }


        }
    }
}
