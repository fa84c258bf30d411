/*
 * Builds the Library and FAQ question lists from the FAQ content cached through SQLClient, and
 * fetches that content first when the cache is empty. IsLibrary picks the list and SearchText
 * filters it. Each change to either reruns SearchData, which rebuilds ListItems as a sorted list
 * and FAQList as groups keyed by the upper-cased first letter. The other properties colour and
 * size the tab buttons.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Library and FAQ questions from the cached FAQ content, grouped by first letter, with a
    /// text search and a tab for each list.
    /// </summary>
    public class FAQViewModel : BaseViewModel
    {
        private bool _isLibrary;
        private string _searchText;
        private ObservableCollection<ListItemCollection> _faqList;
        private List<string> _alphabetList;

        public ICommand LibraryBtn { private set; get; }
        public ICommand FAQBtn { private set; get; }

        /// <summary>
        /// The questions of the shown tab, in list order.
        /// </summary>
        public List<ListItemValue> ListItems { set; get; }

        IDataService DataService => DependencyService.Get<IDataService>();

        public FAQViewModel()
        {
            ListItems = new List<ListItemValue>();
            FAQList = new ObservableCollection<ListItemCollection>();
            AlphabetList = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().Select(x => x.ToString()).ToList();
            LibraryBtn = new Command(() => IsLibrary = true);
            FAQBtn = new Command(() => IsLibrary = false);
            // Assigns the field, not the property, so no notifications and no search pass run here
            // with a possibly empty cache. LoadData runs the first search.
            _isLibrary = true;
            LoadData();
        }

        /// <summary>
        /// Reads the cached content; when nothing is cached yet it is fetched first.
        /// </summary>
        private async Task LoadData()
        {
            if (SQLClient<FAQ>.Instance.Get() == null)
            {
                await DataService.GetFAQ();
            }
            SearchData();
        }

        private void SearchData()
        {
            FAQ faq = SQLClient<FAQ>.Instance.Get();
            // A missing FAQ record or a missing list gives an empty list, so the page shows no
            // rows instead of failing.
            List<FaqList> questions = (IsLibrary ? faq?.LibraryList : faq?.FaqList) ?? new List<FaqList>();
            // Questions that are null or empty are dropped, so the Substring below always has a
            // first character. The match ignores case: the search "pri" keeps "Pricing?".
            ListItems = questions.Where(x => !string.IsNullOrEmpty(x.Question)
                                             && (string.IsNullOrEmpty(SearchText) || x.Question.ToLower().Contains(SearchText.ToLower())))
                                 .OrderBy(x => x.Question)
                                 .Select(x => new ListItemValue { Name = x.Question })
                                 .ToList();
            // Groups are created in the order of the sorted items, and a lowercase first letter
            // joins the uppercase group. For example, "apply" and "Area" both land under "A".
            var groups = new ObservableCollection<ListItemCollection>();
            foreach (var item in ListItems)
            {
                string title = item.Name.Substring(0, 1).ToUpper();
                var group = groups.FirstOrDefault(g => g.Title == title);
                if (group == null)
                {
                    group = new ListItemCollection(title);
                    groups.Add(group);
                }
                group.Add(item);
            }
            FAQList = groups;
        }

        public bool IsLibrary
        {
            get { return _isLibrary; }
            set
            {
                // The four colour properties depend only on IsLibrary, so they are notified with
                // it. The search then reruns for the newly chosen list and keeps the current
                // SearchText; the SearchText setter likewise reruns it on every change.
                _isLibrary = value;
                OnPropertyChanged(nameof(IsLibrary));
                OnPropertyChanged(nameof(LibraryTextColor));
                OnPropertyChanged(nameof(FAQTextColor));
                OnPropertyChanged(nameof(LibraryLine));
                OnPropertyChanged(nameof(FAQLine));
                SearchData();
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                SearchData();
            }
        }

        public ObservableCollection<ListItemCollection> FAQList
        {
            get { return _faqList; }
            set { _faqList = value; OnPropertyChanged(nameof(FAQList)); }
        }

        public List<string> AlphabetList
        {
            get { return _alphabetList; }
            set { _alphabetList = value; OnPropertyChanged(nameof(AlphabetList)); }
        }

        public Color LibraryTextColor => Color.FromHex(IsLibrary ? ColorResources.white : ColorResources.gray300);

        public Color FAQTextColor => Color.FromHex(IsLibrary ? ColorResources.gray300 : ColorResources.white);

        public Color LibraryLine => IsLibrary ? Color.FromHex(ColorResources.btnYellowBg) : Color.Transparent;

        public Color FAQLine => IsLibrary ? Color.Transparent : Color.FromHex(ColorResources.btnYellowBg);

        /// <summary>
        /// Tablets get a fixed 160. Phones get a third of the screen width minus 45, so a width of
        /// 375 gives 80 and a corner radius of 40.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;

        public double ButtonCornerRadius => ButtonSize / 2;

        /// <summary>
        /// One row per letter over the screen height, as on the contact lists.
        /// </summary>
        public double RowHeight => (ScreenSize.ScreenHeight - 40) / (Device.RuntimePlatform == Device.iOS ? 26 : 27);
    }
}
