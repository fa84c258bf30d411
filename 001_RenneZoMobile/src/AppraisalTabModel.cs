/*
 * Empty view model: the constructor does no work and no members are added.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class AppraisalTabModel : BaseViewModel
    {        
        public AppraisalTabModel()
        {
          
        }
    }
}
