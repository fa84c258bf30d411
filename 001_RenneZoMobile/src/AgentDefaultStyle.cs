/*
 * Styles a Syncfusion data grid with header colors taken from the app's color resources, white
 * header text, lines on both axes and no visible selection highlight.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public class AgentDefaultStyle : DataGridStyle
    {
        public override Color GetHeaderBackgroundColor()
        {
            // The header background is read from the shared color resource, so editing that
            // resource also recolors this grid's headers.
            return Color.FromHex(ColorResources.agentGradientEnd);
        }

        public override Color GetHeaderForegroundColor()
        {
            return Color.White;
        }

        public override GridLinesVisibility GetGridLinesVisibility()
        {
            return GridLinesVisibility.Both;
        }

        public override ImageSource GetHeaderSortIndicatorDown()
        {
            return ImageSource.FromResource("");
        }
        public override ImageSource GetHeaderSortIndicatorUp()
        {
            return ImageSource.FromResource("");
        }

        public override Color GetSelectionBackgroundColor()
        {
            // With a transparent selection color, selected rows keep their normal background.
            return Color.Transparent;
        }
    }
}
