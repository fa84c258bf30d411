/*
 * Carousel cell view that stores the Status of its bound DirectSaleModel whenever its binding
 * context changes.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
	public partial class StatusCarouselViewCell : ContentView
	{
		Status _status;

		public StatusCarouselViewCell()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Any other binding context, including null, leaves the previously stored status
			// unchanged.
			if (BindingContext is DirectSaleModel)
			{
				var item = BindingContext as DirectSaleModel;
				_status = item.Status;
			}
		}
	}
}
