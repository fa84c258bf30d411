/*
 * Defines how a Syncfusion data grid is styled. It shows horizontal grid lines only, white header
 * text on a header colour taken from application resources, and no visible selection highlight.
 * The grid calls these overrides when it draws.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;


namespace RenneZo.Mobile
{
    public class InvoiceDefaultStyle : DataGridStyle
    {
        public override Syncfusion.SfDataGrid.XForms.GridLinesVisibility GetGridLinesVisibility()
        {
            return GridLinesVisibility.Horizontal;
        }

        public override Color GetHeaderBackgroundColor()
        {
            // The cast throws if the resource key is missing or does not hold a Color.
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
            // A transparent selection colour makes selected rows look the same as unselected ones.
            return Color.Transparent;
        }
    }
}
