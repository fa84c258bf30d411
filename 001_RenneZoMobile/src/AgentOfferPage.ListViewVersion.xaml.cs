/*
 * Shows the agent's buyer offers in a list and lets the agent filter them by property through an
 * action sheet. The page binds to the app-wide agent offer view model, so the property list, the
 * buyer list and the removal command all come from that one shared instance. Tapping the property
 * selector builds a sheet with one option per apartment or house plus an "All" option. Each option
 * swaps the list's source and shows a placeholder when nothing matches.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using RenneZo.Mobile.Helpers;
using RenneZo.Mobile.ViewModels;
using RenneZo.Mobile.DataBase;
using RenneZo.Mobile.Models;
using RenneZo.Mobile.Components;
using System.Linq;
using FFImageLoading.Forms;

namespace RenneZo.Mobile
{
    [Xamarin.Forms.Xaml.XamlFilePath("Views\\Agent\\AgentOfferPage.xaml")]
    public partial class AgentOfferPage : CustomPage
    {
        public AgentOfferPage()
        {
            InitializeComponent();
            // The view model is the single shared instance on App, so any state it holds outlives
            // this page and is the same one textPopup and Handle_Tapped read.
            BindingContext = App.agentofferViewModel;
            (Content as Grid).RowDefinitions[0].Height = DeviceHelper.NotchSize;
            Title = RenneZo.Mobile.AppResources.LocalizationResources.offers;
            App.screenName = "Agent Offer Screen";
            OfferListView.ItemSelected += OfferListView_ItemSelected;
    
        }

        private void OfferListView_ItemSelected(object sender, EventArgs e)
        {

        }
        void Handle_Tapped(object sender, System.EventArgs e)
        {
            // The tapped view's parent carries the row's LocalBuyer, and removal is keyed by
            // BuyerId, so every offer from that buyer is removed. The selector's underline bar
            // also raises this handler, and its parent carries no buyer.
            var item = (sender as View).Parent.BindingContext as LocalBuyer;
            if (item == null)
                return;
            App.agentofferViewModel.RemoveOffersBuyerCommand.Execute(item.BuyerId);
        }
        private void Handle_Tapped_Property(object sender, EventArgs e)
        {

            // Opens the property filter sheet.
            textPopup("DD");
        }
        public void textPopup(string objShowViewCell)
        {

            var IssueType = new ActionSheet(AppResources.LocalizationResources.chooseprop);
            // Resets the shared selection label to the sheet's prompt before any option is chosen,
            // and each option's callback overwrites it with its own label.
            AppResources.LocalizationResources.property = AppResources.LocalizationResources.chooseprop;
            // Only the two listed property types get an option and all others are skipped. Sorting
            // on IsFeatured in descending order puts the entries with the higher IsFeatured value
            // first in the sheet.
            foreach (var item in App.agentofferViewModel.properties.Where(x => x.PropertyType == "Apartment" || x.PropertyType == "House/Villa/Farm House").OrderByDescending(x => x.IsFeatured))
            {
                if (item.PropertyType == "Apartment")
                {
                    // Label example: a property with id 12 in district D reads as the apartment
                    // text, then "(12)", then the inQatar text, then " D". The callback stores
                    // this same string as the selected label.
                    IssueType.AddOption(AppResources.LocalizationResources.apartment + "(" + item.PropertyId + ")" + AppResources.LocalizationResources.inQatar + " " + item.District, async (obj) =>
                    {
                        if (item.PropertyType == "Apartment")
                        {
                            AppResources.LocalizationResources.property = AppResources.LocalizationResources.apartment + "(" + item.PropertyId + ")" + AppResources.LocalizationResources.inQatar + " " + item.District;
                            // Clearing ItemsSource first makes the list drop its old rows before
                            // the new filtered sequence is assigned.
                            OfferListView.ItemsSource = null;
                            // The Where is lazy, so it is evaluated against offerbuyerslist each
                            // time the list or the Count below enumerates it.
                            OfferListView.ItemsSource = App.agentofferViewModel.offerbuyerslist.Where(x => x.OfferProperties.Contains(item.PropertyId));
                            OfferPlaceholder.IsVisible = false;
                            OfferPlaceholder.Text = "";
                            // The placeholder is hidden and cleared first, then shown with the
                            // no-records text only when the filter yields zero buyers.
                            if (OfferListView.ItemsSource == null || (OfferListView.ItemsSource as IEnumerable<LocalBuyer>).Count() == 0)
                            {
                                OfferPlaceholder.Text = AppResources.LocalizationResources.NoOfferRecords;
                                OfferPlaceholder.IsVisible = true;

                            }
                        }
                    },
                    Color.FromHex(AppResources.ColorResources.normalText), FontHelper.StandardOfSize(15));

                }
                else if (item.PropertyType == "House/Villa/Farm House")
                {

                    // Same flow as the apartment branch, but built with the house label text.
                    IssueType.AddOption(AppResources.LocalizationResources.house + "(" + item.PropertyId + ")" + " " + AppResources.LocalizationResources.inQatar + " " + item.District, async (obj) =>
                    {
                        if (item.PropertyType == "House/Villa/Farm House")
                        {
                            AppResources.LocalizationResources.property = AppResources.LocalizationResources.house + "(" + item.PropertyId + ")" + " " + AppResources.LocalizationResources.inQatar + " " + item.District;
                            OfferListView.ItemsSource = null;
                            OfferListView.ItemsSource = App.agentofferViewModel.offerbuyerslist.Where(x => x.OfferProperties.Contains(item.PropertyId));
                            OfferPlaceholder.IsVisible = false;
                            OfferPlaceholder.Text = "";
                            if (OfferListView.ItemsSource == null || (OfferListView.ItemsSource as IEnumerable<LocalBuyer>).Count() == 0)
                            {
                                OfferPlaceholder.Text = AppResources.LocalizationResources.NoOfferRecords;
                                OfferPlaceholder.IsVisible = true;

                            }

                        }
                    },
                    Color.FromHex(AppResources.ColorResources.normalText), FontHelper.StandardOfSize(15));

                }
            }
            // The "All" option is added after every property option and drawn in red. It assigns
            // the unfiltered buyer list.
            IssueType.AddOption(AppResources.LocalizationResources.all, async (obj) =>
            {

                AppResources.LocalizationResources.property = AppResources.LocalizationResources.all;
                OfferListView.ItemsSource = null;
                OfferListView.ItemsSource = App.agentofferViewModel.offerbuyerslist;
                OfferPlaceholder.IsVisible = false;
                OfferPlaceholder.Text = "";
                if (OfferListView.ItemsSource == null || (OfferListView.ItemsSource as IEnumerable<LocalBuyer>).Count() == 0)
                {
                    OfferPlaceholder.Text = AppResources.LocalizationResources.NoOfferRecords;
                    OfferPlaceholder.IsVisible = true;

                }
            }, Color.FromHex(AppResources.ColorResources.red), FontHelper.StandardOfSize(15));
            // Completes the sheet's tasks source with an empty string once every option has been
            // added.
            IssueType.tasks.TrySetResult("");

        }

        object FindResource(string key)
        {
            // Looks in this page's own resources first and falls back to the application-wide
            // dictionary when the key isn't found here.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
