/*
 * Sets up the invitors list page and its two ways forward, both working through one cached
 * InvitorsViewModel. The constructor routes MoreClick to MoreClicked. OnBindingContextChanged
 * stores the binding context as the view model that both handlers read. MoreClicked blanks the
 * invitor fields and sets default visibility flags before pushing NewInvitorPage. A grid tap
 * copies the tapped row into the same fields before pushing ViewInvitorPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using Syncfusion.SfDataGrid.XForms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Inovitor page
    /// </summary>
    public partial class InvitorsPage : CustomPage
    {
        #region init

        /// <summary>
        /// init
        /// </summary>
        public InvitorsPage()
        {
            InitializeComponent();
            this.PageIndex = 9;
            // Routes MoreClick to MoreClicked, which puts the view model into its add state and
            // opens NewInvitorPage.
            MoreClick = MoreClicked;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Binding 
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The "as" cast leaves the field null when the context is some other type.
            invitorsViewModel = this.BindingContext as InvitorsViewModel;
        }

        /// <summary>
        /// Page navigation and binding
        /// </summary>

        public void MoreClicked()
        {
            invitorsViewModel.StopTimer();
            invitorsViewModel.AddInvitor = true;
            invitorsViewModel.InvitorsName = "";
            invitorsViewModel.InvitorsPhoneNumber = "";
            invitorsViewModel.OrderUrl = "";
            // Today's date is stored as text in day, abbreviated month, four-digit year form.
            invitorsViewModel.InvitorDate = System.DateTime.Now.ToString("dd-MMM-yyyy");
            invitorsViewModel.MinDate = System.DateTime.Now;
            // The alignment of the default value of HorizontalOptionsProperty is cast to int here,
            // so this depends on how that default converts.
            invitorsViewModel.LabelInvitorheading = (int)((LayoutOptions)StackLayout.HorizontalOptionsProperty.DefaultValue).Alignment;
            invitorsViewModel.LabelInvitorCount = 0;
            invitorsViewModel.BtnMoreText = Helpers.GetLocalizeResource("Save");
            invitorsViewModel.PageTitle = Helpers.GetLocalizeResource("add_invitor");
            invitorsViewModel.DateVisibility = (bool)StackLayout.IsVisibleProperty.DefaultValue;
            // The chained assignment gives these three flags the Grid IsVisible default.
            invitorsViewModel.ButtonVisibility = invitorsViewModel.LabelHeadingVisibility = invitorsViewModel.LabelInvitorVisibility = (bool)Xamarin.Forms.Grid.IsVisibleProperty.DefaultValue;
            // This overwrites ButtonVisibility, so it ends up with the StackLayout default
            // instead.
            invitorsViewModel.ButtonVisibility = (bool)StackLayout.IsVisibleProperty.DefaultValue;
            invitorsViewModel.EmptyMessageVisibility = invitorsViewModel.DownLoadVisibility = invitorsViewModel.NoInternetMessageVisibility = true;
            invitorsViewModel.IsVisibleSearchBar = (bool)Xamarin.Forms.SearchBar.IsVisibleProperty.DefaultValue;
            Navigation.PushAsync(new NewInvitorPage());
        }
        /// <summary>
        ///  To handle grid tapped and navigate to View Invitor Page
        /// </summary>
        private void Handle_GridTapped(object sender, Syncfusion.SfDataGrid.XForms.GridTappedEventArgs e)
        {
            // RowIndex 0 is never read as data. Rows map to the list one below their index, so row
            // 1 reads item 0.
            if (e.RowIndex > 0)
            {
                var item = invitorsViewModel.MeltaVanInviteDataList[e.RowIndex - 1];
                invitorsViewModel.InvitorsName = item.BeeKeeperToInviteName;
                // The phone number shown comes from the item's Comment field.
                invitorsViewModel.InvitorsPhoneNumber = item.Comment;
                invitorsViewModel.OrderUrl = item.MeltaVanParticipationToken;
                invitorsViewModel.InvitorDate = item.StartDate;
                invitorsViewModel.InvitorLanguage = item.Language;
                if (invitorsViewModel != null)
                {
                    invitorsViewModel.StopTimer();
                }
                Navigation.PushAsync(new ViewInvitorPage());
            }
        }
        #endregion
    }
}
