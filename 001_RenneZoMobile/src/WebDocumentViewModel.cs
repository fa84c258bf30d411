namespace RenneZo.Mobile
{
    /// <summary>
    /// A document shown in a web view; the page sets the title from the letter type.
    /// </summary>
    public class WebDocumentViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _webUrl;

        public WebDocumentViewModel(string url)
        {
            WebUrl = url;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string WebUrl
        {
            get { return _webUrl; }
            set { SetProperty(ref _webUrl, value); }
        }
    }
}
