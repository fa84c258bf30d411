namespace RenneZo.Mobile
{
    /// <summary>
    /// One question and its answer; the page fills both from the cached FAQ content.
    /// </summary>
    public class FAQDetailViewModel : BaseViewModel
    {
        private string _question;
        private string _answer;

        public string Question
        {
            get { return _question; }
            set { SetProperty(ref _question, value); }
        }

        public string Answer
        {
            get { return _answer; }
            set { SetProperty(ref _answer, value); }
        }
    }
}
