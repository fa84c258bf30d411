/*
 * Routing effect resolved on each platform through the id "RenneZo.ShowHidePassEffect", carrying
 * an EntryText string.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ShowHidePassEffect : RoutingEffect
    {
        public string EntryText { get; set; }

        public ShowHidePassEffect() : base ("RenneZo.ShowHidePassEffect")
        {
        }
    }
}
