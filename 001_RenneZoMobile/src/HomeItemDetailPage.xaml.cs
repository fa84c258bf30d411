/*
 * Shows one category of home details as a list and collects the user's choices, then hands them
 * back to the caller. The view model supplies the items, and the constructor seeds the selections
 * from items already marked selected. Tap and focus handlers keep that state current as the user
 * edits. Radio items go into a single value and other items into a list. An "Other" entry carries
 * free text encoded as "Other|" plus the text. Pressing the button passes both results to
 * SelectedList and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZo.Models;
using SlideOverKit;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public partial class HomeItemDetailPage : CustomPage
    {
        private HomeDetailType _homeDetail;
        private HomeItemDetailViewModel homeItemDetailViewModel;
        /// <summary>
        /// Callback invoked on the button press with the multi-select list and the single radio
        /// value; nothing is reported if it is unset.
        /// </summary>
        public Action<List<string>, string> SelectedList;
        /// <summary>
        /// Entries from non-radio items, as item names or "Other|text" strings.
        /// </summary>
        private List<string> SelectedData;
        /// <summary>
        /// Value from radio items; stays empty when no radio item is selected.
        /// </summary>
        private string SelectedItemValue = string.Empty;
        /// <summary>
        /// The encoded Other string captured when the Other entry gains focus, used to remove the
        /// old entry if the text changes.
        /// </summary>
        private string PreviousOtherValue;

        #region Constructor
        public HomeItemDetailPage(HomeDetailType homeDetail, Object classType)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, false);
            _homeDetail = homeDetail;
            // The view model must exist before SetSelectedData runs, and SelectedData must be
            // allocated before it, since that method reads the list and appends to it.
            homeItemDetailViewModel = new HomeItemDetailViewModel(_homeDetail, classType);
            BindingContext = homeItemDetailViewModel;
            SelectedData = new List<string>();
            SlideMenu = new SellerSlidingPanel();
            SetSelectedData();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Seeds the selections from items already selected; for a detail type not named in the
        /// switch nothing is recorded.
        /// </summary>
        private void SetSelectedData()
        {
            var listItemDetail = homeItemDetailViewModel.HomeDetailList;
            for (int i = 0; i < listItemDetail.Count; i++)
            {
                switch (_homeDetail)
                {
                    case HomeDetailType.Appliances:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.Basement:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.FloorCovering:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.Rooms:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.CoolingType:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.HeatingType:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.HeatingFuel:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.UtilitiesRooms:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.BuildingAmenities:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.ArchitecturalStyle:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.Exterior:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.OutdoorAmenities:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.Parking:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.Roof:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.View:
                        AddSelectedData(listItemDetail[i]);
                        break;
                    case HomeDetailType.IndoorFeatures:
                        AddSelectedData(listItemDetail[i]);
                        break;
                }
            }
        }

        /// <summary>
        /// A selected radio item overwrites SelectedItemValue, so if several are selected the last
        /// one in the list wins; others append. Example: an Other item with text "Loft" yields
        /// "Other|Loft".
        /// </summary>
        private void AddSelectedData(ListItemDetail selectedItem)
        {
            bool isOther = selectedItem.ItemName == LocalizationResources.other;
            if (selectedItem.IsSelected)
            {
                if (selectedItem.IsRadio)
                {
                    SelectedItemValue = isOther ? "Other|" + selectedItem.OtherValue : selectedItem.ItemName;
                }
                else
                {
                    SelectedData.Add(isOther ? "Other|" + selectedItem.OtherValue : selectedItem.ItemName);
                }
            }
        }
        #endregion

        #region Event Handler
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only acts while the list reports a selected row; the row selection is cleared at the
            // end.
            if (Detaillist.SelectedItem != null)
            {
                ListItemDetail item = e.Item as ListItemDetail;
                // Toggling before the radio branch means tapping the selected radio item deselects
                // it and clears SelectedItemValue.
                item.IsSelected = !item.IsSelected;
                if (item.IsRadio)
                {
                    // Radio behaviour is enforced here: every other item is deselected, and the
                    // tapped one sets SelectedItemValue to its plain ItemName, or to empty if it
                    // was just deselected.
                    var listItemDetail = homeItemDetailViewModel.HomeDetailList;
                    for (int i = 0; i < listItemDetail.Count; i++)
                    {
                        if (listItemDetail[i] == item)
                        {
                            SelectedItemValue = item.IsSelected ? listItemDetail[i].ItemName : string.Empty;
                        }
                        else
                        {
                            listItemDetail[i].IsSelected = false;
                        }
                    }
                }
                else
                {
                    AddRemoveSelectedData(item);
                }
                Detaillist.SelectedItem = null;
            }
        }

        /// <summary>
        /// Focusing the Other text entry selects the Other item and deselects the radio items.
        /// Non-radio items stay as they are, and the current encoded text is remembered for
        /// comparison on unfocus.
        /// </summary>
        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            var listItemDetail = homeItemDetailViewModel.HomeDetailList;
            for (var i = 0; i < listItemDetail.Count; i++)
            {
                if (listItemDetail[i].ItemName == LocalizationResources.other)
                {
                    listItemDetail[i].IsSelected = true;
                    PreviousOtherValue = "Other|" + listItemDetail[i].OtherValue;
                }
                else if (listItemDetail[i].IsRadio)
                    listItemDetail[i].IsSelected = false;
            }
        }

        private async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            var listItemDetail = homeItemDetailViewModel.HomeDetailList;
            for (var i = 0; i < listItemDetail.Count; i++)
            {
                if (listItemDetail[i].ItemName == LocalizationResources.other)
                {
                    // IsSelected is read only after this delay, so a change made meanwhile, such
                    // as a tap that deselects Other, decides the outcome.
                    await Task.Delay(100);
                    if (listItemDetail[i].IsSelected)
                    {
                        if (listItemDetail[i].IsRadio)
                        {
                            SelectedItemValue = "Other|" + listItemDetail[i].OtherValue;
                        }
                        else
                        {
                            //To remove data incase other entry value is changed.
                            if (listItemDetail[i].OtherValue != PreviousOtherValue)
                                SelectedData.Remove(PreviousOtherValue);
                            // Adds the new encoded text to SelectedData.
                            AddRemoveSelectedData(listItemDetail[i]);
                        }
                    }
                    else
                        listItemDetail[i].OtherValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// For non-radio items, mirrors the item's new IsSelected state into SelectedData.
        /// List&lt;string&gt;.Remove drops only the first match and does nothing when no entry
        /// matches.
        /// </summary>
        private void AddRemoveSelectedData(ListItemDetail selectedItem)
        {
            bool isOther = selectedItem.ItemName == LocalizationResources.other;
            if (selectedItem.IsSelected)
            {
                SelectedData.Add(isOther ? "Other|" + selectedItem.OtherValue : selectedItem.ItemName);
            }
            else
            {
                // The string to remove is built before OtherValue is cleared, so it still matches
                // the entry that was added.
                SelectedData.Remove(isOther ? "Other|" + selectedItem.OtherValue : selectedItem.ItemName);
                if (isOther)
                    selectedItem.OtherValue = string.Empty;
            }
        }

        private async void Handle_Clicked(object sender, EventArgs e)
        {
            // Waits before reporting so that pending unfocus work, which itself waits 100 ms, can
            // update the selections first.
            await Task.Delay(200);
            // The SelectedData list itself is passed, not a copy.
            if (SelectedList != null)
                SelectedList(SelectedData, SelectedItemValue);
            // PopAsync is not awaited, so the method returns without waiting for the navigation to
            // finish.
            Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
    }
}
