/*
 * Carousel cell that shows a verification list. Users can select items, mark at most one of them
 * for assignment, and tap through to a calendar or detail page. The binding context supplies the
 * tab model, and the tap handlers then change each item's IsSelected, IsSelectedAssign and
 * IsVisibleAssignBtn flags and recompute whether submit is enabled. Buttons find their item by
 * matching ClassId to the item's Id.
 */
using System;
using System.Linq;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public partial class VerificationCarouselViewCell:GradientContentView
    {
        /// <summary>
        /// Tab taken from the bound carousel model; the selection handlers read and change its list
        /// and submit flag.
        /// </summary>
        VerificationTabModel verificationTab;
        public VerificationCarouselViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type leaves the previous tab in place.
            if (BindingContext is HomeValueCarouselModel carousel)
                verificationTab = carousel.VerificationTab;
        }

        async void Handle_Tapped_Calendar(object sender, System.EventArgs e)
        {
            var s = sender as Image;
            // The tapped image's ClassId is passed to the calendar page along with the agent role.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new CommonCalendarPage(s.ClassId, Roles.AGENT));
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (listVerification.SelectedItem != null)
            {
                var model = (e.Item as HomeValueListItem);
                // Clearing the selection before navigating lets the same row be tapped again.
                listVerification.SelectedItem = null;
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new AgentDetailpage(model));
            }
        }

        void Handle_Tapped_Selected(object sender, System.EventArgs e)
        {
            // Users who are not logged in get a message, and no state changes.
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            var btn = sender as Button;
            var homeValue = verificationTab.VerificationList.FirstOrDefault(x => x.Id.Equals(btn.ClassId));
            // Items flagged IsEnabled cannot be toggled.
            if (homeValue.IsEnabled)
                return;
            homeValue.IsSelected = !homeValue.IsSelected;
            if (homeValue.IsSelected)
            {
                // A newly selected item shows its assign button only while no item is assigned.
                var selectedAssign = verificationTab.VerificationList.Count(x => x.IsSelectedAssign);
                if(selectedAssign==0)
                {
                    homeValue.IsVisibleAssignBtn = true;
                }
            }
            else
            {
                // The assignment yields true, so All visits every filtered item.
                verificationTab.VerificationList.Where(x=>x.IsSelected&&x.IsVisibleAssignBtn).All(x=>x.IsVisibleAssignBtn=true);
                // Deselecting hides this item's assign button and drops its assignment.
                homeValue.IsVisibleAssignBtn = false;
                homeValue.IsSelectedAssign = false;
            }
            verificationTab.IsSubmitEnabled = true;

            // Submit stays enabled while any item is selected or shows an assign button. For
            // example, a count of 0 turns it off.
            var selected = verificationTab.VerificationList.Where(x => x.IsSelected || x.IsVisibleAssignBtn).Count();
            if(selected==0)
            {
                verificationTab.IsSubmitEnabled = false;
            }
        }

        async void Handle_Tapped_Assign(object sender, System.EventArgs e)
        {
            if (!Settings.IsLoggedIn)
            {
                Utility.NonRenneZoUserMsg();
                return;
            }
            // Sellers who have not paid are sent to the payment page with the stored activity
            // values instead.
            if (Settings.SelectedRole == Roles.SELLER && !(await Utility.IsSellerPaymentDone()))
            {
                Utility.OpenPaymentWebPage(Settings.ActivityByRoleModel.ActivityById, Settings.ActivityByRoleModel.PropertyId, Settings.ActivityByRoleModel.ListingId, Settings.ActivityByRoleModel.ActivityByRole);
                return;
            }            
            var btn = sender as Button;
            var homeValue = verificationTab.VerificationList.FirstOrDefault(x => x.Id.Equals(btn.ClassId));
            if (!homeValue.IsSelectedAssign)
            {
                // Assigning a second item is refused with an alert. Toggling off the assigned item
                // skips this check.
                var selectedAssignAgent = verificationTab.VerificationList.Count(x => x.IsSelectedAssign);
                if (selectedAssignAgent > 0)
                {
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LocalizationResources.agentsalready, "", LocalizationResources.ok);
                    return;
                }
            }
            // Hides every assign button and rebuilds the collection from the same item objects, so
            // homeValue still refers to an item in the new list.
            verificationTab.VerificationList = new System.Collections.ObjectModel.ObservableCollection<HomeValueListItem>(verificationTab.VerificationList.Select(x => { x.IsVisibleAssignBtn = false; return x; }).ToList()); 
            homeValue.IsVisibleAssignBtn = true;
            homeValue.IsSelectedAssign = !homeValue.IsSelectedAssign;
            if (!homeValue.IsSelectedAssign)
            {
                // After unassigning, every selected item shows its assign button again.
                verificationTab.VerificationList.Where(x => x.IsSelected).All(x => x.IsVisibleAssignBtn = true);
            }
            verificationTab.IsSubmitEnabled = true;

            var selected = verificationTab.VerificationList.Where(x => x.IsSelected || x.IsVisibleAssignBtn).Count();
            if (selected == 0)
            {
                verificationTab.IsSubmitEnabled = false;
            }
        }
    }
}
