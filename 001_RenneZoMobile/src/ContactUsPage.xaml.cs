/*
 * Builds a contact screen from constructor arguments: a view model is created and filled with the
 * title, name, address and image, then bound as the page's binding context. Its Pages collection
 * feeds a carousel. Choosing a carousel item swaps the five contact button icons so that one shows
 * its selected image and the rest show their plain images. Tap handlers move the carousel by
 * setting its position.
 */
namespace RenneZo.Mobile
{
	using System;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using RenneZo.Mobile;
	using RenneZo.Mobile.ViewModels;
	using RenneZo.Mobile.AppResources;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage : CustomPage
	{
		ContactUsViewModel contactUsViewModel;
		string _pageTitle;
		string _name;
		string _address;
		string _userImage;

		public ContactUsPage(string pageTilte, string name, string address, string userImage, string phoneNumber = "", string email = "")
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			_pageTitle = pageTilte; _name = name; _address = address; _userImage = userImage;

			// Phone number and email go only to the view model constructor; both default to empty
			// strings when omitted.
			contactUsViewModel = new ContactUsViewModel(_pageTitle, phoneNumber, email);
			BindingContext = contactUsViewModel;
			contactUsViewModel.PageTitle = _pageTitle;
			contactUsViewModel.Name = _name;
			contactUsViewModel.Address = _address;
			contactUsViewModel.UserProfile = _userImage;
			SlideMenu = new SellerSlidingPanel();

			// Each carousel item is an entry of Pages, so a carousel position is an index into
			// that collection.
			carousel.ItemsSource = contactUsViewModel.Pages;
			carousel.ItemSelected += (s, e) =>
				{
					CarousalModel c = (e.SelectedItem as CarousalModel);

					// Only the first non-null field wins, tested in the order Email, Call, Phone,
					// Video, Message; an item with none of them set leaves every icon as it was.
					if (c.Email != null)
					{
						EmailBtn.Source = "ic_mail_selected.png";
						CallBtn.Source = "ic_call.png";
						PhoneBtn.Source = "ic_device.png";
						VideoBtn.Source = "ic_videoContact.png";
						MesaageBtn.Source = "ic_message.png";
					}
					else if (c.Call != null)
					{
						CallBtn.Source = "ic_call_selected.png";
						EmailBtn.Source = "ic_mail.png";
						PhoneBtn.Source = "ic_device.png";
						VideoBtn.Source = "ic_videoContact.png";
						MesaageBtn.Source = "ic_message.png";
					}
					else if (c.Phone != null)
					{
						PhoneBtn.Source = "ic_device_selected.png";
						VideoBtn.Source = "ic_videoContact.png";
						MesaageBtn.Source = "ic_message.png";
						CallBtn.Source = "ic_call.png";
						EmailBtn.Source = "ic_mail.png";
					}

					else if (c.Video != null)
					{
						VideoBtn.Source = "ic_video_selected.png";
						MesaageBtn.Source = "ic_message.png";
						PhoneBtn.Source = "ic_device.png";
						CallBtn.Source = "ic_call.png";
						EmailBtn.Source = "ic_mail.png";
					}
					else if (c.Message != null)
					{
						MesaageBtn.Source = "ic_message_selected.png";
						PhoneBtn.Source = "ic_device.png";
						CallBtn.Source = "ic_call.png";
						EmailBtn.Source = "ic_mail.png";
						VideoBtn.Source = "ic_videoContact.png";
					}
				};
			carousel.PositionSelected += (s, e) =>
				{
				};
		}

		void Handle_Taped_Message(object sender, System.EventArgs e)
		{
			// These handlers select a carousel item by its index in Pages.
			carousel.Position = 0;
		}
		void Handle_Taped_Email(object sender, System.EventArgs e)
		{
			carousel.Position = 1;
		}
		void Handle_Taped_Call(object sender, System.EventArgs e)
		{
			carousel.Position = 0;
		}
		void Handle_Taped_Phone(object sender, System.EventArgs e)
		{
			carousel.Position = 3;
		}
		void Handle_Taped_Video(object sender, System.EventArgs e)
		{
			carousel.Position = 4;
		}

	}
}
