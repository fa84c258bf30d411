/*
 * Lets a list tap open a payment screen for a payment-type row, with the static members also
 * callable without a cell. They fetch the signed-in user's saved credit-card or ACH details and
 * push either the saved-record list page or the edit form. The tap handler clears the selection
 * before awaiting navigation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
	public partial class FundingCarousalViewCell : ContentView
	{
		/// <summary>
		/// Looked up when used: FundingPage calls the static members without a cell.
		/// </summary>
		static IDirectSales DirectSalesService => DependencyService.Get<IDirectSales>();


		public FundingCarousalViewCell()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Acts only when the list reports a selection; clearing it first lets the same row be
		/// tapped again.
		/// </summary>
		async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{

			var data = e.Item as PaymentModel;

			if (listView.SelectedItem != null)
			{
				listView.SelectedItem = null;

				await OpenPayment(data);
			}
		}

		/// <summary>
		/// Opens the row's saved record in its list when one is saved, else the form for its type.
		/// </summary>
		public static async Task OpenPayment(PaymentModel data)
		{
			var modelData = await GetData(data.NameOnCard);
			if (modelData != null)
			{
				// Bank details count as saved only when an account number is set; any type
				// matching neither label goes to the form.
				if ((data.NameOnCard.Equals(AppResources.LocalizationResources.creditCard) && modelData.CardDetails_DTO != null) || (data.NameOnCard.Equals(AppResources.LocalizationResources.ach) && modelData.BankAccountDetails_DTO != null && modelData.BankAccountDetails_DTO?.BankAccountNumber != null))
				{
					await Application.Current.MainPage.Navigation.PushAsync(new PaymentCreditCardListPage(modelData, data.NameOnCard));
				}
				else
				{
					await Application.Current.MainPage.Navigation.PushAsync(new UpdatePaymentPage(modelData, data.NameOnCard));
				}
			}
			else
			{
				// With no saved record, the form receives null.
				await Application.Current.MainPage.Navigation.PushAsync(new UpdatePaymentPage(modelData, data.NameOnCard));
			}
		}

		public static async Task<Payment_DTO> GetData(string _type)
		{
			// Any type other than the credit-card label fetches ACH details.
			if (_type.Equals(AppResources.LocalizationResources.creditCard))
			{
				return await DirectSalesService.GetCreditCardDetails(Settings.LoggedInUserId, Settings.ActivityByRoleModel?.ActivityByRole.ToString());
			}
			else
			{
				return await DirectSalesService.GetACHDetails(Settings.LoggedInUserId, Settings.ActivityByRoleModel?.ActivityByRole.ToString());
			}

		}
	}
}
