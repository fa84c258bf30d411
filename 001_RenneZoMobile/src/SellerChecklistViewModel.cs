using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The seller checklist of the current listing: the checklist items of the activity mapping
    /// content grouped by category, ticked from the user's saved checklist. Ticks are saved when
    /// the page is left.
    /// </summary>
    public class SellerChecklistViewModel : BaseViewModel
    {
        /// <summary>
        /// A category with its items and the "ticked/total" count.
        /// </summary>
        public class CheckListGroup : ObservableCollection<CheckListItem>
        {
            public CheckListGroup(string title, IEnumerable<CheckListItem> items) : base(items)
            {
                Title = title;
                SelectedCount = $"{items.Count(x => x.IsSelected)}/{items.Count()}";
            }

            public string Title { get; }
            public string SelectedCount { get; }
        }

        private ObservableCollection<CheckListGroup> _checkList;
        private readonly List<(string Category, CheckListItem Item)> _items = new List<(string, CheckListItem)>();
        private UserChecklist _userChecklist;

        IUserCheckList UserCheckListService => DependencyService.Get<IUserCheckList>();
        IDataService DataService => DependencyService.Get<IDataService>();

        public SellerChecklistViewModel()
        {
            CheckList = new ObservableCollection<CheckListGroup>();
            LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                if (SQLClient<UserActivityLogStaticContent>.Instance.GetAll().Count == 0)
                {
                    await DataService.GetUserActivityLogMappingItems();
                }
                var mapping = SQLClient<UserActivityLogStaticContent>.Instance.GetAll()
                    .Where(x => !string.IsNullOrEmpty(x.Category) && !string.IsNullOrEmpty(x.ChecklistItem)
                                && (x.Roles == null || x.Roles.Contains(Models.Roles.SELLER.ToString())));
                // One row per checklist item; its first service is the one ticked and logged.
                foreach (var entry in mapping.GroupBy(x => new { x.Category, x.ChecklistItem }))
                {
                    _items.Add((entry.Key.Category, new CheckListItem { Id = entry.First().Id, ItemName = entry.Key.ChecklistItem, Service = entry.First().Service }));
                }
                if (Settings.IsLoggedIn)
                {
                    _userChecklist = await UserCheckListService.GetUserCheckList(Configuration.ListingId, Configuration.PropertyId);
                }
                DataRefreshView(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rebuilds the groups, tick images and counts. With isServerData the ticks are taken from
        /// the saved checklist, otherwise the items keep the ticks the user set.
        /// </summary>
        public void DataRefreshView(bool isServerData)
        {
            foreach (var item in _items.Select(x => x.Item))
            {
                if (isServerData)
                {
                    item.IsSelected = _userChecklist?.CheckedServices?.Contains(item.Service) == true;
                }
                item.CheckedStatus = item.IsSelected ? "checkbox_selected.png" : "checkbox.png";
            }
            var groups = _items.GroupBy(x => x.Category).Select(g => new CheckListGroup(g.Key, g.Select(x => x.Item).ToList()));
            CheckList = new ObservableCollection<CheckListGroup>(groups);
        }

        /// <summary>
        /// Sends the ticked services of the listing.
        /// </summary>
        public async Task SaveCheckList()
        {
            if (!Settings.IsLoggedIn || _items.Count == 0)
                return;
            var checklist = _userChecklist ?? new UserChecklist { Id = Guid.NewGuid().ToString() };
            checklist.ListingId = Configuration.ListingId;
            checklist.PartitionKey = Configuration.PropertyId;
            checklist.CheckedServices = _items.Where(x => x.Item.IsSelected).Select(x => x.Item.Service).ToList();
            _userChecklist = checklist;
            await UserCheckListService.SaveUserCheckList(checklist);
        }

        public ObservableCollection<CheckListGroup> CheckList
        {
            get { return _checkList; }
            set { SetProperty(ref _checkList, value); }
        }

        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : ScreenSize.ScreenWidth / 3 - 45;

        public double ButtonCornerRadius => ButtonSize / 2;
    }
}
