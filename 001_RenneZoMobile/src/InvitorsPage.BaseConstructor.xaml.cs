/*
 * Constructs the page by handing a settings-based title and three flags to CustomPage, then
 * loading its XAML layout.
 */
using Xamarin.Forms;
using RenneZo.Mobile.Services.Settings;
using RenneZo.Mobile.ViewModels;
using RenneZo.Mobile.Services.Analytics;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
  public partial class InvitorsPage : CustomPage
  {

    public InvitorsPage () : base (true, Settings.SearchInvitorPageTitle, false, true)
    {
      // Runs after the base constructor has finished.
      InitializeComponent ();
    }

  }
}
