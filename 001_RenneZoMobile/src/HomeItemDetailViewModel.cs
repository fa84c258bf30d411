/*
 * Builds the option list behind a detail page for a Room, Utilities or Building model. The
 * constructor picks a page title from the runtime type of the model it receives, then
 * SetItemSource picks a header and one Fill method from the detail kind. Each Fill method splits a
 * '|'-separated option string from StaticData into lowercase items and marks each item selected
 * when the model's stored values match it. It also pulls any free-text answer out of a stored
 * entry that carries an "Other|" prefix, then returns the rows sorted by name. The detail kind and
 * the model must belong together, because each Fill method casts the shared model field to one
 * specific type.
 */
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Holds one model and one detail kind for its whole lifetime. Both are fixed in the
    /// constructor, and the row list is built there once, from values the Fill methods read but
    /// never write back.
    /// </summary>
    public class HomeItemDetailViewModel : BaseViewModel
    {
        string _pageTitle;
        string _header;
        /// <summary>
        /// Selects which header and which Fill method SetItemSource uses; nothing else reads it.
        /// </summary>
        HomeDetailType _homeDetail;
        ObservableCollection<ListItemDetail> _homeDetailList;
        /// <summary>
        /// Typed as object so one view model can serve Room, Utilities and Building. The
        /// constructor tests its type, and every Fill method casts it with `as` to the one type
        /// that method reads.
        /// </summary>
        object _classType;

        /// <summary>
        /// Both fields are assigned before SetItemSource runs, because SetItemSource and the Fill
        /// methods read them. Calling it any earlier would see the default detail kind and a null
        /// model.
        /// </summary>
        public HomeItemDetailViewModel(HomeDetailType homeDetail, object classType)
        {
            _homeDetail = homeDetail;
            _classType = classType;

            // Only Room, Utilities and Building give a title. For any other model type no branch
            // runs and PageTitle stays null. In each branch the localized homeDetailTitle format
            // is filled with that section's localized name.
            if (_classType is Room)
            {
                PageTitle = string.Format(LocalizationResources.homeDetailTitle, LocalizationResources.room);
            }
            else if (_classType is Utilities)
            {
                PageTitle = string.Format(LocalizationResources.homeDetailTitle, LocalizationResources.utilities);
            }
            else if (_classType is Building)
            {
                PageTitle = string.Format(LocalizationResources.homeDetailTitle, LocalizationResources.building);
            }
            // Starts from an empty collection, so HomeDetailList is non-null even when _homeDetail
            // matches no case in SetItemSource and nothing replaces it.
            HomeDetailList = new ObservableCollection<ListItemDetail>();
            
            SetItemSource();
        }

        /// <summary>
        /// Maps each detail kind to a header resource and a Fill method. The Fill result replaces
        /// HomeDetailList through its setter, which raises the list's change notification. A kind
        /// with no case leaves Header null and the list empty.
        /// </summary>
        private void SetItemSource()
        {
            switch (_homeDetail)
            {
                // Appliances through IndoorFeatures read a Room model; the cooling, heating and
                // utilities-rooms kinds read Utilities; the remaining kinds read Building.
                case HomeDetailType.Appliances:
                    Header = LocalizationResources.appliances;
                    HomeDetailList = FillAppliances();
                    break;

                case HomeDetailType.Basement:
                    Header = LocalizationResources.basement;
                    HomeDetailList = FillBasement();
                    break;

                case HomeDetailType.FloorCovering:
                    Header = LocalizationResources.floorCovering;
                    HomeDetailList = FillFloorCovering();
                    break;

                case HomeDetailType.Rooms:
                    Header = LocalizationResources.rooms;
                    HomeDetailList = FillRooms();
                    break;

                case HomeDetailType.IndoorFeatures:
                    Header = LocalizationResources.indoorFeatures;
                    HomeDetailList = FillIndoorFeatures();
                    break;

                case HomeDetailType.CoolingType:
                    Header = LocalizationResources.coolingType;
                    HomeDetailList = FillCoolingType();
                    break;

                case HomeDetailType.HeatingType:
                    Header = LocalizationResources.heatingType;
                    HomeDetailList = FillHeatingType();
                    break;

                case HomeDetailType.HeatingFuel:
                    Header = LocalizationResources.heatingFuel;
                    HomeDetailList = FillHeatingFuel();
                    break;
                // Shares the rooms header with HomeDetailType.Rooms, but fills from the Utilities
                // model and UtilitiesStatic.Rooms rather than from a Room.
                case HomeDetailType.UtilitiesRooms:
                    Header = LocalizationResources.rooms;
                    HomeDetailList = FillUtilitiesRooms();
                    break;

                case HomeDetailType.BuildingAmenities:
                    Header = LocalizationResources.buildingAmenities;
                    HomeDetailList = FillBuildingAmenities();
                    break;

                case HomeDetailType.ArchitecturalStyle:
                    Header = LocalizationResources.architecturalStyle;
                    HomeDetailList = FillArchitecturalStyle();
                    break;

                case HomeDetailType.Exterior:
                    Header = LocalizationResources.exterior;
                    HomeDetailList = FillExterior();
                    break;

                case HomeDetailType.OutdoorAmenities:
                    Header = LocalizationResources.outdoorAmenities;
                    HomeDetailList = FillOutdoorAmenities();
                    break;

                case HomeDetailType.Parking:
                    Header = LocalizationResources.parking;
                    HomeDetailList = FillParking();
                    break;

                case HomeDetailType.Roof:
                    Header = LocalizationResources.roof;
                    HomeDetailList = FillRoof();
                    break;

                case HomeDetailType.View:
                    Header = LocalizationResources.view;
                    HomeDetailList = FillView();
                    break;
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged("PageTitle");
            }
        }
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// The setter swaps in a whole new collection. Views learn of it through the HomeDetailList
        /// property notification, not through collection-change events on the old instance.
        /// </summary>
        public ObservableCollection<ListItemDetail> HomeDetailList
        {
            get { return _homeDetailList; }
            set 
            { 
                _homeDetailList = value;
                OnPropertyChanged("HomeDetailList");
            }
        }

        /// <summary>
        /// Expects _classType to be a Room; the `as` cast yields null for any other model type.
        /// Rows are multi-select checkboxes. Every option in RoomStatic.Appliances becomes exactly
        /// one row, whether or not it is selected.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillAppliances()
        {
            Room room = _classType as Room;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            // ToLower runs before the split, so every ItemName is lowercase. An empty static
            // string still yields one row, with an empty name.
            foreach (var item in StaticData.RoomStatic.Appliances.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                // An option starting with the localized other text, compared case-insensitively,
                // takes its state from a stored free-text entry rather than from an exact match.
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    // Find returns the first stored entry that starts with the other text, or null
                    // if there is none. If several such entries are stored, only the first one is
                    // used.
                    otherName = room.ApplianceList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        // Replace removes the literal, case-sensitive "Other|" wherever it occurs,
                        // so a stored "Other|Ice maker" becomes "Ice maker". The same prefix in
                        // different casing is left untouched.
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    // List.Contains compares case-sensitively, so a row is selected only when a
                    // stored entry is exactly the lowercase option text.
                    isSelected = room.ApplianceList.Contains(item);
                }
                // OtherValue is empty for ordinary rows. For an other row with no stored entry it
                // is null, because Find's null result is passed straight through.
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            // Sorting uses the default string comparer on the lowercase names. As a result, the
            // other row lands wherever it falls alphabetically rather than always last.
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Single-choice picker over a Room. Room.Basement is one string rather than a list, and
        /// every row is flagged IsRadio so it shows radio images.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillBasement()
        {
            Room room = _classType as Room;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.RoomStatic.Basement.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    // The other row is selected only when the stored basement value itself starts
                    // with the other text. Whatever remains after "Other|" is removed becomes its
                    // OtherValue.
                    if (room.Basement.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                    {
                        otherName = room.Basement;
                        if (!string.IsNullOrEmpty(otherName))
                        {
                            otherName = otherName.Replace("Other|", "");
                            isSelected = true;
                        }
                    }
                }
                else
                {
                    // string.Contains is a case-sensitive substring test. A row is therefore
                    // selected whenever its lowercase text appears anywhere inside the stored
                    // basement value, not only on an exact match.
                    isSelected = room.Basement.Contains(item);
                }
                // IsRadio's setter raises the CheckedStatus notification, so setting it in the
                // initializer switches the row to the radio image pair.
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, IsRadio = true, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Multi-select over RoomStatic.FloorCovering, matched against room.FloorCoveringList. It
        /// follows the same lowercase exact-match and "Other|" handling as FillAppliances, with the
        /// default checkbox style.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillFloorCovering()
        {
            Room room = _classType as Room;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.RoomStatic.FloorCovering.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = room.FloorCoveringList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = room.FloorCoveringList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Multi-select over RoomStatic.Rooms against the Room model's RoomsList.
        /// FillUtilitiesRooms reads a list of the same name, but on Utilities.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillRooms()
        {
            Room room = _classType as Room;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.RoomStatic.Rooms.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = room.RoomsList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = room.RoomsList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Multi-select over RoomStatic.IndoorFeatures against room.IndoorFeaturesList. Like the
        /// other Room-based methods, it needs a Room model.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillIndoorFeatures()
        {
            Room room = _classType as Room;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.RoomStatic.IndoorFeatures.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = room.IndoorFeaturesList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = room.IndoorFeaturesList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Expects _classType to be Utilities. Options come from UtilitiesStatic.CoolingType and
        /// selections from utilities.CoolingTypeList, with the same exact lowercase match and
        /// "Other|" stripping.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillCoolingType()
        {
            Utilities utilities = _classType as Utilities;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.UtilitiesStatic.CoolingType.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = utilities.CoolingTypeList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = utilities.CoolingTypeList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Utilities-based multi-select over HeatingType. Only the first stored HeatingTypeList
        /// entry starting with the other text supplies OtherValue.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillHeatingType()
        {
            Utilities utilities = _classType as Utilities;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.UtilitiesStatic.HeatingType.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = utilities.HeatingTypeList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = utilities.HeatingTypeList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Utilities-based multi-select. HeatingFuelList holds the stored choices, matched
        /// case-sensitively against the lowercased options from UtilitiesStatic.HeatingFuel.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillHeatingFuel()
        {
            Utilities utilities = _classType as Utilities;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.UtilitiesStatic.HeatingFuel.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = utilities.HeatingFuelList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = utilities.HeatingFuelList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Same row logic as FillRooms, but over the Utilities model's RoomsList and
        /// UtilitiesStatic.Rooms. It is reached through HomeDetailType.UtilitiesRooms.
        /// </summary>
        public ObservableCollection<ListItemDetail> FillUtilitiesRooms()
        {
            Utilities utilities = _classType as Utilities;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.UtilitiesStatic.Rooms.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = utilities.RoomsList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = utilities.RoomsList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Expects _classType to be a Building. Options come from BuildingStatic.BuildingAmenities
        /// and selections from building.BuildingAmenitiesList, shown as checkboxes.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillBuildingAmenities()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.BuildingAmenities.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.BuildingAmenitiesList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.BuildingAmenitiesList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }

        /// <summary>
        /// Single-choice, like FillBasement. The style is one stored string rather than a list, the
        /// rows are radio rows, and ordinary rows are selected by substring test.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillArchitecturalStyle()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.ArchitecturalStyle.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    // The other row is selected only when the stored style starts with the other
                    // text; its remainder after "Other|" is removed becomes OtherValue.
                    if (building.ArchitecturalStyle.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                    {
                        otherName = building.ArchitecturalStyle;
                        if (!string.IsNullOrEmpty(otherName))
                        {
                            otherName = otherName.Replace("Other|", "");
                            isSelected = true;
                        }
                    }
                }
                else
                {
                    isSelected = building.ArchitecturalStyle.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, IsRadio = true, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Building-based multi-select over BuildingStatic.Exterior, matched exactly against
        /// building.ExteriorList.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillExterior()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.Exterior.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.ExteriorList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.ExteriorList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Building-based multi-select over BuildingStatic.OutdoorAmenities against
        /// building.OutdoorAmenitiesList.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillOutdoorAmenities()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.OutdoorAmenities.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.OutdoorAmenitiesList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.OutdoorAmenitiesList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Building-based multi-select over BuildingStatic.Parking against building.ParkingList,
        /// with the same free-text other handling.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillParking()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.Parking.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.ParkingList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.ParkingList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Building-based multi-select over BuildingStatic.Roof against building.RoofList.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillRoof()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.Roof.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.RoofList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.RoofList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
        /// <summary>
        /// Building-based multi-select over BuildingStatic.View against building.ViewList. Like
        /// every Fill method, it returns a fresh sorted collection rather than the working list.
        /// </summary>
        private ObservableCollection<ListItemDetail> FillView()
        {
            Building building = _classType as Building;
            ObservableCollection<ListItemDetail> list = new ObservableCollection<ListItemDetail>();
            foreach (var item in StaticData.BuildingStatic.View.ToLower().Split('|'))
            {
                bool isSelected = false;
                string otherName = string.Empty;
                if (item.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase))
                {
                    otherName = building.ViewList.Find(x => x.StartsWith(LocalizationResources.other, StringComparison.OrdinalIgnoreCase));
                    if (!string.IsNullOrEmpty(otherName))
                    {
                        otherName = otherName.Replace("Other|", "");
                        isSelected = true;
                    }
                }
                else
                {
                    isSelected = building.ViewList.Contains(item);
                }
                list.Add(new ListItemDetail() { ItemName = item, IsSelected = isSelected, OtherValue = otherName });
            }
            return new ObservableCollection<ListItemDetail>(list?.OrderBy(c => c.ItemName));
        }
    }
}
