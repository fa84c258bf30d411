/*
 * A carousel cell that keeps the bound model's House and flags it as modified when the user edits
 * it. Once the binding context is a HomeDetailCarouselModel, each picker's Completed event copies
 * the chosen list entry into the house's selected year. Text changes only set the flag.
 */
using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class HouseCarousalViewCell : ContentView
    {
        /// <summary>
        /// Stays null until a HomeDetailCarouselModel is bound, so earlier text edits are ignored.
        /// </summary>
        private House _house;

        public HouseCarousalViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HomeDetailCarouselModel carouselModel)
            {
                _house = carouselModel.House;

                yearBuildPicker.Completed += (object sender, EventArgs e) =>
                {
                    var picker = sender as Picker;
                    // SelectedIndex is -1 when nothing is chosen. Index 2 copies YearBuildList[2]
                    // into SelectedYearBuilt.
                    if (picker.SelectedIndex >= 0)
                    {
                        _house.SelectedYearBuilt = _house.YearBuildList[picker.SelectedIndex];
                        _house.IsModified = true;
                    }
                };
                remodelYearPicker.Completed += (object sender, EventArgs e) =>
                {
                    var picker = sender as Picker;
                    if (picker.SelectedIndex >= 0)
                    {
                        _house.SelectedRemodelYear = _house.RemodelYearList[picker.SelectedIndex];
                        _house.IsModified = true;
                    }
                };
            }
        }

        /// <summary>
        /// Sets only the modified flag and does not read or store the new text.
        /// </summary>
        private void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if(_house != null)
            {
                _house.IsModified = true;
            }
        }
    }
}
