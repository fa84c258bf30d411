/*
 * Restyles a Syncfusion SfDataGrid: the grid calls these overrides to draw both horizontal and
 * vertical lines, colour the header from an app resource with white text, and show no background
 * colour on selected rows.
 */
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;

namespace RenneZo.Mobile
{
    public class BuyerDefaultStyle : DataGridStyle
    {
        public override GridLinesVisibility GetGridLinesVisibility()
        {
            return GridLinesVisibility.Both;
        }

        public override Color GetHeaderBackgroundColor()
        {
            // Throws if the app resources have no "DrawerGradientEnd" entry or it isn't a Color;
            // there is no fallback colour.
            return (Color)Application.Current.Resources["DrawerGradientEnd"];
        }

        public override Color GetHeaderForegroundColor()
        {
            return Color.White;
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
            return Color.Transparent;
        }
    }
}
