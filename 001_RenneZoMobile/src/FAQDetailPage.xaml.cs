/*
 * Shows one stored FAQ entry by loading the saved FAQ record, choosing its library list or general
 * list by the flag, taking the first entry whose question equals the given name, and copying that
 * entry's question and answer into the view model bound to the page.
 */
using System.Linq;
using RenneZo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FAQDetailPage : ContentPage
	{
		//Variables
		private FAQDetailViewModel faqDetailViewModel;
		private string name;
		private bool isLibrary;

		/// <summary>
		/// for FAQ detail Page
		/// </summary>
		public FAQDetailPage(string name, bool isLibrary)
		{
			InitializeComponent();
			// To hide header.
			NavigationPage.SetHasNavigationBar(this, false);
			this.name = name;
			this.isLibrary = isLibrary;
			faqDetailViewModel = new FAQDetailViewModel();
			this.BindingContext = faqDetailViewModel;
			FAQ faqs = SQLClient<FAQ>.Instance.Get();
			if (isLibrary)
			{
				// The name must match a stored question exactly, since FirstOrDefault yields null
				// otherwise.
				FaqList faqLists = faqs.LibraryList.Where(x => x.Question == name).FirstOrDefault();
				faqDetailViewModel.Answer = faqLists.Answer;
				faqDetailViewModel.Question = faqLists.Question;
			}
			else
			{
				FaqList faqLists = faqs.FaqList.Where(x => x.Question == name).FirstOrDefault();
				faqDetailViewModel.Answer = faqLists.Answer;
				faqDetailViewModel.Question = faqLists.Question;
			}
		}
	}
}
