/*
 * Gives a Syncfusion data grid horizontal-only grid lines, a header coloured from the app's
 * "DrawerGradientEnd" resource with white text, and a transparent selection background.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
namespace RenneZo.Mobile 
{
  public class DefaulActivtiestStyle : DataGridStyle
  {

    public override GridLinesVisibility GetGridLinesVisibility()
    {
      return GridLinesVisibility.Horizontal;
    }

	public override Color GetHeaderBackgroundColor()
	{
		// The application resources must hold a Color under this key, or the cast fails when the
		// header is drawn.
		return (Color)Application.Current.Resources["DrawerGradientEnd"];
	}

	public override ImageSource GetHeaderSortIndicatorDown()
	{
		return ImageSource.FromResource("");
	}

	public override ImageSource GetHeaderSortIndicatorUp()
	{
		return ImageSource.FromResource("");
	}

	public override Color GetHeaderForegroundColor()
	{
		return Color.White;
	}

	public override Color GetSelectionBackgroundColor()
	{
		// Selected rows look the same as unselected ones.
		return Color.Transparent;
	}

  }
}
